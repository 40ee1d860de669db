/*
 * Runs one play session's HUD and start sequence. Awake finds the shared GameData by tag and the
 * player's ControllerSkills. Start records the player's starting position, shows the egg count and
 * places the left skill icon, then starts a ready/go coroutine. Each frame, Update raises the
 * height display when the player climbs past its previous peak, and turns eaten candy into a
 * score. SkillBarSorting places new skill icons in the right-hand bars, and the save region adds
 * this run's candy and height to GameData and keeps a three-place best-height list.
 */
using UnityEngine;
using System.Collections;

public class GameScene : MonoBehaviour
{
	[HideInInspector]
	public GameData gameData;
	public Transform skillbarsLeft;//左边技能条
	public Transform[] skillbarsRight;//右边技能条
	public UILabel eatCandySumLabel;//吃糖果数值的label
	public UILabel eggNumLable;//吃彩蛋label
	[HideInInspector]
	public long highlyNum;//当前高度值
	public UILabel highlyLabel;//当前高度label
	[HideInInspector]
	public Vector3 playerHighestPos;
	Vector3 startplayerPos;
	public Transform playerTransform;
	public ButtonEvent uiButtonEvent;
	ControllerSkills controllerSkill;
	int getCandySum;//获取的糖果数值
	/// <summary>
	/// Baseline of controllerSkill.eatCandySum at the last conversion; Update compares against it
	/// so each eaten candy is converted only once.
	/// </summary>
	int getcandysum0;//获取的糖果数(这个用于与ControllerSkills.eatCandySum做比较)
	public GameObject[] readyObjects;
	void Awake ()
	{
		gameData = GameObject.FindWithTag("GamDatMan").GetComponent<GameData>();
		controllerSkill = playerTransform.GetComponent<ControllerSkills>();
	}
	void Start ()
	{
		playerHighestPos = playerTransform.position;
		startplayerPos = playerTransform.position;
		EggUIlabelDisplay();
		InitGame();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (playerTransform.position.y > playerHighestPos.y)
		{
			playerHighestPos = playerTransform.position;
			// Height is half the world units climbed since Start, truncated to long: start y 0 and
			// peak 7.3 gives 3.65, shown as 3.
			highlyNum = (long)((playerHighestPos.y - startplayerPos.y) * .5f);
			highlyLabel.text = highlyNum.ToString();
		}
		// Conversion waits for at least 3 new candies, then adds about a third, rounded: 3 new
		// gives 0.99, so 1; 5 new gives 1.65, so 2. The baseline then jumps to the full total, so
		// the remainder is not carried over.
		if (controllerSkill.eatCandySum - getcandysum0 >= 3)
		{
			getCandySum += Mathf.RoundToInt((controllerSkill.eatCandySum - getcandysum0) *0.33f);
			getcandysum0 = controllerSkill.eatCandySum;
			eatCandySumLabel.text = getCandySum.ToString();
		}
	}
	void InitGame()
	{
		SetUpSkill();
		StartCoroutine(ReadyStartGame());
	}
	void EggUIlabelDisplay()
	{
		eggNumLable.text = gameData.easterEggsNumber.ToString();
	}
	/// <summary>
	/// Each nested coroutine is yielded, so the steps run strictly in order: buttons off, 1 s
	/// pause, Ready sprite, Go sprite, then the speed boost, which turns the buttons back on.
	/// </summary>
	IEnumerator ReadyStartGame()
	{
		//按钮失效
		uiButtonEvent.SkillButtonOnEnable(false);
		yield return new WaitForSeconds(1);
		yield return StartCoroutine(LoadReadyGameObjects("GameReadySprites/ReadySprite"));
		yield return StartCoroutine(LoadReadyGameObjects("GameReadySprites/GoSprite"));
		yield return StartCoroutine(SetUpSpeed());
	}
	IEnumerator LoadReadyGameObjects(string gameName)
	{
		GameObject gameobj = ResourcesLoadInstantiate(gameName);
		if (gameobj)
		{
			// The sprite starts almost invisible in size, then grows to double scale over 0.5 s.
			// Its alpha then drops by 0.04 every 0.01 s wait until it reaches about 0.2, roughly
			// 20 steps, and the object is destroyed.
			gameobj.transform.position = new Vector3(0, 3, -3);
			gameobj.transform.localScale = Vector3.one * 0.001f;
			yield return new WaitForSeconds(.5f);
			iTween.ScaleTo(gameobj, Vector3.one * 2f, 0.5f);
			yield return new WaitForSeconds(0.2f);
			tk2dSprite gamSprite = gameobj.GetComponent<tk2dSprite>();
			float colorFadTime = 1;
			controllerSkill.playermusic.PlayOneShotMusic(15);
			while (colorFadTime > 0.2f)
			{
				gamSprite.color = new Color(1, 1, 1, colorFadTime);
				colorFadTime -= 0.04f;
				yield return new WaitForSeconds(0.01f);
			}
			Destroy(gameobj);
		}
	}
	/// <summary>
	/// Only runs when GameData holds a left skill name; that name selects the prefab under
	/// SkillUIIcon.
	/// </summary>
	void SetUpSkill()
	{
		if (gameData.leftSkillString != null)
		{
		    GameObject activeGameObj = ResourcesLoadInstantiate("SkillUIIcon/" + gameData.leftSkillString);			
			// Parenting comes before setting localScale and localPosition, so both are relative to
			// the bar and the icon sits at its origin.
			activeGameObj.transform.parent = skillbarsLeft;
			activeGameObj.transform.localScale = Vector3.one;
			activeGameObj.transform.localPosition = Vector3.zero;
			uiButtonEvent.SkillButtonChildGameObjectMessage(activeGameObj.transform, skillbarsLeft.name);	
		}
		
	}
	IEnumerator SetUpSpeed()
	{
		// The boost marks the skill state with priority 5. After 2.5 s the state is cleared with
		// -5 only if it is still that same mark, so a skill that replaced it in the meantime is
		// left alone.
		controllerSkill.CurrentSkillState("null",5);//速度附加技能正在播放，说明还未执行完毕
		controllerSkill.PlayerMoveController(50f,0);
		controllerSkill.playermusic.PlayMusic(16,false);
		uiButtonEvent.SkillButtonOnEnable(false);
		yield return new WaitForSeconds(2.5f);
		if (controllerSkill.currentskillname == "null" && controllerSkill.currentBuffePriority == 5)
		controllerSkill.CurrentSkillState("null",-5);//速度附加技能未被中断时恢复状态
		uiButtonEvent.SkillButtonOnEnable(true);
        
	}
	/// <summary>
	/// Picks the first right bar whose child count is not 2. If every bar already holds 2, the loop
	/// leaves traverse at -1 and no icon is created.
	/// </summary>
	public void SkillBarSorting(string gamename)
	{
		int traverse = -1;
		for (int i = 0; i < skillbarsRight.Length; i++)
		{
			if(skillbarsRight[i].childCount != 2)//判断技能栏上有几个技能，如果技能少于两个
			{				
				traverse = i;
				break;
			}
		}
		if (traverse != -1)
		{
		    GameObject activeGameObj = ResourcesLoadInstantiate("SkillUIIcon/" + gamename);			
			activeGameObj.transform.parent = skillbarsRight[traverse];
			activeGameObj.transform.localScale = Vector3.one;
			activeGameObj.transform.localPosition = Vector3.zero;
			uiButtonEvent.SkillButtonChildGameObjectMessage(activeGameObj.transform, skillbarsRight[traverse].name);
		}
	}
	/// <summary>
	/// Loads a prefab by Resources path and spawns it at the origin with no rotation; callers
	/// reparent and position it afterwards.
	/// </summary>
	GameObject ResourcesLoadInstantiate(string gameobjectPath)
	{
		return Instantiate(Resources.Load(gameobjectPath,typeof(GameObject)),Vector3.zero,Quaternion.identity) as GameObject;
	}
	#region 保存数值
	void SaveCandyNumAndHighNumData()
	{
		SaveCandyAndEggGameData();
		HighestScore();
		Debug.Log("first");
	}
	void SaveCandyAndEggGameData()
	{
		// Candy is added to the running total, while the current height overwrites the previous
		// value.
		gameData.candyNumber += getCandySum;
		gameData.currenthigh = highlyNum;
	}
	/// <summary>
	/// A new height shifts lower entries down. With a board of 50/30/10, a height of 40 gives
	/// 50/40/30. A height equal to first or second, or not above third, leaves the board unchanged.
	/// </summary>
	void HighestScore()
	{
		if (gameData.highest < highlyNum)
		{
			gameData.thirdhigh = gameData.secondhigh;
			gameData.secondhigh = gameData.highest;
			gameData.highest = highlyNum;
		}
		else if (gameData.highest == highlyNum) return;
		else if (gameData.highest > highlyNum)
		{
			if (gameData.secondhigh < highlyNum)
			{
				gameData.thirdhigh = gameData.secondhigh;
				gameData.secondhigh = highlyNum;
			}
			else if (gameData.secondhigh == highlyNum) return;
			else if (gameData.secondhigh > highlyNum && gameData.thirdhigh < highlyNum)
			{
				gameData.thirdhigh = highlyNum;	
			}
		}
	}

	#endregion
}
