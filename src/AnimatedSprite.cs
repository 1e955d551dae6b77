using UnityEngine;

/// <summary>
/// A sprite that plays one of its animations, chosen by id.
/// </summary>
public class BELVONIAAnimatedSprite : MonoBehaviour
{
	private string _currentAnimation;

	public string CurrentAnimation
	{
		get { return _currentAnimation; }
	}

	public void GotoAndPlay(string pAnimationId)
	{
		_currentAnimation = pAnimationId;
	}
}
