using Tests.UI;
using UnityEngine;

namespace Tests.Screens
{
	// The screens of the second group: the widgets those screens hold.
	public abstract class ScreensBFixture : ScreenFixture
	{
		protected ScreensBFixture(bool online) : base(online) { }

		// Sets a property whose setter is private to the class declaring it (what the race's statistics fill in).
		protected static void Prop(object o, string name, object value)
		{
			// The walk goes up from the runtime type. DeclaredOnly makes each level find only its
			// own property, so the setter used is the one on the declaring class. If no class in
			// the chain declares the property, t becomes null and the lookup throws.
			for (var t = o.GetType(); ; t = t.BaseType)
			{
				var p = t.GetProperty(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
				if (p != null) { p.SetValue(o, value); return; }
			}
		}

		// A button whose disabler the controller switches (collider on while enabled).
		protected static UIButtonAnimatedDisabler Disabler(GameObject parent, string name)
		{
			var b = Kit.Child(parent, name);
			b.AddComponent<BoxCollider>();
			Fields(b.AddComponent<UIButtonAnimatedDisabler>(), "widgets", new UIWidget[0]);
			// Returns the disabler added just above.
			return b.GetComponent<UIButtonAnimatedDisabler>();
		}
	}
}
