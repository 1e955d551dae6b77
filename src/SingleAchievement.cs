/*
 * Exposes one achievement row's icon and four text labels as properties; SetImage switches the
 * icon by playing the animation with the given id.
 */
using UnityEngine;

/// <summary>
/// One achievement row in the list. Each text property reads and writes the BELVONIAText assigned in the
/// inspector, and the getters and setters log an error when that field is unassigned.
/// </summary>
public class SingleAchievement : MonoBehaviour {
	public BELVONIAAnimatedSprite iconSprite;
	public BELVONIAText titleText;
	public BELVONIAText descriptionText;
	public BELVONIAText pointsText;
	public BELVONIAText progressText;

	public BELVONIAAnimatedSprite IconSprite { 
		get{ 
			if (iconSprite == null){
				Debug.LogError("Icon sprite is null in SingleAchievement");
			}
			// Returns null after logging, which makes SetImage fail.
			return iconSprite; 
		}
	}

	/// <summary>
	/// In each property, the null check only logs and the access that follows still runs. An
	/// unassigned or destroyed label therefore logs its error and then throws, since Unity's ==
	/// also treats destroyed objects as null.
	/// </summary>
	public string TitleText { 
		get{ 
			if (titleText == null){
				Debug.LogError("Title text is null in SingleAchievement");	
			}
			return titleText.Text; 
		} set {
			if (titleText == null){
				Debug.LogError("Title text is null in SingleAchievement");	
			}
			titleText.Text = value;
		}
	}

	public string DescriptionText { 
		get{
			if (descriptionText == null){
				Debug.LogError("Description text is null in SingleAchievement");	
			}
			return descriptionText.Text; 
		} set {
			if (descriptionText == null){
				Debug.LogError("Description text is null in SingleAchievement");	
			}
			descriptionText.Text = value;
		}
	}

	public string PointsText { 
		get{
			if (pointsText == null){
				Debug.LogError("Points text is null in SingleAchievement");	
			}
			return pointsText.Text; 
		} set {
			if (pointsText == null){
				Debug.LogError("Points text is null in SingleAchievement");	
			}
			pointsText.Text = value;
		}
	}	

	public string ProgressText {
		get{
			if (progressText == null){
				Debug.LogError("Progress text is null in SingleAchievement");	
			}
			return progressText.Text; 
		} set {
			if (progressText == null){
				Debug.LogError("Description text is null in SingleAchievement");
			}
			progressText.Text = value;
		}
	}

	/// <summary>
	/// Goes through IconSprite, so an unassigned icon is logged before the call fails.
	/// </summary>
	public void SetImage(string imageId) {
		IconSprite.GotoAndPlay(imageId);
	}
}
