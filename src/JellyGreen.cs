/*
 * Drives two kinds of objects, chosen once by tag in Start. A SafetyCushion follows the player's x
 * and is kept no more than 4 units below the camera. Any other tag makes a jump platform whose
 * collider is on only while the player is not rising, so the player passes up through it and lands
 * on it from above. JumpPlatformSkillMethod plays the platform animation and applies a blue or red
 * effect by tag: blue squashes over three hits and vanishes, red spawns a random circular candy.
 */
using UnityEngine;

public class JellyGreen : MonoBehaviour 
{
	Transform cameraobject;
	Transform playerobject;
	Vector3 jellyGreenPosition;//绿色果冻的世界坐标
	Collider boxCollider;//盒子碰撞体
	Player player;//角色Player脚本
	tk2dSpriteAnimator animator;	
	tk2dSprite sprite;//组件
	/// <summary>
	/// Components are fetched only in the platform branch of Start, so the cushion path must not
	/// reach methods that use them.
	/// </summary>
	bool isjellyGreen = true;//判断是否是绿色果冻
	int jump_m;
	string platformTag;
	string[] circularCandy;
	ParticleSystem particleBlue;//蓝色跳跳板粒子效果
	// Use this for initialization
	void Start () {
		platformTag = tag;
		cameraobject = GameObject.FindWithTag("MainCamera").transform;
		playerobject = GameObject.FindWithTag("Player").transform;//公用的
		// The cushion starts at z -0.5; jellyGreenMethod fills in its x and y every frame.
		if (platformTag == "SafetyCushion")	//判断绿色果冻是否在你手里
		{
			//绿色果冻的世界坐标
			jellyGreenPosition = new Vector3(0,0,-0.5f);
		}
		else
		{
			isjellyGreen = false;
			player = playerobject.GetComponent<Player>();//角色Player脚本
			animator = GetComponent<tk2dSpriteAnimator>();
			sprite = GetComponent<tk2dSprite>();
			boxCollider = collider;//盒子碰撞体
			circularCandy = new string[] {"CircularCandy_1","CircularCandy_2","CircularCandy_3","CircularCandy_4","CircularCandy_5"};
			if (platformTag == "JumpPlatformBlue")
				particleBlue = GetComponentInChildren<ParticleSystem>();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if (!isjellyGreen)	//判断绿色果冻是否在你手里
		{
			JellyPlatformMethod();//判断绿色果冻位置
		}
		else
		{
			jellyGreenMethod();
		}
	}
	/// <summary>
    /// 控制手里的绿色果冻
    /// </summary>
	void jellyGreenMethod()
	{
		//绿色果冻的世界坐标X轴和角色的世界坐标X轴不同
		if (jellyGreenPosition.x != playerobject.position.x)
		{
			jellyGreenPosition.x = playerobject.position.x;	
		}
		//当绿色果冻的世界坐标Y轴+4小于相机坐标Y轴 
		if (transform.position.y + 4f < cameraobject.position.y)
		{
			// y is only ever raised, so the cushion ratchets up with the camera: camera at 10 and
			// cushion at 5 moves the cushion to 6.
			jellyGreenPosition.y = cameraobject.position.y - 4f;	
		}
		if (transform.position != jellyGreenPosition)
		{
			transform.position = jellyGreenPosition;
		}
	}
	/// <summary>
    /// 判断绿色果冻是否在地上
    /// </summary>
	void JellyPlatformMethod()
	{
		//判断角色的跳跃速度小于等于0 并且 盒子碰撞体不为真
		if (player.jumpSpeed <= 0 && !boxCollider.enabled)
		{
			// The collider is enabled while the player's vertical speed is zero or falling, and
			// disabled while it is rising.
			boxCollider.enabled = true;	//打开
		}//判断角色的跳跃速度大于0 并且 盒子碰撞体为真
		else if (player.jumpSpeed > 0 && boxCollider.enabled)
		{
			boxCollider.enabled = false;	//关闭
		}
	}
	/// <summary>
    /// 判断跳的板子颜色去触发技能
    /// </summary>
	void JumpPlatformSkillMethod()
	{
		PlayAnimation();
		if (platformTag == "JumpPlatformBlue")	//判断是蓝色跳板
		{
			BlueSkill();
		}
		else if (platformTag == "JumpPlatformRed")//判断是红色跳板
		{
			RedSkill();
		}
	}
	void BlueSkill()
	{
		particleBlue.Play();
		// jump_m counts hits. The first hit squashes the sprite to 0.6 height and the second to
		// 0.3. The third flattens it, turns off its collider and disables this script, which stops
		// Update.
		if (jump_m == 0)
		{
			sprite.scale = new Vector3(1,0.6f,1);
			jump_m ++;
		}
		else if (jump_m == 1)
		{
			sprite.scale = new Vector3(1,0.3f,1);
			jump_m ++;
		}
		else if (jump_m == 2)
		{
			sprite.scale = new Vector3(1,0,1);
			boxCollider.enabled = false;
			enabled = false;
		}
	}
	void RedSkill()
	{
		// The integer Range excludes its upper bound, giving an index 0–4 into the five candy
		// names.
		int startpoint = Random.Range(0,5);
		GameObject newCandy = null;
		GameObject particleRed = null;
		if (jump_m == 0)
		{
		    newCandy = Instantiate(Resources.Load("CircularMoonCandy/" + circularCandy[startpoint])) as GameObject;
	        newCandy.transform.parent = transform.parent;
			// On the first hit the candy appears 3 units toward the centre side (x<0 shifts +3,
			// otherwise -3). On a later hit it appears in place and the platform is deactivated.
			if(transform.localPosition.x < 0)
				newCandy.transform.localPosition = new Vector3(transform.localPosition.x + 3,transform.localPosition.y,transform.localPosition.z);
			else
				newCandy.transform.localPosition = new Vector3(transform.localPosition.x - 3,transform.localPosition.y,transform.localPosition.z);
		    jump_m ++;
		}
		else
		{
			newCandy = Instantiate(Resources.Load("CircularMoonCandy/" + circularCandy[startpoint])) as GameObject;
			newCandy.transform.parent = transform.parent;
			newCandy.transform.localPosition = transform.localPosition;
			gameObject.SetActive(false);
		}
		// The red particle spawns at the candy and is parented to it, so it moves with the candy.
		particleRed = Instantiate(Resources.Load("Specialeffects/JumpRedParticle"), newCandy.transform.position, Quaternion.identity) as GameObject;
		particleRed.transform.parent = newCandy.transform;
	}
	void PlayAnimation()
	{
		animator.Play();
	}
}
