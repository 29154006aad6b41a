/*
 * Startup component that mutes its audio source when sound is off, shows the player's money,
 * creates the data-loading singletons and registers eight level text assets under the numbers 1 to
 * 8. The remaining methods return the raw text of the TextAssets assigned in the inspector.
 * Numbered level content only reaches LevelContent once Start has run.
 */
using UnityEngine;

public class GameStart : MonoBehaviour {

	public AudioSource audioSource;

	public TextAsset player_data;
	public TextAsset arms_data;
	public TextAsset level_data;
	public TextAsset level_data_1;
	public TextAsset level_data_2;
	public TextAsset level_data_3;
	public TextAsset level_data_4;
	public TextAsset level_data_5;
	public TextAsset level_data_6;
	public TextAsset level_data_7;
	public TextAsset level_data_8;
	public TextAsset tool_data;
	public TextAsset defense_tool;
	public TextAsset achievement_data;
	public TextAsset liveness_data;

	private float waitTime;

	// Use this for initialization
	void Start () {

		// Muting sets the volume to 0 rather than stopping the source.
		if (!GameProperty.GetInstance ().GetOpenSound ()) {
			audioSource.volume = 0;
		}

		Player player = Player.GetInstance ();

		// Needs an object tagged money with a UILabel in the scene. Otherwise the lookup returns
		// null and Start throws before the loaders are created.
		GameObject.FindGameObjectWithTag("money").GetComponent<UILabel>().text = player.money.ToString();

		//初始化数据载入工具
		LevelLoadManager.GetInstance();
		ArmsLoadManager.GetInstance();
		ToolLoadManager.GetInstance();
		DefenseToolLoadManager.GetInstance();

		// Each level file is keyed by its level number. The unnumbered level_data asset is not
		// registered and is exposed here only through GetLevelData.
		LevelContent.GetInstance().AddContent(1,level_data_1.text);
		LevelContent.GetInstance().AddContent(2,level_data_2.text);
		LevelContent.GetInstance().AddContent(3,level_data_3.text);
		LevelContent.GetInstance().AddContent(4,level_data_4.text);
		LevelContent.GetInstance().AddContent(5,level_data_5.text);
		LevelContent.GetInstance().AddContent(6,level_data_6.text);
		LevelContent.GetInstance().AddContent(7,level_data_7.text);
		LevelContent.GetInstance().AddContent(8,level_data_8.text);
	}

	// Update is called once per frame
	void Update () {
	}

	public string GetPlayerContent(){
		return player_data.text;
	}

	public string GetArmsData(){
		return arms_data.text;
	}

	public string GetLevelData(){
		return level_data.text;
	}

	public string GetLevelData_1(){
		return level_data_1.text;
	}

	public string GetLevelData_2(){
		return level_data_2.text;
	}

	public string GetLevelData_3(){
		return level_data_3.text;
	}

	public string GetLevelData_4(){
		return level_data_4.text;
	}

	public string GetLevelData_5(){
		return level_data_5.text;
	}

	public string GetLevelData_6(){
		return level_data_6.text;
	}

	public string GetLevelData_7(){
		return level_data_7.text;
	}

	public string GetLevelData_8(){
		return level_data_8.text;
	}

	public string GetDefenseTool(){
		return defense_tool.text;
	}

	public string GetToolData(){
		return tool_data.text;
	}

	public string GetAchievementData(){
		return achievement_data.text;
	}

	public string GetLivenessData(){
		return liveness_data.text;
	}
	
}
