/*
 * Starts the ad system five seconds after Init, keeps the purchase button hidden once ads are
 * disabled, and limits interstitials to one per banner_time seconds. Small banners are shown only
 * while ads are enabled. The Facebook and Play Services members have empty bodies, and IsSigned
 * always returns false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class ManagerGoogle : MonoBehaviour
{
    public static ManagerGoogle Instance;

    public GameObject purchase_btn;

    private float last_banner_time;
    private float banner_time = 90f;

    void Awake()
	{
		Instance = this;
	}

    public void Init()
	{
        // Started by name, so renaming InitAds breaks this without a compile error.
        StartCoroutine("InitAds");

        // Starting one full interval in the past lets the first interstitial show at once: at time
        // 3, 3 - (-90) = 93, which passes the check.
        last_banner_time = -banner_time;

        // GetInt returns 0 for a missing key, so the button stays visible until the flag is stored
        // as 1.
        if (PlayerPrefs.GetInt("AdmobDisabled") == 1) {
            purchase_btn.SetActive (false);
        }
    }

    IEnumerator InitAds()
    {
        yield return new WaitForSeconds(5.0f);

        AdmobManager.Instance.Init (true, false);
    }

    #region FACEBOOK
    void FacebookPost()
    {
    }

    public void InitFacebook()
    {
    }

    public void FacebookButton()
    {
    }
    #endregion

    #region PlayServices
    bool mAuthenticating = false;
	
    public void PlayServicesInit()
    {
    }

    public void SignIn()
    {
    }

    public void SignOut()
    {
    }

    public bool IsSigned()
    {
        return false;
    }

    public void ReportScore(int score, GameMode mode)
    {
    }

    public void ShowLeaderBoard()
    {
    }
    #endregion

    #region ADMOB
    public void LoadInterstitialAd()
    {
        AdmobManager.Instance.LoadBanner(false);
    }
    
    public void ShowFullscreenBanner()
    {
        if (IsAdmobDisabled())
            return;
        
        float time = Time.time;
        
        // With banner_time 90 and a last show at 100, a call at 150 is skipped and a call at 190
        // shows the ad and restarts the wait.
        if (time - last_banner_time >= banner_time)
        {
            last_banner_time = time;
            AdmobManager.Instance.ShowInterstitial();
        }
    }
    
    public void HideSmallBanner()
    {
        AdmobManager.Instance.HideBanner();
    }
    
    public void ShowSmallBanner()
    {
        if (IsAdmobDisabled())
            return;
        
        AdmobManager.Instance.ShowBanner();
    }
    
    public void DisableAdmob() 
    {
        // Hides the purchase button as well, matching what Init does when the stored flag is 1.
        AdmobManager.Instance.DisableAllAds ();

        purchase_btn.SetActive (false);
    }
    
    public bool IsAdmobDisabled()
    {
        return AdmobManager.Instance.isAdvertsDisabled;
    }
    #endregion
}
