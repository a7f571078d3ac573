/*
 * Builds the city screen's building data when the scene starts and re-enables the money and gem
 * display after camera transitions in the city state. Start loads the profile, derives the static
 * levelStage from the stars of the stage list, fills each barrack's and the farm's dictionaries
 * from the city and building configs, and unlocks the buildings the hero has already built. All
 * routing works by splitting config ids at the underscore: the prefix picks the building and the
 * number becomes the dictionary key. Update watches four camera clips and acts after the one it
 * last saw stops.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CityController : MonoBehaviour
{

    /// <summary>
    /// Static handle set in Awake, so the last instance awakened is the one reached through it.
    /// </summary>
    [NonSerialized]
    public static CityController instance;
    public BarrackController barrackWarrior;
    public BarrackController barrackArcher;
    public BarrackController barrackHeavy;
    public BarrackController barrackRanger;
    public BarrackController barrackKnight;
    public BarrackController farm;
    /// <summary>
    /// Name of the last camera clip seen playing. It starts empty, so Update does nothing until one
    /// of the watched clips has run.
    /// </summary>
    private string clipStr;
    public  CityController()
    {
        clipStr = string.Empty;
    }

    public virtual void Awake()
    {
        instance = this;
    }

    public virtual void Start()
    {
        // The profile must be loaded first, because every step below reads DataManager data.
        DataManager.LoadProfile();
        // Default when no stage is unplayed or locked: the number of stages.
        levelStage = DataManager.level.levelList.Count;
        foreach (object levelItem in DataManager.level.levelList)
        {
            LevelStar _level = (LevelStar)levelItem;
            // Example: stars 3, 2, -1 gives the Id of the second stage. A -1 on the first stage
            // gives that stage's own Id, so the result never points before the list's start.
            if (_level.Star == -1)
            {
                if (DataManager.level.levelList.IndexOf(_level) > 0)
                {
                    levelStage = UnityBuiltins.parseInt(DataManager.level.levelList[DataManager.level.levelList.IndexOf(_level) - 1].Id);
                    break;
                }
                else
                {
                    levelStage = UnityBuiltins.parseInt(DataManager.level.levelList[0].Id);
                    break;
                }
            }
            else
            {
                // A stage with zero stars is taken directly as the current stage; the loop stops
                // at the first stage with either a 0 or a -1.
                if (_level.Star == 0)
                {
                    levelStage = UnityBuiltins.parseInt(_level.Id);
                    break;
                }
            }
        }
        foreach (object levelCityItem in DataManager.cityConfig.levelCityList)
        {
            LevelCity _levelCityConfig = (LevelCity)levelCityItem;
            // An Unlock value such as "farm_3" splits into the prefix "farm" and the key 3.
            // Prefixes that match no building are skipped.
            string[] _unlockElement = _levelCityConfig.Unlock.Split("_"[0]);
            if (_unlockElement[0] == "barackwarrior")
            {
                barrackWarrior.levelToBuildingInfoDic.Add(UnityBuiltins.parseInt(_unlockElement[1]), _levelCityConfig);
            }
            else
            {
                if (_unlockElement[0] == "barackarcher")
                {
                    barrackArcher.levelToBuildingInfoDic.Add(UnityBuiltins.parseInt(_unlockElement[1]), _levelCityConfig);
                }
                else
                {
                    if (_unlockElement[0] == "barackheavy")
                    {
                        barrackHeavy.levelToBuildingInfoDic.Add(UnityBuiltins.parseInt(_unlockElement[1]), _levelCityConfig);
                    }
                    else
                    {
                        if (_unlockElement[0] == "barackranger")
                        {
                            barrackRanger.levelToBuildingInfoDic.Add(UnityBuiltins.parseInt(_unlockElement[1]), _levelCityConfig);
                        }
                        else
                        {
                            if (_unlockElement[0] == "barackknight")
                            {
                                barrackKnight.levelToBuildingInfoDic.Add(UnityBuiltins.parseInt(_unlockElement[1]), _levelCityConfig);
                            }
                            else
                            {
                                if (_unlockElement[0] == "farm")
                                {
                                    farm.levelToBuildingInfoDic.Add(UnityBuiltins.parseInt(_unlockElement[1]), _levelCityConfig);
                                }
                            }
                        }
                    }
                }
            }
        }
        // A building counts as built once its saved level is above zero, and Unlock is called for
        // it only then.
        if (DataManager.hero.LevelFarm > 0)
        {
            farm.Unlock();
        }
        if (DataManager.hero.LevelWarrior > 0)
        {
            barrackWarrior.Unlock();
        }
        if (DataManager.hero.LevelArcher > 0)
        {
            barrackArcher.Unlock();
        }
        if (DataManager.hero.LevelHeavy > 0)
        {
            barrackHeavy.Unlock();
        }
        if (DataManager.hero.LevelRanger > 0)
        {
            barrackRanger.Unlock();
        }
        if (DataManager.hero.LevelKnight > 0)
        {
            barrackKnight.Unlock();
        }
        // Building ids follow the same prefix_number pattern as the city config. Each number keys
        // both the next-level cost and the full id in that building's dictionaries.
        foreach (object buildingItem in DataManager.buildingConfig.buildingList)
        {
            Building _building = (Building)buildingItem;
            string[] _idElement = _building.Id.Split("_"[0]);
            // The cost is stored as a two-element array, money first and gem second.
            UnityScript.Lang.Array _cost = new UnityScript.Lang.Array(new object[] { _building.Money, _building.Gem });
            if (_idElement[0] == "barackarcher")
            {
                barrackArcher.nextLevelToCostDic.Add(UnityBuiltins.parseInt(_idElement[1]), _cost);
                barrackArcher.levelToBarrackIDDic.Add(UnityBuiltins.parseInt(_idElement[1]), _building.Id);
            }
            else
            {
                if (_idElement[0] == "barackwarrior")
                {
                    barrackWarrior.nextLevelToCostDic.Add(UnityBuiltins.parseInt(_idElement[1]), _cost);
                    barrackWarrior.levelToBarrackIDDic.Add(UnityBuiltins.parseInt(_idElement[1]), _building.Id);
                }
                else
                {
                    if (_idElement[0] == "barackheavy")
                    {
                        barrackHeavy.nextLevelToCostDic.Add(UnityBuiltins.parseInt(_idElement[1]), _cost);
                        barrackHeavy.levelToBarrackIDDic.Add(UnityBuiltins.parseInt(_idElement[1]), _building.Id);
                    }
                    else
                    {
                        if (_idElement[0] == "barackranger")
                        {
                            barrackRanger.nextLevelToCostDic.Add(UnityBuiltins.parseInt(_idElement[1]), _cost);
                            barrackRanger.levelToBarrackIDDic.Add(UnityBuiltins.parseInt(_idElement[1]), _building.Id);
                        }
                        else
                        {
                            if (_idElement[0] == "barackknight")
                            {
                                barrackKnight.nextLevelToCostDic.Add(UnityBuiltins.parseInt(_idElement[1]), _cost);
                                barrackKnight.levelToBarrackIDDic.Add(UnityBuiltins.parseInt(_idElement[1]), _building.Id);
                            }
                            else
                            {
                                if (_idElement[0] == "farm")
                                {
                                    farm.nextLevelToCostDic.Add(UnityBuiltins.parseInt(_idElement[1]), _cost);
                                    farm.levelToBarrackIDDic.Add(UnityBuiltins.parseInt(_idElement[1]), _building.Id);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    
    public virtual void Update()
    {
        // Clip tracking runs only while the menu state is CITY.
        if (MenuController.GetState() == "CITY")
        {
            // The checks run in a fixed order, so if two watched clips play at once the first one
            // listed is recorded.
            if (Camera.main.GetComponent<Animation>().IsPlaying("citytobase_n"))
            {
                clipStr = "citytobase_n";
            }
            else
            {
                if (Camera.main.GetComponent<Animation>().IsPlaying("citytomap_n"))
                {
                    clipStr = "citytomap_n";
                }
                else
                {
                    if (Camera.main.GetComponent<Animation>().IsPlaying("herotocity_n"))
                    {
                        clipStr = "herotocity_n";
                    }
                    else
                    {
                        if (Camera.main.GetComponent<Animation>().IsPlaying("citytococial_n"))
                        {
                            clipStr = "citytococial_n";
                        }
                    }
                }
            }
            if (clipStr == string.Empty)
            {
                return;
            }
            // Fires while the recorded clip is no longer playing. clipStr is not cleared here, so
            // this repeats on every later CITY frame until another watched clip starts.
            if (clipStr == "citytobase_n" && !Camera.main.GetComponent<Animation>().IsPlaying("citytobase_n") || clipStr == "citytomap_n" && !Camera.main.GetComponent<Animation>().IsPlaying("citytomap_n") || clipStr == "herotocity_n" && !Camera.main.GetComponent<Animation>().IsPlaying("herotocity_n") || clipStr == "citytococial_n" && !Camera.main.GetComponent<Animation>().IsPlaying("citytococial_n"))
            {
                MoneyAndGemScript.EnabledMoneyAndGem(true);
            }
        }
    }
    /// <summary>
    /// Static, so other code can read the current stage without holding a CityController. It is set
    /// only when Start runs.
    /// </summary>
    [NonSerialized]
    public static int levelStage;
}
