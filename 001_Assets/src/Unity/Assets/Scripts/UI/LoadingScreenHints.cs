/*
 * Shows a random image of an unlocked car, with its localized name, on the loading screen. A clone
 * of the carTextureGO template displays the texture; UnloadTexture can destroy the clone, and the
 * next load rebuilds it. The owning loading screen reads the progress bar fields.
 */
using System;
using System.Collections.Generic;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class LoadingScreenHints : MonoBehaviour
{
	private const string EDITOR_TEXTURE_PATH = "Assets/textures/Cars/";

	[Inject]
	private Settings settings;

	public GameObject progressBar;
	public GameObject[] progressBars;
	public Transform textureFX;

	[SerializeField]
	private UILabel carInfo;
	[SerializeField]
	private GameObject carTextureGO;
	[SerializeField]
	private List<CarsInfo> carsInfo;

	private UITexture activeTexture;
	private GameObject activeTextureGO;
	private readonly List<string> unlockedList = new List<string>();

	void Awake()
	{
		DependencyInjector.Inject( this );
		CreateHint();

		carTextureGO.SetActive(false);
	}

	private void CreateHint()
	{
		activeTextureGO = Instantiate( carTextureGO ) as GameObject;
		
		activeTextureGO.transform.parent = carTextureGO.transform.parent;
		activeTextureGO.transform.localPosition = carTextureGO.transform.localPosition;
		activeTextureGO.SetActive( true );
		activeTexture = activeTextureGO.GetComponent<UITexture>();
	}

	public void UnloadTexture()
	{
		DestroyImmediate( activeTextureGO, true );
	}

	public void ActivateCarInfo( Action callback )
	{
		if( carsInfo.Count == 0 )
			return;

		foreach( var carInfoItem in carsInfo )
		{
			// unlockedList grows across calls without duplicates, and the check is skipped while
			// no profile exists.
			if(settings.Profile != null && unlockedList.IndexOf(carInfoItem.CarName) < 0 && settings.Profile.Locks.IsUnlocked(carInfoItem.Unlockable) )
			{
				unlockedList.Add( carInfoItem.CarName );
			}
		}
		// Range(0, 0) returns 0, so an empty list still gives a valid index for the check below.
		var index = UnityEngine.Random.Range( 0, unlockedList.Count );
		
		if(unlockedList.Count == 0 || !TextureAssetBundle.IsBundleDownloaded ( unlockedList[index] ) )
		{
			// Falls back to the first configured car when nothing is unlocked or the chosen car's
			// bundle isn't downloaded.
			index = 0; 
			LoadCarInfo( carsInfo[index].CarName, callback );
		}
		else
		{
			LoadCarInfo( unlockedList[index], callback );
		}

	}

	private void LoadCarInfo( string carName, Action callback )
	{
		TextureAssetBundle.LoadAsync( carName, carTex =>
		{
			if( carTex == null )
			{
				// The callback runs even when no texture loads, so the caller's fade still
				// proceeds.
				callback();
				return;
			}

			if( activeTextureGO == null )
			{
				CreateHint();
			}
			
			activeTexture.mainTexture = carTex;
			activeTexture.transform.localScale = TextureAssetBundle.GetFullresTextureDimensions( carTex );
			callback();
		} );
		
		// The name label is set right away, before the texture arrives.
		carInfo.text = Localization.instance.Get( carName );
	}

	[Serializable]
	class CarsInfo
	{
		public UnlockableContent Unlockable = UnlockableContent.CAR_CLASS_S_COMPACT_SPORTS;
		public string CarName = "mx5";
	}
}
