/*
 * Two members, implicitly 0 and 1.
 */
namespace MivaFen.Wpf
{
	enum QueueInvoker
	{
		logPosition,
		managerInitialized
	}
}
