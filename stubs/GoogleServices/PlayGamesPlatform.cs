// Stand-in for the Google Play Games plug-in: activating it changes nothing; sign-in and leaderboards go through
// the stand-in of UnityEngine.Social, which reaches no service.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        /// <summary>
        /// Empty here; the plug-in sets itself as Social.Active.
        /// </summary>
        public static void Activate() { }
    }
}
