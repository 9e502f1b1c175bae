/*
 * Show loads the "Activity" scene through SceneManager.LoadScenes, which records the current scene
 * for BackScenes.
 */
using UnityEngine;

/// <summary>活动界面: 大厅的活动按钮打开它 (场景 "Activity").</summary>
public class UIActivityController : MonoBehaviour
{
	public const string SCENE_NAME = "Activity";

	public static void Show()
	{
		SceneManager.LoadScenes(SCENE_NAME);
	}
}
