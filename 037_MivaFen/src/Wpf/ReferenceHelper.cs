/*
 * Holds a set of internal compile-time integer constants on a class whose only other member is an
 * empty public constructor.
 */
namespace MivaFen.Wpf
{
	internal class ReferenceHelper
	{
		/// <summary>
		/// Because these are const, each use is replaced by its literal value at compile time, so a
		/// changed value affects only code rebuilt afterwards.
		/// </summary>
		internal const int activeCancel = 19968;
		internal const int optionsHandle = 40959;
		internal const int handlerToken = 13312;
		internal const int dataCount = 19903;
		internal const int managerDisposed = 131072;
		internal const int currentGenerator = 173791;
		internal const int rootKeywords = 173824;
		internal const int uriInstance = 177977;
		internal const int lineLength = 177984;
		internal const int parentFilter = 178205;
		internal const int propStoreHandle = 178208;
		internal const int childUserData = 183969;
		internal const int childId = 183984;
		internal const int colorMap = 191456;
		internal const int rootPath = 191472;
		internal const int reasonAvailable = 192093;
		internal const int uriSet = 196608;
		internal const int containerMap = 201546;
		internal const int propStoreToken = 201552;
		internal const int reasonEnabled = 205743;
		/// <summary>
		/// The constructor does nothing, and the constants are reached through the type name, not
		/// through an instance.
		/// </summary>
		public ReferenceHelper()
		{
		}
	}
}
