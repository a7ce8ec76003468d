/*
 * Plain value type in two commented groups: first IDs, begin and end dialogue numbers for Access
 * and Delivery, chapter, type, parameters, reward and three description strings; then
 * ChangeChapter, NextTask, Target, a TargetXY string, Backtoground, LevelID and a Map string.
 */
using System;

public struct Task {
	//Basic
	public int ID;
	public int AccessDialogueBegin;
	public int AccessDialogueEnd;
	public int Access;
	public int DeliveryDialogueBegin;
	public int DeliveryDialogueEnd;
	public int Delivery;
	public int Chapter;
	public int Type;
	public int Para;
	public int ParaNum;
	public int Reward;
	public int RewardNum;
	public string DescriptionBefore;
	public string Description;
	public string DescriptionAfter;

	//Level
	public int ChangeChapter;
	public int NextTask;
	public int Target;
	public string TargetXY;
	public int Backtoground;
	public int LevelID;
	public string Map;
}
