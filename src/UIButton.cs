using UnityEngine;

/// <summary>
/// A button: OnClick is raised when it is clicked.
/// </summary>
public class FPLUIButton : MonoBehaviour
{
	public delegate void ClickHandler(FPLUIButton sender);

	public event ClickHandler OnClick;

	// Sent by the engine when the button is clicked.
	private void OnMouseUpAsButton()
	{
		if (OnClick != null)
		{
			OnClick(this);
		}
	}
}
