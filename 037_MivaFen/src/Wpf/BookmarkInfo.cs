/*
 * Applies pair values from one subtable to the glyph buffer. It walks the glyphs and pairs each
 * glyph selected by the lookup mask with the next glyph the iterator accepts. It then asks the
 * subtable for a value for the two glyph ids and either writes that value on the second glyph or
 * splits it across both. The buffer's direction picks which pair of position fields changes.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf
{
	internal class BookmarkInfo
	{
		private readonly MenuSettings subtable;
		/// <summary>
		/// When true the value overwrites the second glyph's field; when false it is split between
		/// both glyphs.
		/// </summary>
		private readonly bool replace;
		internal BookmarkInfo(MenuSettings subtable, bool replace)
		{
			this.subtable = subtable;
			this.replace = replace;
		}
		internal void SortAddin(OtfFont font, BuilderStream buffer, int lookupMask, bool scale)
		{
			buffer.AddAssembly(0, -1);
			// The context is fully configured before its iterator is read, since RebuildTeltanex
			// and SelectSolution rebuild the iterators.
			var context = new RegistryEventArgs(1, font, buffer, null);
			context.RebuildTeltanex(lookupMask, true);
			context.SelectSolution(8);
			ToolboxTree iterator = context.UncheckEditor;
			bool horizontal = CommandSet.PrintDisk(buffer.UncheckMethod.managerInitialized);
			int count = buffer.ViewXmlFile;
			StreamContext[] infos = buffer.PrintDrive;
			ResourceTable[] positions = buffer.DetachOutline;
			for (int index = 0; index < count;)
			{
				if ((infos[index].UpdateWindow & lookupMask) == 0)
				{
					++index;
					continue;
				}
				iterator.DeployOutline(index);
				int[] skipped = new int[1];
				// If the iterator finds no partner glyph, the current glyph is passed over and the
				// walk moves on by one.
				if (!iterator.UpdateWindow(skipped))
				{
					++index;
					continue;
				}
				int first = index;
				int second = iterator.PublishComponent;
				short kern = subtable.InsertDockingPane(infos[first].ListCondition, infos[second].ListCondition);
				if (kern != 0)
				{
					if (horizontal)
					{
						if (scale)
						{
							kern = (short) font.SplitSelection(kern);
						}
						if (replace)
						{
							positions[second].DeployOutline = kern;
							buffer.lineSet |= 8;
						}
						else
						{
							// Split example: kern 7 gives half 3 and rest 4; kern -7 gives half
							// -4, because the shift is arithmetic, and rest -3. Either way the two
							// parts still sum to kern.
							int half = kern >> 1;
							int rest = kern - half;
							positions[first].BatchBuildPage += half;
							positions[second].BatchBuildPage += rest;
							positions[second].PrintDisk += rest;
						}
					}
					else
					{
						if (scale)
						{
							kern = (short) font.DeployBuilder(kern);
						}
						if (replace)
						{
							positions[second].PrintDisk = kern;
							buffer.lineSet |= 8;
						}
						else
						{
							int half = kern >> 1;
							int rest = kern - half;
							positions[first].SelectControl += half;
							positions[second].SelectControl += rest;
							positions[second].DeployOutline += rest;
						}
					}
					buffer.ViewGroup(first, second + 1);
				}
				// The walk resumes from the partner glyph, so that glyph can start the next pair.
				index = iterator.PublishComponent;
			}
		}
	}
}
