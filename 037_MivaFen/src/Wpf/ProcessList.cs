/*
 * Declares a two-method contract, one method taking a QueueSettings and one taking a
 * ViewEventArgs, each reporting its outcome as a bool.
 */
namespace MivaFen.Wpf {
	internal interface ProcessList
	{
		bool LoadDisk(QueueSettings handlerHeader);
		bool ConnectPath(ViewEventArgs handlerHeader);
	}
}
