/*
 * Plays a sprite array as a frame animation on either a UI Image or a SpriteRenderer on the same
 * object, chosen by useImageComponent when the object is enabled. OnEnable picks one of four
 * coroutines by target component and by scaled or real time. Each coroutine sets one sprite,
 * advances the index, then waits delayTime divided by the speed coefficient plus one more frame.
 * With isLoop off, the coroutine ends after the last frame and that sprite stays shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class Animation2D_Characters : MonoBehaviour
{

    [SerializeField]
    private bool unsclaedTime=false;
    private Image _Image;
    private SpriteRenderer _SpriteRenderer;
    [SerializeField]
    private bool useImageComponent = true;
    [Space(5)]
    [SerializeField]
	private int loopSince;
    /// <summary>
    /// Divides every frame wait and is set through the write-only property. For example, delayTime
    /// 0.2 with coefficient 2 waits 0.1 s per frame, and a new value applies from the next wait.
    /// </summary>
    private float AnimationSpeedCoefficient = 1;
    public float _AnimationSpeedCoefficient { set => AnimationSpeedCoefficient = value; }
    [SerializeField]
    private Sprite[] FrameImages;

    [Space(3)]
    [SerializeField, Range(0, 1)]
    private float delayTime;
    [SerializeField]
    private bool isLoop=true;
    /// <summary>
    /// Each enable starts a fresh coroutine from frame 0, and the GetComponent lookup here must
    /// find the component chosen by useImageComponent.
    /// </summary>
    private void OnEnable()
    {

        if (useImageComponent)
        {
            _Image = GetComponent<Image>();
            if (unsclaedTime)
                StartCoroutine(SpriteAnimPauseSecFrame_Image_Unsclaed());
            else
                StartCoroutine(SpriteAnimPauseSecFrame_Image());
        }
        else
        {
            _SpriteRenderer = GetComponent<SpriteRenderer>();
            if (unsclaedTime)
                StartCoroutine(SpriteAnimPauseSecFrame_SpriteRenderer_Unsclaed());
            else
                StartCoroutine(SpriteAnimPauseSecFrame_SpriteRenderer());
        }
    }
    IEnumerator SpriteAnimPauseSecFrame_Image()
    {
        int i = 0;
        while (true)
        {
            if (i >= FrameImages.Length)
            {
                if (!isLoop) break;
                i =0;
            }

            _Image.sprite = FrameImages[i];
            ++i;
            yield return new WaitForSeconds(delayTime/AnimationSpeedCoefficient);
            yield return null;
        }
    }
    /// <summary>
    /// WaitForSecondsRealtime ignores Time.timeScale, so the animation keeps running while the game
    /// is paused with a time scale of 0.
    /// </summary>
    IEnumerator SpriteAnimPauseSecFrame_Image_Unsclaed()
    {
        int i = 0;
        while (true)
        {
            if (i >= FrameImages.Length)
            {
                if (!isLoop) break;
                i = 0;
            }

            _Image.sprite = FrameImages[i];
            ++i;
            yield return new WaitForSecondsRealtime(delayTime/AnimationSpeedCoefficient);
            yield return null;
        }
    }
    /// <summary>
    /// Unlike the other three loops, this one restarts at loopSince. Six frames with loopSince 2
    /// play 0 to 5, then 2 to 5 repeatedly.
    /// </summary>
    IEnumerator SpriteAnimPauseSecFrame_SpriteRenderer()
    {
        int i = 0;
        while (true)
        {
            if (i >= FrameImages.Length)
            {
                if (!isLoop) break;
				i = loopSince;
            }
            _SpriteRenderer.sprite = FrameImages[i];
            ++i;
            yield return new WaitForSeconds(delayTime / AnimationSpeedCoefficient);
            yield return null;
        }
    }
    IEnumerator SpriteAnimPauseSecFrame_SpriteRenderer_Unsclaed()
    {
        int i = 0;
        while (true)
        {
            if (i >= FrameImages.Length)
            {
                if (!isLoop) break;
                i = 0;
            }
            _SpriteRenderer.sprite = FrameImages[i];
            ++i;
            yield return new WaitForSecondsRealtime(delayTime/AnimationSpeedCoefficient);
            yield return null;
        }
    }
}
