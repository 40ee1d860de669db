/*
 * Runs the player's timed power-ups and obstacle effects. ScenceCallSkillFunciton reacts to a
 * scene object by its tag, and UIIconCallSkillFunciton starts a collected item's skill by name.
 * Most skills and obstacles first pass CurrentAndFutureMethod, which weighs their priority against
 * currentBuffePriority and then cancels or refuses. Each then runs as a coroutine: it records
 * itself with CurrentSkillState, changes jump speed, gravity, scale or tint, waits its duration
 * and drops back to priority -5. Most coroutines are started by string name so that the matching
 * Cancell method can stop them and find their effect child by its "(Clone)" name.
 * ResurrectionSkills spends easter eggs to put a dead player back at the highest position reached.
 */
using UnityEngine; 
using System.Collections;


/// <summary>
/// Must sit on the same GameObject as Player; the PlayerChangColor messages sent with SendMessage
/// go to components on this object.
/// </summary>
public class ControllerSkills : MonoBehaviour {

	//初始化控制脚本，定义各技能执行时间。
    private Player playerScript;
	[HideInInspector]
	private GameData gameData ;	
	/// <summary>
	/// Running candy count: mooncandy adds 2, Xingren 1, Zhenzi 5, Fruit 10 and mint 50.
	/// </summary>
	[HideInInspector]
    public int eatCandySum ;
	public Transform cameraTransform;
   	private GameScene gameScne;
	/// <summary>
	/// Revivals used so far; the first costs one easter egg, the second two, and once it reaches 2
	/// ResurrectionSkills refuses.
	/// </summary>
	[HideInInspector]
	public int resurrectionTimes ;
	/// <summary>
	/// Priority of the active state: 5 for dashes (Candybag, Soda, Pitaya) and the revival flight,
	/// 2 for items (MagnetCandy, BubbleGum, SafetyCushion, Fruit), -2 for obstacles, -5 for idle.
	/// Starting at 5 means pickups give no bounce and items and obstacles are refused until another
	/// state is set.
	/// </summary>
	[HideInInspector]
	public int currentBuffePriority = 5;
	/// <summary>
	/// CancellPlayerSkill reads this to pick the cancel method; "null" or "SafetyCushion" makes
	/// that call do nothing.
	/// </summary>
	[HideInInspector]
	public string currentskillname = "null";
	
	//UI技能图标时间赋值
	private float magnetCandySkilltime ;
	private float candyBagSkilltime;
	private float jellyGreenSkilltime ;
	private float bubbleGumSkilltime ;
	private float sodaSkilltime ;
	private float pitayaSkilltime ;
	private float fruitSkilltime ;
	private float snickersSkilltime;
	private float iceSkilltime;
	private float mushroom_revSkilltime ;
	private float mushroom_poiSkiltime ; 
	
	//技能重力设定
	private float gravity = 36;
	/// <summary>
	/// Default jump speed, used with gravity 36 for a normal bounce; the -5 state puts that gravity
	/// back.
	/// </summary>
	private float jump = 27;

	//声音控制脚本引用 特效
    public PlayerSkillMusic playermusic;
	/// <summary>
	/// The single live shield, shared by InstantiateJellyGreenSafe, JellyGreenSafeDestroyTime and
	/// CancellJellyGreenSafe; a new shield overwrites it.
	/// </summary>
	GameObject  safetyCushion;
	public ParticleSystem candyMoonParticle;
	public ParticleSystem chongchiParticle;
	public ParticleSystem mangetCandyParticle;
	public ParticleSystem fruitParticle;
	public ParticleSystem mushroom_poiParticle;
	public ParticleSystem ice_particle;

    void Awake()
    {
		// cameraTransform has to be assigned in the inspector, since GameScene is read from it
		// here; Awake runs before Start, so gameData is ready for SkillTimeInitialize.
		gameData = GameObject.FindWithTag("GamDatMan").GetComponent<GameData>();
		playerScript=GetComponent<Player>();
		gameScne = cameraTransform.GetComponent<GameScene>();
    }
	
    // Use this for initialization
    void Start()
	{
	    SkillTimeInitialize();
	}
	
	/// <summary>
    /// 角色跳跃与重力控制脚本方法，
    /// 脚本里大小重力值仅为默认值。
	/// 两个数值均要提供赋值
    /// </summary>
	public void PlayerMoveController(float jump, float gravity)
	{
		// Dashes pass gravity 0; the CurrentSkillState call with -5 that ends them restores
		// gravity 36.
		playerScript.JumpSpeed(jump);
		playerScript.GravitySize(gravity);
	}
	
	//设置当前技能状态
	public void CurrentSkillState(string skillname,int priority)
	{
		currentskillname = skillname;
		currentBuffePriority = priority;
		// Every state change also resets the scale, so Fruit and Mushroom_poi set their own scale
		// only after calling this.
		transform.localScale= Vector3.one;
		// Only the idle priority -5 restores gravity; other priorities keep whatever gravity the
		// skill set.
		if(priority==-5)
		{
			playerScript.GravitySize(gravity);
		}
	}
	
	//技能实例化UI
	private void InstantiateMagnetCandySkillIcon()
	{
		// Picking up an item gives a normal bounce unless a dash is running; the skill itself is
		// not started here, and UIIconCallSkillFunciton starts it under the same name.
		if (currentBuffePriority != 5)
			PlayerMoveController(jump, gravity);
        //技能显示计时
        gameScne.SkillBarSorting("MagnetCandy");
	}
	private void InstantiateCandyBagSkillIcon()
	{
		if (currentBuffePriority != 5)
			PlayerMoveController(jump, gravity);
		//技能显示计时
		gameScne.SkillBarSorting("Candybag");
	}
	private void InstantiateSodaSkillIcon()
	{
		if (currentBuffePriority != 5)
			PlayerMoveController(jump, gravity);
        //技能显示计时
        gameScne.SkillBarSorting("Soda");
	}
	private void InstantiateJellyGreenSkillIcon()
	{
		if (currentBuffePriority != 5)
			PlayerMoveController(jump, gravity);
    	
        //技能显示计时
        gameScne.SkillBarSorting("JellyGreen");
	}
	private void InstantiateBubbleGumSkillIcon()
	{
		if (currentBuffePriority != 5)
			PlayerMoveController(jump, gravity);
        //技能显示计时
        gameScne.SkillBarSorting("BubbleGum");
	}
	
	//圆形技能，月亮糖星人震子
	 private void CircularMoonCandySkill(string tag0) 
	{
		// The candy added depends on the tag; an egg adds no candy but one easter egg and
		// refreshes its label.
		switch (tag0)
		{
            case "mooncandy":
			eatCandySum += 2;
			candyMoonParticle.Play();
			break;
			case "Xingren":
			eatCandySum++;
			candyMoonParticle.Play();
            break;
            case "Zhenzi":
			eatCandySum += 5;
			candyMoonParticle.Play();
            break;
			case "FuhuoEgg":
			candyMoonParticle.Play();
			gameData.easterEggsNumber++;
			cameraTransform.SendMessage("EggUIlabelDisplay");
			break;
			default:
			break;
		}

        // Pickups bounce the player unless a dash is running: under Snickers or Ice the bounce is
        // 27 * 0.8 = 21.6, under BubbleGum it is 20, otherwise 27.
        if (currentBuffePriority != 5)
        {
			//吃月亮的角色在冲撞奔跑中保持飞行高度
            if (currentskillname == "Snickers" || currentskillname == "Ice")
            {
                PlayerMoveController(jump * 0.8f, gravity);
            }
            else if (currentskillname == "BubbleGum")
            {
                PlayerMoveController(20, gravity);
            }
            else
                PlayerMoveController(jump, gravity);
        }
	}
	
	//技能复活
    private IEnumerator ResurrectionSkills()
    {
		//复活后把当前技能清空
		if(currentskillname != "null")
		{
			// The active skill is cancelled first, so its effects and coroutine are gone before
			// the revival.
			CancellPlayerSkill(currentskillname);
		}
        // The UI camera is found by name and receives the revival UI messages below.
        GameObject uicamera = GameObject.Find("Camera");
        // The cost rises: with 3 eggs the first revival costs 1 (leaving 2) and the second costs 2
        // (leaving 0). A third attempt, or too few eggs, ends here with the player still dead.
        if (resurrectionTimes == 0 && gameData.easterEggsNumber >= 1)
        {
            gameData.easterEggsNumber -= 1;
            resurrectionTimes += 1;
        }
        else if (resurrectionTimes == 1 && gameData.easterEggsNumber >= 2)
        {
            gameData.easterEggsNumber -= 2;
            resurrectionTimes += 1;
        }
        else yield break;
        //角色位置归零
        playerScript.isPause = false;
        playerScript.isdead = false;

		//关闭死亡UI的方法，清空UI图标。
        uicamera.SendMessage("ContinueGameUIEable", false);
		transform.localScale = UnityEngine.Vector3.one;
		// The player goes to the highest point reached, and the camera is set 5 units above at z
		// -10.
		transform.position = gameScne.playerHighestPos ;
        playerScript.cameraTransform.position = new Vector3(0, transform.position.y + 5, -10);
        // Priority 5 lets the revival flight (jump 50, gravity 0) ignore items and obstacles, as a
        // dash does.
        CurrentSkillState("null", 5);
		//播放复活语音,飞行技能
		PlayerMoveController(50, 0);
		uicamera.SendMessage("continueGameUIInit");
		cameraTransform.SendMessage("EggUIlabelDisplay");
		playermusic.PlayMusic(16, false);
        yield return new WaitForSeconds(2);
		// After 2 s the state goes idle and gravity returns, unless a skill started meanwhile. A
		// dash is allowed in those 2 s, because priority 5 with the name "null" cancels nothing.
		if (currentskillname == "null" && currentBuffePriority == 5)
			CurrentSkillState("null", -5);
    }
	
	/// <summary>
    /// TAG技能部分
    /// </summary>
    /// 
	//磁铁糖果技能
	private IEnumerator MagnetCandySkill()
	{
		// The magnet lasts magnetCandySkilltime, e.g. 3 + level 2 = 5 s, while
		// AttractGoldCandySkill pulls candies for the same time.
		playermusic.PlayMusic(0, true);
		CurrentSkillState("MagnetCandy", 2);
		StartCoroutine("AttractGoldCandySkill", magnetCandySkilltime);
		yield return new WaitForSeconds(magnetCandySkilltime);
        //播放语音
        playermusic.PlayMusic(-1, false);
        // JumpSpeed alone gives the closing bounce; gravity comes back through the -5 state.
        playerScript.JumpSpeed(jump);
        CurrentSkillState("null", -5);
	}
	//磁铁糖果吸附方法
	private void CancellMangetCandySkill()
	{
        //播放语音
        playermusic.PlayMusic(-1, false);
        CancellAttractGoldCandySkill();
        // This works because UIIconCallSkillFunciton starts MagnetCandySkill by string name;
        // StopCoroutine by name only finds coroutines started that way.
        StopCoroutine("MagnetCandySkill");
        playerScript.JumpSpeed(jump);
        CurrentSkillState("null", -5);
    }
	 /// <summary>
	 /// Pulls candies for attracttime seconds; dashes pass their time minus 0.5 so the pull ends
	 /// with their flight.
	 /// </summary>
	 private IEnumerator AttractGoldCandySkill(float attracttime)
    {
		mangetCandyParticle.Play();
		float skilltime = attracttime + Time.time;
        while (Time.time <= skilltime)
		{
		    // Every 0.05 s all colliders within 4.7 units are checked. Only Xingren and mooncandy
		    // are told to move to the player, and objects without StartMoveToTarget are skipped
		    // without error.
		    Collider[] colliders = Physics.OverlapSphere(transform.position, 4.7f);
			for (int i = 0; i < colliders.Length; i++)
			{			
				string gamTag = colliders[i].gameObject.tag;
				if (gamTag == "Xingren" || gamTag == "mooncandy")
				{
					colliders[i].gameObject.SendMessage("StartMoveToTarget", transform, SendMessageOptions.DontRequireReceiver);               
				}
			}
			yield return new WaitForSeconds(0.05f);
		}
		mangetCandyParticle.Stop();
    }
	private void CancellAttractGoldCandySkill()
    {
		// Stops every AttractGoldCandySkill started by name on this component, whichever skill
		// started it.
		StopCoroutine("AttractGoldCandySkill");
		mangetCandyParticle.Stop();
		//当前技能状态重设
         CurrentSkillState("null", -5);
    }

	//糖果袋-技能
    private IEnumerator CandyBagSprintSkill()
    {
		// Dash example: candyBagLevel 2 gives 3 + 1 = 4 s. The player flies at jump 45 with
		// gravity 0 for 3.5 s, the effect is removed, and 0.5 s later the -5 state brings gravity
		// back.
		CurrentSkillState("Candybag", 5);
        GameObject candyBagEffecs= ResourcesLoadInstantiate("Specialeffects/CandyBagEffects");
		candyBagEffecs.transform.parent = transform;
		candyBagEffecs.transform.localPosition = new Vector3(0, -1, 0);
		playermusic.PlayMusic(7, false);
		PlayerMoveController(45, 0);
        StartCoroutine("AttractGoldCandySkill", candyBagSkilltime-0.5f);
		chongchiParticle.Play();
        yield return new WaitForSeconds(candyBagSkilltime-0.5f);
		chongchiParticle.Stop();
		if (candyBagEffecs)
        {
            Destroy(candyBagEffecs);
            Resources.UnloadUnusedAssets();
        }
		yield return new WaitForSeconds(0.5f);
        CurrentSkillState("null", -5);
    }
	private void CancellCandyBagSprintSkill()
	{
		// The effect is found by its instantiated name. In the last 0.5 s that child no longer
		// exists, but the coroutine is still stopped and the state reset.
		Transform candyBagEffecs = transform.FindChild("CandyBagEffects(Clone)");
        if (candyBagEffecs)
        {
			chongchiParticle.Stop();
            Destroy(candyBagEffecs.gameObject);
            Resources.UnloadUnusedAssets();
        }
        StopCoroutine("CandyBagSprintSkill");
        CancellAttractGoldCandySkill();
        CurrentSkillState("null", -5);
	}

    //苏打汽水,贱贱的薄荷
    private IEnumerator SodaAndMintSkill(string skillname)
    {
		// The string picks the branch: UIIconCallSkillFunciton passes "Soda" and
		// ScenceCallSkillFunciton passes "minit".
		switch (skillname)
		{
			case "Soda":
				CurrentSkillState("Soda", 5);
				GameObject sodaEffects = ResourcesLoadInstantiate("Specialeffects/SodaEffects");
				sodaEffects.transform.parent = transform;
				sodaEffects.transform.localPosition = new Vector3(0, -0.5f, 0);
				playermusic.PlayMusic(1, false);
				PlayerMoveController(45, 0);
				StartCoroutine("AttractGoldCandySkill", sodaSkilltime-0.5f);
				chongchiParticle.Play();
				yield return new WaitForSeconds(sodaSkilltime-0.5f);
				if (sodaEffects)
				{
					Destroy(sodaEffects);
					Resources.UnloadUnusedAssets();
				}
				chongchiParticle.Stop();
				yield return new WaitForSeconds(0.5f);
				CurrentSkillState("null", -5);
				break;
			// Mint adds 50 candies. During Soda it multiplies the stored soda time by 1.2 (3.5 s
			// becomes 4.2 s) and boosts to jump 50; otherwise it bounces unless a dash runs.
			case "minit":
				eatCandySum += 50;
				if (currentskillname == "Soda")
				{
					sodaSkilltime = sodaSkilltime * 1.2f;
					PlayerMoveController(50, 0);
				}
				else if(currentBuffePriority != 5)
				{	
					PlayerMoveController(jump, gravity);
				}
				break;
			default:
				yield break;
		}
    }
    private void CancellSodaAndMintSkill()
	{
		Transform sodaEffects = transform.FindChild("SodaEffects(Clone)");
        if (sodaEffects)
        {
			chongchiParticle.Stop();
            Destroy(sodaEffects.gameObject);
            Resources.UnloadUnusedAssets();
        }
        StopCoroutine("SodaAndMintSkill");
        CancellAttractGoldCandySkill();
        CurrentSkillState("null", -5);
	}
	
	//果冻小护盾
    private IEnumerator InstantiateJellyGreenSafe() // 实例化护盾
    {
		// The shield counts as an item (priority 2), which is why CurrentAndFutureMethod still
		// lets obstacles through while it is up.
		CurrentSkillState("SafetyCushion", 2);

		safetyCushion=ResourcesLoadInstantiate("Props/JellyGreenSafe");
		// Placed at the player's x, 4 units below the camera's y, at z -0.5.
		safetyCushion.transform.position=new Vector3(transform.position.x, cameraTransform.position.y -4f, -0.5f);
		
		//护盾动画角色特效相互滞后
        yield return new WaitForSeconds(0.5f);
        // If a cancel destroyed the shield during the wait, the timer is never started.
        if (!safetyCushion)
            yield break;
        tk2dSprite sprite = safetyCushion.GetComponent<tk2dSprite>();
        sprite.enabled = true;
        StartCoroutine("JellyGreenSafeDestroyTime");
    }
	
    //护盾总时间
    private IEnumerator JellyGreenSafeDestroyTime()
    {
        //护盾技能总计时
        yield return new WaitForSeconds(jellyGreenSkilltime);
        //技能结束，设置状态。
        if (currentskillname == "SafetyCushion")
            CurrentSkillState("null", -5);
        // The state is cleared only if no other skill replaced the shield; the shield object is
        // removed either way.
        if (safetyCushion)//play下层GameManager 碰撞体结束后有音效。
        {
            Destroy(safetyCushion);
            Resources.UnloadUnusedAssets();
        }
    }

    //护盾应用方法
    private IEnumerator JellyGreenSafe()
    {
        // Touching the shield launches the player 30 above the normal jump: 27 + 30 = 57 with
        // gravity 36.
        PlayerMoveController(jump+30, gravity);
        yield return null;
    }
    private void CancellJellyGreenSafe()
    {
        // Acts only while a shield exists; with no shield the state is left untouched.
        if (safetyCushion)
        {
            Destroy(safetyCushion);
            Resources.UnloadUnusedAssets();
            StopCoroutine("JellyGreenSafeDestroyTime");
            CurrentSkillState("null", -5);
        }
    }
	private void JellyGreenSafeAnimation()
	{
		
		// Finds the shield by tag rather than through the safetyCushion field, which this local
		// variable hides.
		GameObject safetyCushion= GameObject.FindWithTag("SafetyCushion");
		tk2dSpriteAnimator sprite=	safetyCushion.GetComponent<tk2dSpriteAnimator>();
		sprite.Play("JellyGreen");
		//技能状态设置，播放应用方法
		StartCoroutine(JellyGreenSafe());
	}
	
	
	//蹦床道具是一个有初始高度的弹簧
	private void JumpPlatFormSkill(GameObject game)
	{
		
		// Every tag ends with jump 27 - 5 = 22 and gravity 36; the platform object is then sent
		// JumpPlatformSkillMethod.
		switch(game.tag)
		{
			case "JumpPlatformYellow":
			PlayerMoveController(jump-5, gravity);
			break;
			case "JumpPlatformBlue":
			PlayerMoveController(jump-5, gravity);
			break;
			case "JumpPlatformRed":
			PlayerMoveController(jump-5, gravity);
			break;
			default:
			break;
		
		}
	    	PlayerMoveController(jump-5, gravity);
			game.SendMessage("JumpPlatformSkillMethod");
	}

	//泡泡糖技能
	private IEnumerator BubbleGumSkill()
	{
		// The head stays on sprite 20 while BubbleSpeedkeep keeps the player afloat;
		// bubbleGumLevel 2 gives 3 + 2 = 5 s.
		CurrentSkillState("BubbleGum", 2);
		GameObject bubbleBlow = ResourcesLoadInstantiate("Props/BubbleGumBlow");
		bubbleBlow.transform.parent = transform;
		bubbleBlow.transform.localPosition = new Vector3(0, 0.2f, -0.5f);
		StartCoroutine("BubbleSpeedkeep");
		//禁止头部的默认动画播放
        playerScript.headAnmaitor.enabled=false;
		Animation anima = bubbleBlow.transform.GetComponentInChildren<Animation>();
		// The blow animation plays at double speed, and loopBubble is queued to start once it
		// completes.
		anima["BlowBubble"].speed = 2;
		//第二动画为循环动画
		anima.CrossFadeQueued("loopBubble", 0, QueueMode.CompleteOthers);
		yield return new WaitForSeconds(bubbleGumSkilltime);
		StopCoroutine("BubbleSpeedkeep");
		// The restore runs only if the bubble still exists; CancellBubbleGum performs the same
		// restore and stops this coroutine.
		if (bubbleBlow)
		{
			Destroy(bubbleBlow);
			Resources.UnloadUnusedAssets();
            playerScript.headSprite.spriteId = 1;
			playerScript.headAnmaitor.enabled=true;
			playerScript.JumpSpeed(jump);
			CurrentSkillState("null", -5);
		}
	}
	private IEnumerator BubbleSpeedkeep()
	{
		while (true)
        {
			// Checked every frame; the head goes back to sprite 20 whenever it differs.
			if(playerScript.headSprite.spriteId!=20)
			{
				playerScript.headSprite.spriteId = 20;
			}
			// Whenever upward speed drops below 10 it is raised to 10 with gravity 0, so it never
			// stays below 10 while the bubble lasts.
			if(playerScript.jumpSpeed<10)
			{
				PlayerMoveController(10, 0);
			}
			// Yielding a float waits one frame; the value itself is ignored.
			yield return Time.deltaTime;
		}
	}
	private void CancellBubbleGum()
	{
		// The bubble is found by tag, so this cancel does nothing unless the spawned prefab
		// carries the BubbleGumBlow tag.
		GameObject bubbleBlow = GameObject.FindWithTag("BubbleGumBlow");
		if (bubbleBlow)
		{
			Destroy(bubbleBlow);
			Resources.UnloadUnusedAssets();
			playerScript.headSprite.spriteId = 1;
			playerScript.headAnmaitor.enabled = true;
			StopCoroutine("BubbleGumSkill");
			StopCoroutine("BubbleSpeedkeep");
			CurrentSkillState("null", -5);
			playerScript.JumpSpeed(jump);
		}
	}

    //火龙果技能
    private IEnumerator PitayaSkill()
    {
		// Same dash pattern as Candybag, at jump 40: pitayaLevel 2 gives 2 + 1 = 3 s, made of 2.5
		// s of flight and then 0.5 s before gravity returns.
		CurrentSkillState("Pitaya", 5);
		playermusic.PlayMusic(6, false);
        GameObject pitayaEffects = ResourcesLoadInstantiate("Specialeffects/PitayaEffects");
		pitayaEffects.transform.parent = transform;
		pitayaEffects.transform.localPosition = new Vector3(0, -1.2f, 0.5f);
        PlayerMoveController(40, 0);
        StartCoroutine("AttractGoldCandySkill", pitayaSkilltime-0.5f);
        chongchiParticle.Play();
        yield return new WaitForSeconds(pitayaSkilltime-0.5f);
		chongchiParticle.Stop();
        if (pitayaEffects)
        {
            Destroy(pitayaEffects);
            Resources.UnloadUnusedAssets();
        }
		yield return new WaitForSeconds(0.5f);
        CurrentSkillState("null", -5);
    }
    private void CancellPitaySkill()
	{
		Transform PitayaEffects = transform.FindChild("PitayaEffects(Clone)");
        if (PitayaEffects)
        {
            chongchiParticle.Stop();
            Destroy(PitayaEffects.gameObject);
            Resources.UnloadUnusedAssets();
        }
        StopCoroutine("PitayaSkill");
        CancellAttractGoldCandySkill();
        CurrentSkillState("null", -5);
	}


    //橙子技能
     private IEnumerator FruitFangdaSkill()
    {
		// Fruit bounces, enlarges the player by 1.4 and adds 10 candies; fruitLevel 1 gives 5 + 1
		// = 6 s.
		PlayerMoveController(jump, gravity);
        CurrentSkillState("Fruit", 2);
		fruitParticle.Play();
		if(transform.localScale!= Vector3.one*1.4f)
			transform.localScale = transform.localScale * 1.4f;//外部放大时避免二次放大
		eatCandySum += 10;
		yield return new WaitForSeconds(fruitSkilltime);
		fruitParticle.Play();
		transform.localScale = Vector3.one;
		// Ends at priority -5 but keeps the name "Fruit", so a later CancellPlayerSkill for it
		// still plays the particle and resets the scale.
		CurrentSkillState("Fruit", -5);
    }
	private void CancellFruitFangDaSkill()
	{
		fruitParticle.Play();
		transform.localScale = Vector3.one ;
		StopCoroutine("FruitFangdaSkill");
		CurrentSkillState("Fruit", -5);
	}
	
	//士力架技能
	IEnumerator SnickersObstacleSkill()
	{
		// Obstacle priority -2, slowed bounce of 27 * 0.7 = 18.9 for a fixed 5 s. Both spawned
		// objects are children of the player, so the cancel can find them by clone name.
		CurrentSkillState("Snickers", -2);

		//伴随地形遍历动画
		GameObject snickerEffects = ResourcesLoadInstantiate("Specialeffects/SnickersEffects");
		snickerEffects.transform.parent = transform;
		
		//减缓角色速度
		GameObject snickers_slow = ResourcesLoadInstantiate("Obstacles/Snickers_slow");
		snickers_slow.transform.parent = transform;
		PlayerMoveController(jump*0.7f, gravity);
		yield return new WaitForSeconds(snickersSkilltime);

		if (snickerEffects)
		{
			Destroy(snickerEffects);
			Resources.UnloadUnusedAssets();
		}
		if (snickers_slow)
		{
			Destroy(snickers_slow);
			Resources.UnloadUnusedAssets();
		}
		CurrentSkillState("null", -5);
	}
	private void CancellSnickerObstacleSkill()
	{
		Transform snickerEffects = transform.FindChild("SnickersEffects(Clone)");
		Transform snickers_slow = transform.FindChild("Snickers_slow(Clone)");
		if (snickerEffects)
		{
			Destroy(snickerEffects.gameObject);
			Resources.UnloadUnusedAssets();
		}
		if (snickers_slow)
		{
			Destroy(snickers_slow.gameObject);
			Resources.UnloadUnusedAssets();
		}
		StopCoroutine("SnickersObstacleSkill");
		CurrentSkillState("null", -5);
	}
	
	//冰块障碍技能
	private IEnumerator IceObstacleSkill()
	{
		// Ignored while a dash or the revival flight (priority 5) runs.
		if (currentBuffePriority > 3)
			yield break;
		CurrentSkillState("Ice", -2);
		GameObject iceEffects = ResourcesLoadInstantiate("Specialeffects/IceEffects");
		iceEffects.transform.parent = transform;

		PlayerMoveController(jump*0.7f, gravity);
		ice_particle.Play();
		// Tints the player light blue through PlayerChangColor on this GameObject; white undoes
		// it.
		SendMessage("PlayerChangColor", new Color(0.66f, 0.8f, 1));

		yield return new WaitForSeconds(iceSkilltime);
		if (iceEffects)
		{
			ice_particle.Stop();
			Destroy(iceEffects);
			Resources.UnloadUnusedAssets();
			SendMessage("PlayerChangColor", Color.white);
			CurrentSkillState("null", -5);
		}
	}
	private void CancellIceObstacleSkill()
	{
		Transform iceEffects = transform.FindChild("IceEffects(Clone)");
		if (iceEffects)
		{
			ice_particle.Stop();
			Destroy(iceEffects.gameObject);
			SendMessage("PlayerChangColor", Color.white);
			Resources.UnloadUnusedAssets();
			StopCoroutine("IceObstacleSkill");
			CurrentSkillState("null", -5);
		}
	}
	
	//积雨云障碍技能
	private IEnumerator CloudObstaclesSkill()
    {
       // Cloud and Thorn set no skill state. They lower jump speed by 5 each frame until it is at
       // most -20, then fix it at -20 with gravity 36. From 27 this takes 10 frames, reaching -23,
       // before -20 is applied.
       while (playerScript.jumpSpeed > -20)
		{
			playerScript.jumpSpeed -= 5;
			playerScript.JumpSpeed(playerScript.jumpSpeed);
			yield return Time.deltaTime;
			print(playerScript.jumpSpeed);
		}
		PlayerMoveController(-20, gravity);
    }
	
	//荆棘障碍技能
	private IEnumerator ThornObstaclesSkill()
	{
		// Same descent as CloudObstaclesSkill without the logging; it is started by reference, so
		// it cannot be stopped by name.
		while (playerScript.jumpSpeed > -20f)
		{
			playerScript.jumpSpeed -= 5;
			playerScript.JumpSpeed(playerScript.jumpSpeed);
			yield return Time.deltaTime;
		}
		PlayerMoveController(-20, gravity);
	}
	
	//毒毒蘑菇 技能
	private IEnumerator Mushroom_poiObstaclesSkill()
	{
		CurrentSkillState("Mushroom_poi", -2);

		// Shrinks to half size after the state call, which would otherwise undo it; lasts a fixed
		// 4 s.
		transform.localScale = Vector3.one * 0.5f;
		mushroom_poiParticle.Play();
		yield return new WaitForSeconds(mushroom_poiSkiltime);
		mushroom_poiParticle.Play();
		transform.localScale = Vector3.one;
		CurrentSkillState("null", -5);
	}
	private void CancellMushroom_poiObstaclesSkill()
	{
		mushroom_poiParticle.Play();
		transform.localScale = Vector3.one;
		// Leaves currentskillname and priority unchanged.
		StopCoroutine("Mushroom_poiObstaclesSkill");
	}
	
	//紫迷藤蘑菇障碍技能应用
	private IEnumerator Mushroom_revObstaclesSkill()
	{
		CurrentSkillState("Mushroom_rev", -2);
		
		//左右键逆反 -1
		playerScript.reverseVelocity = -1;
		// Reversed controls, the effect and the purple tint last a fixed 4 s, and they are undone
		// together only if the effect object still exists.
		GameObject mushroom_rev_Effects = ResourcesLoadInstantiate("Specialeffects/Mushroom_rev_Effects");
		mushroom_rev_Effects.transform.parent = transform;
		SendMessage("PlayerChangColor", new Color(0.81f, 0.38f, 1));
		yield return new WaitForSeconds(mushroom_revSkilltime);
		if (mushroom_rev_Effects)
		{
			SendMessage("PlayerChangColor", Color.white);
			Destroy(mushroom_rev_Effects);
			Resources.UnloadUnusedAssets();
			playerScript.reverseVelocity = 1;
			CurrentSkillState("null", -5);
		}
	}
	private void CancellMushroom_revObstaclesSkill()
	{
		Transform mushroomEffects = transform.FindChild("Mushroom_rev_Effects(Clone)");
		if (mushroomEffects)
		{
			SendMessage("PlayerChangColor", Color.white);
			Destroy(mushroomEffects.gameObject);
			Resources.UnloadUnusedAssets();
			playerScript.reverseVelocity = 1;
			StopCoroutine("Mushroom_revObstaclesSkill");
		}
	}
	
	//资源加载实例化
	private GameObject ResourcesLoadInstantiate(string gameobjectPath)
	{
		// Loads the prefab by Resources path and spawns it at the player's position with no
		// rotation; the clone's name gains "(Clone)", which the cancel methods search for.
		return Instantiate(Resources.Load(gameobjectPath, typeof(GameObject)),transform.position,Quaternion.identity) as GameObject;
	}
	
	//释放玩家技能
	private void CancellPlayerSkill(string skillname)
	{
        //删除所有特效，以及执行协程中的恢复飞行方法。
		switch (skillname)
		{
            //技能类
			case "Candybag":    //糖果袋->撞击游戏物体
				CancellCandyBagSprintSkill();
				break;
			case "Soda":     //汽水/贱贱的薄荷->撞击游戏物体
				CancellSodaAndMintSkill();
				break;
			case "Pitaya":  //火龙果儿->撞击游戏物体
				CancellPitaySkill();
				break;
			case "Fruit":   //橘子->撞击游戏物体
				CancellFruitFangDaSkill();
                break;
            case "MagnetCandy":  //磁铁糖->吸附游戏物体
                CancellMangetCandySkill();
                break;
            case "BubbleGum":    //泡泡糖->撞击游戏物体
				CancellBubbleGum();
				break;
			case "Snickers":     //障碍类
				CancellSnickerObstacleSkill();
				break;
			case "Ice":     // 冰
				CancellIceObstacleSkill();
				break;
			case "Mushroom_rev":
				CancellMushroom_revObstaclesSkill();
				break;
			case "Mushroom_poi":
				CancellMushroom_poiObstaclesSkill();
				break;
			// "null", "SafetyCushion" and any other name do nothing here; the shield is removed
			// only through CancellJellyGreenSafe.
			default:
				return;
		}
	}
	
    //调用UI图标时候的类型
	/// <summary>
	/// UIIcon call skill funciton.
	/// </summary>
	/// <param name="tagstring">Tagstring.</param>
	public void UIIconCallSkillFunciton(string tagstring)  
	{
		// Items are started by string name so their cancel methods can stop them; dashes ask for
		// priority 5, the others for 2.
		switch (tagstring)
		{
			case "Candybag":
				if (CurrentAndFutureMethod(5))
				{
					StartCoroutine("CandyBagSprintSkill");
				}
				break;
			case "BubbleGum":
				if (CurrentAndFutureMethod(2))
				{
					StartCoroutine("BubbleGumSkill");
				}
				break;
			case "Soda":
				if (CurrentAndFutureMethod(5))
				{
					StartCoroutine("SodaAndMintSkill", "Soda");
				}
				break;
			case "JellyGreen":
				if (CurrentAndFutureMethod(2))
				{
					// Any previous shield is removed before a new one is placed.
					CancellJellyGreenSafe();
					StartCoroutine(InstantiateJellyGreenSafe());
				}
				break;
			case "MagnetCandy":
				if (CurrentAndFutureMethod(2))
				{
					StartCoroutine("MagnetCandySkill");
				}
				break;
			default:
				return;
		}

	}
	
	/// <summary>
    /// 场景方法  
    /// </summary>
   	
	public void ScenceCallSkillFunciton(GameObject  gameobj)
	{ 
		// sound stays -1 for Pitaya, Cloud and unknown tags; PlayOneShotMusic is called in every
		// case.
		int sound=-1;
        // Item pickups here only bounce and queue an icon; Fruit, Pitaya and obstacles start at
        // once if CurrentAndFutureMethod allows them.
        switch (gameobj.tag)
        {
			//糖果袋
            case "Candybag":
				sound = 2;
                InstantiateCandyBagSkillIcon();
                break;
			
			//泡泡糖
            case "BubbleGum":
				sound = 2;
                InstantiateBubbleGumSkillIcon();
                break;
			
			//汽水
            case "Soda":
				sound = 2;
                InstantiateSodaSkillIcon();
                break;
			
			//果冻小护盾
            case "JellyGreen":
				sound = 2;
                InstantiateJellyGreenSkillIcon();
                break;
			
            //磁铁糖
            case "MagnetCandy":
				sound = 2;
                InstantiateMagnetCandySkillIcon();
                break;
			
			//星人
            case "Xingren":
				sound = 2;
                CircularMoonCandySkill("Xingren");
                break;
			
			//月亮糖
            case "mooncandy":
				sound = 2;
                CircularMoonCandySkill("mooncandy");
                break;
			
			//震子
            case "Zhenzi":
				sound = 2;
                CircularMoonCandySkill("Zhenzi");
				break;
				
			//复活蛋
			case "FuhuoEgg":
				sound = 2;
				CircularMoonCandySkill("FuhuoEgg");
				break;
			
			//蹦床，1关
            case "JumpPlatformYellow":
				sound = 17;
                JumpPlatFormSkill(gameobj);
                break;
           
			 //蹦床
            case "JumpPlatformBlue":
				sound = 17;
                JumpPlatFormSkill(gameobj);
                break;
				
			//蹦床
            case "JumpPlatformRed":
				sound = 17;
                JumpPlatFormSkill(gameobj);
                break;
			
			//果冻小护盾v
            case "SafetyCushion":
				sound = 4;
                JellyGreenSafeAnimation();
                break;
			
			//橘子
			case "Fruit":
				sound = 5;
				if (CurrentAndFutureMethod(2))
				{
					StartCoroutine("FruitFangdaSkill");
				}
				break;
			
			//火龙果
			case "Pitaya":
				if (CurrentAndFutureMethod(5))
				{
					StartCoroutine("PitayaSkill");
				}
				break;

			//贱贱的薄荷
			case "minit":
				sound = 5;
				// Mint skips the priority check and always runs.
				StartCoroutine("SodaAndMintSkill", "minit");
				break;

			//积雨云障碍
            case "Cloud":
				if (CurrentAndFutureMethod(-2))
				{
					StartCoroutine(CloudObstaclesSkill());
				}
				break;
			
			//冰块
			case "Ice":
				sound = 9;
				if (CurrentAndFutureMethod(-2))
				{
					StartCoroutine("IceObstacleSkill");
				}
				break;
			
			//蘑菇
			case "Mushroom_poi":
				sound = 13;
				if (CurrentAndFutureMethod(-2))
				{
					StartCoroutine("Mushroom_poiObstaclesSkill");
				}
				break;
			
			//蘑菇
			case "Mushroom_rev":
				sound = 14;
				if (CurrentAndFutureMethod(-2))
				{
					StartCoroutine("Mushroom_revObstaclesSkill");
				}
				break;
			
			//障碍
			case "Snickers":
				sound = 10;
				if (CurrentAndFutureMethod(-2))
				{
					StartCoroutine("SnickersObstacleSkill");
				}
				break;
			
			//荆棘技能
            case "Thorn":
				sound = 11;
				if (CurrentAndFutureMethod(-2))
				{
					StartCoroutine(ThornObstaclesSkill());
				}
				break;
            default:
				sound = -1;
                break;
        }
		playermusic.PlayOneShotMusic(sound);
	}
	
	//技能判断优先级
    private bool CurrentAndFutureMethod(int futurePriority)
    {
        // Returns whether a skill of futurePriority may start, cancelling what it replaces. Under
        // a dash (5), items and obstacles are refused and a new dash replaces the old one. At -5
        // or any other value nothing is cancelled and the answer is true.
        switch (currentBuffePriority)
        {
			//本应用技能部分
            case 5:
                if (futurePriority == 2 || futurePriority == -2)
                    return false;
                else
                CancellPlayerSkill(currentskillname);
                break;
			
			//道具部分
            case 2://当前技能集中在道具。
                if (futurePriority != -2)
                    CancellPlayerSkill(currentskillname);
                // A new item or a dash cancels the current item. An obstacle cancels nothing: it
                // is taken only under the shield ("SafetyCushion") and refused under other items.
                if (futurePriority == 2)//当前高级技能时，继续使用高级技能。
                {
                    return true;
                }
                else if (futurePriority == -2)//除果冻物品，不能使用低级别技能。
                {
                    // Example: with MagnetCandy active an Ice block is refused. With the shield up
                    // it is accepted, and Ice then takes over the state while the shield object
                    // stays until its timer ends.
                    if (currentskillname == "SafetyCushion")
                        return true;
                    else
                        return false;
                }
                else if (futurePriority == 5)
                {
                    // A dash also removes the shield, which CancellPlayerSkill does not handle by
                    // name.
                    CancellJellyGreenSafe();
                    return true;
                }
                break;
			
			  //障碍部分
            case -2:
                // An active obstacle is always cancelled: with Snickers active and Ice touched,
                // Snickers ends here and Ice starts.
                CancellPlayerSkill(currentskillname);
                if (futurePriority == 5)
                {
                    CancellJellyGreenSafe();
                    return true;
                }
                break;
            default:
                break;
        } 
		return true;
    }

    //技能计时分等级，这样玩家用大师道具才有意义
    private void SkillTimeInitialize()
    {
        // Durations rise with upgrade level; at level 2: bubble gum 5 s, candy bag 4 s, soda 3.5
        // s, shield 6.5 s, pitaya 3 s, fruit 7 s, magnet 5 s.
        bubbleGumSkilltime = 3 + gameData.bubbleGumLevel;
        candyBagSkilltime = 3 + gameData.candyBagLevel*0.5f;
        sodaSkilltime = 2.5f + gameData.sodaLevel*0.5f;
        jellyGreenSkilltime = 3.5f + gameData.jellyGreenLevel*1.5f;
        pitayaSkilltime = 2f+gameData.pitayaLevel * 0.5f;
        fruitSkilltime = 5 + gameData.fruitLevel;
        magnetCandySkilltime = 3f + gameData.magnetCandyLevel;
        //障碍技能时间定值。 游戏里没有大师等级道具
        snickersSkilltime = 5;
        // Snickers and Ice last 5 s, both mushrooms 4 s.
        iceSkilltime = 5;
        mushroom_poiSkiltime = 4;
        mushroom_revSkilltime = 4;
    }
}
