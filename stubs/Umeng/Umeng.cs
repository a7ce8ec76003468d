// Stand-in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA): each call is recorded
// as one event line in Events and logged; nothing is sent anywhere.
using System.Collections.Generic;

namespace Umeng
{
    public class Analytics
    {
        public static readonly List<string> Events = new List<string>();
        public static string AppKey { get; private set; }
        public static string ChannelId { get; private set; }

        internal static void Record(string line)
        {
            Events.Add(line);
            UnityEngine.Debug.Log("umeng: " + line);
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            AppKey = appKey;
            ChannelId = channelId;
            Record("start " + appKey + " " + channelId);
        }
        public static void SetLogEnabled(bool value) { Record("log " + value); }
        public static void onResume(string appKey, string channelId) { Record("resume " + appKey + " " + channelId); }
        public static void onPause() { Record("pause"); }
        public static void onKillProcess() { Record("kill"); }
    }

    public class GA : Analytics
    {
        public static void StartLevel(string level) { Record("startLevel " + level); }
        public static void FinishLevel(string level) { Record("finishLevel " + level); }
        public static void Pay(double cash, int source, double coin) { Record("pay " + cash + " " + source + " " + coin); }
        public static void Buy(string item, int amount, double price) { Record("buy " + item + " " + amount + " " + price); }
        public static void Use(string item, int amount, double price) { Record("use " + item + " " + amount + " " + price); }
        public static void Bonus(double coin, int source) { Record("bonus " + coin + " " + source); }
        public static void Event(string eventId) { Record("event " + eventId); }
    }
}
