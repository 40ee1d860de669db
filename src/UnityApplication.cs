/*
 * Keeps the screen awake and handles leaving the app. Escape, Home or Menu opens a quit dialog
 * under the object named Camera, unless isResurr is set; Yes quits, and No destroys the dialog and
 * sends unpause messages. Going to the background sends ButtonPauseEvent to that camera.
 */
using UnityEngine;

public class UnityApplication : MonoBehaviour 
{
    GameObject uiCamera;
    GameObject quitGame;
    GameObject buttonYes;
    GameObject buttonNo;

    private bool isResurr;

    void Awake()
    {
        // Looked up by name in Awake; every dialog and message below depends on this object.
        uiCamera = GameObject.Find("Camera");
    }

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;  // 不休眠，持续运转
    }

    void Update()
    {
        // esc 退出
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Menu))
        {
            if (isResurr) return;

            // Only one dialog at a time: while quitGame exists, more key presses do nothing, and
            // destroying it in QuitGameNo lets the next press open a new one.
            if (!quitGame)
            {
                quitGame = Instantiate(Resources.Load("GameReadySprites/GameQuit"), Vector3.zero, Quaternion.identity) as GameObject;
                quitGame.transform.parent = uiCamera.transform;
                quitGame.transform.localPosition = Vector3.zero;
                quitGame.transform.localScale = Vector3.one;

                buttonYes = quitGame.transform.FindChild("ButtonYes").gameObject;
                buttonNo = quitGame.transform.FindChild("ButtonNo").gameObject;
                UIEventListener.Get(buttonYes).onClick += QuitGameYes;
                UIEventListener.Get(buttonNo).onClick += QuitGameNo;

                // DontRequireReceiver drops these messages silently if nothing on the camera
                // handles them; ButtonSoundPlay in the handlers below is sent without that option.
                uiCamera.SendMessage("ApplacitonPause", true, SendMessageOptions.DontRequireReceiver);
                uiCamera.SendMessage("AllButtonAnimatorOut", true, SendMessageOptions.DontRequireReceiver);
                uiCamera.SendMessage("QuitGameEndActive", false, SendMessageOptions.DontRequireReceiver);
            }
        }

    }


    void QuitGameYes(GameObject gam)
    {
        uiCamera.SendMessage("ButtonSoundPlay");
        Application.Quit(); 
    }

    void QuitGameNo(GameObject gam)
    {
        uiCamera.SendMessage("ButtonSoundPlay");
        // Clearing the dialog re-arms the key check in Update.
        Destroy(quitGame);
        uiCamera.SendMessage("ApplacitonPause", false, SendMessageOptions.DontRequireReceiver);
        uiCamera.SendMessage("QuitGameEndActive", false, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// While true, Update ignores the quit keys.
    /// </summary>
    void PlayerIsResurrNow(bool isnow)
    {
        isResurr = isnow;
    }
    void OnApplicationPause(bool ispause)
    {
        // Only going to the background opens the pause menu; coming back leaves it to Continue.
        if (ispause)
            uiCamera.SendMessage("ButtonPauseEvent", false, SendMessageOptions.DontRequireReceiver);
    }
}
