/*
 * Scales this object once in Awake by the ratio of the screen-derived width to manualWidth, then
 * disables the component if runOnlyOnce is set.
 */
using UnityEngine;

public class UIScaleStrech : MonoBehaviour 
{
    public int manualHeight = 1024;                     // 这张背景图原本的高度
    public int manualWidth = 768;                       // 这张背景图原本的宽度

    private float cameraWidth;                          // 通过摄影机的参数计算出的 第1种视口的宽度 unity5 有另一种视口的宽度的计算方式

   
    public bool runOnlyOnce = true;

    void Awake()
    {
        ScaleStrechSelf();
    }

    void Start()
    {
    }

    void ScaleStrechSelf()
    {
        // Example: a 1080×1920 screen gives 1024 × 1080 / 1920 = 576, so the scale is multiplied
        // by 576 / 768 = 0.75.
        cameraWidth = manualHeight * Screen.width * 1.0f / Screen.height;
        transform.localScale = transform.localScale * (cameraWidth / manualWidth);

        if (runOnlyOnce)
        {
            this.enabled = false;
        }
    }
}
