/*
 * Keeps the sound button's icon in step with the saved "Sound" setting by polling PlayerPrefs each
 * frame and redrawing only when the stored value changes.
 */
using UnityEngine;

[System.Serializable]
public class CheckSound : MonoBehaviour {
    private UIImageButton imgBT;
    private int startSound;

    public virtual void Start() {
        imgBT = ((gameObject.GetComponent(typeof(UIImageButton))) as UIImageButton);
        // GetInt returns 0 for a missing key, which shows the on icon.
        startSound = PlayerPrefs.GetInt("Sound");
        SetStartSound();
    }

    public virtual void Update() {
        if (startSound != PlayerPrefs.GetInt("Sound")) {
            startSound = PlayerPrefs.GetInt("Sound");
            SetStartSound();
        }
    }

    public virtual void SetStartSound() {
        // Only -1 counts as off; any other value, such as 0 or 1, shows audio_on on the child
        // sprite and on all four button states.
        if (startSound == -1) {
            ((imgBT.transform.GetChild(0).GetComponent(typeof(UISprite))) as UISprite).spriteName = "audio_off";
            imgBT.normalSprite = "audio_off";
            imgBT.hoverSprite = "audio_off";
            imgBT.pressedSprite = "audio_off";
            imgBT.disabledSprite = "audio_off";
        } else {
            ((imgBT.transform.GetChild(0).GetComponent(typeof(UISprite))) as UISprite).spriteName = "audio_on";
            imgBT.normalSprite = "audio_on";
            imgBT.hoverSprite = "audio_on";
            imgBT.pressedSprite = "audio_on";
            imgBT.disabledSprite = "audio_on";
        }
    }
}
