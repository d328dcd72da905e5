using UnityEngine;

/// <summary>
/// Plays frame ranges of an LWF animation at a fixed frame rate. The art is not in the project:
/// meshes holds one blank placeholder per frame.
/// </summary>
public class LWFSprite : MonoBehaviour
{
	public delegate void AnimationCompleteDelegate(int startFrame, int endFrame);

	protected const float FRAME_RATE = 30f;

	public Mesh[] meshes;
	public bool playOnStart;
	public bool loadOnStart;
	public AnimationCompleteDelegate animationCompleteDelegate;

	public int currentFrame { get; protected set; }
	public bool isPlaying { get; protected set; }

	private int initializedFrame = -1;
	private int startFrame;
	private int endFrame;
	private bool isLooped;
	private float frameTimer;

	/// <summary>
	/// The sprite is ready one frame later, as loading the animation takes a frame.
	/// </summary>
	public void Initialize()
	{
		initializedFrame = Time.frameCount;
	}

	public bool IsInitialized()
	{
		return initializedFrame >= 0 && Time.frameCount > initializedFrame;
	}

	public void PlayLoopedClip(int iStartFrame, int iEndFrame)
	{
		PlayClip(iStartFrame, iEndFrame, true);
	}

	public void PlayClipOnce(int iStartFrame, int iEndFrame)
	{
		PlayClip(iStartFrame, iEndFrame, false);
	}

	private void PlayClip(int iStartFrame, int iEndFrame, bool iLoop)
	{
		startFrame = iStartFrame;
		endFrame = iEndFrame;
		isLooped = iLoop;
		currentFrame = iStartFrame;
		frameTimer = 0f;
		isPlaying = true;
	}

	public virtual void Stop()
	{
		isPlaying = false;
	}

	/// <summary>
	/// A looped clip reports the end of every pass and keeps playing; a one-shot clip stops first.
	/// </summary>
	private void Update()
	{
		frameTimer += Time.deltaTime;
		while(isPlaying && frameTimer >= 1f / FRAME_RATE)
		{
			frameTimer -= 1f / FRAME_RATE;
			if(currentFrame < endFrame)
			{
				currentFrame++;
			}
			else
			{
				int clipStart = startFrame;
				int clipEnd = endFrame;
				currentFrame = startFrame;
				isPlaying = isLooped;
				OnClipComplete(clipStart, clipEnd);
			}
		}
	}

	protected virtual void OnClipComplete(int iStartFrame, int iEndFrame)
	{
		if(animationCompleteDelegate != null)
		{
			animationCompleteDelegate(iStartFrame, iEndFrame);
		}
	}
}
