/*
 * Holds shared numeric constants, integer and floating-point; being const, their values are
 * compiled into each place that uses them.
 */
namespace MivaFen.Render.Uwp
{
	internal class NodeList
	{
		internal const int logCollection = -1048576;
		internal const int childUrl = 1048576;
		internal const double keywordsEnabled = 2.220446049250313e-016;
		internal const double addressList = 1.4142135623730951;
		internal const int nameInstance = 32;
		/// <summary>
		/// Math.PI is narrowed to float here, so this value carries single precision only.
		/// </summary>
		internal const float timerHandle = (float)System.Math.PI;
		internal const int currentGenerator = 17;
		internal const int addressCache = 15;
		internal const int filterCollection = 256;
		internal const int activeFilter = 8;
		internal const int wrapperHeader = 256;
		internal const int queryCache = 0xff;
		internal const int currentPropStore = 12;
		internal const int logDisposed = 4096;
		internal const int reasonDisposed = 4095;
	}
}
