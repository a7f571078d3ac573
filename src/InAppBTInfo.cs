/*
 * Holds one in-app purchase entry and shows its dollar price and gem amount on two optional
 * labels.
 */
using UnityEngine;

[System.Serializable]
public class InAppBTInfo : MonoBehaviour {
    public UILabel realMLabel;
    public UILabel gemLabel;
    public int index;

    public string id;
    public string title;
    public string description;
    public float price;
    public int credit;
    public int gem;
    public bool isAndroid;

    public InAppBTInfo() {
        // Unity applies serialized inspector values after construction, so this only sets the
        // default for new components.
        isAndroid = true;
    }

    public virtual void SetInfo(IAPItem iapItem) {
        id = iapItem.ID;
        title = iapItem.Title;
        description = iapItem.Description;
        // Drops the first character of the price text before parsing, so "$0.99" becomes 0.99, and
        // SetLabel adds "$" back. float.Parse throws if the rest of the text is not a number.
        price = float.Parse(iapItem.Price.Substring(1));
        credit = iapItem.Credit;
        gem = iapItem.Gem;
        SetLabel();
    }

    public virtual void SetLabel() {
        if (realMLabel!=null) {
            realMLabel.text = "$" + price;
        }
        if (gemLabel!=null) {
            gemLabel.text = gem + "";
        }
    }

    public virtual void Start() {
    }

    public virtual void Update() {
    }
}
