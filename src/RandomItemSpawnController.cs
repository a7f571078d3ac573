using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RandomItemSpawnController : MonoBehaviour {

	[System.NonSerialized] private static RandomItemSpawnController instance; // [NonSerialized] : static instance

	public GameObject itemPoolObj; // object : itemPoolObj
	
	public  Dictionary<string, List<GameObject>> idToItemPoolDic = new Dictionary<string, List<GameObject>>(); //  Dictionary(array dynamic) : idToItemPoolDic
	
	public virtual void Awake() { // awake function
			// Static methods use the last awakened instance; they throw before any Awake.
			instance = this;
	}
	
	// Use this for initialization
	public virtual void Start () {
		foreach(RandomItem randomItem in DataManager.randomItemConfig.RandomItemList) { // foreach item
			RandomItemPool(randomItem); // call function : RandomItemPool(...)
		}
	}

	// Update is called once per frame
	public virtual void Update () {
	}

	public virtual void RandomItemPool(RandomItem randomItem) { // RandomItem : class , function
		// Add throws on a repeated id, so item ids in the config must be unique.
		idToItemPoolDic.Add(randomItem.Id, new List<GameObject>()); // add new

		// Two drops are pre-made per item id.
		for(int i = 0; i < 2; i++) {
			GameObject itemDrop = Instantiate(Resources.Load("ItemDrop/" + randomItem.Id) as GameObject); // find resource

			ItemDropInfoScript input = itemDrop.AddComponent(typeof(ItemDropInfoScript)) as ItemDropInfoScript; // class ItemDropInfoScript
			input.SetData(randomItem); // set data

			itemDrop.transform.parent = itemPoolObj.transform; // set parent
			itemDrop.transform.position = new Vector3(10000, 10000, 10000); // set position out of map >_<''
			
			itemDrop.SetActive(false); // set object false

			idToItemPoolDic[randomItem.Id].Add(itemDrop); // add item to dictionary array
		}

	}

	public static GameObject GetRandomItemById(RandomItem randomItem) { // GameObject

		GameObject item;

		// An empty or missing pool falls back to a fresh instance, so callers always get an item,
		// but may get a new one with no parent.
		if(instance.idToItemPoolDic.ContainsKey(randomItem.Id) && instance.idToItemPoolDic[randomItem.Id].Count > 0) { // when have in array then get to use
			item = instance.idToItemPoolDic[randomItem.Id][0]; // get object
			// Returned items stay inactive; the caller must activate and place them.
			instance.idToItemPoolDic[randomItem.Id].Remove(item); // remove object from list
		}
		else {
			// Create new object
			item = Instantiate(Resources.Load("ItemDrop/" + randomItem.Id) as GameObject); // create new object
			
			ItemDropInfoScript input = item.AddComponent(typeof(ItemDropInfoScript)) as ItemDropInfoScript; // class ItemDropInfoScript
			input.SetData(randomItem); // set data
		}

		return item;
	}

	/// <summary>
	/// Returns an item to its pool, creating the list if the id is unknown so any item can be
	/// recycled.
	/// </summary>
	public static void RemoveItem(ItemDropInfoScript item) { // ItemDropInfoScript item : class , function
		if(!instance.idToItemPoolDic.ContainsKey(item.data.Id)) // when don't have in dictionary array
			instance.idToItemPoolDic.Add(item.data.Id, new List<GameObject>()); // then add new 

		instance.idToItemPoolDic[item.data.Id].Add(item.gameObject); // add to dic array

		item.transform.position = new Vector3(10000, 10000, 10000); // set position out of map ^-^''
		item.gameObject.SetActive(false); // set object false
	}

	public virtual void Main () {
	}
}
