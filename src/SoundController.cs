/*
 * Plays one-shot sound effects from clips set in the inspector, reached through a static instance
 * stored in Start, so the static methods need Start to have run first. PlaySound sends interface
 * sounds through the controller's own AudioSource. PlaySoundEffect instead creates a throwaway
 * child object at a world position with a linear-rolloff AudioSource, picks clip, volume and range
 * by SoundType, and schedules that object's removal five seconds later.
 */
using UnityEngine;

[System.Serializable]
public class SoundController : MonoBehaviour
{
	public AudioClip buttonSound;
	public AudioClip reviveSound;
	
	public AudioClip resultStarSound;
	public AudioClip resultEndSound;
	
	public AudioClip playerAttackSound;
	public AudioClip playerCastSound;
	public AudioClip castFeverSound;
	public AudioClip[] unitAttackSound;
	public AudioClip allyDeathSound;
	public AudioClip enemyDeathSound;
	public AudioClip enemySpawnSound;
	public AudioClip allyVictorySound;
	public AudioClip structureDestroySound;
	
	[System.NonSerialized]
	private static SoundController instance = null;
	// Use this for initialization
	public void  Start (){
		instance = this;
	}
	
	// Update is called once per frame
	public void  Update (){
	
	}
	
	/// <summary>
	/// Only Button, Revive, Star and ResultEnd make a sound here; any other SoundType does nothing.
	/// </summary>
	public static void  PlaySound ( SoundType soundType  ){
		if (soundType==SoundType.Button){
			((AudioSource)instance.GetComponent(typeof(AudioSource))).PlayOneShot ( instance.buttonSound );
		}
		else if (soundType==SoundType.Revive){
			((AudioSource)instance.GetComponent(typeof(AudioSource))).PlayOneShot ( instance.reviveSound );
		}
		else if (soundType==SoundType.Star){
			((AudioSource)instance.GetComponent(typeof(AudioSource))).PlayOneShot ( instance.resultStarSound );
		}
		else if (soundType==SoundType.ResultEnd){
			((AudioSource)instance.GetComponent(typeof(AudioSource))).PlayOneShot ( instance.resultEndSound );
		}
	}
	
	public static void  PlaySoundEffect ( SoundType soundType , Vector3 position  ){
		var obj = new GameObject();
		obj.name = "Sound Effect Object";
		obj.transform.parent = instance.transform;

		var source = (AudioSource) obj.AddComponent(typeof(AudioSource));
		source.rolloffMode = AudioRolloffMode.Linear;
		source.maxDistance = 30;
		obj.transform.position = position;
		// Removal is scheduled before the clip is chosen, so a type with no branch below still
		// gets an object that sits silent for five seconds, and any clip longer than five seconds
		// is cut off.
		Destroy(obj , 5);
		
		if (soundType==SoundType.PlayerAttack){
			obj.GetComponent<AudioSource>().PlayOneShot ( instance.playerAttackSound );
		}
		else if (soundType==SoundType.PlayerCast){
			obj.GetComponent<AudioSource>().PlayOneShot ( instance.playerCastSound );
		}
		else if (soundType==SoundType.CastFever){
			obj.GetComponent<AudioSource>().PlayOneShot ( instance.castFeverSound );
		}
		else if (soundType==SoundType.UnitAttack){
			source.volume = 0.75f;
			// Random.Range with integer arguments excludes the upper bound, so with three clips
			// the index is 0, 1 or 2; the array needs at least one clip.
			obj.GetComponent<AudioSource>().PlayOneShot ( instance.unitAttackSound[Random.Range(0,instance.unitAttackSound.Length)] );
		}
		else if (soundType==SoundType.AllyDeath){
			source.volume = 0.5f;
			obj.GetComponent<AudioSource>().PlayOneShot ( instance.allyDeathSound );
		}
		else if (soundType==SoundType.EnemyDeath){
			source.volume = 0.5f;
			obj.GetComponent<AudioSource>().PlayOneShot ( instance.enemyDeathSound );
		}
		else if (soundType==SoundType.EnemySpawn){
			source.volume = 0.25f;
			obj.GetComponent<AudioSource>().PlayOneShot ( instance.enemySpawnSound );
		}
		else if (soundType==SoundType.AllyVictory){
			obj.GetComponent<AudioSource>().PlayOneShot ( instance.allyVictorySound );
		}
		else if (soundType==SoundType.StructureDestroy){
			source.maxDistance = 100;
			obj.GetComponent<AudioSource>().PlayOneShot ( instance.structureDestroySound );
		}
		else if (soundType==SoundType.KeepItem){
			// KeepItem reuses the button clip, heard out to 100 units like a destroyed structure.
			source.maxDistance = 100;
			obj.GetComponent<AudioSource>().PlayOneShot ( instance.buttonSound );
		}
	}
}
