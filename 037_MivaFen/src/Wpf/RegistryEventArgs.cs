/*
 * Holds the state shared while a lookup runs over the buffer: font, buffer, direction, lookup
 * mask, flags, the current lookup index and props, and two iterators built from this context.
 * Changing the mask, flags or props can rebuild the iterators, so settings belong before the
 * iterators are read. ToggleActivator lets a lookup run another lookup by index through a NodeSet.
 * That nesting is bounded by a depth budget of 64 and by a counter on the buffer. The
 * glyph-writing methods update the current glyph's property bits before handing the glyph to the
 * buffer.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf
{
	internal class RegistryEventArgs
	{
		private readonly BuilderStream buffer;
		private readonly OtfFont font;
		private readonly PageStream fontData;
		private readonly SelectionSet direction;
		private readonly bool orderDatabase;
		private ToolboxTree iterator;
		private ToolboxTree contextIterator;
		private int matchIndex;
		private int extraValue;
		private bool flagged;
		private int componentIndex;
		/// <summary>
		/// Runs the lookup at an index within the same context, saving lookupIndex and lookupProps
		/// first and restoring them afterwards. On return the caller's iterators are therefore
		/// rebuilt with its own props.
		/// </summary>
		internal class NodeSet
		{
			private readonly ActivityStack source;
			internal NodeSet(ActivityStack source)
			{
				this.source = source;
			}
			internal virtual bool SearchEditor(RegistryEventArgs context, int index)
			{
				MenuItem lookup = source.ProcessSelection(index);
				int savedProps = context.lookupProps;
				int savedIndex = context.lookupIndex;
				context.CopyForm(index);
				// The nested lookup's props come from its own ShowCondition.
				context.SelectSolution(lookup.ShowCondition.UnregisterForm());
				bool result = lookup.SortAddin(context);
				context.CopyForm(savedIndex);
				context.SelectSolution(savedProps);
				return result;
			}
		}
		private NodeSet recurser;
		private int lookupMask;
		private int lookupIndex;
		private int lookupProps;
		private bool extraFlag;
		private readonly int tableIndex;
		/// <summary>
		/// Recursion depth budget; ToggleActivator decrements it around each nested call and
		/// restores it afterwards.
		/// </summary>
		private int nestingLevelLeft = 64;
		private bool primaryFlag = true;
		private bool secondaryFlag = true;
		public RegistryEventArgs(int tableIndex, OtfFont font, BuilderStream buffer, ActivityStack source)
		{
			this.tableIndex = tableIndex;
			this.font = font;
			this.buffer = buffer;
			fontData = font.ReduceMenuItem;
			direction = buffer.UncheckMethod.managerInitialized;
			orderDatabase = fontData.OrderDatabase;
			iterator = new ToolboxTree();
			contextIterator = new ToolboxTree();
			lookupProps = 0;
			primaryFlag = true;
			secondaryFlag = true;
			extraFlag = false;
			lookupMask = 1;
			lookupIndex = -1;
			componentIndex = -1;
			matchIndex = -1;
			extraValue = 0;
			// The iterators are built last, after every field is set, since they receive this
			// context.
			ToggleToolbar();
		}
		internal BuilderStream CleanBuilder
		{
			get
			{
				return buffer;
			}
		}
		internal OtfFont BuildResource
		{
			get
			{
				return font;
			}
		}
		internal SelectionSet FindPage
		{
			get
			{
				return direction;
			}
		}
		internal ToolboxTree UncheckEditor
		{
			get
			{
				return iterator;
			}
		}
		internal ToolboxTree ReduceNode
		{
			get
			{
				return contextIterator;
			}
		}
		internal int ReduceMenuItem
		{
			get
			{
				return matchIndex;
			}
			set
			{
				matchIndex = value;
			}
		}
		internal int PrintDrive
		{
			get
			{
				return extraValue;
			}
			set
			{
				extraValue = value;
			}
		}
		internal int ViewXmlFile
		{
			get
			{
				return lookupMask;
			}
		}
		internal int ViewAspect
		{
			get
			{
				return lookupProps;
			}
		}
		internal bool FindSymbol
		{
			get
			{
				return primaryFlag;
			}
			set
			{
				primaryFlag = value;
			}
		}
		internal bool DetachOutline
		{
			get
			{
				return secondaryFlag;
			}
			set
			{
				secondaryFlag = value;
			}
		}
		internal bool DisablePackage
		{
			get
			{
				return extraFlag;
			}
		}
		internal int ResolveSelection
		{
			get
			{
				return tableIndex;
			}
		}
		internal bool UncheckMethod
		{
			get
			{
				return flagged;
			}
			set
			{
				flagged = value;
			}
		}
		private void ToggleToolbar()
		{
			iterator.ProcessAssistant(this, false);
			contextIterator.ProcessAssistant(this, true);
		}
		/// <summary>
		/// A new mask clears matchIndex and extraValue; the iterators are rebuilt only when update
		/// is true.
		/// </summary>
		internal void RebuildTeltanex(int mask, bool update)
		{
			lookupMask = mask;
			matchIndex = -1;
			extraValue = 0;
			if (update)
			{
				ToggleToolbar();
			}
		}
		internal void HideAddin(bool value, bool update)
		{
			secondaryFlag = value;
			if (update)
			{
				ToggleToolbar();
			}
		}
		internal void CheckPath(bool value, bool update)
		{
			primaryFlag = value;
			if (update)
			{
				ToggleToolbar();
			}
		}
		internal void AttachBitmap(bool value, bool update)
		{
			extraFlag = value;
			if (update)
			{
				ToggleToolbar();
			}
		}
		internal void ChangeVector(NodeSet value)
		{
			recurser = value;
		}
		internal void CopyForm(int index)
		{
			lookupIndex = index;
		}
		/// <summary>
		/// Unlike the flag setters, this rebuilds the iterators on every call.
		/// </summary>
		internal void SelectSolution(int props)
		{
			lookupProps = props;
			ToggleToolbar();
		}
		internal bool ToggleActivator(int index)
		{
			// Refuses when the depth budget is spent, no NodeSet is set, or the buffer's counter
			// is at or below zero. Because of short-circuiting, the counter drops only when the
			// first two checks pass, and it still drops when it was already zero. A refusal sets
			// the buffer's ReduceMenuItem.
			if (nestingLevelLeft == 0 || recurser == null || buffer.managerInitialized-- <= 0)
			{
				buffer.ReduceMenuItem = true;
				return false;
			}
			--nestingLevelLeft;
			bool result = recurser.SearchEditor(this, index);
			++nestingLevelLeft;
			return result;
		}
		internal bool NavigateReference(StreamContext info, int props)
		{
			int glyphProps = info.CleanContext;
			// Mask 14 covers bits 2, 4 and 8: a glyph is skipped when it shares any of them with
			// props. Only glyphs carrying bit 8 go on to the finer check.
			if ((glyphProps & props & 14) != 0)
			{
				return false;
			}
			return (glyphProps & 8) != 0 ? RebuildOptions(info.ListCondition, glyphProps, props) : true;
		}
		internal bool RebuildOptions(int glyph, int glyphProps, int props)
		{
			// With bit 16 set, the upper 16 bits of props index a glyph set in the font data.
			// Otherwise bits 8-15 act as a class filter: props 0x0300 matches glyphProps 0x0308
			// but not 0x0208, and zero class bits match any glyph.
			if ((props & 16) != 0)
			{
				return fontData.FindMenuItem.GenerateMethod[props >> 16].CloneTextFile(glyph);
			}
			return (props & 65280) == 0 || (props & 65280) == (glyphProps & 65280);
		}
		internal void ProcessRegistry(int glyph)
		{
			IncreaseToolbar(glyph, 0, false, false);
			buffer.SplitSelection(glyph);
		}
		internal void ExitFunction(int glyph, int classValue)
		{
			IncreaseToolbar(glyph, classValue, true, false);
			buffer.SplitSelection(glyph);
		}
		/// <summary>
		/// Every glyph written here gets bit 16; ligated sets 32 and clears 64, and multiplied sets
		/// 64. When the font data has OrderDatabase set or classValue is nonzero, only bits 16, 32
		/// and 64 are kept and the new class is ORed in. Example: props 0x000A, ligated, classValue
		/// 2: 0x000A|16|32 gives 0x003A, masking gives 0x0030, and the result is 0x0032.
		/// </summary>
		private void IncreaseToolbar(int glyph, int classValue, bool ligated, bool multiplied)
		{
			StreamContext info = buffer.ListStream();
			if (componentIndex != -1)
			{
				info.CleanBuilder = (byte) componentIndex;
			}
			short props = info.CleanContext;
			props |= 16;
			if (ligated)
			{
				props |= 32;
				props &= -65;
			}
			if (multiplied)
			{
				props |= 64;
			}
			if (fontData.OrderDatabase)
			{
				props &= 112;
				info.CleanContext = (short) (props | fontData.ShowDatabase(glyph));
				return;
			}
			if (classValue != 0)
			{
				props &= 112;
				info.CleanContext = (short) (props | (short) classValue);
				return;
			}
			info.CleanContext = props;
		}
		internal void DisposeResource(int glyph, int classValue)
		{
			IncreaseToolbar(glyph, classValue, false, true);
			buffer.OpenEmulator(glyph);
		}
	}
}
