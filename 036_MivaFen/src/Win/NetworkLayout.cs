/*
 * Delegate that takes a DiskEventArgs and returns an int.
 */
namespace MivaFen.Win
{
	internal delegate int NetworkLayout(DiskEventArgs context);
}
