using UnityEngine;

public class PlayScene : MonoBehaviour
{
	public static PlayScene instance { get; private set; }

	public BossScript boss;
	public StageScript[] stages;
	public WhiteLightController whiteLightController;

	private void Awake()
	{
		instance = this;
	}

	public BossScript GetBoss()
	{
		return boss;
	}

	public BossScript GetCurrentBoss()
	{
		return boss;
	}

	/// <summary>
	/// Only the chosen stage stays active.
	/// </summary>
	public void SelectStage(StageID iStageID)
	{
		foreach(StageScript stage in stages)
		{
			stage.gameObject.SetActive(stage.stageID == iStageID);
		}
	}
}
