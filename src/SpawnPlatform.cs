/*
 * Builds an endless vertical run of level chunks: it loads prefabs from Resources by path, places
 * each new chunk so its lowest marker sits at cameraTop, and keeps them in platformArrayList in
 * spawn order. Start lays out four starting chunks and rolls five egg heights scaled by
 * gameScene.gameData.eggLevel. Each Update, unless stopped, spawns one more chunk once the newest
 * chunk's highest marker plus platformSections_Y is below cameraTop. An egg chunk replaces a
 * normal one when gameScene.highlyNum is near the next unplaced egg height; otherwise the height
 * band sets how likely candy, props or fence chunks are.
 */
using UnityEngine;
using System.Collections;

public class SpawnPlatform : MonoBehaviour {

    /// <summary>
    /// Set to 3 in Awake, so it is ready before Start's initial layout uses it; it is also the
    /// margin in Update's spawn test.
    /// </summary>
    [HideInInspector] public float platformSections_Y;          // 平台之间的间隔的大小 

    /// <summary>
    /// Read by fixed index (see SetupStringArray): 0 is the default chunk, 1 the egg chunk, 2 and 3
    /// the fallbacks of the fence and props pickers.
    /// </summary>
    private string[] spacePlatform;

    private GameObject lastspawnplatform;       // 上一个实例化的场景对象
    /// <summary>
    /// Replaced on every spawn; Update's spawn test reads only this marker.
    /// </summary>
    private Transform lastPlatformHight;        // 最后实例化出来的场景中的直升梯最高的位置
    private Transform lastPlatformLow;          // 最后实例化出来的场景中的直升梯最低的位置
    private float lastPlatformradius;           // 最后实例化出来的场景中的直升梯最高和最后的距离（半径）
    private Vector3 lowestPositiom;             // 平台数组中最底部的平台直升梯的位置


    //   平台数组      
    /// <summary>
    /// 平台数组， 通过 arraylist 储存，添加和移除
    /// </summary>
    public ArrayList platformArrayList;


    private string platform_candy;
    private string[] platform_fence;
    private string[] platform_props;
    public Transform cameraBottom;
    /// <summary>
    /// Spawn anchor: new chunks are created at its position and their lowest marker is aligned to
    /// its y; ObstaclesAlarm also reads it.
    /// </summary>
    public Transform cameraTop;
    public GameScene gameScene;
    public GameObject player;

    private bool stopSpawnPlatform;     // 停止生成平台

    /// <summary>
    /// Five egg heights, each with a flag set once its egg chunk has spawned;
    /// FuHuoEggInstantiatePlatform handles them strictly in order 1 to 5.
    /// </summary>
    private int high1;                  // 第1个随机生成的高度
    private bool high1InstantEgg = false;                // 判断1 里的蛋有没有被生成
    private int high2;
    private bool high2InstantEgg = false;
    private int high3;
    private bool high3InstantEgg = false;
    private int high4;
    private bool high4InstantEgg = false;
    private int high5;
    private bool high5InstantEgg = false;

    void Awake()
    {
        platformSections_Y = 3;                         // 平台平行间距
    }	

	void Start () 
    {
        // Must run before SpawnPlatformSetup, which indexes spacePlatform.
        SetupStringArray();

        platformArrayList = new ArrayList();
        SpawnPlatformSetup();

        //  复活可以生成复活蛋 
        // 根据难度生成 怪物复活驿站

        float eggLevel = (1 - (gameScene.gameData.eggLevel * 0.04f));
        // Example: eggLevel 5 gives factor 1 - 0.2 = 0.8, so high1 falls in 640..959 (integer
        // Random.Range excludes its max); a higher eggLevel moves every egg lower.
        high1 = Random.Range((int)(800 * eggLevel), (int)(1200 * eggLevel));
        high2 = Random.Range((int)(2000 * eggLevel), (int)(2800 * eggLevel));
        high3 = Random.Range((int)(3500 * eggLevel), (int)(4000 * eggLevel));
        high4 = Random.Range((int)(4500 * eggLevel), (int)(5000 * eggLevel));
        high5 = Random.Range((int)(5500 * eggLevel), (int)(6000 * eggLevel));

	}
	
	void Update () 
    {
        // 当前生成的平台顶部 的位置 < 摄像相机顶部位置 小于 高出3个像素
        if (stopSpawnPlatform == true)
        {
            return;
        }

        // At most one chunk is spawned per frame, since this test runs once per Update.
        if ((lastPlatformHight.position.y + platformSections_Y) < cameraTop.position.y && stopSpawnPlatform == false)
        {
            //  复活可以生成复活蛋 
            // 根据难度生成 怪物复活驿站
            if (FuHuoEggInstantiatePlatform() == false)
            {
                // An egg chunk was just spawned, so the normal chunk is skipped this frame.
                return;
            }

            SelectAndInstantiatePlatform();
        }
        
	}



    /// <summary>
    /// Passing true makes Update return at once, so spawning halts until false is passed.
    /// </summary>
    void StopInstantiatePlatform(bool istrue)
    {
        stopSpawnPlatform = istrue;
    }

    /// <summary>
    /// Returns false only when it has just spawned an egg chunk. Only the first unplaced egg is
    /// checked, so egg 2 is not considered until egg 1 is placed, and so on; once egg 5 is placed
    /// it returns true at once.
    /// </summary>
    bool FuHuoEggInstantiatePlatform()
    {
        if (high5InstantEgg == true)
        {
            return true;
        }
        if (high1InstantEgg == false)
        {
            // Window of ±30 around the target, inclusive: for high1 = 700, highlyNum 670 to 730
            // matches.
            if (gameScene.highlyNum >= (high1 - 30) && gameScene.highlyNum <= (high1 + 30))
            {
                // Spawned at cameraTop like any other chunk, so the egg chunk also becomes the
                // newest chunk for Update's test.
                InstantiatePlatform("SpacePlatform/" + spacePlatform[1]);

                high1InstantEgg = true;
                return false;
            }
        }
        else if(high2InstantEgg == false)
        {
            if (gameScene.highlyNum >= (high2 - 30) && gameScene.highlyNum <= (high2 + 30))
            {
                InstantiatePlatform("SpacePlatform/" + spacePlatform[1]);

                high2InstantEgg = true;
                return false;
            }
        }
        else if (high3InstantEgg == false)
        {
            if (gameScene.highlyNum >= (high3 - 30) && gameScene.highlyNum <= (high3 + 30))
            {
                InstantiatePlatform("SpacePlatform/" + spacePlatform[1]);

                high3InstantEgg = true;
                return false;
            }
        }
        else if (high4InstantEgg == false)
        {
            if (gameScene.highlyNum >= (high4 - 30) && gameScene.highlyNum <= (high4 + 30))
            {
                InstantiatePlatform("SpacePlatform/" + spacePlatform[1]);

                high4InstantEgg = true;
                return false;
            }
        }
        else if (high5InstantEgg == false)
        {
            if (gameScene.highlyNum >= (high5 - 30) && gameScene.highlyNum <= (high5 + 30))
            {
                InstantiatePlatform("SpacePlatform/" + spacePlatform[1]);

                high5InstantEgg = true;
                return false;
            }
        }

        return true;
    }


    /// <summary>
    /// 选择和实例化 平台
    /// </summary>
    void SelectAndInstantiatePlatform()
    {
        // Height bands: up to 250 uses SpawnPlatform0, then the bounds are 1500, 2500, 3500 and
        // 4500, and anything above 4500 uses SpawnPlatform5.
        if (gameScene.highlyNum <= 2.5 * 100)
        {
           SpawnPlatform0();
        }
        else if (gameScene.highlyNum <= 15 * 100)
        {
            SpawnPlatform1();
        }
        else if (gameScene.highlyNum <= 25 * 100)
        {
            SpawnPlatform2();
        }
        else if (gameScene.highlyNum <= 35 * 100)
        {
            SpawnPlatform3();
        }
        else if (gameScene.highlyNum <= 45 * 100)
        {
            SpawnPlatform4();
        }
        else
        {
            SpawnPlatform5();
        }
    }

    //  难度生成不同障碍物
    string SpacePlatformAndPlatformCandy(int maxI)
    {
        // Candy chunk with chance 1/maxI (rad2 == 1), named Platform_0 to Platform_32; otherwise
        // the default chunk. maxI must be at least 2 for candy to be possible.
        int rad2 = Random.Range(0, maxI);
        if (rad2 == 1)
        {
            int a = Random.Range(0, 33);
            return "platform_candy/" + platform_candy + a;
        }
        else
            return "SpacePlatform/" + spacePlatform[0];
    }

    string SpacePlatformAndPlatformProps(int maxI)
    {
        // Chance 1/maxI to leave the default chunk, then an even split between a random props
        // prefab and spacePlatform[3]; the range 0..30 covers the 31 names in platform_props.
        int rad2 = Random.Range(0, maxI);
        if (rad2 == 1)
        {
            int rad3 = Random.Range(0, 2);
            if (rad3 == 1)
            {
                int a = Random.Range(0, 31);
                return "platform_props/" + platform_props[a];
            }
            else
                return "SpacePlatform/" + spacePlatform[3];
        }
        else
            return "SpacePlatform/" + spacePlatform[0];
    }

    string SpacePlatformAndPlatformFence(int maxI)
    {
        // Unlike the other pickers this tests rad2 == 0, so maxI 1 always takes the fence branch;
        // that branch splits evenly between one of the 24 fence prefabs and spacePlatform[2].
        int rad2 = Random.Range(0, maxI);
        if (rad2 == 0)
        {
            int rad3 = Random.Range(0, 2);
            if (rad3 == 1)
            {
                int a = Random.Range(0, 24);
                return "platform_fence/" + platform_fence[a];
            } 
            else
            return "SpacePlatform/" + spacePlatform[2];
        }
        else
            return "SpacePlatform/" + spacePlatform[0];
    }


    /// <summary>
    /// Across SpawnPlatform0 to SpawnPlatform5, candy and props odds shrink (maxI 5 up to 14) while
    /// fence odds grow (maxI 6 down to 1).
    /// </summary>
    void SpawnPlatform0()
    {
        string pathname;
        // Each of the three pickers is chosen with equal odds, and the maxI values set this band's
        // mix.
        int rad = Random.Range(0, 3);
        switch (rad)
        {
            case 0:
                pathname = SpacePlatformAndPlatformCandy(5);
                break;
            case 1:
                pathname = SpacePlatformAndPlatformProps(5);
                break;
            case 2:
                pathname = SpacePlatformAndPlatformFence(6);
                break;
            default:
                pathname = SpacePlatformAndPlatformCandy(6);
                break;
        }
        InstantiatePlatform(pathname);
    }

    void SpawnPlatform1()
    {
        string pathname;
        int rad = Random.Range(0, 3);
        switch (rad)
        {
            case 0:
                pathname = SpacePlatformAndPlatformCandy(6);
                break;
            case 1:
                pathname = SpacePlatformAndPlatformProps(6);
                break;
            case 2:
                pathname = SpacePlatformAndPlatformFence(5);
                break;
            default:
                pathname = SpacePlatformAndPlatformCandy(6);
                break;
        }
        InstantiatePlatform(pathname);
    }

    void SpawnPlatform2()
    {
        string pathname;
        // Example for this band: a candy chunk has chance 1/3 × 1/10 = 1/30, and a fence prefab
        // 1/3 × 1/4 × 1/2 = 1/24.
        int rad = Random.Range(0, 3);
        switch (rad)
        {
            case 0:
                pathname = SpacePlatformAndPlatformCandy(10);
                break;
            case 1:
                pathname = SpacePlatformAndPlatformProps(10);
                break;
            case 2:
                pathname = SpacePlatformAndPlatformFence(4);
                break;
            default:
                pathname = SpacePlatformAndPlatformCandy(10);
                break;
        }
        InstantiatePlatform(pathname);
    }

    void SpawnPlatform3()
    {
        string pathname;
        int rad = Random.Range(0, 3);
        switch (rad)
        {
            case 0:
                pathname = SpacePlatformAndPlatformCandy(12);
                break;
            case 1:
                pathname = SpacePlatformAndPlatformProps(12);
                break;
            case 2:
                pathname = SpacePlatformAndPlatformFence(3);
                break;
            default:
                pathname = SpacePlatformAndPlatformCandy(12);
                break;
        }
        InstantiatePlatform(pathname);
    }

    void SpawnPlatform4()
    {
        string pathname;
        int rad = Random.Range(0, 3);
        switch (rad)
        {
            case 0:
                pathname = SpacePlatformAndPlatformCandy(14);
                break;
            case 1:
                pathname = SpacePlatformAndPlatformProps(14);
                break;
            case 2:
                pathname = SpacePlatformAndPlatformFence(2);
                break;
            default:
                pathname = SpacePlatformAndPlatformCandy(14);
                break;
        }
        InstantiatePlatform(pathname);
    }

    void SpawnPlatform5()
    {
        string pathname;
        int rad = Random.Range(0, 3);
        switch (rad)
        {
            case 0:
                pathname = SpacePlatformAndPlatformCandy(14);
                break;
            case 1:
                pathname = SpacePlatformAndPlatformProps(14);
                break;
            case 2:
                // With maxI 1 the fence pick never yields the default chunk: 1/6 a fence prefab
                // and 1/6 spacePlatform[2].
                pathname = SpacePlatformAndPlatformFence(1);
                break;
            default:
                pathname = SpacePlatformAndPlatformCandy(14);
                break;
        }
        InstantiatePlatform(pathname);
    }

    void InstantiatePlatform(string pathname)
    {
        // Created at cameraTop first so its markers can be measured, then moved.
        lastspawnplatform = Instantiate(Resources.Load(pathname), cameraTop.position, Quaternion.identity) as GameObject;

        lastPlatformHight = lastspawnplatform.transform.FindChild("TheHighestPosition");
        lastPlatformLow = lastspawnplatform.transform.FindChild("TheLowestPosition");        // 获取最后实例化的新平台的平台位置
        // Distance from the root down to the lowest marker; for example, root at 0 and lowest
        // marker at -6 gives 6.
        lastPlatformradius = lastspawnplatform.transform.position.y - lastPlatformLow.position.y;               // 获取场景游戏物体的顶部和底部的距离即半径
        // Raising the root by that distance puts the lowest marker exactly at cameraTop's y; x and
        // z are reset to 0.
        lastspawnplatform.transform.position = new Vector3(0, (cameraTop.position.y + lastPlatformradius), 0);      // 将当前实例化出来的平台位置设置到 当前位置迭加半径的位置上
        // Appended last, keeping index 0 the oldest chunk.
        platformArrayList.Add(lastspawnplatform);
    }


    void SpawnPlatformSetup()
    {
        // Four default chunks at y = 8 + 13·i (platformSections_Y 3 plus 10), giving 8, 21, 34 and
        // 47, laid out before any camera-driven spawning.
        for (int i = 0; i < 4; i++)
        {
            lastspawnplatform = Instantiate(Resources.Load("SpacePlatform/" + spacePlatform[0]), cameraTop.position, Quaternion.identity) as GameObject;

            // Only the top marker is tracked here; after the loop it belongs to the chunk at 47,
            // the first one Update compares.
            lastPlatformHight = lastspawnplatform.transform.FindChild("TheHighestPosition");

            lastspawnplatform.transform.position = new Vector3(0, (8 + (platformSections_Y + 10) * i), 0);      // 将当前实例化出来的平台位置设置到 当前位置迭加半径的位置上
            platformArrayList.Add(lastspawnplatform);
        }
    }

    // 当摄影机的最底部  的位置大于平台数组的第1个平台的 直升梯最低的位置是 就移除第1个平台
    // 并且 得到平台数组的第一个平台直升梯的 最低的位置 发送给 主角
    /// <summary>
    /// 减少平台数组成员，并且发送给 player 得到 平台里的第1个直升梯最底部的位置
    /// </summary>
    void ReducePlaformArrayMember()
    {
        // Needs at least two entries, because index 0 is read again right after removal. The
        // removed chunk is only dropped from the list, not destroyed here.
        platformArrayList.RemoveAt(0);
        lowestPositiom = ((GameObject)platformArrayList[0]).transform.FindChild("TheLowestPosition").position;
        // Sends the y of the new front chunk's lowest marker to the player's LowestPosition
        // handler.
        player.SendMessage("LowestPosition", lowestPositiom.y);
    }

    void SetupStringArray()
    {
        // Order matters, because callers index this array by position.
        spacePlatform = new string[]{
            "SpacePlatformCandy",
            "SpacePlatformEgg",
            "SpacePlatformFence",
            "SpacePlatformProps",
        };

        // Candy chunks are named by this prefix plus a number from 0 to 32, picked in
        // SpacePlatformAndPlatformCandy.
        platform_candy = "Platform_";

        // 24 names, matching Random.Range(0, 24) in SpacePlatformAndPlatformFence; change the
        // entries only together with that range.
        platform_fence = new string[]{
            "Cloud_2",
            "Cloud_3",
            "Cloud_4",
            "Ice_1",
            "Ice_2",
            "Ice_3",
            "Ice_4",
            "Mushroom_poi_1",
            "Mushroom_poi_2",
            "Mushroom_poi_3",
            "Mushroom_rev_1",
            "Mushroom_rev_2",
            "Mushroom_rev_3",
            "Mushroom_rev_4",
            "Snicker_1",
            "Snicker_2",
            "Snicker_3",
            "Snicker_4",
            "Snicker_5",
            "Thorn_1",
            "Thorn_2",
            "Thorn_3",
            "Thorn_4",
            "Thorn_5",
        };

        // 31 names, matching Random.Range(0, 31) in SpacePlatformAndPlatformProps; change the
        // entries only together with that range.
        platform_props = new string[]{
            "BubbleGum_1",
            "BubbleGum_2",
            "BubbleGum_3",
            "BubbleGum_4",
            "Candybag_1",
            "Candybag_2",
            "Candybag_3",
            "Candybag_4",
            "Cole_1",
            "Cole_2",
            "Cole_3",
            "Cole_4",
            "Fruit_1",
            "Fruit_2",
            "Fruit_3",
            "Fruit_4",
            "Fruit_5",
            "Fruit_6",
            "Fruit_7",
            "Fruit_8",
            "Huolong_1",
            "Huolong_2",
            "Huolong_3",
            "Huolong_4",
            "Jellygreen_1",
            "Jellygreen_2",
            "Jellygreen_3",
            "Jellygreen_4",
            "Magnet_1",
            "Magnet_2",
            "Magnet_3",
        };
    }
}
