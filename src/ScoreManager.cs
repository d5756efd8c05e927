using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Best score of each game mode and running total of each country, kept in PlayerPrefs.
/// </summary>
public class ScoreManager : MonoBehaviour {

	public static ScoreManager Instance;

	/// <summary>
	/// Total of every country in Countries' table, by its name.
	/// </summary>
	public Dictionary<string, int> countries_scores;

	Dictionary<GameMode, int> scores;

	void Awake () {
		Instance = this;
	}

	/// <summary>
	/// Reads the names from Countries' table, which its constructor fills.
	/// </summary>
	public void Init () {
		scores = new Dictionary<GameMode, int> ();
		foreach ( GameMode mode in System.Enum.GetValues ( typeof ( GameMode ) ) ) {
			scores [mode] = PlayerPrefs.GetInt ( "score_" + mode, 0 );
		}
		countries_scores = new Dictionary<string, int> ();
		foreach ( string name in Countries.Instance.countries.Values ) {
			countries_scores [name] = PlayerPrefs.GetInt ( "country_score_" + name, 0 );
		}
	}

	public int GetScore ( GameMode mode ) {
		return scores [mode];
	}

	/// <summary>
	/// Keeps the higher of the stored best and the new score.
	/// </summary>
	public void SetScore ( GameMode mode, int score ) {
		scores [mode] = Mathf.Max ( scores [mode], score );
	}

	public int GetScoreCountry ( Country country ) {
		return countries_scores [Countries.Instance.countries [country]];
	}

	public void AddCountryScore ( Country country, int score ) {
		countries_scores [Countries.Instance.countries [country]] += score;
	}

	/// <summary>
	/// The callback applies a round's changes to the country totals.
	/// </summary>
	public void UpdateScores ( Callback callback ) {
		callback ();
	}

	/// <summary>
	/// Writes to PlayerPrefs only; PlayerPrefs.Save puts them on disk.
	/// </summary>
	public void SaveScores () {
		foreach ( KeyValuePair<GameMode, int> pair in scores ) {
			PlayerPrefs.SetInt ( "score_" + pair.Key, pair.Value );
		}
		foreach ( KeyValuePair<string, int> pair in countries_scores ) {
			PlayerPrefs.SetInt ( "country_score_" + pair.Key, pair.Value );
		}
	}
}
