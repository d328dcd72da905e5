/*
 * Plays or hides an LWF sprite animation on this GameObject. Awake subscribes to the sprite's
 * completion event, optionally moves the object to an iPad or default position, then plays or
 * stops according to the sprite's playOnStart flag. Playing activates the object, stopping
 * deactivates it, and a non-looped clip hides it when it completes.
 */
using UnityEngine;
using System.Collections;

public class GenericLWFScript : MonoBehaviour
{
    public GenericLWFSprite lwfSprite;
    public bool overridePos;
    public Vector3 defaultPos = Vector3.zero;
    public Vector3 iPadPos = Vector3.zero;
    public bool looped = true;

    protected virtual void Awake()
    {
        if (lwfSprite == null)
        {
            Debug.LogError("No LWF sprite found for <" + gameObject.name + ">");
            return;
        }
        lwfSprite.animationCompleteDelegate += AnimationCompleteHandler;

        if (overridePos)
        {
            if (GameModel.IsIPad())
            {
                transform.localPosition = iPadPos;
            }
            else
            {
                transform.localPosition = defaultPos;
            }
        }

        if (lwfSprite.playOnStart)
        {
            PlayAnimation();
        }
        else
        {
            StopAnimation();
        }
    }

    public virtual void PlayAnimation()
    {
        if (lwfSprite == null)
        {
            Debug.LogError("No LWF sprite found for <" + gameObject.name + ">");
            return;
        }
        // Activated first because Unity cannot start a coroutine on an inactive GameObject.
        gameObject.SetActive(true);

        //Sprite not ready yet, retry once it is initialized
        if (!lwfSprite.IsInitialized())
        {
            StopCoroutine("WaitForInit");
            StartCoroutine("WaitForInit");
            return;
        }

        if (looped)
        {
            // Frames run from the first mesh to the last; for example, 12 meshes give frames 0 to
            // 11.
            lwfSprite.PlayLoopedClip(0, lwfSprite.meshes.Length - 1);
        }
        else
        {
            lwfSprite.PlayClipOnce(0, lwfSprite.meshes.Length - 1);
        }
    }

    /// <summary>
    /// Waits 0.05 s at most once and then calls PlayAnimation. PlayAnimation restarts this
    /// coroutine if the sprite is still not ready, so readiness is polled every 0.05 s.
    /// </summary>
    protected IEnumerator WaitForInit()
    {
        if (!lwfSprite.IsInitialized())
        {
            yield return new WaitForSeconds(0.05f);
        }
        PlayAnimation();
    }

    public virtual void StopAnimation()
    {
        if (lwfSprite == null)
        {
            Debug.LogError("No LWF sprite found for <" + gameObject.name + ">");
            return;
        }
        lwfSprite.Stop();
        gameObject.SetActive(false);
    }

    protected virtual void AnimationCompleteHandler(int startFrame, int endFrame)
    {
        if (!looped)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unsubscribes so the sprite no longer calls back into a destroyed script.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (lwfSprite != null)
        {
            lwfSprite.animationCompleteDelegate -= AnimationCompleteHandler;
        }
    }
}
