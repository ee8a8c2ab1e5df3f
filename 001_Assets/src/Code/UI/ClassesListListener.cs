/*
 * Screen controller base whose SelectClass is empty until overridden.
 */
using EVTELIX.Network.Thrift.Model;

public class ClassesListListener : UIScreenAbstractController
{
	public virtual void SelectClass(CarClassTierKey carClassTierKey, bool notDownloaded)
	{
	}
}
