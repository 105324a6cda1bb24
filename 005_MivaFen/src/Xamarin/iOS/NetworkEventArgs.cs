/*
 * Reads a StreamToken variant whose header lists offsets to sets; each set holds a count followed
 * by that many AssistantCollection records read back to back. The two signed header values go to
 * every record. The RegistryOptions table is read last, from its own offset.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class NetworkEventArgs : StreamToken
	{
		private AssistantCollection[][] parentId;

		internal AssistantCollection[][] ClearDialog {
			get { return this.parentId; }
		}

		internal static NetworkEventArgs ReplaceBuilder (Stream sessionCount)
		{
			long num = sessionCount.Position;
			NetworkEventArgs networkEventArgs = new NetworkEventArgs();
			
			networkEventArgs.managerList = (ushort)OtfTable.ClearAssistant (sessionCount, ref networkEventArgs.isValid);
			ushort num2 = OtfTable.ClearAssistant (sessionCount, ref networkEventArgs.isValid);
			networkEventArgs.lockToken = OtfTable.ShowAspect (sessionCount, ref networkEventArgs.isValid);
			networkEventArgs.propStoreToken = OtfTable.ShowAspect (sessionCount, ref networkEventArgs.isValid);
			ushort num3 = OtfTable.ClearAssistant (sessionCount, ref networkEventArgs.isValid);
			// All set offsets are read before any seek, because seeking moves away from the list.
			ushort[] array = new ushort[(int)num3];
			OtfTable.ListToolbar (sessionCount, array, ref networkEventArgs.isValid);
			networkEventArgs.parentId = new AssistantCollection[(int)num3][];
			for (int i = 0; i < num3; i++) {
				// Set offsets count from the record start in num; a set count of 0 leaves parentId
				// empty.
				long offset = sessionCount.Seek (num + (long)array [i], SeekOrigin.Begin);
				ushort num4 = OtfTable.ClearAssistant (sessionCount, ref networkEventArgs.isValid);
				// A set count of 0 gives an empty row, and the next set is read from its own
				// offset.
				networkEventArgs.parentId [i] = new AssistantCollection[(int)num4];
				for (int j = 0; j < num4; j++) {
					networkEventArgs.parentId [i] [j] = AssistantCollection.AttachView (sessionCount, true, networkEventArgs.lockToken, networkEventArgs.propStoreToken);
				}
			}
			if (num2 > 0) {
				long offset2 = sessionCount.Seek (num + (long)num2, SeekOrigin.Begin);
				networkEventArgs.node = RegistryOptions.AttachView (sessionCount);
			}
			return networkEventArgs;
		}

		public override string ToString ()
		{
			return PaneToken.SplitClient (131893);
		}
	}
}
