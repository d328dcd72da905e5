/*
 * Keeps the light's alpha and colour; alpha is set at once or faded linearly by a coroutine, and
 * both setters stop all coroutines first, so a new call ends a running fade.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A full-screen light used for flashes and fades.
/// </summary>
public class WhiteLightController : MonoBehaviour
{
	private const float FRONT_Z = -40f;

	public float alpha { get; private set; }
	public Color color { get; private set; }

	public void SetPositionFront()
	{
		Vector3 position = transform.localPosition;
		position.z = FRONT_Z;
		transform.localPosition = position;
	}

	/// <summary>
	/// Also stops a running fade.
	/// </summary>
	public void SetAlpha(float iAlpha, Color iColor)
	{
		StopAllCoroutines();
		alpha = iAlpha;
		color = iColor;
	}

	public void SetAlpha(float iAlpha, float iDuration, Color iColor)
	{
		StopAllCoroutines();
		StartCoroutine(FadeAlpha(iAlpha, iDuration, iColor));
	}

	private IEnumerator FadeAlpha(float iAlpha, float iDuration, Color iColor)
	{
		float startAlpha = alpha;
		color = iColor;
		for(float time = 0f; time < iDuration; time += Time.deltaTime)
		{
			alpha = startAlpha + (iAlpha - startAlpha) * time / iDuration;
			yield return null;
		}
		// Lands exactly on the target, which the loop stops short of; a zero duration skips the
		// loop and sets the target at once.
		alpha = iAlpha;
	}
}
