/*
 * Once StartMoveToTarget sets a target, each frame moves this object toward it at 25 world units
 * per second, and stops for good when the target is more than 1.5 units above it.
 */
using UnityEngine;

public class CandyMoveTo : MonoBehaviour {

    private bool ismoveto;
    private Transform targetgameobject;

	void Start () 
    {
	
	}
	
	void Update () 
    {
        if (ismoveto)
        {
            MoveToTarget();
        }
	}


    void StartMoveToTarget(Transform target)
    {
        ismoveto = true;
        targetgameobject = target;
    }

    void MoveToTarget()
    {
        if (ismoveto)
        {
            if (this.transform.position.y + 1.5f < targetgameobject.position.y)
            {
                ismoveto = false;
                return;
            }
        }

        // Normalizing makes the speed independent of distance, and smoothDeltaTime turns it into
        // units per second rather than per frame.
        Vector3 dir = (targetgameobject.position - transform.position).normalized * Time.smoothDeltaTime; 
        transform.Translate(dir * 25, Space.World);
    }
}
