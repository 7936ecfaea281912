// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is ever ready and Show fails, unless a test sets another answer.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool ready;
        static ShowResult result = ShowResult.Failed;

        // Host/test only: what IsReady and Show answer from now on; Reset restores "not ready, Failed".
        public static void SetTestState(bool isReady, ShowResult showResult) { ready = isReady; result = showResult; }
        public static void Reset() => SetTestState(false, ShowResult.Failed);

        public static bool IsReady(string placementId) => ready;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            showOptions?.resultCallback?.Invoke(result);
        }
    }
}
