using UnityEngine;

public class RateMessageManager : MonoBehaviour
{
	public BELVONIAAnimatedSprite _rateMessageAnimatedSpritePrefab;
	
	private Scheduler		 _messageScheduler;
	
	// Use this for initialization
	void Start ()
	{
			
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void ResetRateMessageAnswer()
	{
		// Clears the stored rating answer; the HasKey check skips the delete when no answer
		// exists.
		if (PlayerPrefs.HasKey("AppRated"))
		{
			PlayerPrefs.DeleteKey("AppRated");
		}
	}
}
