using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Screens
{
	// The screens of the second group: a player (online registered and synced with funds, offline the offline profile)
	// and the widgets those screens hold.
	public abstract class ScreensBFixture : ScreenFixture
	{
		protected ScreensBFixture(bool online) : base(online) { }

		protected static string L(string key) { return Localization.instance.Get(key); }
		protected static EVTELIX.Profile Profile => Settings.Profile;
		protected static EVTELIX.PlayerCars.PlayerCar Car => Settings.Profile.PlayerCars.CurrentCar;

		protected EVTELIX.Profile Player(int funds = 100000, int premium = 100)
		{
			var p = online ? Register() : Settings.Profile;
			if (online) { User(p).Profile.Funds = funds; User(p).Profile.PremiumFunds = premium; Sync(); }
			else { p.Funds = funds; p.PremiumFunds = premium; }
			return p;
		}

		// Syncs the profile the server changed (a new version).
		protected void Sync()
		{
			GameServer.State.Touch(User(Profile));
			bool done = false;
			Get<PlayerManager>().SyncProfile(Profile, () => done = true);
			Run(() => done, "sync");
		}

		// Sets serialized fields (name, value, ...) declared on the component's class or on one of its bases, private ones too.
		protected static T Serialized<T>(T target, params object[] nv)
		{
			for (int i = 0; i < nv.Length; i += 2)
				for (var t = target.GetType(); ; t = t.BaseType)
				{
					var f = t.GetField((string)nv[i], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
					if (f != null) { f.SetValue(target, nv[i + 1]); break; }
				}
			return target;
		}

		// Sets a property whose setter is private to the class declaring it (what the race's statistics fill in).
		protected static void Prop(object o, string name, object value)
		{
			for (var t = o.GetType(); ; t = t.BaseType)
			{
				var p = t.GetProperty(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
				if (p != null) { p.SetValue(o, value); return; }
			}
		}

		protected static string Text(GameObject root, string name) { return root.GetFirstChildByName(name).GetComponent<UILabel>().text; }

		protected static GameObject Shown(string name)
		{
			Frames(() => Screen(name) != null && Screen(name).visible, name);
			return Screen(name).gameObject;
		}

		// A button whose disabler the controller switches (collider on while enabled).
		protected static UIButtonAnimatedDisabler Disabler(GameObject parent, string name)
		{
			var b = Kit.Child(parent, name);
			b.AddComponent<BoxCollider>();
			Fields(b.AddComponent<UIButtonAnimatedDisabler>(), "widgets", new UIWidget[0]);
			return b.GetComponent<UIButtonAnimatedDisabler>();
		}
	}
}
