/// <summary>
/// The tutorial's progress, which the gameplay moves on.
/// </summary>
public class TutorialManager
{
	public enum TUTORIAL_STEPS { FIRST_STEP, FISNISHED_STEP }

	private static TutorialManager _singleton;

	public TUTORIAL_STEPS CurrentPhase = TUTORIAL_STEPS.FIRST_STEP;

	public static TutorialManager Singleton
	{
		get
		{
			if (_singleton == null)
			{
				_singleton = new TutorialManager();
			}
			return _singleton;
		}
	}
}
