// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad is always ready, and Show answers on the next frame that it was watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady(string placementId = null) { return true; }

        // The video plays while the caller goes on, as on a device; its end comes with the next frame.
        public static void Show(string placementId = null, ShowOptions options = null)
        {
            if (options == null || options.resultCallback == null) return;
            Action end = null;
            end = () => { EngineLoop.Stepped -= end; options.resultCallback(ShowResult.Finished); };
            EngineLoop.Stepped += end;
        }
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public enum ShowResult { Failed, Skipped, Finished }
}
