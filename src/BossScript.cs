/*
 * Holds the boss's body, laugh clip, last weapon and crown state, and announces each death through
 * the static bossDeathDelegate. KillBoss reads the crown, clears it, records the kill in bossModel
 * and then calls the delegate, so a crown pays for exactly one kill. AddCrownToBoss sets
 * crownHealth and crownReward, which keep their values after the crown is spent.
 */
using UnityEngine;

public class BossScript : MonoBehaviour
{
	public delegate void BossDeathDelegate(bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown);

	public static BossDeathDelegate bossDeathDelegate;
	public static bool alreadyPlayedIntro;

	/// <summary>
	/// Has the Rigidbody.
	/// </summary>
	public GameObject body;
	public AudioClip laughLongClip;
	public WeaponID lastHitWeapon = WeaponID.AK47;

	public float crownHealth { get; private set; }
	public float crownReward { get; private set; }
	private bool hasCrown;

	public void MoveBossTo(Vector3 iPosition)
	{
		body.transform.position = iPosition;
	}

	public void PlayLaughLongAction()
	{
		SoundManager.instance.PlaySound(laughLongClip, body.transform.position);
	}

	/// <summary>
	/// A crown lasts for one kill.
	/// </summary>
	public void KillBoss(bool iIsDramaticKill)
	{
		bool hadCrown = hasCrown;
		hasCrown = false;

		GameModel.instance.bossModel.AddBossKill(hadCrown);

		if(bossDeathDelegate != null)
		{
			bossDeathDelegate(iIsDramaticKill, lastHitWeapon, BodyPart.Body, hadCrown);
		}
	}

	public void AddCrownToBoss(float iCrownHealth, float iCrownReward)
	{
		crownHealth = iCrownHealth;
		crownReward = iCrownReward;
		hasCrown = true;
	}
}
