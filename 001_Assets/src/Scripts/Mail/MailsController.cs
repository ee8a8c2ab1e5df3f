/*
 * Keeps the profile's inbox and sent-items lists in step with the server, and sends mail. Every
 * server call goes through ErrorHandler.Execute, which supplies the failure callback. Syncing
 * sends the ids already held and appends the mails the server reports as added. Deleting sends the
 * held ids plus the ids to remove and drops mails locally only on success, while the caller's
 * callback runs on success and failure alike. Loading the "Map" level triggers a light inbox
 * check, which leads to a full sync only when the server reports one is needed.
 */
using UnityEngine;
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;
using System.Text;
using System;



public class MailsController : InjectTarget {
	[Inject]
	private EVTELIX.Network.Client _client;
	[Inject]
	private EVTELIX.Settings _settings;
	[Inject]
	private ErrorHandler _errorHandler;
	[Inject]
    private ApplicationEventDispatcher _appEventDispatcher;
	[Inject]
	private FlurryAnalytics flurryAnalytics;
	
	public static uint MaxMails = 50;
	
	/// <summary>
	/// Every mail type starts as shown (true).
	/// </summary>
	private Dictionary<MailType, bool> _filterList = new Dictionary<MailType, bool>
		{
			{ MailType.SYSTEM, true },
			{ MailType.ORDINARY, true },
			{ MailType.GROUP, true },
			{ MailType.SUPPORT, true },
			{ MailType.INVITE, true },
			{ MailType.GIFT, true },
			{ MailType.FROM_DEVELOPERS, true } 		
		};
	
	public Dictionary<MailType, bool> filterList
	{
		get
		{
			return _filterList;
		}
	}
    
	/// <summary>
	/// The dispatcher is used inside the constructor body, so it has to be injected before this
	/// body runs.
	/// </summary>
	public MailsController ()
	{
		_appEventDispatcher.OnLevelLoaded += delegate() {
			if (Application.loadedLevelName == "Map")
			{
				CheckInbox();
			}
		};
	}
	
	public void ResetFiltering()
	{
		// Sets every MailType value to true, adding an entry for any value missing from the
		// dictionary.
		foreach (MailType value in Enum.GetValues(typeof(MailType)))
		{
			filterList[value] = true;	
		}
	}
	
	public void SyncInbox(Action onSynced = null)
	{
		_errorHandler.Execute(
			delegate(Action<Exception> onFailure)
			{
				List<long> lastIds = _settings.Profile.Mail.GetInboxIds();
				
				_client.SyncMail(MailBoxType.INBOX, lastIds, null, 
					delegate(SyncMailResponse response) {
						OnMailsInboxSynced(response);
						if (onSynced != null)
						{
							onSynced();
						}
					},
					delegate(Exception exception) {
						onFailure(exception);
						UIScreenStaticManager.HideLoadingScreen();
					}
				);
			}
		);
	}
	
	protected void OnMailsInboxSynced(SyncMailResponse response)
	{
		// A full mailbox only raises an alert; the added mails are still stored.
		if (response.MailServiceError == MailServiceError.MAILBOX_FULL)
		{
			UIScreenStaticManager.Alert(Localization.instance.Get("MAILBOX_FULL"));
		}
		
		_settings.Profile.Mail.AddInboxRange(response.AddedMails);
	}
	
	public void CheckInbox()
	{
		// Without a profile, no check is made.
		if (_settings.Profile != null)
		{
			_errorHandler.Execute(
				delegate(Action<Exception> onFailure)
				{
					// Sends only the local inbox count and newest id, and OnInboxChecked starts a
					// full sync if the server says one is needed.
					_client.CheckMail(MailBoxType.INBOX, _settings.Profile.Mail.CountInbox(), _settings.Profile.Mail.LastInboxId(), OnInboxChecked, onFailure);
				}
			);
		}
	}
	
	private void OnInboxChecked (bool needSync)
	{
		if (needSync)
		{
			SyncInbox();
		}
	}
	
	private void RemoveInboxMail(Mail mailData)
	{
		_settings.Profile.Mail.RemoveInbox(mailData);
	}
	
	public void DeleteInboxMail(Mail mailData, Action callback)
	{
		_errorHandler.Execute(
			delegate(Action<Exception> onFailure)
			{
				List<long> removeIds = new List<long> { mailData.Id };
				// The removal rides on a sync request carrying the current inbox ids. Local
				// removal waits for success, and any added mails in the response are not stored
				// here.
				_client.SyncMail(MailBoxType.INBOX, _settings.Profile.Mail.GetInboxIds(), removeIds, 
					delegate(SyncMailResponse response) {
						RemoveInboxMail(mailData);
						callback();
					},
					delegate(Exception exception) {
						onFailure(exception);
						// The callback also runs after a failure, so the caller hears back either
						// way.
						callback();
					}
				);
			}
		);
	}
	
	private void RemoveInboxMails(List<long> mailIDs)
	{
		_settings.Profile.Mail.RemoveInboxMails(mailIDs);
	}
	
	public void DeleteInboxMails(List<long> mailIDs, Action callback)
	{
		_errorHandler.Execute(
			delegate(Action<Exception> onFailure)
			{
				_client.SyncMail(MailBoxType.INBOX, _settings.Profile.Mail.GetInboxIds(), mailIDs, 
					delegate(SyncMailResponse response) {
						RemoveInboxMails(mailIDs);
						callback();
					},
					delegate(Exception exception) {
						onFailure(exception);
						callback();
					}
				);
			}
		);
	}
	
	/// <summary>
	/// Follows the same flow as SyncInbox, but for the sent-items box.
	/// </summary>
	public void SyncOutbox(Action onSynced = null)
	{
		_errorHandler.Execute(
			delegate(Action<Exception> onFailure)
			{
				List<long> lastIds = _settings.Profile.Mail.GetOutboxIds();
				
				_client.SyncMail(MailBoxType.SENT_ITEMS, lastIds, null, 
					delegate(SyncMailResponse response) {
						OnMailsOutboxSynced(response);
						if (onSynced != null)
						{
							onSynced();
						}
					},
					delegate(Exception exception) {
						onFailure(exception);
						UIScreenStaticManager.HideLoadingScreen();
					}
				);
			}
		);
	}
	
	private void OnMailsOutboxSynced (SyncMailResponse response)
	{
		if (response.MailServiceError == MailServiceError.MAILBOX_FULL)
		{
			UIScreenStaticManager.Alert(Localization.instance.Get("MAILBOX_FULL"));
		}
		
		_settings.Profile.Mail.AddOutboxRange(response.AddedMails);

	}
	
	private void RemoveOutboxMail(Mail mailData)
	{
		_settings.Profile.Mail.RemoveOutbox(mailData);
	}
	
	public void DeleteOutboxMail(Mail mailData, Action callback)
	{
		_errorHandler.Execute(
		delegate(Action<Exception> onFailure)
		{
			List<long> removeIds = new List<long> { mailData.Id };
				_client.SyncMail(MailBoxType.SENT_ITEMS, _settings.Profile.Mail.GetOutboxIds(), removeIds, 
					delegate(SyncMailResponse response) {
						RemoveOutboxMail(mailData);
						callback();
					},
					delegate(Exception exception) {
						onFailure(exception);
						callback();
					}
				);
			}
		);
	}
	
	private void RemoveOutboxMails(List<long> mailIDs)
	{
		_settings.Profile.Mail.RemoveOutboxMails(mailIDs);
	}
	
	public void DeleteOutboxMails(List<long> mailIDs, Action callback)
	{
		_errorHandler.Execute(
			delegate(Action<Exception> onFailure)
			{
				_client.SyncMail(MailBoxType.SENT_ITEMS, _settings.Profile.Mail.GetOutboxIds(), mailIDs, 
					delegate(SyncMailResponse response) {
						RemoveOutboxMails(mailIDs);
						callback();
					},
					delegate(Exception exception) {
						onFailure(exception);
						callback();
					}
				);
			}
		);
	}
	
	public void SendMail(long recipientId, string theme, string body, bool keepInSent, Action callback)
	{
		Mail mail = new Mail();
		MailAddress recipientAddress = new MailAddress();
		recipientAddress.Type = MailAddressType.PERSONAL;
		recipientAddress.Id = recipientId;

        
		// Recipient id 0 marks a support mail, and any other id gives an ordinary one.
		if (recipientId == 0) {
			mail.Type = MailType.SUPPORT;	
		} else {
			mail.Type = MailType.ORDINARY;
		}
		
		mail.Recipients = new Thrift.Collections.THashSet<MailAddress> {recipientAddress};
		
		// Subjects over 512 characters are cut to 512 plus "...", so 600 characters become 515.
		// Bodies use a 1024 limit.
		if (theme.Length > 512)
		{
			theme = theme.Substring(0, 512) + "...";
		}
		
		if (body.Length > 1024)
		{
			body = body.Substring(0, 1024) + "...";
		}
		
		// The UTF-8 round trip swaps any unpaired surrogate for the replacement character, such as
		// half of an emoji split by the cut above.
		byte[] bytes = Encoding.UTF8.GetBytes(theme);
		mail.Header = Encoding.UTF8.GetString(bytes);
		bytes = Encoding.UTF8.GetBytes(body);
		mail.Body = Encoding.UTF8.GetString(bytes);
        
		
		_errorHandler.Execute(
			delegate(Action<Exception> onFailure)
			{
				_client.SendMail(mail, keepInSent, 
					delegate(SendMailResponse response) {
						OnMailSent(response, callback);
					},
					delegate(Exception exception) {
						onFailure(exception);
						callback();
					}
				);
			}
		);

	}
	
	private void OnMailSent(SendMailResponse response, Action callback)
	{
		// The same analytics event is logged for every successful send before the callback runs.
		flurryAnalytics.LogEvent(FlurryEvents.Support_Mail_Sent);
		
		callback();
	}
	
}
