/*
 * Holds a single public UISprite reference for other scripts.
 */
using UnityEngine;

public class BossBlood : MonoBehaviour {
	public UISprite blood;
}
