/*
 * Reads a tag and a 16-bit offset, follows the offset from a caller-supplied base to parse a
 * ToolbarInvoker, then returns the stream to just after the two fields.
 */
using System.IO;

namespace MivaFen.Mono
{
	internal class ToolboxLayout : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		private FunctionConverter tag;

		private ushort offset;

		private ToolbarInvoker languageSystem;

		internal FunctionConverter CopyConfig
		{
			get
			{
				return this.tag;
			}
			set
			{
				this.tag = value;
			}
		}

		internal ushort DetachPane
		{
			get
			{
				return this.offset;
			}
			set
			{
				this.offset = value;
			}
		}

		internal ToolbarInvoker ViewBitmap
		{
			get
			{
				return this.languageSystem;
			}
			set
			{
				this.languageSystem = value;
			}
		}

		internal ToolboxLayout()
		{
		}

		internal static ToolboxLayout AllocateMenu(Stream stream, int length, long baseOffset)
		{
			ToolboxLayout toolboxLayout = new ToolboxLayout();
			if (length > 0)
			{
				toolboxLayout.IsValid = (stream.Position + (long)length <= stream.Length);
			}
			toolboxLayout.tag = (FunctionConverter)(int)MivaFen.Graphics.Fonts.Otf.OtfTable.DisableControl(stream, ref toolboxLayout.isValid);
			toolboxLayout.offset = MivaFen.Graphics.Fonts.Otf.OtfTable.JoinImage(stream, ref toolboxLayout.isValid);
			// Saving and restoring the position lets a caller read such records back to back.
			// Without it, the next read would start inside the ToolbarInvoker data.
			long position = stream.Position;
			// The offset is relative to baseOffset, not to this record: base 500 and offset 20
			// seek to 520.
			stream.Seek(baseOffset + (long)((ulong)toolboxLayout.offset), SeekOrigin.Begin);
			toolboxLayout.languageSystem = ToolbarInvoker.AllocateMenu(stream, 0);
			stream.Position = position;
			return toolboxLayout;
		}
	}
}
