/*
 * One row of the cart list: it shows an icon, a name and a price for one purchase action and
 * passes its delete button to the owning ScreenCartList. Init sets up non-decal rows and picks the
 * icon from rims, stock paint, tint or custom paint data. Decal rows use InitForDecal and get
 * their icon later through SetIcon. A row holds either an action type or a decal action, and the
 * list checks which one is set to decide how to delete it.
 */
using EVTELIX.Network.Thrift.Model;
using System;
using UnityEngine;

public class ScreenCartPosition : MonoBehaviour
{
    [Inject]
    PurchaseManager _purchaseManager;

    public GameObject background;
    public UITexture textureIcon;
    public UITexture blinkTexture;
    public UILabel labelName;
    public BackOrConfirmPrices prices;

    ScreenCartList _list;

    /// <summary>
    /// Set only by Init; stays null for decal rows.
    /// </summary>
    PurchaseManagerActions.CustomizationActionType? _actionType;
    public PurchaseManagerActions.CustomizationActionType? actionType
    {
        get
        {
            return _actionType;
        }
    }

    /// <summary>
    /// Set only by InitForDecal; a non-null value marks this row as a decal row.
    /// </summary>
    PurchaseManagerActions.CustomizationDecalsAction _decalAction;
    public PurchaseManagerActions.CustomizationDecalsAction decalAction
    {
        get
        {
            return _decalAction;
        }
    }

    /// <summary>
    /// Index of this action among all cart actions, set only for decal rows.
    /// </summary>
    int? _actionIndex;
    public int? actionIndex
    {
        get
        {
            return _actionIndex;
        }
    }

    public Texture2D stockPaintAndTintTexture;
    public Transform materialIcons;
    public GameObject colorIconContainer;
    public UIWidget colorIcon;
    public Transform customPaintIcons;

    Transform _cachedTransform;

    /// <summary>
    /// Stores transform on first access; the list uses it to reposition rows after a deletion.
    /// </summary>
    public Transform cachedTransform
    {
        get
        {
            if (_cachedTransform == null)
            {
                _cachedTransform = transform;
            }
            return _cachedTransform;
        }
    }

    /// <summary>
    /// Resets the optional overlays, then picks one icon branch by action type: supplied icon
    /// (rims), stock paint, tint, custom paint, or no icon at all.
    /// </summary>
    public void Init(ScreenCartList list, PurchaseManagerActions.CustomizationActionType? positionActionType,
        Texture2D icon, Price price, bool highlighted)
    {
        DependencyInjector.Inject(this);

        _list = list;
        _actionType = positionActionType;

        blinkTexture.gameObject.SetActive(false);
        customPaintIcons.gameObject.SetActive(false);
        materialIcons.gameObject.SetActive(false);
        colorIconContainer.SetActive(false);
        textureIcon.color = Color.white;

        // The list supplies an icon only for rims; a color swatch is added when the current rims
        // carry a color.
        if (icon != null)
        {
            textureIcon.mainTexture = icon;

            if (positionActionType == PurchaseManagerActions.CustomizationActionType.Rims)
            {
                Color? rimsColor = _purchaseManager.rims.GetCurrentRimsColor();
                if (rimsColor.HasValue)
                {
                    colorIconContainer.SetActive(true);
                    colorIcon.color = _purchaseManager.rims.GetCurrentRimsColor().Value;
                }
            }
        }
        else if (positionActionType == PurchaseManagerActions.CustomizationActionType.StockPaint)
        {
            textureIcon.mainTexture = stockPaintAndTintTexture;

            PaintInfo info = _purchaseManager.customPaint.GetStockPaintInfo();
            textureIcon.color = CarCustomizationData.ToColor(info.Color);

            materialIcons.gameObject.SetActive(true);
            // Shows only the finish icon whose name equals the paint's FinishType name; the
            // icon-glow child is left as it is.
            foreach (Transform t in materialIcons)
            {
                if (!t.name.Equals("icon-glow"))
                {
                    t.gameObject.SetActive(t.name.Equals(info.FinishType.ToString()));
                }
            }
        }
        else if (positionActionType == PurchaseManagerActions.CustomizationActionType.Tint)
        {
            // Tint rows use the shared texture, colored by the stock tint whose ID equals the
            // current tint ID; if none matches, it stays white.
            blinkTexture.gameObject.SetActive(true);

            textureIcon.mainTexture = stockPaintAndTintTexture;
            textureIcon.color = Color.white;

            foreach (CustomizationColor cc in
                _purchaseManager.playerCar.StockCar.Customizations.StockTints)
            {
                if (cc.Id == _purchaseManager.tint.GetCurrentTintID().Value)
                {
                    textureIcon.color = CarCustomizationData.ToColor(cc.Color);
                    break;
                }
            }
        }
        else if (_purchaseManager.purchaseActions.IsTypeCustomPaint(positionActionType))
        {
            textureIcon.mainTexture = stockPaintAndTintTexture;

            PaintDetail detail = _purchaseManager.purchaseActions.GetCustomPaintDetailForType(positionActionType);
            PaintInfo info = _purchaseManager.customPaint.GetCurrentPaintInfoForDetail(detail);
            textureIcon.color = CarCustomizationData.ToColor(info.Color);

            materialIcons.gameObject.SetActive(true);
            foreach (Transform t in materialIcons)
            {
                if (!t.name.Equals("icon-glow"))
                {
                    t.gameObject.SetActive(t.name.Equals(info.FinishType.ToString()));
                }
            }

            customPaintIcons.gameObject.SetActive(true);
            foreach (Transform t in customPaintIcons)
            {
                t.gameObject.SetActive(t.name.Equals(detail.ToString()));
            }
        }
        else
        {
            // Any other type shows no texture icon.
            textureIcon.gameObject.SetActive(false);
        }

        SetName(positionActionType);
        prices.Init(price);

        // The list alternates this flag, so every other row has a background.
        background.SetActive(highlighted);
    }

    /// <summary>
    /// Sets up a decal row; the texture icon is left for SetIcon to fill in once the list's icon
    /// request returns.
    /// </summary>
    public void InitForDecal(ScreenCartList list, PurchaseManagerActions.CustomizationDecalsAction action,
        int initActionIndex, bool highlighted)
    {
        DependencyInjector.Inject(this);
        
        textureIcon.color = Color.white;
        materialIcons.gameObject.SetActive(false);
        customPaintIcons.gameObject.SetActive(false);
        blinkTexture.gameObject.SetActive(false);

        // The color swatch appears only when the Thrift layer has its color field set.
        if (action.decalLayer.__isset.color)
        {
            colorIconContainer.SetActive(true);
            colorIcon.color = CarCustomizationData.ToColor(action.decalLayer.Color);
        }
        else
        {
            colorIconContainer.SetActive(false);
        }
        
        _list = list;
        _decalAction = action;
        _actionIndex = initActionIndex;

        SetName(action.type);
        prices.Init(action.price);

        background.SetActive(highlighted);
    }

    /// <summary>
    /// Null is ignored, so a missing icon leaves the current texture in place.
    /// </summary>
    public void SetIcon(Texture2D icon)
    {
        if (icon != null)
        {
            textureIcon.mainTexture = icon;
        }
    }

    /// <summary>
    /// Looks up "Cart__" plus the type name, e.g. "Cart__Decal_Add"; the three decal types append
    /// the decal's side when a decal action is set. A null type gives "Cart__", since a nullable
    /// without a value prints as empty.
    /// </summary>
    void SetName(PurchaseManagerActions.CustomizationActionType? positionActionType)
    {
        string nameLocalized = Localization.instance.Get("Cart__" + positionActionType.ToString());
        if (positionActionType == PurchaseManagerActions.CustomizationActionType.Decal_Add &&
                decalAction != null)
        {
            labelName.text = nameLocalized + " " + decalAction.side;
        }
        else if (positionActionType == PurchaseManagerActions.CustomizationActionType.Decal_Edit &&
                decalAction != null)
        {
            labelName.text = nameLocalized + " " + decalAction.side;
        }
        else if (positionActionType == PurchaseManagerActions.CustomizationActionType.Decal_Delete &&
                decalAction != null)
        {
            labelName.text = nameLocalized + " " + decalAction.side;
        }
        else
        {
            labelName.text = nameLocalized;
        }
    }

    /// <summary>
    /// Hands the row to the list, which deletes its action and destroys this object.
    /// </summary>
    void OnDeletePressed()
    {
        _list.DeletePosition(this);
    }
}
