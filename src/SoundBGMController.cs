/*
 * Plays background music through one AudioSource on this object, switching between three clips
 * chosen by SoundBGMType. Start stores the component in a static field, so the static PlaySound
 * works only after Start has run and then drives whichever instance started last.
 */
using UnityEngine;

[System.Serializable]
public class SoundBGMController : MonoBehaviour
{
	public AudioClip gamePlaySound;
	public AudioClip victorySound;
	public AudioClip loseSound;
	
	[System.NonSerialized]
	private static SoundBGMController instance = null;
	// Use this for initialization
	public void  Start (){
		instance = this;
	}
	
	// Update is called once per frame
	public void  Update (){
	
	}
	
	/// <summary>
	/// A clip is swapped and restarted only when it differs from the current one, so repeating a
	/// call with the same type keeps the track running. Victory also turns looping off, while
	/// GamePlay and Lose leave the loop flag as it was.
	/// </summary>
	public static void  PlaySound ( SoundBGMType soundType  ){
		if (soundType==SoundBGMType.GamePlay){
			if (((AudioSource)instance.GetComponent(typeof(AudioSource))).clip!=instance.gamePlaySound){
				((AudioSource)instance.GetComponent(typeof(AudioSource))).clip = instance.gamePlaySound;
				((AudioSource)instance.GetComponent(typeof(AudioSource))).Play();
			}
		}
		else if (soundType==SoundBGMType.Victory){
			if (((AudioSource)instance.GetComponent(typeof(AudioSource))).clip!=instance.victorySound){
				((AudioSource)instance.GetComponent(typeof(AudioSource))).clip = instance.victorySound;
				((AudioSource)instance.GetComponent(typeof(AudioSource))).Play();
				((AudioSource)instance.GetComponent(typeof(AudioSource))).loop = false;
			}
		}
		else if (soundType==SoundBGMType.Lose){
			if (((AudioSource)instance.GetComponent(typeof(AudioSource))).clip!=instance.loseSound){
				((AudioSource)instance.GetComponent(typeof(AudioSource))).clip = instance.loseSound;
				((AudioSource)instance.GetComponent(typeof(AudioSource))).Play();
			}
		}
	}
}
