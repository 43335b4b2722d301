/*
 * Wraps Unity's Social API to sign the player in, report achievement progress and leaderboard
 * scores, read back the player's own score, and open the platform's built-in screens. Init must
 * run first, because Activate makes Play Games the Social.Active implementation. Connect
 * authenticates and, on success, re-reports every entry from GetAchievements, then runs the
 * caller's callback and then the static OnConnected hook. Reporting methods do nothing while the
 * local user is signed out, and the UI methods connect first when needed.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class AchievementsManager : ICoreManager {

    /// <summary>
    /// Static, so every instance shares one subscriber; it receives the result of each
    /// authentication attempt, whether it succeeded or failed.
    /// </summary>
    public static Action<bool> OnConnected = null;

    public bool Init()
    {

        PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().
            EnableSavedGames().
            Build();

        PlayGamesPlatform.InitializeInstance(configuration);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        return true;
    }

    /// <summary>
    /// This version returns an empty map, so ReportAllAcquiredAchievements reports nothing unless a
    /// subclass returns achievement ids mapped to progress values.
    /// </summary>
    public virtual Dictionary<string,float> GetAchievements()
    {
        return new Dictionary<string, float>();
    }

    private void ReportAllAcquiredAchievements()
    {
        if (!Social.Active.localUser.authenticated)
        {
            return;
        }

        var achievements = GetAchievements();
        foreach (var rec in achievements)
        {
            ReportAchievement(rec.Key, rec.Value);
        }
    }

    public void ReportAchievement(string id, float progress)
    {
        if (!Social.Active.localUser.authenticated)
        {
            return;
        }

        Social.Active.ReportProgress(id, progress, OnProgressReported);
    }

    public void ReportScore(string id, long score)
    {
        if (!Social.Active.localUser.authenticated)
        {
            return;
        }

        Social.Active.ReportScore(score, id, OnScoreReported);
    }

    public void GetScore(string id, System.Action<List<long>> callback)
    {
        // Asks for one player-centered entry from the public all-time board, so the callback
        // receives a list with zero or one score.
        PlayGamesPlatform.Instance.LoadScores(id, LeaderboardStart.PlayerCentered, 1, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, (d) => OnScoresLoaded(d, callback));
    }

    private void OnScoresLoaded(LeaderboardScoreData scores, System.Action<List<long>> callback)
    {
        if (callback == null)
        {
            return;
        }

        // When the result is not Valid, the callback still runs, with an empty list.
        if (!scores.Valid)
        {
            callback(new List<long>());
            return;
        }

        callback(new List<long>() { scores.PlayerScore.value});
    }

    private void OnProgressReported(bool success)
    {
        if (success)
        {
            Debug.Log("Achievement was reported.");
        }
        else
        {
            Debug.Log("Failed to report achievement");
        }
    }

    private void OnScoreReported(bool success)
    {
        if (success)
        {
            Debug.Log("Score was reported.");
        }
        else
        {
            Debug.Log("Failed to report score");
        }
    }

    public void Connect()
    {
        Connect(null);
    }

    public void Connect(Action onConnected)
    {
        // When already authenticated, neither onConnected nor OnConnected runs, which is why the
        // UI methods check authentication before they call Connect.
        if (Social.Active.localUser.authenticated)
        {
            return;
        }

        Social.localUser.Authenticate((success) =>
        {
            if (success)
            {
                Debug.Log("Authenticated to the GameCenter");
                // Reports stored progress again right after sign-in, because ReportAchievement
                // ignored any calls made while signed out.
                ReportAllAcquiredAchievements();
                if (onConnected != null)
                {
                    onConnected();
                }
            }

            else
            {
                Debug.Log("Failed to authenticate to the GameCenter");
            }

            if (OnConnected != null)
            {
                OnConnected(success);
            }
        });
    }

    public void ShowAchievementsUI()
    {
        if (Social.Active.localUser.authenticated)
        {
            Social.Active.ShowAchievementsUI();
            return;
        }
        // If authentication fails, the achievements screen is never shown.
        Connect(() =>
        {
            Social.Active.ShowAchievementsUI();
        });
    }

    public void ShowLeaderboardUI()
    {
        if (Social.Active.localUser.authenticated)
        {
            Social.Active.ShowLeaderboardUI();
            return;
        }
        Connect(() =>
        {
            Social.Active.ShowLeaderboardUI();
        });
    }
}
