/*
 * Drives a blizzard particle system. A boss death sets emission to BlizzardIntensity and restarts
 * a timer, and Update sets emission to zero every frame once that timer has run out.
 */
using UnityEngine;

public class BlizzardWeaponManager : MonoBehaviour 
{	
	public ParticleSystem BlizzardPS;
	public GameObject[] FlyingObjectPrefabs;
	
	private float BLIZZARD_ON_TIME = 4f;
	
	private float blizzardOnTimer;
	private bool blizzardOn;
	
	public float BlizzardIntensity = 300;
	public int MaxAmountPerPrefab = 5;
	public float CreateFlyingObjectChance = 0.5f;
	
	protected void Start()
	{
		BossScript.bossDeathDelegate += BossDeathHandler ;
		// Starting at 4 seconds leaves the particle system at its own emission rate for about that
		// long before Update silences it.
		blizzardOnTimer = BLIZZARD_ON_TIME ;
		blizzardOn = true ;
	}
	
	protected void Update()
	{
		if(blizzardOnTimer > 0)
		{
			blizzardOnTimer -= Time.deltaTime ;
		}
		else
		{
			blizzardOn = false ;
			BlizzardPS.emissionRate = 0 ;
		}
	}
	
	protected void BossDeathHandler(bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown)
	{
		float randomChance = UnityEngine.Random.value ;
		
		if(randomChance < 1f)
		{
			BlizzardPS.emissionRate = BlizzardIntensity ;
			// Float Random.Range gives 4 to 7 seconds of blizzard.
			blizzardOnTimer = UnityEngine.Random.Range(BLIZZARD_ON_TIME, BLIZZARD_ON_TIME+3) ;
		}
			
	}
	protected void OnDestroy()
	{
		BossScript.bossDeathDelegate -= BossDeathHandler ;
	}
	
}
