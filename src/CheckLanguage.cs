/*
 * Applies the saved language once when the object starts and shows the matching flag on its image
 * button.
 */
using UnityEngine;

[System.Serializable]
public class CheckLanguage : MonoBehaviour {
    private UIImageButton imgBT;
    private string startLanguage;

    public virtual void Start() {
        imgBT = ((gameObject.GetComponent(typeof(UIImageButton))) as UIImageButton);
        // GetString returns an empty string for a missing key, and that value takes the English
        // branch below.
        startLanguage = PlayerPrefs.GetString("Language");
        SetStartLanguage();
    }

    public virtual void Update() {
    }

    public virtual void SetStartLanguage() {
        // Only the exact value "TH" picks Thai, and every other value selects EN. All four button
        // states and the first child's sprite are set, so the icon stays the same on hover and
        // when disabled, with the Ac variant only while pressed.
        if (startLanguage == "TH") {
            TextManager.ChangeLanguage("TH");
            ((imgBT.transform.GetChild(0).GetComponent(typeof(UISprite))) as UISprite).spriteName = "Thai";
            imgBT.normalSprite = "Thai";
            imgBT.hoverSprite = "Thai";
            imgBT.pressedSprite = "ThaiAc";
            imgBT.disabledSprite = "Thai";
        } else {
            TextManager.ChangeLanguage("EN");
            ((imgBT.transform.GetChild(0).GetComponent(typeof(UISprite))) as UISprite).spriteName = "UK";
            imgBT.normalSprite = "UK";
            imgBT.hoverSprite = "UK";
            imgBT.pressedSprite = "UKAc";
            imgBT.disabledSprite = "UK";
        }
    }
}
