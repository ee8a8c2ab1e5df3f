/*
 * Component that stores an animation curve and a text note, with no behaviour.
 */
using UnityEngine;

public class Curve : MonoBehaviour
{
	public AnimationCurve curve;

	public string comment;
}
