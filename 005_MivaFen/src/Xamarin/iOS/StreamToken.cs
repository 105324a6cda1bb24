/*
 * Peeks at the first unsigned 16-bit value, steps back two bytes so the chosen reader sees the
 * record from its start, and dispatches: 1 goes to NetworkEventArgs and 2 to ConnectionQueue. A
 * failed read or any other value returns null.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class StreamToken : StubContext
	{
		protected ushort managerList;
		protected short lockToken;
		protected short propStoreToken;
		protected RegistryOptions node;

		internal ushort PrintDatabase {
			get { return this.managerList; }
			set { this.managerList = value; }
		}

		internal static StreamToken AttachView (Stream sessionCount)
		{
			long position = sessionCount.Position;
			StreamToken streamToken = null;
			bool flag = true;
			ushort num = OtfTable.ClearAssistant (sessionCount, ref flag);
			if (flag) {
				long offset = sessionCount.Seek (-2L, SeekOrigin.Current);
				switch (num) {
				case 1:
					streamToken = NetworkEventArgs.ReplaceBuilder (sessionCount);
					break;
				case 2:
					streamToken = ConnectionQueue.EnablePage (sessionCount);
					break;
				}
			}
			return streamToken;
		}

		/// <summary>
		/// Both queries delegate to the RegistryOptions table, so node must be set.
		/// </summary>
		internal override bool BatchBuildImage (int sessionCount)
		{
			return this.node.BatchBuildImage (sessionCount);
		}

		internal int EditActivator (int sessionCount)
		{
			return this.node.FormatGroup (sessionCount);
		}
	}
}
