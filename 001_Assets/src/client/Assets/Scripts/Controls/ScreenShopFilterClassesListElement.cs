/*
 * A tile in the shop class filter grid, set up either as the "all classes" tile or for one class
 * and tier. InitClass localizes the labels and tints the tile by class. It marks the tile
 * NotDownloaded unless some active car of that class and tier is already downloaded. A tap that
 * did not become a drag flashes the FX texture in and out, and only when the fade-out finishes is
 * the list's listener told which key was chosen.
 */
using System;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ScreenShopFilterClassesListElement : ShopListElement
{
    [Inject]
    private CarAssetManager _carAssetManager;
    
    [Inject]
    private UIAssetManager _uiAssetManager;
    
    [Inject]
    private EnvironmentManager _garageManager;
    
    [Inject]
    private Settings settings;
    
    [Inject]
    private BundleDownloadManager bundleDownloadManager;
    
    private ScreenShopFilterClassesList list;
    
    public UITexture textureFX;
    
    public UIWidget background;
    
    public UILabel labelName;
    
    public UILabel labelTier;

    private int? classId;

    [NonSerialized]
    public CarClassTierKey CarClassTierKey;

    private void Awake()
    {
        DependencyInjector.Inject(this);
    }

    public void InitAllClasses(ScreenShopFilterClassesList l)
    {
        this.list = l;
        classId = null;
        CarClassTierKey = null;

        labelName.gameObject.SetActive(true);
        labelName.transform.localScale = new Vector3(80, 80, 1);
        labelName.transform.localPosition = Vector3.zero;
        labelTier.gameObject.SetActive(false);
        background.color = new Color(0.6392f, 0.0235f, 0.5725f, 1f);
    }

    public void InitClass(ScreenShopFilterClassesList l, CarClassTierKey classTierKey)
    {
        this.list = l;
        classId = (int) classTierKey.CarClass;
        CarClassTierKey = ThriftExtensions.Clone<CarClassTierKey>(classTierKey);

        labelName.transform.localScale = new Vector3(140, 140, 1);
        labelName.transform.localPosition = new Vector3(0, 40, 0);
        labelTier.gameObject.SetActive(true);

        string className = Localization.instance.Get("CarClass_" + classId);
        // Spaces become line breaks so multi-word class names stack; for example "sport car" turns
        // into "SPORT\nCAR".
        labelName.text = className.ToUpper().Replace(" ", "\n");
        labelTier.text = Localization.instance.Get("CarTier_" + CarClassTierKey.Tier);
        labelTier.color = (CarClassTierKey.Tier == Tier.STREET)
            ? Color.white
            : new Color(1f, 0.8196f, 0.1804f, 1f);
        
        
        NotDownloaded = true;
        foreach (var car in settings.Cars.Active)
        {
            if (car.Class == CarClassTierKey.CarClass && car.Tier == CarClassTierKey.Tier && bundleDownloadManager.IsDownloaded(car))
            {
                NotDownloaded = false;
                break;
            }
        }

        // Multiplies the current background color by the class color instead of assigning it.
        background.color = background.color * ScreenClassTierElement.GetClassColor(classId.Value);
    }

    private bool dragged;

    private void OnPress(bool isPressed)
    {
        // Each new press clears the drag flag, and OnDrag sets it, so releasing after a drag skips
        // selection.
        if (isPressed)
            dragged = false;
        else
        {
            if (dragged == true)
                return;

            // Each fade lasts 0.1 seconds, so the selection is reported about 0.2 seconds after
            // release.
            TweenAlpha tween = TweenAlpha.Begin(textureFX.gameObject, 0.1f, 1);
            tween.onFinished = OnAlphaInTweenFinished;
        }
    }

    private void OnAlphaInTweenFinished(UITweener tweener)
    {
        TweenAlpha tween = TweenAlpha.Begin(textureFX.gameObject, 0.1f, 0);
        tween.onFinished = OnAlphaOutTweenFinished;
    }

    private void OnAlphaOutTweenFinished(UITweener tweener)
    {
        if (list.listListener != null)
        {
            // Passes the stored key, which is null for the all-classes tile, together with the
            // download flag.
            list.listListener.SelectClass(CarClassTierKey, NotDownloaded);
        }
    }

    private void OnDrag(Vector2 delta)
    {
        dragged = true;
    }
}
