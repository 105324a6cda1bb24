/*
 * Parses a list of coverage tables reached through 32-bit offsets from the stream position at
 * entry, and returns null unless the leading ushort is 1.
 */
using System.IO;

namespace MivaFen.Mono
{
	internal class PackageProvider : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		private ComponentQueue[] coverages;

		internal ComponentQueue[] DeployCommand
		{
			get
			{
				return this.coverages;
			}
			set
			{
				this.coverages = value;
			}
		}

		internal PackageProvider()
		{
		}

		internal static PackageProvider AllocateMenu(Stream stream)
		{
			long position = stream.Position;
			PackageProvider packageProvider = null;
			bool valid = true;
			if (MivaFen.Graphics.Fonts.Otf.OtfTable.JoinImage(stream, ref valid) == 1)
			{
				packageProvider = new PackageProvider();
				ushort count = MivaFen.Graphics.Fonts.Otf.OtfTable.JoinImage(stream, ref packageProvider.isValid);
				uint[] offsets = new uint[(int)count];
				// Offsets here are read as uint through SplitEditor, unlike the ushort offsets of
				// the sibling tables.
				MivaFen.Graphics.Fonts.Otf.OtfTable.SplitEditor(stream, offsets, ref packageProvider.isValid);
				packageProvider.coverages = new ComponentQueue[(int)count];
				for (int i = 0; i < (int)count; i++)
				{
					// No position is restored, so the stream ends wherever the last ComponentQueue
					// parse leaves it.
					stream.Seek(position + (long)((ulong)offsets[i]), SeekOrigin.Begin);
					packageProvider.coverages[i] = ComponentQueue.AllocateMenu(stream);
				}
			}
			return packageProvider;
		}
	}
}
