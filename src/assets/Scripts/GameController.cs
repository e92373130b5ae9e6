/*
 * Runs one disassembly or assembly round. Start initialises the touch controller, the tutorial and
 * each non-null detail, then maps the main-menu start mode to a GameMode and calls StartGame.
 * StartGame resets the timer, the penalty and the step-order arrays, then attaches or detaches
 * every detail. Each frame, Escape toggles pause, the timer advances while playing in timed modes,
 * and the details update; each physics step refreshes the GUI timer and the assembly indicator.
 * Details report finished steps through moveDetachingProgress and moveAttachingProgress, which
 * check the order, apply a penalty or game over, and call WinGame when the virtual all-attached or
 * all-detached checks pass.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; 

namespace Assets.Scripts
{
    public class GameController : MonoBehaviour
    {
        public enum GameState
        {
            waiting_start, playing, paused, game_over, win
        }
        /// <summary>
        /// detaching_attaching1 and detaching_attaching2 are two phases of one combined round:
        /// WinGame moves phase 1 to phase 2, and StartGame and GameOver map phase 2 back to phase
        /// 1. The firing and tutorial modes are never timed.
        /// </summary>
        public enum GameMode
        {
            attaching, detaching, detaching_attaching1, detaching_attaching2, firing, tutorial_attach, tutorial_detach
        }

        /// <summary>
        /// Recomputed every FixedUpdate by calcFieldStripState from the virtual CheckAllAttached
        /// and CheckAllDetached.
        /// </summary>
        public enum FieldStripState
        {
            all_attached, all_detached, medium
        }

        public GameState gameState;
        public FieldStripState field_strip_state = FieldStripState.medium;
        public GameMode gameMode = GameMode.detaching;
        public RootDetail rootDetail;
        /// <summary>
        /// Holds DetailController instances in a non-generic list, so each foreach casts its items;
        /// every loop over it skips null entries.
        /// </summary>
        public ArrayList details = new ArrayList();
        /// <summary>
        /// Step-order records indexed by step number. Slot 0 holds -1, so step 1 always has a
        /// finished predecessor. A slot of 0 means the step is not done yet; otherwise it holds the
        /// progress_step value at which the step was done.
        /// </summary>
        public int[] detachStepSequence;
        public int[] attachStepSequence;
        /// <summary>
        /// timer counts seconds of timed play; penalty grows by 0.5 for each out-of-order step.
        /// </summary>
        public float timer, penalty;
        public int progress_step = 0;
        /// <summary>
        /// Step counts that size the sequence arrays in StartGame.
        /// </summary>
        protected int attach_towin_step;
        protected int detach_towin_step;
        /// <summary>
        /// Both cycle through 0..2 and index guiCtrl.spriteLevel.
        /// </summary>
        protected int transparentLevel = 0, timeScaleLevel = 0;
        /// <summary>
        /// Speed multiplier that the fired bullet and the extractor read. ToggleTimeScale switches
        /// it between 1, TimeScale1 and TimeScale2.
        /// </summary>
        public float TimeScale = 1.0f, TimeScale1, TimeScale2;
        public AudioClip soundError, soundWin, soundClick;

        public MultiTouchController mtCtrl;
        public TutorialAnimationController tutor_animation;
        public GUIController guiCtrl;
        public CameraController cameraCtrl;

        virtual public void Start()
        {
            // Init.Initiate is called only while Init.isInited is false.
            if (!Init.isInited)
            {
                Init.Initiate();
            }
            mtCtrl.onStart();
            if (tutor_animation!=null)
            {
                tutor_animation.onStart();
            }
            progress_step = 0;
            foreach (DetailController d in details)
            {
                if (d != null)
                {
                    d.onStart();
                    // Matches only when the runtime type is exactly RootDetail; a subclass of
                    // RootDetail would fail this GetType comparison.
                    if (d.GetType() == typeof(RootDetail))
                    {
                        rootDetail = (RootDetail)d;
                    }
                }
                
            }
            if (MainMenuCtrl.gameStartMode == MainMenuCtrl.GameStartMode.firing)
            {
                StartGame(GameMode.firing);
            }
            if (MainMenuCtrl.gameStartMode == MainMenuCtrl.GameStartMode.attaching)
            {
                StartGame(GameMode.attaching);
            }
            if (MainMenuCtrl.gameStartMode == MainMenuCtrl.GameStartMode.detaching)
            {
                StartGame(GameMode.detaching);
            }
            // The menu's combined mode starts at phase 1. If the start mode matches none of these
            // branches, StartGame is not called at all.
            if (MainMenuCtrl.gameStartMode == MainMenuCtrl.GameStartMode.detaching_attaching)
            {
                StartGame(GameMode.detaching_attaching1);
            }
            if (MainMenuCtrl.gameStartMode == MainMenuCtrl.GameStartMode.tutorial_attach)
            {
                StartGame(GameMode.tutorial_attach);
            }
            if (MainMenuCtrl.gameStartMode == MainMenuCtrl.GameStartMode.tutorial_detach)
            {
                StartGame(GameMode.tutorial_detach);
            }
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape pauses from playing or waiting_start and resumes from paused; in
                // game_over or win it does nothing.
                if (gameState == GameState.playing || gameState == GameState.waiting_start)
                {
                    Pause();
                }
                else if (gameState == GameState.paused)
                {
                    Resume();
                }
            }
           
            // update timer 
            if (gameState == GameState.playing && gameMode != GameMode.firing && gameMode != GameMode.tutorial_detach && gameMode != GameMode.tutorial_attach)
            {
                // Time spent in waiting_start, paused, game_over or win is not counted.
                timer += Time.deltaTime;
            }
            mtCtrl.onUpdate();
            foreach (DetailController d in details)
            {
                if (d!=null)
                {
                    d.onUpdate();
                }
            }
            foreach (DetailController d in details)
            {
                if (d!=null)
                {
                    d.onUpdate();
                }
            }
        }

        void FixedUpdate()
        {
            // update timer 
            if (gameState == GameState.playing && gameMode != GameMode.firing && gameMode != GameMode.tutorial_detach && gameMode != GameMode.tutorial_attach)
            {
                // The on-screen timer uses the same state and mode filter as the timer in Update.
                guiCtrl.UpdateTimer(getRoundTimer());
            }
          
            // Runs every physics step whatever the state. Both checks return false in this class,
            // so the strip stays medium unless a subclass overrides them.
            calcFieldStripState();
            unsetTouchingLayers();
        }

        protected virtual void unsetTouchingLayers()
        {

        }

        public float getRoundTimer()
        {
            // Rounded to three decimals; for example, 12.34567 becomes 12.346.
            return (float)Math.Round(timer, 3);
        }

        public float getPenalty()
        {
            return penalty;
        }

        virtual public void StartGame(GameMode mode)
        {

            // Phase 2 of the combined mode is never started directly, so a restart always begins
            // with disassembly.
            if (mode == GameMode.detaching_attaching2){ 
                mode = GameMode.detaching_attaching1;
            }
            gameMode  = mode;            
            guiCtrl.onStartGame();
            timer = 0;
            penalty = 0;
            progress_step = 0;
            // Each array has one extra slot so that step numbers index it directly. Slot 0 gets
            // the -1 sentinel, and the other slots hold 0 (not done).
            detachStepSequence = new int[detach_towin_step + 1];
            attachStepSequence = new int[attach_towin_step + 1];
            detachStepSequence[0] = -1;
            for (int i = 1; i< detach_towin_step; i++){
                detachStepSequence[i] = 0;
            }
            attachStepSequence[0] = -1;
            for (int i = 1; i< attach_towin_step; i++)
            {
                attachStepSequence[i] = 0;
            }

            guiCtrl.ShowInGameMenu();
            setTutors();
            // Assembly rounds unflip the root if it is flipped, then put every detail in its
            // detached pose; all other modes start from a fully attached weapon.
            if (gameMode == GameMode.attaching || gameMode == GameMode.tutorial_attach)
            {
                if (rootDetail!=null && rootDetail.isFlipped)
                {
                    rootDetail.Flip();
                }
                DetachAll();               
            }
            else
            {
                AttachAll();
            }
            // The timer stays at 0 until gameState becomes playing.
            gameState = GameState.waiting_start;
        }

        public void Pause()
        {
            GetComponent<AudioSource>().PlayOneShot(soundClick);
            gameState = GameState.paused;
            guiCtrl.ShowPauseMenu();            
        }

        public void Resume()
        {
            GetComponent<AudioSource>().PlayOneShot(soundClick);
            gameState = GameState.playing;
            guiCtrl.ShowInGameMenu();
        }

        public void Replay()
        {
            GetComponent<AudioSource>().PlayOneShot(soundClick);
            // Resets the camera, then restarts in the current mode; phase 2 is mapped back to
            // phase 1 inside StartGame.
            cameraCtrl.ResetPosition();
            StartGame(gameMode);
            guiCtrl.ShowInGameMenu();           
        }
        
        public void MainMenu()
        {
            GetComponent<AudioSource>().PlayOneShot(soundClick);
            // An interstitial ad is shown only when leaving a firing round.
            if (gameMode == GameMode.firing)
            {
                AdsController.ShowInterstitial();
            }
            SceneManager.LoadScene("mainMenu"); 
        }

        public void FlipRootDetail()
        {
            rootDetail.Flip();
        }

        void DetachAll()
        {
            foreach (DetailController d in details)
            {
                if (d != null)
                {
                    d.onAllDetach();
                }
            }
        }

        void AttachAll()
        {
            foreach (DetailController d in details)
            {
                if (d != null)
                {
                    d.onAllAttach();
                }
            }
        }

        void calcFieldStripState()
        {
            if (CheckAllAttached())
            { 
                field_strip_state = FieldStripState.all_attached;
            }
            else if (CheckAllDetached())
            {
                field_strip_state = FieldStripState.all_detached;
            }
            else
            {
                field_strip_state = FieldStripState.medium;
            }
            guiCtrl.UpdateAssemblyIndicator();
        }

        virtual protected bool CheckAllAttached()
        {
            return false;
        }

        virtual protected bool CheckAllDetached()
        {
            return false;
        }

        virtual protected bool checkDetachingProgress(int step)
        {
            return false;
        }

        virtual protected bool checkAttachingProgress(int step)
        {
            return false;
        }

        virtual public void moveDetachingProgress(int step)
        {
            // Calls are ignored unless a detaching mode is active.
            if (gameMode == GameMode.detaching || gameMode == GameMode.detaching_attaching1 || gameMode == GameMode.tutorial_detach)
            {
                // A step whose slot is already set is not counted again, but the win check below
                // still runs.
                if (detachStepSequence[step] == 0)
                {
                    // The step is out of order when the previous slot is still 0, or when the
                    // subclass's checkDetachingProgress rejects it. Example: doing step 2 first
                    // leaves slot 1 at 0, so penalty becomes 0.5, progress_step becomes 1 and slot
                    // 2 gets 1. In the tutorial, or when penaltyIsGameOver is set, the round ends
                    // instead.
                    if ((detachStepSequence[step - 1] == 0) || !checkDetachingProgress(step))
                    {
                        if (gameMode == GameMode.tutorial_detach || PrefsController.penaltyIsGameOver)
                        {
                            GameOver();
                            return;
                        }
                        else
                        {
                            GamePenalty();
                        }
                    }
                    // The counter is incremented before it is stored, so the first recorded step
                    // gets 1 and never collides with the 0 that means not done.
                    progress_step++;
                    setTutors();
                    detachStepSequence[step] = progress_step;
                }
                // The gameState check stops WinGame from running again after the round is won.
                if (CheckAllDetached() && gameState != GameState.win)
                {
                    WinGame();
                }
            }
        }

        virtual public void moveAttachingProgress(int step)
        {
            // Mirrors moveDetachingProgress for assembly; phase 2 of the combined mode is accepted
            // here, but phase 1 is not.
            if (gameMode == GameMode.attaching || gameMode == GameMode.detaching_attaching2 || gameMode == GameMode.tutorial_attach)
            {
                if (attachStepSequence[step] == 0)
                {
                    if ((attachStepSequence[step - 1] == 0) || !checkAttachingProgress(step))
                    {
                        if (gameMode == GameMode.tutorial_attach || PrefsController.penaltyIsGameOver)
                        {
                            GameOver();
                            return;
                        }
                        else
                        {
                            GamePenalty();
                        }
                    }
                    progress_step++;
                    setTutors();
                    attachStepSequence[step] = progress_step;
                }
                if (CheckAllAttached() && gameState != GameState.win)
                {
                    WinGame();
                }
            }
        }

        protected void GamePenalty()
        {
            // Each penalty adds half a second to the reported penalty value.
            penalty += 0.5f;
            GetComponent<AudioSource>().PlayOneShot(soundError);
        }

        protected void GameOver()
        {
            gameState = GameState.game_over;
            // Falling back to phase 1 makes a later Replay restart the combined round from
            // disassembly.
            if (gameMode == GameMode.detaching_attaching2)
            {
                gameMode = GameMode.detaching_attaching1;
            }
            GetComponent<AudioSource>().PlayOneShot(soundError);
            guiCtrl.ShowEndGameMenu();
        }

        protected void WinGame()
        {
            // Finishing phase 1 of the combined mode does not end the round: progress_step resets
            // and the mode becomes phase 2, which moveAttachingProgress accepts. The win sound
            // plays in both cases.
            if (gameMode != GameMode.detaching_attaching1)
            {
                gameState = GameState.win;
                guiCtrl.ShowEndGameMenu();
            }
            else if(gameMode == GameMode.detaching_attaching1)
            {
                progress_step = 0;
                gameMode = GameMode.detaching_attaching2;
            }
            GetComponent<AudioSource>().PlayOneShot(soundWin);
        }

        /// <summary>
        /// Shows the tutorial animation for the current progress_step. It runs in StartGame and
        /// after each counted step, so the tutorial always points at the next step.
        /// </summary>
        protected void setTutors()
        {
            if (gameMode == GameMode.tutorial_detach && tutor_animation != null)
            {
                tutor_animation.setDetachingStepAnimation(progress_step);
            }

            if (gameMode == GameMode.tutorial_attach && tutor_animation != null)
            {
                tutor_animation.setAttachingStepAnimation(progress_step);
            }
        }

        public void ToggleTimeScale()
        {
            // Cycles 0 → 1 → 2 → 0, so guiCtrl.spriteLevel needs at least three sprites.
            timeScaleLevel = (timeScaleLevel + 1) % 3;
            guiCtrl.imgTimeScaleLevel.sprite = guiCtrl.spriteLevel[timeScaleLevel];
            if (timeScaleLevel == 0)
            {
                TimeScale = 1.0f;
            }
            if (timeScaleLevel == 1)
            {
                TimeScale = TimeScale1;
            }
            if (timeScaleLevel == 2)
            {
                TimeScale = TimeScale2;
            }
        }

        virtual public void ToggleTransparent()
        {
            // Here it only cycles the level and its indicator sprite.
            transparentLevel = (transparentLevel + 1) % 3;
            guiCtrl.imgTransparentLevel.sprite = guiCtrl.spriteLevel[transparentLevel];
        }

    }
}
