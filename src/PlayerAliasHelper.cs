/*
 * Returns the signed-in player's alias, cut to Definitions.PLAYER_NAME_MAX_CHARS with "..."
 * appended. When no player is signed in or no alias is available, it returns the localized Player1
 * text.
 */
using UnityEngine;

public class PlayerAliasHelper
{
	private const string PLAYER1_TXT = "Player1Text";
	
	public static string GetTrimmedPlayerAlias()
	{
		string playerAlias = BELVONIALocalizer.LocalizeText(PLAYER1_TXT);
		
		GameCenterWrapper gameCenter = GameCenterWrapperFactory.GetInstanceForCurrentDevice();
		if (gameCenter.IsPlayerAuthenticated())
		{
			string alias = gameCenter.GetPlayerAlias();
			if (alias != null){				
				if (alias.Length > Definitions.PLAYER_NAME_MAX_CHARS){
					// With a maximum of 10, a 14-character alias loses 4 characters and becomes
					// its first 10 followed by "...", 13 characters in all.
					int charactersToRemove = alias.Length - Definitions.PLAYER_NAME_MAX_CHARS;
					alias = alias.Remove(alias.Length - charactersToRemove) + "...";					
				}				
				
				playerAlias = alias;				
			}			
		}	
		
		return playerAlias;
	}
}
