using System;
using UnityEngine;

/// <summary>
/// The prefabs the battle code loads: allied and enemy units (with their "enemyList" sensor child on
/// layer 2), the boss, the hero's models, traps, spells and their effects, arrows, special effects,
/// item drops, boost shop rows, and the HP, cast and progress bars the level scene hands to GameControl.
/// </summary>
public static partial class Scenes
{
	static readonly string[] AllyKinds = { "Warrior", "Archer", "Heavy", "Ranger", "Knight" };
	static readonly string[] EnemyKinds = { "Warrior", "Archer", "Armor", "Heavy", "Mage" };

	static AnimationClip Clip(string name)
	{
		return new AnimationClip { name = name };
	}

	/// <summary>A body that moves on the floor: collider, agent and a rigidbody kept on the ground.</summary>
	static void Body(GameObject go)
	{
		CapsuleCollider c = Build.Add<CapsuleCollider>(go);
		c.radius = 0.5f;
		c.height = 2f;
		Rigidbody rb = Build.Add<Rigidbody>(go);
		rb.useGravity = false;
		// No ground is simulated: drag stands in for the ground's friction, so a side-step push
		// (OnCollisionStay) fades once the bodies part instead of sliding on forever.
		rb.drag = 10;
		rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
		Build.Add<NavMeshAgent>(go);
	}

	static GameObject Sensor<T>(GameObject parent, float radius) where T : Component
	{
		GameObject s = Build.Obj("enemyList", parent);
		s.layer = 2;
		SphereCollider c = Build.Add<SphereCollider>(s);
		c.isTrigger = true;
		c.radius = radius;
		Build.Add<T>(s);
		return s;
	}

	static GameObject Model(GameObject parent)
	{
		GameObject model = Build.Obj("Model", parent);
		Build.Add<Animation>(model);
		return model;
	}

	static GameObject Ally(string kind)
	{
		GameObject go = Build.Obj("UnitAllies - " + kind);
		go.tag = "UnitPlayer";
		Sensor<UnitSensorTarget>(go, 1f);
		Body(go);
		UnitScript u = go.AddComponent<UnitScript>();
		u.modelOnUse = Model(go);
		u.unitID = 1;
		u.animIdle = Clip("Idle");
		u.animMove = Clip("Run");
		u.animAttack = Clip("Attack");
		u.animDie = Clip("Die");
		return go;
	}

	static GameObject Foe(string name, int unitID)
	{
		GameObject go = Build.Obj(name);
		go.tag = "Enemy";
		Sensor<EnemySensorTarget>(go, 1f);
		Body(go);
		EnemyScript e = go.AddComponent<EnemyScript>();
		e.modelOnUse = Model(go);
		e.unitID = unitID;
		e.unitTowerID = name;
		e.animIdle = Clip("Idle");
		e.animMove = Clip("Run");
		e.animAttack = Clip("Attack");
		e.animDie = Clip("Die");
		return go;
	}

	/// <summary>A bar with "Foreground" and "Background" sprites (HP bars, the cast bar).</summary>
	static GameObject Bar(string name)
	{
		GameObject go = Build.Obj(name);
		Build.Sprite("Background", go, "BarBG");
		Build.Sprite("Foreground", go, "BarFG");
		return go;
	}

	/// <summary>A prefab that only needs to exist (effects): an object that removes itself after a while.</summary>
	static GameObject Effect(string name)
	{
		GameObject go = Build.Obj(name);
		Build.Add<destroyThisTimed>(go);
		return go;
	}

	static GameObject Spell(string name)
	{
		GameObject go = Build.Obj(name);
		GameObject area = Build.Obj("Spell Area", go);
		SphereCollider c = Build.Add<SphereCollider>(area);
		c.isTrigger = true;
		area.layer = 2;
		// A kinematic body, so the spell hears its area's trigger contacts.
		Build.Add<Rigidbody>(go).isKinematic = true;
		go.AddComponent<SpellEffect>();
		return go;
	}

	static GameObject Arrow(string name)
	{
		GameObject go = Build.Obj(name);
		GameObject ex = Build.Obj("Explosion", go);
		ex.layer = 2;
		SphereCollider c = Build.Add<SphereCollider>(ex);
		c.isTrigger = true;
		c.radius = 1.5f;
		ex.AddComponent<Damage_Explosion>();
		go.AddComponent<ArrowScript>();
		return go;
	}

	static void RegisterBattlePrefabs()
	{
		foreach (string kind in AllyKinds)
			for (int lv = 1; lv <= 3; lv++)
			{
				string k = kind;
				Resources.RegisterPrefab("Unit/UnitAllies - " + k + " " + lv, () => Ally(k));
			}
		for (int i = 0; i < EnemyKinds.Length; i++)
		{
			string k = EnemyKinds[i];
			Resources.RegisterPrefab("Unit/UnitEnemy - " + k, () => Foe("UnitEnemy - " + k, 2));
		}
		Resources.RegisterPrefab("Unit/EU500_1", () =>
		{
			GameObject boss = Foe("EU500_1", 3);
			boss.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			return boss;
		});
		for (int lv = 1; lv <= 6; lv++)
		{
			Resources.RegisterPrefab("Unit/Wizard Level " + lv, () =>
			{
				GameObject go = Build.Obj("Wizard Model");
				Build.Add<Animator>(go);
				GameObject socketStaff = Build.Obj("Socket Staff", go);
				socketStaff.tag = "Socket Staff";
				GameObject socketAcc = Build.Obj("Socket Acc", go);
				socketAcc.tag = "Socket Acc";
				return go;
			});
			Resources.RegisterPrefab("Unit/Wizard Boot " + lv, () => { GameObject go = Build.Obj("Wizard Boot"); Build.Add<Animator>(go); return go; });
			Resources.RegisterPrefab("Unit/Wizard Staff " + lv, () => Build.Obj("Wizard Staff"));
			Resources.RegisterPrefab("Unit/Wizard Acc " + lv, () => Build.Obj("Wizard Acc"));
		}

		// Traps: the floor trap hurts what stands on it; the key trap is an enemy structure that switches it off.
		Resources.RegisterPrefab("Level Structure/EU121_1_Trap", () =>
		{
			GameObject go = Build.Obj("EU121_1_Trap");
			BoxCollider c = Build.Add<BoxCollider>(go);
			c.isTrigger = true;
			c.size = new Vector3(4, 1, 4);
			go.layer = 2;
			go.AddComponent<TrapScript>();
			return go;
		});
		Resources.RegisterPrefab("Level Structure/EU121_1_TrapKey", () =>
		{
			GameObject go = Build.Obj("EU121_1_TrapKey");
			go.tag = "KeyTrapEnemy";
			BoxCollider c = Build.Add<BoxCollider>(go);
			c.size = new Vector3(2, 2, 2);
			Build.Obj("Trap Trigger Key", go);
			go.AddComponent<KeyTrapScript>();
			return go;
		});

		foreach (string spell in DataManagerSpells())
		{
			string n = spell;
			Resources.RegisterPrefab("Spells/" + n, () => Spell(n));
			Resources.RegisterPrefab("Spells/" + n + "Effect", () => Effect(n + "Effect"));
		}
		foreach (string n in new[] { "BurnEffect", "SlowEffect", "FreezeEffect", "ParalyzeEffect" })
		{
			string e = n;
			Resources.RegisterPrefab("Spells/" + e, () => Effect(e));
		}
		Resources.RegisterPrefab("Hero Attack", () => Arrow("Hero Attack"));
		Resources.RegisterPrefab("Arrow", () => Arrow("Arrow"));
		Resources.RegisterPrefab("Arrow Explosion", () => Arrow("Arrow Explosion"));
		Resources.RegisterPrefab("Radiant Attack", () => Arrow("Radiant Attack"));
		foreach (string n in new[] { "Die Hero", "Die Ally", "Die Enemy", "Destroy Ally Base", "Destroy Enemy Tower", "Destroy Enemy Trap", "Destroy Enemy Base", "Normal Hit Effect", "Super Hit Effect" })
		{
			string e = n;
			Resources.RegisterPrefab("Special Effect/" + e, () => Effect(e));
		}

		// Item drops: picked up by the hero walking into them.
		foreach (string id in new[] { "Diamond", "PotionHP", "PotionSP", "Coin" })
		{
			string i = id;
			Resources.RegisterPrefab("ItemDrop/" + i, () =>
			{
				GameObject go = Build.Obj(i);
				SphereCollider c = Build.Add<SphereCollider>(go);
				c.isTrigger = true;
				c.radius = 1f;
				go.layer = 2;
				return go;
			});
		}

		Resources.RegisterPrefab("UI/BoostPF", () =>
		{
			GameObject go = Build.Obj("BoostPF");
			Build.Add<BoxCollider>(go);
			Build.Add<UIDragScrollView>(go);
			BoostInfoScript info = go.AddComponent<BoostInfoScript>();
			info.topicLB = Build.Label("Topic Label", go);
			info.detailLB = Build.Label("Detail Label", go);
			info.spr = Build.Sprite("Icon", go);
			GameObject money = Build.Button("Money Button", go, go, "BuyBoost", true);
			info.moneyBT = money.GetComponent<UIImageButton>();
			info.costMLB = money.transform.Find("Label").GetComponent<UILabel>();
			GameObject gem = Build.Button("Diamond Button", go, go, "BuyBoost", true);
			info.diamondBT = gem.GetComponent<UIImageButton>();
			info.costDLB = gem.transform.Find("Label").GetComponent<UILabel>();
			info.activeLB = Build.Label("Active Label", go, "Active");
			info.activeLB.gameObject.SetActive(false);
			Build.Layer(go, 17);
			return go;
		});

		// The bars the level scene hands to GameControl (HPUI, HPUI_2, castUI, progessSliderUI).
		Resources.RegisterPrefab("UI/HP Bar Ally", () => Bar("HP Bar Ally"));
		Resources.RegisterPrefab("UI/HP Bar Enemy", () => Bar("HP Bar Enemy"));
		Resources.RegisterPrefab("UI/Cast Bar", () => { GameObject go = Bar("Cast Bar"); go.AddComponent<UIScrollBar>(); return go; });
		for (int i = 0; i < 4; i++)
		{
			string name = i == 0 ? "Hero Spot" : i == 1 ? "Ally Spot" : i == 2 ? "Enemy Spot" : "Boss Spot";
			Resources.RegisterPrefab("UI/Progress Slider " + i, () =>
			{
				GameObject go = Build.Obj(name);
				Build.Add<GUITexture>(Build.Obj("Spot", go));
				go.AddComponent<GUISlider>();
				return go;
			});
		}
	}

	/// <summary>The spell names of spellconfig (read from the data file, as the game's loader does).</summary>
	static string[] DataManagerSpells()
	{
		TextAsset text = (TextAsset)Resources.Load("Config/spellconfig", typeof(TextAsset));
		System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
		if (text == null)
			return names.ToArray();
		foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(text.text, "Name=\"([^\"]+)\""))
			names.Add(m.Groups[1].Value);
		return names.ToArray();
	}
}
