/*
 * Holds the rate-us dialog's two buttons and shows or hides it.
 */
using UnityEngine;

public class RateUsDialog : MonoBehaviour{
	
	public DialogButton RateUsButton;
	public DialogButton RateLaterButton;
	
	public void SetActive(bool isActive)
	{
		transform.gameObject.SetActive(isActive);
	}
}
