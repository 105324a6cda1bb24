/*
 * Shared numeric constants; ActivityAttribute uses containerAvailable as the 255 channel maximum
 * and nameEnabled (256) for its 128 and 64 thresholds.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class ProcessToken
	{
		internal  const int firstWindow = - 1048576;
	internal  const int currentSession = 1048576;
	internal  const double valuesMap = 2.220446049250313e-16;
	internal  const double valuesToken = 1.4142135623730951;
	internal  const int queryInitialized = 32;
	internal  const float propStoreHeader = 3.14159274f;
	internal  const int childWrapper = 17;
	internal  const int childColor = 15;
	internal  const int nameEnabled = 1 << 8;
	internal  const int managerHeader = 1 << 3;
	internal  const int previousUrl = 1 << 8;
	internal  const int containerAvailable = 255;
	internal  const int activeAddress = 12;
	internal  const int colorSet = 1 << 12;
	/// <summary>
	/// 4095, one less than colorSet, with the low 12 bits set.
	/// </summary>
	internal  const int uriDisposed = colorSet - 1;
	}
}
