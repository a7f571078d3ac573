/*
 * Builds the boost shop list from configuration and slides the shop panel in and out. SetupBoost
 * runs once at Start, instantiating one boost prefab per configured entry and keeping each
 * BoostInfoScript, so that OpenBoostPopup can refresh their texts before the panel animates in.
 * Awake publishes the component through the static instance field.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BoostShopController : MonoBehaviour {
    [System.NonSerialized]
    public static BoostShopController instance;

    public GameObject boostShopPanel;
    public UIScrollView mainScrollView;
    public UIGrid grid;
    public UISprite blackAlpha;

    private List<BoostInfoScript> boostList = new List<BoostInfoScript>();

    public virtual void Awake() {
        instance = this;
    }

    public virtual void Start() {
        SetupBoost();
    }

    public virtual void Update() {
    }

    public virtual void SetupBoost() {
        // Adds one child per entry in DataManager.boostConfig.BoostList; calling this again adds a
        // second set instead of replacing the first.
        foreach (BoostObject boostObject in DataManager.boostConfig.BoostList) {
            var tempObject = NGUITools.AddChild(grid.gameObject, Resources.Load("UI/BoostPF") as GameObject);
            var tempBoostInfo = (tempObject.GetComponent(typeof(BoostInfoScript))) as BoostInfoScript;
            tempBoostInfo.SetupInfo(boostObject, mainScrollView);
            boostList.Add(tempBoostInfo);
        }
        // UIGrid lays its children out on its next update rather than immediately.
        grid.repositionNow = true;
    }

    public virtual void OpenBoostPopup() {
        UpdateBoostLanguage();
        boostShopPanel.GetComponent<Animation>().Play("UI - Move Down To Center");
        BlackAlphaController.OpenBlackAlphaForPopup();
    }

    public virtual void OpenBlackAlpha() {
        float AlphaNumber = 0.568F;
        // Copies the color struct, changes only its alpha and writes it back, so the sprite keeps
        // its RGB.
        Color _Color = blackAlpha.color;
        _Color.a = AlphaNumber;
        blackAlpha.color = _Color;
    }

    public virtual void UpdateBoostLanguage() {
        foreach (BoostInfoScript boostInfo in boostList) {
            boostInfo.UpdateTextLanguage();
        }
    }

    public virtual void CloseBoostPopup() {
        BlackAlphaController.CloseBlackAlphaForPopup();
        boostShopPanel.GetComponent<Animation>().Play("UI - Move Up To Hide");
    }

    /// <summary>
    /// Plays the same hide animation as CloseBoostPopup but leaves the popup overlay from
    /// BlackAlphaController open.
    /// </summary>
    public virtual void CloseBoostPopupForOpenInApp() {
        boostShopPanel.GetComponent<Animation>().Play("UI - Move Up To Hide");
    }
}
