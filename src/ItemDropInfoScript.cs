/*
 * Pickup logic for a dropped item: when a Player-tagged collider touches it, the Detail string
 * picks a reward and its amount, the reward is applied, and the item is then removed through
 * RandomItemSpawnController.
 */
using System;

[Serializable]
public class ItemDropInfoScript : UnityEngine.MonoBehaviour
{
	public RandomItem data;

	public virtual void SetData(RandomItem nData)
	{
		data = nData;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnTriggerEnter(UnityEngine.Collider hit)
	{
		if (hit.tag == "Player")
		{
			int num = 0;
			// The prefix picks the reward. HP+ and SP+ go to the player as UpdateHealth and
			// UpdateMana, while G+ and D+ add to the static money and gem totals. For example,
			// "G+25" adds 25 to keepInGameMoney.
			if (data.Detail.StartsWith("HP+"))
			{
				num = UnityScript.Lang.UnityBuiltins.parseInt(data.Detail.Substring("HP+".Length));
				UnityEngine.GameObject.FindGameObjectWithTag("Player").SendMessage("UpdateHealth", num);
			}
			else if (data.Detail.StartsWith("SP+"))
			{
				num = UnityScript.Lang.UnityBuiltins.parseInt(data.Detail.Substring("SP+".Length));
				UnityEngine.GameObject.FindGameObjectWithTag("Player").SendMessage("UpdateMana", num);
			}
			else if (data.Detail.StartsWith("G+"))
			{
				num = UnityScript.Lang.UnityBuiltins.parseInt(data.Detail.Substring("G+".Length));
				GameControl.keepInGameMoney += num;
			}
			else if (data.Detail.StartsWith("D+"))
			{
				num = UnityScript.Lang.UnityBuiltins.parseInt(data.Detail.Substring("D+".Length));
				GameControl.keepInGameGem += num;
			}
			// This runs on any player touch, even when Detail has none of the four prefixes, so
			// such an item gives nothing but is still removed.
			SoundController.PlaySoundEffect(SoundType.KeepItem, gameObject.transform.position);
			RandomItemSpawnController.RemoveItem(this);
		}
	}

	public virtual void Main()
	{
	}
}
