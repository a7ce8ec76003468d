using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shipped data: every id a map, a task, a monster or the code names resolves.</summary>
public class DataTests
{
    static IEnumerable<string> Maps()
    {
        foreach (Level level in ConfigData.level.Values) yield return "LevelData/" + level.name;
        // Besides one map per configured level, endless mode draws from sets a, b and c with maps
        // 1 and 2 each, six paths in all.
        foreach (string set in new[] { "a", "b", "c" })
            for (int n = 1; n <= 2; n++) yield return "LevelData/endless/" + set + "/" + n;
    }

    [Fact]
    public void EveryIdThatAMapATaskOrTheCodeNamesResolves()
    {
        ConfigData.GenerateConfig();
        foreach (string path in Maps())
        {
            string[] rows = ((TextAsset)Resources.Load(path)).text.TrimEnd('\n').Split('\n');
            foreach (int cell in rows.SelectMany(r => r.Split('\t')).Select(int.Parse))
            {
                // The thousands hold the soil and the last three digits hold the cell's content,
                // so 100202 gives soil 100 and id 202, which is an item. A soil of zero or below
                // means none.
                int id = cell % 1000, soil = cell / 1000;
                Assert.True(soil <= 0 || ConfigData.soil.ContainsKey(soil), path + " soil " + soil);
                // Ids in the 200s and 400s must be props and ids in the 300s must be monsters;
                // other ranges are not checked.
                if (id / 100 == 2 || id / 100 == 4) Assert.True(ConfigData.props.ContainsKey(id), path + " item " + id);
                if (id / 100 == 3) Assert.True(ConfigData.monster.ContainsKey(id), path + " monster " + id);
            }
        }
        foreach (Monster m in ConfigData.monster.Values)
        {
            Drop d = ConfigData.drops[m.props];
            Assert.All(new[] { d.item1, d.item2, d.item3, d.item4 }.Where(i => i > 0), i => Assert.True(ConfigData.props.ContainsKey(i)));
            Assert.True(ConfigData.props.ContainsKey(m.rewardProps));
        }
        foreach (Task t in ConfigData.Task.Values)
        {
            // Each dialogue range is inclusive, so begin 5 and end 7 gives 5, 6 and 7. A begin and
            // end of 0 give a lone 0, which the filter drops.
            foreach (int d in Enumerable.Range(t.AccessDialogueBegin, t.AccessDialogueEnd - t.AccessDialogueBegin + 1).Concat(
                Enumerable.Range(t.DeliveryDialogueBegin, t.DeliveryDialogueEnd - t.DeliveryDialogueBegin + 1)).Where(d => d > 0))
                Assert.True(ConfigData.NPC.ContainsKey(ConfigData.Dialogue[d].Figure), "task " + t.ID);
            Assert.All(new[] { t.Access, t.Delivery }.Where(n => n > 0), n => Assert.True(ConfigData.NPC.ContainsKey(n)));
            // For these task kinds the parameter is a prop id; for monster kills it is a monster
            // id, and for visits an NPC id.
            if (t.Type == TaskScript.GET_PROPS || t.Type == TaskScript.SAVE_NPC || t.Type == TaskScript.SELL_PROPS) Assert.True(ConfigData.props.ContainsKey(t.Para));
            if (t.Type == TaskScript.KILL_MONSTER) Assert.True(ConfigData.monster.ContainsKey(t.Para));
            if (t.Type == TaskScript.VISIT_NPC) Assert.True(ConfigData.NPC.ContainsKey(t.Para));
            Assert.True(t.Reward <= 0 || ConfigData.props.ContainsKey(t.Reward), "task " + t.ID);
            Assert.True(ConfigData.level.ContainsKey(t.LevelID), "task " + t.ID);
            Assert.True(t.NextTask <= 0 || ConfigData.Task.ContainsKey(t.NextTask), "task " + t.ID);
        }
        // The code relies on tasks 900 to 914 existing.
        Assert.All(Enumerable.Range(900, 15), id => Assert.True(ConfigData.Task.ContainsKey(id)));
        Assert.All(new[] { 200, 201, 202, 203, 204, 211, 219, 225, 226, 227 }, id => Assert.True(ConfigData.props.ContainsKey(id)));
        Assert.All(Enumerable.Range(1, 7), id => Assert.True(ConfigData.NPC.ContainsKey(id)));
        Assert.All(Enumerable.Range(1, 6), id => Assert.True(ConfigData.grow.ContainsKey(id)));
        Assert.All(Enumerable.Range(1, 12), id => Assert.True(ConfigData.trophy.ContainsKey(id)));
        Assert.All(Enumerable.Range(1, 5), id => Assert.True(ConfigData.QuickBuy.ContainsKey(id)));
        Assert.All(ConfigData.QuickBuy.Values.SelectMany(q => new[] { q.Item1, q.Item2, q.Item3, q.Item4 }).Where(i => i > 0), i => Assert.True(ConfigData.props.ContainsKey(i)));
        Assert.All(ConfigData.store.Values, s => Assert.True(ConfigData.props.ContainsKey(s.ID)));
        // Tips must be keyed 1 up to their count, with no gaps.
        Assert.All(Enumerable.Range(1, ConfigData.Tips.Count), id => Assert.True(ConfigData.Tips.ContainsKey(id)));
        // A type-14 prop stores another prop's id in its Value.
        Assert.All(ConfigData.props.Values.Where(p => p.Type == 14), p => Assert.True(ConfigData.props.ContainsKey(p.Value)));
        // Each upgrade table must have exactly levels 1, 2 and 3; the keys are sorted first, so
        // dictionary order does not matter.
        foreach (var table in new IEnumerable<int>[] { ConfigData.oxygenUpgrade.Keys, ConfigData.defendUpgrade.Keys, ConfigData.dugUpgrade.Keys,
            ConfigData.flyUpgrade.Keys, ConfigData.shoeUpgrade.Keys, ConfigData.backpackCapacity.Keys })
            Assert.Equal(new[] { 1, 2, 3 }, table.OrderBy(k => k));
    }
}
