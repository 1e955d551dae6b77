using UnityEngine;

/// <summary>
/// The base of the game's menu screens.
/// </summary>
public class PolarBowlerMenuScreen : MonoBehaviour
{
	public virtual void Start()
	{
	}
}
