using UnityEngine;

public class BgClick : MonoBehaviour
{
    public static BgClick Instance;
    public GameObject BgCenterProj;
    void Awake()
    {
        Instance = this;
        BgCenterProj.SetActive(false);
    }

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

    void OnClick()
    {
        GameUtil.BgClick();
    }
}
