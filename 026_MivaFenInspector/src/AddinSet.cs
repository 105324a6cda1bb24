/*
 * Builds a ViewCollection record from two successive ResolveContext results on a stream, exposed
 * through ExitAspect and ResolveStore.
 */
using System.IO;

namespace MivaFen.Inspector
{
	internal class AddinSet : ViewCollection
	{
		private double firstValue;

		private double secondValue;

		internal AddinSet()
		{
		}

		internal double ExitAspect
		{
			get
			{
				return this.firstValue;
			}
			set
			{
				this.firstValue = value;
			}
		}

		internal double ResolveStore
		{
			get
			{
				return this.secondValue;
			}
			set
			{
				this.secondValue = value;
			}
		}

		internal static AddinSet QuotePackage(Stream stream, int length)
		{
			AddinSet result = new AddinSet();
			if (length > 0)
			{
				// BatchBuild is raised when the declared length runs past the stream's end, e.g.
				// position 90 with length 20 on a 100-byte stream; reading goes on regardless.
				result.BatchBuild = stream.Position + (long)length > stream.Length;
			}
			result.firstValue = ViewCollection.ResolveContext(stream, ref result.uriToken);
			result.secondValue = ViewCollection.ResolveContext(stream, ref result.uriToken);
			return result;
		}
	}
}
