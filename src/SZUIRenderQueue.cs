/*
 * Forces this renderer's shared material to the given render queue on every frame, in the editor
 * as well as in play mode; every renderer sharing that material gets the same queue.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SZUIRenderQueue : MonoBehaviour
{   public bool runOnlyOnce = false;
	public int renderQueue = 3000;

    void Start()
    {
        Update();
    }

    void Update()
    {
		if (renderer != null && renderer.sharedMaterial != null)
        {
			renderer.sharedMaterial.renderQueue = renderQueue;
        }
        // With runOnlyOnce set, the component disables itself after its first pass, but only in
        // play mode.
        if (runOnlyOnce && Application.isPlaying)
        {
            enabled = false;
        }
    }

}
