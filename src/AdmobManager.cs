/*
 * Keeps one AdMob controller alive across scenes and tracks banner and interstitial state through
 * loading, ready, visible and show-when-ready flags. Callers start with Init, which reads a
 * disabled flag stored in PlayerPrefs. If ads are on, Init sets up the plugin with the current
 * platform's unit IDs and requests both ad formats. Each Load call sends a request only when
 * nothing is loading or ready, and each Show call either displays the ad at once or marks it to be
 * shown when it arrives. The agent callbacks registered in OnEnable move these flags forward,
 * retry after failures, and log an analytics event when an ad takes the user out of the app.
 */
using UnityEngine;

public class AdmobManager : MonoBehaviour {

	public static AdmobManager Instance = null;

	/// <summary>
	/// The first instance becomes Instance and survives scene loads; any later one destroys its own
	/// GameObject, so scenes that each hold a manager still end up with one.
	/// </summary>
	void Awake(){
		if (!Instance) {
			Instance = this;
			DontDestroyOnLoad (this);
		} else {
			Destroy(gameObject);
			Debug.LogWarning("You have duplicate AdMob Managers in your scene!");
		}
		
		AdmobAdAgent.RetainGameObject(ref _instanceFound, base.gameObject);
		AdmobAd.Instance ();
	}
	
	public string BannerIdAndroid= "YOUR_ANDROID_BANNER_AD_UNIT_ID";
	public string InterstitialIdAndroid= "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";

	public string BannerIdIOS= string.Empty;
	public string InterstitialIdIOS= string.Empty;

	public string BannerIdWP= string.Empty;
	public string InterstitialIdWP= string.Empty;

	public AdmobAd.BannerAdType BannerAdType;
	public AdmobAd.AdLayout BannerAdPosition;
	
	public bool debug;

	private bool _isInterstitialReady = false;
	public bool isInterstitialReady
	{
		get{ return _isInterstitialReady; }
		private set{ _isInterstitialReady = value; }
	}
	
	private bool _isInterstitialLoading = false;
	public bool isInterstitialLoading
	{
		get{ return _isInterstitialLoading; }
		private set{ _isInterstitialLoading = value; }
	}
	
	private bool _isInterstitialVisible = false;
	public bool isInterstitialVisible
	{
		get{ return _isInterstitialVisible; }
		private set{ _isInterstitialVisible = value; }
	}
	
	/// <summary>
	/// Set when ShowInterstitial runs before an ad is ready; OnReceiveAdInterstitial shows the ad
	/// and clears it, and the failure retry passes it on.
	/// </summary>
	private bool _showIfInterstitialReady = false;
	public bool showIfInterstitialReady
	{
		get{ return _showIfInterstitialReady; }
		private set{ _showIfInterstitialReady = value; }
	}
	
	/// <summary>
	/// BANNER
	/// </summary>
	
	private bool _isBannerReady = false;
	public bool isBannerReady
	{
		get{ return _isBannerReady; }
		private set{ _isBannerReady = value; }
	}
	
	private bool _isBannerLoading = false;
	public bool isBannerLoading
	{
		get{ return _isBannerLoading; }
		private set{ _isBannerLoading = value; }
	}
	
	private bool _isBannerVisible = false;
	public bool isBannerVisible
	{
		get{ return _isBannerVisible; }
		private set{ _isBannerVisible = value; }
	}
	
	private bool _showIfBannerReady = false;
	/// <summary>
	/// Banner counterpart of showIfInterstitialReady, set by ShowBanner and cleared by OnReceiveAd
	/// or HideBanner.
	/// </summary>
	public bool showIfBannerReady
	{
		get{ return _showIfBannerReady; }
		private set{ _showIfBannerReady = value; }
	}
	
	/// <summary>
	/// Stored as an int so Init, DisableAllAds and EnableAllAds can write it straight to the
	/// AdmobDisabled key; only 1 reads as disabled, any other stored value as enabled.
	/// </summary>
	private int _isAdvertsDisabled = 0;
	public bool isAdvertsDisabled
	{
		get{ return _isAdvertsDisabled == 1; }
		private set{ _isAdvertsDisabled = value == true ? 1 : 0; }
	}

	private static bool _instanceFound = false;

	
	/// <summary>
	/// Subscribes ten handlers to the static AdmobAdAgent events; OnDisable removes the same ten,
	/// so a disabled manager gets no callbacks.
	/// </summary>
	void OnEnable ()
	{	
		//registering callback here
		AdmobAdAgent.OnReceiveAd += OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd += OnFailedToReceiveAd;
		AdmobAdAgent.OnReceiveAdInterstitial += OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial += OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;
		AdmobAdAgent.OnAdShown += OnAdShown;
		AdmobAdAgent.OnAdHidden += OnAdHidden;
		AdmobAdAgent.OnLeaveApplicationInterstitial += OnLeaveApplicationInterstitial;
		AdmobAdAgent.OnLeaveApplication += OnLeaveApplication;

	}
	
	private void OnDisable ()
	{
		//unregister callback here.
		AdmobAdAgent.OnReceiveAd -= OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd -= OnFailedToReceiveAd;
		AdmobAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial -= OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial -= OnDismissScreenInterstitial;
		AdmobAdAgent.OnAdShown -= OnAdShown;
		AdmobAdAgent.OnAdHidden -= OnAdHidden;
		AdmobAdAgent.OnLeaveApplicationInterstitial -= OnLeaveApplicationInterstitial;
		AdmobAdAgent.OnLeaveApplication -= OnLeaveApplication;

	}
	
	public void Init (bool showBanner = false, bool showInterstitial = false)
	{
		
		// On first run 0 is stored, so ads start enabled; once DisableAllAds has stored 1, later
		// runs skip plugin setup and both loads.
		if (PlayerPrefs.HasKey("AdmobDisabled")){
			_isAdvertsDisabled = PlayerPrefs.GetInt("AdmobDisabled");
		}else{
			_isAdvertsDisabled = 0;
			PlayerPrefs.SetInt("AdmobDisabled", _isAdvertsDisabled);
		}
		
		if (!isAdvertsDisabled){	
			InitAdMob();
			
			LoadBanner(showBanner);
			LoadInterstitial(showInterstitial);
		}

	}

	public void InitAdMob()
	{
		// Only iOS and Windows Phone 8 get their own IDs; every other platform, the editor
		// included, uses the Android IDs.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			AdmobAd.Instance().Init(BannerIdIOS, InterstitialIdIOS);
		} else if (Application.platform == RuntimePlatform.WP8Player) {
			AdmobAd.Instance().Init(BannerIdWP, InterstitialIdWP);
		} else {
			AdmobAd.Instance().Init(BannerIdAndroid, InterstitialIdAndroid);
		}
	}
	
	public void LoadInterstitial (bool showInterstitial = false)
	{
		// Requests only when no interstitial is loading or already held, so repeated calls don't
		// stack requests; the show request below still runs either way.
		if (!isInterstitialLoading && !isInterstitialReady){
			AdmobAd.Instance().LoadInterstitialAd();
			isInterstitialLoading = true;
		}
		
		if (showInterstitial){
			ShowInterstitial();
		}
	}
	
	public void ShowInterstitial ()
	{
		if (isInterstitialReady){
			AdmobAd.Instance().ShowInterstitialAd();
		}else{
			// Deferred: OnReceiveAdInterstitial shows the ad once it arrives.
			showIfInterstitialReady = true;
		}
	}
	
	public void LoadBanner (bool showBanner = false)
	{
		if (!isBannerLoading && !isBannerReady){

			// Android and WP8 place the banner with the layout enum. iOS passes pixels instead:
			// the first value is half the spare height and the second a quarter of the spare
			// width. For example, a 320×50 banner on a 640-high, 1136-wide screen gives 320−25 =
			// 295 and 284−80 = 204.
			if (Application.platform == RuntimePlatform.Android) {
				AdmobAd.Instance().LoadBannerAd(BannerAdType, BannerAdPosition, true);
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				Vector2 bannerSize = AdmobAd.Instance().GetAdSizeInPixels(BannerAdType);
				
				AdmobAd.Instance().LoadBannerAd(BannerAdType, (int)((Screen.height * 0.5f) - (bannerSize.y * 0.5f)), (int)((Screen.width * 0.25f) - (bannerSize.x * 0.25f)), true);
			} else if (Application.platform == RuntimePlatform.WP8Player) {
				AdmobAd.Instance().LoadBannerAd(BannerAdType, BannerAdPosition, true);
			}

			// Set even on platforms with no branch above, where no request goes out, so later
			// LoadBanner calls send nothing until a callback clears it.
			isBannerLoading = true;
		}
		
		if (showBanner){
			ShowBanner();
		}
	}
	
	public void ShowBanner ()
	{
		if (isBannerReady){
			AdmobAd.Instance().ShowBannerAd();
		}else{
			showIfBannerReady = true;
		}
	}
	
	public void HideBanner ()
	{
		// Clearing showIfBannerReady keeps a banner still in flight from being shown when
		// OnReceiveAd fires.
		isBannerVisible = false;
		showIfBannerReady = false;
		AdmobAd.Instance().HideBannerAd();
	}
	
	public void RefreshBanner ()
	{
		AdmobAd.Instance().RefreshBannerAd();
	}
	
	public void DestroyBanner ()
	{
		// Resets the ready flag so a later LoadBanner can request a new banner.
		isBannerReady = false;
		AdmobAd.Instance().DestroyBannerAd();
	}
	
	public void DisableAllAds ()
	{
		AdmobAd.Instance().DisableAd();
		// The stored flag makes Init skip ads on later runs, and it stops both failure handlers
		// from retrying.
		isAdvertsDisabled = true;
		PlayerPrefs.SetInt("AdmobDisabled", _isAdvertsDisabled);
	}
	
	public void EnableAllAds ()
	{
		AdmobAd.Instance().EnableAd();
		isAdvertsDisabled = false;
		PlayerPrefs.SetInt("AdmobDisabled", _isAdvertsDisabled);
	}
	
	private void OnReceiveAd ()
	{
		if (debug){	
			print (this.GetType().ToString() + " - OnReceiveAd() Fired.");
		}
		
		// Loading ends here as on failure; while isBannerReady stays set, LoadBanner skips any new
		// request.
		isBannerReady = true;
		isBannerLoading = false;
		
		// A banner asked for while loading is shown now; ShowBanner sees isBannerReady already set
		// and calls the plugin directly.
		if (showIfBannerReady){
			ShowBanner();
			showIfBannerReady = false;
		}
	}
	
	private void OnFailedToReceiveAd (string error)
	{	
		if (debug){
			print (this.GetType().ToString() + " - OnFailedToReceiveAd() Fired. Error: " + error);
		}
		
		isBannerLoading = false;
		
		if (!isAdvertsDisabled){
			// Retries at once and carries over any pending show request; since isBannerLoading was
			// just cleared, LoadBanner sends a new request.
			LoadBanner(showIfBannerReady);
		}
	}
	
	private void OnAdShown ()
	{
		if (debug){	
			print (this.GetType().ToString() + " - OnAdShown() Fired.");
		}
		
		isBannerVisible = true;
	}
	
	private void OnAdHidden ()
	{
		if (debug){
			print (this.GetType().ToString() + " - OnAdHidden() Fired.");
		}
		
		isBannerVisible = false;
	}
	
	private void OnLeaveApplication ()
	{
		if (debug){
			print (this.GetType().ToString() + " - OnLeaveApplication() Fired.");
		}
		
		// Fired when a banner click takes the user out of the app, and logged as an analytics
		// event with no value.
		GoogleAnalytics.Instance.LogEvent("AdMob Clicks", "Banner clicked", "", default(long));
	}

	
	private void OnReceiveAdInterstitial ()
	{
		if (debug){	
			print (this.GetType().ToString() + " - OnReceiveAdInterstitial() Fired.");
		}
		
		isInterstitialReady = true;
		isInterstitialLoading = false;
		
		if (showIfInterstitialReady){
			ShowInterstitial();
			showIfInterstitialReady = false;
		}
	}
	
	private void OnFailedToReceiveAdInterstitial (string error)
	{	
		if (debug){
			print (this.GetType().ToString() + " - OnFailedToReceiveAdInterstitial() Fired. Error: " + error);
		}
		
		isInterstitialLoading = false;
		
		// As on the banner path, the retry repeats on every failure until ads are disabled.
		if (!isAdvertsDisabled){
			LoadInterstitial(showIfInterstitialReady);
		}
	}
	
	private void OnPresentScreenInterstitial ()
	{
		if (debug){	
			print (this.GetType().ToString() + " - OnPresentScreenInterstitial() Fired.");
		}
		
		// Clearing ready once the ad is on screen lets the LoadInterstitial call on dismissal
		// request a fresh ad instead of being skipped.
		isInterstitialReady = false;
		isInterstitialVisible = true;
	}
	
	private void OnDismissScreenInterstitial ()
	{
		if (debug){
			print (this.GetType().ToString() + " - OnDismissScreenInterstitial() Fired.");
		}
		
		isInterstitialVisible = false;
		
		// Preloads the next interstitial without showing it.
		LoadInterstitial();
	}
	
	private void OnLeaveApplicationInterstitial ()
	{
		if (debug){
			print (this.GetType().ToString() + " - OnLeaveApplicationInterstitial() Fired.");
		}
		
		GoogleAnalytics.Instance.LogEvent("AdMob Clicks", "Interstitial clicked", "", default(long));
	}
	//callback ends
}
