/*
 * Routes library errors and warnings to a J2kLogger.
 */
namespace BitMiracle.Jpeg2k
{
	using System.Globalization;

	internal class TiffErrorHandler : fn
	{
	    private static readonly J2kLogger Log = new J2kLogger("LibTiffErrorHandler");

		public override void dnd(fl tiff, string method, string format, params object[] args)
		{
			// Errors are formatted here with the current culture and logged as one string;
			// warnings hand the format and arguments to the logger unchanged.
			string message = string.Format(CultureInfo.CurrentCulture, format, args);
			Log.Error(message);
		}

		public override void dnf(fl tiff, string method, string format, params object[] args)
		{
		    Log.Warning(format, args);
		}
	}
}
