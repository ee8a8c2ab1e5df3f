/*
 * Shows one upgrade as a card with a background, up to three parameter lines with values and
 * arrows, a stock label and at most one attribute icon. Init injects settings, stores the upgrade,
 * chooses the background and which labels show by upgrade kind, then calls FillUpgradeParameters
 * to write texts, arrows, the label block height and the icon. MarkInstalled and SetSelection
 * toggle the install mark and fade the selection effect. A click hands the button to the
 * ElementUpgrades3DUpgradesList found above it in the hierarchy, which is looked up once and
 * cached.
 */
using System;
using System.Collections.Generic;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ElementUpgrades3DUpgradeButton : MonoBehaviour
{
    private const float Treshold = 10.0f;

    [Inject]
    private Settings settings;

    private Transform cachedTransform;
    private ElementUpgrades3DUpgradesList list;

    [SerializeField]
    private UIWidget BackgroundWidget;
    [SerializeField]
    private Transform IconsContainerTransform;
    [SerializeField]
    private GameObject InstallMarkGO;
    [SerializeField]
    private Transform labelsGOTransform;
    [SerializeField]
    private List<UILabel> ParameterNameLabelsList;
    [SerializeField]
    private List<UILabel> ParameterValueLabelsList;
    [SerializeField]
    private List<UISprite> ParameterArrowsList;
    [SerializeField]
    private UILabel StockLabel;
    [SerializeField]
    private GameObject FxGO;
    [SerializeField]
    private bool reactOnClick = true;

    /// <summary>
    /// Tracks the effect's state so SetSelection tweens only on a real change.
    /// </summary>
    private bool selected;
    private bool dragged;
    private float dragDelta;

    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }
    /// <summary>
    /// Parent lookup runs on first use only, then the cached list is returned.
    /// </summary>
    private ElementUpgrades3DUpgradesList List
    {
        get
        {
            if (list == null)
            {
                list = CachedTransform.gameObject.GetFirstParentByType<ElementUpgrades3DUpgradesList>();
            }
            return list;
        }
    }
    public Upgrade Upgrade
    {
        get;
        private set;
    }

    public void Init(Upgrade upgrade)
    {
        DependencyInjector.Inject(this);
        Upgrade = upgrade;
        if (Upgrade.IsBlueprintUpgrade())
        {
            UISprite bgSprite = BackgroundWidget.GetComponent<UISprite>();
            // Background sprite is named from the blueprint's plus points, for example 3 gives
            // "Blueprint_3".
            bgSprite.spriteName = string.Concat("Blueprint_", Upgrade.BlueprintItem.UpgradeBlueprint.PlusPoints);
            BackgroundWidget.color = Color.white;
        }
        else
        {
            BackgroundWidget.color = new Color(0.27450982f, 0.27450982f, 0.8235294f);
        }
        InstallMarkGO.SetActive(false);

        // Hides every icon; FillUpgradeParameters later turns on at most one.
        foreach (Transform iconTf in IconsContainerTransform)
        {
            iconTf.gameObject.SetActive(false);
        }

        // Stock is checked first; an upgrade that fits no branch shows its stock label with the
        // text "Error".
        if (Upgrade.IsStockUpgrade())
        {
            foreach (UILabel nameLabel in ParameterNameLabelsList)
            {
                nameLabel.gameObject.SetActive(false);
            }
            foreach (UILabel valueLabel in ParameterValueLabelsList)
            {
                valueLabel.gameObject.SetActive(false);
            }
            StockLabel.gameObject.SetActive(true);
        }
        else if (Upgrade.IsDefaultUpgrade() || Upgrade.IsPurchasedUpgrade())
        {
            foreach (UILabel nameLabel in ParameterNameLabelsList)
            {
                nameLabel.gameObject.SetActive(true);
            }
            foreach (UILabel valueLabel in ParameterValueLabelsList)
            {
                valueLabel.gameObject.SetActive(true);
            }
            StockLabel.gameObject.SetActive(false);
        }
        else if(Upgrade.IsBlueprintUpgrade())
        {
            foreach (UILabel nameLabel in ParameterNameLabelsList)
            {
                nameLabel.gameObject.SetActive(true);
            }
            foreach (UILabel valueLabel in ParameterValueLabelsList)
            {
                valueLabel.gameObject.SetActive(true);
            }
            StockLabel.gameObject.SetActive(false);
        }
        else
        {
            foreach (UILabel nameLabel in ParameterNameLabelsList)
            {
                nameLabel.gameObject.SetActive(false);
            }
            foreach (UILabel valueLabel in ParameterValueLabelsList)
            {
                valueLabel.gameObject.SetActive(false);
            }
            StockLabel.gameObject.SetActive(true);
            StockLabel.text = "Error";
        }

        FillUpgradeParameters();
    }

    /// <summary>
    /// Falls back to the clean affections when none are returned; the loop always reads indexes 0
    /// to 2 of all three label lists, so each must hold at least three entries.
    /// </summary>
    private void FillUpgradeParameters()
    {
        List<Upgrade.UpgradeParameter> affections = Upgrade.GetAffections();
        if (affections.Count == 0)
        {
            affections = Upgrade.GetCleanAffections();
        }
        // List order sets icon priority: among the shown affections, the one earliest in this list
        // picks the icon.
        List<UpgradeAttribute> specialAttributes = new List<UpgradeAttribute>
        {
            UpgradeAttribute.DURABILITY,
            UpgradeAttribute.GRIP,
            UpgradeAttribute.NITRO_DURATION,
            UpgradeAttribute.NITRO_TORQUE,
            UpgradeAttribute.POWER,
            UpgradeAttribute.SHIFT_TIME,
            UpgradeAttribute.TORQUE,
            UpgradeAttribute.WEIGHT
        };
        // Starts beyond the list's range, so no attribute icon is chosen unless an affection is in
        // the list.
        int iconAttributeIndex = 10;
        for (int i = 0; i < 3; i++)
        {
            Upgrade.UpgradeParameter affection = affections.Count > i ? affections[i] : null;
            UILabel nameLabel = ParameterNameLabelsList[i];
            UILabel valueLabel = ParameterValueLabelsList[i];
            UISprite arrowSprite = ParameterArrowsList[i];
            // Key is built from the attribute name, for example POWER gives
            // "UpgradeParam_POWER_short".
            nameLabel.text = affection != null ? Localization.instance.Get("UpgradeParam_" + affection.Attribute.ToString().ToUpper() + "_short") : string.Empty;
            if (affection != null)
            {
                string suffix = Upgrade.GetAttributeSuffix(affection.Attribute);
                string format = Upgrade.GetAttributeFormat(affection.Attribute);
                float valueAffect = affection.ValueAffect;
                // Converts to imperial units for display only when not metric; the arrow checks
                // below still use the raw ValueAffect.
                switch (affection.Attribute)
                {
                    case UpgradeAttribute.POWER:
                        if (!Options.IsMetric)
                        {
                            valueAffect = CarCalculator.KWtoHP(affection.ValueAffect);
                        }
                        break;
                    case UpgradeAttribute.WEIGHT:
                        if (!Options.IsMetric)
                        {
                            valueAffect = CarCalculator.KGtoLBS(affection.ValueAffect);
                        }
                        break;
                    case UpgradeAttribute.TORQUE:
                    case UpgradeAttribute.NITRO_TORQUE:
                        if (!Options.IsMetric)
                        {
                            valueAffect = CarCalculator.NMtoLBFT(affection.ValueAffect);
                        }
                        break;
                }
                // Whole values drop decimals, so 12.0 shows as "+12", while 12.5 uses the
                // attribute's own format.
                if (MathfUtils.IsZero(valueAffect % 1.0f))
                {
                    format = "0";
                }
                // Only positive values get an explicit "+"; negative values carry their sign from
                // ToString.
                valueLabel.text = string.Concat(valueAffect > 0 ? "+" : string.Empty, valueAffect.ToString(format), suffix);
            }
            else
            {
                valueLabel.text = string.Empty;
            }
            // An increase is green unless the attribute is Inverted, where a rise is shown red;
            // decreases swap the colors and flip the arrow by a negative y scale.
            if (affection != null && affection.ValueAffect > 0.0f)
            {
                arrowSprite.spriteName = affection.Inverted ? "Icon-Arrow-Red" : "Icon-Arrow-Green";
                arrowSprite.transform.localScale = new Vector3(arrowSprite.transform.localScale.x, Mathf.Abs(arrowSprite.transform.localScale.y), 1f);
            }
            else if (affection != null && affection.ValueAffect < 0.0f)
            {
                arrowSprite.spriteName = affection.Inverted ? "Icon-Arrow-Green" : "Icon-Arrow-Red";
                arrowSprite.transform.localScale = new Vector3(arrowSprite.transform.localScale.x, -Mathf.Abs(arrowSprite.transform.localScale.y), 1f);
            }
            else
            {
                arrowSprite.gameObject.SetActive(false);
            }
            if (affection != null && specialAttributes.IndexOf(affection.Attribute) < iconAttributeIndex)
            {
                iconAttributeIndex = specialAttributes.IndexOf(affection.Attribute);
            }
        }
        // Label block height depends on the count: 1 gives -58, 2 gives -36, and any other count
        // gives -18.
        if (affections.Count == 1)
        {
            labelsGOTransform.SetLocalYPos(-58.0f);
        }
        else if (affections.Count == 2)
        {
            labelsGOTransform.SetLocalYPos(-36.0f);
        }
        else
        {
            labelsGOTransform.SetLocalYPos(-18.0f);
        }
        foreach (Transform iconTf in IconsContainerTransform)
        {            
            // Shows only the child whose name is "Icon-" plus the chosen attribute, for example
            // "Icon-GRIP".
            iconTf.gameObject.SetActive(iconTf.name.Equals("Icon-" + (iconAttributeIndex >= 0 && iconAttributeIndex < specialAttributes.Count ? specialAttributes[iconAttributeIndex].ToString() : string.Empty)));
        }
    }

    public void MarkInstalled(bool value)
    {
        if (InstallMarkGO != null)
        {
            InstallMarkGO.SetActive(value);
        }
    }

    /// <summary>
    /// Does nothing without an effect object or when the state is unchanged; the 0.2 s fade's
    /// tweener is destroyed on finish.
    /// </summary>
    public void SetSelection(bool flag)
    {
        if (selected!=flag && FxGO!=null)
        {
            selected = flag;
            TweenAlpha.Begin(FxGO, 0.2f, selected ? 1.0f : 0.0f).onFinished = Destroy;
        }
    }

    private void OnPanelMemberClicked(ElementdraggablePanelMember panelMember)
    {
        // With reactOnClick off the card only displays and never selects itself.
        if (reactOnClick)
        {
            List.SelectUpgrade(this);
        }
    }
}
