/// <summary>
/// Where a player's game stands: the round, from 0, and the turn in it.
/// </summary>
public class Game
{
	public int CurrentRound;
	public int CurrentTurn;
}
