/*
 * Keeps this manager only in Amazon device builds; in the editor and on other platforms its object
 * is destroyed.
 */
using UnityEngine;

public class PBGameCircleManager : GameCircleManager
{
	public override void Awake()
	{
		if(BuildDefinitions.IsAnyAmazonBuild() && !Application.isEditor)
		{
			base.Awake();			
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
