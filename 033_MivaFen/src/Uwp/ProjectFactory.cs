/*
 * Reads a font subtable made of an optional OutlineService and a list of NodeStack entries. Each
 * is located by a ushort offset counted from the subtable's own start.
 */
using System.IO;

namespace MivaFen.Uwp
{
	internal class ProjectFactory  : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		internal ProjectFactory()
		{
		}

		OutlineService initanim;
		internal OutlineService ReduceBitmap
		{
			get { return initanim;}
			set {initanim =value;}
		}

		NodeStack[] groupitem;
		internal NodeStack[] DetachCommand
		{
			get { return groupitem;}
			set {groupitem = value;}
		}

		internal static ProjectFactory NavigateEditor(Stream fontStream)
		{
			long subtableStart = fontStream.Position;
			ProjectFactory mbt = new ProjectFactory();

			// Read values
			ushort classDefOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.DetachTextFile(fontStream, ref mbt.isValid);
			ushort count = MivaFen.Graphics.Fonts.Otf.OtfTable.DetachTextFile(fontStream, ref mbt.isValid);
			// All offsets are read in one run before any seek, because the seeks below move the
			// stream away from the header.
			ushort[] offsets = new ushort[count];
			MivaFen.Graphics.Fonts.Otf.OtfTable.ViewPage(fontStream, offsets, ref mbt.isValid);

			// Read coverage table.
			if (classDefOffset > 0)
			{
				long seek = fontStream.Seek(subtableStart + classDefOffset, SeekOrigin.Begin);
				mbt.initanim = OutlineService.NavigateEditor(fontStream);
			}

			mbt.groupitem = new NodeStack[count];

			// Entries are read in header order, so groupitem[i] always matches offsets[i]; a count
			// of 0 leaves an empty array.
			for (int i = 0; i < count; i++)
			{
				long seek = fontStream.Seek(subtableStart + offsets[i], SeekOrigin.Begin);
				mbt.groupitem[i] = NodeStack.NavigateEditor(fontStream);
			}

			return mbt;
		}
	}
}
