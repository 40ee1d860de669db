/*
 * Removes a platform once it has scrolled off screen. Each frame, Update compares the world height
 * of a child marker with the camera-bottom object. Once the marker is lower, it tells the tagged
 * spawner to reduce its platform count, destroys this object and releases unused loaded assets.
 */
using UnityEngine;

public class PlatformScript : MonoBehaviour
{
    private Transform myHighestPosition;
    private Transform cameraBottom;

    // platform Array Manage
    private GameObject spwanplatform;
	// Use this for initialization
	void Start ()
    {
        spwanplatform = GameObject.FindWithTag("SpwanPlatform");
        cameraBottom = GameObject.FindWithTag("CameraBottom").transform;
        myHighestPosition = transform.FindChild("TheHighestPosition");
    }

    void Update()
    {
        if (myHighestPosition.position.y < cameraBottom.position.y)
        {
            DestroyGameObject();
        }
    }
    void DestroyGameObject()
    {
        spwanplatform.SendMessage("ReducePlaformArrayMember"); 
        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
    }
}
