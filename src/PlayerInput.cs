/*
 * Selects which input axes and buttons a player's scripts read.
 */
using UnityEngine;

public enum PlayerInput {Player1, Player2, MPlayer1, MPlayer2 }
