/*
 * Builds a horizontal strip of upgrade node buttons, one for each category and unit pair, and
 * scrolls it so a category's first node comes to rest at a fixed spot. InitList creates the nodes
 * 210 units apart and records where each category starts in the node list. Drags go through Move,
 * which shifts every node directly and sums the drag in _moveDelta. StopMove then snaps one
 * category against the drag's sign and tells the controller's category panels. Snaps use
 * TweenToPos, whose Animated flag blocks drags, key steps and new tweens while it is set, and
 * InitList must run before any scroll call.
 */
using System;
using System.Collections.Generic;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ElementUpgrades3DNodesList : MonoBehaviour
{
    [Inject]
    private Settings _settings;
    [Inject]
    private UIAssetManager _uiAssetManager;

    [SerializeField]
    private ScreenUpgrades3DController controller;
    [SerializeField]
    private string NodePrefabName = string.Empty;
    [SerializeField]
    private Transform NodesContainerTransform;

    private readonly List<ElementUpgrades3DNodeButton> _nodes = new List<ElementUpgrades3DNodeButton>();
    /// <summary>
    /// Pairs each category with the list index of its first node; counts run across all nodes, so
    /// with four UpgradeUnit values the indexes are 0, 4, 8 and so on.
    /// </summary>
    private readonly List<KeyValuePair<UpgradeCategory, int>> _categoryFirstNodeIndexes=new List<KeyValuePair<UpgradeCategory, int>>();

    /// <summary>
    /// Index into _categoryFirstNodeIndexes, not into _nodes.
    /// </summary>
    private int _currentSelectedCategoryIndex;
    /// <summary>
    /// Sum of drag deltas since the last StopMove; only its sign is used.
    /// </summary>
    private float _moveDelta;
    /// <summary>
    /// Set when a snap tween starts and cleared by each node's tween finish callback.
    /// </summary>
    private bool Animated;
    private bool MovementEnabled;

    public ScreenUpgrades3DController Controller
    {
        get
        {
            return controller;
        }
    }

    public void InitList()
    {
        MovementEnabled = false;
        // Fields must be injected before _uiAssetManager and _settings are read below.
        DependencyInjector.Inject(this);
        GameObject nodePrefab = _uiAssetManager.GetPrefab(NodePrefabName);
        // With no prefab the list stays empty and MovementEnabled stays false, so move and scroll
        // calls do nothing.
        if (nodePrefab == null)
        {
            return;
        }
        _currentSelectedCategoryIndex = 0;
        _nodes.Clear();

        Vector3 pos = new Vector3(-420.0f, 0.0f, 0.0f);
        _categoryFirstNodeIndexes.Clear();
        int categoryCounter = 0;
        foreach (UpgradeCategory category in Enum.GetValues(typeof(UpgradeCategory)))
        {
            bool isFirst = false;
            foreach (UpgradeUnit unit in Enum.GetValues(typeof(UpgradeUnit)))
            {
                GameObject go = nodePrefab.Instantiate(NodesContainerTransform);
                ElementUpgrades3DNodeButton node = go.GetComponent<ElementUpgrades3DNodeButton>();
                // Blank nodes still take a slot and a list index, so every category keeps the same
                // stride and offsets.
                if (!_settings.Profile.PlayerCars.CurrentCar.StockCar.HasUpgrade(category, unit))
                {
                    node.Blank();
                }
                else
                {
                    node.Init(category, unit);
                }
                Transform cachedTransform = go.transform;
                cachedTransform.localPosition = pos;
                pos.x += 210.0f;
                _nodes.Add(node);
                // Records only the first node of each category; categoryCounter then keeps
                // counting every node.
                if (!isFirst)
                {
                    _categoryFirstNodeIndexes.Add(new KeyValuePair<UpgradeCategory, int>(category, categoryCounter));
                    isFirst = true;
                }
                categoryCounter++;
            }
        }
        MovementEnabled = true;
    }

    public void SelectNode(UpgradeCategory category, UpgradeUnit unit)
    {
        for (int i = 0; i < _nodes.Count; i++)
        {
            ElementUpgrades3DNodeButton node = _nodes[i];
            if (node.Category == category && node.Unit == unit)
            {
                SelectNode(node);
                break;
            }
        }
    }

    /// <summary>
    /// Highlights only the matching node; a null argument clears every highlight and skips the
    /// controller.
    /// </summary>
    public void SelectNode(ElementUpgrades3DNodeButton nodeButton)
    {
        for (int i = 0; i < _nodes.Count; i++)
        {
            ElementUpgrades3DNodeButton node = _nodes[i];
            node.SetSelection(node.Equals(nodeButton));
        }
        if (nodeButton != null)
        {
            Controller.SelectNode(nodeButton.Category, nodeButton.Unit);
        }
    }

    public void ScrollToCategory(UpgradeCategory targetCategory)
    {
        if (!MovementEnabled)
        {
            return;
        }
        for (int i = 0; i < _categoryFirstNodeIndexes.Count; i++)
        {
            if (_categoryFirstNodeIndexes[i].Key == targetCategory)
            {
                ScrollToCategoryByIndex(i);
                break;
            }
        }
    }

    /// <summary>
    /// Target x is -420 - 210 * firstIndex, and TweenToPos places node i at that + 210 * i, so the
    /// category's first node ends at -420; for first index 4, posX = -1260 and node 4 lands at
    /// -1260 + 840 = -420. Returns the category that was settled on.
    /// </summary>
    private UpgradeCategory ScrollToCategoryByIndex(int targetCategoryIndex)
    {
        KeyValuePair<UpgradeCategory, int> fromCategoryPair = _categoryFirstNodeIndexes[_currentSelectedCategoryIndex];
        if (!MovementEnabled)
        {
            return fromCategoryPair.Key;
        }
        // Clamped so out-of-range targets stop at the first or last category instead of wrapping.
        _currentSelectedCategoryIndex = Mathf.Clamp(targetCategoryIndex, 0, _categoryFirstNodeIndexes.Count - 1);
        fromCategoryPair = _categoryFirstNodeIndexes[_currentSelectedCategoryIndex];
        TweenToPos(-420.0f + -210.0f * fromCategoryPair.Value);
        return fromCategoryPair.Key;
    }

    /// <summary>
    /// Ignored while a snap tween runs; otherwise nodes move instantly and refresh their effects.
    /// </summary>
    public void Move(float delta)
    {
        if (!MovementEnabled)
        {
            return;
        }
        if (Animated)
        {
            return;
        }
        for (int i = 0; i < _nodes.Count; i++)
        {
            ElementUpgrades3DNodeButton node = _nodes[i];
            Vector3 localPosition = node.CachedTransform.localPosition;
            localPosition.x += delta;
            node.CachedTransform.localPosition = localPosition;
            node.UpdateFX();
        }
        _moveDelta += delta;
    }

    /// <summary>
    /// A leftward drag (for example _moveDelta = -35) gives Sign -1 and moves to the next category;
    /// a zero sum re-snaps the current one.
    /// </summary>
    public void StopMove()
    {
        _currentSelectedCategoryIndex = Mathf.Clamp(_currentSelectedCategoryIndex - Math.Sign(_moveDelta), 0, _categoryFirstNodeIndexes.Count - 1);
        UpgradeCategory newCategory = ScrollToCategoryByIndex(_currentSelectedCategoryIndex);
        if (controller.categoryPanels != null)
        {
            controller.categoryPanels.SelectCategory(newCategory);
        }

        _moveDelta = 0.0f;
    }

    public void SetMovementEnabled(bool value)
    {
        MovementEnabled = value;
    }

    private void OnLeftPressed()
    {
        if (!MovementEnabled)
        {
            return;
        }
        if (Animated)
        {
            return;
        }
        // Steps back one category, stopping at the first.
        _currentSelectedCategoryIndex = Mathf.Clamp(_currentSelectedCategoryIndex - 1, 0, _categoryFirstNodeIndexes.Count - 1);
        ScrollToCategoryByIndex(_currentSelectedCategoryIndex);
    }
    private void OnRightPressed()
    {
        if (!MovementEnabled)
        {
            return;
        }
        if (Animated)
        {
            return;
        }
        // Steps forward one category, stopping at the last.
        _currentSelectedCategoryIndex = Mathf.Clamp(_currentSelectedCategoryIndex + 1, 0, _categoryFirstNodeIndexes.Count - 1);
        ScrollToCategoryByIndex(_currentSelectedCategoryIndex);
    }

    private void TweenToPos(float posX)
    {
        if (!MovementEnabled)
        {
            return;
        }
        if (Animated)
        {
            return;
        }
        Animated = true;
        // Starts from Vector3.zero, so tweens also reset each node's y and z to 0.
        Vector3 targetPos = Vector3.zero;
        for (int i = 0; i < _nodes.Count; i++)
        {
            ElementUpgrades3DNodeButton node = _nodes[i];
            GameObject go = node.gameObject;
            targetPos.x = posX + 210.0f * i;
            // Every node tweens over 0.3 s; its finish callback clears Animated, refreshes the
            // node's effects and removes the tweener component.
            TweenPosition.Begin(go, 0.3f, targetPos).onFinished = (UITweener tweener)=>
            {
                Animated = false;
                node.UpdateFX();
                Destroy(tweener);
            };
        }
    }
}
