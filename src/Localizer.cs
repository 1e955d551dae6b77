using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's texts by key, read once from Resources/Xmls/Localization. The game is in English.
/// </summary>
public class BELVONIALocalizer
{
	private const string LOCALIZATION_XML_PATH = "Xmls/Localization";
	private const string ROOT_NODE = "Localization";
	private const string TEXT_NODE = "Text";
	private const string KEY_ATTRIBUTE = "key";
	private const string VALUE_ATTRIBUTE = "value";

	private static Dictionary<string, string> _texts;

	/// <summary>
	/// A key that has no text gives the key itself.
	/// </summary>
	public static string LocalizeText(string pKey)
	{
		if (_texts == null)
		{
			_texts = new Dictionary<string, string>();
			BELVONIATag root = new FPLXML(Resources.Load(LOCALIZATION_XML_PATH) as TextAsset).Children[ROOT_NODE];
			foreach (BELVONIATag text in root.ChildrenList[TEXT_NODE])
			{
				_texts[text.GetStringAttribute(KEY_ATTRIBUTE)] = text.GetStringAttribute(VALUE_ATTRIBUTE);
			}
		}
		return _texts.ContainsKey(pKey) ? _texts[pKey] : pKey;
	}
}
