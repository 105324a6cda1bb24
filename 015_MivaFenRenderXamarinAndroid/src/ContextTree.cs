/*
 * Shared numeric constants, among them a symmetric range of plus and minus 2^20, the double
 * machine epsilon, the square root of two and pi as a float.
 */
namespace MivaFen.Render.Xamarin.Android
{
	class ContextTree
	{
		internal const int minimumValue = - 1048576;
		internal const int setPool = 1048576 ;
        internal const double defaultValue = 2.220446049250313e-16;
        internal const double scaleFactor = 1.4142135623730951 ;
        internal const int formOrigin = 32;
        internal const float topMargin = 3.141592653589793f; // (float) System.Math.PI
        internal const int centerRotation = 17;
        internal const int activeProject = 15;
        internal const int logCollection = 256;
        internal const int childFilter = 8;
		internal const int uriCollection = 256;
		internal const int runtime = 255;
		internal const int uniqueInstance = 12;
		internal const int colorToken = 0x1000;
		/// <summary>
		/// Equals colorToken minus one, so it masks values below colorToken.
		/// </summary>
		internal const int portTrigger = 0xFFF;
	}
}
