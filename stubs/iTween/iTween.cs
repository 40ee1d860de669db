// Stand-in for the iTween plug-in: ScaleTo scales the object to that scale over that time.
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 from;
    private Vector3 to;
    private float duration;
    private float elapsed;

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.localScale;
        tween.to = scale;
        tween.duration = time;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        transform.localScale = Vector3.Lerp(from, to, duration <= 0 ? 1 : elapsed / duration);
        if (elapsed >= duration)
            Destroy(this);
    }
}
