// Stand-in for the Umeng analytics SDK: prints the start; nothing is sent.
using System;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Console.WriteLine("analytics: started for channel " + channelId);
        }
    }
}
