// Stand-in for the Umeng analytics SDK: each call is printed and kept in calls.
using System;
using System.Collections.Generic;

namespace Umeng {
    public static class Analytics {
        public static readonly List<string> calls = new List<string>();

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) {
            Record("StartWithAppKeyAndChannelId(" + appKey + ", " + channelId + ")");
        }

        public static void Event(string eventId, string label) {
            Record("Event(" + eventId + ", " + label + ")");
        }

        static void Record(string call) {
            calls.Add(call);
            Console.WriteLine("Umeng." + call);
        }
    }
}
