/*
 * A null Cos object with one shared instance, created at type initialization, that passes nothing
 * to PackageInvoker when connected.
 */
namespace MivaFen.Core.Cos
{
	using System.ComponentModel;
	using MivaFen.Wpf;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfCosVolatileNull : PdfCosNull
	{
		internal PdfCosVolatileNull() { }

		private static PdfCosVolatileNull nameSet = new PdfCosVolatileNull();
		internal static PdfCosVolatileNull SearchTextFile
		{
			get
			{
				return nameSet;
			}
		}

		/// <summary>
		/// Replaces the base null behavior so no token is handed to PackageInvoker.
		/// </summary>
		internal override void ConnectClient(ComponentTable handlerHeader, long timerID)
		{
			// Do nothing
		}
	}
}
