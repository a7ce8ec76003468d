/*
 * Inspector-set references to the pause panel's close button and labels, which PauseScript wires
 * up.
 */
using UnityEngine;

public class PauseValueScript : MonoBehaviour
{
    public UIButton Close;
    public UILabel NewGame;
    public UILabel LoadGame;
    public UILabel QuitGame;
    public UILabel MainGuide;
    public UILabel EndLessGuide;
}
