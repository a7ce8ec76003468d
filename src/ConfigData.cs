/*
 * Loads each config table into a static dictionary of records: GenerateConfig calls Load once per
 * table, naming the resource and the int field used as its key, and each dictionary stays null
 * until that call. Load matches columns to struct fields by the header row's names, fills a fresh
 * struct per line, and converts each cell by the field's type. A later row with the same key
 * replaces an earlier one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The game's config tables, loaded from Resources/Config/&lt;table&gt;: tab-separated text whose
/// first line names the struct's fields, one record a line.
/// </summary>
public class ConfigData
{
	public static Dictionary<int, Props> props;
	public static Dictionary<int, NPC> NPC;
	public static Dictionary<int, Task> Task;
	public static Dictionary<int, Dialogue> Dialogue;
	public static Dictionary<int, Grow> grow;
	public static Dictionary<int, QuickBuy> QuickBuy;
	public static Dictionary<int, Trophy> trophy;
	public static Dictionary<int, EndLessRank> rank;
	public static Dictionary<int, Level> level;
	public static Dictionary<int, Store> store;
	public static Dictionary<int, Soil> soil;
	public static Dictionary<int, Monster> monster;
	public static Dictionary<int, Drop> drops;
	public static Dictionary<int, EndlessProduce> endlessProduce;
	public static Dictionary<int, Tips> Tips;
	public static Dictionary<int, BackpackCapacity> backpackCapacity;
	public static Dictionary<int, OxygenUpgrade> oxygenUpgrade;
	public static Dictionary<int, DefendUpgrade> defendUpgrade;
	public static Dictionary<int, DugUpgrade> dugUpgrade;
	public static Dictionary<int, FlyUpgrade> flyUpgrade;
	public static Dictionary<int, ShoeUpgrade> shoeUpgrade;

	public static void GenerateConfig()
	{
		props = Load<Props>("props", "ID");
		NPC = Load<NPC>("NPC", "ID");
		Task = Load<Task>("Task", "ID");
		Dialogue = Load<Dialogue>("Dialogue", "ID");
		grow = Load<Grow>("grow", "Position");
		QuickBuy = Load<QuickBuy>("QuickBuy", "ID");
		trophy = Load<Trophy>("trophy", "ID");
		rank = Load<EndLessRank>("rank", "ID");
		level = Load<Level>("level", "ID");
		store = Load<Store>("store", "Position");
		soil = Load<Soil>("soil", "ID");
		monster = Load<Monster>("monster", "ID");
		drops = Load<Drop>("drops", "ID");
		endlessProduce = Load<EndlessProduce>("endlessProduce", "Depth");
		Tips = Load<Tips>("Tips", "ID");
		backpackCapacity = Load<BackpackCapacity>("backpackCapacity", "Lv");
		oxygenUpgrade = Load<OxygenUpgrade>("oxygenUpgrade", "Lv");
		defendUpgrade = Load<DefendUpgrade>("defendUpgrade", "Lv");
		dugUpgrade = Load<DugUpgrade>("dugUpgrade", "Lv");
		flyUpgrade = Load<FlyUpgrade>("flyUpgrade", "Lv");
		shoeUpgrade = Load<ShoeUpgrade>("shoeUpgrade", "Lv");
	}

	/// <summary>
	/// Fills each record's fields by header name (int, float or string) and keys it by keyField.
	/// </summary>
	static Dictionary<int, T> Load<T>(string table, string keyField) where T : struct
	{
		Dictionary<int, T> dic = new Dictionary<int, T>();
		TextAsset txt = Resources.Load("Config/" + table) as TextAsset;
		// Removing '\r' first lets files with CRLF line ends split cleanly on '\n'.
		string[] lines = txt.text.Replace("\r", "").Split('\n');
		string[] head = lines[0].Split('\t');
		for (int i = 1; i < lines.Length; i++)
		{
			if (lines[i].Trim() == string.Empty)
				continue;
			string[] cells = lines[i].Split('\t');
			// The struct is boxed once so every SetValue writes the same instance; setting fields
			// on an unboxed struct would change a copy. It is unboxed when stored.
			object record = new T();
			// Columns past the shorter of header and row are ignored, header names with no
			// matching field are skipped, and an empty int cell makes int.Parse throw.
			for (int k = 0; k < head.Length && k < cells.Length; k++)
			{
				FieldInfo f = typeof(T).GetField(head[k].Trim());
				if (f == null)
					continue;
				string cell = cells[k].Trim();
				if (f.FieldType == typeof(int))
					f.SetValue(record, int.Parse(cell));
				else if (f.FieldType == typeof(float))
					f.SetValue(record, float.Parse(cell, System.Globalization.CultureInfo.InvariantCulture));
				else
					f.SetValue(record, cell);
			}
			// The key field must be an int, or the unboxing cast throws. Duplicate keys overwrite:
			// two grow rows with Position 3 keep the second.
			dic[(int)typeof(T).GetField(keyField).GetValue(record)] = (T)record;
		}
		return dic;
	}
}
