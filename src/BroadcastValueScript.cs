/*
 * Holds the label, tag sprite and background object that a broadcast panel shows.
 */
using UnityEngine;

public class BroadcastValueScript : MonoBehaviour {

	public UILabel Dec;
	public UISprite Tag;
	public GameObject Bg;
}
