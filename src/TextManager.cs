/*
 * Holds localized strings in static tables loaded from Resources text assets, keyed by string ID.
 * currentLang picks the English or Thai field. A separate table for mini tutorials is keyed by
 * integer level. Init or LoadTextAssetName must fill allText before any lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TextManager : MonoBehaviour {
	
	[NonSerialized]
	public static string currentLang = "EN";
	
	[NonSerialized]
	static string[] textFiles = {"dialog1"};

	[NonSerialized]
	static Dictionary<string,Text> allText = new Dictionary<string,Text>();
	
	[NonSerialized]
	static Dictionary<int,Text> miniTutorDic = new Dictionary<int, Text>();
	
	public static void ChangeLanguage(string languageType){
		currentLang = languageType;
	}

	public static void Init(){		
		foreach(string fileItem in textFiles){
			LocalizeData localizeData = new LocalizeData();
			TextAsset textAsset = Resources.Load("Text/"+fileItem) as TextAsset; 
			localizeData.Init(textAsset.text);
			foreach(Text textItem	 in localizeData.textList){
				// Dictionary.Add throws on a duplicate ID, so the first entry is kept and the
				// clash is only logged.
				try{
				allText.Add(textItem.ID, textItem);
				}
				catch(Exception){
					Debug.Log("TextManager: Init: Duplicate key");
				}
			}
		}
	}
	
	public static void LoadTextAssetName(string assetName){
		LocalizeData localizeData = new LocalizeData();
		TextAsset textAsset = Resources.Load("Text/"+assetName) as TextAsset; 
		localizeData.Init(textAsset.text);
		foreach(Text textItem in localizeData.textList){
			// Unlike Init, this skips IDs that already exist without logging.
			if(!allText.ContainsKey(textItem.ID)){
				allText.Add(textItem.ID, textItem);
				}
		}
	}

	public static string GetText(string id){
		string text = null;
		// A missing ID is logged and then the indexer below throws KeyNotFoundException.
		if(!allText.ContainsKey(id)){
			Debug.LogError("Notext = "+id);
		}
		// Any language other than EN or TH returns null.
		switch(currentLang){
		case "EN":
			text = allText[id].EN;
			break;
		
		case "TH":
			text = allText[id].TH;
			break;
		}
		
		return text;
	}
	
	public static string GetLeftSprite(string id){
		return allText[id].L_SpriteName;
	}
	
	public static string GetRightSprite(string id){
		return allText[id].R_SpriteName;
	}
	
	public static string GetTutorialTarget(string id){
		return allText[id].TutorialTarget;
	}
	
	public static int GetDialogPageLength(string levelID){
		int pageCount = 0;
		foreach(KeyValuePair<string,Text> textItem in allText){
			// Counts the IDs whose part before the first '-' equals levelID; "3-1" and "3-2" give
			// 2 for "3".
			string l = textItem.Key.ToString().Split('-')[0];
			if(levelID == l ){
				pageCount ++;
			}
		}
		return pageCount;
	}
	

	public static void LoadTextMiniTutorial(){
		LocalizeData localizeData = new LocalizeData();
		TextAsset textAsset = Resources.Load("Text/"+"mini_tutorial") as TextAsset; 
		localizeData.Init(textAsset.text);
		
		foreach(Text textItem in localizeData.textList){
			// IDs in this file must parse as integers, or int.Parse throws FormatException.
			if(!miniTutorDic.ContainsKey(int.Parse(textItem.ID))){
				miniTutorDic.Add(int.Parse(textItem.ID), textItem);
				}
		}
	}
	
	public static bool CheckHaveMiniTutorForLevel(int level){
		return miniTutorDic.ContainsKey(level);
	}
	
	public static string GetSpriteNameMiniTutorialForLevel(int level){
		return miniTutorDic[level].SpriteName;
	}
	
	public static string GetTextMiniTutorial(int level){
		string text = null;

		// Same language rule as GetText; a level with no entry throws KeyNotFoundException.
		switch(currentLang){
		case "EN":
			text = miniTutorDic[level].EN;
			break;
		
		case "TH":
			text = miniTutorDic[level].TH;
			break;
		}
		
		return text;
	}
}
