/*
 * Gift request record that SocialHelper.GetGift fills with a request id and a sender id.
 */
using UnityEngine;

[System.Serializable]
public class RequestData : MonoBehaviour
{
	public string id;
	public string sender;
}
