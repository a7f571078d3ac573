/*
 * Fetches another user's cloud save from Parse, matching the given uid and the current social
 * network. It parses the hero and level XML into fresh profiles and passes them back through the
 * callback as fbId, index, hero and level. The static entry point runs the coroutine on the
 * persistent instance set in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Boo.Lang;
using Parse;
using UnityEngine;

[System.Serializable]
public class CustomManager : MonoBehaviour{
	
	[System.NonSerialized]
	static CustomManager instance;
	
	public static void LoadOtherProfile(string fbId, int index, ICallable callback){
		instance.StartCoroutine(instance.LoadData(fbId, index, callback));
	}
	
	void Awake(){
		if (instance != null)
			enabled = false;
		else{
			DontDestroyOnLoad(gameObject);
			
			instance = this;
		}
	}
	
	IEnumerator LoadData(string fbId, int index, ICallable callback){
		HeroProfile hero = null;
		LevelProfile level = null;
		ParseObject save = null;

		ParseQuery<ParseObject> query = ParseObject.GetQuery("Save").WhereEqualTo("network", NorriLix.Social.Network.ToString()).WhereEqualTo("uid", fbId);
		
		Task<ParseObject> task = null;
		task = query.FirstAsync();
		while(!task.IsCompleted)
			yield return null;
		
		if (task.IsCanceled)
			yield break;
		
		if (!task.IsFaulted){
			save = task.Result as ParseObject;
			// If reading or parsing either field throws, both profiles are reported as null, so
			// callers get both or neither. A faulted query also reports nulls, while a canceled
			// one never calls back.
			try{
				hero = new HeroProfile();
				hero.Init((string)save["hero"]);				
				
				level = new LevelProfile();
				level.Init((string)save["level"]);
			}
			catch(Exception){
				hero = null;
				level = null;
			}
			
			callback.Call(new object[]{fbId, index, hero, level});
		}
		else{
			callback.Call(new object[]{fbId, index, null, null});
		}
			
	}
}
