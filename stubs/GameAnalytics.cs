// Stand-in for the GameAnalytics SDK: design events are printed and kept for the host.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static readonly List<string> designEvents = new List<string>();

        static GameAnalytics()
        {
            Engine.ResetHooks += () => designEvents.Clear();
        }

        public static void NewDesignEvent(string eventName)
        {
            designEvents.Add(eventName);
            Console.WriteLine("[GameAnalytics] design event " + eventName);
        }
    }
}
