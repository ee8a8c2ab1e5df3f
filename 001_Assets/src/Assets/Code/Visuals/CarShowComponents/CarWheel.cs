/*
 * Exposes the wheel's geometry object, assigned in the inspector, as a read-only property.
 */
using UnityEngine;

public class CarWheel : MonoBehaviour
{

	[SerializeField]
	private GameObject _geometry;

    public GameObject geometry {
		get { return _geometry; }
	}

	private void Start()
	{
	
	}
	
	private void Update()
	{
	
	}
}
