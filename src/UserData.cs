/*
 * One user entry for ranking lists: id, first and last name, and a score held as text.
 */
using UnityEngine;

[System.Serializable]
public class UserData : MonoBehaviour
{
	public string id;
	public string firstName;
	public string lastName;
	public string score;
}
