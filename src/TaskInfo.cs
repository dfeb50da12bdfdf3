using UnityEngine;

//任务信息
[System.Serializable]
public class TaskInfo{

	//任务名称
	public string TaskName;

	//任务代号
	public int TaskXode;

}
