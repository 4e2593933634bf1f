// Stand-in for 2D Toolkit's tk2dSpriteAnimator: the clip's clock, nothing drawn.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
    public float clipTime;
    bool playing;

    public void Play() { playing = true; }

    public void StopAndResetFrame()
    {
        playing = false;
        clipTime = 0;
    }

    // clipTime counts 30 a second, as BulletManager's animTime does.
    void Update()
    {
        if (playing) clipTime += Time.deltaTime * 30;
    }
}
