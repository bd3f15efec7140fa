/*
 * Static flags shared across scenes; the game-over buttons reset them before a scene reloads.
 */
using UnityEngine;


public class GameConstants : MonoBehaviour {

    public static bool isGameOver = false;
    public static bool isGameStarted;
}
