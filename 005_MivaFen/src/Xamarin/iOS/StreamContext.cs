/*
 * Holds four bytes and writes them back in constructor-argument order. The static nodeInitialized
 * is their byte count, 4, which ActionOptions uses to size this type's slot.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	internal class StreamContext
	{
		internal static readonly int nodeInitialized;

		static StreamContext()
		{
			nodeInitialized = 4;
		}

		internal StreamContext(byte nodeInitialized, byte nextData, byte childId, byte sessionLength)
		{
			// The field names differ from the parameter names, but DeleteAddin writes the first
			// argument first and the last argument last.
			this.sessionLength = nodeInitialized;
			containerSet = nextData;
			this.nextData = childId;
			this.childId = sessionLength;
		}

		#region Properties

		internal byte sessionLength;
		internal byte containerSet;
		private readonly byte nextData;
		private readonly byte childId;

		#endregion

		#region Methods

		internal virtual void DeleteAddin(Stream nodeInitialized)
		{
			nodeInitialized.WriteByte(sessionLength);
			nodeInitialized.WriteByte(containerSet);
			nodeInitialized.WriteByte(nextData);
			nodeInitialized.WriteByte(childId);
		}

		#endregion
	}
}
