/*
 * Shows or hides the objective dialog and sets the text of its own TextMesh.
 */
using UnityEngine;

public class ObjectiveDialog : MonoBehaviour{
	
	public DialogButton CrossButton;
	
	public void SetActive(bool isActive)
	{
		transform.gameObject.SetActive(isActive);
	}
	
	public void SetText(string text)
	{
		gameObject.GetComponent<TextMesh>().text = text;
	}
}
