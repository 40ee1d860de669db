/*
 * Scrolls two stacked background tiles opposite to the player's vertical movement and recycles
 * them so the scene looks endless. Each tile is a parent transform (backGround0, backGround1)
 * whose mesh renderer shows one of the backgroundtextures. When a tile has scrolled far enough,
 * ReplaceBackgroudTexture gives it the next or previous texture in the cycle, resizes it and moves
 * it past the other tile. The cycle position circulesum is shared with GameData: it is read at
 * Awake and written back after each swap.
 */
using UnityEngine;

public class BackGround : MonoBehaviour
{
    private Player player;
    private float moveDericiton;

    public Texture2D[] backgroundtextures;
    public Transform backGround0;
    public Transform backGround1;

    public GameData gamedata;
    /// <summary>
    /// Position in the texture cycle; upward swaps keep it at 0 to 3 after the increment, and
    /// downward swaps keep it at 0 to 4.
    /// </summary>
    private int circulesum;
    public MeshRenderer mesh0, mesh1;
    private Vector3 distancemove;
    private string[] cloundElement;
    private string[] meteorElement;
    private Transform element;
    /// <summary>
    /// Z scale of each tile as set by BackGroundLocaleScale; it serves as the tile length for swap
    /// thresholds and spacing.
    /// </summary>
    private float mesh0ScalZ;
    private float mesh1ScalZ;

    private void Awake()
    {
        // InitBackground runs in Awake, so gamedata and both meshes must already be assigned in
        // the inspector.
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        InitBackground();
    }
	
    private void Start()
    {
	
    }

    private void Update()
    {
        if (player.isdead||player.isPause==true)
            return;
        BackGroundMove();
        print(circulesum);
    }

    /// <summary>
    /// Moves every child of each tile by the given vector except the mesh child and
    /// "Stars_popcorn"; a tile with fewer than two children is skipped.
    /// </summary>
    private void BackGroundElementsMove(Vector3 moveDericiton)
    {
        if (backGround0.childCount >= 2)
        {
            for (int i = 0; i < backGround0.childCount; i++)
            {
                element = backGround0.GetChild(i);
                if (element.name != "mesh" && element.name != "Stars_popcorn")
                {
                    element.Translate(moveDericiton);
                }
            }
                
        }
        if (backGround1.childCount >= 2)
        {
            for (int i = 0; i < backGround1.childCount; i++)
            {
                element = backGround1.GetChild(i);
                if (element.name != "mesh1" && element.name != "Stars_popcorn")
                {
                    element.Translate(moveDericiton);
                }
            }
        }
    }

    private void BackGroundMove()
    {

        // Negated so the background moves against the player; smoothDeltaTime keeps the speed
        // independent of frame rate.
        moveDericiton = -player.moveDirection.y * Time.smoothDeltaTime;
		
        backGround0.Translate(Vector3.up * moveDericiton * 0.01f);	
        backGround1.Translate(Vector3.up * moveDericiton * 0.01f);
		
        // Rising: once the upper tile drops below its start height (length 60 gives 60*0.5-7 =
        // 23), the lower tile is recycled above it.
        if (player.jumpSpeed > 0)
        {
            if (backGround0.localPosition.y < backGround1.localPosition.y)
            {
                if (backGround1.localPosition.y < mesh1ScalZ*0.5f - 7)
                {
                    ReplaceBackgroudTexture (this.mesh0);
                }
            }
            else
			{
                if (backGround0.localPosition.y < mesh0ScalZ*0.5f - 7)
                {
                    ReplaceBackgroudTexture(this.mesh1); 
                }
            }
        }
        else if (player.jumpSpeed < 0)
        {
            // Falling: once the lower tile rises above that height, the upper tile is recycled
            // below it.
            if (backGround0.localPosition.y < backGround1.localPosition.y)
            {
                
                if (backGround0.localPosition.y > mesh1ScalZ*0.5f - 7)
                {
                    ReplaceBackgroudTexture (this.mesh1);
                }				
            }
            else {
                if (backGround1.localPosition.y > mesh0ScalZ*0.5f - 7)
                {
                    ReplaceBackgroudTexture (this.mesh0);
                }
			
			}	

        }
    }

    private void ReplaceBackgroudTexture(MeshRenderer mesh)
    {
        // Rising advances the cycle. From 2 the counter becomes 3 and shows texture 4; from 3 it
        // hits 4, is held at 3 and shows texture 4 again. The first hold also raises GameLevel
        // from 0 to 1.
        if (player.jumpSpeed > 0)
        {
            circulesum++;
            if (circulesum >= 4)
            {
                circulesum = 3;
                if (gamedata.GameLevel == 0)
                    gamedata.GameLevel++;
            }
            mesh.material.mainTexture = backgroundtextures [circulesum + 1];
        }
        else if (player.jumpSpeed < 0)
        {
            // Falling steps back with a wrap: 0 jumps to 5 and then becomes 4, so texture 4 is
            // shown; 3 becomes 2 and shows texture 2.
            if (circulesum <= 0)
            {
                circulesum = 5;

            }
            circulesum--;
            mesh.material.mainTexture = backgroundtextures [circulesum];
        }
        // The texture just changed, so the swapped tile's length is re-read before the spacing is
        // recomputed.
        if (mesh == mesh0) {
            mesh0ScalZ = BackGroundLocaleScale (mesh.transform);
        }
        else  {
            mesh1ScalZ = BackGroundLocaleScale (mesh.transform);
        }

        // Spacing is half the summed lengths minus 0.23: two 60 tiles give 59.77, and a 60 tile
        // with a 30 tile gives 44.77.
        distancemove = new Vector3 (0, (mesh0ScalZ + mesh1ScalZ) * 0.5f - 0.23f, 0);

        if (player.jumpSpeed > 0)
        {
            // The swapped tile is placed past the other tile.
            mesh.transform.parent.localPosition = (mesh == mesh0 ? backGround1 : backGround0).localPosition + distancemove;

        }
        else if (player.jumpSpeed < 0)
        {
            // Falling places the swapped tile below the other tile.
            mesh.transform.parent.localPosition = (mesh == mesh0 ? backGround1 : backGround0).localPosition - distancemove;
        }

        // Saved so that InitBackground can resume at this step while GameLevel is still 0.
        gamedata.BackgroundCirculeNum = circulesum;
    }

    /// <summary>
    /// Sets the tile's scale from its texture name and returns the z length. An unlisted name
    /// leaves the scale unchanged and returns 0.
    /// </summary>
    private float BackGroundLocaleScale(Transform meshTranform)
    {
        float zSize = 0;
        switch (meshTranform.renderer.material.mainTexture.name) {
        case "map_001":
            meshTranform.localScale = new Vector3 (12, 1, 60);
            zSize = 60;
            break;

        case "map_002":
            meshTranform.localScale = new Vector3 (12, 1, 60);
            zSize = 60;
            break;

        case "map_003":
            meshTranform.localScale = new Vector3 (12, 1, 60);
            zSize = 60;
            break;
        case "map_004":
            meshTranform.localScale = new Vector3 (12, 1, 60);
            zSize = 60;
            break;
        case "map_005":
            meshTranform.localScale = new Vector3 (12, 1, 30);
            zSize = 30;
            break;
        }
        return zSize;
    }

    private void InitBackground()
    {
        // At level 0 the saved step is reused; otherwise Random.Range with int bounds picks 0 to
        // 4.
        if (gamedata.GameLevel == 0)
        {
            circulesum = gamedata.BackgroundCirculeNum;
        }
        else
        {
            circulesum = UnityEngine.Random.Range(0, 5);
        }
        // Indices are clamped to 4. A step of 4 puts texture 4 on both tiles, and a step of 3
        // gives textures 3 and 4.
        mesh0.material.mainTexture = backgroundtextures [circulesum >= 4 ? 4 : circulesum];
        mesh1.material.mainTexture = backgroundtextures [circulesum + 1 >= 4 ? 4 : circulesum + 1];

        mesh0ScalZ = BackGroundLocaleScale (mesh0.transform);
        mesh1ScalZ = BackGroundLocaleScale (mesh1.transform);

        distancemove = new Vector3 (0, (mesh0ScalZ + mesh1ScalZ) * 0.5f - 0.23f, 0);
        // The first tile starts at half its length minus 7, for example 23 for length 60, and the
        // second tile sits one spacing above it.
        backGround0.localPosition = new Vector3 (0, mesh0ScalZ * 0.5f - 7, 0);
        backGround1.localPosition = backGround0.localPosition + distancemove;
    }
}
