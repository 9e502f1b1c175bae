using UnityEngine;

/// <summary>
/// This script can be used to activate or disable trigger objects when the button it's attached to receives a click.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	/// <summary>
	/// Object that will receive the OnClick notification when this button gets clicked.
	/// </summary>

	public GameObject target;

	/// <summary>
	/// If 'true', the target object will be activated. If 'false', it will be deactivated.
	/// </summary>

	public bool state = true;

	void OnClick ()
	{
		if (target != null) NGUITools.SetActive(target, state);
	}
}
