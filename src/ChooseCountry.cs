/*
 * Touch handler on a country sprite that looks up the Country matching the sprite's name and
 * passes it to the chooser.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseCountry : InputBase
{
    public override bool OnTouchDown(Vector2 point)
    {
        SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
        Country country = Countries.Instance.GetCountryByName(renderer.sprite.name);
        ChooseCountryController.Instance.SetCountry(country);
        return true;
    }
}
