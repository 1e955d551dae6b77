using UnityEngine;

/// <summary>
/// Counts down the whole seconds of Timer, in unscaled time; Reset starts again from Timer.
/// </summary>
public class CountdownTimer : MonoBehaviour
{
	public int Timer;

	private float _startTime;

	public int SecondsLeft
	{
		get { return System.Math.Max(0, Timer - (int)(Time.unscaledTime - _startTime)); }
	}

	public void Reset()
	{
		_startTime = Time.unscaledTime;
	}
}
