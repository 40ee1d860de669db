/*
 * Drives the in-game UI: skill buttons, the revive countdown, the end screen, pause and scene
 * changes. Each death triggers ContinueGameUI once. Depending on
 * playercontroller.resurrectionTimes, it either shows a 5-second revive panel that falls through
 * to the end screen or shows the end screen directly. Skill clicks pass a priority check against
 * the current buff before playercontroller runs the skill. The left skill then recharges by
 * candies eaten, while the right skills consume their icon. Pausing sets player.isPause, freezes
 * timeScale and pauses both music controllers.
 */
using UnityEngine;
using System.Collections;

public class ButtonEvent : MonoBehaviour
{
    //摄像机
    public GameObject mainCamera;
    private GameData gameData;

    public GameObject pauseMenue;//暂停菜单 
    public GameObject pauseButton;//暂停按钮
    public GameObject continueGame;//继续游戏按钮
    public GameObject gameEnd;
    public GameObject leftSkillUIButton, rightSkill1UIButton, rightSkill2UIButton;

    public UISlider waitTimeslider;
    public UISprite resetEggsUI;
    public UILabel highScore;
    public UILabel candyNum;
    public Transform[] leftSkillButtonChildTransform, rightSkill1ButtonChildTransform, rightSkill2ButtonChildTransform;

    public MusicController backGroundMusicController, longSkillAudioMusicCOntroller;
    public Player player;
    public ControllerSkills playercontroller;
    public UISprite skillMask;
    public AudioClip buttonClip;
    private int eatCandySum0;

    /// <summary>
    /// True while the revive UI may open; Update clears it on death so the UI opens only once, and
    /// continueGameUIInit restores it.
    /// </summary>
    private bool resurrctionAlready = true;
    private bool quit_gameEndActive;

    private void Awake()
    {
        gameData = GameObject.FindWithTag("GamDatMan").GetComponent<GameData>();
    }
	
    private void Start()
    {
        // A zero fill means the left skill is ready. NGUI's UIEventListener routes all three skill
        // buttons to one handler, which tells them apart by name.
        skillMask.fillAmount = 0;
        UIEventListener.Get(leftSkillUIButton).onClick += ButtonPlayerSkillEvent;
        UIEventListener.Get(rightSkill1UIButton).onClick += ButtonPlayerSkillEvent;
        UIEventListener.Get(rightSkill2UIButton).onClick += ButtonPlayerSkillEvent;
    }

    private void Update()
    {
        if (player.isdead&&resurrctionAlready)
            ContinueGameUI ();
        LeftSkillCD ();
    }

    // The Audio of button by the function calss
    private void PlayButtonAudio()
    {
        audio.PlayOneShot(buttonClip);
    }

    // The quit dialog asks for the button sound under this name.
    private void ButtonSoundPlay()
    {
        PlayButtonAudio();
    }

    private void ContinueGameUI()
    {
        resurrctionAlready = false;
        // A count of 0 shows "One" and 1 shows "Two". Any other count skips reviving and opens the
        // end screen.
        if (playercontroller.resurrectionTimes == 0)
        {
            resetEggsUI.spriteName = "One";
            // ContinueGameUIEable calls StopCoroutine by this name, so it must come before
            // StartCoroutine or it would cancel the countdown just started.
            ContinueGameUIEable(true);
            StartCoroutine("ResurrectionTimeCountdown");
        }
        else if (playercontroller.resurrectionTimes == 1)
        {
            resetEggsUI.spriteName = "Two";
            ContinueGameUIEable(true);
            StartCoroutine("ResurrectionTimeCountdown");
        }
		else {
			GameEndUIEnable ();
		}

    }
	//ui
    IEnumerator ResurrectionTimeCountdown()
    {
        SkillButtonOnEnable(false);
        gameData.SendMessage("PlayerIsResurrNow", true, SendMessageOptions.DontRequireReceiver);
        // Runs the countdown for 5 seconds and updates the slider every 0.05 s: after 2 s it shows
        // (5-2)/5 = 0.6. Skill buttons stay disabled throughout.
        float time0 = Time.time + 5;
        while (Time.time <= time0)
        {


            waitTimeslider.value = (time0 - Time.time) / 5;
            yield return new WaitForSeconds(0.05f);
        }
        waitTimeslider.value = 0;
        ContinueGameUIEable(false);
        gameData.SendMessage("PlayerIsResurrNow", false, SendMessageOptions.DontRequireReceiver);
        GameEndUIEnable();

        yield break;
    }

    private void ContinueGameUIEable(bool iseable)
    {
        StopCoroutine("ResurrectionTimeCountdown");
        continueGame.SetActive(iseable);
        gameData.SendMessage("PlayerIsResurrNow", false, SendMessageOptions.DontRequireReceiver);
    }

    public void ResurrectionPlayerEvent()
    {
        PlayButtonAudio();
        // Uses SendMessage without DontRequireReceiver, so playercontroller must have a
        // ResurrectionSkills method.
        playercontroller.SendMessage("ResurrectionSkills");
    }
	
    private void GameEndUIEnable()
    {
        // Copies the score and candy labels from the camera's GameScene. It then shows the end
        // panel, locks the buttons and asks the camera object for a screenshot.
        mainCamera.SendMessage ("ShowInterstitial");

        GameScene gamescene = mainCamera.GetComponent<GameScene>();
        highScore.text = gamescene.highlyLabel.text;
        candyNum.text = gamescene.eatCandySumLabel.text;
        gameEnd.SetActive (true);
        SkillButtonOnEnable (false);
        mainCamera.SendMessage("HighestScoreScreenshot");
    }

    /// <summary>
    /// A first call hides a visible end panel and remembers that it did. A later call while the
    /// panel is hidden shows it again.
    /// </summary>
    private void QuitGameEndActive()
    {

        if (gameEnd.activeSelf)
        {
            gameEnd.SetActive(false);
            quit_gameEndActive = true;

        }
        else if (quit_gameEndActive)
        {

            gameEnd.SetActive(true);
        }
    }

    /// <summary>
    /// Resets the UI for a new life: buttons are clickable, the revive UI can open again, the
    /// slider is full and the left skill is ready.
    /// </summary>
    private void continueGameUIInit()
    {
        SkillButtonOnEnable(true);
        resurrctionAlready = true; 
        waitTimeslider.value = 1;
        skillMask.fillAmount = 0f;
    }

    /// <summary>
    /// NGUI buttons receive clicks through their colliders, so disabling the colliders blocks skill
    /// and pause clicks.
    /// </summary>
    public void SkillButtonOnEnable(bool isenable)
    {
        leftSkillUIButton.collider.enabled = isenable;
        rightSkill1UIButton.collider.enabled = isenable;
        rightSkill2UIButton.collider.enabled = isenable;
        pauseButton.collider.enabled = isenable;
    }

    private void ButtonPlayerSkillEvent(GameObject game)
    {

        // The click sound plays even when the player is dead; only the skill itself is blocked.
        PlayButtonAudio();
        if (player.isdead)
            return;
        Transform childgame = null;

        switch (game.name)
        {
            case "LeftSkill_1":
                childgame = leftSkillButtonChildTransform[0];
                // Slot 0 holds the skill icon set by SkillButtonChildGameObjectMessage; Unity's
                // null check also treats a destroyed icon as empty.
                if (!childgame)
                    return;
                if (!DeterminePriority(childgame.tag))
                    return;					
                // The left skill is reusable: its button locks and its mask fills. The current
                // candy count becomes the baseline for the recharge.
                leftSkillUIButton.collider.enabled = false;
                if (skillMask)
                {
                    skillMask.fillAmount = 1f;
                    eatCandySum0 = playercontroller.eatCandySum;
                }
					
                break;
            case "RightSkill_1":
                childgame = rightSkill1ButtonChildTransform[0];
                if (!childgame)
                    return;
                if (!DeterminePriority(childgame.tag))
                    return;
                // Right-hand skills are single use, so their icon is destroyed once the skill
                // fires.
                GameObject.Destroy(childgame.gameObject);
                break;
            case "RightSkill_2":
                childgame = rightSkill2ButtonChildTransform[0];
                if (!childgame)
                    return;							
                if (!DeterminePriority(childgame.tag))
                    return;
                GameObject.Destroy(childgame.gameObject);
                break;

        }
        playercontroller.UIIconCallSkillFunciton(childgame.tag);
    }

    private void LeftSkillCD()
    {
        if (skillMask)
        {
            // Recharge is paused while a priority-5 buff is active and does nothing once the mask
            // is empty.
            if (playercontroller.currentBuffePriority == 5 || skillMask.fillAmount == 0)
            {
                return;

            }

            // Each frame in which candies increased lowers the mask by 0.005, however many candies
            // were eaten; about 200 such frames refill it.
            if (playercontroller.eatCandySum - eatCandySum0 >= 1)
            {
                skillMask.fillAmount -= 0.005f;
                eatCandySum0 = playercontroller.eatCandySum;
                if (skillMask.fillAmount == 0)
                {
                    leftSkillUIButton.collider.enabled = true;

                }
            }



        }
    }
	
    public void ButtonPauseEvent()
    {
        // Pausing is ignored while the end screen is shown.
        if (gameEnd.activeSelf)
            return;
        PlayButtonAudio();
        ApplacitonPause(true);
        pauseMenue.SetActive(true);	
        Time.timeScale = 0f;


    }

    public void ButtonContinueEvent()
    {
    	Time.timeScale = 1f;
        PlayButtonAudio();
        ApplacitonPause(false);
       pauseMenue.SetActive(false); 
    }

    public void ButtonSatrtGame()
    {
    	// timeScale is restored before loading because it persists across scene loads. Candy and
    	// high-score data are saved through the camera first.
    	Time.timeScale = 1f;
        PlayButtonAudio();
        mainCamera.SendMessage ("SaveCandyNumAndHighNumData");
		print ("second");
        Application.LoadLevel ("GameScene");    
    }

    public void ButtonBackMenuEvent()
    {
        Time.timeScale = 1f;
        PlayButtonAudio();
        mainCamera.SendMessage("SaveCandyNumAndHighNumData");
        Application.LoadLevel("MenuSceneLoading");
    }

    private void ApplacitonPause(bool ispause)
    {
        player.isPause = ispause;
        backGroundMusicController.OnApplactionPause(ispause);
        longSkillAudioMusicCOntroller.OnApplactionPause(ispause);
    }

    public void SkillButtonChildGameObjectMessage(Transform childgame, string skillButtonName)
    {

        switch (skillButtonName)
        {
            case "LeftSkill_1":
                // Records the icon now sitting under the named button; names other than the three
                // skill buttons are ignored.
                leftSkillButtonChildTransform[0] = childgame;
                break;
            case "RightSkill_1":
                rightSkill1ButtonChildTransform[0] = childgame;
                break;
            case "RightSkill_2":
                rightSkill2ButtonChildTransform[0] = childgame;
                break;
        }
    }

    private bool DeterminePriority(string skillname)
    {
        // Candybag and Soda rank 5; BubbleGum, JellyGreen and MagnetCandy rank 2; anything else
        // ranks -5. A skill is allowed when its rank is at least the active buff's: Soda over a
        // rank-2 buff passes, but BubbleGum under a rank-5 buff is refused.
        int prioity = -5;
        switch (skillname)
        {
            case "Candybag":
                prioity = 5;
                break;
            case "BubbleGum":
                prioity = 2;
                break;

            case "Soda":
                prioity = 5;
                break;

            case "JellyGreen":
                prioity = 2;
                break;

            case "MagnetCandy":
                prioity = 2;
                break;

            default:
                prioity = -5;
                break;

        }

        if (prioity >= playercontroller.currentBuffePriority)
        {
            return true;
        }
        return false;
    }



}
