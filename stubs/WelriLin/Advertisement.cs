// Stand-in for the WelriLin rewarded-ad service: it answers Finished unless a test set another answer.
using System;

namespace WelriLin
{
    public enum Result { Finished, Skipped, Failed }

    /// <summary>
    /// Shows an ad and answers how it ended, at once.
    /// </summary>
    public static class Advertisement
    {
        static Result answer = Result.Finished;

        static Advertisement()
        {
            UnityEngine.Engine.reset += () => answer = Result.Finished;
        }

        /// <summary>
        /// Stand-in only: the answer the next ads give.
        /// </summary>
        public static void SetAnswer(Result result) { answer = result; }

        public static void Show(Action<Result> onResult) { onResult(answer); }
    }
}
