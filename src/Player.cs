/*
 * Moves the player and camera and decides death. Update reads steering (accelerometer on
 * Android/iPhone, A/D keys elsewhere), adds gravity to vertical velocity, moves the player and
 * wraps it across screen edges. LateUpdate then eases the camera toward the player and checks
 * death. Other scripts drive vertical motion through JumpSpeed and GravitySize. jumpSpeed mirrors
 * moveDirection.y each frame and is read by platforms. Every trigger contact goes to
 * ControllerSkills, and objects without a platform tag are then hidden.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {
	[HideInInspector]
	public float jumpSpeed;//跳的速度
	private float gravity;//重力大小
	[HideInInspector]
	public bool isdead = false;//判断是否死亡
	[HideInInspector]
	public bool isPause;//暂停是否暂停
	public Transform cameraTransform;//拿到相机身上的transform组件
	public Transform cameraBottom;//相机底部的transform组件
	[HideInInspector]
	public Vector3 cameraVector3;//相机的向量
	Vector3 playerPosition;//获取角色的3维坐标
	Vector3 playerScreenPosition;//角色不超出屏幕时坐标轴
	[HideInInspector]
	public Vector3 moveDirection = Vector3.zero;//角色移动的向量
	float horizontalSpeed = 25.0f;//水平移动速度
	/// <summary>
	/// Counts consecutive screen wraps made with strong tilt.
	/// </summary>
	private int cheatingSum = 0;//提示是否作弊的 数值是判断多少次之后
	bool isPunish = false;//是否惩罚
	public ControllerSkills controller;//技能接受控制器
	public tk2dSprite bodySprite;//身体精灵组件
	public tk2dSprite headSprite;//头精灵组件
	public tk2dSprite wagSprite;//尾巴精灵组件
	public tk2dSprite handSprite;//手精灵组件
	public tk2dSpriteAnimator bodyAnmaitor;//身体动画组件
	public tk2dSpriteAnimator headAnmaitor;//头动画组件
	public tk2dSpriteAnimator handAnmaitor;//拿的东西的动画组件,相当于手的动画
	public tk2dSpriteAnimator wagAnmaitor;//尾巴动画组件
	/// <summary>
	/// Records that the falling animations are playing, so each animation set starts once per
	/// change of direction rather than every frame.
	/// </summary>
	bool isplaying = false;//判断角色是否向下移动
	float deadPosition_y;//死亡临界点
	[HideInInspector]
	public float reverseVelocity = 1;//反向速度
	Transform myTransform;
	float cameraSpeed = 10.0f;//摄像机朝角色移动的速度
	/// <summary>
	/// Starts true, so the camera holds still until the player is more than 1 unit above it.
	/// </summary>
	bool cameraPause = true;//判断摄像机是否暂停移动
	void Start ()
	{
		myTransform = transform;//得到角色的transform
		cameraVector3 = cameraTransform.position;//得到摄像机的xyz坐标
		jumpSpeed = 0;//角色跳跃速度为0
		gravity = 0;//重力为0
		moveDirection = Vector3.zero;//角色移动的向量为0
	}
	void Update ()
	{
		if (isPause)//判断是否暂停
			return;
		PreventBeyondScreen();
		MoveUpdate();
		// A vertical speed of exactly 0 triggers neither branch.
		if (jumpSpeed < 0 && !isplaying)//判断角色是否向下运动
			DropAndUpAnimation(true);
		else
			if (jumpSpeed > 0 && isplaying)//判断角色是否向上运动
				DropAndUpAnimation(false);			
	}

	void LateUpdate ()
	{
		if (isPause)//判断是否暂停
			return;
		//死亡判定与移动摄像机位置
		CameraMove();
		PlayerDead();
	}
	/// <summary>
    /// 角色碰撞触发
    /// </summary>
    /// <param name="other"></param>
	void OnTriggerEnter(Collider other)
	{
		ColliderWithTag(other);
		// Platforms also reach the skill controller and eat animation, but only non-platform
		// objects are deactivated.
		if (!other.CompareTag("SafetyCushion") &&
			!other.CompareTag("JumpPlatformYellow") && 
			!other.CompareTag("JumpPlatformBlue") && 
			!other.CompareTag("JumpPlatformRed"))
			other.gameObject.SetActive(false);
	}
	/// <summary>
    /// 摄像机跟踪角色位置
    /// </summary>
	void CameraMove()
	{
		if (cameraPause)
			return;
		//如果角色的位置和摄像机对应的坐标轴不在同一个位置
		if ((myTransform.position.y - cameraTransform.position.y) < -0.01f || (myTransform.position.y - cameraTransform.position.y) > 0.01f)
		{
			// Only y is eased; x and z come from the camera position captured in Start. At 60 fps
			// the factor is about 10/60, so the camera closes roughly a sixth of the gap each
			// frame. Gaps within 0.01 are ignored.
			cameraVector3.y = Mathf.Lerp(cameraTransform.position.y, myTransform.position.y, cameraSpeed * Time.smoothDeltaTime);
			cameraTransform.position = cameraVector3;
		}
	}
	/// <summary>
    /// 角色移动等方法
    /// </summary>
	void MoveUpdate()//移动
	{
		//如果是移动设备
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			//判断角色如果没有死亡
			if (!isdead)
			{
				//使用重力感应得到角色在x世界坐标轴的速度
			    moveDirection.x = (Input.acceleration.x * horizontalSpeed) * reverseVelocity;
			}
		}
		else//如果是电脑操作
		{
            //按A,D移动
			if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))
			{
				// Speed follows the axis while A or D is held and drops to 0 as soon as both are
				// released.
				moveDirection.x = Input.GetAxis("Horizontal") * horizontalSpeed * reverseVelocity;
			}
			else
			{
				moveDirection.x = 0.0f;
			}
		}
        //角色在y坐标轴上运动
		moveDirection.y -= gravity * Time.smoothDeltaTime;
		jumpSpeed = moveDirection.y;//角色在y坐标上的速度
		myTransform.Translate (moveDirection * Time.smoothDeltaTime);
	}
	/// <summary>
    /// 防止角色运动超出屏幕
    /// </summary>
	void PreventBeyondScreen()
	{
		playerPosition = myTransform.position;//角色世界坐标系的位置
		//角色的屏幕位置
		playerScreenPosition = Camera.main.WorldToScreenPoint(playerPosition);
		//当角色的屏幕位置超出屏幕的时候让他反向进入屏幕
		if (playerScreenPosition.x < -20)
		{
			// Placing the player exactly at width+20 does not meet the strict > test, so it is not
			// sent straight back.
			playerScreenPosition.x = Screen.width + 20;
			myTransform.position = new Vector3(Camera.main.ScreenToWorldPoint(playerScreenPosition).x,playerPosition.y,playerPosition.z);
			UpdateCheckCheating();
		}
		else if (playerScreenPosition.x > Screen.width + 20)
		{
			playerScreenPosition.x = -20;
			myTransform.position = new Vector3(Camera.main.ScreenToWorldPoint(playerScreenPosition).x,playerPosition.y,playerPosition.z);
			UpdateCheckCheating();
		}
	}
	/// <summary>
    /// 判断角色是否使用作弊的方法
    /// </summary>
	void UpdateCheckCheating()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (!isdead)
			{
				// On mobile, a wrap with tilt above 0.7 counts toward the total and a gentler wrap
				// resets it. On the 11th in a row, the object tagged SpwanPlatform is sent
				// StopInstantiatePlatform, only once per player.
				if (Mathf.Abs(Input.acceleration.x) > 0.7f)
				{
					cheatingSum++;
					if (cheatingSum > 10)
					{
						if (!isPunish)
						{
						    GameObject spawnpf = GameObject.FindWithTag("SpwanPlatform");
						    spawnpf.SendMessage("StopInstantiatePlatform", true);
						    isPunish = true;	
						}
										
					}
				}
				else
				{
					if (cheatingSum != 0)
						cheatingSum = 0;
				}
			}
		}
	}
	/// <summary>
    /// 设置角色的重力大小
    /// </summary>
    /// <param name="size"></param>
	public void GravitySize(float size)
	{
		gravity = size;
	}
	/// <summary>
    /// 设置角色跳动的速度
    /// </summary>
    /// <param name="jumpVelocity"></param>
	public void JumpSpeed(float jumpVelocity)
	{
		if (isdead)
		    return;
		jumpSpeed = jumpVelocity;//角色跳起来的速度
		moveDirection.y = jumpSpeed;//角色在y坐标轴上移动的速度
	}
	/// <summary>
    /// 碰撞其他物体的判断
    /// </summary>
    /// <param name="other">其到碰撞的物体</param>
	void ColliderWithTag(Collider other)
	{
		controller.ScenceCallSkillFunciton(other.gameObject);//调用技能功能
		EatAnimation();//调用吃的动画
	}
	/// <summary>
    /// 角色死亡判断
    /// </summary>
	void PlayerDead()
	{
		//判断摄像机的位置是否小于死亡临界点，摄像机是否暂停
		if (cameraTransform.position.y < deadPosition_y && !cameraPause)
			cameraPause = true;
		//角色的位置是否小于摄像机的底部
		if (myTransform.position.y < cameraBottom.position.y && !isPause)
		{
			myTransform.FindChild("AudioSource").SendMessage("PlayOneShotMusic",12);//播放死亡声音
			isPause = true;//暂停
			isdead = true;//死亡
		}
		if (cameraPause)//判断是否暂停
		{
		     if (myTransform.position.y > cameraTransform.position.y + 1)
			 {
				 cameraPause = false;
			 }
		}
	}
	//得到死亡临界点
	void LowestPosition(float lowposition)
	{
		deadPosition_y = lowposition;
	}
	//角色改变颜色
	void PlayerChangColor(Color color0)
	{
		headSprite.color = color0;
		bodySprite.color = color0;
		wagSprite.color = color0;
		handSprite.color = color0;
	}
	//吃的动画
	void EatAnimation()
	{
		// With the head animator disabled, a fixed sprite id is shown instead of the eat clip.
		if (headAnmaitor.enabled)
		{
			StartCoroutine(EatHeadAnimation());
		}
		else
		{
			headSprite.spriteId = 20;
		}
		handAnmaitor.Play("HandEatAnimation");
		wagAnmaitor.Play("WagAnimation");
		bodySprite.spriteId = 12;
	}
	IEnumerator EatHeadAnimation()
	{
		headAnmaitor.Play("HeadEatAnimation");
		yield break;
	}
	/// <summary>
    /// 角色移动动画
    /// </summary>
    /// <param name="isdown">判断角色是否向下移动</param>
	void DropAndUpAnimation(bool isdown)
	{
		if (isdown)
		{
			isplaying = true;
			// While falling, a head animation event switches the head to EyeAnimation. This
			// handler stays assigned after the player starts rising again.
			headAnmaitor.AnimationEventTriggered = EyeAnimation;
			headAnmaitor.Play("HeadDownAnimation");
			handAnmaitor.Play("HandDownAnimation");
			bodyAnmaitor.Play("BodyDownAnimation");
		}
        else
		{
            isplaying = false;	
			headAnmaitor.Play("HeadUpAnimation");
			handAnmaitor.Play("HandEatAnimation");
			bodyAnmaitor.Play("BodyUpAnimation");
		}
		wagAnmaitor.Play("WagAnimation");
	}
	void EyeAnimation(tk2dSpriteAnimator ama, tk2dSpriteAnimationClip anmclip, int m)
	{
		headAnmaitor.Play("EyeAnimation");
	}
}
