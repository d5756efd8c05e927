// Stand-in for the AdMob plugin's AdmobAd: serves blank ads, prints each call and answers through AdmobAdAgent's events.
using UnityEngine;

public class AdmobAd
{
    public enum BannerAdType { Banner, LargeBanner, MediumRectangle, FullBanner, Leaderboard }
    public enum AdLayout { Top_Centered, Top_Left, Top_Right, Bottom_Centered, Bottom_Left, Bottom_Right }

    static readonly AdmobAd instance = new AdmobAd();

    public static AdmobAd Instance()
    {
        AdmobAdAgent.EnsureDriver();
        return instance;
    }

    static void Print(string what) { Player.Out.WriteLine("ads " + what); }

    /// <summary>
    /// Both ids are ignored in this stub; the real plugin needs them to request ads.
    /// </summary>
    public void Init(string bannerId, string interstitialId) { Print("init"); }

    /// <summary>
    /// Type, layout and hide are ignored here and a received-ad answer always follows next frame;
    /// the real plugin answers when its request ends, or fails.
    /// </summary>
    public void LoadBannerAd(BannerAdType type, AdLayout layout, bool hide)
    {
        Print("load banner");
        AdmobAdAgent.Later(AdmobAdAgent.Answer.ReceiveAd);
    }

    /// Places the banner by pixels from the top and the left of the screen.
    public void LoadBannerAd(BannerAdType type, int top, int left, bool hide)
    {
        Print("load banner");
        AdmobAdAgent.Later(AdmobAdAgent.Answer.ReceiveAd);
    }

    public Vector2 GetAdSizeInPixels(BannerAdType type)
    {
        switch (type)
        {
            case BannerAdType.LargeBanner: return new Vector2(320, 100);
            case BannerAdType.MediumRectangle: return new Vector2(300, 250);
            case BannerAdType.FullBanner: return new Vector2(468, 60);
            case BannerAdType.Leaderboard: return new Vector2(728, 90);
            default: return new Vector2(320, 50);
        }
    }

    public void ShowBannerAd()
    {
        Print("show banner");
        AdmobAdAgent.Later(AdmobAdAgent.Answer.AdShown);
    }

    public void HideBannerAd()
    {
        Print("hide banner");
        AdmobAdAgent.Later(AdmobAdAgent.Answer.AdHidden);
    }

    public void RefreshBannerAd() { Print("refresh banner"); }

    public void DestroyBannerAd() { Print("destroy banner"); }

    public void LoadInterstitialAd()
    {
        Print("load interstitial");
        AdmobAdAgent.Later(AdmobAdAgent.Answer.ReceiveAdInterstitial);
    }

    public void ShowInterstitialAd()
    {
        Print("show interstitial");
        AdmobAdAgent.Later(AdmobAdAgent.Answer.PresentScreenInterstitial);
    }

    /// While disabled, no answer is raised.
    public void DisableAd()
    {
        Print("disable");
        AdmobAdAgent.disabled = true;
    }

    public void EnableAd()
    {
        Print("enable");
        AdmobAdAgent.disabled = false;
    }
}
