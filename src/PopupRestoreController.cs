/*
 * Shows a restore message popup through the static instance set in Awake. The panel starts hidden
 * in Start, and both close methods just hide it.
 */
using UnityEngine;

[System.Serializable]
public class PopupRestoreController : MonoBehaviour {
    public GameObject popupPanel;
    public UILabel label;
    
    [System.NonSerialized]
    static PopupRestoreController instance;

    public virtual void Awake() {
        instance = this;
    }

    public virtual void Start() {
        popupPanel.SetActive(false);
    }

    public virtual void Update() {
    }

    public static void ShowPopupRestore(string str) {
        // Text containing "=" is shown as given, and anything else is treated as a TextManager
        // key.
        if (str.Contains("=")) {
            instance.label.text = str;
        } else {
            instance.label.text = TextManager.GetText(str);
        }
        instance.popupPanel.SetActive(true);
    }

    public virtual void ClosePopup() {
        popupPanel.SetActive(false);
    }

    public virtual void InvokeClosePopup() {
        popupPanel.SetActive(false);
    }
}
