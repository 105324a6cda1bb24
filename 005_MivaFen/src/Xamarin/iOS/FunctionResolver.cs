/*
 * Holds three values read at fixed offsets from a tagged byte record and writes them back in the
 * same order. It also converts between doubles and 16.16 fixed-point numbers.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class FunctionResolver : VectorStream
	{
		internal long cancelAvailable;
		internal long urlInstance;
		internal long activeUserData;

		protected internal FunctionResolver(int tag, byte[] data, int offset, int length)
			: base(tag, data, offset, length)
		{
			cancelAvailable = FileSite.ToggleXmlFile(data, offset + 8);
			urlInstance = FileSite.ToggleXmlFile(data, offset + 12);
			activeUserData = FileSite.ToggleXmlFile(data, offset + 16);
		}

		internal static long ReplaceClient(double value)
		{
			// Rounds half up when scaling, for example 1.5 becomes 98304.
			return (long)(System.Math.Floor(value * 65536.0 + 0.5));
		}

		internal static double DisableTemplate(long fixedValue)
		{
			// Reverses the scaling exactly, for example 98304 becomes 1.5.
			return (fixedValue / 65536.0);
		}

		internal virtual void JoinView(System.IO.Stream stream)
		{
			byte[] firstBytes = FileSite.AttachStub(cancelAvailable);
			byte[] secondBytes = FileSite.AttachStub(urlInstance);
			byte[] thirdBytes = FileSite.AttachStub(activeUserData);
			// Writes four bytes per field, matching the spacing of the offsets 8, 12 and 16 that
			// the constructor reads.
			stream.Write(firstBytes, 0, 4);
			stream.Write(secondBytes, 0, 4);
			stream.Write(thirdBytes, 0, 4);
		}

	}
}
