/*
 * Applies pair values between matching entries of a ConfigCollection, reading each value from an
 * OutlineDictionary and writing it into the collection's position records. RegisterClient resets
 * the collection, builds a ResourceResolver and walks the entries with the resolver's first
 * ConditionConverter, which supplies the partner index of each pair. The bool given to the
 * constructor decides whether a value is written whole on the second entry or split across both.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class DirectoryDesigner
	{
		private OutlineDictionary lastFont;
		private bool lastPath;
		internal DirectoryDesigner(OutlineDictionary lastFont, bool lastPath)
		{
			this.lastFont = lastFont;
			this.lastPath = lastPath;
		}
		/// <summary>
		/// The parameters shadow both fields, so this.lastFont and this.lastPath below are the
		/// constructor's values. wrapperCount is the flag mask an entry must share to start a pair,
		/// and propStoreHeader turns on scaling each value through the font.
		/// </summary>
		internal void RegisterClient(OtfFont lastFont, ConfigCollection lastPath, int wrapperCount, bool propStoreHeader)
		{
            lastPath.RebuildResource(0, -1);
			ResourceResolver resolver = new ResourceResolver(1, lastFont, lastPath, null);
			resolver.GenerateSelection(wrapperCount, true);
			resolver.AllocateAssistant(8);
			ConditionConverter converter = resolver.RemoveAssistant;
			bool vertical = NodeContext.ReduceGroup(lastPath.LoadOptions.lastPath);
			int count = lastPath.SortControl;
			OutlineDesigner[] glyphs = lastPath.AttachStream;
			MethodCollection[] positions = lastPath.ReplaceStream;
		    for (int index = 0; index < count;)
		    {
		        // Entries that share no bit with the mask are skipped one at a time.
		        if ((glyphs[index].IncreaseSelection & wrapperCount) == 0)
		        {
		            index++;
		        }
		        else
		        {
		            converter.BatchBuildDatabase(index);
		            int[] buffer = new int[1];
		            if (!converter.IncreaseSelection(buffer))
		            {
		                index++;
		            }
		            else
		            {
		                int first = index;
		                int second = converter.FindTemplate;
		                short adjustment = this.lastFont.SelectResource(glyphs[first].AllocatePartition, glyphs[second].AllocatePartition);
		                if (adjustment != 0)
		                {
		                    // Vertical collections use SelectDisk and ReduceGroup with
		                    // AddReference scaling; the others use FindComponent and
		                    // BatchBuildDatabase with SelectProcess.
		                    if (vertical)
		                    {
		                        if (propStoreHeader)
		                        {
		                            adjustment = (short) lastFont.AddReference(adjustment);
		                        }
		                        // Whole placement overwrites the field and also sets bit 8 of the
		                        // collection's sessionPosition.
		                        if (this.lastPath)
		                        {
		                            positions[second].BatchBuildDatabase = adjustment;
		                            lastPath.sessionPosition |= 8;
		                        }
		                        else
		                        {
		                            // The shift rounds toward negative infinity, so 7 splits into
		                            // 3 and 4 and -7 into -4 and 3. The second entry also takes
		                            // its half in a second field.
		                            int firstHalf = adjustment >> 1;
		                            int secondHalf = adjustment - firstHalf;
		                            positions[first].SelectDisk += firstHalf;
		                            positions[second].SelectDisk += secondHalf;
		                            positions[second].ReduceGroup += secondHalf;
		                        }
		                    }
		                    else
		                    {
		                        if (propStoreHeader)
		                        {
		                            adjustment = (short) lastFont.SelectProcess(adjustment);
		                        }
		                        if (this.lastPath)
		                        {
		                            positions[second].ReduceGroup = adjustment;
		                            lastPath.sessionPosition |= 8;
		                        }
		                        else
		                        {
		                            int firstHalf = adjustment >> 1;
		                            int secondHalf = adjustment - firstHalf;
		                            positions[first].FindComponent += firstHalf;
		                            positions[second].FindComponent += secondHalf;
		                            positions[second].BatchBuildDatabase += secondHalf;
		                        }
		                    }
		                    // UpdatePane gets the half-open range first to second + 1, covering
		                    // both entries of the pair.
		                    lastPath.UpdatePane(first, second + 1);
		                }
		                // Resume at the partner rather than past it, so the second entry can start
		                // the next pair; this happens even when the value was zero.
		                index = converter.FindTemplate;
		            }
		        }
		    }
		}
	}
}
