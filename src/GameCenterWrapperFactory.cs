/*
 * Chooses one GameCenterWrapper for the build's target platform and caches it: iOS gets the Game
 * Center wrapper, Amazon and Amazon TV get the Amazon one, and any other platform gets the Android
 * one. Every later call returns the cached instance.
 */
using UnityEngine;

public class GameCenterWrapperFactory {
	private static GameCenterWrapper _gameCenterWrapper = null;

	public static GameCenterWrapper GetInstanceForCurrentDevice() {
		if (_gameCenterWrapper == null) {
			if (BuildDefinitions.CurrentTargetPlatform == BuildDefinitions.TargetPlatform.iOS) {
				_gameCenterWrapper = new IPhoneGameCenterWrapper();
			} else if (BuildDefinitions.CurrentTargetPlatform == BuildDefinitions.TargetPlatform.Amazon || 
			           BuildDefinitions.CurrentTargetPlatform == BuildDefinitions.TargetPlatform.AmazonTV){
				_gameCenterWrapper = new AmazonGameCenterWrapper();
			} else {
				_gameCenterWrapper = new AndroidGameCenterWrapper();
			}
		}

		return _gameCenterWrapper;
	}
}
