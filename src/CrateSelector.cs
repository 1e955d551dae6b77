/// <summary>
/// The crate selector's shared state: the crates it offers, whether it waits for a tap, and whether it
/// should show the amount anew.
/// </summary>
public class CrateSelector
{
	public static int numberOfCrates;
	public static bool _isWaitForTap;
	public static bool _updateCrateAmount;
}
