using UnityEngine;

/// <summary>
/// Opens its address.
/// </summary>
public class URLOpener : MonoBehaviour
{
	public string url;

	public void OpenURL()
	{
		Application.OpenURL(url);
	}
}
