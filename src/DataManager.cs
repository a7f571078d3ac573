/*
 * Holds the game's static config and profile models and moves them between bundled resources,
 * local XML files and a Parse cloud save. Awake on the first instance builds every model and fills
 * the configs from Config resources. LoadProfile later reads the profiles from
 * persistentDataPath/Data, falling back to Template resources for files not yet written.
 * SaveProfile writes the four profile files and then records the hero file's digest. The cloud
 * methods are IEnumerators that a caller must run as coroutines.
 */
using System;
using UnityEngine;
using System.Collections;
using System.IO;
using System.Threading.Tasks;
using Boo.Lang;
using Parse;

[System.Serializable]
public class DataManager : MonoBehaviour{
	
	[System.NonSerialized]
	[HideInInspector] public static PlayerProfile player;
	
	[System.NonSerialized]
	public static HeroProfile hero;
	
	[System.NonSerialized]
	public static LevelProfile level;

	[System.NonSerialized]
	public static BattleFieldProfile battleField;
	
	[System.NonSerialized]
	[HideInInspector] public static AppConfig app;
	
	[System.NonSerialized]
	[HideInInspector] public static IAPConfig iap;
	
	[System.NonSerialized]
	[HideInInspector] public static ShareConfig share;
	
	[System.NonSerialized]
	[HideInInspector] public static MissionConfig mission;
	
	[System.NonSerialized]
	[HideInInspector] public static QualityConfig quality;
	
	[System.NonSerialized]
	public static UnitConfig unitConfig;
	
	[System.NonSerialized]
	public static HeroConfig heroConfig;
	
	[System.NonSerialized]
	public static EnemyConfigData enemyConfig;
	
	[System.NonSerialized]
	public static LevelConfig levelConfig;
	
	[System.NonSerialized]
	public static NpcStageConfig npcStageConfig;
	
	[System.NonSerialized]
	public static CityConfig cityConfig;
	
	[System.NonSerialized]
	public static BuildingConfig buildingConfig;
	
	[System.NonSerialized]
	public static ItemConfig itemConfig;

	[System.NonSerialized]
	public static RandomItemConfig randomItemConfig;
	
	[System.NonSerialized]
	public static RandomItemFixConfig randomItemFixConfig;
	
	[System.NonSerialized]
	public static BoostConfig boostConfig;
	
	[System.NonSerialized]
	public static SpellConfig spellConfig;
	
	[System.NonSerialized]
	public static PromoConfig promoConfig;
	
	/// <summary>
	/// Set at the end of Awake. ReadProfile, SaveProfile and ResetProfile all depend on it.
	/// </summary>
	string dataPath;
	string debugMsg;
	string profileSeparator = "[End of ProEngine Profile]";
	
	[System.NonSerialized]
	public static string fbId = "00000";
	
	[System.NonSerialized]
	static DataManager instance;
	
	/// <summary>
	/// Only the first instance builds and loads the static models. A later copy disables itself
	/// without touching them, so data already loaded is kept.
	/// </summary>
	void Awake(){
		if (instance != null)
			enabled = false;
		else{
			DontDestroyOnLoad(gameObject);
			
			instance = this;
			
			player = new PlayerProfile();
			hero = new HeroProfile();
			level = new LevelProfile();
			battleField = new BattleFieldProfile();
			
			app = new AppConfig();
			iap = new IAPConfig();
			share = new ShareConfig();
			mission = new MissionConfig();
			quality = new QualityConfig();
			unitConfig = new UnitConfig();
			heroConfig = new HeroConfig();
			enemyConfig = new EnemyConfigData();
			levelConfig = new LevelConfig();
			npcStageConfig = new NpcStageConfig();
			cityConfig = new CityConfig();
			buildingConfig = new BuildingConfig();
			itemConfig = new ItemConfig();
			randomItemConfig = new RandomItemConfig();
			randomItemFixConfig = new RandomItemFixConfig();
			boostConfig = new BoostConfig();
			spellConfig = new SpellConfig();
			promoConfig = new PromoConfig();
			
			LoadConfig();
						
			dataPath = Path.Combine(Application.persistentDataPath, "Data");
		}
	}
	
	/// <summary>
	/// Each config resource's text goes to the matching model's Init. A missing resource throws in
	/// ReadConfig, and every config after it keeps its unloaded model.
	/// </summary>
	public static void LoadConfig(){
		string content = null;
		
		content = instance.ReadConfig("appconfig.xml");
		app.Init(content);
		
		content = instance.ReadConfig("iapconfig.xml");
		iap.Init(content);
		
		content = instance.ReadConfig("shareconfig.xml");
		share.Init(content);
		
		content = instance.ReadConfig("missionconfig.xml");
		mission.Init(content);
		
		content = instance.ReadConfig("qualityconfig.xml");
		quality.Init(content);
		
		content = instance.ReadConfig("unitconfig.xml");
		unitConfig.Init(content);
		
		content = instance.ReadConfig("enemyconfig.xml");
		enemyConfig.Init(content);
		
		content = instance.ReadConfig("heroconfig.xml");
		heroConfig.Init(content);
		
		content = instance.ReadConfig("levelconfig.xml");
		levelConfig.Init(content);
		
		content = instance.ReadConfig("npcStageConfig.xml");
		npcStageConfig.Init(content);
		
		content = instance.ReadConfig("cityConfig.xml");
		cityConfig.Init(content);
		
		content = instance.ReadConfig("buildingconfig.xml");
		buildingConfig.Init(content);
		
		content = instance.ReadConfig("itemconfig.xml");
		itemConfig.Init(content);

		content = instance.ReadConfig("randomitemconfig.xml");
		randomItemConfig.Init(content);
		
		content = instance.ReadConfig("randomitemfixconfig.xml");
		randomItemFixConfig.Init(content);
		
		content = instance.ReadConfig("spellconfig.xml");
		spellConfig.Init(content);
		
		content = instance.ReadConfig("boostconfig.xml");
		boostConfig.Init(content);
		
		content = instance.ReadConfig("promoconfig.xml");
		promoConfig.Init(content);
	}
	
	public static void LoadProfile(){
		LoadFromLocal();
	}
	
	/// <summary>
	/// Each profile comes from its saved file if one exists, otherwise from its template, so a
	/// fresh install starts from template data.
	/// </summary>
	public static void LoadFromLocal(){
		string content = null;
		
		content = instance.ReadProfile("playerprofile.xml");
		player.Init(content);
		
		content = instance.ReadProfile("heroprofile.xml");
		hero.Init(content);
		
		content = instance.ReadProfile("levelprofile.xml");
		level.Init(content);
		
		content = instance.ReadProfile("battlefieldprofile.xml");
		battleField.Init(content);
	}
	
	/// <summary>
	/// All four files are fully overwritten before the hero file is rehashed. This keeps the
	/// recorded digest in step with the new contents for IsIntegrityValid.
	/// </summary>
	public static void SaveProfile(){
		if (!Directory.Exists(instance.dataPath))
			Directory.CreateDirectory(instance.dataPath);
			
		StreamWriter writer = null;
		writer = new StreamWriter(Path.Combine(instance.dataPath, "playerprofile.xml"));
		writer.Write(player.GetXML());
		writer.Close();
		
		writer = new StreamWriter(Path.Combine(instance.dataPath, "heroprofile.xml"));
		writer.Write(hero.GetXML());
		writer.Close();
		
		writer = new StreamWriter(Path.Combine(instance.dataPath, "levelprofile.xml"));
		writer.Write(level.GetXML());
		writer.Close();
		
		writer = new StreamWriter(Path.Combine(instance.dataPath, "battlefieldprofile.xml"));
		writer.Write(battleField.GetXML());
		writer.Close();
		
		AppManager.RecordIntegrity();
	}
	
	/// <summary>
	/// Deletes only the files directly in the data folder and leaves the in-memory profiles as they
	/// are. The integrity key remains, but a missing hero file still passes the check.
	/// </summary>
	public static void ResetProfile(){
			if (!Directory.Exists(instance.dataPath))
			return;

		DirectoryInfo dir = new DirectoryInfo(instance.dataPath);
		foreach (FileInfo info in dir.GetFiles())
			info.Delete();
	}
	
	/// <summary>
	/// Local or template data loads first, and the cloud fields then overwrite it in order. If one
	/// field throws, the profiles before it keep their cloud data. A faulted query still calls back
	/// with local data, while a canceled one never calls back.
	/// </summary>
	public static IEnumerator LoadFromCloud(ICallable callback){
	
		ParseObject save = null;

		// FirstAsync takes a single row matching the network name and user id, so if several rows
		// match, only one is read.
		ParseQuery<ParseObject> query = ParseObject.GetQuery("Save").WhereEqualTo("network", NorriLix.Social.Network.ToString()).WhereEqualTo("uid", NorriLix.Social.UserID);
		
		Task<ParseObject> task = null;
		task = query.FirstAsync();
		while(!task.IsCompleted)
			yield return null;
		
		if (task.IsCanceled)
			yield break;
		
		LoadFromLocal();
		
		if (!task.IsFaulted){
			save = task.Result as ParseObject;
			try{
				player.Init((string)save["player"]);
				hero.Init((string)save["hero"]);
				level.Init((string)save["level"]);
				battleField.Init((string)save["battleField"]);
			}
			catch(Exception){
			}
		}			

		if (callback != null)
			callback.Call(new object[0]);

	}
	
	/// <summary>
	/// A faulted lookup counts as having no row, so a new Save object is made; otherwise the found
	/// row is updated in place. The callback runs unless the lookup is canceled or the save faults.
	/// </summary>
	public static IEnumerator SaveToCloud(ICallable callback){
	
		ParseObject save = null;

		ParseQuery<ParseObject> query = ParseObject.GetQuery("Save").WhereEqualTo("network", NorriLix.Social.Network.ToString()).WhereEqualTo("uid", NorriLix.Social.UserID);
		
		Task<ParseObject> task = null;
		task = query.FirstAsync();
		while(!task.IsCompleted)
			yield return null;
		
		if (task.IsCanceled)
			yield break;
		
		if (task.IsFaulted)
			save = new ParseObject("Save");
		else
			save = task.Result as ParseObject;

		// Writing uid and network each time lets a newly created row match later queries on the
		// same pair.
		save["uid"] = NorriLix.Social.UserID;
		save["network"] = NorriLix.Social.Network.ToString();
		save["player"] = player.GetXML();
		save["hero"] = hero.GetXML();
		save["level"] = level.GetXML();
		save["battleField"] = battleField.GetXML();
	
		System.Threading.Tasks.Task saveTask = null;
		saveTask = save.SaveAsync();
		while (!saveTask.IsCompleted)
			yield return null;
	
		if (saveTask.IsFaulted)
			yield break;
	
		if (callback != null)
			callback.Call(new object[0]);	
	}
	
	/// <summary>
	/// After a successful lookup the matched row is deleted, and the callback runs once the delete
	/// finishes, whether or not it succeeded. A faulted lookup skips the delete but still calls
	/// back.
	/// </summary>
	public static IEnumerator ResetCloudData(ICallable callback){
		
		ParseObject save = null;
		
		ParseQuery<ParseObject> query = ParseObject.GetQuery("Save").WhereEqualTo("network", NorriLix.Social.Network.ToString()).WhereEqualTo("uid", NorriLix.Social.UserID);
		
		Task<ParseObject> task = null;
		task = query.FirstAsync();
		while(!task.IsCompleted)
			yield return null;
		
		if (task.IsCanceled)
			yield break;
		
		if (!task.IsFaulted){
			save = task.Result as ParseObject;
			System.Threading.Tasks.Task deleteTask = save.DeleteAsync();
			while (!deleteTask.IsCompleted)
				yield return null;
		}
		
		if (callback != null)
			callback.Call(new object[0]);
	}
	
	/// <summary>
	/// The extension is stripped to build the resource path, so playerprofile.xml becomes
	/// Template/playerprofile. A name without a dot makes LastIndexOf return -1, and Substring then
	/// throws.
	/// </summary>
	private string ReadProfile(string fileName){
		if (File.Exists(Path.Combine(dataPath, fileName))){
			StreamReader reader = new StreamReader(Path.Combine(dataPath, fileName));
			string data = reader.ReadToEnd();
			reader.Close();
			return data;
		}
		else{
			string name = fileName.Substring(0, fileName.LastIndexOf("."));
			return (Resources.Load("Template/" + name) as TextAsset).text;
		}	
	}
	
	/// <summary>
	/// Uses the same stripping, so cityConfig.xml loads Config/cityConfig. If the resource is
	/// missing, the cast yields null and reading .text throws.
	/// </summary>
	private string ReadConfig(string fileName){
		string name = fileName.Substring(0, fileName.LastIndexOf("."));
		return (Resources.Load("Config/" + name) as TextAsset).text;
	}
}
