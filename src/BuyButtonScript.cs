using UnityEngine;
using System.Collections;

/// <summary>
/// Draws the eye to the buy button with a short pulse.
/// </summary>
public class BuyButtonScript : MonoBehaviour
{
	private const float PULSE_SCALE = 1.15f;
	private const float PULSE_DUR = 0.15f;

	public void startAnimation()
	{
		StartCoroutine(Pulse());
	}

	private IEnumerator Pulse()
	{
		Vector3 scale = transform.localScale;
		GHTool.ScaleTo(gameObject, scale * PULSE_SCALE, PULSE_DUR);
		yield return new WaitForSeconds(PULSE_DUR);
		GHTool.ScaleTo(gameObject, scale, PULSE_DUR);
	}
}
