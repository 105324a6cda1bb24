/*
 * Inserts one copy of a template item at the start of each cluster run whose category matches,
 * using the font's glyph for code 9676.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class ProjectType
	{
		internal static bool ResolveMemory(MivaFen.Graphics.Fonts.Otf.OtfFont font, PackageCollection collection, int category, int group, int skipGroup, int component)
		{
			// Returns false without changing the collection when bit 16 of lockHandle is set, bit
			// 64 of optionsToken is clear, or the font has no glyph.
			if ((collection.lockHandle & 16) != 0)
			{
				return false;
			}
			if ((collection.optionsToken & 64) == 0)
			{
				return false;
			}
			int glyphIndex = font.ClearNode(9676, null);
			if (glyphIndex == -1)
			{
				return false;
			}
			ControlManager template = new ControlManager();
			template.ExtractAssistant = 9676;
			template.FreeGroup = (byte)group;
			if (component != -1)
			{
				template.FindComponent = (byte)component;
			}
			// ExtractAssistant ends as the glyph index, overwriting the 9676 set above.
			template.ExtractAssistant = glyphIndex;
			collection.UncheckMenu();
			// UncheckMenu and AddDisk = 0 restart the collection cursor at the first item.
			collection.AddDisk = 0;
			int lastCluster = 0;
			while (collection.AddDisk < collection.RemoveCondition)
			{
				int cluster = collection.ToggleMethod().UpdateStore;
				// lastCluster starts at 0, so a cluster of 0 never triggers an insert; with
				// category 3, a cluster of 0x23 matches because its low four bits are 3.
				if (lastCluster != cluster && (cluster & 15) == category)
				{
					lastCluster = cluster;
					ControlManager item = new ControlManager(template);
					item.RebuildIcon = collection.ToggleMethod().RebuildIcon;
					item.CleanFile = collection.ToggleMethod().CleanFile;
					item.UpdateStore = collection.ToggleMethod().UpdateStore;
					if (skipGroup != -1)
					{
						// Items in the same cluster whose FreeGroup equals skipGroup are passed
						// over before the new item is added.
						while (collection.AddDisk < collection.RemoveCondition && (lastCluster == collection.ToggleMethod().UpdateStore && collection.ToggleMethod().FreeGroup == skipGroup))
						{
							bool skipped = collection.ResolveVector();
						}
					}
					collection.ResolveXmlFile(item);
				}
				else
				{
					bool advanced = collection.ResolveVector();
				}
			}
			bool finished = collection.FindPartition();
			return true;
		}
	}
}
