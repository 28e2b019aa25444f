// Stand-in for the ad SDK wrapper (AdController with enSDKType and enAdType). No ad network answers
// here: it prints what it is asked, and a rewarded video answers "no ad" unless a test sets
// rewardResult itself.
using System;

public enum enSDKType
{
    CSJ
}

public enum enAdType
{
    Banner,
    Interstitial,
    Rewarded
}

public enum enRewardResult
{
    Reward,
    NotFinished,
    NoAd
}

public class AdController
{
    public static AdController adControllerInsta = new AdController();
    public enRewardResult rewardResult = enRewardResult.NoAd;

    public void InitAd(enSDKType sdkType, enAdType adType, string appId, string adId, string extra)
    {
        Console.WriteLine("ads: " + sdkType + " " + adType + " set up as " + adId);
    }

    public void ShowInterstitialAd()
    {
        Console.WriteLine("ads: interstitial asked for");
    }

    public void ShowRewardBasedVideoAd(Action onReward, Action onNotFinished, Action onNoAd)
    {
        Console.WriteLine("ads: rewarded video asked for: " + rewardResult);
        if (rewardResult == enRewardResult.Reward)
        {
            onReward();
        }
        else if (rewardResult == enRewardResult.NotFinished)
        {
            onNotFinished();
        }
        else
        {
            onNoAd();
        }
    }
}
