/*
 * Draws groups of textures directly with IMGUI. Each originalUIInfo holds a screen rect, a
 * texture, a group key, a scale and an alpha, and originalUIHint keeps the list that OnGUI draws
 * every frame. The addRect variants load one texture per source name from Resources, lay them out
 * in a row overlapped by edge, and align the row's right end, centre or left start on the given
 * point. All entries of a row share one key, so DeleteKey removes the whole row. Update drops
 * entries whose alpha reached 0, and ScaleAndFadeKey steps scale and alpha for a key on each call.
 */
using UnityEngine;
using System.Collections.Generic;

/*UI上纯texture2D对象
 *信息
*/
public class originalUIInfo{
	public Rect rect;						//texture2D位置和尺寸
	public Texture2D texture;				//texture2D原图
	public string key;						//几组texture2D组成一个有意义组合
											//对象，使用key来进行管理
	public float scale;						//缩放程度
	public float alpha;						//透明度
	private bool reachScaleMax;				//达到最大缩放程度，则放小
	private bool reachAlphaMax;				//达到最大透明度，则透明度减少
	
	/*使对象缩放，在独立线程中循环，
	*当达到设定缩放最大值，则缩小
	*直到到原大小，再增大，无限循环
	*直到执行循环代码被终止
	*/
	public bool scaleOneLoop(float maxScale, float step){
		//有未达到最大缩放程度
		if(!reachScaleMax && scale< maxScale){
			// Scale rises by step until it reaches maxScale, then falls each call and reports done
			// at or below 0. With max 2 and step 0.5 from 0, the calls give 0.5, 1, 1.5, then 1.5
			// again (rising to 2 and dropping in one call), 1, 0.5, and finally 0, which returns
			// true.
			scale+= step;
		}
		//达到设定的最大缩放程度
		if(scale>= maxScale){
			reachScaleMax= true;
		}
		//达到最大缩放程度后回缩
		if(reachScaleMax){
			scale-= step;
		}
		//缩放为0，并且有到达设定的最大缩放程度，则返回完成动作
		if(scale<= 0f && reachScaleMax){
			return true;
		}
		return false;
	}
	
	/*使对象透明度，在独立线程中循环，
	*当达到设定透明度最大值，则透明度
	*减低，直到为0，完成后返回true，
	*当没达到时返回false，好让外部程
	*终止循环代码
	*/
	public bool alphaOneLoop(float maxAlpha, float step){
		//有未达到最大缩放程度
		if(!reachAlphaMax && alpha< maxAlpha){
			alpha+= step;
		}
		//达到设定的最大缩放程度
		if(alpha>= maxAlpha){
			reachAlphaMax= true;
		}
		//达到最大缩放程度后回缩
		if(reachAlphaMax){
			alpha-= step;
		}
		
		//保证透明度溢出
		alpha= Mathf.Clamp(alpha, 0, 1);
		
		//缩放为0，并且有到达设定的最大缩放程度，则返回完成动作
		if(alpha== 0 && reachAlphaMax){
			// The clamp above lets alpha land exactly on 0, which this equality test needs; an
			// overshooting step would otherwise go negative and never match.
			return true;
		}
		return false;
	}
}
/*
 * 自定义texture2d生成的UI系统
 * 版本：1.0
*/

public class originalUIHint : MonoBehaviour{
	/// <summary>
	/// Prefix put before each source name passed to Resources.Load.
	/// </summary>
	public string resourcePath= "EL_TXT/";			//默认的texture2d文件夹
	private static originalUIHint ouiHint;			//静态调用
	private List<originalUIInfo> ouInfoList= new List<originalUIInfo>();	//UI集合
	
	/*调用静态*/
	public static originalUIHint getMyUIHint(){
		return ouiHint;
	}
	
	/*初始化静态调用*/
	void Awake(){
		ouiHint= this;
	}
	
	void Update(){
		//查询list
		for(int i= 0; i< ouInfoList.Count; ++i){
			// Entries whose alpha is exactly 0, such as those faded by ScaleAndFadeKey, are
			// dropped here.
			if(ouInfoList[i].alpha== 0){
				ouInfoList[i].texture= null;
				ouInfoList.RemoveAt(i);
			}
		}
	}
	
	/*添加纯texture2d对象，会根据右侧对齐
	*Vector2：点对象
	*string[]：texture2d resource下对象名
	*scale：缩放位置
	*edge：texture2d上缩放边距
	*key：对象的key，可根据key来删除文本
	*alpha：透明度
	*返回：添加的文本集合
	*
	*中间不包含文本
	*/
	public List<originalUIInfo> addRect(Vector2 screenPoint, string[] source
									, float[] scale, float[] edge
									, string key, float alpha){
		List<originalUIInfo> ouList= new List<originalUIInfo>();
		// Mismatched scale and source lengths return an empty list and add nothing; edge is
		// indexed the same way, so it needs as many entries. scale is multiplied in place below,
		// so the caller's array is changed.
		if(scale.Length!= source.Length) return ouList;
		Texture2D[] sourceTexture= new Texture2D[source.Length];
		float tWidth= 0;
		//获取texture2d，和其总长度
		for(int i= 0 ; i< source.Length; ++i){
			sourceTexture[i]= Resources.Load(resourcePath+ source[i]) as Texture2D;
			// Each texture adds its width minus both trimmed edges; a 40 px digit at scale 1, rate
			// 1 and edge 0.3 adds 40 × 0.4 = 16 px.
			tWidth+= sourceTexture[i].width* scale[i]* MenuLoader.currentRate* (1f- edge[i]* 2);
		}
		//定位texture2d总长度的左边界
		float swidth= screenPoint.x- tWidth;
		for(int i= 0; i< source.Length; ++i){
			//适应设备
			scale[i]*= MenuLoader.currentRate;
			//生成对象
			originalUIInfo tempOui= new originalUIInfo();
			//根据设定的位置生成texture2d的矩形区域
			tempOui.rect.x= swidth- sourceTexture[i].width* scale[i]* edge[i];
			// Each rect's bottom sits on screenPoint.y, and its left is pulled back by its edge
			// margin so that the visible part starts at the cursor.
			tempOui.rect.y= screenPoint.y- sourceTexture[i].height* scale[i];
			tempOui.rect.width= sourceTexture[i].width* scale[i];
			tempOui.rect.height= sourceTexture[i].height* scale[i];
			
			tempOui.texture= sourceTexture[i];
			tempOui.key= key;
			//透明度
			tempOui.alpha= alpha;
			//添加数据
			ouInfoList.Add(tempOui);
			ouList.Add(tempOui);
			
			// The cursor advances by the trimmed width only, so neighbours overlap by their
			// margins; scale[i] already includes currentRate here, which matches the width sum.
			swidth+= sourceTexture[i].width* scale[i]* (1f- edge[i]* 2);
		}
		//返回添加的东西
		return ouList;
	}
	
	/*添加纯texture2d对象，会根据中心对其
	*Vector2：点对象
	*string[]：texture2d resource下对象名
	*scale：缩放位置
	*edge：texture2d上缩放边距
	*alpha：透明度
	*返回：添加的文本集合
	*
	*包含文本
	*/
	public List<originalUIInfo> addRect_Center(Vector2 screenPoint, string[] source
									, float[] scale, float[] edge
									, string key, float alpha){
		List<originalUIInfo> ouList= new List<originalUIInfo>();
		if(scale.Length!= source.Length) return ouList;
		Texture2D[] sourceTexture= new Texture2D[source.Length];
		float tWidth= 0;
		//获取texture2d，和其总长度
		for(int i= 0 ; i< source.Length; ++i){
			sourceTexture[i]= Resources.Load(resourcePath+ source[i]) as Texture2D;
			tWidth+= sourceTexture[i].width* scale[i]* MenuLoader.currentRate* (1f- edge[i]* 2);
		}
		//定位texture2d总长度的左边界
		float swidth= screenPoint.x- tWidth/ 2f;
		for(int i= 0; i< source.Length; ++i){
			//适应设备
			scale[i]*= MenuLoader.currentRate;
			//生成对象
			originalUIInfo tempOui= new originalUIInfo();
			//根据设定的位置生成texture2d的矩形区域
			tempOui.rect.x= swidth- sourceTexture[i].width* scale[i]* edge[i];
			tempOui.rect.y= screenPoint.y- sourceTexture[i].height* scale[i];
			tempOui.rect.width= sourceTexture[i].width* scale[i];
			tempOui.rect.height= sourceTexture[i].height* scale[i];
			
			tempOui.texture= sourceTexture[i];
			tempOui.key= key;
			//透明度
			tempOui.alpha= alpha;
			//添加数据
			ouInfoList.Add(tempOui);
			ouList.Add(tempOui);
			
			swidth+= sourceTexture[i].width* scale[i]* (1f- edge[i]* 2);
		}
		//返回添加的东西
		return ouList;
	}
	
/*添加纯texture2d对象，会根据左侧对齐
	*Vector2：点对象
	*string[]：texture2d resource下对象名
	*scale：缩放位置
	*edge：texture2d上缩放边距
	*alpha：透明度
	*返回：添加的文本集合
	*
	*包含文本
	*/
	public List<originalUIInfo> addRect_Left(Vector2 screenPoint, string[] source
									, float[] scale, float[] edge
									, string key, float alpha){
		List<originalUIInfo> ouList= new List<originalUIInfo>();
		if(scale.Length!= source.Length) return ouList;
		Texture2D[] sourceTexture= new Texture2D[source.Length];
		float tWidth= 0;
		//获取texture2d，和其总长度
		for(int i= 0 ; i< source.Length; ++i){
			sourceTexture[i]= Resources.Load(resourcePath+ source[i]) as Texture2D;
			// The row starts at screenPoint.x, so tWidth has no effect on placement here.
			tWidth+= sourceTexture[i].width* scale[i]* (1f- edge[i]* 2);
		}
		//定位texture2d总长度的左边界
		float swidth= screenPoint.x;
		for(int i= 0; i< source.Length; ++i){
			//适应设备
			scale[i]*= MenuLoader.currentRate;
			//生成对象
			originalUIInfo tempOui= new originalUIInfo();
			//根据设定的位置生成texture2d的矩形区域
			tempOui.rect.x= swidth- sourceTexture[i].width* scale[i]* edge[i];
			tempOui.rect.y= screenPoint.y- sourceTexture[i].height* scale[i];
			tempOui.rect.width= sourceTexture[i].width* scale[i];
			tempOui.rect.height= sourceTexture[i].height* scale[i];
			
			tempOui.texture= sourceTexture[i];
			tempOui.key= key;
			//透明度
			tempOui.alpha= alpha;
			//添加数据
			ouInfoList.Add(tempOui);
			ouList.Add(tempOui);
			
			swidth+= sourceTexture[i].width* scale[i]* (1f- edge[i]* 2);
		}
		//返回添加的东西
		return ouList;
	}
	
	/*删除label
	*string：label对象的key
	*/
	public void DeleteKey(string key){
		//根据key大小循环数组
		int index= 0;
		// index advances only when nothing is removed, so consecutive matches are all deleted.
		while(index< ouInfoList.Count){
			//如果找到指定key，则在数据集中删除和key对应的对象
			if(ouInfoList[index].key== key){
				ouInfoList[index].texture= null;
				ouInfoList.RemoveAt(index);
			}
			//否则继续查询
			else index++;
		}
	}
	
	/*删除一个label
	*originalUIInfo：指定对象
	*/
	public void removeUIInfo(originalUIInfo ouiInfo){
		ouInfoList.Remove(ouiInfo);
	}
	
	/*对指定key的label进行缩放和透明度变化
	*key：对象key
	*maxScale：最大缩放程度
	*scaleStep：缩放程度变化，默认为1
	*maxAlpha：最大透明度
	*alphaStep：透明度变化步伐，值越大，透明度变化越快
	*/
	public void ScaleAndFadeKey(string key, float maxScale, float scaleStep
									, float maxAlpha, float alphaStep){
		//根据key大小循环数组
		for(int i= 0; i< ouInfoList.Count; ++i){
			//查找所有已设定key
			if(ouInfoList[i].key== key){
				
				//获取循环查询
				bool isFinishScale= ouInfoList[i].scaleOneLoop(maxScale, scaleStep);
				// Each call advances one step only, so callers repeat it; an entry is removed once
				// both scale and alpha report done.
				bool isFinishAlpha= ouInfoList[i].alphaOneLoop(maxAlpha, alphaStep);
				
				//当完成缩放和透明度之后，终止对label的循环
				//并且删除label对象
				if(isFinishScale && isFinishAlpha){
					ouInfoList.RemoveAt(i);
				}
			}
		}
	}
	
	/*清楚所有label
	*/
	public void ClearAll(){
		//释放原始数据的texture2d空间
		for(int i= 0; i< ouInfoList.Count; ++i){
			ouInfoList[i].texture= null;
		}
		ouInfoList.Clear();
	}
	
	/*GUI绘图
	*根据尺寸把label逐一绘制在GUI上
	*/
	void OnGUI(){
		for(int i= 0; i< ouInfoList.Count; ++i){
			Color c= GUI.color;
			// Each entry's alpha is written into GUI.color, so its texture is drawn with that
			// transparency.
			c.a = ouInfoList[i].alpha;
			GUI.color = c; 
			
			
			Rect cr = PlayingCameraAdjust.getMyCameraAdjust().getScreenRect();
			Rect ouRect= ouInfoList[i].rect;
			// Entries whose rect centre lies outside the screen rect from PlayingCameraAdjust are
			// skipped.
			if(!cr.Contains(ouRect.center)) continue;
			
			GUI.DrawTexture(ouInfoList[i].rect, ouInfoList[i].texture);
		}
	}
}
