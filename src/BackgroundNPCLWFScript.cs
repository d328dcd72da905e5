/*
 * Background character that loops its idle animation. Whenever a boss dies it plays the reaction
 * animation once, then goes back to looping idle when the sprite reports that the reaction
 * finished.
 */
using UnityEngine;

public class BackgroundNPCLWFScript : StageObjectLWFScript 
{
	public StageObjectLWFSprite.Animations idleAnimation;
	
	public StageObjectLWFSprite.Animations reactionAnimation = StageObjectLWFSprite.Animations.Anim1 ;
	
	// Use this for initialization
	protected void Start() 
	{
		// The boss death event is static, so OnDestroy must remove this handler again.
		BossScript.bossDeathDelegate += BossDeathHandler ;
		
		RegisterAnimationCompleteDelegate(AnimationCompleteHandler) ;	
		
		PlayAnimation(idleAnimation) ;
	}
	
	protected void OnDestroy()
	{
		BossScript.bossDeathDelegate -= BossDeathHandler ;
	}
	
	protected void BossDeathHandler(bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown)
	{
		PlayAnimation(reactionAnimation, false) ;
	}
	
	
	protected void AnimationCompleteHandler(GameObject gameObject, StageObjectLWFSprite.Animations currentAnimation)
	{
		if(currentAnimation == reactionAnimation)
		{	
			PlayAnimation(idleAnimation, true) ;
		}
	}

}
