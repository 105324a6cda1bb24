using System.IO;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Reads ten single-byte values, all signed except the third, then two bytes that are consumed
	/// but not kept.
	/// </summary>
	internal class SbitLineMetrics : ViewCollection
	{
		private sbyte ascender;

		private sbyte descender;

		private byte widthMax;

		private sbyte caretSlopeNumerator;

		private sbyte caretSlopeDenominator;

		private sbyte caretOffset;

		private sbyte minOriginSB;

		private sbyte minAdvanceSB;

		private sbyte maxBeforeBL;

		private sbyte minAfterBL;

		internal SbitLineMetrics()
		{
			base.dataLength = 10;
		}

		internal static SbitLineMetrics Read(Stream stream, uint length)
		{
			long start = stream.Position;
			SbitLineMetrics result = new SbitLineMetrics();
			if (length > 0U)
			{
				result.BatchBuild = start + (long)((ulong)length) > stream.Length;
			}
			result.ascender = (sbyte)ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.descender = (sbyte)ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.widthMax = ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.caretSlopeNumerator = (sbyte)ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.caretSlopeDenominator = (sbyte)ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.caretOffset = (sbyte)ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.minOriginSB = (sbyte)ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.minAdvanceSB = (sbyte)ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.maxBeforeBL = (sbyte)ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.minAfterBL = (sbyte)ViewCollection.UpdateOptions(stream, ref result.uriToken);
			// These two reads keep the stream on the record boundary even though their values are
			// not stored.
			ViewCollection.UpdateOptions(stream, ref result.uriToken);
			ViewCollection.UpdateOptions(stream, ref result.uriToken);
			return result;
		}
	}
}
