using UnityEngine;
using System.Xml.Linq;
using System.Collections.Generic;

/// <summary>
/// Reads the description that TexturePacker writes beside an atlas (XML: the atlas's width and
/// height, and one sprite element a frame with its name n and pixel rect x, y, w, h), once for each
/// path, and answers SpriteSheetAnimation's questions about it.
/// </summary>
public class BackWork : MonoBehaviour
{
	private Dictionary<string, XElement> m_atlases = new Dictionary<string, XElement>();
	
	XElement GetAtlas(string atlasFilePath)
	{
		XElement atlas;
		if (!m_atlases.TryGetValue(atlasFilePath, out atlas))
		{
			TextAsset description = (TextAsset)Resources.Load(atlasFilePath);
			atlas = XDocument.Parse(description.text).Root;
			m_atlases[atlasFilePath] = atlas;
		}
		return atlas;
	}
	
	public Vector2 GetMetaDataFor(string atlasFilePath)
	{
		XElement atlas = GetAtlas(atlasFilePath);
		return new Vector2((float)atlas.Attribute("width"), (float)atlas.Attribute("height"));
	}
	
	public Rect GetRectFor(string imageFileName, string atlasFilePath)
	{
		foreach (XElement sprite in GetAtlas(atlasFilePath).Elements("sprite"))
		{
			if ((string)sprite.Attribute("n") == imageFileName)
			{
				return new Rect((float)sprite.Attribute("x"), (float)sprite.Attribute("y"), (float)sprite.Attribute("w"), (float)sprite.Attribute("h"));
			}
		}
		return new Rect(0, 0, 0, 0);
	}
}
