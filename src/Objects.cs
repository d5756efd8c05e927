/*
 * Reads and writes the color of a GameObject through whichever of SpriteRenderer, Image and Text
 * it carries, so callers can fade sprites and UI alike. Color is a value type, so each change
 * copies the color, edits it and assigns it back to the component.
 */
using UnityEngine;
using UnityEngine.UI;

/*
* Класс для описания вспомагательных методов для игровых объектов
*/
public static class Objects
{
    /// Change alpha of the game object
    public static void SetAlpha(GameObject obj, float alpha)
    {
        // Each of the three component types is updated if present, so an object with both an Image
        // and a Text gets the same alpha on both.
        SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
        if(sr != null)
        {
            Color c = sr.color;
            c.a = alpha;
            sr.color = c;
        }
        Image img = obj.GetComponent<Image>();
        if(img != null)
        {
            Color c = img.color;
            c.a = alpha;
            img.color = c;
        }
        Text txt = obj.GetComponent<Text>();
        if(txt != null)
        {
            Color c = txt.color;
            c.a = alpha;
            txt.color = c;
        }
    }
    /// <summary>
    /// Checks SpriteRenderer, then Image, then Text, and returns the first color found; an object
    /// with none of these yields white.
    /// </summary>
    private static Color GetObjectColor(GameObject obj)
    {
        SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
        if(sr != null)
        {
            return sr.color;
        }
        Image img = obj.GetComponent<Image>();
        if(img != null)
        {
            return img.color;
        }
        Text txt = obj.GetComponent<Text>();
        if(txt != null)
        {
            return txt.color;
        }
        return Color.white;
    }
    private static void SetObjectColor(GameObject obj, Color color)
    {
        // As in SetAlpha, every matching component receives the color, not only the first.
        SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
        if(sr != null)
        {
            sr.color = color;
        }
        Image img = obj.GetComponent<Image>();
        if(img != null)
        {
            img.color = color;
        }
        Text txt = obj.GetComponent<Text>();
        if(txt != null)
        {
            txt.color =  color;
        }
    }
}
