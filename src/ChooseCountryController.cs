/*
 * Runs the two-step country pick: first your team, then the opponent. Init loads the saved pair
 * from Countries and places the marker objects. SetCountry moves the marker of the current step.
 * Next saves the current step and, after the opponent, switches to the Playground scene. The
 * playground flag is set by ChooseGameMode and cleared in Release.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseCountryController : BaseController {
	public static ChooseCountryController Instance;
	public AudioSource source;
	public AudioClip music;
    bool playground = false;
    bool your_country_choose = true;
    public Sprite choose_your_country;
    public Sprite choose_opponent_country;
    public SpriteRenderer title;
    public GameObject your_team_chooser;
    public GameObject opponent_team_chooser;
    Country current_your_country;
    Country current_opponent_country;
    
    public SpriteRenderer[] countries;
   
    void Awake() {
		Instance = this;
	}
    
    public void SetPlayground(bool _playground) {
        playground = _playground;
    }

    public bool GoToPlayground() {
        return playground;
    }

    public override void Init() {
        AudioController.PlayMusic(source, music, true);
        title.sprite = choose_your_country;
        your_team_chooser.SetActive(true);
        your_team_chooser.GetComponent<Animator>().SetBool("Choosen", false);
        opponent_team_chooser.SetActive(false);
        your_country_choose = true;
        current_your_country = Countries.Instance.GetYourCountry();
        current_opponent_country = Countries.Instance.GetOpponentCountry();
        your_team_chooser.transform.position = GetCountryPosition(current_your_country);
        opponent_team_chooser.transform.position = GetCountryPosition(current_opponent_country);
    }
    
    public override void Release() {
        playground = false;
    }

    public void Next() {
        if(your_country_choose) {
            your_country_choose = false;
            title.sprite = choose_opponent_country;
            Countries.Instance.SetYourCountry(current_your_country);
            // SetYourCountry has just moved the stored opponent to Argentina or England when the
            // two matched, so it is read back and its marker moved.
            if(current_your_country == current_opponent_country) {
                current_opponent_country = Countries.Instance.GetOpponentCountry();
                opponent_team_chooser.transform.position = GetCountryPosition(current_opponent_country);
            }
            opponent_team_chooser.SetActive(true);
            opponent_team_chooser.GetComponent<Animator>().SetBool("Choosen", false);
            your_team_chooser.GetComponent<Animator>().SetBool("Choosen", true);
        } else {
            Countries.Instance.SetOpponentCountry(current_opponent_country);
            opponent_team_chooser.GetComponent<Animator>().SetBool("Choosen", true);
            GameManager.Instance.LayoutTransition(GameManager.Scenes.Playground);
        }
    }

    /// <summary>
    /// Finds the scene renderer showing this country's sprite and returns its position, or the
    /// origin if none matches. As a Vector2 it carries no z.
    /// </summary>
    public Vector2 GetCountryPosition(Country country) {
        print(country);
        Sprite country_sprite = Countries.Instance.GetCountrySprite(country);
        for(int i=0; i<countries.Length; ++i) {
            if(countries[i].sprite == country_sprite) {
                return countries[i].transform.position;
            }
        }
        return Vector2.zero;
    }
    
    public void SetCountry(Country country) {
        if(your_country_choose) {
            current_your_country = country;
            your_team_chooser.transform.position = GetCountryPosition(current_your_country);
        } else {
            // Only the opponent marker is updated in this step, and only when the country differs
            // from the current one.
            if(current_opponent_country != country) {
                current_opponent_country = country;
                opponent_team_chooser.transform.position = GetCountryPosition(current_opponent_country);
            }
        }
    }
}
