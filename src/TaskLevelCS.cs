/*
 * Builds a table of task codes from the assigned TaskInfo array. FinishTask advances a receive
 * counter saved in PlayerPrefs and fills the next table slot.
 */
using UnityEngine;

//为任务分级
public class TaskLevelCS : MonoBehaviour
{

	//任务信息
	public TaskInfo[] taskInfo;

	//存储任务等级
	int TaskLevel;

	//每次完成的任务等级
	int[] taskLevel;

	// Use this for initialization
	void Start ()
	{
		//从本地获取任务等级,如果为空，定为0
		TaskLevel = PlayerPrefs.GetInt("TaskLevel", 0);

		taskLevel = new int[taskInfo.Length];
		for(int i = 0; i< taskInfo.Length; i++)
		{
			taskLevel[i] = taskInfo[i].TaskXode;
		}


	}

	void Update ()
	{
	
	}

	void AddExperience(int level)
	{
		float add = 1/(level + 1);
	}

	public void FinishTask()
	{
		//下一个任务从表中读取
		int TaskReceiveCount = PlayerPrefs.GetInt("Receivetask",3);
		// The counter defaults to 3. With five tasks, the first call fills slot 4 and saves 4; the
		// next call returns because 5 is not a valid index.
		if(TaskReceiveCount + 1 >= taskInfo.Length) return;
		taskLevel[TaskReceiveCount + 1] = taskInfo[TaskReceiveCount + 1].TaskXode;

		TaskReceiveCount += 1;
		PlayerPrefs.SetInt("Receivetask", TaskReceiveCount);
	}
}
