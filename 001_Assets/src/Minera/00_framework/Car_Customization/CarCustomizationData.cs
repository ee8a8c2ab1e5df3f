using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CarCustomizationData
{
	private PaintInfo _stockPaintInfo;
	private int? _stockPaintId;
	public Tint tint;
	public EVTELIX.Network.Thrift.Model.Rims rims;
	private EVTELIX.Network.Thrift.Model.Customizations _carCustomizations;
	
	public DecalViewInfo[] decals = new DecalViewInfo[DecalViewCount];
	public PaintInfo[] paint = new PaintInfo[PaintDetailCount];
	
	public CarCustomizationData( EVTELIX.Network.Thrift.Model.Customization customization, EVTELIX.Network.Thrift.Model.Customizations carCust)
	{
		_carCustomizations = carCust;
		
		for(int i = 0; i < DecalViewCount; i++)
		{
			decals[i] = new DecalViewInfo();
			
			if(customization != null && customization.Decals != null
				&& customization.Decals.ContainsKey((EVTELIX.Network.Thrift.Model.DecalView)i))
				decals[i].layers = customization.Decals[(EVTELIX.Network.Thrift.Model.DecalView)i];
		}

		if(customization != null && customization.__isset.stockPaintId)
		{
			stockPaintId = customization.StockPaintId;
		}

		for(int i = 0; i < PaintDetailCount; i++)
		{
			paint[i] = new PaintInfo();
			
			if(customization != null && customization.Paint != null
				&& customization.Paint.ContainsKey((EVTELIX.Network.Thrift.Model.PaintDetail)i))
				paint[i].info = customization.Paint[(EVTELIX.Network.Thrift.Model.PaintDetail)i];
		}
		
		tint = new Tint();
		
		if(customization != null && customization.__isset.stockTintId)
		{
			foreach(var x in carCustomizations.StockTints)
			{
				if(x.Id == customization.StockTintId)
				{
					tint.id = customization.StockTintId;
					tint.Stock = false;
					tint.Color = ToColor(x.Color);
                }
			}
		}
		
		rims = null;
		
		if(customization != null && customization.__isset.rims)
		{
			rims = customization.Rims;
		}
	}
	
	/// <summary>
	/// Returns the unique asset names of all the decals used.
	/// </summary>
	public string[] GetAllDecalsAssetNames()
	{
		List<string> names = new List<string>();
		foreach(var side in decals)
		{
			foreach(var layer in side.layers)
			{
				var x = carCustomizations.Decals.FirstOrDefault(da => da.Id == layer.DecalId);
				
				if(x != null)
					names.Add(x.AssetName);
				else
					Debug.Log ("Decal with ID [" + layer.DecalId + "] not found in Car Customizations");
			}
		}
		
		return names.ToArray();
	}
		
	/// <summary>
	/// The Stock Paint info as read from stockPaintId with the latest stockPaints.
	/// </summary>
	public PaintInfo stockPaintInfo {get {return _stockPaintInfo;}}

	/// <summary>
	/// Sets the stock paint id and also updates stockPaintInfo.
	/// Also clears the custom paints.
	/// </summary>
	public int? stockPaintId {
		get {return _stockPaintId;}
		set {
			_stockPaintId = value;
			
			if(_stockPaintId != null)
			{
				_stockPaintInfo = null;
				if(_stockPaintId != null)
				foreach(var x in carCustomizations.StockPaints)
				{
					if(x.Id == _stockPaintId)
					{
						_stockPaintInfo = new PaintInfo();
						_stockPaintInfo.Color = ToColor(x.Color);
						_stockPaintInfo.FinishType = x.FinishType;

						// Car customization rule: If we set the stockPaintId, remove all custom paints.
						ClearAllCustomPaints();
						
						return;
					}
				}
				
				Debug.Log ("!!! CustomizationColor for stockPaintID [" + _stockPaintId + "] not found!");
				_stockPaintId = null;
			}
		}
	}
	
	/// <summary>
	/// Gets the stock paint Price Id asuming you are setting stockPaintId and stockPaints
	/// hold the right Price information.
	/// </summary>
	public int? stockPaintPriceId
	{
		get 
		{
			if (_stockPaintId != null)
				foreach (var x in carCustomizations.StockPaints)
					if (x.Id == _stockPaintId)
						return x.PriceId;
			
			Debug.Log ("Stock paint Id [" + _stockPaintId + "] not found PriceId in [" + carCustomizations.StockPaints + "]");
			
			return null;
		}
	}

	public EVTELIX.Network.Thrift.Model.CustomizationAsset GetRimsInfo()
	{
		if(rims != null)
			return carCustomizations.Rims.FirstOrDefault(ra => ra.Id == rims.RimsId);

		return null;
	}

	public DecalViewInfo GetDecalsForSide(EVTELIX.Network.Thrift.Model.DecalView side)
	{
		return decals[(int)side];
	}

	private void ClearAllCustomPaints()
	{
		for (int i = 0; i < PaintDetailCount; i++)
			paint[i] = new PaintInfo();
	}

	//  --------------------------------------------------
	// Setters
	//  --------------------------------------------------

	public PaintInfo Paint(EVTELIX.Network.Thrift.Model.PaintDetail detail, EVTELIX.Network.Thrift.Model.PaintFinishType? materialType, Color color)
	{
		if (detail == EVTELIX.Network.Thrift.Model.PaintDetail.ALL)
		{
			ClearAllCustomPaints();
			stockPaintId = null;
		}

		PaintInfo pi = paint[(int)detail];
		pi.FinishType = materialType;
		pi.Color = color;
		return pi;
	}

	public PaintInfo GetPaintInfo(EVTELIX.Network.Thrift.Model.PaintDetail detail)
	{
		PaintInfo pi = paint[(int)detail];
		return pi;
	}

	/// <summary>
	/// Car customizations data as loaded from network.
	/// </summary>
	public EVTELIX.Network.Thrift.Model.Customizations carCustomizations
	{
		get {
			return _carCustomizations;
		}
	}

	/// <summary>
	/// Returns whether this data should apply any changes or not. 
	/// Summary: We shouldn't apply any changes when the customization contains "stock" like stock tint, stock paint and no decals at all and no custom paint.
	/// </summary>
	public bool HasVisualCustomizations()
	{
		if(stockPaintId != null)
			return true;
		
		for(int i = 0; i < PaintDetailCount; i++)
			if(!paint[i].IsDisabled())
				return true;
		
		if(!tint.Stock)
			return true;
		
		if(rims != null)
			return true;
		
		for(int i = 0; i < DecalViewCount; i++)
			if(decals[i].layers.Count > 0)
				return true;
		
		return false;
	}

	public EVTELIX.Network.Thrift.Model.Customization ToThrift()
	{
		var c = new EVTELIX.Network.Thrift.Model.Customization();
		
		for(int i = 0; i < DecalViewCount; i++)
		{
			if(decals[i].layers.Count > 0)
			{
				if(c.Decals == null)
					c.Decals = new Dictionary<EVTELIX.Network.Thrift.Model.DecalView, List<EVTELIX.Network.Thrift.Model.DecalLayer>>();

				c.Decals[(EVTELIX.Network.Thrift.Model.DecalView)i] = decals[i].layers;
			}
		}
		
		for(int i = 0; i < PaintDetailCount; i++)
		{
			if(!paint[i].IsDisabled())
			{
				if(c.Paint == null)
					c.Paint = new Dictionary<EVTELIX.Network.Thrift.Model.PaintDetail, EVTELIX.Network.Thrift.Model.PaintInfo>();
				
				c.Paint[(EVTELIX.Network.Thrift.Model.PaintDetail)i] = paint[i].info;
			}
		}
		
		if(stockPaintId != null)
			c.StockPaintId = stockPaintId.Value;
		
		c.Rims = rims;
		
		if(!tint.Stock)
			c.StockTintId = tint.id;
		
		return c;
	}

	public CarCustomizationData Clone()
	{
		return new CarCustomizationData(ThriftExtensions.Clone(ToThrift()), carCustomizations);
	}
	
	// --------------------------------------------------
	// Static and utility methods
	// --------------------------------------------------
	
	public static int PaintDetailCount{get {return System.Enum.GetValues(typeof(EVTELIX.Network.Thrift.Model.PaintDetail)).Length;}}
	public static int DecalViewCount{get {return System.Enum.GetValues(typeof(EVTELIX.Network.Thrift.Model.DecalView)).Length;}}
	public static int PaintFinishTypeCount{get {return System.Enum.GetValues(typeof(EVTELIX.Network.Thrift.Model.PaintFinishType)).Length;}}

	/// <summary>
	/// Converts to Unity color from a RGB int
	/// </summary>
	public static Color ToColor(int c)
	{
		// Reversed byte order: red is stored in the lowest byte.
		int r = c & 0xFF;
		int g = (c & 0xFF00) >> 8;
		int b = (c & 0xFF0000) >> 16;

		return new Color(r / 255f, g / 255f, b / 255f);
	}

	/// <summary>
	/// Converts a Unity Color to RGB.
	/// </summary>
	public static int FromColor(Color c)
	{
		return (((int)(c.r * 255)) << 0) | (((int)(c.g * 255)) << 8) | (((int)(c.b * 255)) << 16);
	}

	/// <summary>
	/// Converts to a hex RGB string for Web and Others
	/// </summary>
	/// <param name="color">Color.</param>
	public static string ToHexString(Color color)
	{
		string r = Mathf.RoundToInt( color.r*255 ).ToString("X2");
		string g = Mathf.RoundToInt(color.g*255).ToString("X2");
		string b = Mathf.RoundToInt(color.b*255).ToString("X2");

		return "#" + r + g + b;
	}
	
	/// <summary>
	/// Auxiliary container of decal layers inside a view (side) of the car.
	/// </summary>
	public class DecalViewInfo
	{
		public List<EVTELIX.Network.Thrift.Model.DecalLayer> layers = new List<EVTELIX.Network.Thrift.Model.DecalLayer>();
	}
	
	public class PaintInfo
	{
		public EVTELIX.Network.Thrift.Model.PaintInfo info;
		
		public Color Color
		{
			set {
				if(info == null)
					info = new EVTELIX.Network.Thrift.Model.PaintInfo();
				info.Color = FromColor(value);
			}
			get {
				return info == null? Color.black : ToColor(info.Color);
			}
		}
		
		public EVTELIX.Network.Thrift.Model.PaintFinishType? FinishType
		{
			set {
				if(info == null)
					info = new EVTELIX.Network.Thrift.Model.PaintInfo();
				info.FinishType = value.Value;
			}
			get {
				return info == null? null : (EVTELIX.Network.Thrift.Model.PaintFinishType?)info.FinishType;
			}
		}
		
		public bool IsDisabled() { return info == null; }
		
		public void Disable()
		{
			info = null;
		}
	}
	
	public class Tint
	{
		public Color Color;
		public bool Stock = true;
		public int id = -1;

		public override string ToString()
		{
			return "{Stock: " + Stock + ", id: " + id + ", Color: " + Color + "}";
		}
	}
}
