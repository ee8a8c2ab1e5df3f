/*
 * Shows a localized tutorial message with a character image over the dimmed race HUD, and closes
 * on the first accelerate or gear-up input.
 */
using EVTELIX;
using UnityEngine;

[RequireComponent(typeof(UIScreen))]
public class TutorialMesaageScreenController : MonoBehaviour
{
	[Inject]
	private EnvironmentManager environmentManager;
	private RaceEnvironment env;

	public UILabel header;
	public UILabel message;
	public UITexture character;

	public void Init( string id, Texture2D characterTex )
	{
		character.mainTexture = characterTex;
		header.text = Localization.instance.Get( id + "-header" );
		message.text = Localization.instance.Get( id + "-message" );
	}

	void Start()
	{
		DependencyInjector.Inject( this );
		env = environmentManager.GetRaceEnvironment();
		env.hud.dim.gameObject.SetActive( true );
	}

	void Update()
	{
		if( env.playerController.AccelDown || env.playerController.GearUp )
		{
			// Closing restores time scale and audio volume to 1, deactivates the screen and
			// removes the HUD dim.
			Time.timeScale = 1;
			AudioListener.volume = 1;
			
			GetComponent<UIScreen>().Deactivate( null );
			env.hud.dim.gameObject.SetActive( false );
		}
	}
}
