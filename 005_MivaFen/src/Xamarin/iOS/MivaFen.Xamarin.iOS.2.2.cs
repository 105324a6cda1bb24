/*
 * Adds font-derived adjustments to the per-entry adjustment records of a glyph buffer and holds
 * the state used while matching entry sequences. ConnectComponent adds one value record's selected
 * fields to one record. OptionsTree.CheckVector walks the buffer in pairs, asks its table for a
 * value for each pair, and writes or splits that value into the pair's records. IconEventArgs
 * carries the font, buffer, lookup flags, mask and two iterators, which must be rebuilt after each
 * settings change; its nested serializer runs sub-lookups within a depth limit and a buffer-side
 * budget.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace MivaFen.Xamarin.iOS
{
	class TreeNodeContext
	{
		/// <summary>
		/// Adds each field of valueRecord whose bit is set in its ShowCommand mask, after passing
		/// it through the font's AttachDirectory or TestDomain. Bits 1 and 2 apply in either
		/// direction, bit 4 only when the direction counts as right-to-left, and bit 8 only when it
		/// does not; bit 8 subtracts rather than adds. Example: mask 5 in a right-to-left run
		/// updates ShowActivity and OpenContext only. The result is false on every path.
		/// </summary>
		internal static bool ConnectComponent(IconEventArgs context, DomainEditor valueRecord, OptionsSettings adjustment)
		{
			bool forceImports = false;
			short version = valueRecord.ShowCommand;
			MivaFen.Graphics.Fonts.Otf.OtfFont font = context.JoinLine;
			bool rightToLeft = DriveDesigner.ShowActivity(context.BatchBuildEditor.NavigateStore.urlDisposed);
			if((version & 1) == 1)
			{
				adjustment.ShowActivity += font.AttachDirectory(valueRecord.JoinCommand);
			}
			if((version & 2) == 2)
			{
				adjustment.FindXmlFile += font.TestDomain(valueRecord.CloseProcess);
			}
			if((version & 4) == 4)
			{
				if(rightToLeft)
				{
					adjustment.OpenContext += font.AttachDirectory(valueRecord.CheckDirectory);
				}
			}
			if((version & 8) == 8 && !rightToLeft)
			{
				adjustment.RemoveDirectory -= font.TestDomain(valueRecord.SearchToolbox);
			}
			return forceImports;
		}
	}
	class OptionsTree
	{
		private ProjectInvoker table;
		private bool replace;
		internal OptionsTree(ProjectInvoker table, bool replace)
		{
			this.table = table;
			this.replace = replace;
		}
		/// <summary>
		/// The buffer is first reset with ExitView(0, -1), and a context is built with the lookup
		/// flag and mask 8. Both setters rebuild the context's iterators, so the forward iterator
		/// used below reflects these settings.
		/// </summary>
		internal void CheckVector(MivaFen.Graphics.Fonts.Otf.OtfFont font, DriveResolver buffer, int lookupFlag, bool scale)
		{
			buffer.ExitView(0, -1);
			IconEventArgs arguments = new IconEventArgs(1, font, buffer, null);
			arguments.ReplaceReference(lookupFlag, true);
			arguments.SaveResource(8);
			PaneLayout first = arguments.ClearConfig;
			bool rightToLeft = DriveDesigner.ShowActivity(buffer.NavigateStore.urlDisposed);
			int count = buffer.InsertOutline;
			FileProvider[] attrs = buffer.RegisterImage;
			OptionsSettings[] boxes = buffer.GenerateDeployment;
			int i = 0;
			while(i < count)
			{
				// Entries whose ExtractDeployment bits share nothing with lookupFlag cannot start
				// a pair and are skipped.
				if((attrs[i].ExtractDeployment & lookupFlag) == 0)
				{
					i++;
					continue;
				}
				// The iterator is placed at i and asked for the next matching entry; if none is
				// found, the scan advances by one.
				first.FindXmlFile(i);
				int[] order = new int[1];
				if(!first.ExtractDeployment(order))
				{
					i++;
					continue;
				}
				int index = i;
				int secondIndex = first.ReplaceToolbar;
				// A zero value leaves both records untouched, but the scan still jumps to the
				// second entry.
				short alignment = table.HideAddin(attrs[index].EditIcon, attrs[secondIndex].EditIcon);
				if(alignment != 0)
				{
					if(rightToLeft)
					{
						if(scale)
						{
							// The cast to short keeps only the low 16 bits of the converted value.
							alignment = (short)font.AttachDirectory(alignment);
						}
						if(replace)
						{
							// With replace, the value overwrites the second record's field instead
							// of being added, and bit 8 of the buffer's timerID is set.
							boxes[secondIndex].FindXmlFile = alignment;
							buffer.timerID |= 8;
						}
						else
						{
							// Without replace, the value is split between the two entries. The
							// shift rounds toward negative infinity, so 7 gives half 3 and remain
							// 4, while -7 gives half -4 and remain -3.
							int half = alignment >> 1;
							int remain = alignment - half;
							boxes[index].OpenContext += half;
							boxes[secondIndex].OpenContext += remain;
							boxes[secondIndex].ShowActivity += remain;
						}
					}
					else
					{
						if(scale)
						{
							alignment = (short)font.TestDomain(alignment);
						}
						if(replace)
						{
							boxes[secondIndex].ShowActivity = alignment;
							buffer.timerID |= 8;
						}
						else
						{
							// Same split as the right-to-left branch, applied to RemoveDirectory
							// and FindXmlFile instead.
							int half = alignment >> 1;
							int remain = alignment - half;
							boxes[index].RemoveDirectory += half;
							boxes[secondIndex].RemoveDirectory += remain;
							boxes[secondIndex].FindXmlFile += remain;
						}
					}
					// The range passed runs from the first entry through the second; the +1 makes
					// the end exclusive.
					buffer.RebuildEditor(index, secondIndex + 1);
				}
				// The scan resumes at the second entry, so that entry can start the next pair.
				i = first.ReplaceToolbar;
			}
		}
	}
	/// <summary>
	/// Bundles a font, an int array, an index, a count and a flag, exposed only through getters.
	/// </summary>
	class PaneQueue
	{
		private MivaFen.Graphics.Fonts.Otf.OtfFont font;
		private int[] values;
		private int index;
		private int count;
		private bool flag;
		internal PaneQueue(MivaFen.Graphics.Fonts.Otf.OtfFont font, int[] values, int index, int count, bool flag)
		{
			this.font = font;
			this.values = values;
			this.index = index;
			this.count = count;
			this.flag = flag;
		}
		internal MivaFen.Graphics.Fonts.Otf.OtfFont TestIcon
		{
			get
			{
				return font;
			}
		}
		internal int[] OpenPlugin
		{
			get
			{
				return values;
			}
		}
		internal int ReplaceToolbar
		{
			get
			{
				return index;
			}
		}
		internal int OpenContext
		{
			get
			{
				return count;
			}
		}
		internal bool RemoveDirectory
		{
			get
			{
				return flag;
			}
		}
	}
	/// <summary>
	/// The forward and reverse iterators are bound to this object by ExitDrive. Setters called with
	/// reset true, and SaveResource, rebuild them so that new flags or masks take effect.
	/// </summary>
	class IconEventArgs
	{
		private DriveResolver buffer;
		private MivaFen.Graphics.Fonts.Otf.OtfFont font;
		private FormStream table;
		private VectorResolver direction;
		private bool tableFlag;
		private PaneLayout iterator;
		private PaneLayout reverseIterator;
		private int startIndex;
		private int endIndex;
		private bool matched;
		private int markValue;
		private TreeNodeSerializer nested;
		private int lookupFlags;
		private int lookupIndex;
		private int mask;
		private bool autoJoiners;
		private int lookupType;
		/// <summary>
		/// Depth left for nested lookups run through DisposeImage; it is decremented around each
		/// nested call and restored afterwards.
		/// </summary>
		private int nestingLevel = 64;
		private bool ignoreNonJoiners = true;
		private bool ignoreJoiners = true;
		public IconEventArgs(int lookupType, MivaFen.Graphics.Fonts.Otf.OtfFont font, DriveResolver buffer, ProjectLayout layout)
		{
			this.lookupType = lookupType;
			this.font = font;
			this.buffer = buffer;
			table = font.RemoveTemplate;
			direction = buffer.NavigateStore.urlDisposed;
			tableFlag = table.PublishSolution;
			iterator = new PaneLayout();
			reverseIterator = new PaneLayout();
			mask = 0;
			ignoreNonJoiners = true;
			ignoreJoiners = true;
			autoJoiners = false;
			lookupFlags = 1;
			lookupIndex = -1;
			markValue = -1;
			startIndex = -1;
			endIndex = 0;
			// Called last, after every setting is assigned, so that the iterators start from those
			// settings.
			ExitDrive();
		}
		internal DriveResolver BatchBuildEditor
		{
			get
			{
				return buffer;
			}
		}
		internal MivaFen.Graphics.Fonts.Otf.OtfFont JoinLine
		{
			get
			{
				return font;
			}
		}
		internal VectorResolver HideServer
		{
			get
			{
				return direction;
			}
		}
		internal PaneLayout ClearConfig
		{
			get
			{
				return iterator;
			}
		}
		internal PaneLayout ListAddin
		{
			get
			{
				return reverseIterator;
			}
		}
		internal int RemoveTemplate
		{
			get
			{
				return startIndex;
			}
			set
			{
				startIndex = value;
			}
		}
		internal int RegisterImage
		{
			get
			{
				return endIndex;
			}
			set
			{
				endIndex = value;
			}
		}
		internal int InsertOutline
		{
			get
			{
				return lookupFlags;
			}
		}
		internal int GeneratePlugin
		{
			get
			{
				return mask;
			}
		}
		internal bool DeleteBookmark
		{
			get
			{
				return ignoreNonJoiners;
			}
			set
			{
				ignoreNonJoiners = value;
			}
		}
		internal bool GenerateDeployment
		{
			get
			{
				return ignoreJoiners;
			}
			set
			{
				ignoreJoiners = value;
			}
		}
		internal bool AllocateTreeNode
		{
			get
			{
				return autoJoiners;
			}
		}
		internal int ClearPane
		{
			get
			{
				return lookupType;
			}
		}
		internal bool NavigateStore
		{
			get
			{
				return matched;
			}
			set
			{
				matched = value;
			}
		}
		private void ExitDrive()
		{
			iterator.OpenPlugin(this, false);
			reverseIterator.OpenPlugin(this, true);
		}
		internal void ReplaceReference(int flags, bool reset)
		{
			lookupFlags = flags;
			// Puts the recorded range back to the constructor's values, start -1 and end 0.
			startIndex = -1;
			endIndex = 0;
			if(reset)
			{
				ExitDrive();
			}
		}
		internal void BuildAction(bool value, bool reset)
		{
			ignoreJoiners = value;
			if(reset)
			{
				ExitDrive();
			}
		}
		internal void UpdateMethod(bool value, bool reset)
		{
			ignoreNonJoiners = value;
			if(reset)
			{
				ExitDrive();
			}
		}
		internal void ChangePane(bool value, bool reset)
		{
			autoJoiners = value;
			if(reset)
			{
				ExitDrive();
			}
		}
		internal void DetachXmlFile(TreeNodeSerializer lookups)
		{
			nested = lookups;
		}
		internal void UpdateXmlFile(int index)
		{
			lookupIndex = index;
		}
		internal void SaveResource(int value)
		{
			mask = value;
			ExitDrive();
		}
		internal bool DisposeImage(int index)
		{
			// The buffer counter is post-decremented, and only when the first two checks pass.
			// With 1 left, the call proceeds and leaves 0; the next call sees 0 and fails, leaving
			// -1. Any refusal sets the buffer's RemoveTemplate.
			if(nestingLevel == 0 || nested == null || buffer.urlDisposed-- <= 0)
			{
				buffer.RemoveTemplate = true;
				return false;
			}
			nestingLevel--;
			bool result = nested.TestLine(this, index);
			nestingLevel++;
			return result;
		}
		internal bool PrintBookmark(FileProvider info, int flagsFilter)
		{
			// Returns false when the entry's flags share any of bits 2, 4 or 8 with the filter,
			// for example flags 8 with filter 8. Otherwise, entries carrying bit 8 go to
			// DisconnectPlugin and all other entries pass.
			int flags = info.SearchActivity;
			if((flags & flagsFilter & 14) != 0)
			{
				return false;
			}
			if((flags & 8) != 0)
			{
				return DisconnectPlugin(info.EditIcon, flags, flagsFilter);
			}
			return true;
		}
		internal bool DisconnectPlugin(int glyph, int glyphProperties, int flagsFilter)
		{
			// With filter bit 16 set, the filter's upper 16 bits pick the BuildDrive entry that
			// decides. Otherwise, filter bits 8–15 must be zero or equal the glyph's, so filter
			// 0x0300 accepts properties 0x0308 but not 0x0508.
			if((flagsFilter & 16) != 0)
			{
				return table.BuildSolution.BuildDrive[flagsFilter >> 16].DisconnectEmulator(glyph);
			}
			return (flagsFilter & 65280) == 0 || (flagsFilter & 65280) == (glyphProperties & 65280);
		}
		internal void TestDrive(int glyph)
		{
			// The entry's flags are written before the buffer receives the glyph.
			SaveTeltanex(glyph, 0, false, false);
			bool rightToLeft = buffer.AttachDirectory(glyph);
		}
		internal void SearchControl(int glyph, int glyphClass)
		{
			SaveTeltanex(glyph, glyphClass, true, false);
			bool rightToLeft = buffer.AttachDirectory(glyph);
		}
		private void SaveTeltanex(int glyph, int glyphClass, bool ligature, bool component)
		{
			// Bit 16 is always set; ligature sets 32 and clears 64, and component sets 64. When
			// table classes apply or glyphClass is non-zero, only bits 16, 32 and 64 survive
			// before the class is ORed in. Example: flags 0x108 as a ligature with class 2 and no
			// table classes gives 0x30 | 2 = 0x32.
			FileProvider attrs = buffer.GeneratePartition();
			if(markValue != -1)
			{
				attrs.SaveProcess = (byte) markValue;
			}
			short flags = attrs.SearchActivity;
			flags |= 16;
			if(ligature)
			{
				flags |= 32;
				flags &= ~64;
			}
			if(component)
			{
				flags |= 64;
			}
			if(table.PublishSolution)
			{
				flags &= 112;
				attrs.SearchActivity = (short)(flags | table.RebuildBuilder(glyph));
			}
			else if(glyphClass != 0)
			{
				flags &= 112;
				attrs.SearchActivity = (short)(flags | glyphClass);
			}
			else
			{
				attrs.SearchActivity = flags;
			}
		}
		internal void NavigateMemory(int glyph, int glyphClass)
		{
			SaveTeltanex(glyph, glyphClass, false, true);
			bool charged = buffer.RegisterTreeNode(glyph);
		}
		internal class TreeNodeSerializer
		{
			private ProjectLayout layout;
			internal TreeNodeSerializer(ProjectLayout layout)
			{
				this.layout = layout;
			}
			/// <summary>
			/// Runs the sub-lookup at index against the caller's context, swapping in that lookup's
			/// index and mask, then restores both. Because SaveResource rebuilds the iterators, the
			/// caller's iterators match its own mask again on return.
			/// </summary>
			internal virtual bool TestLine(IconEventArgs context, int index)
			{
				DatabaseContext editing = layout.DisconnectWindow(index);
				int save = context.mask;
				int rank = context.lookupIndex;
				context.UpdateXmlFile(index);
				context.SaveResource(editing.TestIcon.ExtractSelection());
				bool has = editing.CheckVector(context);
				context.UpdateXmlFile(rank);
				context.SaveResource(save);
				return has;
			}
		}
	}
	/// <summary>
	/// Holds a resolver, font and buffer, plus the buffer's direction value read once in the
	/// constructor.
	/// </summary>
	class DirectoryConverter
	{
		private SolutionResolver resolver;
		private MivaFen.Graphics.Fonts.Otf.OtfFont font;
		private DriveResolver buffer;
		private VectorResolver direction;
		internal DirectoryConverter(SolutionResolver resolver, MivaFen.Graphics.Fonts.Otf.OtfFont font, DriveResolver buffer)
		{
			this.resolver = resolver;
			this.font = font;
			this.buffer = buffer;
			direction = buffer.NavigateStore.urlDisposed;
		}
		internal SolutionResolver DisconnectWindow
		{
			get
			{
				return resolver;
			}
		}
		internal MivaFen.Graphics.Fonts.Otf.OtfFont TestIcon
		{
			get
			{
				return font;
			}
		}
		internal DriveResolver OpenPlugin
		{
			get
			{
				return buffer;
			}
		}
		internal VectorResolver ReplaceToolbar
		{
			get
			{
				return direction;
			}
		}
	}
}
