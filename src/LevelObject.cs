using UnityEngine;
using System.Collections;
using System.Xml;

/// <summary>
/// Base of the pieces a level file holds; a piece saves its own settings as XML-style attributes.
/// </summary>
public class LevelObject : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual string getOtherAttributes()
	{
		return string.Empty;
	}

	protected virtual void setOtherAttributes(Hashtable attributes)
	{
	}

	/// <summary>
	/// Writes the pairs as attributes, such as scale='2'.
	/// </summary>
	protected string getParsedOtherAttributes(string[] names, string[] values)
	{
		string attributes = string.Empty;
		for (int i = 0; i < names.Length; i++)
		{
			attributes += " " + names[i] + "='" + values[i] + "'";
		}
		return attributes.Trim();
	}

	/// <summary>
	/// Takes back the text that getOtherAttributes gave.
	/// </summary>
	public void setOtherAttributes(string attributes)
	{
		XmlDocument document = new XmlDocument();
		document.LoadXml("<LevelObject " + attributes + "/>");
		Hashtable parsed = new Hashtable();
		foreach (XmlAttribute attribute in document.DocumentElement.Attributes)
		{
			parsed[attribute.Name] = attribute.Value;
		}
		setOtherAttributes(parsed);
	}
}
