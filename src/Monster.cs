/*
 * Plain value type holding a monster's ID, name, description, icon, Hp, float move speed, AI
 * number, prefab string, props, rewardProps and type.
 */
using UnityEngine;

public struct Monster
{
	public int ID;
	public string Name;
	public string Description;
	public int Icon;
	public int Hp;
	public float MoveSpeed;
	public int AI;
	public string prefab;
	public int props;
	public int rewardProps;
	public int type;
}
