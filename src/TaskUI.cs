using UnityEngine;

//任务UI
public class TaskUI : MonoBehaviour
{

	//任务信息
	public TaskInfo[] taskInfo;

	//内容
	public UILabel TaskContent;

	// Use this for initialization
	void Start ()
	{
		int taskCode = PlayerPrefs.GetInt("taskCode");

		// taskCode defaults to 0 and must be a valid index into taskInfo.
		TaskContent.text = taskInfo[taskCode].TaskName;
	}

	void Update ()
	{
	}
}
