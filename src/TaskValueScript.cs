/*
 * Holds the label TaskScript fills with the current task text.
 */
using UnityEngine;

public class TaskValueScript : MonoBehaviour {

	public UILabel TaskDec;
}
