/*
 * Sends crew and car-service purchases to the network client, each wrapped in ErrorHandler.Execute
 * so that a failure goes to the handler's failure callback and is classified there. Transition and
 * UseCrewPromoter also call the caller's onError before passing the exception on. The other
 * methods only report success.
 */
using EVTELIX.Network.Thrift.Model;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using Profile = EVTELIX.Profile;
using EVTELIX;
using System;
using UnityEngine;

public class CrewManager : InjectTarget
{
	[Inject]
	private Settings settings_;
	[Inject]
	private EVTELIX.Network.Client client_;
	[Inject]
	private ErrorHandler errorHandler_;

    public virtual void Transition(PlayerCar playerCar, Price transitionPrice, Action onSuccess, Action onError)
	{	
		errorHandler_.Execute((onFailure) =>
		{
			// onError runs first. The exception then goes to ErrorHandler, which may show a popup
			// or offer a retry that reruns this whole call.
			client_.Transition(playerCar, transitionPrice, onSuccess, exception =>
			{
		        onError();
		        onFailure(exception);
			});
		});
	}

	public virtual void UseCrewDriver(Profile profile, Price price, Action onSuccess)
	{
		errorHandler_.Execute((onFailure) =>
		{
			client_.CrewUseDriver(price, onSuccess, onFailure);
		});
	}

	public virtual void UseCrewManager(Profile profile, Price price, int? itemPriceID, Action onSuccess)
	{
		errorHandler_.Execute((onFailure) =>
		{
			client_.CrewUseManager(price, itemPriceID, onSuccess, onFailure);
		});
	}

	public virtual void UseCrewPromoter(Profile profile, PlayerCar playerCar, Price price, EventType creatingEventType, Action onSuccess, Action onError)
	{
		errorHandler_.Execute((onFailure) =>
		{
			client_.CrewUsePromoter(playerCar, price, creatingEventType, onSuccess, exception =>
			{
		        onError();
		        onFailure(exception);
			});
		});
	}

	public virtual void RepairEngine(Profile profile, PlayerCar playerCar, Price price, Action onSuccess)
	{
		errorHandler_.Execute((onFailure) =>
		{
			client_.RepairEngine(playerCar, price, onSuccess, onFailure);
		});
	}
}
