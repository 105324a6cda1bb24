/*
 * Holds static lookup tables and reads a stream made of three header-prefixed blocks into one
 * block stream. FindView checks each block's six-byte header, copies the block payloads into the
 * result in order, and hands back the header lengths through its out array. The tables and the
 * reader share no state.
 */
#pragma warning disable 1591

using System;
using System.IO;

#region MivaFen.Xamarin.iOS.XmlFileQueue
namespace MivaFen.Xamarin.iOS
{
	internal class XmlFileQueue
	{
		/// <summary>
		/// Thirty-two strings, each produced by a MethodContext.EditConnection call with its own
		/// numeric argument.
		/// </summary>
		internal static string[] previousOutput = { MethodContext.EditConnection(66312), MethodContext.EditConnection(66345), MethodContext.EditConnection(66388), MethodContext.EditConnection(66435), MethodContext.EditConnection(66490), MethodContext.EditConnection(66517), MethodContext.EditConnection(66554), MethodContext.EditConnection(66595), MethodContext.EditConnection(66644), MethodContext.EditConnection(66683), MethodContext.EditConnection(66732), MethodContext.EditConnection(66785), MethodContext.EditConnection(66846), MethodContext.EditConnection(66879), MethodContext.EditConnection(66922), MethodContext.EditConnection(66969), MethodContext.EditConnection(67024), MethodContext.EditConnection(67063), MethodContext.EditConnection(67112), MethodContext.EditConnection(67165), MethodContext.EditConnection(67226), MethodContext.EditConnection(67251), MethodContext.EditConnection(67286), MethodContext.EditConnection(67325), MethodContext.EditConnection(67372), MethodContext.EditConnection(67397), MethodContext.EditConnection(67432), MethodContext.EditConnection(67471), MethodContext.EditConnection(67518), MethodContext.EditConnection(67545), MethodContext.EditConnection(67582), MethodContext.EditConnection(67623) };
		/// <summary>
		/// Eight rows of four strings. The arrays below also hold eight entries each, so they line
		/// up index for index with these rows.
		/// </summary>
		internal static string[][] activeLock = { new string[] { "MacDisplayPicker", "Themes", "Android", "MonthPicker2" }, new string[] { "MacDisplayPicker", "Themes", "Android", "EnableAutomaticTabSelection" }, new string[] { "MacDisplayPicker", "Themes", "AutomaticSlide", "MonthPicker2" }, new string[] { "MacDisplayPicker", MethodContext.EditConnection(67749), "AutomaticTransform", "MonthPicker2" }, new string[] { "MacDisplayPicker", MethodContext.EditConnection(67749), "AutomaticTransform", "EnableAutomaticTabSelection" }, new string[] { "MacDisplayPicker", MethodContext.EditConnection(67762), "BasicSlide", "MonthPicker2" }, new string[] { "MacDisplayPicker", MethodContext.EditConnection(67762), "BasicSlide", "EnableAutomaticTabSelection" }, new string[] { "MacDisplayPicker", MethodContext.EditConnection(67771), "Android", "EnableAutomaticTabSelection" } };
		internal static string[] lastNames = { "Have", "Have", "Been", "Before", "Before", "Brushes", "Brushes", "Style" };
		internal static string[] firstColor = { "Xmlns", "Xmlns", "Xmlns", "Internal", "Internal", "TR", "TR", "People" };
		internal static int[] rootSession = { 4, 6, 34, 4, 6, 4, 6, 6 };
		internal static string[] nextCategory = { "MonthPicker2", "MacView", "IosQuartz", "StandardVirtualGrillRes", "Frame", "BasicSeparators", "VolumeReference", "PhoneDisplay" };
		/// <summary>
		/// Eight rows of eleven numbers each. The last five rows are identical.
		/// </summary>
		internal static double[][] lastPath = { new double[] { 0.0, 875.0, -125.0, 250.0, 718.0, 500.0, 93.0, 93.0, 689.0, 1000.0, 500.0 }, new double[] { 0.0, 857.0, -143.0, 250.0, 718.0, 500.0, 93.0, 93.0, 702.0, 1000.0, 500.0 }, new double[] { 0.0, 1317.0, -340.0, 250.0, 742.0, 501.0, 80.0, 0.0, 500.0, 1000.0, 500.0 }, new double[] { 0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0 }, new double[] { 0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0 }, new double[] { 0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0 }, new double[] { 0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0 }, new double[] { 0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0 } };
	}
}
#endregion

#region MivaFen.Xamarin.iOS.Stub
namespace MivaFen.Xamarin.iOS
{
	internal class Stub
	{
		/// <summary>
		/// Reads three blocks in a row. Each block has a 0x80 marker, an identifier byte and a
		/// four-byte length, followed by its payload. The payloads are joined into the returned
		/// stream, and the three header lengths go into activeLock. Any mismatch throws.
		/// </summary>
		internal static global::MivaFen.Core.PdfBlockStream FindView(Stream previousOutput, out int[] activeLock)
		{
			// The length is read once up front and is needed to size the third block and
			// bounds-check every block, so the stream must support Length and Position.
			int len = (int)previousOutput.Length;
			int num1 = 0;

			global::MivaFen.Core.PdfBlockStream result = new global::MivaFen.Core.PdfBlockStream();
			activeLock = new int[3];
			// The expected identifier for each block index: block 0 is 1, block 1 is 2, block 2 is
			// 1.
			byte[] blockIds = { 0x01, 0x02, 0x01};
			for (int i = 0; i < 3; i++)
			{

				// ReadByte returns -1 at the end of the stream, so a stream that ends early fails
				// this check and throws.
				if (previousOutput.ReadByte() != 0x80)
				{
					throw new Exception("Block " + i.ToString() + " does not have a valid header marker.");
				}

				if (previousOutput.ReadByte() != blockIds[i] )
				{
					throw new Exception("Block " + i.ToString() + " has a wrong block identifier.");
				}

				// The length is assembled little-endian, so the bytes 0x10, 0x27, 0x00, 0x00 give
				// 10000.
				num1 = previousOutput.ReadByte();
				num1 += previousOutput.ReadByte() << 8;
				num1 += previousOutput.ReadByte() << 16;
				num1 += previousOutput.ReadByte() << 24;
				activeLock[i] = num1;

				int size = num1;
				if (i == 2)
				{
					// The third block's header length is recorded but not used. Its size is
					// whatever remains after three 6-byte headers and the first two payloads. For
					// example, with len 1000 and lengths 300 and 500, the size is
					// 1000-18-300-500=182, which matches the bytes left at position 818.
					size = len - 18 - activeLock[0] - activeLock[1];
				}

				// Rejects negative lengths and any length that would run past the end of the
				// stream.
				if (size < 0 || size > len - previousOutput.Position)
				{
					throw new Exception("Block " + i.ToString() + " has an invalid length.");
				}

				byte[] num2 = new byte[size];

				previousOutput.Read(num2, 0, num2.Length);
				result.Write(num2, 0, size);
			}

			return result;
		}
	}
}
#endregion
