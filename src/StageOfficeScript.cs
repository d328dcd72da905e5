/*
 * Runs the office stage: a one-time intro on a new game, worker reactions to boss deaths, and
 * random idle actions in between. Each worker has a repeat counter and an idle coroutine.
 * AnimationCompleteHandler uses the counter to choose between replaying a one-shot and returning
 * the worker to its looping Anim0 idle. A tap-to-start button begins the intro, which steps two
 * actors through Anim0 to Anim5 and then hands the boss back to physics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageOfficeScript : StageScript 
{
	public StageObjectLWFScript[] workers ;
	public StageObjectLWFScript planeSender ;
	public StageObjectLWFScript planeReceiver ;
	
	public GameObject introJoePrefab ;
	public GameObject introWorkerPrefab ;

	public GameObject tapToStartButtonPrefab ;
	private GameObject tapToStartButtonGO ;

	
	public AudioClip[] introSoundClips ;
	
	/// <summary>
	/// Remaining plays of each worker's current one-shot; every completion decrements it, and only
	/// a value above zero causes a replay.
	/// </summary>
	protected Dictionary<StageObjectLWFScript, int> repeatAnimationCount ;	
	
	protected StageObjectLWFScript introJoe ;
	protected StageObjectLWFScript introWorker ;
	
	protected override void Awake()
	{
		base.Awake() ;

		BossScript.bossDeathDelegate += BossDeathHandler ;
		
		repeatAnimationCount = new Dictionary<StageObjectLWFScript, int>() ;
		
		foreach(StageObjectLWFScript worker in workers)
		{
			worker.RegisterAnimationCompleteDelegate(AnimationCompleteHandler) ;
			
			repeatAnimationCount[worker] = 0 ;
			
			// Started by name so the idle loop receives the worker as its argument;
			// StopAllCoroutines in BossDeathHandler ends these loops.
			StartCoroutine("PlayIdleAction", worker) ;
		}	
	}
	
	protected override void Start() 
	{
		base.Start() ;
		
		// The intro button appears only for a new game when alreadyPlayedIntro is still false, and
		// never on low-end devices.
		if(GameModel.instance.isNewGame)
		{
			if(!BossScript.alreadyPlayedIntro)
			{
				if(!GameModel.IsLowEndDevice())
				{
					tapToStartButtonGO = Instantiate(tapToStartButtonPrefab) as GameObject ; 
					tapToStartButtonGO.transform.parent = HUD.instance.transform ;
					tapToStartButtonGO.transform.localPosition = new Vector3(0, 0, -50.0f) ;
					
					tk2dButton button = tapToStartButtonGO.GetComponent<tk2dButton>() ;
					button.viewCamera = HUD.instance.hudCamera ;
					button.ButtonPressedEvent += TapToStartButtonHandler ;
					
					SpriteText text = tapToStartButtonGO.GetComponent<SpriteText>() ;
					if (text != null)
					{
						text.Text = string.Empty;
						GameModel.instance.fontModel.SetIntroFont(text);
						text.Text = Localization.GetLocalizedString(197);
					}		
	
					// The boss is made kinematic and parked at (0, 5, 10) until the intro's last
					// step releases it.
					PlayScene.instance.GetBoss().body.rigidbody.isKinematic = true ;
					PlayScene.instance.GetBoss().MoveBossTo(Vector3.forward * 10f + Vector3.up * 5f) ;
				}
			}
		}
	}
	
	void TapToStartButtonHandler(tk2dButton iButton)
	{
		// Destroy takes effect only at the end of the frame, so the button is first moved far off
		// screen to hide it at once.
		tapToStartButtonGO.transform.localPosition = new Vector3(1000f, 1000f, 1000f) ;
		Destroy(tapToStartButtonGO) ;
		
		//Presentation anim start
		StartCoroutine(PlayIntroScene()) ;
	}
	
	protected System.Collections.IEnumerator PlayIntroScene()
	{
		if(introJoePrefab == null || introWorkerPrefab == null)
			yield break ;
				
		// The actors stand 0.2 above the top of the bottom wall, 0.3 to either side of centre, at
		// z -0.5.
		Vector3 instantiatePOS = Vector3.up * 
							(bottomWall.transform.position.y + bottomWall.collider.bounds.extents.y + 0.2f) ;
		instantiatePOS.z = -0.5f ;
						
		GameObject joeGO = Instantiate(introJoePrefab, instantiatePOS + Vector3.left*0.3f, Quaternion.identity) as GameObject ;
		GameObject workerGo = Instantiate(introWorkerPrefab, instantiatePOS + Vector3.right*0.3f, Quaternion.identity) as GameObject ;
		
		if(joeGO != null && workerGo != null)
		{
			introJoe = joeGO.GetComponent<StageObjectLWFScript>() ;
			introWorker = workerGo.GetComponent<StageObjectLWFScript>() ;
					
		}	
		
		if(introJoe!=null && introWorker!=null)
		{
			introJoe.RegisterAnimationCompleteDelegate(IntroAnimationCompleteHandler) ;
			introWorker.RegisterAnimationCompleteDelegate(IntroAnimationCompleteHandler) ;	
		}
		
		HUD.instance.HideMainMenuButton() ;
		
		if (GameModel.IsIPad())
		{
			HUD.instance.openMenuButton.transform.localPosition = GHConst.POS_OFF_SCREEN ;
		}
		
		PlayScene.instance.whiteLightController.SetPositionFront() ;
		PlayScene.instance.whiteLightController.SetAlpha(1f, Color.white) ;
		PlayScene.instance.whiteLightController.SetAlpha(0f, 4, Color.white) ;
		
		yield return new WaitForSeconds(2.0f) ;
		
		// introSoundClips must hold at least six clips: index 0 here, and 1 to 5 as the introJoe
		// actor advances.
		SoundManager.instance.PlaySound(introSoundClips[0], Vector3.zero);
	}
	
	protected void IntroAnimationCompleteHandler(GameObject gameObject, StageObjectLWFSprite.Animations currentAnimation)
	{
		// Each actor advances one step on its own completion, from Anim0 to Anim1 and so on up to
		// Anim5.
		StageObjectLWFSprite.Animations nextAnimation = StageObjectLWFSprite.Animations.None ;
		
		if(currentAnimation == StageObjectLWFSprite.Animations.Anim0)
		{
			nextAnimation = StageObjectLWFSprite.Animations.Anim1 ;
		}
		else if(currentAnimation == StageObjectLWFSprite.Animations.Anim1)
		{
			nextAnimation = StageObjectLWFSprite.Animations.Anim2 ;	
		}
		else if(currentAnimation == StageObjectLWFSprite.Animations.Anim2)
		{
			nextAnimation = StageObjectLWFSprite.Animations.Anim3 ;
		}
		else if(currentAnimation == StageObjectLWFSprite.Animations.Anim3)
		{
			nextAnimation = StageObjectLWFSprite.Animations.Anim4 ;
		}
		else if(currentAnimation == StageObjectLWFSprite.Animations.Anim4)
		{
			nextAnimation = StageObjectLWFSprite.Animations.Anim5 ;	
		}
		else if(currentAnimation == StageObjectLWFSprite.Animations.Anim5)
		{
			// Finishing Anim5 ends the intro. The boss is placed 0.35 right of introJoe and
			// returned to physics, both actors are destroyed, and alreadyPlayedIntro stops Start
			// from offering the intro again.
			PlayScene.instance.GetBoss().MoveBossTo(introJoe.transform.position + Vector3.right*0.35f) ;
			PlayScene.instance.GetBoss().body.rigidbody.isKinematic = false ;
			
			PlayScene.instance.GetBoss().PlayLaughLongAction() ;
						
			Destroy(introJoe.gameObject) ;
			Destroy(introWorker.gameObject) ;
			
			HUD.instance.narrator.DoIntroTutorialSequence() ;

			BossScript.alreadyPlayedIntro = true ;
			
			return ;
		}
		
		// Only introJoe's steps play the punch and the clip whose index equals the step number;
		// for example, reaching Anim3 plays introSoundClips[3].
		if(gameObject == introJoe.gameObject)
		{
			introJoe.PlayAnimation(nextAnimation, false) ;
	
			SoundManager.instance.PlaySound(SoundEnum.soundPunch1);
			
			if(nextAnimation == StageObjectLWFSprite.Animations.Anim1)
				SoundManager.instance.PlaySound(introSoundClips[1], Vector3.zero);
			if(nextAnimation == StageObjectLWFSprite.Animations.Anim2)
				SoundManager.instance.PlaySound(introSoundClips[2], Vector3.zero);
			if(nextAnimation == StageObjectLWFSprite.Animations.Anim3)
				SoundManager.instance.PlaySound(introSoundClips[3], Vector3.zero);
			if(nextAnimation == StageObjectLWFSprite.Animations.Anim4)
				SoundManager.instance.PlaySound(introSoundClips[4], Vector3.zero);
			if(nextAnimation == StageObjectLWFSprite.Animations.Anim5)
				SoundManager.instance.PlaySound(introSoundClips[5], Vector3.zero);
		}
		else
		{
			
			introWorker.PlayAnimation(nextAnimation, false) ;
		}
	}
	
	protected void BossDeathHandler(bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown)
	{
		// Stops every idle loop, and a running intro coroutine, so each worker's idle timer starts
		// over below.
		StopAllCoroutines() ;
		
		foreach(StageObjectLWFScript worker in workers)
		{
			// Anim0 tells PlayBossDeathReaction to choose a random reaction rather than replay
			// one.
			PlayBossDeathReaction(worker, StageObjectLWFSprite.Animations.Anim0) ;
			
			StartCoroutine("PlayIdleAction", worker) ;
		}
	}
	
	protected void AnimationCompleteHandler(GameObject gameObject, StageObjectLWFSprite.Animations currentAnimation)
	{
		StageObjectLWFScript worker = null ;
		
		foreach(StageObjectLWFScript w in workers)
		{
			if(gameObject == w.gameObject)
			{
				worker = w ;
				break ;
			}
		}
		
		if(worker != null)
		{
			// Reactions and idle actions set the counter to 1, so their completion drops it to 0
			// and the worker moves on; a higher count would replay the same animation.
			repeatAnimationCount[worker]-- ;
			
			if(repeatAnimationCount[worker] > 0)
			{
				PlayBossDeathReaction(worker, currentAnimation) ;
			}
			else
			{
				// The plane throw (Anim6) starts the receiver's one-shot Anim7 before the thrower
				// returns to idle.
				if(currentAnimation == StageObjectLWFSprite.Animations.Anim6 && planeReceiver != null)
				{	
					planeReceiver.PlayAnimation(StageObjectLWFSprite.Animations.Anim7, false) ;
					
					worker.PlayAnimation(StageObjectLWFSprite.Animations.Anim0, true) ;
				}
				else
				{
					// Completions of Anim0 itself are left alone, so the looping idle is not
					// restarted.
					if(currentAnimation != StageObjectLWFSprite.Animations.Anim0)
					{
						worker.PlayAnimation(StageObjectLWFSprite.Animations.Anim0, true) ;
					}
				}
			}
		}
	}
	
	protected void PlayBossDeathReaction(StageObjectLWFScript worker, StageObjectLWFSprite.Animations reactionAnimation)
	{
		if(worker == null)
			return ;
		
		StageObjectLWFSprite.Animations animation = reactionAnimation ;
		
		// Random.value picks one of three reactions with roughly equal odds: below 0.33 Anim1,
		// below 0.66 Anim2, otherwise Anim3.
		if(reactionAnimation == StageObjectLWFSprite.Animations.Anim0)
		{
			float randomValue = UnityEngine.Random.value ;
					
			if(randomValue < 0.33f)
			{
				animation = StageObjectLWFSprite.Animations.Anim1 ;
				repeatAnimationCount[worker] = 1 ;
			}
			else if(randomValue < 0.66f)
			{
				animation = StageObjectLWFSprite.Animations.Anim2 ;
				repeatAnimationCount[worker] = 1 ;
			}
			else
			{
				animation = StageObjectLWFSprite.Animations.Anim3 ;
				repeatAnimationCount[worker] = 1 ;
			}
		}

		worker.PlayAnimation(animation, false) ;
	}
	
	protected System.Collections.IEnumerator PlayIdleAction(StageObjectLWFScript worker)
	{
		// Loops until this stage object is inactive or BossDeathHandler stops it, waiting 20 to 60
		// seconds between attempts.
		while(this.gameObject.activeSelf)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(20.0f, 60.0f)) ;
			
			// Idle actions start only from the looping Anim0, so a worker in the middle of a
			// reaction skips this turn.
			if(worker.currentAnimation == StageObjectLWFSprite.Animations.Anim0)
			{
				float randomValue = UnityEngine.Random.value ;
				StageObjectLWFSprite.Animations showAnimation ;
				
				if(randomValue < 0.5f)
				{
					showAnimation = StageObjectLWFSprite.Animations.Anim4 ;	
					repeatAnimationCount[worker] = 1 ;
				}
				else
				{
					showAnimation = StageObjectLWFSprite.Animations.Anim5 ;	
					repeatAnimationCount[worker] = 1 ;
				}
				
				// Only planeSender can throw the plane, which replaces the chosen action 20% of
				// the time. It must also be in workers for its completion to reach
				// AnimationCompleteHandler.
				if(worker == planeSender && UnityEngine.Random.value < 0.2f)
				{
					showAnimation = StageObjectLWFSprite.Animations.Anim6 ;	
				}
				
				worker.PlayAnimation(showAnimation, false) ;
			}
		}
	}
	
	protected void OnDestroy()
	{
		// Otherwise the static event would keep calling this handler after the stage is destroyed.
		BossScript.bossDeathDelegate -= BossDeathHandler ;
	}
}
