/*
 * Exposes a rim's geometry object and icon texture, both assigned in the Inspector, as read-only
 * properties.
 */
using UnityEngine;

using PelvaLix;

using EVTELIX.Util;

public class CarRim : MonoBehaviour
{
	#region Fields

	[SerializeField]
	private GameObject _geometry;

	[SerializeField]
	private Texture2D _icon;

	#endregion

	#region Properties

	public GameObject geometry
	{
		get { return _geometry; }
	}

	public Texture2D icon
	{
		get { return _icon; }
	}

	#endregion

	#region Unity Methods

	void Start()
	{
	}

	void Update()
	{
	}

	#endregion
}
