/*
 * Parses an OtfTable-derived structure from a stream. It reads a 32-bit value, a 16-bit count and
 * another 16-bit value, then that many ProjectFactory records. Each record is read with the stream
 * offset where this structure began. Properties expose the parsed values for reading and
 * replacement.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.iOS
{
	internal class ControlSet : OtfTable
	{
		private uint pathCache;

		private ushort querySet;

		private ushort parentGenerator;

		private ProjectFactory[] outputMap;

		internal uint LoadXmlFile
		{
			get
			{
				return this.pathCache;
			}
			set
			{
				this.pathCache = value;
			}
		}

		internal ushort ResolveToolbar
		{
			get
			{
				return this.querySet;
			}
			set
			{
				this.querySet = value;
			}
		}

		internal ushort AddSolution
		{
			get
			{
				return this.parentGenerator;
			}
			set
			{
				this.parentGenerator = value;
			}
		}

		internal ProjectFactory[] LoadBookmark
		{
			get
			{
				return this.outputMap;
			}
			set
			{
				this.outputMap = value;
			}
		}

		internal ControlSet()
		{
			// Tag value fixed at construction, so every instance, parsed or not, carries it.
			this.tag = 1146308935u;
		}

		internal static ControlSet ToggleDevice(Stream previousOutput, uint activeLock)
		{
			ControlSet controlSet = new ControlSet();
			// A length of zero skips the bounds check, leaving IsValid untouched.
			if (activeLock > 0u)
			{
				controlSet.IsValid = (previousOutput.Position + (long)((ulong)activeLock) <= previousOutput.Length);
			}
			// Captured before any field is read so each ProjectFactory record receives the start
			// of this structure.
			long position = previousOutput.Position;
			controlSet.pathCache = OtfTable.OrderBookmark(previousOutput, ref controlSet.isValid);
			controlSet.querySet = OtfTable.BuildImage(previousOutput, ref controlSet.isValid);
			controlSet.parentGenerator = OtfTable.BuildImage(previousOutput, ref controlSet.isValid);
			// The array is sized straight from the count just read; for example, a count of 3
			// reads three records back to back.
			controlSet.outputMap = new ProjectFactory[(int)controlSet.querySet];
			for (int i = 0; i < (int)controlSet.querySet; i++)
			{
				controlSet.outputMap[i] = ProjectFactory.ToggleDevice(previousOutput, 0u, position);
			}
			return controlSet;
		}
	}
}
