/*
 * Keeps the on-screen interface in step with a GameController: the timer text, the two assembly
 * indicators, and three screen layouts (the in-game overlay, the pause menu and the end-of-round
 * menu). The game calls the Show*, Update* and onStartGame methods. The action* methods pass
 * button presses back to the game. At the end of a won round, the total time is worked out and
 * handed to ResultsController, which gives the points, the medal and whether it is a new record.
 * The medal thresholds come from the normative for PrefsController.currentWeapon. Start copies the
 * stored penalty preference into its toggle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts{
public class GUIController : MonoBehaviour {
    
    

    /// <summary>
    /// Source of every state value read here (gameMode, gameState, field_strip_state, timers) and
    /// the target of every button action.
    /// </summary>
    public GameController game;
    
    /// <summary>
    /// Small running timer, visible only in the timed modes listed in ShowInGameMenu.
    /// </summary>
    public Text textTimer;
    /// <summary>
    /// The big texts belong to the result panel and are filled only when a non-tutorial round is
    /// won.
    /// </summary>
    public Text textTimerBig;
    public Text textPenaltyBig;
    public Text textResultBig;
	public Text textPointsBig;
    public Text textDebug;

    public GameObject inGameBlackMenu;
    public GameObject inGameTransparentMenu;
    
    public GameObject ResultPanel;
    public GameObject btnResume;

    /// <summary>
    /// At most one of the two indicators is active at a time, because each one compares
    /// field_strip_state with a different value.
    /// </summary>
    public GameObject objAssembledIndicator;
    public GameObject objDisassembledIndicator;

    /// <summary>
    /// Large medal sprites. Any medal value other than no_medal, bronze or silver falls through to
    /// the gold sprite.
    /// </summary>
    public Sprite medalGoldBig;
    public Sprite medalSilverBig;
    public Sprite medalBronzeBig;
    public Sprite medalNomedalBig;

	public Text txtPause;
	public Text txtNewRecord;
	public Text txtTutorHelp;
	public Text txtGameOver;
	public Text txtTutorSuccess;

	/// <summary>
	/// Threshold labels: times are shown as upper limits ("&lt; ") and points as lower limits
	/// ("&gt; ").
	/// </summary>
	public Text txtForGoldTime;
	public Text txtForGoldPts;
	public Text txtForSilverTime;
	public Text txtForSilverPts;
	public Text txtForBronzeTime;
	public Text txtForBronzePts;
	public Image imgMedal;
	public Toggle tglPenaltyIsGameOver;
	
	public Image imgTransparentLevel;
	public Image imgTimeScaleLevel;
	public Sprite[] spriteLevel;
	
	public GameObject btnTransparent;
	public GameObject btnTimeScale;
	
	/// <summary>
	/// True only while Start is writing the toggle, so that changePenaltyIsGameOver does not save
	/// the value it has just read back.
	/// </summary>
	private bool isStartInit = false;

    /// <summary>
    /// Runs Init.Initiate once if nothing has initialised yet, then shows the saved preference on
    /// the toggle without triggering a save.
    /// </summary>
    void Start() {
		if(!Init.isInited){
			Init.Initiate();
		}
		isStartInit = true;
		tglPenaltyIsGameOver.isOn = PrefsController.penaltyIsGameOver;
		isStartInit = false;
    }
	
	/// <summary>
	/// Copies the toggle into PrefsController and saves it at once. Calls made during Start's
	/// toggle assignment are ignored.
	/// </summary>
	public void changePenaltyIsGameOver(){
		if(isStartInit == false){
			PrefsController.penaltyIsGameOver = tglPenaltyIsGameOver.isOn;
			PrefsController.saveCurrent();
		}
	}
	
	/// <summary>
	/// Resets the shown timer to 0. It then shows the transparency and time-scale buttons only in
	/// firing mode. If either button reference is missing, neither button is touched.
	/// </summary>
	public void onStartGame(){
		UpdateTimer(0.0f);
		if((btnTransparent != null) && (btnTimeScale != null)){
			if(game.gameMode == GameController.GameMode.firing){
				btnTransparent.SetActive(true);
				btnTimeScale.SetActive(true);
			}
			else{
				btnTransparent.SetActive(false);
				btnTimeScale.SetActive(false);
			}
		}
	}

    /// <summary>
    /// The float is printed with its default string form, so 12.5f shows as "12.5", with no
    /// rounding and no unit.
    /// </summary>
    public void UpdateTimer(float new_timer) {
        textTimer.text = "" + new_timer;
    }

    /// <summary>
    /// If the state is neither all_attached nor all_detached, both indicators are hidden.
    /// </summary>
    public void UpdateAssemblyIndicator () {
        objAssembledIndicator.SetActive(game.field_strip_state == GameController.FieldStripState.all_attached);
        objDisassembledIndicator.SetActive(game.field_strip_state == GameController.FieldStripState.all_detached);
    }

    /// <summary>
    /// Replaces the transparent overlay with the black menu and shows only the pause text. Resume
    /// is offered only when gameState is paused, so calling this in any other state hides it.
    /// </summary>
    public void ShowPauseMenu () {
        inGameTransparentMenu.SetActive(false);
        inGameBlackMenu.SetActive(true);
        
		tglPenaltyIsGameOver.gameObject.SetActive(false);
		ResultPanel.SetActive(false);
		txtPause.enabled = true;
		txtTutorHelp.enabled = false;
		txtGameOver.enabled = false;
		txtTutorSuccess.enabled = false;
        btnResume.SetActive((game.gameState == GameController.GameState.paused));
    }

    /// <summary>
    /// Covers win and game_over. In any other state, only the menu swap and the resume-button
    /// update at the end take effect.
    /// </summary>
    public void ShowEndGameMenu () {
        inGameTransparentMenu.SetActive(false);
        inGameBlackMenu.SetActive(true);
        
        // A win outside the tutorials fills the result panel. A win inside a tutorial only shows
        // the success text.
        if(game.gameState == GameController.GameState.win) {
		
			if((game.gameMode != GameController.GameMode.tutorial_attach)
			 && (game.gameMode != GameController.GameMode.tutorial_detach)){
				tglPenaltyIsGameOver.gameObject.SetActive(true);
				ResultPanel.SetActive(true);
				txtNewRecord.enabled = false;
				txtGameOver.enabled = false;
				txtPause.enabled = false;
				txtTutorSuccess.enabled = false;
				
				// The round time and the penalty are printed separately, each followed by the
				// seconds suffix.
				textTimerBig.text = "" + game.getRoundTimer()+i18nController.achievePlusSeconds;
				textPenaltyBig.text = "" + game.getPenalty() + i18nController.achievePlusSeconds;
				// Total time = round time + penalty. For example, 42.5 + 5 = 47.5, which is shown
				// as "47.5" plus the suffix. This total feeds the points, the medal and the record
				// check.
				float result = game.getRoundTimer()+game.getPenalty();
				textResultBig.text = "" + result + i18nController.achievePlusSeconds;

				// Fetched once for the current weapon. Each mode branch below reads its own set of
				// fields from it (ass*, dis* or dis_ass*).
				ResultsController.Normative norm = ResultsController.getNormative(PrefsController.currentWeapon);
			
				// The three mode branches are the same apart from the ResultType and the normative
				// fields they use.
				if(game.gameMode == GameController.GameMode.attaching){
					// Points come from the total time, and the medal is then worked out from those
					// points, not from the time.
					int points = ResultsController.calcPtResult(result, PrefsController.currentWeapon, ResultsController.ResultType.assembling);
					ResultsController.MedalType medal = ResultsController.calcMedalResult(points, PrefsController.currentWeapon, ResultsController.ResultType.assembling);
				
					textPointsBig.text = "" + points+i18nController.achievePlusPoints;
				
					if(medal == ResultsController.MedalType.no_medal)
						imgMedal.sprite = medalNomedalBig;
					else if(medal == ResultsController.MedalType.bronze)
						imgMedal.sprite = medalBronzeBig;
					else if(medal == ResultsController.MedalType.silver)
						imgMedal.sprite = medalSilverBig;
					else
						imgMedal.sprite = medalGoldBig;
				
					// trySetResult is given the total time, and its return value decides whether
					// the new-record label shows.
					txtNewRecord.enabled = ResultsController.trySetResult(result, PrefsController.currentWeapon, ResultsController.ResultType.assembling);
				
					txtForGoldTime.text = "< "+norm.assToGoldTime+i18nController.achievePlusSeconds;
					txtForSilverTime.text = "< "+norm.assToSilverTime+i18nController.achievePlusSeconds;
					txtForBronzeTime.text = "< "+norm.assToBronzeTime+i18nController.achievePlusSeconds;
					
					txtForGoldPts.text = "> "+norm.assToGoldPts+i18nController.achievePlusPoints;
					txtForSilverPts.text = "> "+norm.assToSilverPts+i18nController.achievePlusPoints;
					txtForBronzePts.text = "> "+norm.assToBronzePts+i18nController.achievePlusPoints;
				}
			
			
				// Disassembly-only result, scored as ResultType.disassembling.
				if(game.gameMode == GameController.GameMode.detaching){
					int points = ResultsController.calcPtResult(result, PrefsController.currentWeapon, ResultsController.ResultType.disassembling);
					ResultsController.MedalType medal = ResultsController.calcMedalResult(points, PrefsController.currentWeapon, ResultsController.ResultType.disassembling);
				
					textPointsBig.text = "" + points+i18nController.achievePlusPoints;
				
					if(medal == ResultsController.MedalType.no_medal)
						imgMedal.sprite = medalNomedalBig;
					else if(medal == ResultsController.MedalType.bronze)
						imgMedal.sprite = medalBronzeBig;
					else if(medal == ResultsController.MedalType.silver)
						imgMedal.sprite = medalSilverBig;
					else
						imgMedal.sprite = medalGoldBig;
				
					txtNewRecord.enabled = ResultsController.trySetResult(result, PrefsController.currentWeapon, ResultsController.ResultType.disassembling);
				
					txtForGoldTime.text = "< "+norm.disToGoldTime+i18nController.achievePlusSeconds;
					txtForSilverTime.text = "< "+norm.disToSilverTime+i18nController.achievePlusSeconds;
					txtForBronzeTime.text = "< "+norm.disToBronzeTime+i18nController.achievePlusSeconds;
					
					txtForGoldPts.text = "> "+norm.disToGoldPts+i18nController.achievePlusPoints;
					txtForSilverPts.text = "> "+norm.disToSilverPts+i18nController.achievePlusPoints;
					txtForBronzePts.text = "> "+norm.disToBronzePts+i18nController.achievePlusPoints;
				}

				// Only the second stage of the combined mode is scored, as
				// disassembling_assembling.
				if(game.gameMode == GameController.GameMode.detaching_attaching2){
					int points = ResultsController.calcPtResult(result, PrefsController.currentWeapon, ResultsController.ResultType.disassembling_assembling);
					ResultsController.MedalType medal = ResultsController.calcMedalResult(points, PrefsController.currentWeapon, ResultsController.ResultType.disassembling_assembling);
				
					textPointsBig.text = "" + points+i18nController.achievePlusPoints;
				
					if(medal == ResultsController.MedalType.no_medal)
						imgMedal.sprite = medalNomedalBig;
					else if(medal == ResultsController.MedalType.bronze)
						imgMedal.sprite = medalBronzeBig;
					else if(medal == ResultsController.MedalType.silver)
						imgMedal.sprite = medalSilverBig;
					else
						imgMedal.sprite = medalGoldBig;
				
					txtNewRecord.enabled = ResultsController.trySetResult(result, PrefsController.currentWeapon, ResultsController.ResultType.disassembling_assembling);
				
					txtForGoldTime.text = "< "+norm.dis_assToGoldTime+i18nController.achievePlusSeconds;
					txtForSilverTime.text = "< "+norm.dis_assToSilverTime+i18nController.achievePlusSeconds;
					txtForBronzeTime.text = "< "+norm.dis_assToBronzeTime+i18nController.achievePlusSeconds;
					
					txtForGoldPts.text = "> "+norm.dis_assToGoldPts+i18nController.achievePlusPoints;
					txtForSilverPts.text = "> "+norm.dis_assToSilverPts+i18nController.achievePlusPoints;
					txtForBronzePts.text = "> "+norm.dis_assToBronzePts+i18nController.achievePlusPoints;
				}
			}
		
			// Tutorial win: the result panel and the penalty toggle stay hidden, and only the
			// success text is shown.
			if((game.gameMode == GameController.GameMode.tutorial_attach)
			 || (game.gameMode == GameController.GameMode.tutorial_detach)){
				tglPenaltyIsGameOver.gameObject.SetActive(false);
				ResultPanel.SetActive(false);
				txtPause.enabled = false;
				txtTutorHelp.enabled = false;
				txtGameOver.enabled = false;
				txtTutorSuccess.enabled = true;
			}
        }

        // On game over the result panel is hidden. The penalty toggle stays available except in
        // the tutorials, and txtNewRecord is left as it was.
        if (game.gameState == GameController.GameState.game_over) {
            tglPenaltyIsGameOver.gameObject.SetActive(
				(game.gameMode != GameController.GameMode.tutorial_attach)
			 && (game.gameMode != GameController.GameMode.tutorial_detach));
            ResultPanel.SetActive(false);
			txtPause.enabled = false;
			txtTutorHelp.enabled = false;
			txtGameOver.enabled = true;
            txtTutorSuccess.enabled = false;
        }

        // Shared with ShowPauseMenu: resume exists only for a paused game.
        btnResume.SetActive ((game.gameState == GameController.GameState.paused));
    }

    /// <summary>
    /// Hides the black menu. The small timer shows only in attaching, detaching and both
    /// detaching_attaching stages. The tutorial help text shows only in the two tutorial modes. In
    /// firing mode neither is shown.
    /// </summary>
    public void ShowInGameMenu () {
        inGameTransparentMenu.SetActive (true);
        inGameBlackMenu.SetActive (false);
        
        textTimer.gameObject.SetActive (
			(game.gameMode == GameController.GameMode.attaching)
		 || (game.gameMode == GameController.GameMode.detaching)
		 || (game.gameMode == GameController.GameMode.detaching_attaching1)
		 || (game.gameMode == GameController.GameMode.detaching_attaching2));
		 
		 txtTutorHelp.enabled = (game.gameMode == GameController.GameMode.tutorial_attach) || (game.gameMode == GameController.GameMode.tutorial_detach);
    }

	
	public void drawDebug(){

	}
	
	/// <summary>
	/// Text is supplied per step by the tutorial animation controller.
	/// </summary>
	public void setTutorString(string tutor_str){
		txtTutorHelp.text = tutor_str;
	}
	
	
    //UI Button functions
	public void actionToggleTimeScaleLevel () {
        // Each button handler calls straight into the game without checking anything itself.
        game.ToggleTimeScale ();
    }

    public void actionToggleTransparentLevel () {
        game.ToggleTransparent ();
    }
    
	public void actionFlip () {
        game.FlipRootDetail ();
    }
	
	public void actionPause () {
        game.Pause ();
    }
    
	public void actionReplay () {
        game.Replay ();
    }

    public void actionResume () {
        game.Resume ();
    }
    
	public void actionGoToMainMenu () {
        game.MainMenu ();
    }
	
}
}
