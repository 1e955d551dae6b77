/*
 * Holds one XML element as a name, a map from attribute name to string value, and its child
 * elements grouped into lists by name. It is built from an XmlElement by recursing through the
 * child elements, and ToElement turns it back into one. The typed getters fall back to a default
 * when the key is missing or its value does not parse.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// An XML element: its attributes, and its child elements grouped by name.
/// </summary>
public class BELVONIATag
{
	private string _name;
	private Dictionary<string, string> _attributes = new Dictionary<string, string>();
	/// <summary>
	/// Siblings are grouped by name, so ToElement writes each name's elements together:
	/// &lt;a/&gt;&lt;b/&gt;&lt;a/&gt; comes back with its two a elements next to each other.
	/// </summary>
	private Dictionary<string, List<BELVONIATag>> _childrenList = new Dictionary<string, List<BELVONIATag>>();

	/// <summary>
	/// An empty name cannot become an element, because XmlDocument.CreateElement rejects an empty
	/// name, so ToElement fails for a tag made this way.
	/// </summary>
	public BELVONIATag() : this(string.Empty)
	{
	}

	public BELVONIATag(string pName)
	{
		_name = pName;
	}

	public BELVONIATag(XmlElement pElement) : this(pElement.Name)
	{
		foreach (XmlAttribute attribute in pElement.Attributes)
		{
			_attributes[attribute.Name] = attribute.Value;
		}
		foreach (XmlNode node in pElement.ChildNodes)
		{
			// Only element children are kept; text, comments and other nodes are dropped.
			if (node is XmlElement)
			{
				if (!_childrenList.ContainsKey(node.Name))
				{
					_childrenList[node.Name] = new List<BELVONIATag>();
				}
				_childrenList[node.Name].Add(new BELVONIATag((XmlElement)node));
			}
		}
	}

	public string Name
	{
		get { return _name; }
	}

	public Dictionary<string, List<BELVONIATag>> ChildrenList
	{
		get { return _childrenList; }
	}

	public string GetStringAttribute(string pKey, string pDefault = null)
	{
		string value;
		return _attributes.TryGetValue(pKey, out value) ? value : pDefault;
	}

	public int GetIntAttribute(string pKey, int pDefault = 0)
	{
		int value;
		// A missing key gives null, and TryParse fails on null, so the result is pDefault: "12"
		// gives 12, while "1.5" or no attribute gives pDefault.
		return int.TryParse(GetStringAttribute(pKey), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : pDefault;
	}

	public float GetFloatAttribute(string pKey, float pDefault)
	{
		float value;
		// The invariant culture makes "1.5" parse the same on every device locale.
		return float.TryParse(GetStringAttribute(pKey), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : pDefault;
	}

	public void SetStringAttribute(string pKey, string pValue)
	{
		_attributes[pKey] = pValue;
	}

	public void SetIntAttribute(string pKey, int pValue)
	{
		// The value is written in the invariant culture, so GetIntAttribute reads it back
		// unchanged.
		SetStringAttribute(pKey, pValue.ToString(CultureInfo.InvariantCulture));
	}

	public XmlElement ToElement(XmlDocument pDocument)
	{
		XmlElement element = pDocument.CreateElement(_name);
		foreach (KeyValuePair<string, string> attribute in _attributes)
		{
			element.SetAttribute(attribute.Key, attribute.Value);
		}
		foreach (List<BELVONIATag> children in _childrenList.Values)
		{
			foreach (BELVONIATag child in children)
			{
				element.AppendChild(child.ToElement(pDocument));
			}
		}
		return element;
	}
}
