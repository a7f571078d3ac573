/*
 * Keeps one weapon instance parented to the weaponHand transform, chosen from the weapons array of
 * weaponGroup. Start spawns weapons[0]. Each Update then destroys the current instance and spawns
 * the prefab matching the string in buttonInterface.wpIndex, at the hand's position and rotation.
 * removeCurrentWeapon detaches and destroys the current instance. If there is no current instance,
 * Update spawns weapons[0] instead of switching.
 */
using System;
using UnityEngine;
using Parse;

[Serializable]
public class wpcontrol:MonoBehaviour
{
	/// <summary>
	/// Its wpIndex string is read every frame to pick the weapon.
	/// </summary>
	public ButtonInterface buttonInterface;

	/// <summary>
	/// Its weapons array needs at least 16 entries, because the switch indexes up to slot 15.
	/// </summary>
	public wpgroup weaponGroup;
	
	// This is the weapons' weaponHand
	public Transform weaponHand;

	// This is the weapon currently being displayed
	private Transform currentweapon;
	
	public virtual void  Start ()
	{
		// Spawned at the hand's world position and rotation, then parented to the hand so that it
		// follows it.
		currentweapon = (Transform)Instantiate(weaponGroup.weapons[0], weaponHand.position, weaponHand.rotation);
		currentweapon.parent = weaponHand;
	}

	public virtual void  removeCurrentWeapon ()
	{
		// First detach the current weapon from the Weapon Holder
		currentweapon.parent = null;
		// Destroying the game object also removes this Transform; each caller assigns a new
		// instance right after this call.
		Destroy(currentweapon.transform.gameObject);
	}

	public virtual void  Update ()
	{
		// Unity objects compare equal to null once destroyed, so an instance removed elsewhere is
		// replaced with weapons[0] here.
		if (currentweapon != null) {
			// Each name maps to a fixed slot: Axe01 and Axe02 to 0 and 1, Sword01 to 2, Hammer01
			// to 3, Staff01 to Staff04 to 4 through 7, Blunt01 to Blunt04 to 8 through 11, and
			// Dagger01 to Dagger04 to 12 through 15. The swap runs on every frame, even when the
			// name stays the same.
			switch (buttonInterface.wpIndex) {
			case "Axe01":
				removeCurrentWeapon ();
				// Next instantiate the new weapon
				currentweapon = (Transform)Instantiate (weaponGroup.weapons [0], weaponHand.position, weaponHand.rotation);
				// Now parent the newly instantiated weapon to the Weapon Holder
				currentweapon.parent = weaponHand;
				break;
			case "Axe02":
				removeCurrentWeapon ();

				currentweapon = (Transform)Instantiate (weaponGroup.weapons [1], weaponHand.position, weaponHand.rotation);

				currentweapon.parent = weaponHand;
				break;
			case "Sword01":
				removeCurrentWeapon ();
				currentweapon = (Transform)Instantiate (weaponGroup.weapons [2], weaponHand.position, weaponHand.rotation);
				currentweapon.parent = weaponHand;
				break;
			case "Hammer01":
				removeCurrentWeapon ();

				currentweapon = (Transform)Instantiate (weaponGroup.weapons [3], weaponHand.position, weaponHand.rotation);

				currentweapon.parent = weaponHand;
				break;
			case "Staff01":
				removeCurrentWeapon ();
				currentweapon = (Transform)Instantiate (weaponGroup.weapons [4], weaponHand.position, weaponHand.rotation);
				currentweapon.parent = weaponHand;
				break;
			case "Staff02":
				removeCurrentWeapon ();
				currentweapon = (Transform)Instantiate (weaponGroup.weapons [5], weaponHand.position, weaponHand.rotation);
				currentweapon.parent = weaponHand;
				break;
			case "Staff03":
				removeCurrentWeapon ();
				currentweapon = (Transform)Instantiate (weaponGroup.weapons [6], weaponHand.position, weaponHand.rotation);
				currentweapon.parent = weaponHand;
				break;
			case "Staff04":
				removeCurrentWeapon ();
				currentweapon = (Transform)Instantiate (weaponGroup.weapons [7], weaponHand.position, weaponHand.rotation);
				currentweapon.parent = weaponHand;
				break;
			case "Blunt01":
				removeCurrentWeapon ();
				currentweapon = (Transform)Instantiate (weaponGroup.weapons [8], weaponHand.position, weaponHand.rotation);
				currentweapon.parent = weaponHand;
				break;
			case "Blunt02":
				removeCurrentWeapon ();
				currentweapon = (Transform)Instantiate (weaponGroup.weapons [9], weaponHand.position, weaponHand.rotation);
				currentweapon.parent = weaponHand;
				break;
			case "Blunt03":
				removeCurrentWeapon ();
				currentweapon = (Transform)Instantiate (weaponGroup.weapons [10], weaponHand.position, weaponHand.rotation);
				currentweapon.parent = weaponHand;
				break;
			case "Blunt04":
				removeCurrentWeapon ();
				currentweapon = (Transform)Instantiate (weaponGroup.weapons [11], weaponHand.position, weaponHand.rotation);
				currentweapon.parent = weaponHand;
				break;
			case "Dagger01":
				removeCurrentWeapon ();
				currentweapon = (Transform)Instantiate (weaponGroup.weapons [12], weaponHand.position, weaponHand.rotation);
				currentweapon.parent = weaponHand;
				break;
			case "Dagger02":
				removeCurrentWeapon ();
				currentweapon = (Transform)Instantiate (weaponGroup.weapons [13], weaponHand.position, weaponHand.rotation);
				currentweapon.parent = weaponHand;
				break;
			case "Dagger03":
				removeCurrentWeapon ();
				currentweapon = (Transform)Instantiate (weaponGroup.weapons [14], weaponHand.position, weaponHand.rotation);
				currentweapon.parent = weaponHand;
				break;
			case "Dagger04":
				removeCurrentWeapon ();
				currentweapon = (Transform)Instantiate (weaponGroup.weapons [15], weaponHand.position, weaponHand.rotation);
				currentweapon.parent = weaponHand;
				break;
			// Any other name, including null, falls back to slot 0.
			default:
				removeCurrentWeapon ();
				currentweapon = (Transform)Instantiate (weaponGroup.weapons [0], weaponHand.position, weaponHand.rotation);
				currentweapon.parent = weaponHand;
				break;
			}
		} else {
			currentweapon = (Transform)Instantiate (weaponGroup.weapons [0], weaponHand.position, weaponHand.rotation);
			currentweapon.parent = weaponHand;
		}
	}
}
