/*
 * Reads one floor from an XML document: the root's attributes, shop details from its
 * ShopInfo_Floor child, and the element name of each child of Levels, in document order. A flag is
 * set only when its attribute is exactly "true", so a missing or differently written value counts
 * as false.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// A floor of levels, read from a LevelCollection document.
/// </summary>
public class LevelCollection
{
	public string fileName;
	public string floor, name, menuTheme;
	public bool standard, lite;
	public string displayName, description, thumb, price;
	public List<string> levels = new List<string>();

	public LevelCollection(XmlDocument xmlDocument, string fileName)
	{
		this.fileName = fileName;
		XmlElement root = xmlDocument.DocumentElement;
		floor = root.GetAttribute("floor");
		name = root.GetAttribute("name");
		menuTheme = root.GetAttribute("menuTheme");
		standard = root.GetAttribute("standard") == "true";
		lite = root.GetAttribute("lite") == "true";
		XmlElement shopInfo = root["ShopInfo_Floor"];
		displayName = shopInfo.GetAttribute("displayName");
		description = shopInfo.GetAttribute("description");
		thumb = shopInfo.GetAttribute("thumb");
		price = shopInfo.GetAttribute("price");
		foreach (XmlNode level in root["Levels"].ChildNodes)
		{
			levels.Add(level.Name);
		}
	}
}
