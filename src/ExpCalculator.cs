/// <summary>
/// Computes totals from game data: the player's cumulative experience from the hero level table,
/// and the sum of stars in a level profile.
/// </summary>
[System.Serializable]
public class ExpCalculator : UnityEngine.MonoBehaviour {
    public ExpCalculator() {
    }
    public virtual void Start() {
    }
    public virtual void Update() {
    }
    /// <summary>
    /// Sums ExpToLv over hero table entries in list order, up to and including the player's current
    /// level, then adds the current Exp. An entry's level is the second '_'-separated part of its
    /// Id. The loop stops at the first entry above the player's level, so the table must be in
    /// ascending level order. Example: levels 1, 2, 3 with ExpToLv 100, 150, 200, player level 2
    /// and Exp 40 give 100 + 150 + 40 = 290.
    /// </summary>
    public static int GetExp() {
        int num = 0;
        int num2 = 0;
        System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(DataManager.heroConfig.heroList);
        while (enumerator.MoveNext()) {
            object current = enumerator.Current;
            if (!(current is Hero)) {
                current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(Hero));
            }
            Hero hero = (Hero)current;
            string[] array = hero.Id.Split(new char[] { '_' });
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, hero);
            num2 = UnityScript.Lang.UnityBuiltins.parseInt(array[1]);
            if (num2 > DataManager.hero.Level) {
                break;
            }
            num += hero.ExpToLv;
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, hero);
        }
        num += DataManager.hero.Exp;
        return num;
    }
    /// <summary>
    /// Adds up Star over every entry of levelList; an empty list gives 0.
    /// </summary>
    public static int GetAllStarFromLevelProfile(LevelProfile lvProfile) {
        int num = 0;
        System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(lvProfile.levelList);
        while (enumerator.MoveNext()) {
            object current = enumerator.Current;
            if (!(current is LevelStar)) {
                current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(LevelStar));
            }
            LevelStar levelStar = (LevelStar)current;
            num += levelStar.Star;
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, levelStar);
        }
        return num;
    }
}
