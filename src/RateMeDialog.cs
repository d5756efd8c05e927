/*
 * Shows a rating prompt and remembers in PlayerPrefs under ask_key whether to keep asking. The
 * flag turns off only after RateNow, so declining or using GoToRate leaves the prompt able to
 * return.
 */
using UnityEngine;

/*
* Класс для выставления рейтинга
*/

public class RateMeDialog : MonoBehaviour
{
	public static RateMeDialog Instance;
	public GameObject dialog;
	
	private bool enable;
	private bool need_ask;
	public string package_name;

	private string ask_key = "need_ask";

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		Init();
	}

	public void Init()
	{
		enable = false;
		dialog.SetActive (false);

		// On first run no key exists, so asking is enabled and stored as 1.
		if (PlayerPrefs.HasKey (ask_key))
			need_ask = PlayerPrefs.GetInt (ask_key) == 1;
		else {
			need_ask = true;
			PlayerPrefs.SetInt (ask_key, (need_ask) ? 1 : 0);
		}
	}

	public bool IsEnabled()
	{
		return enable;
	}
	
	public void EnableDialog(bool _enable)
	{
		enable = _enable;

		dialog.SetActive (enable);
	}

	public void AskRate()
	{
		// Opens the dialog only while asking is enabled; otherwise it closes it.
		EnableDialog(need_ask);
	}

	public void RateLater()
	{
		EnableDialog (false);
	}
	
	public void RateNow()
	{
		need_ask = false;
		PlayerPrefs.SetInt (ask_key, (need_ask) ? 1 : 0);

		Application.OpenURL("market://details?id="+package_name);
		EnableDialog(false);
	}

	/// <summary>
	/// Opens the same store page as RateNow but keeps the asking flag unchanged.
	/// </summary>
	public void GoToRate()
	{
		Application.OpenURL("market://details?id="+package_name);
		
		EnableDialog(false);
	}
	
}
