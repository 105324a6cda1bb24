/*
 * Declares a delegate type that takes a DeviceSet and returns an int.
 */
namespace MivaFen.Mono
{
	internal delegate int ResourceInvoker(DeviceSet context);
}
