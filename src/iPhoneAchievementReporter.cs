/*
 * Reports one achievement's progress to Game Center through Unity's Social API and turns the
 * boolean result into callbacks. On success, the success callback receives the achievement id; on
 * failure, the failure callback receives a message naming it. Both callbacks must be non-null,
 * since ReportProgressComplete invokes them without checks.
 */
using UnityEngine;

public class iPhoneAchievementReporter {
	
	private System.Action<string> _achievementReportedSuccesfullyCallback;
	private System.Action<string> _achievementReportedFailedCallback;
	private string _achievementID;
	private int _progress;
	
	public iPhoneAchievementReporter (string achievementID, int progress, System.Action<string> successCallback, System.Action<string> failCallback)
	{
		this._achievementReportedSuccesfullyCallback = successCallback;
		this._achievementReportedFailedCallback = failCallback;
		this._achievementID = achievementID;
		_progress = progress;
	}
	
	public void ReportAchievementToServer(){
		Social.ReportProgress(_achievementID, _progress, ReportProgressComplete);
	}
	
	private void ReportProgressComplete(bool success){
		if (success) {
			_achievementReportedSuccesfullyCallback(_achievementID);
		} else {			
			_achievementReportedFailedCallback("Couldn't report achievement with id: " + _achievementID + " to server");
		}
	}
}
