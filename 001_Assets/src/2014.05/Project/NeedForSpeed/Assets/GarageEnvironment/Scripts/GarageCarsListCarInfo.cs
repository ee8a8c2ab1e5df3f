/*
 * One filled car card in the garage list. Init stores the car and target, highlights the card when
 * its car is the profile's current car, and fills the parameter and class/tier displays. The list
 * later applies the logo and thumbnail; a null thumbnail shows the unknown image and check label
 * and hides the logo. A tap that was not a drag flashes textureFX up and back down, then sends
 * SelectCar with the car to the target.
 */
using UnityEngine;
using EVTELIX;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;

public class GarageCarsListCarInfo : MonoBehaviour
{
    [SerializeField]
    private UITexture thumbnail;
    [SerializeField]
    private UITexture logo;
    [SerializeField]
    private ScreenCarParametersController parametersPanel;
    [SerializeField]
    private ScreenClassTierElement classTierElement;
    [SerializeField]
    private GameObject backgroundSelected;

    [Inject]
    private Settings _settings;

    private PlayerCar _playerCar;
    public PlayerCar playerCar
    {
        get { return _playerCar;}
    }

    private GameObject _target;
    
    private void Awake()
    {
        DependencyInjector.Inject(this);
    }

    public void Init(PlayerCar car, GameObject target)
    {
        _playerCar = car;
        _target = target;

        UpdateSelection();
        
        // Parameters are only synced when the car and both panels are present.
        if (playerCar != null && parametersPanel != null && classTierElement != null)
        {
            parametersPanel.SyncParameters(playerCar);
            classTierElement.Init(playerCar.ClassId, playerCar.Tier);
        }
    }
    
    public void ShowLogo(Texture2D tex)
    {
        if (logo != null && tex != null)
        {
            logo.mainTexture = tex;
        }
    }

    public void UpdateSelection()
    {
        if (playerCar == null)
        {
            return;
        }
        
        // Selection requires the same instance, not just an equal car.
        backgroundSelected.SetActive(ReferenceEquals(playerCar, _settings.Profile.PlayerCars.CurrentCar));
    }
    
    [SerializeField]
    private UITexture textureFX;
    [SerializeField]
    private GameObject thimbnailUnknown;
    [SerializeField]
    private GameObject labelCheck;

    public void ShowThumbnail(Texture2D texture)
    {
        if (thumbnail == null)
        {
            return;
        }
        
        // Any previous thumbnail texture is destroyed before replacement, including when the new
        // one is null.
        if (thumbnail.mainTexture != null)
        {
            Destroy(thumbnail.mainTexture);
        }
        
        if (texture == null) 
        {
            thumbnail.gameObject.SetActive(false);
            thimbnailUnknown.SetActive(true);
            
            logo.gameObject.SetActive(false);
            
            parametersPanel.gameObject.SetActive(true);
            classTierElement.gameObject.SetActive(true);
            labelCheck.SetActive(true);
            
        } 
        else
        {
            thumbnail.gameObject.SetActive(true);
            thimbnailUnknown.SetActive(false);
            
            logo.gameObject.SetActive(true);

            parametersPanel.gameObject.SetActive(true);
            classTierElement.gameObject.SetActive(true);
            labelCheck.SetActive(false);
            
            thumbnail.mainTexture = texture;
        }
    }

    private Transform _cachedTransform;
    
    public Transform cachedTransform
    {
        get 
        {
            return _cachedTransform ?? (_cachedTransform = transform);
        }
    }

    private bool _dragged;
    
    /// <summary>
    /// Press-down clears the drag flag, and the release is ignored if a drag happened in between.
    /// </summary>
    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            _dragged = false;
            return;
        }
        
        if (_dragged)
        {
            return;
        }

        // A 0.1 s fade to full and a 0.1 s fade back, so the message goes out about 0.2 s after
        // release.
        TweenAlpha.Begin(textureFX.gameObject, 0.1f, 1f).onFinished = delegate (UITweener t)  {
            TweenAlpha.Begin(textureFX.gameObject, 0.1f, 0).onFinished = delegate (UITweener t2) {
                _target.SendMessage("SelectCar", playerCar);
            };
        };
    }
    
    private void OnDrag(Vector2 delta)
    {
        _dragged = true;
    }  
}
