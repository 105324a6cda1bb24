using System.IO;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Reads ten single-byte values, all signed except the third, then two bytes that are consumed
	/// but not kept.
	/// </summary>
	internal class DomainInvoker : ViewCollection
	{
		private sbyte firstByte;

		private sbyte secondByte;

		private byte thirdByte;

		private sbyte fourthByte;

		private sbyte fifthByte;

		private sbyte sixthByte;

		private sbyte seventhByte;

		private sbyte eighthByte;

		private sbyte ninthByte;

		private sbyte tenthByte;

		internal DomainInvoker()
		{
			base.dataLength = 10;
		}

		internal static DomainInvoker QuotePackage(Stream stream, uint length)
		{
			long start = stream.Position;
			DomainInvoker result = new DomainInvoker();
			if (length > 0U)
			{
				result.BatchBuild = start + (long)((ulong)length) > stream.Length;
			}
			result.firstByte = (sbyte)ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.secondByte = (sbyte)ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.thirdByte = ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.fourthByte = (sbyte)ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.fifthByte = (sbyte)ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.sixthByte = (sbyte)ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.seventhByte = (sbyte)ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.eighthByte = (sbyte)ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.ninthByte = (sbyte)ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.tenthByte = (sbyte)ViewCollection.UpdateOptions(stream, ref result.uriToken);
			// These two reads keep the stream on the record boundary even though their values are
			// not stored.
			ViewCollection.UpdateOptions(stream, ref result.uriToken);
			ViewCollection.UpdateOptions(stream, ref result.uriToken);
			return result;
		}
	}
}
