/*
 * Adds ambient events to the Russia stage. After a non-dramatic boss kill a large bear sometimes
 * walks across, a small bear walks back and forth at random intervals, and boss deaths can switch
 * snow on for about two minutes. Update counts down the snow and small-bear timers. The
 * isBearAnimating and isSmallBearAnimating flags keep each bear to one walk at a time. Low-end
 * devices skip the timers and the boss-death reactions.
 */
using UnityEngine;
using System.Collections;

public class StageRussiaScript : StageScript 
{
	public AudioClip bearTetrisSound;
	private AudioSource bearAudioSource;
	
	public StageObjectLWFScript lwfBear ;
	private bool isBearAnimating;
	
	private Vector3 BEAR_LEFT_POS = new Vector3(-3, 0, -0.3f) ;
	private Vector3 BEAR_RIGHT_POS = new Vector3(1.8f, 0, -0.3f) ;
	private Vector3 BEAR_GATE_POS = new Vector3(-2.252f, 0, -0.3f) ;
	
	private Vector3 SMALL_BEAR_SCALE;
	public StageObjectLWFScript lwfSmallBear;
	private Vector3 SMALL_BEAR_LEFT_POS = new Vector3(-0.9463f, -0.0694f, 0.4322f) ;
	private Vector3 SMALL_BEAR_RIGHT_POS = new Vector3(0.0131f, -0.0694f, 0.4322f) ;
	private Vector3 SMALL_BEAR_RIGHT_DELTA = new Vector3(-0.6545f, 0f, 0f);
	private float SMALL_BEAR_TIME = 12f;
	private bool isSmallBearAnimating;
	private bool isSmallBearLeft;
	private float smallBearTimer;
	
	public ParticleSystem snowPS;
	private float SNOW_AMOUNT = 50;
	private float SNOW_ON_TIME = 120f;
	private float snowOnTimer;
	private bool snowOn;
	
	protected override void Awake()
	{
		base.Awake() ;
	}
	
	
	// Use this for initialization
	protected override void Start () 
	{
		base.Start() ;
		
		BossScript.bossDeathDelegate += BossDeathHandler ;
		
		lwfBear.RegisterAnimationCompleteDelegate(BearAnimationCompleteHandler) ;				
		lwfBear.transform.localPosition = BEAR_LEFT_POS ;
		
		lwfSmallBear.RegisterAnimationCompleteDelegate(SmallBearAnimationCompleteHandler);
		lwfSmallBear.transform.localPosition = SMALL_BEAR_LEFT_POS;
		isSmallBearLeft = true;
		
		SMALL_BEAR_SCALE = new Vector3(0.0006f, 0.0006f, 0.00001f);
		smallBearTimer = SMALL_BEAR_TIME;
		
		// Snow runs at the particle system's own rate for the first 120 seconds, after which
		// Update sets it to zero every frame until a boss death restarts the timer.
		snowOnTimer = SNOW_ON_TIME;
		snowOn = true;
	}
	
	protected override void Update()
	{
		base.Update() ;
		if(GameModel.IsLowEndDevice()) return;
		
		if(snowOnTimer > 0)
		{
			snowOnTimer -= Time.deltaTime;
		}
		else
		{
			snowOn = false;
			snowPS.emissionRate = 0;
		}
		
		if(smallBearTimer > 0)
		{
			smallBearTimer -= Time.deltaTime ;
		}
		else
		{
			// Every 12 seconds there is a 25% chance of a small bear walk lasting 7.1 to 12
			// seconds; it is skipped while a walk is running.
			smallBearTimer = SMALL_BEAR_TIME;
			if(UnityEngine.Random.value < 0.25f)
			{
				if(!isSmallBearAnimating)
				{
					StopCoroutine("MoveSmallBear");
					StartCoroutine("MoveSmallBear", UnityEngine.Random.Range(7.1f, 12f));
				}
			}
		}
	}
	
	protected void BearAnimationCompleteHandler(GameObject gameObject, StageObjectLWFSprite.Animations currentAnimation)
	{
	}
	
	protected void SmallBearAnimationCompleteHandler(GameObject gameObject, StageObjectLWFSprite.Animations currentAnimation)
	{
	}
	
	
	protected void BossDeathHandler(bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown) 
	{
		if(GameModel.IsLowEndDevice()) return;
		
		// A walk already in progress is never interrupted, and dramatic kills never start one.
		if(!isBearAnimating)
		{	
			if(!iIsDramaticKill)
			{	
				StopCoroutine("MoveBear1") ;
				StopCoroutine("MoveBear2") ;
				
				float randomValue = UnityEngine.Random.value ;
			
				// Random.value below 0.15 starts the short walk MoveBear1 and 0.15 to 0.3 the gate
				// walk MoveBear2, so about 70% of eligible deaths start nothing.
				if(randomValue < 0.15f)
				{
					StartCoroutine("MoveBear1") ;
				}
				else
				if(randomValue < 0.3)
				{
					StartCoroutine("MoveBear2") ;	
				}
			}
		}
	
		float snowChance = UnityEngine.Random.value;
		// Independently of the bear, a 70% chance restarts snow at 50 particles per second for 120
		// to 140 seconds.
		if(snowChance < 0.7f)
		{
			snowPS.emissionRate = SNOW_AMOUNT;
			snowOnTimer = UnityEngine.Random.Range(SNOW_ON_TIME, SNOW_ON_TIME+20);
		}		 
		
	}
	
	
	
	protected System.Collections.IEnumerator MoveBear1()
	{
		// isBearAnimating is set only inside this check, so a call while the stage object is
		// inactive does nothing.
		if(this.gameObject.activeSelf)
		{
			isBearAnimating = true ;
			
			float MOVE_DUR = 6f ;
			float WAIT_DUR = 1.4f ;
			
			bearAudioSource = SoundManager.instance.PlayMusic(bearTetrisSound, MusicChannel.None, 1f, true, null) as AudioSource ;
			
			lwfBear.transform.localPosition = BEAR_LEFT_POS ;
			
			GHTool.MoveTo(lwfBear.gameObject, new Vector3(-0.8f, BEAR_LEFT_POS.y, BEAR_LEFT_POS.z), MOVE_DUR) ;
		
			// A 6 s walk to x -0.8, a 1.4 s pause, then 6 s to the right position; the waits
			// mirror the durations given to GHTool.MoveTo, and the music then fades over about a
			// second.
			yield return new WaitForSeconds(MOVE_DUR + WAIT_DUR) ;
			
			GHTool.MoveTo(lwfBear.gameObject, BEAR_RIGHT_POS, MOVE_DUR) ;
			
			yield return new WaitForSeconds(MOVE_DUR) ;
			
			StartCoroutine(FadeSound(bearAudioSource)) ;
			isBearAnimating = false ;
		}
	}
	
	protected System.Collections.IEnumerator MoveBear2()
	{
		if(this.gameObject.activeSelf)
		{
		isBearAnimating = true ;
		
		float MOVE_DUR1 = 2f ;
		float WAIT_DUR1 = 1f ;
		
		float MOVE_DUR2 = 4f ;
		float WAIT_DUR2 = 2f ;
		
		float MOVE_DUR3 = 8f ;
		
		bearAudioSource = SoundManager.instance.PlayMusic(bearTetrisSound, MusicChannel.None, 1f, true, null) as AudioSource ;
		
		Vector3 SCALE = lwfBear.transform.localScale ;
		
		lwfBear.transform.localPosition = BEAR_LEFT_POS ;
		
		GHTool.MoveTo(lwfBear.gameObject, BEAR_GATE_POS, MOVE_DUR1) ;	
		
		yield return new WaitForSeconds(MOVE_DUR1 + WAIT_DUR1) ;

		lwfBear.transform.localPosition = BEAR_GATE_POS ;
		
		Vector3 GATE2 = BEAR_GATE_POS ;
		GATE2.x ++ ;
		
		GHTool.MoveTo(lwfBear.gameObject, GATE2, MOVE_DUR2) ;	
		
		yield return new WaitForSeconds(MOVE_DUR2 + WAIT_DUR2) ;
		
		// Negating x turns the bear round; it is then shifted 1.375 right, for example from -1.252
		// to 0.123, before walking back.
		lwfBear.transform.localScale = new Vector3(-SCALE.x, SCALE.y, SCALE.z) ;
		
		lwfBear.transform.localPosition += Vector3.right*1.375f ;
		
		GHTool.MoveTo(lwfBear.gameObject, BEAR_LEFT_POS, MOVE_DUR3) ;	
		
		// The music fades at the halfway point of the 8 s return; the whole walk takes 2+1+4+2+8 =
		// 17 s.
		yield return new WaitForSeconds(MOVE_DUR3/2) ;
		
		StartCoroutine(FadeSound(bearAudioSource)) ;
		
		yield return new WaitForSeconds(MOVE_DUR3/2) ;
		
		lwfBear.transform.localScale = new Vector3(SCALE.x, SCALE.y, SCALE.z) ;
		
		
		isBearAnimating = false ;
		}
	}
	
	protected System.Collections.IEnumerator MoveSmallBear(float iDuration)
	{
		isSmallBearAnimating = true;
		
		Vector3 startPos = SMALL_BEAR_LEFT_POS;
		Vector3 endPos = SMALL_BEAR_RIGHT_POS;
		Vector3 SCALE = SMALL_BEAR_SCALE;
		// The direction alternates each walk. From the left it goes left to right at normal scale.
		// From the right it starts at x 0.6676, ends at x -0.2918 and is mirrored.
		if(!isSmallBearLeft)
		{
			
			startPos = SMALL_BEAR_RIGHT_POS - SMALL_BEAR_RIGHT_DELTA;
			endPos = SMALL_BEAR_LEFT_POS - SMALL_BEAR_RIGHT_DELTA;
			SCALE = new Vector3(-SCALE.x, SCALE.y, SCALE.z);
			isSmallBearLeft = true;
		}
		else
		{
			isSmallBearLeft = false;
		}
		
		float MOVE_DUR = iDuration;
		
		lwfSmallBear.transform.localScale = SCALE;
		lwfSmallBear.transform.localPosition = startPos ;
			
		GHTool.MoveTo(lwfSmallBear.gameObject, endPos, MOVE_DUR) ;
			
		yield return new WaitForSeconds(MOVE_DUR+0.05f) ;
		
		isSmallBearAnimating = false;
	}
	
	IEnumerator FadeSound(AudioSource iAudioSource)
	{
		// Ten steps of ×0.8 every 0.1 s leave about 0.107 of the starting volume (0.8^10) after
		// roughly one second, then the source is stopped; a null source ends at once.
		for(int i = 0; i < 10; i ++)
		{
			if(iAudioSource != null)
			{
				iAudioSource.volume *= 0.8f ;
				yield return new WaitForSeconds(0.1f) ;
			}
		}
		
		if(iAudioSource != null)
			iAudioSource.Stop() ;
	}
	
	protected void OnDestroy()
	{
		if(bearAudioSource != null)
			bearAudioSource.Stop() ;
		
		BossScript.bossDeathDelegate -= BossDeathHandler ;
	}
}
