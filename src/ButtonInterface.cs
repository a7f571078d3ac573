using UnityEngine;

/// <summary>
/// Holds the name of the weapon that wpcontrol shows on the hand ("Axe01", "Staff02"...).
/// </summary>
[System.Serializable]
public class ButtonInterface : MonoBehaviour
{
	public string wpIndex = string.Empty;
}
