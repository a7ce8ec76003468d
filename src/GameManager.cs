/*
 * Declares two enums: GameType, with levelMode 0 and EndlessMode 1, and GameSate, with common 0,
 * defeat 1 and victory 2.
 */
using UnityEngine;

public enum GameType{
	levelMode=0,
	EndlessMode,
}
public enum GameSate{
	common = 0,
	defeat,
	victory
}
