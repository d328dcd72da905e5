using UnityEngine;

public class PlayScene : MonoBehaviour
{
	public static PlayScene instance { get; private set; }

	public BossScript boss;
	/// <summary>
	/// The stage prefabs.
	/// </summary>
	public StageScript[] stages;
	public StageScript currentStage;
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
	/// The stage that is left is destroyed, and the chosen one is made from its prefab.
	/// </summary>
	public void SelectStage(StageID iStageID)
	{
		foreach(StageScript stage in stages)
		{
			if(stage.stageID == iStageID)
			{
				Destroy(currentStage.gameObject);
				currentStage = Instantiate(stage) as StageScript;
				currentStage.transform.parent = transform;
			}
		}
	}
}
