/*
 * Caches one SpriteFont per font definition asset so repeated requests share the same parsed font.
 * Outside play mode a cached entry is rebuilt on every request, so edits to the definition show
 * up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FontStore {

	private static SpriteFont[] fonts = new SpriteFont[0];
	
	public static SpriteFont GetFont( TextAsset fontDef ) {
		// A missing or destroyed asset yields null and adds nothing to the cache.
		if(!fontDef) {
			return null;
		}
		
		//find existing font
		for( int i = 0; i < fonts.Length; i++ ) {
			if(fonts[i].fontDef == fontDef) {
				if(!Application.isPlaying) {
					fonts[i] = new SpriteFont(fontDef);
				}
				return fonts[i];
			}
		}
		
		//create new font
		SpriteFont font = new SpriteFont(fontDef);
		AddFont(font);
		return font;		
	}
	
	/// <summary>
	/// Grows the array by exactly one slot per new font, so lookups stay a linear scan in insertion
	/// order.
	/// </summary>
	private static void AddFont(SpriteFont f) {
		
		SpriteFont[] newFonts = new SpriteFont[fonts.Length + 1];
		fonts.CopyTo(newFonts,0);
		
		newFonts[fonts.Length] = f;
		
		fonts = newFonts;
	}
}
