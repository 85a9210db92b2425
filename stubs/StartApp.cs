// Stand-in for the StartApp ad network SDK: ads are shown at once (printed) and counted for the host.
using System;
using UnityEngine;

namespace StartApp
{
    public static class StartAppWrapper
    {
        public static bool adLoaded;
        // Set by the host: whether a back ad is there to take the back press.
        public static bool backAdAvailable = true;
        public static int backAdsShown;
        public static int splashAdsShown;

        static StartAppWrapper()
        {
            Engine.ResetHooks += () =>
            {
                adLoaded = false;
                backAdAvailable = true;
                backAdsShown = 0;
                splashAdsShown = 0;
            };
        }

        public static void loadAd()
        {
            adLoaded = true;
            Console.WriteLine("[StartApp] ad loaded");
        }

        // True when StartApp took the back press by showing its ad; false leaves it to the game.
        public static bool onBackPressed(string gameObjectName)
        {
            if (!backAdAvailable)
            {
                return false;
            }
            backAdsShown++;
            Console.WriteLine("[StartApp] back ad shown (back pressed on " + gameObjectName + ")");
            return true;
        }

        public static void showSplash()
        {
            splashAdsShown++;
            Console.WriteLine("[StartApp] splash ad shown");
        }
    }
}
