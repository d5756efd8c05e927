// Stand-in for UnityEngine.Application, Debug and Screen.
namespace UnityEngine
{
    public enum RuntimePlatform { Android, IPhonePlayer, WP8Player, WindowsEditor, LinuxPlayer }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static void OpenURL(string url) { Player.Out.WriteLine("open " + url); }
        public static void Quit() { Player.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Player.Out.WriteLine(message); }
        public static void LogWarning(object message) { Player.Out.WriteLine("warning: " + message); }
    }

    /// <summary>
    /// Fixed 1280 x 720 here; Unity gives the real screen's pixels.
    /// </summary>
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }
}
