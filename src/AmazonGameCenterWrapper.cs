/// <summary>
/// Amazon builds reach achievements and leaderboards through Unity's Social API as iOS does; GameCircle
/// serves it there, once PBGameCircleManager has started it.
/// </summary>
public class AmazonGameCenterWrapper : IPhoneGameCenterWrapper {
}
