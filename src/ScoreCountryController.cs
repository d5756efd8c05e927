/*
 * Builds a two-column leaderboard of country flags and scores from ScoreManager's country totals,
 * sorted highest first, and starts the menu music; Release destroys the spawned rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreCountryController : BaseController {

	public static ScoreCountryController Instance;

	float dx = 2.5f;
	float dy = 2.5f;

	public GameObject country_score_prefab;
	public RectTransform country_score_parent;

	public AudioSource source;
	public AudioClip music;

	GameObject[] objects;

	void Awake () {
		Instance = this;
	}

	public override void Init () {
		int count = ScoreManager.Instance.countries_scores.Count;
		float _width = 14;
		// An odd count rounds up, for example 7 countries gives 4 rows and a height of 10, and 5
		// gives 3 rows.
		float _height = Mathf.Ceil ( count * 0.5f ) * dy;

		country_score_parent.sizeDelta = new Vector2 ( _width, _height );

		// Starts at the centre of the top row; with 4 rows the height is 10, so ty = 5 - 1.25 =
		// 3.75.
		float ty = _height * 0.5f - dy * 0.5f;


		objects = new GameObject[count];

		List <KeyValuePair<Sprite,int>> list = new List<KeyValuePair<Sprite, int>>();

		foreach ( KeyValuePair<string,int> pair in ScoreManager.Instance.countries_scores) {
			list.Add ( new KeyValuePair<Sprite, int> ( Countries.Instance.GetSpriteByName (pair.Key), pair.Value) );

		}

		// Comparing next to first sorts the list by score, highest first.
		list.Sort(delegate(KeyValuePair<Sprite, int> firstPair,
			KeyValuePair<Sprite, int> nextPair) {
			return nextPair.Value.CompareTo(firstPair.Value);
		});

		for ( int i = 0; i < count; i++ ) {

			KeyValuePair<Sprite,int> pair = list [i];

			GameObject clone = Instantiate ( country_score_prefab );
			Image image = clone.GetComponentInChildren<Image> ();
			Text txt_score  = clone.GetComponentInChildren<Text> ();

			image.sprite = pair.Key;
			image.SetNativeSize ();
			txt_score.text = pair.Value.ToString ();
			objects [i] = clone;

			RectTransform rect = clone.GetComponent <RectTransform> ();
			rect.SetParent (country_score_parent, false);
			// Even indices go in the left column at -dx and odd ones in the right at +dx; ty drops
			// only after an odd index, so each pair shares a row.
			rect.localPosition = new Vector3 ( i % 2 == 0 ? -dx : dx, ty ) ;

			if ( i % 2 == 1 ) {
				ty += -dy;
			}
		}

		// Moves the parent to world y = -_height/2, for example -5 for four rows.
		country_score_parent.position = new Vector3 ( 0, - _height * 0.5f, 0);

		AudioController.PlayMusic ( source, music );
	}

	Sprite GetSpriteByName ( string name ) {
		int count = Countries.Instance.countries_sprites.Length;
		for ( int i = 0; i < count; i++ ) {
			Sprite sprite = Countries.Instance.countries_sprites [i]; 
			if ( sprite.name == name ) {
				return sprite;
			}
		}
		return null;
	}

	/// <summary>
	/// Destroys every row spawned by Init, so Init must have run first.
	/// </summary>
	public override void Release () {
		for ( int i = 0; i < objects.Length; i++ ) {
			Destroy ( objects [i] );
		}
		objects = null;
	}
}
