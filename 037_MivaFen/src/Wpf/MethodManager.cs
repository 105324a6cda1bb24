/*
 * Parses a list of PathInvoker lookups. The first ushort must equal 1; it is followed by a count
 * and that many unsigned 32-bit offsets relative to the start position, and each offset is reached
 * with a seek.
 */
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
	internal class MethodManager : OtfTable
	{
		internal MethodManager()
		{
		}

		internal PathInvoker[] ReplaceDirectory
		{
			get
			{
				return this.firstCaption;
			}
			set
			{
				this.firstCaption = value;
			}
		}

		internal static MethodManager BatchBuildDatabase(System.IO.Stream userDataAvailable)
		{
			long position = userDataAvailable.Position;
			MethodManager methodManager = null;
			bool valid = true;
			// Any leading value other than 1 returns null, so callers must handle a missing
			// result. This check uses a local flag, not the instance's isValid.
			if (OtfTable.ExtractAssembly(userDataAvailable, ref valid) == 1)
			{
				methodManager = new MethodManager();
				ushort count = OtfTable.ExtractAssembly(userDataAvailable, ref methodManager.isValid);
				uint[] offsets = new uint[(int)count];
				OtfTable.SelectDockingPane(userDataAvailable, offsets, ref methodManager.isValid);
				methodManager.firstCaption = new PathInvoker[(int)count];
				for (int i = 0; i < (int)count; i++)
				{
					// The stream is left wherever the last PathInvoker read stopped; the start
					// position is not restored.
					userDataAvailable.Seek(position + (long)((ulong)offsets[i]), System.IO.SeekOrigin.Begin);
					methodManager.firstCaption[i] = PathInvoker.BatchBuildDatabase(userDataAvailable);
				}
			}
			return methodManager;
		}

		private PathInvoker[] firstCaption;
	}
}
