/*
 * Keeps scores on the device in one XML file. The constructor fixes the file path, the root node
 * name and the leaderboard id. Each SaveScore call loads the file, or starts a new document whose
 * root carries the id, then appends a Score element with the value and writes the whole file back.
 */
using UnityEngine;
using System.IO;
using System.Xml;

/// <summary>
/// A leaderboard kept on the device: each score saved goes under the root node of its save file, in
/// Application.persistentDataPath.
/// </summary>
public class LocalLeaderBoardManager
{
	private const string SCORE_NODE = "Score";
	private const string VALUE_ATTRIBUTE = "value";
	private const string LEADERBOARD_ID_ATTRIBUTE = "id";

	private string _savePath;
	private string _rootNode;
	private string _leaderboardId;

	public LocalLeaderBoardManager(string pSaveFile, string pRootNode, string pLeaderboardId)
	{
		_savePath = Path.Combine(Application.persistentDataPath, pSaveFile + ".xml");
		_rootNode = pRootNode;
		_leaderboardId = pLeaderboardId;
	}

	public void SaveScore(int pScore)
	{
		XmlDocument document = new XmlDocument();
		if (File.Exists(_savePath))
		{
			// An existing file is used with whatever root it has; _rootNode and the id apply only
			// when a new file is made.
			document.Load(_savePath);
		}
		else
		{
			XmlElement root = document.CreateElement(_rootNode);
			root.SetAttribute(LEADERBOARD_ID_ATTRIBUTE, _leaderboardId);
			document.AppendChild(root);
		}

		XmlElement score = document.CreateElement(SCORE_NODE);
		score.SetAttribute(VALUE_ATTRIBUTE, pScore.ToString());
		document.DocumentElement.AppendChild(score);

		// Makes the folder if it is missing and does nothing if it is already there, so the Save
		// that follows has a place to write.
		Directory.CreateDirectory(Path.GetDirectoryName(_savePath));
		document.Save(_savePath);
	}
}
