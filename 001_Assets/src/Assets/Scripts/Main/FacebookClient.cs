/*
 * Wraps the Facebook SDK so that each public operation first makes sure FB.Init has finished, then
 * runs its SDK calls. Login either reuses an existing session after asking the user, or starts a
 * new login and reports the access token and user id. ShareRace builds the localized text and
 * picture URL first, then logs in if needed and posts a feed story. Failures reach the caller's
 * onFailure as a FacebookException.
 */
using Facebook;
using UnityEngine;
using System;

public class FacebookClient
{
    /// <summary>
    /// Set only inside the FB.Init callback, so a call made before that callback fires still goes
    /// through FB.Init.
    /// </summary>
    private bool initialized;
    
    private void InitAndRun(InitDelegate action)
    {
        if (initialized)
        {
            action();
            return;
        }
        // The action is deferred until the SDK reports that initialization is done.
        FB.Init(() => {
            initialized = true;
            action();
        });
    }
    
    public virtual void Login(Action<string, string> onSuccess, Action<Exception> onFailure)
    {
        InitAndRun(()=> {
            if (FB.IsLoggedIn)
            {
                var loc = Localization.instance;
                // When a session already exists, the user chooses: the first callback logs out
                // without calling onSuccess or onFailure, and the second reports the existing
                // token and user id.
                UIScreenStaticManager.Confirm(loc.Get("facebookConfirmLogout"), loc.Get("facebookLogout"), loc.Get("facebookContinue"),
                    () => {
                        Logout();
                    }, () => {
                        onSuccess(FB.AccessToken, FB.UserId);
                    });
            }
            else
            {
                LoginInternal(onSuccess, onFailure);
            }
        });
    }
    
    /// <summary>
    /// Expects FB.Init to have completed; the public callers reach it only through InitAndRun.
    /// </summary>
    private void LoginInternal(Action<string, string> onSuccess, Action<Exception> onFailure)
    {
        if (FB.IsLoggedIn)
        {
            onSuccess(FB.AccessToken, FB.UserId);
            return;
        }
        FacebookDelegate cb = (FBResult result) =>
        {
            if (FB.IsLoggedIn)
            {
                onSuccess(FB.AccessToken, FB.UserId);
            }
            else
            {
                // The exception message joins the SDK error and response text with a colon.
                onFailure(new FacebookException(result.Error + ":" + result.Text));
            }
        };
        // An empty string is passed as the permission scope.
        FB.Login(string.Empty, cb);
    }
    
    public void Logout()
    {
        InitAndRun(FB.Logout);
    }
    
    public void ShareRace(GameEvent gameEvent, Action onSuccess, Action<Exception> onFailure)
    {
        // The last race of an event selects the "Important" variants of the link name, the
        // description and the picture.
        var important = gameEvent.IsLastRace();
        
        var loc = Localization.instance;
        var linkName = loc.Get("facebookShareLinkName" + (important ? "Important" : string.Empty));

        // Random.Range with integer bounds excludes the upper bound, so the key suffix is 0 to 3,
        // for example "facebookShareDescriptionImportant2".
        var description = loc.Get("facebookShareDescription" + (important ? "Important" + UnityEngine.Random.Range(0, 4) : string.Empty));
        description = description.Replace("<event_name>", loc.Get(gameEvent.Type.ToString()));

        // Important shares use a picture named after the lowercased event type; all others use the
        // logo.
        var picture = "https://s3-us-west-2.amazonaws.com/evtelix/fb-icons/" + (important ? gameEvent.Type.ToString().ToLower() : "logo") + ".png";
        
        InitAndRun(() => {
            // Logging in inside the share makes sure a session exists before FB.Feed; a login
            // failure goes to the same onFailure.
            LoginInternal((string token, string userId) => {
                var link = loc.Get("facebookShareLink" + UnityEngine.Random.Range(0, 4));
                FB.Feed(FB.UserId,
                    "http://www.racing-site.example", linkName,
                    loc.Get("facebookShareCaption" + UnityEngine.Random.Range(0, 4)) /* caption */, description, picture, string.Empty /* action name */, link, "http://www.racing-site.example",
                    string.Empty /* ref */, null /* additional media */, (FBResult result) => {
                        // Only a non-null Error counts as failure.
                        if (result.Error != null)
                        {
                            onFailure(new FacebookException(result.Error));
                        }
                        else
                        {
                            onSuccess();
                        }
                    });
            }, onFailure);
        });
    }
}
public class FacebookException : Exception {
    public FacebookException(string message)
        : base(message)
    { }
}
