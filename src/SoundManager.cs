/// <summary>
/// The game's sound switches. Instance is always there.
/// </summary>
public class BELVONIASoundManager
{
	/// <summary>
	/// Made on the first read of Instance, so the same object is shared from then on.
	/// </summary>
	private static BELVONIASoundManager _instance;

	public static BELVONIASoundManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new BELVONIASoundManager();
			}
			return _instance;
		}
	}

	public bool IsMuted { get; set; }

	public bool IsMusicMuted { get; set; }

	/// <summary>
	/// Only the two methods below change this flag, and they do nothing else; repeated calls to
	/// either one change nothing.
	/// </summary>
	public bool IsMusicPaused { get; private set; }

	public void PauseMusicBackground()
	{
		IsMusicPaused = true;
	}

	public void ResumeMusicBackground()
	{
		IsMusicPaused = false;
	}
}
