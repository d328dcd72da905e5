/*
 * Component wrapper around a StageObjectLWFSprite that tracks the current animation and loop flag.
 * It shows the object while playing and hides it when stopped. A play request made before the
 * sprite is initialised is retried from the WaitForInit coroutine, using the stored
 * currentAnimation and looped values. Stage scripts hook the sprite's completion and activity
 * events through the register methods.
 */
using UnityEngine;
using System.Collections;

public class StageObjectLWFScript : MonoBehaviour
{
	public StageObjectLWFSprite lwfSprite;

	public StageObjectLWFSprite.Animations defaultAnimation;
	
	public bool overridePos ;
	
	public Vector3 defaultPos = Vector3.zero ;
	public Vector3 iPadPos = Vector3.zero ;
	
	
	public bool looped = true ;	
	public StageObjectLWFSprite.Animations currentAnimation { get; protected set; }
	
	protected virtual void Awake()
	{
		// Without a sprite nothing else in Awake runs, so the position override and default
		// animation are skipped too.
		if(lwfSprite == null) 
		{
			Debug.LogError("No LWF sprite found for <"+this.gameObject.name+">") ;
			return ;
		}
		
		currentAnimation = defaultAnimation ;
		
		//for iPad pos adjustment
		if(overridePos)
		{
			if(GameModel.IsIPad())
			{
				this.transform.localPosition = iPadPos; 
			}
			else
			{
				this.transform.localPosition = defaultPos;	
			}			
		}
		
		if(lwfSprite.playOnStart)
		{
			PlayAnimation(defaultAnimation, looped) ;
		}
		else
		{
			// Stopping also deactivates the GameObject until a later PlayAnimation call.
			StopAnimation() ;		
		}
	}
	
	public virtual void PlayAnimation()
	{
		PlayAnimation(currentAnimation, looped) ;
	}
	
	public virtual void PlayAnimation(StageObjectLWFSprite.Animations animation)
	{
		PlayAnimation(animation, looped) ;
	}
	
	public virtual void PlayAnimation(StageObjectLWFSprite.Animations animation, bool loop) 
	{
		if(lwfSprite == null) 
		{
			Debug.LogError("No LWF sprite found for <"+this.gameObject.name+">") ;
			return ;
		}
		
		// Activation comes first because an inactive object cannot start the coroutine below.
		this.gameObject.SetActive(true) ;
		currentAnimation = animation ;
		looped = loop ;
		
		if(!lwfSprite.IsInitialized()) 
		{
			// Restarting by name keeps only one WaitForInit pending for this component.
			StopCoroutine("WaitForInit");
			StartCoroutine("WaitForInit") ;
		}
		else
		{
			lwfSprite.PlayAnimation(animation, loop) ;
		}
	}
	
	protected System.Collections.IEnumerator WaitForInit()
	{
		// Waits one 0.05 s step, then calls PlayAnimation again. That call starts a fresh
		// WaitForInit if the sprite is still not ready, so this polls until initialisation.
		if(!lwfSprite.IsInitialized()) 
		{
			yield return new WaitForSeconds(0.05f) ;
		}
		
		PlayAnimation(currentAnimation, looped) ;
	}

	public virtual void StopAnimation() 
	{
		if(lwfSprite == null) 
		{
			Debug.LogError("No LWF sprite found for <"+this.gameObject.name+">") ;
			return ;
		}
		
		lwfSprite.Stop() ;
		
		currentAnimation = StageObjectLWFSprite.Animations.None ;	
		
		this.gameObject.SetActive(false) ;
	}
	
	//event handler registration
	public virtual void RegisterObjectActiveDelegate(StageObjectLWFSprite.ObjectActiveDelegate handler)
	{
		if(lwfSprite != null)
		{
			lwfSprite.objectActiveDelegate += handler ;
		}
	}
	
	public virtual void UnregisterObjectActiveDelegate(StageObjectLWFSprite.ObjectActiveDelegate handler)
	{
		if(lwfSprite != null)
		{
			lwfSprite.objectActiveDelegate -= handler ;
		}
	}	
	
	public virtual void RegisterAnimationCompleteDelegate(StageObjectLWFSprite.LWFAnimationCompleteDelegate handler)
	{
		if(lwfSprite != null)
		{	
			lwfSprite.animationCompleteDelegate += handler ;
		}
	}
	
	public virtual void UnregisterAnimationCompleteDelegate(StageObjectLWFSprite.LWFAnimationCompleteDelegate handler)
	{
		if(lwfSprite != null)
		{
			lwfSprite.animationCompleteDelegate -= handler ;
		}
	}		
}
