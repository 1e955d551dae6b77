using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game on a new device with an empty data folder, and keeps the console to read
/// the game's log.
/// </summary>
public abstract class SceneTest
{
	private StringWriter _log = new StringWriter();

	protected SceneTest()
	{
		string dataPath = Path.Combine(Path.GetTempPath(), "scripts-tests");
		if (Directory.Exists(dataPath))
		{
			Directory.Delete(dataPath, true);
		}
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
		EngineLoop.Restart(true);
		Console.SetOut(_log);
	}

	protected string Log
	{
		get { return _log.ToString(); }
	}

	protected string LogSince(int pMark)
	{
		return Log.Substring(pMark);
	}

	protected static void Frames(int pCount)
	{
		for (int i = 0; i < pCount; i++)
		{
			EngineLoop.Frame();
		}
	}

	protected static void LoadScene()
	{
		ExampleScene.Load();
		Frames(3);
	}

	protected static void Click(FPLUIButton pButton)
	{
		pButton.gameObject.SendMessage("OnMouseUpAsButton");
	}
}
