// Stand-in for Google Play Games (a sign-in and leaderboard service, not rebuilt): sign-in and score
// reports answer success and print what they do.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static void Activate()
        {
            Social.Active = new PlayGamesPlatform();
        }

        public ILocalUser localUser
        {
            get { return this; }
        }

        public void Authenticate(Action<bool> callback)
        {
            Engine.print("play games: signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Engine.print("play games: score " + score + " to " + board);
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            Engine.print("play games: leaderboard");
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Engine.print("play games: leaderboard " + leaderboardId);
        }
    }
}
