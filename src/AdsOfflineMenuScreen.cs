/*
 * Shows or hides a replacement screen used when no video ad can play. While it is up, named scene
 * objects are hidden; when it closes, they are restored. ShowWindow applies the change half a
 * second later, while the Download and Close buttons apply it at once. Download also opens a URL
 * through the attached URLOpener.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdsOfflineMenuScreen : PolarBowlerMenuScreen
{
	public FPLUIButton DownloadButton;
	public FPLUIButton CloseButton;
	public string[] gameScreensToDisableWhileActive;
	
	protected URLOpener UrlOpenerObject;
	protected bool isShowingMenu;

	protected List<GameObject> gameObjectsToDisable;
	
	public override void Start()
	{
		CreateButtons();
		
		UrlOpenerObject = GetComponent<URLOpener>();
		
		base.Start();
	}
	
	public void ShowWindow(bool isShowing)
	{
		isShowingMenu = isShowing;
		// Invoke finds the handler by its name string, so renaming ShowWindowHanlder breaks the
		// delayed call.
		Invoke("ShowWindowHanlder" , 0.5f);
	}
	
	protected void ShowWindowHanlder()
	{
		gameObject.SetActive(isShowingMenu);
		
		if (!isShowingMenu)
		{
			if (gameObjectsToDisable != null)
			{
				foreach(GameObject gameRectObject in gameObjectsToDisable)
				{
					gameRectObject.SetActive(true);
				}
				gameObjectsToDisable.Clear();
			}
		}else{
			// GameObject.Find only returns active objects, so a named object that is already
			// inactive is skipped and is not restored later.
			foreach(string objectName in gameScreensToDisableWhileActive)
			{
				GameObject objectToDisable = GameObject.Find(objectName);
				if (objectToDisable)
				{
					if (gameObjectsToDisable == null)
							gameObjectsToDisable = new List<GameObject>();
					gameObjectsToDisable.Add(objectToDisable);
					objectToDisable.SetActive(!isShowingMenu);
				}
			}
		}
	}

	protected void CreateButtons()
	{
		DownloadButton.OnClick += OnClick_DownloadButton;
		CloseButton.OnClick += OnClick_CloseButton;
	}
	
	private void OnClick_DownloadButton(FPLUIButton sender)
	{
		Debug.Log("OnClick_DownloadButton");
		UrlOpenerObject.OpenURL();
		isShowingMenu = false;
		ShowWindowHanlder();
	}
	
	private void OnClick_CloseButton(FPLUIButton sender)
	{
		Debug.Log("OnClick_CloseButton");
		isShowingMenu = false;
		ShowWindowHanlder();
	}
}
