// Stand-ins for Unity Ads (UnityEngine.Advertisements) and Unity Analytics (UnityEngine.Analytics):
// every ad is ready and a rewarded video plays to its end at once; an analytics event is printed
// as a screen line with its keys and values.
using System;
using System.Collections.Generic;
using System.Linq;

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
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions options)
        {
            Engine.Print($"Ad: {placementId} plays to its end");
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Engine.Print($"Analytics {customEventName}: {string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value))}");
        }
    }
}
