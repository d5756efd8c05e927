// Stand-in for the Google Analytics plugin's behaviour: nothing is sent, each call is printed.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    public static GoogleAnalytics Instance;

    void Awake()
    {
        Instance = this;
    }

    public void LogEvent(string category, string action, string label, long value)
    {
        Player.Out.WriteLine("analytics event " + category + ", " + action + ", " + label + ", " + value);
    }

    public void LogScreen(string title)
    {
        Player.Out.WriteLine("analytics screen " + title);
    }
}
