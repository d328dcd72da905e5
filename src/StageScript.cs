using UnityEngine;

/// <summary>
/// Base of the stage scripts; the hooks are for the stages to override.
/// </summary>
public class StageScript : MonoBehaviour
{
	public StageID stageID;
	public GameObject bottomWall;

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}
}
