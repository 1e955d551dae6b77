using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// An XML document, read from a TextAsset or from PlayerPrefs. Its root elements are kept by name.
/// </summary>
public class FPLXML
{
	private Dictionary<string, BELVONIATag> _children = new Dictionary<string, BELVONIATag>();

	public FPLXML()
	{
	}

	public FPLXML(TextAsset pTextAsset)
	{
		Parse(pTextAsset.text);
	}

	public Dictionary<string, BELVONIATag> Children
	{
		get { return _children; }
	}

	public void AddChild(BELVONIATag pTag)
	{
		_children[pTag.Name] = pTag;
	}

	public void LoadFromPreferences(string pKey)
	{
		Parse(PlayerPrefs.GetString(pKey));
	}

	/// <summary>
	/// Stores the document under the key and saves PlayerPrefs.
	/// </summary>
	public void SavePreferences(string pKey)
	{
		XmlDocument document = new XmlDocument();
		foreach (BELVONIATag child in _children.Values)
		{
			document.AppendChild(child.ToElement(document));
		}
		PlayerPrefs.SetString(pKey, document.OuterXml);
		PlayerPrefs.Save();
	}

	private void Parse(string pXml)
	{
		XmlDocument document = new XmlDocument();
		document.LoadXml(pXml);
		AddChild(new BELVONIATag(document.DocumentElement));
	}
}
