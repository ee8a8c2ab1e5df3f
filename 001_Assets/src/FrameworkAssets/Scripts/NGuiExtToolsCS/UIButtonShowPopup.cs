/*
 * When clicked, instantiates the popup prefab named popupName, taken from the UIAssetManager
 * injected in Start; an empty name does nothing.
 */
using UnityEngine;
using System;

public class UIButtonShowPopup : MonoBehaviour
{
	[Inject]
    private UIAssetManager _uiAssetManager;
	
	public string popupName;
    
    private void Start()
	{
		DependencyInjector.Inject( this );
	}
	
	private void OnClick()
	{
		if ( !String.IsNullOrEmpty( popupName ) )
		{
			UIScreenStaticManager.InstantiateScreen( _uiAssetManager.GetPrefab( popupName ) );
		}
	}
}
