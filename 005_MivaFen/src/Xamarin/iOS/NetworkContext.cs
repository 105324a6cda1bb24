/*
 * Parses the same layout as DomainTree into its own fields: header ints at childId and childId +
 * 4, a checked count at childId + 8, then that many two-byte entries masked to 0..65535. Its
 * static conversions forward to DomainTree, so both types scale values identically. InsertOptions
 * takes an int, which widens to double on the forwarded call.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class NetworkContext : ViewSet
	{
		#region Methods

		internal static double ListActivator(int nodeInitialized) { return DomainTree.ListActivator(nodeInitialized); }
		internal static short InsertOptions(int nodeInitialized) { return DomainTree.InsertOptions(nodeInitialized); }
		internal static double ReplaceContext(int nodeInitialized) { return DomainTree.ReplaceContext(nodeInitialized); }

		internal int ResolveAssistant(int nodeInitialized)
		{
            // The index must lie in 0..count-1.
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

		protected internal NetworkContext(int nodeInitialized, byte[] nextData, int childId)
			: base(nodeInitialized, nextData, childId, childId + 8)
		{
			sessionLength = AssemblySettings.PublishLine(nextData, childId);
			this.childId = AssemblySettings.PublishLine(nextData, childId + 4);
			this.nextData = AssemblySettings.PublishLine(nextData, childId + 8);

			// Rejects a negative count or one needing more than the bytes after the 12-byte
			// header. For a 40-byte array with childId 0, at most 14 entries pass.
			if (this.nextData < 0 || this.nextData > (nextData.Length - (long)childId - 12) / 2)
				throw new System.ArgumentException("Curve entry count exceeds the available data.");

			this.nodeInitialized = new int[this.nextData];
			for (int i = 0; i < this.nextData; i++)
				this.nodeInitialized[i] = ((AssemblySettings.CheckFunction(nextData, childId + 12 + i * 2)) & 0xffff);
		}

		#endregion
	}
}
