/*
 * Puts an ObstacleAlarm marker under the parent of the spawner's cameraTop at this obstacle's x,
 * then removes it once this obstacle gets within 5 units above that parent.
 */
using UnityEngine;

public class ObstaclesAlarm : MonoBehaviour 
{
    private Transform cameraTop;
    private Transform myTransform;
    private Transform cameraTopParent;
    private GameObject obstacleAlarm;
	// Use this for initialization
	void Start () 
    {
        myTransform = transform;
        cameraTop = GameObject.FindGameObjectWithTag("SpwanPlatform").GetComponent<SpawnPlatform>().cameraTop;
        cameraTopParent = cameraTop.parent;

        obstacleAlarm = Instantiate(Resources.Load("Obstacles/ObstacleAlarm")) as GameObject;
        obstacleAlarm.transform.parent = cameraTopParent;
        // Local position under that parent, so the marker moves with it; x copies the obstacle's
        // world x, y sits at -1.
        obstacleAlarm.transform.localPosition = new Vector3(myTransform.position.x, - 1, 0);

	}
	
	// Update is called once per frame
	void Update () 
    {
        if (obstacleAlarm)
        {
            if (myTransform.position.y < cameraTopParent.position.y + 5)
            {
                Destroy(obstacleAlarm);
            }
        }
	}
}
