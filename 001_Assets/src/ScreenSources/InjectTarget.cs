/*
 * Runs dependency injection on each derived instance before its own constructor body.
 */
using System;
using EVTELIX;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class InjectTarget
{
	public InjectTarget()
	{
		DependencyInjector.InjectObject(this);
	}
}
