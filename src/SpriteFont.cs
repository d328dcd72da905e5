using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A bitmap font read from its text definition (AngelCode BMFont format, "common", "char" and
/// "kerning" lines).
/// </summary>
public class SpriteFont
{
	public TextAsset fontDef;

	private Dictionary<int, SpriteChar> chars = new Dictionary<int, SpriteChar>();

	public SpriteFont(TextAsset iFontDef)
	{
		fontDef = iFontDef;
		float scaleW = 1f;
		float scaleH = 1f;

		foreach(string line in iFontDef.text.Split('\n'))
		{
			string[] tokens = line.Split(new char[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			if(tokens.Length == 0)
			{
				continue;
			}

			// Only numeric key=value pairs are kept; quoted and list values are not needed.
			Dictionary<string, int> values = new Dictionary<string, int>();
			for(int i = 1; i < tokens.Length; i++)
			{
				string[] pair = tokens[i].Split('=');
				int value;
				if(pair.Length == 2 && int.TryParse(pair[1], out value))
				{
					values[pair[0]] = value;
				}
			}

			if(tokens[0] == "common")
			{
				scaleW = values["scaleW"];
				scaleH = values["scaleH"];
			}
			else if(tokens[0] == "char")
			{
				SpriteChar spriteChar = new SpriteChar();
				spriteChar.id = values["id"];
				// UVs count from the bottom of the texture, the definition from the top.
				spriteChar.UVs = new Rect(values["x"] / scaleW, 1f - (values["y"] + values["height"]) / scaleH,
											values["width"] / scaleW, values["height"] / scaleH);
				spriteChar.xOffset = values["xoffset"];
				spriteChar.yOffset = values["yoffset"];
				spriteChar.xAdvance = values["xadvance"];
				chars[spriteChar.id] = spriteChar;
			}
			else if(tokens[0] == "kerning")
			{
				// Stored on the second character, keyed by the first.
				SpriteChar spriteChar = chars[values["second"]];
				if(spriteChar.kernings == null)
				{
					spriteChar.kernings = new Dictionary<int, float>();
					spriteChar.origKernings = new Dictionary<int, float>();
				}
				spriteChar.kernings[values["first"]] = values["amount"];
				spriteChar.origKernings[values["first"]] = values["amount"];
			}
		}
	}

	/// <summary>
	/// Null when the font has no such character.
	/// </summary>
	public SpriteChar GetSpriteChar(int iID)
	{
		SpriteChar spriteChar;
		chars.TryGetValue(iID, out spriteChar);
		return spriteChar;
	}
}
