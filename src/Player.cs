/// <summary>
/// A player of the regular game and the game he plays.
/// </summary>
public class Player
{
	public Game PlayerGame = new Game();
}
