/// <summary>
/// Serializable enumerations with explicit integer values, so each member keeps its stored number
/// even if members are reordered. Where a member named None is not 0, as in ForceDirection, a
/// default-initialized field holds the 0 member instead, here Right.
/// </summary>
[System.Serializable]
public enum EquipTabSpot
{
	CLOTH = 0,
	STAFF = 1,
	FOOT = 2,
	ACC = 3,
	SET = 4,
}

[System.Serializable]
public enum ForceDirection
{
	Right = 0,
	Left = 1,
	None = 2,
}

[System.Serializable]
public enum MenuSpot
{
	BASE = 0,
	MAP = 1,
	CITY = 2,
	HERO = 3,
	SOCIAL = 4,
}

[System.Serializable]
public enum MovementTransferOnJump
{
	None = 0,
	InitTransfer = 1,
	PermaTransfer = 2,
	PermaLocked = 3,
}

[System.Serializable]
public enum SoundBGMType
{
	GamePlay = 0,
	Victory = 1,
	Lose = 2,
}

[System.Serializable]
public enum SoundType
{
	Button = 0,
	Revive = 1,
	Star = 2,
	ResultEnd = 3,
	PlayerAttack = 4,
	PlayerCast = 5,
	CastFever = 6,
	UnitAttack = 7,
	AllyDeath = 8,
	EnemyDeath = 9,
	EnemySpawn = 10,
	AllyVictory = 11,
	StructureDestroy = 12,
	KeepItem = 13,
}

[System.Serializable]
public enum SpellResourceType
{
	Mana = 0,
	Cooldown = 1,
	Both = 2,
}

[System.Serializable]
public enum TargetType
{
	Allies = 0,
	Enemies = 1,
}
