// Stand-in for Google Play Games Services 0.9.x (GooglePlayGames, .BasicApi, .OurUtils): signs in to the stand-in game service.
using System;
using UnityEngine.SocialPlatforms;

// The platform signs in through the same stand-in game service as UnityEngine.Social (UnityEngine.Social.cs).
// Test-only: PlayGamesPlatform.setSignInFails(true) makes every sign-in fail.
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames.OurUtils
{
    public static class PlatformUtils
    {
        public static bool Supported { get { return true; } }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;

        PlayGamesPlatform() { }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null) instance = new PlayGamesPlatform();
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null) instance = new PlayGamesPlatform();
        }

        // Makes this platform the one behind UnityEngine.Social; both already use the stand-in game service.
        public static PlayGamesPlatform Activate() { return Instance; }

        // Test-only: while true, every sign-in attempt fails (and the player is signed out).
        public static void setSignInFails(bool fails) { GameService.signInFails = fails; }

        public void Authenticate(Action<bool> callback, bool silent)
        {
            GameService.authenticate(callback);
        }
    }
}
