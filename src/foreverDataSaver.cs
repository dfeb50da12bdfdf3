/*
 * Mirrors a line-based text file under the persistent data path into the in-memory dataList. Each
 * line is "name:value", passed through CoinDuplicator's saveByKey: keyed entries encode both the
 * name and the value, while id entries encode only the value. Awake reads the file into the list
 * and runs again after every write. Each writer deletes the file, rewrites it from the list with
 * one line added or removed, then reloads it. save and getValue keep one line per name, while id
 * entries may repeat and are read by position. Awake sets the static instance that getMyDataSaver
 * returns.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class foreverDataSaver : MonoBehaviour {
	/// <summary>
	/// False while Awake is loading and true once the list matches the file; save and addPureData
	/// do nothing while it is false.
	/// </summary>
	[HideInInspector]public bool canRead= false;
	private string filePath;
	private FileStream fStream;
	private StreamReader sReader;
	private StreamWriter sWriter;
	private List<string> dataList= new List<string>();
	private static foreverDataSaver fDataSaver;
	private string fileName= "/foreverData.txt";
	
	public static foreverDataSaver getMyDataSaver(){
		return fDataSaver;
	}
	
	// Use this for initialization
	void Awake(){
		fDataSaver = this;
		canRead = false;
		filePath = Application.persistentDataPath+ fileName;
		if(!File.Exists(filePath)) {
			canRead= true;
			return;
		}
		dataList.Clear();
		fStream = new FileStream(filePath,FileMode.Open);
		sReader= new StreamReader(fStream);
		while(!sReader.EndOfStream){
			/*获取每行内容，并添加到列表*/
			dataList.Add(sReader.ReadLine());
		}
		//close the file
		sReader.Close();
		fStream.Close();
		canRead= true;
	}
	
	public void DeleteFile(){
		filePath = Application.persistentDataPath+ fileName;
		if(File.Exists(filePath)) {
			File.Delete(filePath);
		}
		dataList.Clear();
	}
	
	public void save(string paramName, string value){
		CoinDuplicator coinDup= CoinDuplicator.getMyDuplicator();
		if(!coinDup|| !canRead) return;
		paramName= coinDup.saveByKey(paramName);
		value= coinDup.saveByKey(value);
		if(File.Exists(filePath)) {
			File.Delete(filePath);
		}
		fStream = new FileStream(filePath,FileMode.Create);
		sWriter= new StreamWriter(fStream);
		// Every line for the same encoded name is dropped and the new pair is appended last, so
		// saving "hp" twice leaves one line that holds the newer value.
		for(int i= 0; i< dataList.Count; ++i){
			if(!dataList[i].StartsWith(paramName+":")){
				sWriter.WriteLine(dataList[i]);
			}
		}
		sWriter.WriteLine(paramName+":"+value);
		sWriter.Flush();
		fStream.Close();
		
		//Re Read every time
		Awake();
	}
	
	/*普通数据*/
	public void addPureData(string value, string id){
		CoinDuplicator coinDup= CoinDuplicator.getMyDuplicator();
		if(!coinDup|| !canRead) return;
		value= id+":"+coinDup.saveByKey(value);
		if(File.Exists(filePath)) {
			File.Delete(filePath);
		}
		fStream = new FileStream(filePath,FileMode.Create);
		sWriter= new StreamWriter(fStream);
		for(int i= 0; i< dataList.Count; ++i){
			sWriter.WriteLine(dataList[i]);
		}
		sWriter.WriteLine(value);
		sWriter.Flush();
		fStream.Close();
		
		//Re Read every time
		Awake();
	}
	
	/*删除普通数据*/
	public void deletePureData(string value, string id){
		CoinDuplicator coinDup= CoinDuplicator.getMyDuplicator();
		if(!coinDup) return;
		value= id+":"+coinDup.saveByKey(value);
		
		if(File.Exists(filePath)) {
			File.Delete(filePath);
		}
		fStream = new FileStream(filePath,FileMode.Create);
		sWriter= new StreamWriter(fStream);
		for(int i= 0; i< dataList.Count; ++i){
			// Whole lines are compared, so every line equal to the encoded id:value is removed,
			// not just the first one.
			if(dataList[i]!= value){
				sWriter.WriteLine(dataList[i]);
			}
		}
		sWriter.Flush();
		fStream.Close();
		
		//Re Read every time
		Awake();
	}
	
	public List<string> getDataList(string id){
		List<string> list= new List<string>();
		for(int i= 0; i< dataList.Count; ++i){
			if(dataList[i].StartsWith(id+":")){
				list.Add(dataList[i]);
			}
		}
		return list;
	}
	
	/*获取非特殊数据，想获取几个只要调用n次即可*/
	public string getPureValue(int index, string id){
		List<string> dataList= getDataList(id);
		CoinDuplicator coinDup= CoinDuplicator.getMyDuplicator();
		if(index >= dataList.Count || !coinDup) return null;
		// index counts only lines for this id, in file order; an index past the end returns null.
		return coinDup.loadByKey(dataList[index].Replace(id+":", string.Empty));
	}
	
	public bool hasPureValue(string value, string id){
		CoinDuplicator coinDup= CoinDuplicator.getMyDuplicator();
		if(!coinDup) return false;
		value= id+":"+coinDup.saveByKey(value);
		return dataList.Contains(value);
	}
	
	public string getValue(string paramName){
		CoinDuplicator coinDup= CoinDuplicator.getMyDuplicator();
		if(!coinDup) return string.Empty;
		
		paramName= coinDup.saveByKey(paramName);
		for(int i= 0; i< dataList.Count; ++i){
			if(dataList[i].StartsWith(paramName+":")){
				return coinDup.loadByKey(dataList[i].Replace(paramName+":", string.Empty));
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// A missing or unparsable value gives 0, because TryParse leaves its out value at 0 on
	/// failure.
	/// </summary>
	public int getInt(string param){
		int intValue= 0;
		int.TryParse(getValue(param), out intValue);
		return intValue;
	}
	
	public float getFloat(string param){
		float floatValue= 0;
		float.TryParse(getValue(param), out floatValue);
		return floatValue;
	}
}
