/*
 * Shared speed multiplier read by scoring, game-over slowdown and sprite tiling.
 */
using UnityEngine;

public static class SpriteTilingHelper
{
    public static float TilingSpeedCoefficient = 1f;
}
