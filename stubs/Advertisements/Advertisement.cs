// Stand-in for the Unity Ads network: a video is ready once initialized, showing one prints
// "ad: PLACEMENT" and, in the next frame, reports Finished to the callback. Only a test's own call
// makes it not ready or report another result.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool initialized;

        /// <summary>
        /// Set by tests only.
        /// </summary>
        public static bool TestNoFill { get; set; }

        /// <summary>
        /// Set by tests only.
        /// </summary>
        public static ShowResult TestResult { get; set; } = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized && !TestNoFill;
        }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("ad: " + placementId);
            var result = TestResult;
            if (showOptions?.resultCallback != null)
            {
                Engine.nextFrame.Add(() => showOptions.resultCallback(result));
            }
        }

        internal static void Reset()
        {
            initialized = false;
            TestNoFill = false;
            TestResult = ShowResult.Finished;
        }
    }
}
