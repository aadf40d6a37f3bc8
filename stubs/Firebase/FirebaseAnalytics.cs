// Stand-in for the Firebase Analytics service: an event is printed as "analytics: NAME".
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            System.Console.WriteLine("analytics: " + name);
        }
    }
}
