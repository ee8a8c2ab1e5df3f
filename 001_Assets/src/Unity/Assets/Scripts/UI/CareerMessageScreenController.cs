/*
 * Drives a message dialog whose header, text, character image and button set all come from
 * localization keys built from a prefix. Init loads the character texture asynchronously and picks
 * one button set. The "-next" key either names a set or, when no set matches, a follow-up prefix
 * that Next shows instead of closing. Shop and Profile load other scenes and stay subscribed to
 * onScreenInstantiated to restrict navigation on those screens. The clan methods reuse Init with
 * clan prefixes and then show a join button.
 */
using System.Linq;
using EVTELIX;
using UnityEngine;

[RequireComponent( typeof(UIScreen) )]
public class CareerMessageScreenController : MonoBehaviour
{
	[Inject]
	private PlayerManager playerManager;

	[Inject]
	private CareerManager careerManager;

	[Inject]
	private ApplicationEventDispatcher applicationEventDispatcher;

	[Inject]
	private Settings settings;

	[Inject]
	private FlurryAnalytics flurryAnalytics;

	[SerializeField]
	private UILabel header;
	[SerializeField]
	private UILabel message;
	[SerializeField]
	private Transform baloonBackground;
	[SerializeField]
	private GameObject[] buttons;
	[SerializeField]
	private UITexture character;
	[SerializeField]
	private UISprite clanLogo;
	[SerializeField]
	private Transform clanJoinButton;

	private string nextMessage;

	public void Init( string prefix )
	{
		// Stays hidden until the async load delivers a texture; if none arrives, the character
		// remains hidden.
		character.gameObject.SetActive( false );

		DependencyInjector.Inject( this );

		var characterTextureName = Localization.instance.Get( prefix + "-character" );

		if( characterTextureName == "clan-member" )
			characterTextureName += settings.Profile.Clan;

		TextureAssetBundle.LoadAsync( characterTextureName, characterTex =>
		{
			if( characterTex != null )
			{
				character.mainTexture = characterTex;
				character.transform.localScale = TextureAssetBundle.GetFullresTextureDimensions( characterTex );
				character.gameObject.SetActive( true );
			}
		} );

		InitTextAndButtons( prefix );
	}

	private float GetTextHeight()
	{
		// Label rows (relativeSize.y) times line height (font size plus vertical spacing) gives
		// the text height used to size the balloon.
		return message.relativeSize.y * ( message.font.size + message.font.verticalSpacing );
	}

	private void InitTextAndButtons( string prefix )
	{
		// Init Headers and texts
		header.text = Localization.instance.Get( prefix + "-header" );
		message.text = Localization.instance.Get( prefix + "-message" );
		baloonBackground.localScale = new Vector3(  baloonBackground.localScale.x,  GetTextHeight() + 200f, 1 );

		// Init buttons
		var next = Localization.instance.Get( prefix + "-next" );

		// Button sets are matched by name without regard to case, so a "-next" value of "shop"
		// selects "Buttons-Shop".
		var activeButtonSet = buttons.FirstOrDefault( b => b.name.ToLower() == "buttons-" + next.ToLower() );

		if( activeButtonSet == null )
		{
			activeButtonSet = buttons.FirstOrDefault( b => b.name == "Buttons-Next" ); // Default buttons
			// An unmatched value is kept as the prefix of the following message, which Next passes
			// back to Init.
			nextMessage = next;
		}
		else
		{
			nextMessage = null;
		}

		buttons.ToList().ForEach( b => b.SetActive( b == activeButtonSet ) );
	}

	private void Next()
	{
		if( nextMessage != null )
		{
			Init( nextMessage );
		}
		else
		{
			GetComponent<UIScreen>().Deactivate( null );
		}
	}

	private void Shop()
	{
		// First throws InvalidOperationException if the current car has no career event.
		var careerEvent = settings.Profile.PlayerCars.CurrentCar.Events.First( e => e.Type == EVTELIX.Network.Thrift.Model.EventType.CAREER );
		ShopMainScreen.ClassTierFilter = careerEvent.CarClassTierRestrictions.ToArray();

		UIScreenStaticManager.LoadScene( "Shop" );

		// The handler stays subscribed across screens in the Shop scene and removes itself on the
		// first screen created after another scene loads.
		UIScreenStaticManager.onScreenInstantiated += DisableShopNavigation;
	}

	private void DisableShopNavigation( GameObject screen )
	{
		if( screen.name == "Screen-ShopMain" )
		{
			screen.GetComponent<ShopMainScreen>().DisableNavigation();
		}
		else if( Application.loadedLevelName != "Shop" )
		{
			UIScreenStaticManager.onScreenInstantiated -= DisableShopNavigation;
		}
	}

	private void Profile()
	{
		UIScreenStaticManager.LoadScene( "Start", "Screen-Profile" );
		UIScreenStaticManager.onScreenInstantiated += DisableProfilScreeneNavigation;
	}

	private void DisableProfilScreeneNavigation( GameObject screen )
	{
		if( screen.name == "Screen-Profile" )
		{
			var profil = screen.GetComponent<ScreenProfilesController>();
			profil.DisableNavigationButtons();

			if( !settings.Profile.PasswordSet )
				profil.HightlightChangePassButton();

			if( !settings.Profile.IsUsernameSet )
				profil.HighlightChangeNameButton();

			// Unsubscribes and goes to the map only once both password and username are set; until
			// then, each new profile screen gets restricted navigation and highlights.
			if( settings.Profile.PasswordSet && settings.Profile.IsUsernameSet )
			{
				UIScreenStaticManager.onScreenInstantiated -= DisableProfilScreeneNavigation;
				UIScreenStaticManager.LoadScene( "Map" );
			}
		}
	}

	private void Decals()
	{
		UIScreenStaticManager.LoadScene( "Customization", "Screen-CustomizationDecals" );
	}

	private void ChooseClan( GameObject button )
	{
		// A button named "Clan-3" yields clan 3 and the prefix "clan3".
		var clan = int.Parse( button.name.Split( '-' )[1] );

		Init( "clan" + clan );

		// Set Text
		message.text = "\n                    " + Localization.instance.Get( "clan" + clan + "-message" );

		// Show logo and clan join button
		clanLogo.gameObject.SetActive( true );
		clanLogo.spriteName = "logo" + clan;

		clanJoinButton.gameObject.SetActive( true );

		var textHeight = GetTextHeight();
		// The join button sits below the text: with a text height of 100 it goes to y 90, and the
		// balloon grows to 380 rather than the usual text height plus 200.
		clanJoinButton.localPosition = new Vector3( -45f, 190f - textHeight, 0f );
		baloonBackground.localScale = new Vector3(  baloonBackground.localScale.x, textHeight + 280f, 1 );
	}

	private void JoinClan()
	{
		// Reads the clan back from the sprite name set in ChooseClan: "logo3".Substring(4) gives
		// 3.
		var clan = int.Parse( clanLogo.spriteName.Substring( 4 ) );

		// Analytics events are sent only from the SetClan completion callback, while the dialog
		// moves on to the forced car purchase message immediately.
		playerManager.SetClan( clan, () =>
		{
			flurryAnalytics.LogEvent( FlurryEvents.Clan_Selected, new[] { "clan:" + clan }, false );
			flurryAnalytics.LogEvent( FlurryEvents.Clan_Selected_N.Replace( "{N}", clan.ToString() ) );
		} );

		clanLogo.gameObject.SetActive( false );
		clanJoinButton.gameObject.SetActive( false );

		Init( "2-forcedCarPurchase" );
	}
}
