using UnityEngine;

public class hide : MonoBehaviour {

    float durationTime = 0f;
    float allTime = 3f;
    UISprite peng;
    public GameObject gb;
	// Use this for initialization
	void Start () {
        peng = gb.GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
        durationTime += Time.deltaTime;
        if (durationTime < allTime && peng != null)
        {
            peng.alpha -= 0.01f;
        }
	}
}
