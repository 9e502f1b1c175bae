/*
 * Gives NGUI buttons a press effect. The cached child sprite turns gray while pressed and is
 * restored to its cached scale on press and hover. In LabelColorControll mode, every child label
 * also switches between the main and pressed font colors and gets an outline. In NoEffect mode
 * Start skips ChangeBtnShow, so sp stays null and presses change nothing unless ChangeBtnShow is
 * called from elsewhere.
 */
using UnityEngine;

public class ButtonPress : MonoBehaviour {

	public enum LabelShowType : byte
	{
		LabelColorControll=0,
		NoEffect=1,
	}
	
	public LabelShowType theType;
	
	Vector3 tempScale;
	
	UISprite sp;
	
	//前面代码将orginY_Sprite改为Start,原因是Awake()有时取不了值
	void Start ()
	{
		switch(theType)
		{
		   case LabelShowType.LabelColorControll:
				ChangeBtnShow();
				break;
		   case LabelShowType.NoEffect:
				break;
			default:
			    break;
		  
		}
	}
	
	//需要change按钮效果，目前只能在按钮打开的时候请求，没有放在Awake()是因为anchor
	public void ChangeBtnShow()
	{
		// Caches the first child UISprite and its scale. OnPress and OnHover depend on this cache
		// and leave the sprite alone until this has run.
		sp = gameObject.GetComponentInChildren<UISprite>();
		if (sp!=null)
		{
		tempScale = sp.transform.localScale;
		}
		
		UILabel[] lt = gameObject.GetComponentsInChildren<UILabel>();
		if(lt!=null&&lt.Length>=1)
		{
		for (int i=0;i<lt.Length;i++)
		{
		if(lt[i]!=null)
		  {
		   lt[i].color=SetColor.GetColor("btn_color/btn_font_main");
		  }
		}
		}
	}
	
	private void OnPress (bool pressed)
	{
		if(sp!=null)
		{
			sp.transform.localScale = tempScale;
		}
		
		if(sp!=null)
		{
			sp.color = pressed ? Color.gray : Color.white;
		}
		
		switch(theType)
		{
		   case LabelShowType.LabelColorControll:
				ChangeLabelFontEffect(pressed);
				break;
		   case LabelShowType.NoEffect:
				break;
			default:
			    break;
		  
		}
	}
	
	//change effet
	void ChangeLabelFontEffect(bool pressed)
	{
		UILabel[] lt = gameObject.GetComponentsInChildren<UILabel>();

		if(lt!=null&&lt.Length>=1)
		{
		for (int i=0;i<lt.Length;i++)
		{
		if(lt[i]!=null)
		  {
		   lt[i].color=pressed ? SetColor.GetColor("btn_color/btn_font_press") : SetColor.GetColor("btn_color/btn_font_main");
		  // Forces an outline. If the label has none, one is added at a 0.5 offset. If it already
		  // has one, its distance is reset to 0.5 unless x is exactly 1, so an x of 1 is kept.
		  if(lt[i].effectStyle!=UILabel.Effect.Outline)
		  {
		  lt[i].effectStyle=UILabel.Effect.Outline;
		  lt[i].effectDistance=new Vector2(0.5f,0.5f);
		  }
		  else
		  {
		   if(lt[i].effectDistance.x!=1)
		   {
		   lt[i].effectDistance=new Vector2(0.5f,0.5f);
		   }
		  }
		  // The outline color follows the cached sprite's name: btn_green and btn_yellow each map
		  // to their own color key, and any other name keeps the current outline color.
		  if(sp!=null&&sp.spriteName.Equals("btn_green"))
		  lt[i].effectColor=SetColor.GetColor("btn_color/green_bg_outline");
		  if(sp!=null&&sp.spriteName.Equals("btn_yellow"))
		  lt[i].effectColor=SetColor.GetColor("btn_color/yellow_bg_outline");
		  }
		}
		}
		
	}
	
	void OnHover()
	{
		switch(theType)
		{
		   case LabelShowType.LabelColorControll:
				if(sp!=null)
				{
					sp.transform.localScale = tempScale;
				}
				break;
		   case LabelShowType.NoEffect:
				break;
			default:
			    break;
		  
		}
	}
}
