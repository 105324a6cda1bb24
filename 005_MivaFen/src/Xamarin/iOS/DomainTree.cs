/*
 * Parses a table of two-byte entries from a byte array and supplies static conversions between
 * integers and doubles. The constructor reads header ints at childId and childId + 4, then a count
 * at childId + 8. It checks the count against the bytes left and reads that many entries from
 * childId + 12, masking each to 0..65535. ServerResolver and TeltanexContext read entries through
 * ResolveAssistant.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	internal class DomainTree : ViewSet
	{
		#region Methods

		internal static double ListActivator(int nodeInitialized)
        {
            // Maps 0..65535 onto 0.0..1.0; for example, 32768 gives about 0.50001.
            double rev = nodeInitialized / 65535d;
            return rev;
        }

		internal static short InsertOptions(double nodeInitialized)
        {
            // Scales by 65535 and rounds half up before narrowing to short.
            short rev = (short)Math.Floor(nodeInitialized * 65535d + 0.5);
            return rev; 
        }

		internal static double ReplaceContext(int nodeInitialized)
        {
            // Treats the value as fixed point with 8 fractional bits: 256 gives 1.0 and 563 gives
            // about 2.2.
            double rev = nodeInitialized / 256.0;
            return rev;
        }

		internal int ResolveAssistant(int nodeInitialized)
		{
            // Throws IndexOutOfRangeException for an index outside 0..count-1.
            var rev = this.nodeInitialized[nodeInitialized];
            return rev;
        }

		#endregion

		#region Properties

		internal int[] nodeInitialized;
		internal int nextData;
		internal int childId;
		internal int sessionLength;

		#endregion

		#region Constructors

		protected internal DomainTree(int nodeInitialized, byte[] nextData, int childId)
			: base(nodeInitialized, nextData, childId, childId + 8)
		{
			sessionLength = AssemblySettings.PublishLine(nextData, childId);
			this.childId = AssemblySettings.PublishLine(nextData, childId + 4);
			this.nextData = AssemblySettings.PublishLine(nextData, childId + 8);

			// The long cast keeps the subtraction from overflowing. Each entry takes 2 bytes, so a
			// count of 10 needs 20 bytes after the 12-byte header.
			if (this.nextData < 0 || this.nextData > (nextData.Length - (long)childId - 12) / 2)
				throw new ArgumentException("Curve entry count exceeds the available data.");

			this.nodeInitialized = new int[this.nextData];
            for (int i = 0; i < this.nextData; i++)
            {
                this.nodeInitialized[i] = AssemblySettings.CheckFunction(nextData, childId + 12 + i * 2) & 65535;
            }
		}

		#endregion
	}
}
