/*
 * One row of the task panel. RenderItem fills the description and coin labels from
 * DM_Listener.currentTaskInfo at taskIndex and passes the finish icon and this object to
 * AchieveTip. AhieveTipProc waits for mtConfig to finish, fades an icon in, then accepts that
 * task's award.
 */
using UnityEngine;
using System.Collections;

public class PanelTask_Listener : PurchaseButton
{
	public int taskIndex; //当前taskindex
	public UILabel taskContent; //任务内容
	public UILabel coinAward; //奖励数目
	public UISprite FinishIcon; //完成图标
	public multyTransformConfig mtConfig;
	
	public void RenderItem()
	{
		// 当前登录角色数据为null
		DM_Listener.instance.checkCTInfoNull();
		
		// checkCTInfoNull is called first, so this is read only after that check.
		taskInfo currentTaskInfo = DM_Listener.currentTaskInfo;
		taskContent.text = currentTaskInfo.aInfos[taskIndex].discription;
		coinAward.text = currentTaskInfo.aInfos[taskIndex].coinAward.ToString();
		
		currentTaskInfo.AchieveTip(FinishIcon, taskIndex, base.gameObject);
	}
	
	IEnumerator AhieveTipProc(UISprite tipSprite)
	{
		tipSprite.alpha = 0;
		while(mtConfig.needWait)
			yield return null;

		// Steps of 0.05 take about 20 frames to reach full alpha.
		while(tipSprite.alpha < 1)
		{
			tipSprite.alpha += 0.05f;
			yield return null;
		}
		
		taskInfo currentTaskInfo = DM_Listener.currentTaskInfo;
		currentTaskInfo.acceptAward(taskIndex);
	}
}
