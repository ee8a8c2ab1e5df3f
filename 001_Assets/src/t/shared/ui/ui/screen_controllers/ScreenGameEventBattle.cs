/*
 * Battle event popup that adds race progress with the award, plus the opponent car thumbnail.
 */
using EVTELIX.Network.Thrift.Model;
using static EVTELIX.Cars;
using UnityEngine;

public class ScreenGameEventBattle : GameEventDetailsScreen
{
	#region Editor
	[SerializeField]
	private GameEventDetailsProgress progress;
	#endregion Editor

	/// <summary>
	/// The progress widget starts with empty award text; FillOpponent fills it once the response
	/// arrives.
	/// </summary>
	protected override void Init()
	{
		DependencyInjector.Inject(this);
		textureCarThumbnail.gameObject.SetActive(false);
		base.Init();

		progress.Init(_event.Race, _event.RaceCount, string.Empty);
	}

	protected override void FillOpponent(RacePrepareResponse response)
	{
		base.FillOpponent(response);

		ShowOpponentCarThumbnail(_settings.Cars[response.RaceCache.OpponentGame.OpponentCar.Id]);

		// Uses FinalFundsAwardOnWin when the response sets it, otherwise the cache award, e.g. "$
		// 500".
		if (response.__isset.finalFundsAwardOnWin)
			progress.Init(_event.Race, _event.RaceCount, "$ " + response.FinalFundsAwardOnWin);
		else
			progress.Init(_event.Race, _event.RaceCount, "$ " + response.RaceCache.FundsAward);
	}
}
