/*
 * Fills one spawned space-level section with random content and removes it once it scrolls below
 * the camera. Start loads the resource name tables and measures the visible world width from the
 * main camera. By tag, it then places a candy row, an obstacle, a prop or the FuhuoEgg item at
 * local height 0, and always adds two more candy rows, 3 to 5 units above and below. Every piece
 * is loaded from Resources and parented to this transform, so it moves and is destroyed with the
 * section.
 */
using UnityEngine;
using System.Collections;

public class SpacePlatform : MonoBehaviour {

    string[] circularCandy ;
    string[] moonCandy ;
    string[] jumpPlatform ;
    string[] obstacles ;
    string[] props ;

    /// <summary>
    /// Resource name under Props for the item placed on FuhuoEgg-tagged sections.
    /// </summary>
    string fuhuoDan = "FuhuoEgg";

    /// <summary>
    /// Assigned in the Inspector; Update uses its world height to decide when the whole section is
    /// below the screen.
    /// </summary>
    public Transform myHighestPosition;
    private Transform cameraBottom;

    private GameObject spwanplatformGame;
    private float leftBeside = -4.2f;
    private float rightBeside = 4.2f;
    /// <summary>
    /// Width of one of the sections_X gaps between the seven candy columns (0 to 6); set in Start.
    /// </summary>
    private float candySpacing;
    private int sections_X = 6;

    void Awake()
    {
        spwanplatformGame = GameObject.FindWithTag("SpwanPlatform");
        cameraBottom = GameObject.FindWithTag("CameraBottom").transform;
    }

    // Use this for initialization
    void Start ()
    {
        SetupStringArray();

        // Must run before LayOutSpacePattern, whose candy placement reads leftBeside and
        // candySpacing. SetupStringArray must also come first, since every spawn picks a name from
        // those arrays.
        leftBeside = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
        rightBeside = Camera.main.ScreenToWorldPoint(new Vector3( Screen.width, 0,0)).x;

        // Example: edges at -4 and 4 give (8 - 1.4) / 6 = 1.1, so the seven columns run from 0.7
        // inside the left edge to 0.7 inside the right edge.
        candySpacing = (rightBeside - leftBeside - 1.4f) / sections_X;    // 1.4: left and right candy


           
        LayOutSpacePattern();
	}
    void Update()
    {
        if (myHighestPosition.position.y < cameraBottom.position.y)
        {
            DestroyGameObject();
        }
    }

    void LayOutSpacePattern()
    {
        if (gameObject.tag == "SpaceCandy")
        {
            StartCoroutine(LayOutCandy(0));
        }
        else if (gameObject.tag == "SpaceFence")
        {
            StartCoroutine(LayOutPropsAndObstacle(0, 0));    // 0 : Obstacle
                                                           // 1 : Props

        }
        else if(gameObject.tag == "SpaceProps")
        {
            StartCoroutine(LayOutPropsAndObstacle(1, 0));
        }
        else if(gameObject.tag == "FuhuoEgg")
        {
            StartCoroutine(LayOutFuhuoEgg());
        }
        // Random.Range with ints excludes the upper bound, so the extra rows sit at 3 to 5 and -5
        // to -3. They are added for every tag, including tags that match none of the cases above.
        int CircularMoon_Y_one = Random.Range(3, 6);
        int CircularMoon_Y_two = Random.Range(-5, -2);
        StartCoroutine(LayOutCandy(CircularMoon_Y_one * 1.0f));
        StartCoroutine(LayOutCandy(CircularMoon_Y_two * 1.0f));
    }

    /// <summary>
    /// spacies 0 places a random obstacle and 1 a random prop; position_Y only sets the height of
    /// the candy spawned next to a prop.
    /// </summary>
    IEnumerator LayOutPropsAndObstacle(int spacies,float position_Y)
    {
        switch(spacies)
        {
            case 0:
                InstantiatObstacles();
                break;
            case 1:
                InstantiatProps(position_Y);
                break;
        }
        yield return null;
    }

    IEnumerator LayOutFuhuoEgg()
    {
        InstantiatFuhuoEgg();
        yield break;
    }
    void InstantiatFuhuoEgg()
    {
        // Item and candy x come from an index of -30 to 30 scaled by 0.12, so -3.6 to 3.6 locally.
        // The candy index is drawn at least 20 steps away on the other side: an item at -30 allows
        // -10 to 30, and an item at 5 allows -30 to -15. Both ranges are non-empty for any item
        // index.
        int position_index = Random.Range(-30, 31);
        Vector3 eggpos = new Vector3(position_index * 0.12f, 0, 0);
        int circualrposindex;

        if (position_index <= 0)
            circualrposindex = Random.Range(position_index + 20, 31);
        else
            circualrposindex = Random.Range(-30, position_index - 19);
        Vector3 cannypos = new Vector3(circualrposindex * 0.12f, 0, 0);

        GameObject newEgg = Instantiate(Resources.Load("Props/" + fuhuoDan), Vector3.zero, Quaternion.identity) as GameObject;
        newEgg.transform.parent = this.transform;
        newEgg.transform.localPosition = eggpos;

        GameObject newcandy = Instantiate(Resources.Load(SelectCircularAndMoonCnady()), Vector3.zero, Quaternion.identity) as GameObject;
        newcandy.transform.parent = this.transform;
        newcandy.transform.localPosition = cannypos;
    }

    void InstantiatObstacles()
    {
        // The same spacing rule as InstantiatFuhuoEgg keeps the candy at least 2.4 units from the
        // obstacle; the index range 0 to 5 covers all six obstacle names.
        int obstaclesIndex = Random.Range(0, 6);
        int position_index = Random.Range(-30, 31);
        Vector3 preafabPos = new Vector3(position_index * 0.12f, 0, 0);

        int circualrposindex;
        if (position_index <= 0)
            circualrposindex = Random.Range(position_index + 20, 31);
        else
            circualrposindex = Random.Range(-30, position_index - 19);

        Vector3 cannypos = new Vector3(circualrposindex * 0.12f, 0, 0);

        GameObject obstacle = Instantiate(Resources.Load("Obstacles/" + obstacles[obstaclesIndex]), Vector3.zero, Quaternion.identity) as GameObject;
        obstacle.transform.parent = this.transform;
        obstacle.transform.localPosition = preafabPos;


        GameObject newcandy = Instantiate(Resources.Load(SelectCircularAndMoonCnady()), Vector3.zero, Quaternion.identity) as GameObject;
        newcandy.transform.parent = this.transform;
        newcandy.transform.localPosition = cannypos;

    }

    void InstantiatProps(float position_Y)
    {
        int propsIndex = Random.Range(0, 10);
        int position_index = Random.Range(-30, 31);
        Vector3 preafabPos = new Vector3(position_index * 0.12f, 0, 0);

        int circualrposindex;
        if (position_index <= 0)
            circualrposindex = Random.Range(position_index + 20, 31);
        else
            circualrposindex = Random.Range(-30, position_index - 19);

        Vector3 cannypos = new Vector3(circualrposindex * 0.12f, 0, 0);

        GameObject newProp = Instantiate(Resources.Load("Props/" + props[propsIndex]), Vector3.zero, Quaternion.identity) as GameObject;
        newProp.transform.parent = this.transform;
        newProp.transform.localPosition = preafabPos;


        GameObject newcandy = Instantiate(Resources.Load(SelectCircularAndMoonCnady()), Vector3.zero, Quaternion.identity) as GameObject;
        newcandy.transform.parent = this.transform;
        // Unlike the obstacle and egg cases, the candy next to a prop takes the caller's height,
        // while the prop itself stays at 0.
        newcandy.transform.localPosition = new Vector3(cannypos.x, position_Y, 0);

    }

    void InstantiatJumpPlatfiorm(float position_y)
    {
        int position_index = Random.Range(-30, 31);
        Vector3 preafabPos = new Vector3(position_index * 0.12f, position_y, 0);

        int jumpPlatformType = Random.Range(0, 3);
        GameObject newJumpPlatform = Instantiate(Resources.Load("CircularMoonCandy/" + jumpPlatform[jumpPlatformType]), Vector3.zero, Quaternion.identity) as GameObject;
        newJumpPlatform.transform.parent = this.transform;
        newJumpPlatform.transform.localPosition = preafabPos;
    }


    /// <summary>
    /// Places one row at position_y. One time in four (a roll of 2 out of 0 to 3) it is a jump
    /// platform; otherwise it is candy. The row gets two candies only when the roll from 1 to 99 is
    /// 9, so about 1 row in 99.
    /// </summary>
    IEnumerator LayOutCandy(float position_y)
    {
        //add jumpPlatform
        int jumpPlaform = Random.Range(0, 4);
        if(jumpPlaform == 2)
        {
            InstantiatJumpPlatfiorm(position_y);
        }
        else
        {
            // Records which of the seven columns this row has used, so two candies never share a
            // column; 0 means free.
            int[] candyPostionArray = new int[sections_X + 1];     // 0-6

            int candySum = Random.Range(1, 100);
            if (candySum == 9)
                candySum = 2;
            else
                candySum = 1;

            for (int i = 0; i < candySum; i++)
            {
                string candygamePath = SelectCircularAndMoonCnady();
                InstantiateCandy(candygamePath, candyPostionArray, position_y);
            }
        }
        yield return null;
    }

    string SelectCircularAndMoonCnady()
    {
        // Only a roll of 0 out of 0 to 3 gives a moon candy, so about one candy in four is a moon
        // candy; cases 1 to 3 and default share the same circular pick.
        int CircularMoonNum = Random.Range(0, 4);
        switch (CircularMoonNum)
        {
            case 0:
                {
                    int moonCandyNum = Random.Range(0, 6);
                    return "CircularMoonCandy/" + moonCandy[moonCandyNum];
                }
            case 1:
                {
                    int circCandyNum = Random.Range(0, 5);
                    return "CircularMoonCandy/" + circularCandy[circCandyNum];
                }
            case 2:
                {
                   int circCandyNum = Random.Range(0, 5);
                    return "CircularMoonCandy/" + circularCandy[circCandyNum];
                }
            case 3:
                {
                    int circCandyNum = Random.Range(0, 5);
                    return "CircularMoonCandy/" + circularCandy[circCandyNum];
                }
            default:
                {
                    int circCandyNum = Random.Range(0, 5);
                    return "CircularMoonCandy/" + circularCandy[circCandyNum];
                }
        }
    }

    /// <summary>
    /// Tries up to four random columns to find a free one. A free column is marked with x + 1 so
    /// that column 0 also becomes non-zero. If all four tries hit used columns, the candy is
    /// skipped and nothing is loaded.
    /// </summary>
    void InstantiateCandy(string gamePath, int[] intArrary, float position_y)
    {
        // the same position just only one candy
        int x = 0;
        for (int i = 0; i < 4; i++)
        {
            x = Random.Range(0, sections_X + 1);
            if (intArrary[x] == 0)
            {
                intArrary[x] = x + 1;
                break;
            }
            else if (i == 3)
                return;
        }
        GameObject newCandy = Instantiate(Resources.Load(gamePath), Vector3.zero, Quaternion.identity) as GameObject;
        newCandy.transform.parent = this.transform;
        newCandy.transform.localPosition = new Vector3(leftBeside + 0.7f + candySpacing * x, position_y, 0); //0.7 : half candy width
    }

    /// <summary>
    /// The random index ranges in the spawn methods assume these exact lengths: 5, 6, 3, 6 and 10.
    /// </summary>
    void SetupStringArray()
    {
        circularCandy = new string[]{ "CircularCandy_1", "CircularCandy_2", "CircularCandy_3", "CircularCandy_4",
                                        "CircularCandy_5"};

        moonCandy = new string[]{ "MoonCandy_1", "MoonCandy_2", "MoonCandy_3", "MoonCandy_4",
                                        "MoonCandy_5", "zhenzi"};

        jumpPlatform = new string[] { "JumpPlatformYellow", "JumpPlatformRed", "JumpPlatformBlue" };

        obstacles = new string[] { "Ice", "Mushroom_poi", "Mushroom_rev", "Snickers", "Thorn", "zhangai_cloud" };

        props = new string[] { "BubbleGum", "Candybag", "cherry", "JellyGreen", "Kiwi", "Lemon", "MagnetCandy", "Pitaya", "Soda", "Strawberry" };
    }

    void DestroyGameObject()
    {
        // The spawner is told before Destroy so it can shrink its count. Destroy takes effect
        // after this frame, and UnloadUnusedAssets releases loaded resources that are no longer
        // referenced.
        spwanplatformGame.SendMessage("ReducePlaformArrayMember");
        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
    }
}
