using UnityEngine;

/// <summary>
/// A text on screen.
/// </summary>
public class BELVONIAText : MonoBehaviour
{
	public string Text;
}
