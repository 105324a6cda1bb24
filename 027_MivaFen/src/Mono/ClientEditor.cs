/*
 * Reads a 16-bit format number from a font table stream and hands the stream to a format-specific
 * reader: format 1 goes to ConditionList and format 2 to BitmapAttribute. Any other format, or a
 * failed read, gives null. Glyph queries are forwarded to the AddinScope held in firstOutput.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Mono
{
	internal class ClientEditor : DockingPaneContext
	{
		protected short firstTimer;

		protected short lineList;

		protected AddinScope firstOutput;

		internal short FreeNetwork
		{
			get
			{
				return this.firstTimer;
			}
			set
			{
				this.firstTimer = value;
			}
		}

		internal short SortFile
		{
			get
			{
				return this.lineList;
			}
		}

		internal AddinScope ShowSymbol
		{
			get
			{
				return this.firstOutput;
			}
		}

		internal static ClientEditor RemoveLine(Stream stream)
		{
			ClientEditor result = null;
			bool flag = true;
			ushort num = OtfTable.SaveSolution(stream, ref flag);
			if (flag)
			{
				// Steps back two bytes so that the chosen reader starts at the format field again.
				stream.Seek(-2L, SeekOrigin.Current);
				switch (num)
				{
				case 1:
					result = ConditionList.AttachDeployment(stream);
					break;
				case 2:
					result = BitmapAttribute.CheckServer(stream);
					break;
				}
			}
			return result;
		}

		internal override bool DeployAddin(int glyph)
		{
			return this.firstOutput.DeployAddin(glyph);
		}
	}
}
