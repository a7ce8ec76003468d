/*
 * Holds the dialogue panel widgets that StoryScript fills for the left or right speaker.
 */
using UnityEngine;

public class StoryValueScript : MonoBehaviour
{
	public UILabel Dialogue;
	public UISprite player;
	public UISprite DialogueBgL;
	public UILabel LbDialoguL;
	public UISprite Npc;
	public UISprite DialogueBgR;
	public UILabel LbDialoguR;
}
