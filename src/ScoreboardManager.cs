/// <summary>
/// The scoreboard of the game being played; the gameplay tells it when the game is over.
/// </summary>
public class ScoreboardManager
{
	private static ScoreboardManager _singleton;

	public bool GameFinished;

	public static ScoreboardManager Singleton
	{
		get
		{
			if (_singleton == null)
			{
				_singleton = new ScoreboardManager();
			}
			return _singleton;
		}
	}

	public bool isGameFinished()
	{
		return GameFinished;
	}
}
