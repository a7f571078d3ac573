/*
 * Drives the options menu. On Start it reads the saved Language and Sound preferences and sets the
 * text language, master volume and button sprites to match. Button handlers toggle language, sound
 * and help, saving language and sound in PlayerPrefs. It also slides the credit panel in and out
 * against MenuController's option panel, tracking visibility in startCredit, and sends quit and
 * profile reset through confirmation dialogs whose accept callbacks do the work.
 */
using UnityEngine;

[System.Serializable]
public class OptionController : MonoBehaviour
{
	public GameObject languageButton;
	public UIImageButton soundBT;
	public GameObject creditPanel;
	
	/// <summary>
	/// Set in Awake, so the last instance to awaken is the one other code reaches.
	/// </summary>
	[System.NonSerialized]
	public static OptionController instance;
	
	/// <summary>
	/// Static, so the help and sound flags outlive this object across scene loads; nothing here
	/// saves activeHelp, and it starts true each run.
	/// </summary>
	[System.NonSerialized]
	public static bool activeHelp = true;
	[System.NonSerialized]
	public static bool activeSound = true;
	
	private AudioListener listener;
	/// <summary>
	/// True while the credit panel is shown; OpenCreditPopup sets it and either close method clears
	/// it.
	/// </summary>
	private bool startCredit;
	
	public virtual void Awake() {
		instance = this;
	}
	
	/// <summary>
	/// Needs Camera.main to exist, and languageButton and soundBT each to have a first child with a
	/// UISprite, or the lookups below fail.
	/// </summary>
	public virtual void Start () {
		listener = (AudioListener)Camera.main.GetComponent(typeof(AudioListener));
		
		SetStartLanguage();
		SetStartSound();
	}
	
	public virtual void SetStartLanguage() {
		// A missing key returns an empty string, so anything other than "TH" falls through to
		// English.
		string prefslanguge = PlayerPrefs.GetString("Language");
		UIImageButton button = (UIImageButton)languageButton.GetComponent(typeof(UIImageButton));
		
		if (prefslanguge == "TH") {
			TextManager.ChangeLanguage("TH");
			((UISprite)languageButton.transform.GetChild(0).GetComponent(typeof(UISprite))).spriteName = "Thai";
			button.normalSprite = "Thai";
			button.hoverSprite = "Thai";
			button.pressedSprite = "ThaiAc";
			button.disabledSprite = "Thai";
		}
		else {
			TextManager.ChangeLanguage("EN");
			((UISprite)languageButton.transform.GetChild(0).GetComponent(typeof(UISprite))).spriteName = "UK";
			button.normalSprite = "UK";
			button.hoverSprite = "UK";
			button.pressedSprite = "UKAc";
			button.disabledSprite = "UK";
		}
	}
	
	public virtual void SetStartSound() {
		// GetInt returns 0 for a missing key, so sound is on unless ToggleSound has saved -1.
		int prefsSound = PlayerPrefs.GetInt("Sound");
		
		if (prefsSound == -1) {
			AudioListener.volume = 0;
			activeSound = false;
			((UISprite)soundBT.transform.GetChild(0).GetComponent(typeof(UISprite))).spriteName = "audio_off";
			soundBT.normalSprite = "audio_off";
			soundBT.hoverSprite = "audio_off";
			soundBT.pressedSprite = "audio_off";
			soundBT.disabledSprite = "audio_off";
		}
		else {
			AudioListener.volume = 1;
			activeSound = true;
			((UISprite)soundBT.transform.GetChild(0).GetComponent(typeof(UISprite))).spriteName = "audio_on";
			soundBT.normalSprite = "audio_on";
			soundBT.hoverSprite = "audio_on";
			soundBT.pressedSprite = "audio_on";
			soundBT.disabledSprite = "audio_on";
		}
	}	
	
	public virtual void Update () {
		
	}
	
	public virtual void ChangeLanguage(GameObject button) {
		UIImageButton uiButton = (UIImageButton)button.GetComponent(typeof(UIImageButton));
		
		// Any current language other than "EN" switches to English, so the button always flips
		// between the two.
		if (TextManager.currentLang == "EN") {
			PlayerPrefs.SetString("Language", "TH");
			TextManager.ChangeLanguage("TH");
			((UISprite)button.transform.GetChild(0).GetComponent(typeof(UISprite))).spriteName = "Thai";
			uiButton.normalSprite = "Thai";
			uiButton.hoverSprite = "Thai";
			uiButton.pressedSprite = "ThaiAc";
			uiButton.disabledSprite = "Thai";
		}
		else {
			PlayerPrefs.SetString("Language", "EN");
			TextManager.ChangeLanguage("EN");
			((UISprite)button.transform.GetChild(0).GetComponent(typeof(UISprite))).spriteName = "UK";
			uiButton.normalSprite = "UK";
			uiButton.hoverSprite = "UK";
			uiButton.pressedSprite = "UKAc";
			uiButton.disabledSprite = "UK";
		}
	}
	
	public virtual void ToggleHelp(GameObject button) {
		UIImageButton uiButton = (UIImageButton)button.GetComponent(typeof(UIImageButton));
		
		// When help is off, the idle sprites use the active art "helpBTAc" and pressed shows
		// "helpBT", inverting the on-state look.
		if (!activeHelp) {
			activeHelp = true;
			((UISprite)button.transform.GetChild(0).GetComponent(typeof(UISprite))).spriteName = "helpBT";
			uiButton.normalSprite = "helpBT";
			uiButton.hoverSprite = "helpBT";
			uiButton.pressedSprite = "helpBTAc";
			uiButton.disabledSprite = "helpBT";
		}
		else {
			activeHelp = false;
			((UISprite)button.transform.GetChild(0).GetComponent(typeof(UISprite))).spriteName = "helpBTAc";
			uiButton.normalSprite = "helpBTAc";
			uiButton.hoverSprite = "helpBTAc";
			uiButton.pressedSprite = "helpBT";
			uiButton.disabledSprite = "helpBTAc";
		}
	}
	
	public virtual void ToggleSound(GameObject button) {
		UIImageButton uiButton = (UIImageButton)button.GetComponent(typeof(UIImageButton));
		
		// Saves 1 for on and -1 for off, the only value SetStartSound treats as muted.
		if (!activeSound) {
			PlayerPrefs.SetInt("Sound", 1);
			activeSound = true;
			((UISprite)button.transform.GetChild(0).GetComponent(typeof(UISprite))).spriteName = "audio_on";
			uiButton.normalSprite = "audio_on";
			uiButton.hoverSprite = "audio_on";
			uiButton.pressedSprite = "audio_on";
			uiButton.disabledSprite = "audio_on";
			AudioListener.volume = 1;		
		}
		else {
			PlayerPrefs.SetInt("Sound", -1);
			activeSound = false;
			AudioListener.volume = 0;
			((UISprite)button.transform.GetChild(0).GetComponent(typeof(UISprite))).spriteName = "audio_off";
			uiButton.normalSprite = "audio_off";
			uiButton.hoverSprite = "audio_off";
			uiButton.pressedSprite = "audio_off";
			uiButton.disabledSprite = "audio_off";
		}
	}
	
	public virtual void OpenCreditPopup() {
		MenuController.instance.optionMenuPanel.GetComponent<Animation>().Play("UI - Move Up To Hide");
		creditPanel.GetComponent<Animation>().Play("UI - Move Down To Center");
		
		startCredit = true;
	}
	
	public virtual void CloseCreditPopup() {
		MenuController.instance.optionMenuPanel.GetComponent<Animation>().Play("UI - Move Down To Center");
		creditPanel.GetComponent<Animation>().Play("UI - Move Up To Hide");
		
		startCredit = false;
	}
	
	/// <summary>
	/// Hides only the credit panel, leaving the option panel where it is; the startCredit check
	/// keeps the hide animation from replaying when the panel is already hidden.
	/// </summary>
	public virtual void CloseOnlyCreditPopup() {
		if (!startCredit)
			return;
		
		creditPanel.GetComponent<Animation>().Play("UI - Move Up To Hide");
		
		startCredit = false;
	}
	
	public virtual void QuitGame() {
		// Only opens the confirmation dialog; AcceptQuitGame runs when the dialog calls back.
		PopupSSController.ShowDialogPopupSS("DialogQuit", new ActionCallable(AcceptQuitGame));
	}
	
	public virtual void AcceptQuitGame() {
		Debug.Log("AcceptQuitGame");
		
		Application.Quit();
	}
		
	public virtual void ResetProfile() {
		PopupSSController.ShowDialogPopupSS("DialogResetProfile", new ActionCallable(AcceptResetProfile));
	}
	
	public virtual void AcceptResetProfile() {
		Debug.Log("AcceptResetProfile");
		
		DataManager.ResetProfile();
		// Reloading the current level makes every object in it run Awake and Start again, so this
		// menu rereads its preferences.
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	public virtual void ShowLeaderboard() {
		
	}
	
	public virtual void ShowAchievement() {
		
	}
}
