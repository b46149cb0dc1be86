// Stand-in for the SocialConnector package, the phone's share sheet: the shared text is printed.
namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text) => System.Console.WriteLine("share " + text);
    }
}
