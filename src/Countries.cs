/*
 * Maps the Country enum to names, and keeps your and the opponent's country in PlayerPrefs under
 * two keys. It also finds country and flag sprites by name. Init must run before the getters
 * return the saved choice.
 */
using UnityEngine;
using System.Collections.Generic;

public class Countries : MonoBehaviour {
    /// <summary>
    /// Filled in the constructor, with each name spelled the same as its enum member.
    /// </summary>
    public readonly Dictionary<Country, string> countries;
	
    public static Countries Instance;
    Country current_your_country;
    Country current_opponent_country;
    public Sprite[] countries_sprites;
    public Sprite[] countries_flags_sprites;
    
    string your_country_key;
    string opponent_country_key;

    public Countries()
    {
        countries = new Dictionary<Country, string>();
        countries.Add(Country.Algeria         , "Algeria");
        countries.Add(Country.Argentina       , "Argentina");
        countries.Add(Country.Australia       , "Australia");
        countries.Add(Country.Belgium         , "Belgium");
        countries.Add(Country.Brazil          , "Brazil");
        countries.Add(Country.Cameroon        , "Cameroon");
        countries.Add(Country.Chile           , "Chile");
        countries.Add(Country.Colombia        , "Colombia");
        countries.Add(Country.CostaRica       , "CostaRica");
        countries.Add(Country.Crotia          , "Crotia");
        countries.Add(Country.Ecuador         , "Ecuador");
        countries.Add(Country.England         , "England");
        countries.Add(Country.France          , "France");
        countries.Add(Country.Germany         , "Germany");
        countries.Add(Country.Ghana           , "Ghana");
        countries.Add(Country.Greece          , "Greece");
        countries.Add(Country.Honduras        , "Honduras");
        countries.Add(Country.Iran            , "Iran");
        countries.Add(Country.Italy           , "Italy");
        countries.Add(Country.IvoryCoast      , "IvoryCoast");
        countries.Add(Country.Japan           , "Japan");
        countries.Add(Country.Korea           , "Korea");
        countries.Add(Country.Mexico          , "Mexico");
        countries.Add(Country.Netherlands     , "Netherlands");
        countries.Add(Country.Nigeria         , "Nigeria");
        countries.Add(Country.Portugal        , "Portugal");
        countries.Add(Country.Russia          , "Russia");
        countries.Add(Country.Spain           , "Spain");
        countries.Add(Country.Switzerland     , "Switzerland");
        countries.Add(Country.Ukraine         , "Ukraine");
        countries.Add(Country.Uruguay         , "Uruguay");
        countries.Add(Country.USA             , "USA");

        your_country_key = "CurrentYourCountry";
        opponent_country_key = "CurrentOpponentCountry";
    }

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        // The defaults apply only when no choice has been saved yet.
        current_your_country = (Country)PlayerPrefs.GetInt(your_country_key, (int)Country.Germany);
        current_opponent_country = (Country)PlayerPrefs.GetInt(opponent_country_key, (int)Country.Brazil);
    }

    /// <summary>
    /// Linear search over the values; an unknown name prints a warning and returns the cast value
    /// 100.
    /// </summary>
    public Country GetCountryByName(string country_name)
    {
        foreach(KeyValuePair<Country, string> entry in countries) {
            if(entry.Value == country_name) {
                return entry.Key;
            }
        }

        print("WARNING: Coutry with name '" + country_name + "' doesn't exist");

        return (Country)100;
    }

    public void SetYourCountry(Country country)
    {
        current_your_country = country;
        PlayerPrefs.SetInt(your_country_key, (int)current_your_country);
        // If you pick the stored opponent, the opponent moves to Argentina, or to England when you
        // chose Argentina. Both teams then differ, and both are saved.
        if(current_your_country == current_opponent_country) {
            if(current_your_country != Country.Argentina) {
                SetOpponentCountry(Country.Argentina);
            } else {
                SetOpponentCountry(Country.England);
            }
        }
    }

    public void SetOpponentCountry(Country country)
    {
        current_opponent_country = country;
        PlayerPrefs.SetInt(opponent_country_key, (int)current_opponent_country); 
    }

    public Country GetYourCountry()
    {
        return current_your_country;
    }

    public Country GetOpponentCountry()
    {
        return current_opponent_country;
    }

    /// <summary>
    /// Uses the enum's ToString, so a sprite is found only when its asset name equals the member
    /// name.
    /// </summary>
    public Sprite GetCountrySprite(Country country)
    {
        string country_name = country.ToString();
        return GetSpriteByName(country_name);
    }

    /// <summary>
    /// Flag of your country, matched by sprite name; null if no flag sprite has that name.
    /// </summary>
    public Sprite GetCurrentFlag()
    {
        string current = current_your_country.ToString();
        for(int i=0; i<countries_flags_sprites.Length; ++i) {
            if(countries_flags_sprites[i].name == current) {
                return countries_flags_sprites[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null when no sprite has the name.
    /// </summary>
    public Sprite GetSpriteByName(string name)
    {
        for(int i=0; i<countries_sprites.Length; ++i) {
            if(countries_sprites[i].name == name) {
                return countries_sprites[i];
            }
        }
        return null;
    }
}
