/*
 * Gives each office sprite a random texture folder from a static pool of eight. Every folder is
 * handed out once before any repeats, and all instances share the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class OfficeObjectLWFSprite : StageObjectLWFSprite
{
	protected static string[] texturePaths = 
	{
		"LWFSprites/Stage/Office/Worker1/",
		"LWFSprites/Stage/Office/Worker2/",
		"LWFSprites/Stage/Office/Worker3/",
		"LWFSprites/Stage/Office/Worker4/",
		"LWFSprites/Stage/Office/Worker5/",
		"LWFSprites/Stage/Office/Worker6/",
		"LWFSprites/Stage/Office/Worker7/",
		"LWFSprites/Stage/Office/Worker8/",
	};
	
	protected static List<string> availableTextures = null ;
	
	protected override void Awake() 
	{			
		// Assigned before base.Awake so the folder is already set when the base initialisation
		// runs.
		animationTextureFolder = GetAvailableTexture() ;
		
		base.Awake() ;
	}
	
	protected static string GetAvailableTexture()
	{
		if(availableTextures == null)
		{
			availableTextures = new List<string>() ;	
		}
		
		if(availableTextures.Count == 0)
		{
			// An empty pool means all eight folders are taken, so the ninth sprite, for example,
			// triggers a refill.
			Reset() ;
		}
		
		string candidate = availableTextures[UnityEngine.Random.Range(0, availableTextures.Count)] ;
		availableTextures.Remove(candidate) ;
		
		return candidate ;
	}
	
	protected static void Reset()
	{
		availableTextures.Clear() ;
	
		availableTextures.AddRange(texturePaths) ;
	}
}
