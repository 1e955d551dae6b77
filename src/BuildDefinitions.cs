/// <summary>
/// The store this build is made for and its kind of build. The ids are the ones in
/// Xmls/Build_configuration.
/// </summary>
public class BuildDefinitions
{
	public enum TargetPlatform { iOS, GooglePlay, Amazon, AmazonTV, WildTangent }

	public enum BuildType { Free, Full }

	public static TargetPlatform CurrentTargetPlatform = TargetPlatform.GooglePlay;

	public static BuildType CurrentBuildType
	{
		get { return BuildType.Free; }
	}

	public static string IdForCurrentTargetPlatform
	{
		get { return CurrentTargetPlatform.ToString(); }
	}

	public static string IdForCurrentBuildType
	{
		get { return CurrentBuildType.ToString(); }
	}

	public static bool IsAnyAmazonBuild()
	{
		return CurrentTargetPlatform == TargetPlatform.Amazon || CurrentTargetPlatform == TargetPlatform.AmazonTV;
	}
}
