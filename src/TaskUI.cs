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

		string TaskName = taskInfo[taskCode].TaskName;

		TaskContent.text = TaskName;
	}

	void Update ()
	{
	}
}
