// Stand-in for the 2D Toolkit (tk2d) plug-in: tk2dSprite and tk2dSpriteAnimator with the members
// that src/ calls. No art or clips exist here: Play records the clip name.
using System;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    public int spriteId;
}

public class tk2dSpriteAnimationClip
{
    public string name;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public string playingClip = string.Empty;
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

    public void Play()
    {
        Play(string.Empty);
    }

    public void Play(string name)
    {
        playingClip = name;
    }
}
