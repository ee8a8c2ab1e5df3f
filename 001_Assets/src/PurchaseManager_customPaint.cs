/*
 * Handles custom paint per car part: reads the current and the original paint for a part from the
 * manager's customization data, tells whether it changed, prices it from the stock car's paint
 * table through Settings, and applies or reverts it. Applying or reverting also updates the
 * pending purchase list in purchaseActions, then redraws through customizationApplier.applyPaint
 * for one part or ApplyAll for the whole car.
 */
using UnityEngine;
using System;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;

public class PurchaseManagerCustomPaint
{
	private PurchaseManager				_purchaseManager;
	private Settings					_settings;
	
	public PurchaseManagerCustomPaint(PurchaseManager manager, Settings settings)
	{
		_purchaseManager	=	manager;
		_settings			=	settings;
	}
	
	#region Info

	/// <summary>
	/// A disabled entry counts as no paint and gives null, the same as in
	/// GetCurrentPaintInfoForDetail.
	/// </summary>
	public PaintInfo GetOriginalPaintInfoForDetail(PaintDetail paintDetail)
	{
		var info	=	_purchaseManager.customizationOriginal.GetPaintInfo(paintDetail);
		if( !info.IsDisabled() )
		{
			return info.info;
		}
		
		return null;
	}
	
	public PaintInfo GetCurrentPaintInfoForDetail(PaintDetail paintDetail)
	{
		var info	=	_purchaseManager.customization.GetPaintInfo(paintDetail);
		if( !info.IsDisabled() )
		{
			return info.info;
		}
		
		return null;

	}

	/// <summary>
	/// Paint added or removed counts as a change, and so does a different finish or color.
	/// </summary>
	public bool IsPaintForDetailChanged(PaintDetail paintDetail)
	{	
		var original	=	GetOriginalPaintInfoForDetail(paintDetail);
		var current		=	GetCurrentPaintInfoForDetail(paintDetail);

		if(original == null && current != null)
		{
			return true;
		}
		if(original != null && current == null)
		{
			// Dropping whole-body custom paint is a change only when no stock paint is present
			// either; if a stock paint is present, this returns false.
			if(paintDetail == PaintDetail.ALL)
			{
				return GetStockPaintInfo() == null;
			}
			
			return true;
		}
		
		if(original != null && current != null)
		{
			if(original.FinishType != current.FinishType || original.Color != current.Color) { return true; }
		}
		
		return false;
	}

	public PaintInfo GetOriginalStockPaintInfo()
	{
		if(_purchaseManager.customizationOriginal.stockPaintId != null)
		{
			var info = _purchaseManager.customizationOriginal.stockPaintInfo;
			if(info != null)
			{
				if(!info.IsDisabled())
				{
					return info.info;
				}
			}
		}
		return null;
	}

	public PaintInfo GetStockPaintInfo()
	{
		if(_purchaseManager.customization.stockPaintId != null)
		{
			var info = _purchaseManager.customization.stockPaintInfo;
			if(info != null)
			{
				if(!info.IsDisabled())
				{
					return info.info;
				}
			}
		}
		return null;
	}
	
	#endregion
	#region Price
	
	/// <summary>
	/// Null when the part has no current paint; otherwise the entry for the part and its current
	/// finish in the stock car's CustomPaints table, passed through Settings.GetPrice.
	/// </summary>
	public Price GetPaintPrice(PaintDetail paintDetail)
	{
		var paintInfo	=	GetCurrentPaintInfoForDetail(paintDetail);
		if(paintInfo == null)
		{
			return null;
		}

		var finish		=	GetCurrentPaintInfoForDetail(paintDetail).FinishType;
		var customPaint	=	_settings.GetPrice(_purchaseManager.playerCar.StockCar.Customizations.CustomPaints[paintDetail][finish]);
		return customPaint;
	}
	
	#endregion
	#region Action
	
	/// <summary>
	/// A null finish or color clears the part's paint and its pending purchase; otherwise the part
	/// is painted and its purchase is recorded with the current price. The view is refreshed for
	/// that part in both cases.
	/// </summary>
	public void ApplyCustomPaint(PaintDetail paintDetail, PaintFinishType? paintType, Color? color)
	{
		if(paintType == null || color == null)
		{
			_purchaseManager.customization.paint[(int)paintDetail] = new CarCustomizationData.PaintInfo();
			_purchaseManager.purchaseActions.RemoveAllActionsOfType(_purchaseManager.purchaseActions.GetCustomPaintTypeForDetail(paintDetail));
		}else
		{
			// Whole-body paint first drops the pending stock paint and every custom paint
			// purchase, so only the new CustomPaint_ALL entry remains afterward.
			if(paintDetail == PaintDetail.ALL)
			{
				_purchaseManager.purchaseActions.RemoveAllActionsOfType(PurchaseManagerActions.CustomizationActionType.StockPaint);
				_purchaseManager.purchaseActions.RemoveAllCustomPaintActions();
			}
			
			_purchaseManager.customization.Paint(paintDetail,paintType,(Color)color);
			
			_purchaseManager.purchaseActions.AddAction(_purchaseManager.purchaseActions.GetCustomPaintTypeForDetail(paintDetail),GetPaintPrice(paintDetail));
		}
		
		_purchaseManager.customizationApplier.applyPaint( paintDetail , _purchaseManager.customization.paint[(int)paintDetail]);
	}

	/// <summary>
	/// Copies back only this part's original info and drops its pending purchase, then redraws the
	/// whole car.
	/// </summary>
	public void ResetCustomPaintToOriginal(PaintDetail paintDetail)
	{
		_purchaseManager.customization.paint[(int)paintDetail].info	=	_purchaseManager.customizationOriginal.paint[(int)paintDetail].info;
		_purchaseManager.purchaseActions.RemoveAllActionsOfType(_purchaseManager.purchaseActions.GetCustomPaintTypeForDetail(paintDetail));
		
		_purchaseManager.ApplyAll();
	}

	/// <summary>
	/// Reapplies the original stock paint if there was one, then copies every part's original paint
	/// back (a clone, or null when the original had none), clears all pending custom paint
	/// purchases and redraws. The loop indexes the original array with the current array's length,
	/// so both must be the same size.
	/// </summary>
	public void ResetAllCustomPaintToOriginal()
	{
		if(_purchaseManager.customizationOriginal.stockPaintId != null)
		{
			_purchaseManager.stockPaint.ApplyStockPaint(_purchaseManager.customizationOriginal.stockPaintId , true);
		}
		for(int i=0 ; i<_purchaseManager.customization.paint.Length ; i++)
		{
			if(_purchaseManager.customizationOriginal.paint[i].info != null)
			{
				_purchaseManager.customization.paint[i].info			=	_purchaseManager.customizationOriginal.paint[i].info.Clone();
			}else
			{
				_purchaseManager.customization.paint[i].info			=	null;
			}
		}
		
		_purchaseManager.purchaseActions.RemoveAllCustomPaintActions();
		
		_purchaseManager.ApplyAll();
	}
	
	#endregion
}
