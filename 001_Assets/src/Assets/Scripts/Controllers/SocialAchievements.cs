/*
 * Signs the local user in to the social platform and then reports achievements to it as fully
 * unlocked. UnlockAchievement runs Activate first and calls DoUnlockAchievement only when sign-in
 * succeeds; any failure reaches the caller as callback(false). Activate refuses at once while
 * authPossible is false. It counts every sign-in callback, and a failure once that count passes
 * MaxAuthTryNum blocks later attempts until SetActivationPossibility is called. Platform ids that
 * reported successfully are cached, so repeat unlocks call back true without reporting again.
 */
using GooglePlayGames;
using EVTELIX.Network.Thrift.Model;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialAchievementsHelper : InjectTarget
{
    private const string ACHIEVEMENT_POSTFIX = "-google";
    List<string> _alreadyReportedAchievementIDs = new List<string>();
    /// <summary>
    /// Counts every sign-in callback, successes included. It is reset only by
    /// SetActivationPossibility.
    /// </summary>
    private int authTryNum;
    const int MaxAuthTryNum = 3;
    private bool authPossible = true;
    public void SetActivationPossibility(bool possibility)
    {
        authPossible = possibility;
        authTryNum = 0;
    }
    
    public virtual void Activate(Action<bool> callback)
    {
        if (!authPossible)
        {
            callback(false);
            return;
        }

        if (!Social.localUser.authenticated)
        {
            // Re-activates the platform before each sign-in attempt, with its debug logging
            // following the build type.
            Activate();

            Social.localUser.Authenticate((bool success) =>
            {
                ++authTryNum;
                // With three earlier callbacks the count becomes 4 on the next one, so a failure
                // there blocks further attempts. Failures at counts 1 to 3 leave sign-in possible.
                if (!success && authTryNum > MaxAuthTryNum)
                {
                    SetActivationPossibility(false);
                }
                callback(success);
            });
        }
        else
        {
            callback(true);
        }
    }

    private void Activate()
    {
        PlayGamesPlatform.DebugLogEnabled = Debug.isDebugBuild;
        PlayGamesPlatform.Activate();
    }

    public void UnlockAchievement(Achievement achievement, Action<bool> callback)
    {
        Activate((bool success) =>
        {
            if (success)
            {
                DoUnlockAchievement(achievement, callback);
            }
            else
            {
                callback(false);
            }
        });
    }

    private void DoUnlockAchievement(Achievement achievement, Action<bool> callback)
    {
        // The platform id is not stored on the achievement. It is read from Localization under the
        // prefix plus "-google", and a missing key fails the unlock.
        string backendID = achievement.Prefix() + ACHIEVEMENT_POSTFIX;
        if (Localization.instance.Contains(backendID))
        {
            string id = Localization.instance.Get(backendID);
            // The cache is held only in memory on this instance, so each new instance reports
            // again.
            if (_alreadyReportedAchievementIDs.Contains(id))
            {
                callback(true);
            }
            else
            {
                Social.ReportProgress(id, 100.0, success =>
                {
                    if (success)
                    {
                        _alreadyReportedAchievementIDs.Add(id);
                    }
                    callback(success);
                });
            }
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                UIScreenStaticManager.Alert("No Apple/Google achievement id in localization [" + backendID + "]");
            }
            
            callback(false);
        }
    }

    public void ResetAllAchievements()
    {
        
    }

}
