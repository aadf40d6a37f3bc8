/*
 * Scrolls a sprite every frame at the shared speed. It either widens the SpriteRenderer's drawn
 * size along x while keeping the height fixed or, when animation tiling is on, scales an
 * Animator's playback speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteTiling : MonoBehaviour
{
    private SpriteRenderer _SpriteRenderer;
    private float spriteSize_Y;

    [Space(7f)]
    [SerializeField]
    private bool useAnimationTiling = false;
    private Animator _Animator;

    [SerializeField]
    private float tilingSpeed = 1f;
    [SerializeField]
    private float  animationTilingSpeed = 1f;

    private void Start()
    {
        _SpriteRenderer = GetComponent<SpriteRenderer>();
        // Height is captured once, so each frame only changes the width.
        spriteSize_Y = _SpriteRenderer.size.y;

        _Animator = GetComponent<Animator>();
        if (useAnimationTiling)
        {
            _Animator.enabled = true;
        }

        StartCoroutine(Tiling());
    }

    IEnumerator Tiling()
    {
        while (true)
        {
            if (!useAnimationTiling)
            {
                // Uses scaled deltaTime, so growth stops while timeScale is 0; at speed 1 and
                // coefficient 1 the width grows 1 unit per second.
                float Size_X = _SpriteRenderer.size.x + (tilingSpeed * SpriteTilingHelper.TilingSpeedCoefficient * Time.deltaTime);
                _SpriteRenderer.size = new Vector2(Size_X, spriteSize_Y);
            }
            else
            {
                // The Animator's speed is a rate multiplier; it already plays in frame time.
                _Animator.speed = animationTilingSpeed * SpriteTilingHelper.TilingSpeedCoefficient;
            }
            yield return null;
        }
    }
}
