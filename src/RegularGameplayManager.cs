/// <summary>
/// The regular game as the gameplay keeps it: its two players, who plays now, and the game type ("mp"
/// for two players).
/// </summary>
public class RegularGameplayManager
{
	private static RegularGameplayManager _singleton;

	public string GameType = "sp";
	public Player CurrentPlayer;
	public MenuManager MenuController;

	private Player[] _players = { new Player(), new Player() };

	public static RegularGameplayManager Singleton
	{
		get
		{
			if (_singleton == null)
			{
				_singleton = new RegularGameplayManager();
				_singleton.CurrentPlayer = _singleton.GetPlayer(0);
			}
			return _singleton;
		}
	}

	public Player GetPlayer(int pIndex)
	{
		return _players[pIndex];
	}
}
