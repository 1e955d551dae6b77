using UnityEngine;

/// <summary>
/// Goes from menu screen to menu screen. Found by the Definitions.MENU_CONTROLLER_TAG tag.
/// </summary>
public class MenuManager : MonoBehaviour
{
	public enum Screens { GAME_CENTER_SCREEN, BONUS_CRATE_SCREEN }

	public enum Ingames { REGULAR, ARCADE }

	public static Ingames currentIngame = Ingames.REGULAR;

	/// <summary>
	/// One object a screen, in the order of Screens.
	/// </summary>
	public GameObject[] screens;

	/// <summary>
	/// Shows that screen and hides the others.
	/// </summary>
	public void Goto(Screens pScreen)
	{
		for (int i = 0; i < screens.Length; i++)
		{
			screens[i].SetActive(i == (int)pScreen);
		}
	}
}
