using UnityEngine;

/// <summary>
/// An LWF sprite with up to eight named animations, each a frame range set in the inspector.
/// </summary>
public class StageObjectLWFSprite : LWFSprite
{
	public enum Animations
	{
		None,
		Anim0,
		Anim1,
		Anim2,
		Anim3,
		Anim4,
		Anim5,
		Anim6,
		Anim7,
	}

	public delegate void ObjectActiveDelegate(GameObject iGameObject, bool iIsActive);
	public delegate void LWFAnimationCompleteDelegate(GameObject gameObject, Animations animation);

	/// <summary>
	/// Indexed by Anim0 to Anim7.
	/// </summary>
	public int[] animationStartFrames = new int[8];
	public int[] animationEndFrames = new int[8];

	/// <summary>
	/// Where the animation's art would load from; set before Awake.
	/// </summary>
	public string animationTextureFolder;

	public ObjectActiveDelegate objectActiveDelegate;
	public new LWFAnimationCompleteDelegate animationCompleteDelegate;

	public Animations currentAnimation { get; protected set; }

	protected virtual void Awake()
	{
		Initialize();
	}

	public void PlayAnimation(Animations iAnimation, bool iLoop)
	{
		if(iAnimation == Animations.None)
		{
			Stop();
			return;
		}

		currentAnimation = iAnimation;
		int index = (int)iAnimation - (int)Animations.Anim0;
		if(iLoop)
		{
			PlayLoopedClip(animationStartFrames[index], animationEndFrames[index]);
		}
		else
		{
			PlayClipOnce(animationStartFrames[index], animationEndFrames[index]);
		}

		if(objectActiveDelegate != null)
		{
			objectActiveDelegate(gameObject, true);
		}
	}

	public override void Stop()
	{
		base.Stop();
		currentAnimation = Animations.None;

		if(objectActiveDelegate != null)
		{
			objectActiveDelegate(gameObject, false);
		}
	}

	protected override void OnClipComplete(int iStartFrame, int iEndFrame)
	{
		base.OnClipComplete(iStartFrame, iEndFrame);

		if(animationCompleteDelegate != null)
		{
			animationCompleteDelegate(gameObject, currentAnimation);
		}
	}
}
