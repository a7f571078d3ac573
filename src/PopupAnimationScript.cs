/*
 * Slides a popup from startPosition to the local origin with an ease-in tween, and back with an
 * ease-out tween.
 */
using UnityEngine;

[System.Serializable]
public class PopupAnimationScript : MonoBehaviour {
    public Vector3 startPosition = new Vector3(0,620,0);
    public float duration = 1;

    public virtual void Start() {
    }

    public virtual void OpenTweenPopup(GameObject popupPanel) {
        popupPanel.SetActive(true);
        popupPanel.transform.localPosition = startPosition;
        TweenPosition.Begin(popupPanel, duration, Vector3.zero).method = UITweener.Method.EaseIn;
    }

    public virtual void CloseTweenPopup(GameObject popupPanel) {
        // Only moves the panel back; it stays active at startPosition.
        TweenPosition.Begin(popupPanel, duration, startPosition).method = UITweener.Method.EaseOut;
    }
}
