/*
 * Wraps a list of Unity GameObjects; a default instance holds a null list, and copies of the
 * struct share one list.
 */
using UnityEngine;
using System.Collections.Generic;

public struct MonsterList
{
	public List<GameObject> monsterList;
	
}
