/*
 * Handles sign-in, registration and profile edits against the game server client, and keeps
 * settings.Profile in step with the server. The password, Facebook and registration login paths
 * each end in SyncProfile. SyncProfile runs the profile and settings through an Updater, makes
 * that profile the current one, and then downloads bundle updates. Profile edits build an
 * UpdateProfileRequest and go through the private UpdateProfile. UpdateProfile stamps the current
 * profile's Version on the request and merges any profile the server sends back. Each public call
 * runs inside errorHandler.Execute, whose callback receives the exception, usually right after the
 * caller's own onError.
 */
using EVTELIX;
using EVTELIX.Network;
using EVTELIX.Network.Thrift.Model;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using Profile = EVTELIX.Profile;
using EVTELIX.Util;

using System;

using UnityEngine;

public class PlayerManager : InjectTarget {
	[Inject]
	private Client client;

	[Inject]
	private Settings settings;

	[Inject]
	private FacebookClient facebookClient;

	[Inject]
	private BundleDownloadManager bundleDownloadManager;

	[Inject]
	private UIAssetManager assetManager;

	[Inject]
	private CarAssetManager carAssetManager;

	[Inject]
	private ErrorHandler errorHandler;
	
	[Inject]
	private ApplicationEventDispatcher applicationEventDispatcher;

	public PlayerManager()
	{
		// The current profile is re-synced from the server each time the application resumes.
		applicationEventDispatcher.OnResume += SyncProfile;
	}

	private void SyncProfile()
	{
		// There is nothing to sync until a login has set a current profile; the loading screen is
		// hidden from the sync's success callback.
		if (settings.Profile != null)
		{
			UIScreenStaticManager.ShowLoadingScreen();
			SyncProfile(settings.Profile,
			            delegate()
			            {
							UIScreenStaticManager.HideLoadingScreen();	
			            });
		}
	}

	public void LoginCurrentProfile(Action<bool> onSuccess, Action onFailure)
	{
		// onSuccess goes straight to the client, so its bool comes from client.Login; on failure
		// the error handler gets the exception before the caller's onFailure runs.
		errorHandler.Execute(
			delegate (Action<Exception> onError)
			{
				client.Login(settings.Profile.Id,
				             settings.Profile.PasswordHash,
				             onSuccess,
								delegate(Exception exception)
								{
									onError(exception);
									onFailure();
								});
				
			});
	}

	public void Login(String username, String password, Action onSuccess, Action onError)
	{
		errorHandler.Execute(
			delegate (Action<Exception> onFailure)
			{
				client.Login(username,
				             Password.HashPassword(password),
				             delegate(long userId, byte[] hash)
				             {
					Profile profile;
					// A profile already stored under this username is reused, so its local data
					// survives; otherwise a new profile is bound to the server's user id. In both
					// cases the returned hash replaces the stored one.
					if (settings.Profiles.ContainsKey(username))
						profile = settings.Profiles[username];
					else
					{
						profile = new Profile(settings);
						profile.Id = userId;
					}
					profile.PasswordHash = hash;
					// The profile only becomes settings.Profile once SyncProfile succeeds.
					SyncProfile(profile, onSuccess);
				},
					delegate(Exception exception)
					{
						onError();
						onFailure(exception);
					});
				
			});

	}

	public void InvalidateActiveSession()
	{
		client.InvalidateActiveSession();
	}

	public void LoginFacebook(Action onSuccess, Action onError)
	{
		errorHandler.Execute(
			delegate (Action<Exception> onFailure)
			{
				facebookClient.Login(
					delegate(String token, String facebookId)
						{
							client.FacebookLogin (token, 
								delegate (long userId, byte[] hash) {
									Profile profile = settings.Profile;
									// The current profile is kept only if it belongs to the user
									// the server returned; logging into another account through
									// Facebook starts a fresh profile.
									if (profile == null || profile.Id != userId) 
									{
										profile = new Profile(settings);
										profile.Id = userId;
									}
									profile.PasswordHash = hash;
									SyncProfile (profile, onSuccess);
								},
								delegate (Exception exception) {
									onError();
									onFailure(exception);
								});
						},
					delegate(Exception exception)
						{
							onError();
							onFailure(exception);
						});
			});
	}

	public void RegisterPlayerAndLogin(Action onSuccess, Action onError)
	{
		// The profile is created before the request so the success callback can fill in the new id
		// and hash.
		Profile prof = new Profile(settings);

		errorHandler.Execute(
			delegate (Action<Exception> onFailure)
			{
				client.RegisterUserAndLogin(delegate(long userId, byte[] hash) 
				                            {
					prof.Id = userId;
					prof.PasswordHash = hash;
					
					SyncProfile(prof, onSuccess);
				}, delegate(Exception exception) 
				             {
					onError();
					onFailure(exception);
				});
				
			});
	}

	public void RegisterInvitedUserAndLogin(String inviteKey, Action onSuccess, Action onError)
	{
		Profile prof = new Profile(settings);
		
		errorHandler.Execute(
			delegate (Action<Exception> onFailure)
			{
				client.RegisterUserAndLogin(delegate(long userId, byte[] hash) 
				                            {
					prof.Id = userId;
					prof.PasswordHash = hash;
					
					SyncProfile(prof, onSuccess);
				}, delegate(Exception exception) 
				             {
					onError();
					onFailure(exception);
				});
				
			});
	}

	public void SyncProfile(Profile prof, Action onSuccess)
	{
		// Failures still reach the error handler's callback; the caller just gets no separate
		// error notice.
		SyncProfile (prof, onSuccess, delegate() {});
	}

	public void SyncProfile(Profile prof, Action onSuccess, Action onError)
	{
		errorHandler.Execute(
			delegate (Action<Exception> onFailure)
			{
				// The profile and settings are queued on one Updater and run against the client.
				// On success the profile is installed as settings.Profile before the bundle
				// download starts, so code run from onSuccess already sees it.
				new Updater()
				   .Request(prof)
				   .Request(settings)
					.Update(client, delegate() {
						settings.Profile = prof;
						bundleDownloadManager.DownloadUpdates(onSuccess, delegate() 
						{
							// This second callback of DownloadUpdates reloads the currently loaded
							// scene instead of calling onSuccess.
							UIScreenStaticManager.LoadScene(Application.loadedLevelName);
						});
					}, delegate (Exception ex) 
						{
							onError();
							onFailure(ex);
						});
			});
	}

	public void PassRecovery(String login, Action<bool> onSuccess)
	{
		errorHandler.Execute(
			delegate(Action<Exception> onFailure)
			{
				// onFailure comes straight from the error handler, because this method takes no
				// caller error callback.
				client.PasswordReset (login, onSuccess, onFailure);
			});
	}

	public void ChangeEmail(String newEmail, bool subscribe, Action onSuccess, Action onError) 
	{
		UpdateProfileRequest request = new UpdateProfileRequest();
		request.Email = newEmail;
		request.SubscribedToMarketingBullshit = subscribe;

		errorHandler.Execute(
			delegate(Action<Exception> onFailure)
			{
				UpdateProfile (request, onSuccess, 
				    delegate(Exception exception) 
				    {
						onError();
						onFailure (exception);
				    });

			});

	}

	public void ChangeSubscription(bool subscribed, Action onSuccess, Action onError)
	{
		UpdateProfileRequest request = new UpdateProfileRequest();
		request.SubscribedToMarketingBullshit = subscribed;
		
		errorHandler.Execute(
			delegate(Action<Exception> onFailure)
			{
				UpdateProfile (request, onSuccess, 
				               delegate(Exception exception) 
				               {
					onError();
					onFailure (exception);
				});
				
			});
	}

	public void ChangePassword(String newPassword, String oldPassword, Action onSuccess, Action onError)
	{
		UpdateProfileRequest request = new UpdateProfileRequest();
		// Passwords are hashed locally before sending; a null oldPassword leaves OldPasswordHash
		// unset.
		request.NewPasswordHash = Password.HashPassword(newPassword);
		if (oldPassword != null)
			request.OldPasswordHash = Password.HashPassword(oldPassword);

		errorHandler.Execute(
			delegate(Action<Exception> onFailure)
			{
				UpdateProfile (request, delegate() {
					// The stored hash is derived locally from the sent hash and the profile id, so
					// later LoginCurrentProfile calls send this value.
					settings.Profile.PasswordHash = Password.RehashPassword(request.NewPasswordHash, settings.Profile.Id);
					settings.Profile.PasswordSet = true;
					onSuccess();
				},
				   delegate(Exception exception) 
				   {
						onError();
						onFailure (exception);
				   });
				
			});

	}

	public void ChangeUsername(String username, Action onSuccess, Action onError)
	{
		UpdateProfileRequest request = new UpdateProfileRequest();
		request.Username = username;
		
		errorHandler.Execute(
			delegate(Action<Exception> onFailure)
			{
				UpdateProfile (request, delegate() {
					// Profiles is keyed by username, so the entry is moved: the old key is removed
					// and the profile is stored under the new name, which is the key Login looks
					// up.
					settings.Profiles.Remove(settings.Profile.Username);
					settings.Profile.Username = username;
					settings.Profiles[settings.Profile.Username] = settings.Profile;
					onSuccess();
				},
				   delegate(Exception exception) 
				   {
						onError();
						onFailure (exception);
				   });
				
			});
	}

	public void ConnectFacebook(Action<String> onSuccess)
	{
		errorHandler.Execute(
			delegate(Action<Exception> onFailure)
			{
				// The Facebook login supplies the id written to the server profile; if that update
				// fails, the Facebook session is logged out again.
				facebookClient.Login(
					delegate(String token, String facebookId)
					{
							UpdateProfileRequest request = new UpdateProfileRequest();
							request.FacebookId = facebookId;
							
							UpdateProfile (request,
							               delegate() {
								settings.Profile.FacebookId = facebookId;
								onSuccess(facebookId);
							},
								delegate(Exception exception) {
									facebookClient.Logout();
									onFailure(exception);
							});
					},
					onFailure);
			});

	}

	public void DisconnectFacebook(Action onSuccess)
	{
		UpdateProfileRequest request = new UpdateProfileRequest();
		// An empty FacebookId in the request unlinks the account; on success the local field is
		// set to null.
		request.FacebookId = String.Empty;
		
		errorHandler.Execute(
			delegate(Action<Exception> onFailure)
			{
				UpdateProfile (request,
				               delegate() {
					settings.Profile.FacebookId = null;
					onSuccess();
				},
				               onFailure);
			});

		// Logout runs as soon as the request has been started, without waiting for the server's
		// reply.
		facebookClient.Logout();
	}

	public void SetClan(int clan, Action onSuccess)
	{
		// The clan is changed locally before the request is sent, so the local value stays changed
		// whether or not the update succeeds.
		settings.Profile.Clan = clan;
			
		UpdateProfileRequest request = new UpdateProfileRequest();
		request.Clan = clan;

		errorHandler.Execute(
			delegate(Action<Exception> onFailure)
			{
				UpdateProfile (request, onSuccess, onFailure);
			});
	}

	private void UpdateProfile(UpdateProfileRequest request, Action onSuccess, Action<Exception> onFailure)
	{
		// The profile is captured at call time, so the response merges into this profile even if
		// settings.Profile changes in the meantime.
		Profile profile = settings.Profile;
		// Every edit carries the profile's Version; merging the returned profile afterwards keeps
		// that version current for the next edit.
		request.Version = profile.Version;
	
		client.UpdateProfile (request, 
			delegate(UpdateProfileResponse response) {
				// onSuccess runs before the returned profile is merged in, and the merge happens
				// only when the Thrift response actually sets its profile field.
				onSuccess();
				
				if (response.__isset.profile)
					profile.Update(response.Profile, false);
			}, onFailure);
	}
}
