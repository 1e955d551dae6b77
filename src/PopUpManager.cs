using UnityEngine;

/// <summary>
/// A popup with a message. Its button closes it: the popup's callback is called and the popup
/// destroyed.
/// </summary>
public class PopUpManager : MonoBehaviour
{
	public delegate void PopUpClosed(PopUpManager pSender);

	public BELVONIAText messageText;
	public FPLUIButton closeButton;

	private PopUpClosed _onClosed;

	/// <summary>
	/// Without pShowCloseButton the popup has no button, as for a waiting message.
	/// </summary>
	public void ShowPopup(string pMessage, bool pShowCloseButton, PopUpClosed pOnClosed)
	{
		messageText.Text = pMessage;
		_onClosed = pOnClosed;
		closeButton.gameObject.SetActive(pShowCloseButton);
		closeButton.OnClick += OnClick_CloseButton;
	}

	private void OnClick_CloseButton(FPLUIButton pSender)
	{
		if (_onClosed != null)
		{
			_onClosed(this);
		}
		Destroy(gameObject);
	}
}
