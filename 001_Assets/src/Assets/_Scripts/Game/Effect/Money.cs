/*
 * Plays a money effect, one at a time. Show calls Count.BeforeClean, spawns the Money prefab under
 * the tip panel and sets the static isShow guard. The spawned object plays its sound, destroys
 * itself after three seconds and then calls Count.Show. OnDestroy also clears the guard.
 */
using UnityEngine;

public class Money : MonoBehaviour
{
    private static bool isShow = false;
    private float time = 0f;

    void Update()
    {
        time += Time.deltaTime;
        if (time >= 3f)
        {
            Destroy(gameObject);
            isShow = false;

            Count.Show();
        }
    }

    void Start()
    {
        SoundManager.Play("11-0-0-6", SoundType.EFFECT);
    }

    void OnDestroy()
    {
        isShow = false;
    }


    public static void Show()
    {
        if (isShow)
        {
            return;
        }

        Count.BeforeClean();

        GameObject obj = (GameObject)Instantiate(Resources.Load(("Prefabs/Game/Money"), typeof(GameObject)));
        obj.transform.parent = GameRootPanel.Instance.PanelTip;
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
        obj.transform.localPosition = new Vector3(0f, 0f, -25f);

        isShow = true;
    }
    
}
