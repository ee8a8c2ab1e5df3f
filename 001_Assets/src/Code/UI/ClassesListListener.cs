using EVTELIX.Network.Thrift.Model;
using Rookie;

public class ClassesListListener : UIScreenAbstractController
{
	public virtual void SelectClass(CarClassTierKey carClassTierKey, bool notDownloaded)
	{
	}
}
