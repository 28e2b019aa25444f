using System;
using System.IO;
using weldatix.qmaze.example;
using Xunit;

// The game keeps its state in statics, as Unity scripts do, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace weldatix.qmaze.tests
{
    /// <summary>
    /// Each test gets its own prefs file and launches the example's scene on it.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected readonly string prefsFile = Path.GetTempFileName();

        protected SceneTest()
        {
            DialogController.answer = 1;
            AdController.adControllerInsta.rewardResult = enRewardResult.NoAd;
        }

        protected Scene Launch()
        {
            return Scene.Launch(prefsFile);
        }

        /// <summary>
        /// What the phone and the SDKs printed while action ran.
        /// </summary>
        protected static string Output(Action action)
        {
            TextWriter screen = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(screen);
            }
            return output.ToString();
        }

        public void Dispose()
        {
            File.Delete(prefsFile);
        }
    }
}
