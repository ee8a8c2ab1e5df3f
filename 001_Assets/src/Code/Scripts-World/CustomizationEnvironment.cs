/*
 * Customization environment that adds the automatic orbit controller, which camera placement turns
 * off.
 */
using UnityEngine;

public class CustomizationEnvironment : AbstractGarageEnvironment
{
	public CustomizationViewController viewController;
}
