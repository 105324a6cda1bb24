/*
 * Mutable holder of an int, a BitmapResolver and a flag, each read and written only through its
 * matching internal property, with no checks.
 */
namespace MivaFen.Xamarin.Android {
internal class AspectProvider {
private int currentWindow;
private BitmapResolver managerLength;
private bool currentMessage;
public AspectProvider()
{
}
internal int ViewConnection {
get { return this.currentWindow; }
set { this.currentWindow = value; }
}
internal BitmapResolver IncreaseControl {
get { return this.managerLength; }
set { this.managerLength = value; }
}
internal bool ViewQueue {
get { return this.currentMessage; }
set { this.currentMessage = value; }
}
}
}
