/*
 * The static JSON text outlives scenes, and empty means no list has been downloaded yet.
 */
using UnityEngine;

public class MoreGamesHelper {

    public static string dataWWW = string.Empty;
}
