using UnityEngine;

/// <summary>
/// The loading screen; hidden once the game has loaded.
/// </summary>
public class LoadingModel : MonoBehaviour
{
	public static LoadingModel instance { get; private set; }

	public bool isDoneLoading { get; private set; }

	private void Awake()
	{
		instance = this;
	}

	public void DoneLoadingGame()
	{
		isDoneLoading = true;
		Debug.Log("Loading done");
		gameObject.SetActive(false);
	}
}
