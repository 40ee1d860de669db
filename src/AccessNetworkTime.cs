/*
 * Fetches the current date and time from a web page at startup and parses its semicolon-separated
 * key=value text. If the stored last-reward date differs from the fetched year, month or day, it
 * spawns a daily-bonus panel under this object. The panel's three gift buttons and close button
 * are wired to handlers here: picking one rolls a random prize for every button, credits only the
 * picked one to GameData, greys the others and plays one particle per button. Control runs Start,
 * GetTime, SplitString, ReceiveReward, then LoadAndFindChildGameObjects, and the button and
 * particle fields stay null until that last step has run.
 */
using System.Collections;
using UnityEngine;


public class AccessNetworkTime : MonoBehaviour
{
    /// <summary>
    /// Filled only by LoadAndFindChildGameObjects from children of the spawned panel; the click
    /// handlers rely on it having run.
    /// </summary>
    private Transform buttonOne;
    private Transform buttonTwo;
    private Transform buttonThree;
    private Transform buttonClose;
    private Transform dailyParticle;
    private Transform dailyParticle1;
    private Transform dailyParticle2;
    private GameObject dailyBonus;
    private UISprite backsprite;

    private GameData gamedata;

    /// <summary>
    /// Date and time parts parsed from the web answer; each stays empty if its key is absent, and
    /// an empty year, month or day blocks the reward check.
    /// </summary>
    private string year = string.Empty;
    private string month = string.Empty;
    private string day = string.Empty;
    private string hour = string.Empty;
    private string minite = string.Empty;
    private string second = string.Empty;

    private string timeURL = "http://www.beijing-time.org/time.asp";

    void Awake()
    {

        // An object tagged GamDatMan carrying a GameData component must exist when Awake runs, or
        // the GetComponent call has nothing to act on.
        gamedata = GameObject.FindWithTag("GamDatMan").GetComponent<GameData>();
    }

    void Start()
    {
        // With no network the fetch is skipped, so no bonus panel appears in that session.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
        else
            StartCoroutine(GetTime());
    }

    IEnumerator GetTime()
    {
        WWW www = new WWW(timeURL);
        // Suspends the coroutine until the request has finished, whether it succeeded or not.
        yield return www;
        if (www.isDone)
        {
            Debug.Log("Finish getting web time and whole xml is :   " + www.text);
            SplitString(www);
        }
    }

    public void SplitString(WWW www)
    {
        // Line breaks are stripped before splitting so that a key starting a new line still
        // matches; for example "nyear=A;\r\nnmonth=B" gives the pieces "nyear=A" and "nmonth=B".
        string timeText = www.text.Replace("\r\n", string.Empty);
        string[] pairs = timeText.Split(';');
        for (int i = 0; i < pairs.Length; i++)
        {
            string[] keyAndValue = pairs[i].Split('=');
            // Only the six keys below are kept; a piece with any other key falls to default and is
            // ignored.
            switch (keyAndValue[0])
            {
                case "nyear":
                    year = keyAndValue[1];
                    break;
                case "nmonth":
                    month = keyAndValue[1];
                    break;
                case "nday":
                    day = keyAndValue[1];
                    break;
                case "nhrs":
                    hour = keyAndValue[1];
                    break;
                case "nmin":
                    minite = keyAndValue[1];
                    break;
                case "nsec":
                    second = keyAndValue[1];
                    break;
                default:
                    break;
            }
        }
        Debug.Log(year + month + day + hour + minite + second);

        // A reward is checked only when the answer held at least three pieces and year, month and
        // day were all found.
        if (pairs.Length >= 3 && year != string.Empty && month != string.Empty && day != string.Empty)
        {
            ReceiveReward();
        }
    }

    void ReceiveReward()
    {
        // The stored record holds year, month, day and then empty slots. Before any reward has
        // been saved, the default gives only empty strings, so a found day never matches and the
        // bonus shows.
        string[] checktime = gamedata.TheLasttimeToReceiveRewards;
        // All three branches write the same new record, so the bonus appears whenever any of day,
        // month or year differs from the stored date. The fetched date is saved before the panel
        // is built.
        if (checktime[2] != day)
        {
            gamedata.TheLasttimeToReceiveRewards = new string[] { year, month, day, string.Empty };
        }
        else if (checktime[1] != month)
        {
            gamedata.TheLasttimeToReceiveRewards = new string[] { year, month, day, string.Empty };
        }
        else if (checktime[0] != year)
        {
            gamedata.TheLasttimeToReceiveRewards = new string[] { year, month, day, string.Empty };
        }
        else
            return;

        LoadAndFindChildGameObjects("DailyLogin/DailyBonus");
    }

    void ButtonGiftsDisplay(GameObject gameobj)
    {
        // Routed by method name to components on this same GameObject.
        SendMessage("ButtonSoundPlay");

        // Close stays locked until the delayed reveals finish; the 1-second ParticlePlay calls
        // switch it back on.
        buttonClose.collider.enabled = false;

        // Each button gets one branch pair: the clicked one is revealed and credited at once, and
        // the other two are revealed greyed and uncredited after 1 second. For example, clicking
        // ButtonTwo credits its prize now and shows ButtonOne and ButtonThree at the 1-second
        // mark.
        if (gameobj.name == "ButtonOne")
        {
            StartCoroutine(RandomExtractGifts(buttonOne, true, 0));
            StartCoroutine(ParticlePlay(buttonOne, 0f));
        }
        else
        {
            StartCoroutine(RandomExtractGifts(buttonOne, false, 1.0f));
            StartCoroutine(ParticlePlay(buttonOne, 1.0f));
        }

        if (gameobj.name == "ButtonTwo")
        {
            StartCoroutine(RandomExtractGifts(buttonTwo, true, 0));
            StartCoroutine(ParticlePlay(buttonTwo, 0f));
        }
        else
        {
            StartCoroutine(RandomExtractGifts(buttonTwo, false, 1.0f));
            StartCoroutine(ParticlePlay(buttonTwo, 1.0f));
        }
        if (gameobj.name == "ButtonThree")
        {
            StartCoroutine(RandomExtractGifts(buttonThree, true, 0));
            StartCoroutine(ParticlePlay(buttonThree, 0f));
        }
        else
        {
            StartCoroutine(RandomExtractGifts(buttonThree, false, 1.0f));

            StartCoroutine(ParticlePlay(buttonThree, 1.0f));
        }
        // Disables all three gift buttons so only one pick per panel is credited.
        ButtonColliderEnable(false);
    }

    IEnumerator ParticlePlay(Transform gameobj, float time)
    {
        yield return new WaitForSeconds(time);
        // Only the delayed calls restore the close button, so it unlocks once the unpicked gifts
        // are shown.
        if (time > 0f)
        {
            if (buttonClose.collider.enabled == false)
            {
                buttonClose.collider.enabled = true;
            }
        }
        // Button names map to particles: ButtonOne to DailParticle, ButtonTwo to DailParticle1 and
        // ButtonThree to DailParticle2; any other name plays nothing.
        switch (gameobj.name)
        {
            case "ButtonOne":
                dailyParticle.particleSystem.Play();
                break;
            case "ButtonTwo":
                dailyParticle1.particleSystem.Play();
                break;
            case "ButtonThree":
                dailyParticle2.particleSystem.Play();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Waits delaytime seconds, then rolls and shows the prize for one button; ischoised decides
    /// whether that prize is credited.
    /// </summary>
    IEnumerator RandomExtractGifts(Transform gameobj, bool ischoised, float delaytime)
    {
        yield return new WaitForSeconds(delaytime);
        RandomGifts(gameobj, ischoised);
    }

    void RandomGifts(Transform gameobj, bool ischoised)
    {
        UISprite backgroundSprite = gameobj.FindChild("Background").GetComponent<UISprite>();
        UILabel lablel = gameobj.FindChild("Label").GetComponent<UILabel>();
        string selectsprite = string.Empty;
        int number = 0;
        // Prizes by band: below 0.2 gives 50 tang, 0.2 to 0.4 gives 100, 0.4 to 0.6 gives 150, 0.6
        // to 0.75 gives 200, 0.75 to 0.85 gives 300, 0.85 to 0.95 gives 1 fuhuo, and 0.95 to 1.0
        // inclusive gives 2. For example, select 0.7 lands in the fourth band and shows 200 tang.
        float select = Random.Range(0f, 1f);
        if (select >= 0 && select < 0.2f)
        {
            selectsprite = "tang";
            number = 50;
        }
        else if (select >= 0.2f && select < 0.4f)
        {
            selectsprite = "tang";
            number = 100;
        }
        else if (select >= 0.4f && select < 0.6f)
        {
            selectsprite = "tang";
            number = 150;
        }
        else if (select >= 0.6f && select < 0.75f)
        {
            selectsprite = "tang";
            number = 200;
        }
        else if (select >= 0.75f && select < 0.85f)
        {
            selectsprite = "tang";
            number = 300;
        }
        else if (select >= 0.85f && select < 0.95f)
        {
            selectsprite = "fuhuo";
            number = 1;
        }
        else if (select >= 0.95f && select <= 1.0f)
        {
            selectsprite = "fuhuo";
            number = 2;
        }
        else
        {
            selectsprite = "tang";
            number = 300;
        }

        // Only the picked button adds to GameData: tang goes to candyNumber and fuhuo to
        // easterEggsNumber, and each is saved at once through the property setter.
        if (ischoised == true)
        {
            if (selectsprite == "tang")
            {
                gamedata.candyNumber += number;
            }
            else
                gamedata.easterEggsNumber += number;

        }
        else
        {
            // A half-grey tint marks prizes the player did not pick.
            backgroundSprite.color = new Color(0.5f, 0.5f, 0.5f);
        }
        // Asks the counter display to refresh after any credit.
        SendMessage("CandyAndEggNumUIlableDisplay");
        lablel.text = number.ToString();
        backgroundSprite.spriteName = selectsprite;
        // Sets the sprite widget to 130 by 130 after the sprite swap, so every revealed prize has
        // the same size.
        backgroundSprite.SetDimensions(130, 130);
        lablel.enabled = true;
    }

    void ButtonColliderEnable(bool isenable)
    {
        buttonOne.collider.enabled = isenable;
        buttonTwo.collider.enabled = isenable;
        buttonThree.collider.enabled = isenable;
    }

    void LoadAndFindChildGameObjects(string path)
    {
        // The prefab is loaded from a Resources folder at the given path and instantiated once for
        // each session that qualifies.
        dailyBonus = Instantiate(Resources.Load(path), Vector3.zero, Quaternion.identity) as GameObject;
        dailyBonus.transform.parent = transform;
        // Setting transform.parent keeps the world scale, so local scale is reset to one to show
        // the panel at its authored size.
        dailyBonus.transform.localScale = Vector3.one;
        buttonOne = dailyBonus.transform.FindChild("ButtonOne");
        buttonTwo = dailyBonus.transform.FindChild("ButtonTwo");
        buttonThree = dailyBonus.transform.FindChild("ButtonThree");
        buttonClose = dailyBonus.transform.FindChild("ButtonClose");
        // Child names must match exactly, including the DailParticle spelling.
        dailyParticle = dailyBonus.transform.FindChild("DailParticle");
        dailyParticle1 = dailyBonus.transform.FindChild("DailParticle1");
        dailyParticle2 = dailyBonus.transform.FindChild("DailParticle2");
        // ButtonGiftsDisplay is shared by all three gift buttons and tells them apart by
        // GameObject name.
        UIEventListener.Get(buttonOne.gameObject).onClick += ButtonGiftsDisplay;
        UIEventListener.Get(buttonTwo.gameObject).onClick += ButtonGiftsDisplay;
        UIEventListener.Get(buttonThree.gameObject).onClick += ButtonGiftsDisplay;
        UIEventListener.Get(buttonClose.gameObject).onClick += DestroyDailyBonus;
        SendMessage("CandyAndEggNumUIlableDisplay");
        // Shows the candy and egg counters while the panel is open; DestroyDailyBonus hides them
        // again.
        SendMessage("CandyAndEggNumUIlableenable", true);
    }
    void DestroyDailyBonus(GameObject gameobj)
    {
        SendMessage("ButtonSoundPlay");
        SendMessage("CandyAndEggNumUIlableenable", false);
        Destroy(dailyBonus);
        // After the instance is destroyed, unloading unused assets releases the prefab loaded from
        // Resources.
        Resources.UnloadUnusedAssets();
    }
}
