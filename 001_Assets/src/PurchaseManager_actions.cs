/*
 * Keeps the list of pending car-customization purchases (paint, rims, tint, decals), each with its
 * price, and totals what the player will pay. PurchaseManagerCustomPaint and other PurchaseManager
 * parts add and remove entries here as the player edits the car, and DeleteAction goes the other
 * way by asking the PurchaseManager to revert that kind of change. Every mutator on this class
 * resets the two cached totals to null, so the next GetTotalPrice recomputes them. Edits made
 * straight through the public actions list or an action's price setter do not reset the cache.
 */
using UnityEngine;
using System;
using EVTELIX;
using System.Collections.Generic;
using System.Linq;
using EVTELIX.Network.Thrift.Model;

/*
 * Класс в котором находятся действия подготавливаемые в PurchaseManager
 * */
public class PurchaseManagerActions
{
	/// <summary>
	/// Custom paint has one value per car part plus CustomPaint_ALL for the whole body; PaintDetail
	/// values are mapped to and from these by the methods in the CustomizationActionType region.
	/// </summary>
	public enum CustomizationActionType
	{
		StockPaint,
		
		CustomPaint_ALL,
		
		CustomPaint_DOORS,
		CustomPaint_FRONT_BUMPER,
		CustomPaint_REAR_BUMPER,
		CustomPaint_HOOD,
		CustomPaint_MIRRORS,
		CustomPaint_SPOILER,
		CustomPaint_TOP,
		CustomPaint_TRUNK,
		
		Rims,
		Tint,
		
		Decal_Add,
		Decal_Edit,
		Decal_Delete
	}

	/// <summary>
	/// One pending purchase: what kind of change it is and what it costs.
	/// </summary>
	public class CustomizationAction
	{
		/// <summary>
		/// Nullable, but the constructor always sets it; HaveAction and the type tests simply never
		/// match a null type.
		/// </summary>
		public readonly CustomizationActionType? type;

		private Price _price;
		public Price  price
		{
			set
			{
				_price 	= value;
			}
			get
			{
				return _price;
			}
		}

		public CustomizationAction(CustomizationActionType t, Price p)
		{
			type 	= t;
			_price	= p;
		}
	}

	/// <summary>
	/// Decal purchase that also remembers which car side and which layer it concerns; several of
	/// these can coexist in the list, unlike the single-per-type actions added by AddAction.
	/// </summary>
	public class CustomizationDecalsAction : CustomizationAction
	{

		public readonly DecalView			side;
		public readonly DecalLayer 			decalLayer;

		public CustomizationDecalsAction(CustomizationActionType t, Price p, DecalView s, DecalLayer dl)
		:base(t,p)
		{
			side		=	s;
			decalLayer	=	dl;
		}
	}

	private readonly PurchaseManager 				_purchaseManager;
	private readonly List<CustomizationAction>	_actions	= new List<CustomizationAction>();
	public List<CustomizationAction> actions
	{
		get
		{
			return _actions;
		}
	}

	/// <summary>
	/// Filters by runtime class, so it returns only entries added through AddDecalsAction, whatever
	/// their type value.
	/// </summary>
	public List<CustomizationDecalsAction> GetDecalActions()
	{
		return actions.OfType<CustomizationDecalsAction>().ToList();
	}
	
	public int				Count 	{ get { return actions.Count; } }

	/// <summary>
	/// Cached sums of the regular and premium amounts. Null means either stale or that no action
	/// had that part of the price set.
	/// </summary>
	private int? 			_totalPriceFunds 				=	null;
	private int? 			_totalPricePremiumFunds 		=	null;
	/// <summary>
	/// Single instance handed out by every GetTotalPrice call and overwritten each time.
	/// </summary>
	private readonly Price	_totalPrice 					= new Price();

	public	PurchaseManagerActions(PurchaseManager manager)
	{
		_purchaseManager	=	manager;
	}
	
	/// <summary>
	/// Leaves _totalPrice untouched; it is refreshed on the next GetTotalPrice.
	/// </summary>
	public void Clear()
	{
		actions.Clear();
		_totalPriceFunds = null;
		_totalPricePremiumFunds  = null;
	}
	
	#region CustomizationActionType
	
	/// <summary>
	/// Any detail not listed, including PaintDetail.ALL, maps to CustomPaint_ALL.
	/// </summary>
	public CustomizationActionType GetCustomPaintTypeForDetail(PaintDetail paintDetail)
	{
		switch(paintDetail)
		{
			case PaintDetail.DOORS:
				return CustomizationActionType.CustomPaint_DOORS;
			case PaintDetail.FRONT_BUMPER:
				return CustomizationActionType.CustomPaint_FRONT_BUMPER;
			case PaintDetail.REAR_BUMPER:
				return CustomizationActionType.CustomPaint_REAR_BUMPER;
			case PaintDetail.HOOD:
				return CustomizationActionType.CustomPaint_HOOD;
			case PaintDetail.MIRRORS:
				return CustomizationActionType.CustomPaint_MIRRORS;
			case PaintDetail.SPOILER:
				return CustomizationActionType.CustomPaint_SPOILER;
			case PaintDetail.TOP:
				return CustomizationActionType.CustomPaint_TOP;
			case PaintDetail.TRUNK:
				return CustomizationActionType.CustomPaint_TRUNK;
			default:
				return CustomizationActionType.CustomPaint_ALL;
		}
	}
	
	/// <summary>
	/// Inverse of GetCustomPaintTypeForDetail. Null, CustomPaint_ALL and every non-paint type give
	/// PaintDetail.ALL.
	/// </summary>
	public PaintDetail GetCustomPaintDetailForType(CustomizationActionType? customPaintType)
	{
		if(customPaintType != null)
		{
			switch(customPaintType)
			{
				case CustomizationActionType.CustomPaint_DOORS:
					return PaintDetail.DOORS;
				case CustomizationActionType.CustomPaint_FRONT_BUMPER:
					return PaintDetail.FRONT_BUMPER;
				case CustomizationActionType.CustomPaint_REAR_BUMPER:
					return PaintDetail.REAR_BUMPER;
				case CustomizationActionType.CustomPaint_HOOD:
					return PaintDetail.HOOD;
				case CustomizationActionType.CustomPaint_MIRRORS:
					return PaintDetail.MIRRORS;
				case CustomizationActionType.CustomPaint_SPOILER:
					return PaintDetail.SPOILER;
				case CustomizationActionType.CustomPaint_TOP:
					return PaintDetail.TOP;
				case CustomizationActionType.CustomPaint_TRUNK:
					return PaintDetail.TRUNK;
			}
		}
		return PaintDetail.ALL;
	}
	
	/// <summary>
	/// Null and all non-paint types return false.
	/// </summary>
	public bool IsTypeCustomPaint(CustomizationActionType? actionType)
	{
		if(actionType == CustomizationActionType.CustomPaint_ALL)	{ return true; }
		if(actionType == CustomizationActionType.CustomPaint_DOORS) 		{ return true; }
		if(actionType == CustomizationActionType.CustomPaint_FRONT_BUMPER)	{ return true; }
		if(actionType == CustomizationActionType.CustomPaint_HOOD) 	{ return true; }
		if(actionType == CustomizationActionType.CustomPaint_MIRRORS)	{ return true; }
		if(actionType == CustomizationActionType.CustomPaint_REAR_BUMPER)	{ return true; }
		if(actionType == CustomizationActionType.CustomPaint_SPOILER) { return true; }
		if(actionType == CustomizationActionType.CustomPaint_TOP)	{ return true; }
		if(actionType == CustomizationActionType.CustomPaint_TRUNK)		{ return true; }
		return false;
	}
	
	#endregion
	
	#region Have
	
	public bool HaveAction(CustomizationActionType type)
	{
		return actions.Any(action => action.type == type);
	}

	/// <summary>
	/// True as soon as any Add, Edit or Delete decal entry exists.
	/// </summary>
	public bool	HaveDecalActions()
	{
		if (HaveAction(CustomizationActionType.Decal_Add) ){
			return true;
		}
		if (HaveAction(CustomizationActionType.Decal_Edit) ){
			return true;
		}
		if (HaveAction(CustomizationActionType.Decal_Delete) ){
			return true;
		}

		return false;
	}

	/// <summary>
	/// Covers stock paint, tint, rims and every custom paint type, i.e. everything except the three
	/// decal types.
	/// </summary>
	public bool HaveNonDecalActions()
	{
		if(HaveAction(CustomizationActionType.StockPaint)) { return true; }
		if(HaveAction(CustomizationActionType.Tint)) { return true; }
		if(HaveAction(CustomizationActionType.Rims)) { return true; }
		
		return 	HaveCustomPaintActions();
	}
	
	public bool	HaveCustomPaintActions()
	{

		if(HaveAction(CustomizationActionType.CustomPaint_ALL)) { return true; }
		if(HaveAction(CustomizationActionType.CustomPaint_DOORS)) { return true; }
		if(HaveAction(CustomizationActionType.CustomPaint_FRONT_BUMPER)) { return true; }
		if(HaveAction(CustomizationActionType.CustomPaint_HOOD)) { return true; }
		if(HaveAction(CustomizationActionType.CustomPaint_MIRRORS)) { return true; }
		if(HaveAction(CustomizationActionType.CustomPaint_REAR_BUMPER)) { return true; }
		if(HaveAction(CustomizationActionType.CustomPaint_SPOILER)) { return true; }
		if(HaveAction(CustomizationActionType.CustomPaint_TOP)) { return true; }
		if(HaveAction(CustomizationActionType.CustomPaint_TRUNK)) { return true; }
		
		return false;
	}

	#endregion

	#region Total Price

	/// <summary>
	/// Sums only the price parts that are marked set. Example: one action with Amount 100 and one
	/// with only PremiumAmount 5 give Amount 100 and PremiumAmount 5. If no action set an amount,
	/// the amount flag on the result is cleared instead of showing 0.
	/// </summary>
	public Price GetTotalPrice()
	{	
		// Recomputes when either cached sum is null, so both are rebuilt together from the full
		// list.
		if(_totalPriceFunds == null || _totalPricePremiumFunds == null)
		{
			_totalPriceFunds = null;
			_totalPricePremiumFunds  = null;

			foreach(var action in actions)
			{
				if(action.price.__isset.amount)
				{
					// Starts from 0 only when the first set amount is seen, keeping null for
					// "nothing set".
					if(_totalPriceFunds == null) { _totalPriceFunds = 0; }
					_totalPriceFunds += action.price.Amount;
				}
				if(action.price.__isset.premiumAmount)
				{
					if(_totalPricePremiumFunds == null) { _totalPricePremiumFunds = 0; }
					_totalPricePremiumFunds += action.price.PremiumAmount;
				}
			}
		}
		
		if(_totalPriceFunds != null){
			_totalPrice.Amount = _totalPriceFunds.Value;
		}else{
			_totalPrice.__isset.amount = false;
		}
		if(_totalPricePremiumFunds != null){
			_totalPrice.PremiumAmount = _totalPricePremiumFunds.Value;
		}else{
			_totalPrice.__isset.premiumAmount = false;
		}
		
		return _totalPrice;
	}

	/// <summary>
	/// Returns null when there are no decal entries. Otherwise builds a fresh Price from decal
	/// entries only, e.g. an Add costing 50 and a Delete costing 20 give Amount 70, and a part of
	/// the price that no decal sets stays unset. Does not use or touch the cached totals.
	/// </summary>
	public Price GetTotalPriceForDecals()
	{
		if(HaveDecalActions())
		{
			Price price		= new Price();
			foreach(var action in actions)
			{
				if(action.type != null && 
					(action.type == CustomizationActionType.Decal_Add 
					 || action.type == CustomizationActionType.Decal_Edit
					 || action.type == CustomizationActionType.Decal_Delete
					 ))
				{
					// Entries whose price is null are skipped here.
					if(action.price != null)
					{
						if(action.price.__isset.amount)
						{
							// Setting Amount to 0 first marks the field as set, so the sum begins
							// from zero instead of an unset value.
							if(!price.__isset.amount)
							{
								price.Amount = 0;
							}
							price.Amount += action.price.Amount;
						}
						if(action.price.__isset.premiumAmount)
						{
							if(!price.__isset.premiumAmount)
							{
								price.PremiumAmount = 0;
							}
							price.PremiumAmount += action.price.PremiumAmount;
						}
					}
				}
			}
			return price;
		}
		return null;
	}
	
	#endregion
	
	#region Remove
	
	public void RemoveAction(CustomizationAction action)
	{
		// Compares by reference, so only that exact instance is removed; a missing one leaves the
		// list and the cache as they were.
		if(_actions.Contains (action))
		{
			_actions.Remove(action);
			_totalPriceFunds = null;
			_totalPricePremiumFunds  = null;
		}
	}

	/// <summary>
	/// Removes every entry with this type, including decal entries if a decal type is passed.
	/// </summary>
	public void RemoveAllActionsOfType(CustomizationActionType type)
	{
		for(int i=0 ; i<actions.Count ; ++i)
		{	
			var t	=	actions[i].type;
			if(t == type)
			{
				actions.RemoveAt(i);
				--i; //под этим номером теперь следующий элемент
			}
		}
		// The totals are reset even when nothing matched.
		_totalPriceFunds = null;
		_totalPricePremiumFunds  = null;
	}
	
	public void	RemoveAllCustomPaintActions()
	{

		RemoveAllActionsOfType(CustomizationActionType.CustomPaint_ALL);
		
		RemoveAllActionsOfType(CustomizationActionType.CustomPaint_DOORS);
		RemoveAllActionsOfType(CustomizationActionType.CustomPaint_FRONT_BUMPER);
		RemoveAllActionsOfType(CustomizationActionType.CustomPaint_HOOD);
		RemoveAllActionsOfType(CustomizationActionType.CustomPaint_MIRRORS);
		RemoveAllActionsOfType(CustomizationActionType.CustomPaint_REAR_BUMPER);
		RemoveAllActionsOfType(CustomizationActionType.CustomPaint_SPOILER);
		RemoveAllActionsOfType(CustomizationActionType.CustomPaint_TOP);
		RemoveAllActionsOfType(CustomizationActionType.CustomPaint_TRUNK);
	}

	public void	RemoveAllDecalActions()
	{
		RemoveAllActionsOfType(CustomizationActionType.Decal_Add);
		RemoveAllActionsOfType(CustomizationActionType.Decal_Edit);
		RemoveAllActionsOfType(CustomizationActionType.Decal_Delete);
	}
	
	#endregion
	
	#region Add
	
	/// <summary>
	/// Replaces any earlier entry of the same type, so a type added only through this method
	/// appears at most once with the latest price.
	/// </summary>
	public void AddAction(CustomizationActionType type, Price price)
	{
		RemoveAllActionsOfType(type);
		actions.Add(new CustomizationAction(type,price));
		_totalPriceFunds = null;
		_totalPricePremiumFunds  = null;
	}

	/// <summary>
	/// Appends without removing anything, so multiple decal entries of the same type are kept side
	/// by side.
	/// </summary>
	public void AddDecalsAction(CustomizationActionType type, Price price, DecalView side, DecalLayer decalLayer)
	{
		actions.Add(new CustomizationDecalsAction(type,price,side,decalLayer));
		_totalPriceFunds = null;
		_totalPricePremiumFunds  = null;
	}

	#endregion
	
	#region Delete
	
	/// <summary>
	/// Reverts the car state for the given kind of change through the PurchaseManager. For custom
	/// paint, ResetCustomPaintToOriginal also removes the matching entries from this list; this
	/// method itself does not touch the list. Null and the decal types only reset the totals.
	/// </summary>
	public void DeleteAction(CustomizationActionType? type)
	{
		if(type != null)
		{
			switch(type)
			{
				case CustomizationActionType.Rims:
					_purchaseManager.rims.ResetRimsToOriginal();
					break;
				case CustomizationActionType.Tint:
					_purchaseManager.tint.ResetTintToOriginal();				
					break;
				// Each paint revert is wrapped in StartPaint and EndPaint on the manager.
				case CustomizationActionType.StockPaint:
					_purchaseManager.StartPaint();
					_purchaseManager.stockPaint.ResetStockPaintToOriginal();
					_purchaseManager.EndPaint();
					break;
				case CustomizationActionType.CustomPaint_ALL:
					_purchaseManager.StartPaint();
					_purchaseManager.customPaint.ResetCustomPaintToOriginal(PaintDetail.ALL);
					// When the stock paint was changed as well, the id is written back to the
					// original between RememberCustomPaintInfos and RestoreCustomPaintInfos, so
					// whatever those capture survives the stock paint id change.
					if(_purchaseManager.stockPaint.GetOriginalStockPaintID() != _purchaseManager.stockPaint.GetCurrentStockPaintID())
					{
						var paintRemember	=	_purchaseManager.stockPaint.RememberCustomPaintInfos();
						_purchaseManager.customization.stockPaintId	=	_purchaseManager.stockPaint.GetOriginalStockPaintID();
						_purchaseManager.stockPaint.RestoreCustomPaintInfos(paintRemember);
					}
					_purchaseManager.EndPaint();
					break;
				case CustomizationActionType.CustomPaint_DOORS:
					_purchaseManager.StartPaint();
					_purchaseManager.customPaint.ResetCustomPaintToOriginal(PaintDetail.DOORS);
					_purchaseManager.EndPaint();
					break;
				case CustomizationActionType.CustomPaint_FRONT_BUMPER:
					_purchaseManager.StartPaint();
					_purchaseManager.customPaint.ResetCustomPaintToOriginal(PaintDetail.FRONT_BUMPER);
					_purchaseManager.EndPaint();
					break;
				case CustomizationActionType.CustomPaint_HOOD:
					_purchaseManager.StartPaint();
					_purchaseManager.customPaint.ResetCustomPaintToOriginal(PaintDetail.HOOD);
					_purchaseManager.EndPaint();
					break;
				case CustomizationActionType.CustomPaint_MIRRORS:
					_purchaseManager.StartPaint();
					_purchaseManager.customPaint.ResetCustomPaintToOriginal(PaintDetail.MIRRORS);
					_purchaseManager.EndPaint();
					break;
				case CustomizationActionType.CustomPaint_REAR_BUMPER:
					_purchaseManager.StartPaint();
					_purchaseManager.customPaint.ResetCustomPaintToOriginal(PaintDetail.REAR_BUMPER);
					_purchaseManager.EndPaint();
					break;
				case CustomizationActionType.CustomPaint_SPOILER:
					_purchaseManager.StartPaint();
					_purchaseManager.customPaint.ResetCustomPaintToOriginal(PaintDetail.SPOILER);
					_purchaseManager.EndPaint();
					break;
				case CustomizationActionType.CustomPaint_TOP:
					_purchaseManager.StartPaint();
					_purchaseManager.customPaint.ResetCustomPaintToOriginal(PaintDetail.TOP);
					_purchaseManager.EndPaint();
					break;
				case CustomizationActionType.CustomPaint_TRUNK:
					_purchaseManager.StartPaint();
					
					_purchaseManager.customPaint.ResetCustomPaintToOriginal(PaintDetail.TRUNK);
					_purchaseManager.EndPaint();
					break;
			}
		}
		
		_totalPriceFunds = null;
		_totalPricePremiumFunds  = null;
	}
	
	#endregion
}
