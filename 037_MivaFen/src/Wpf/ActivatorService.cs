/*
 * Holds a value and an optional ClientProvider read from a stream. BatchBuildDatabase takes two
 * ushorts from ExtractAssembly: the first goes to CloneControl and the second is an offset added
 * to a base supplied by the caller. Only a nonzero offset is followed, and the stream position is
 * restored afterwards.
 */
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
	internal class ActivatorService : OtfTable
	{
		public ActivatorService()
		{
		}

		internal int CloneControl
		{
			get
			{
				return this.lastLog;
			}
		}

		internal ClientProvider FormatStub
		{
			get
			{
				return this.lastReason;
			}
		}

		internal static ActivatorService BatchBuildDatabase(System.IO.Stream userDataAvailable, uint userDataInitialized)
		{
			ActivatorService activatorService = new ActivatorService();
			activatorService.lastLog = OtfTable.ExtractAssembly(userDataAvailable, ref activatorService.isValid);
			ushort offset = OtfTable.ExtractAssembly(userDataAvailable, ref activatorService.isValid);
			// A zero offset means no ClientProvider is read, and FormatStub stays null.
			if (offset != 0)
			{
				// Saving and restoring Position lets callers read several of these records back to
				// back, even though the nested read jumps elsewhere.
				long position = userDataAvailable.Position;
				userDataAvailable.Seek((long)((ulong)userDataInitialized + (ulong)offset), System.IO.SeekOrigin.Begin);
				activatorService.lastReason = ClientProvider.BatchBuildDatabase(userDataAvailable);
				userDataAvailable.Position = position;
			}
			return activatorService;
		}

		private int lastLog;

		private ClientProvider lastReason;
	}
}
