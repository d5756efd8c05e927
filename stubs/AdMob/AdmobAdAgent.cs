// Stand-in for the AdMob plugin's AdmobAdAgent: the events the ad service answers through, raised on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdmobAdAgent : MonoBehaviour
{
#pragma warning disable 0067 // blank ads never fail and are never clicked
    public static event Action OnReceiveAd;
    public static event Action<string> OnFailedToReceiveAd;
    public static event Action OnReceiveAdInterstitial;
    public static event Action<string> OnFailedToReceiveAdInterstitial;
    public static event Action OnPresentScreenInterstitial;
    public static event Action OnDismissScreenInterstitial;
    public static event Action OnAdShown;
    public static event Action OnAdHidden;
    public static event Action OnLeaveApplicationInterstitial;
    public static event Action OnLeaveApplication;
#pragma warning restore 0067

    internal enum Answer { ReceiveAd, ReceiveAdInterstitial, PresentScreenInterstitial, DismissScreenInterstitial, AdShown, AdHidden }

    static AdmobAdAgent driver;
    static readonly List<KeyValuePair<int, Answer>> pending = new List<KeyValuePair<int, Answer>>();
    internal static bool disabled;

    /// The events need no object of the caller's; this only reports the agent as found.
    public static void RetainGameObject(ref bool found, GameObject go)
    {
        found = true;
    }

    /// Creates the object that raises the answers, again once the old scene's objects are gone; a
    /// new one starts as a fresh service would: nothing pending, ads enabled.
    internal static void EnsureDriver()
    {
        if (driver) return;
        pending.Clear();
        disabled = false;
        var go = new GameObject("AdmobAdAgent");
        driver = go.AddComponent<AdmobAdAgent>();
        DontDestroyOnLoad(go);
    }

    /// Queues an answer for the next frame.
    internal static void Later(Answer answer)
    {
        pending.Add(new KeyValuePair<int, Answer>(Player.FrameCount, answer));
    }

    void Update()
    {
        int frame = Player.FrameCount;
        List<KeyValuePair<int, Answer>> due = pending.FindAll(p => p.Key < frame);
        pending.RemoveAll(p => p.Key < frame);
        foreach (KeyValuePair<int, Answer> p in due)
            if (!disabled) Raise(p.Value);
    }

    static void Raise(Answer answer)
    {
        Action e = null;
        switch (answer)
        {
            case Answer.ReceiveAd: e = OnReceiveAd; break;
            case Answer.ReceiveAdInterstitial: e = OnReceiveAdInterstitial; break;
            case Answer.PresentScreenInterstitial: e = OnPresentScreenInterstitial; break;
            case Answer.DismissScreenInterstitial: e = OnDismissScreenInterstitial; break;
            case Answer.AdShown: e = OnAdShown; break;
            case Answer.AdHidden: e = OnAdHidden; break;
        }
        if (e != null) e();
        // A blank interstitial is closed a frame after it is presented.
        if (answer == Answer.PresentScreenInterstitial) Later(Answer.DismissScreenInterstitial);
    }
}
