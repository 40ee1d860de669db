/*
 * Runs a shop where candy buys levels 0 to 5 for eight skills, and where one of five skills can be
 * picked as the selected skill. Levels, the candy count and the selected name live on the shared
 * GameData component found in Awake. Start fills each row's price label, level pips and maxed
 * background from it. Each public upgrade method checks the level cap and passes a skill key to
 * UpgradeSkill, which prices the next level, charges candy and refreshes the row. Slot clicks
 * reach ChoiseSkill, which stores the chosen skill in leftSkillString and unmarks the other slots.
 */
using UnityEngine;
using System.Collections;

public class SkillUpgradePower : MonoBehaviour
{
    /// <summary>
    /// Shared component holding the skill levels, the candy count and the selected skill name. It
    /// is looked up by tag in Awake and read or written by the upgrade, pricing and selection code.
    /// </summary>
    private GameData gamedata;
    /// <summary>
    /// Level pips per skill: pip i is enabled once the level reaches i + 1, so each array needs at
    /// least five entries for the cap of 5.
    /// </summary>
    public UISprite [] bubbleGumLevelUIs;
    public UISprite [] candybagLevelUIs;
    public UISprite [] jellyGreenLevelUIs;
    public UISprite [] magnetCandyLevelUIs;
    public UISprite [] sodaLevelUIs;
    public UISprite [] eggLevelUIs;
    public UISprite [] pitayaLevelUIs;
    public UISprite [] fruitLevelUIs;
    /// <summary>
    /// Selection slot sprites. ChoiseSkill uses slots 0, 1, 3, 4 and 6 for BubbleGum, Candybag,
    /// JellyGreen, MagnetCandy and Soda, and each sprite's parent is the clickable button whose
    /// name ends in Choise.
    /// </summary>
    public UISprite [] choiseSprite;
    /// <summary>
    /// Price labels use a fixed slot order: 0 candybag, 1 bubbleGum, 2 jellyGreen, 3 magnetCandy, 4
    /// soda, 5 egg, 6 pitaya, 7 fruit. upgrateButtonBackground uses the same order.
    /// </summary>
    public UILabel [] upgradeButtonLables;
    public UISprite[] upgrateButtonBackground;
    void Awake()
    {
        // Done in Awake so the reference exists before Start runs ShopInit, which reads the levels
        // at once.
        gamedata = GameObject.FindWithTag("GamDatMan").GetComponent<GameData>();
    }
	// Use this for initialization
    void Start()
    {
        // Builds the shop from the stored levels so labels and pips match progress before any
        // click.
        ShopInit();
    }

    /// <summary>
    /// Levels run 0 to 5, and the early return at 5 keeps a maxed skill from being priced or
    /// charged. The other seven upgrade methods follow the same pattern with their own level field
    /// and key.
    /// </summary>
    public void BubbleGumUpGrade()
    {
        if (gamedata.bubbleGumLevel >= 5)
            return;
        UpgradeSkill("bubbleGum");
    }

    public void CandyBagUpgrade()
    {
        if (gamedata.candyBagLevel >= 5)
            return;
        UpgradeSkill("candybag");
    }

    public void JellyGreenUphrade()
    {
        if (gamedata.jellyGreenLevel >= 5)
            return;
        UpgradeSkill("jellyGreen");
    }

    public void MagnetCandyUpgrade()
    {
        if (gamedata.magnetCandyLevel >= 5)
            return;
        UpgradeSkill("magnetCandy");
    }

    public void SodaUpgrade()
    {
        if (gamedata.sodaLevel >= 5)
            return;
        UpgradeSkill("soda");
    }
    public void EggUpgrade()
    {
        if (gamedata.eggLevel >= 5)
            return;
        UpgradeSkill("egg");
    }

    public void PitayaUpgrade()
    {
        if (gamedata.pitayaLevel >= 5)
            return;
        UpgradeSkill("pitaya");
    }

    public void FruitUpgrade()
    {
        if (gamedata.fruitLevel >= 5)
            return;
        Debug.Log(123);
        UpgradeSkill("fruit");
    }
    
    /// <summary>
    /// Shared upgrade path: the key picks the level field, SpentCandyNumberNextLevel gives the
    /// price, and the level rises only if SpentCandyToUpgrade could pay. Example: bubbleGumLevel 2
    /// with 2000 candy costs 1500, leaves 500 candy, sets the level to 3 and shows 2500 as the next
    /// price. An unknown key matches no case and changes nothing.
    /// </summary>
    void UpgradeSkill(string skillname)
    {
        // SendMessage dispatches the click sound to components on this same GameObject, so it
        // plays even when the upgrade is refused.
        SendMessage("ButtonSoundPlay");
        int spentsum = -1;
        switch(skillname)
        {
            case "bubbleGum":
                spentsum = SpentCandyNumberNextLevel("bubbleGum");
                // A price of 0 means the skill is already at level 5, so nothing is charged.
                if(spentsum != 0)
                {
                    if(SpentCandyToUpgrade(spentsum))
                    {
                        // The level is raised before UpdateLevelUI because that method reads the
                        // new level to pick the pip and the next price.
                        gamedata.bubbleGumLevel += 1;
                        UpdateLevelUI("bubbleGum");
                    }
                }
                break;
            case "candybag":
                spentsum = SpentCandyNumberNextLevel("candybag");
                if(spentsum != 0)
                {
                    if(SpentCandyToUpgrade(spentsum))
                    {
                        gamedata.candyBagLevel += 1;
                        UpdateLevelUI("candybag");
                    }
                }
                break;
            case "jellyGreen":
                spentsum = SpentCandyNumberNextLevel("jellyGreen");
                if (spentsum != 0)
                {
                    if(SpentCandyToUpgrade(spentsum))
                    {
                        gamedata.jellyGreenLevel += 1;
                        UpdateLevelUI("jellyGreen");
                    }
                }
                break;
            case "magnetCandy":
                spentsum = SpentCandyNumberNextLevel("magnetCandy");
                if (spentsum != 0)
                {
                    if(SpentCandyToUpgrade(spentsum))
                    {
                        gamedata.magnetCandyLevel += 1;
                        UpdateLevelUI("magnetCandy");
                    }
                }
                break;
            case "soda":
                spentsum = SpentCandyNumberNextLevel("soda");
                if (spentsum != 0)
                {
                    if(SpentCandyToUpgrade(spentsum))
                    {
                        gamedata.sodaLevel += 1;
                        UpdateLevelUI("soda");
                    }
                }
                break;
            case "egg":
                spentsum = SpentCandyNumberNextLevel("egg");
                if (spentsum != 0)
                {
                    if (SpentCandyToUpgrade(spentsum))
                    {
                        gamedata.eggLevel += 1;
                        UpdateLevelUI("egg");
                    }
                }
                break;
            case "pitaya":
                spentsum = SpentCandyNumberNextLevel("pitaya");
                if (spentsum != 0)
                {
                    if (SpentCandyToUpgrade(spentsum))
                    {
                        gamedata.pitayaLevel += 1;
                        UpdateLevelUI("pitaya");
                    }
                }
                break;
            case "fruit":
                spentsum = SpentCandyNumberNextLevel("fruit");
                if (spentsum != 0)
                {
                    if (SpentCandyToUpgrade(spentsum))
                    {
                        gamedata.fruitLevel += 1;
                        UpdateLevelUI("fruit");
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Refreshes one skill row after a paid upgrade. It turns on the pip for the new level and
    /// writes the next price to the label. Once that price is 0, it switches the row's background
    /// to the maxed sprite. buttonUIIndex first holds the price and is then turned into the
    /// background slot, or into -1 to leave the background alone.
    /// </summary>
    void UpdateLevelUI(string skillname)
    {
        int levelUI = 0;
        int buttonUIIndex = -1;
        switch(skillname)
        {
            case "bubbleGum":
                // Pips are zero-based, so level 3 enables pip 2; the level is at least 1 here
                // because this runs only after an increment.
                levelUI = gamedata.bubbleGumLevel - 1;
                bubbleGumLevelUIs[levelUI].enabled = true;
                buttonUIIndex = SpentCandyNumberNextLevel("bubbleGum");
                // The label shows the price even when it is 0 at the top level.
                upgradeButtonLables[1].text = buttonUIIndex.ToString();
                if (buttonUIIndex != 0)
                    buttonUIIndex = -1;
                else
                    buttonUIIndex = 1;                                     //1:bubbleGum
                break;
            case "candybag":
                levelUI = gamedata.candyBagLevel - 1;
                candybagLevelUIs[levelUI].enabled = true;
                buttonUIIndex = SpentCandyNumberNextLevel("candybag");
                // For candybag a price of 0 is left as it is, and 0 is also candybag's background
                // slot, so the maxed case still reaches the sprite change below.
                upgradeButtonLables[0].text = buttonUIIndex.ToString();
                if (buttonUIIndex != 0)
                    buttonUIIndex = -1;
                break;
            case "jellyGreen":
                levelUI = gamedata.jellyGreenLevel - 1;
                jellyGreenLevelUIs[levelUI].enabled = true;
                buttonUIIndex = SpentCandyNumberNextLevel("jellyGreen");
                upgradeButtonLables[2].text = buttonUIIndex.ToString();
                if (buttonUIIndex != 0)
                    buttonUIIndex = -1;
                else
                    buttonUIIndex = 2;                                  // 2:jellyGreen
                break;
            case "magnetCandy":
                levelUI = gamedata.magnetCandyLevel - 1;
                magnetCandyLevelUIs[levelUI].enabled = true;
                buttonUIIndex = SpentCandyNumberNextLevel("magnetCandy");
                upgradeButtonLables[3].text = buttonUIIndex.ToString();
                if (buttonUIIndex != 0)
                    buttonUIIndex = -1;
                else
                    buttonUIIndex = 3;                                  // 3:magnetCandy
                break;
            case "soda":
                levelUI = gamedata.sodaLevel - 1;
                sodaLevelUIs[levelUI].enabled = true;
                buttonUIIndex = SpentCandyNumberNextLevel("soda");
                upgradeButtonLables[4].text = buttonUIIndex.ToString();
                if (buttonUIIndex != 0)
                    buttonUIIndex = -1;
                else
                    buttonUIIndex = 4;                                  // 4:soda
                break;
            case "egg":
                levelUI = gamedata.eggLevel - 1;
                eggLevelUIs[levelUI].enabled = true;
                buttonUIIndex = SpentCandyNumberNextLevel("egg");
                upgradeButtonLables[5].text = buttonUIIndex.ToString();
                if (buttonUIIndex != 0)
                    buttonUIIndex = -1;
                else
                    buttonUIIndex = 5;                                  //5:egg
                break;
            case "pitaya":
                levelUI = gamedata.pitayaLevel - 1;
                pitayaLevelUIs[levelUI].enabled = true;
                buttonUIIndex = SpentCandyNumberNextLevel("pitaya");
                upgradeButtonLables[6].text = buttonUIIndex.ToString();
                if (buttonUIIndex != 0)
                    buttonUIIndex = -1;
                else
                    buttonUIIndex = 6;                                 //6:pitaya
                break;
            case "fruit":
                levelUI = gamedata.fruitLevel - 1;
                fruitLevelUIs[levelUI].enabled = true;
                buttonUIIndex = SpentCandyNumberNextLevel("fruit");
                upgradeButtonLables[7].text = buttonUIIndex.ToString();
                if (buttonUIIndex != 0)
                    buttonUIIndex = -1;
                else
                    buttonUIIndex = 7;                                 //7:fruit
                break;
        }
        // Only a maxed row reaches this with a non-negative slot; every other case, and an unknown
        // key, keeps -1.
        if(buttonUIIndex != -1)
            upgrateButtonBackground[buttonUIIndex].spriteName = "buyskilled";
    }

   
   
    
    /// <summary>
    /// Maps a skill key and its current level to the candy price of the next level. bubbleGum,
    /// magnetCandy, egg and pitaya cost 500/900/1500/2500/4000; candybag, jellyGreen and soda cost
    /// 600/1000/1700/2800/4400; fruit costs 400/700/1200/2100/3500. Level 5, any level outside 0 to
    /// 5 and any unknown key all give 0, which callers read as no further upgrade.
    /// </summary>
    int SpentCandyNumberNextLevel(string skillname)
    {
        int nextLevel = -1;
        switch(skillname)
        {
            case "bubbleGum":
                
                nextLevel = gamedata.bubbleGumLevel;                     //第几级
                if(nextLevel == 0)
                {
                    return 500;
                }
                else if(nextLevel == 1)
                {
                    return 900;
                }
                else if(nextLevel == 2)
                {
                    return 1500;
                }
                else if(nextLevel == 3)
                {
                    return 2500;
                }
                else if(nextLevel == 4)
                {
                    return 4000;
                }
                else if(nextLevel == 5)
                {
                    return 0;
                }
                break;
            
            case "candybag":
                nextLevel = gamedata.candyBagLevel;
                if(nextLevel == 0)
                {
                    return 600;
                }
                else if(nextLevel == 1)
                {
                    return 1000;
                }
                else if(nextLevel == 2)
                {
                    return 1700;
                }
                else if(nextLevel == 3)
                {
                    return 2800;
                }
                else if(nextLevel == 4)
                {
                    return 4400;
                }
                else if(nextLevel == 5)
                {
                    return 0;
                }
                break;
            
            case "jellyGreen":
                nextLevel = gamedata.jellyGreenLevel;
                if (nextLevel == 0)
                {
                    return 600;
                }
                else if (nextLevel == 1)
                {
                    return 1000;
                }
                else if (nextLevel == 2)
                {
                    return 1700;
                }
                else if (nextLevel == 3)
                {
                    return 2800;
                }
                else if (nextLevel == 4)
                {
                    return 4400;
                }
                else if (nextLevel == 5)
                {
                    return 0;
                }
                break;
            
            case "magnetCandy":
                nextLevel = gamedata.magnetCandyLevel;
                if (nextLevel == 0)
                {
                    return 500;
                }
                else if (nextLevel == 1)
                {
                    return 900;
                }
                else if (nextLevel == 2)
                {
                    return 1500;
                }
                else if (nextLevel == 3)
                {
                    return 2500;
                }
                else if (nextLevel == 4)
                {
                    return 4000;
                }
                else if (nextLevel == 5)
                {
                    return 0;
                }
                break;
            
            case "soda":
                nextLevel = gamedata.sodaLevel;
                if (nextLevel == 0)
                {
                    return 600;
                }
                else if (nextLevel == 1)
                {
                    return 1000;
                }
                else if (nextLevel == 2)
                {
                    return 1700;
                }
                else if (nextLevel == 3)
                {
                    return 2800;
                }
                else if (nextLevel == 4)
                {
                    return 4400;
                }
                else if (nextLevel == 5)
                {
                    return 0;
                }
                break;
            case "egg":
                nextLevel = gamedata.eggLevel;
                if (nextLevel == 0)
                {
                    return 500;
                }
                else if (nextLevel == 1)
                {
                    return 900;
                }
                else if (nextLevel == 2)
                {
                    return 1500;
                }
                else if (nextLevel == 3)
                {
                    return 2500;
                }
                else if (nextLevel == 4)
                {
                    return 4000;
                }
                else if (nextLevel == 5)
                {
                    return 0;
                }
                break;
            case "pitaya":
                nextLevel = gamedata.pitayaLevel;
                if (nextLevel == 0)
                {
                    return 500;
                }
                else if (nextLevel == 1)
                {
                    return 900;
                }
                else if (nextLevel == 2)
                {
                    return 1500;
                }
                else if (nextLevel == 3)
                {
                    return 2500;
                }
                else if (nextLevel == 4)
                {
                    return 4000;
                }
                else if (nextLevel == 5)
                {
                    return 0;
                }
                break;
            case "fruit":
                nextLevel = gamedata.fruitLevel;
                if (nextLevel == 0)
                {
                    return 400;
                }
                else if (nextLevel == 1)
                {
                    return 700;
                }
                else if (nextLevel == 2)
                {
                    return 1200;
                }
                else if (nextLevel == 3)
                {
                    return 2100;
                }
                else if (nextLevel == 4)
                {
                    return 3500;
                }
                else if (nextLevel == 5)
                {
                    return 0;
                }
                break;
        }
        return 0;
    }

    /// <summary>
    /// Pays the price from the shared candy count, and only when the count covers the whole sum.
    /// For example, 1500 from 2000 leaves 500; with 1400 candy nothing is taken and false is
    /// returned.
    /// </summary>
    bool SpentCandyToUpgrade(int candySum)
    {
        if (gamedata.candyNumber >= candySum)
        {
            gamedata.candyNumber -= candySum;
            // Components on this GameObject are asked to redraw the candy display only after the
            // balance has changed.
            SendMessage("CandyAndEggNumUIlableDisplay");
            return true;

        }
        else 
            return false;
    }
    
    /// <summary>
    /// Click handler registered in ShopInit; gameobj is the clicked slot button. Clicking the slot
    /// that is already marked only plays the sound. Otherwise the slot is marked and
    /// ChangeChoiseSkillUI runs for each of the five selectable slots, so the matching one stores
    /// its skill and the others are unmarked.
    /// </summary>
    void ChoiseSkill(GameObject gameobj)
    {
        SendMessage("ButtonSoundPlay");
        // The first UISprite on the button or its children serves as the slot's mark.
        UISprite sprite = gameobj.GetComponentInChildren<UISprite>();
        
        if (sprite.spriteName == "choised")
            return;
        else
            sprite.spriteName = "choised";
        
        // These coroutines end without waiting, so each runs to completion inside its
        // StartCoroutine call and the selection is settled before ChoiseSkill returns.
        StartCoroutine(ChangeChoiseSkillUI(gameobj, choiseSprite[0], "BubbleGumChoise", "BubbleGum"));
        StartCoroutine(ChangeChoiseSkillUI(gameobj, choiseSprite[1], "CandybagChoise", "Candybag"));
        StartCoroutine(ChangeChoiseSkillUI(gameobj, choiseSprite[3], "JellyGreenChoise", "JellyGreen"));
        StartCoroutine(ChangeChoiseSkillUI(gameobj, choiseSprite[4], "MagnetCandyChoise", "MagnetCandy"));
        StartCoroutine(ChangeChoiseSkillUI(gameobj, choiseSprite[6], "SodaChoise", "Soda"));
    }

    /// <summary>
    /// Compares the clicked button with one slot. A name match such as BubbleGumChoise stores
    /// BubbleGum in leftSkillString, and any other slot has its sprite reset to the unmarked name.
    /// ChoiseSkill has already marked the clicked slot's own sprite.
    /// </summary>
    IEnumerator ChangeChoiseSkillUI(GameObject gameobj, UISprite sprite, string buttonname, string skillname)
    {
        if (gameobj.name == buttonname)
        {
            gamedata.leftSkillString = skillname;
        }
        else
        {
            // Writes only when the sprite differs, leaving slots that are already unmarked
            // untouched.
            if (sprite.spriteName != "choise")
            {
                sprite.spriteName = "choise";
                    
            }
        }
        yield break;
    }

    /// <summary>
    /// Fills the shop from GameData: first the price labels in slot order (maxed skills read 0),
    /// then the level pips and maxed backgrounds per skill. Last come the selection slots, where
    /// the one whose button name is leftSkillString plus Choise is marked.
    /// </summary>
    void ShopInit()
    {
        //Candy labels
        upgradeButtonLables[1].text = SpentCandyNumberNextLevel("bubbleGum").ToString();
        upgradeButtonLables[0].text = SpentCandyNumberNextLevel("candybag").ToString();
        upgradeButtonLables[2].text = SpentCandyNumberNextLevel("jellyGreen").ToString();
        upgradeButtonLables[3].text = SpentCandyNumberNextLevel("magnetCandy").ToString();
        upgradeButtonLables[4].text = SpentCandyNumberNextLevel("soda").ToString();
        upgradeButtonLables[5].text = SpentCandyNumberNextLevel("egg").ToString();
        upgradeButtonLables[6].text = SpentCandyNumberNextLevel("pitaya").ToString();
        upgradeButtonLables[7].text = SpentCandyNumberNextLevel("fruit").ToString();

        // Each call passes the background from the same slot index as that skill's label above,
        // e.g. slot 1 for bubbleGum and slot 0 for candybag.
        InitPowerLevel(bubbleGumLevelUIs, upgrateButtonBackground[1], gamedata.bubbleGumLevel);
        InitPowerLevel(candybagLevelUIs, upgrateButtonBackground[0], gamedata.candyBagLevel);
        InitPowerLevel(jellyGreenLevelUIs, upgrateButtonBackground[2], gamedata.jellyGreenLevel);
        InitPowerLevel(magnetCandyLevelUIs, upgrateButtonBackground[3], gamedata.magnetCandyLevel);
        InitPowerLevel(sodaLevelUIs, upgrateButtonBackground[4], gamedata.sodaLevel);
        InitPowerLevel(eggLevelUIs, upgrateButtonBackground[5],gamedata.eggLevel);
        InitPowerLevel(pitayaLevelUIs, upgrateButtonBackground[6], gamedata.pitayaLevel);
        InitPowerLevel(fruitLevelUIs, upgrateButtonBackground[7], gamedata.fruitLevel);

        Debug.Log(gamedata.leftSkillString + "Choise");
        for (int i = 0; i < choiseSprite.Length; i++)
        {
            // Handlers are added with +=, so each further call of ShopInit would register
            // ChoiseSkill again and fire it more than once per click. Slots 2 and 5 hold no skill
            // that ChoiseSkill can store, so they get no handler.
            if (i != 2 && i != 5)
                UIEventListener.Get(choiseSprite[i].transform.parent.gameObject).onClick += ChoiseSkill; 
            // For example, leftSkillString Soda marks the slot whose button is named SodaChoise; a
            // value that matches no button leaves every slot unmarked.
            if (choiseSprite[i].transform.parent.gameObject.name == gamedata.leftSkillString + "Choise")
            {
                choiseSprite[i].spriteName = "choised";
            }
            else
            {
                choiseSprite[i].spriteName = "choise";
            }
        }
    }

    /// <summary>
    /// Enables the first level pips, so level 3 turns on pips 0 to 2 and level 0 turns on none;
    /// level must not exceed the array length. A level of 5 or more also switches the background to
    /// the maxed sprite.
    /// </summary>
    void InitPowerLevel(UISprite[] skilllevelUI, UISprite backsprite, int level)
    {
        for (int i = 0; i < level; i++)
        {
            skilllevelUI[i].enabled = true;
        }
        if (level >= 5)
            backsprite.spriteName = "buyskilled";
    }

}
