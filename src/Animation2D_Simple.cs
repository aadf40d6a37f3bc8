/*
 * Cycles a sprite array endlessly on a UI Image or a SpriteRenderer, chosen by useImageComponent
 * each time the object is enabled. OnEnable picks one of four coroutines by target component and
 * by scaled or real time. Each loop shows a sprite, moves the index, wraps it to 0 past the end,
 * and waits delayTime plus one extra frame. The loops have no exit, so they run until Unity stops
 * the coroutine along with the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class Animation2D_Simple : MonoBehaviour
{
    [SerializeField]
    private bool unsclaedTime;
    private Image _Image;
    private SpriteRenderer _SpriteRenderer;
    [SerializeField]
    private bool useImageComponent = true;
    [Space(5)]
    [SerializeField]
    private Sprite[] FrameImages;

    [Space(3)]
    [SerializeField, Range(0, 1)]
    private float delayTime;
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
    /// <summary>
    /// With delayTime 0.25, each sprite stays at least 0.25 s plus one rendered frame. FrameImages
    /// needs at least one sprite, since index 0 is read right after wrapping.
    /// </summary>
    IEnumerator SpriteAnimPauseSecFrame_Image()
    {
        int i = 0;
        while (true)
        {
            if (i >= FrameImages.Length)
            {
                i =0;
            }

            _Image.sprite = FrameImages[i];
            ++i;
            yield return new WaitForSeconds(delayTime);
            yield return null;
        }
    }
    /// <summary>
    /// WaitForSecondsRealtime ignores Time.timeScale, so this loop keeps animating during a pause.
    /// </summary>
    IEnumerator SpriteAnimPauseSecFrame_Image_Unsclaed()
    {
        int i = 0;
        while (true)
        {
            if (i >= FrameImages.Length)
            {
                i = 0;
            }

            _Image.sprite = FrameImages[i];
            ++i;
            yield return new WaitForSecondsRealtime(delayTime);
            yield return null;
        }
    }
    IEnumerator SpriteAnimPauseSecFrame_SpriteRenderer()
    {
        int i = 0;
        while (true)
        {
            if (i >= FrameImages.Length)
            {
                i = 0;
            }
            _SpriteRenderer.sprite = FrameImages[i];
            ++i;
            yield return new WaitForSeconds(delayTime);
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
                i = 0;
            }
            _SpriteRenderer.sprite = FrameImages[i];
            ++i;
            yield return new WaitForSecondsRealtime(delayTime);
            yield return null;
        }
    }
}
