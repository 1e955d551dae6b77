// Stand-in for Amazon's GameCircle plug-in: its manager starts the GameCircle service, which is not
// here; it logs that it did.
using UnityEngine;

public class GameCircleManager : MonoBehaviour
{
	public virtual void Awake()
	{
		Debug.Log("GameCircle started");
	}
}
