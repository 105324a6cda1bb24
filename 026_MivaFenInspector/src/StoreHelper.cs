namespace MivaFen.Inspector
{
	internal class StoreHelper
	{
		internal int lineAvailable;

		internal int managerInitialized;

		internal int activeMessage;
	}
}
