using UnityEngine;
using System.Collections.Generic;

public class SpriteChar {
	public int id;
	public Rect UVs;	
	
	public float xOffset;
	public float yOffset;
	public float xAdvance;
	
	public Dictionary<int,float> kernings; //id is the first character 
	public Dictionary<int,float> origKernings; //id is the first character 
	
	/// <summary>
	/// Returns 0 when there is no kerning table or no entry for the previous character.
	/// </summary>
	public float GetKerning(int prevChar) {
		if(kernings == null) return 0;
		float k = 0;
		kernings.TryGetValue( prevChar , out k );
		return k;
	}
}
