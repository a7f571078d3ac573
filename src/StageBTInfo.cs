/*
 * Drives one stage button on the map. SetInfo binds a Level, positions the button from
 * PositionButton and decides whether it is enabled from this stage's stars, the previous stage's
 * stars and the total stars. A stage short of total stars gets a locked start button showing the
 * star shortfall. The first tap asks mainMapController to move to the stage and shows its start
 * button. The second tap goes to GoToStage, which either shows a need-stars popup or starts the
 * stage.
 */
using UnityEngine;

[System.Serializable]
public class StageBTInfo : MonoBehaviour
{
	public UISprite flagSpr;
	public UIImageButton startBT;
	
	public GameObject needStarGroup;
	public UILabel needStarLB;
	
	public MapController mainMapController;
	
	public Level levelInfo;
	
	public int numStage;
	
	/// <summary>
	/// -1 means this stage has no recorded result.
	/// </summary>
	public int myStar = -1;
	
	private bool isEnabled;
	private bool needStar;
	
	public bool isCurrentSelectedStage;
	
	public System.Collections.Generic.List<UISprite> starList =  new System.Collections.Generic.List<UISprite>();
	
	private string normalBTSpr = "";
	private string hoverBTSpr = "";
	private string pressedBTSpr = "";
	private string disabledBTSpr = "";
	
	public virtual void Start (){}
	
	public virtual void  SetInfo ( Level level  ,  int mStar , int prevStar ,  int maxStar ){
		levelInfo = level;
		numStage = UnityScript.Lang.UnityBuiltins.parseInt( level.Id );
		SetPosition();
		
		// A recorded result (0 or more) enables the stage outright. Otherwise it needs stars on
		// the previous stage and enough total stars. Example: prevStar 2, maxStar 10, Star 12
		// leaves it disabled and shows "10/12".
		if( mStar >= 0 ){
			myStar = mStar;
			isEnabled = true;
		}else{
			if( prevStar > 0 && maxStar >=  levelInfo.Star ){
				isEnabled = true;
			}else{
				isEnabled = false;
			}
			
			// Only a star shortfall shows the lock display; a stage blocked because the previous
			// one has no stars just gets the grey flag.
			if( !isEnabled && maxStar < levelInfo.Star ){
				normalBTSpr = startBT.normalSprite;
				hoverBTSpr = startBT.hoverSprite;
				pressedBTSpr 	 = startBT.pressedSprite;
				disabledBTSpr = startBT.disabledSprite;
				
				startBT.normalSprite = "StartBTD";
				startBT.hoverSprite = "StartBTD";
				startBT.pressedSprite = "StartBTD";
				startBT.disabledSprite = "StartBTD";
				startBT.gameObject.SetActive( true );
				(startBT.transform.FindChild("Label").GetComponent(typeof(AutoLocalization)) as AutoLocalization).enabled = false;
				(startBT.transform.FindChild("Label").GetComponent(typeof(UILabel)) as UILabel).text = string.Empty;
				needStarLB.text = maxStar +"/"+levelInfo.Star+string.Empty;
				needStarGroup.SetActive( true );
				needStar = true;
			}
		}
		
		EnabledBT();
	}
	
	public virtual void  SetPosition (){
		// Example: "x:120,y:-40" gives (120, -40, -10). A missing key leaves that axis at 0, and z
		// is always -10.
		string[] postArray = levelInfo.PositionButton.Split( ',' );
		Vector3 tmpPos = new Vector3( 0 , 0 , -10 );
		
		foreach( string s in postArray ){
			if( s.StartsWith( "x:" ) ) tmpPos.x = UnityScript.Lang.UnityBuiltins.parseFloat( s.Substring( "x:".Length ) );
			else if( s.StartsWith( "y:" ) ) tmpPos.y = UnityScript.Lang.UnityBuiltins.parseFloat( s.Substring( "y:".Length ) );
		}
		transform.localPosition = tmpPos;
	}
	
	public virtual void  EnabledBT (){
		
		if( isEnabled ){
			GetComponent<Collider>().enabled = true;
		
			// Blue needs at least one star; an enabled stage with 0 or -1 stars gets red.
			if( myStar > 0 ){
				flagSpr.spriteName = "blueflags";
			}else{
				flagSpr.spriteName = "redflags";
			}
			
			foreach( UISprite star in starList ){
				// Example: myStar 2 with three star sprites lights indices 0 and 1 and leaves
				// index 2 as a hole.
				if( myStar > starList.IndexOf( star ) ){
					star.spriteName = "Star";
				}else{
					star.spriteName = "StarHole";
				}
			}
			
		}else{
			GetComponent<Collider>().enabled = false;
			flagSpr.spriteName = "grayflags";
		}
		
		flagSpr.MakePixelPerfect();
		// Set after MakePixelPerfect so its sizing does not override the fixed scale.
		flagSpr.gameObject.transform.localScale =  new Vector3( 0.75f , 0.75f , 1 );
		
		CheckShowStartBT();
	}
	
	public virtual bool  GetEnabled (){
		return isEnabled;
	}
	
	public virtual void  HideShowStarBT (){
		isCurrentSelectedStage = false;
		CheckShowStartBT();
	}
	
	public virtual void  CheckShowStartBT (){
		// The start button stays visible on a stage locked by stars, even when that stage is not
		// selected.
		if( isCurrentSelectedStage || needStar ){
			startBT.gameObject.SetActive( true );
		}else{
			startBT.gameObject.SetActive( false );
		}
	}
	
	public virtual void Update (){}
	
	public virtual void  WarpToStageStart (){
		isCurrentSelectedStage = true;
		CheckShowStartBT();
	}
	
	public virtual void  MoveToStage (){
		// The first tap selects the stage and moves the map there; a tap on the already-selected
		// stage enters it.
		if( !isCurrentSelectedStage ){
			mainMapController.MoveToStage( this );
			isCurrentSelectedStage = true;
			CheckShowStartBT();
		}else GoToStage();
	}
	
	public virtual void  GoToStage (){
		if( needStar ){
			string popupStr = TextManager.GetText( "NeedStarToUnlockStage" );
			popupStr = popupStr.Replace( "[num]" , levelInfo.Star +string.Empty );
			PopupSSController.ShowPopupDontGetText( popupStr );
		}else{
			isCurrentSelectedStage = false;//For this stage
			mainMapController.GoToStage( this );
		}
	}
}
