/*
 * Holds the state used while applying one table's lookups to a glyph buffer: the font, buffer,
 * direction, two ViewStack objects, the current lookup index and flags, and three enable switches.
 * The ViewStack pair is rebuilt through ClearTemplate whenever QuoteWindow runs, or when a setter
 * is called with refresh set. FreeDatabase runs a nested lookup through the ActionContext supplied
 * by DisposeFile, which swaps in that lookup's index and flags and restores them afterwards. The
 * output methods write a glyph entry and set its property bits before passing the id to the
 * buffer.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Win
{
	internal class ActivityStack
	{
		private PluginStack buffer;
		private OtfFont font;
		private EmulatorTree glyphDefinitions;
		private AddinSite direction;
		private bool hasGlyphClasses;
		private ViewStack forwardView;
		private ViewStack backwardView;
		/// <summary>
		/// Nesting budget: FreeDatabase takes one level before calling the handler and returns it
		/// afterwards, so nested lookups stop after 64 levels.
		/// </summary>
		private int remainingDepth = 64;
		private bool primaryEnabled = true;
		private bool secondaryEnabled = true;
		private int currentIndex;
		private int currentCount;
		private bool marked;
		private int componentIndex;
		private ActionContext handler;
		private int mode;
		private int lookupIndex;
		private int lookupFlags;
		private bool tertiaryEnabled;
		private int tableTag;
		/// <summary>
		/// mode starts at 1 and the index fields at -1 ("none"). ClearTemplate runs last, after
		/// every field the ViewStacks can reach through this has been set.
		/// </summary>
		public ActivityStack(int tableTag, OtfFont font, PluginStack buffer, SymbolEditor lookups)
		{
			this.tableTag = tableTag;
			this.font = font;
			this.buffer = buffer;
			this.glyphDefinitions = font.ProcessDockingPane;
			this.direction = buffer.InsertBookmark.wrapperSet;
			hasGlyphClasses = this.glyphDefinitions.SplitDomain;
			forwardView = new ViewStack();
			backwardView = new ViewStack();
			lookupFlags = 0;
			primaryEnabled = true;
			secondaryEnabled = true;
			tertiaryEnabled = false;
			mode = 1;
			lookupIndex = -1;
			componentIndex = -1;
			currentIndex = -1;
			currentCount = 0;
			ClearTemplate();
		}
		internal PluginStack ResolveConfig
		{
			get
			{
				return buffer;
			}
		}
		internal OtfFont FormatDisk
		{
			get
			{
				return font;
			}
		}
		internal AddinSite ListClient
		{
			get
			{
				return direction;
			}
		}
		internal ViewStack ResolveTeltanex
		{
			get
			{
				return forwardView;
			}
		}
		internal ViewStack CleanDialog
		{
			get
			{
				return backwardView;
			}
		}
		internal int ProcessDockingPane
		{
			get
			{
				return currentIndex;
			}
			set
			{
				currentIndex = value;
			}
		}
		internal int DeleteMenu
		{
			get
			{
				return currentCount;
			}
			set
			{
				currentCount = value;
			}
		}
		internal int GeneratePackage
		{
			get
			{
				return mode;
			}
		}
		internal int AddVector
		{
			get
			{
				return lookupFlags;
			}
		}
		internal bool FormatOutline
		{
			get
			{
				return primaryEnabled;
			}
			set
			{
				primaryEnabled = value;
			}
		}
		internal bool RegisterMethod
		{
			get
			{
				return secondaryEnabled;
			}
			set
			{
				secondaryEnabled = value;
			}
		}
		internal bool NavigateView
		{
			get
			{
				return tertiaryEnabled;
			}
		}
		internal int PrintMenu
		{
			get
			{
				return tableTag;
			}
		}
		internal bool InsertBookmark
		{
			get
			{
				return marked;
			}
			set
			{
				marked = value;
			}
		}
		private void ClearTemplate()
		{
			forwardView.IncreaseStream(this, false);
			backwardView.IncreaseStream(this, true);
		}
		/// <summary>
		/// Changing mode also resets the current index to -1 and the count to 0.
		/// </summary>
		internal void AttachPage(int value, bool refresh)
		{
			mode = value;
			currentIndex = -1;
			currentCount = 0;
			if (refresh)
			{
				ClearTemplate();
			}
		}
		internal void CloneClient(bool enabled, bool refresh)
		{
			secondaryEnabled = enabled;
			if (refresh)
			{
				ClearTemplate();
			}
		}
		internal void LoadPartition(bool enabled, bool refresh)
		{
			primaryEnabled = enabled;
			if (refresh)
			{
				ClearTemplate();
			}
		}
		internal void ShowDockingPane(bool enabled, bool refresh)
		{
			tertiaryEnabled = enabled;
			if (refresh)
			{
				ClearTemplate();
			}
		}
		internal void DisposeFile(ActionContext handler)
		{
			this.handler = handler;
		}
		internal void ExtractOptions(int index)
		{
			lookupIndex = index;
		}
		/// <summary>
		/// Unlike the other setters, this always rebuilds both ViewStacks.
		/// </summary>
		internal void QuoteWindow(int flags)
		{
			lookupFlags = flags;
			ClearTemplate();
		}
		/// <summary>
		/// The buffer.wrapperSet budget is decremented whenever the first two tests pass, even when
		/// the call then fails. For example, a budget of 1 lets one call through and leaves 0; the
		/// next call fails and leaves -1. Every failure sets buffer.ProcessDockingPane.
		/// </summary>
		internal bool FreeDatabase(int index)
		{
			if (remainingDepth == 0 || handler == null || this.buffer.wrapperSet-- <= 0)
			{
				this.buffer.ProcessDockingPane = true;
				return false;
			}
			remainingDepth--;
			bool applied = handler.JoinLine(this, index);
			remainingDepth++;
			return applied;
		}
		/// <summary>
		/// Rejects the glyph when its property bits share any valuesSet bit (2, 4 or 8) with flags.
		/// A glyph with the containerHeader bit is then checked by DeployBuilder, and any other
		/// glyph passes.
		/// </summary>
		internal bool DetachCondition(ResourceFactory glyph, int flags)
		{
			int properties;
			properties = glyph.OrderOptions;
			if ((properties & flags & OutlineLoader.valuesSet) != 0)
			{
				return false;
			}
			if ((properties & OutlineLoader.containerHeader) != 0)
			{
				return DeployBuilder(glyph.DisconnectClient, properties, flags);
			}
			return true;
		}
		/// <summary>
		/// With the dataPosition bit set, flags &gt;&gt; 16 picks a ClearNetwork set that must
		/// contain the glyph. Otherwise the colorToken bits must be zero in flags or equal the
		/// glyph's; for example, flags 768 and properties 776 both mask to 768 and match.
		/// </summary>
		internal bool DeployBuilder(int glyphId, int properties, int flags)
		{
			if ((flags & OutlineLoader.dataPosition) != 0)
			{
				return this.glyphDefinitions.DisableBookmark.ClearNetwork[flags >> 16].CopyFile(glyphId);
			}
			return (flags & OutlineLoader.colorToken) == 0 || (flags & OutlineLoader.colorToken) == (properties & OutlineLoader.colorToken);
		}
		internal void FindFunction(int glyphId)
		{
			InsertConnection(glyphId, 0, false, false);
			bool testOverflow = this.buffer.PublishEditor(glyphId);
		}
		internal void GenerateResource(int glyphId, int glyphClass)
		{
			InsertConnection(glyphId, glyphClass, true, false);
			bool testOverflow = this.buffer.PublishEditor(glyphId);
		}
		/// <summary>
		/// Example: existing bits 8 give 24 after OR with dataPosition, and 56 for a ligature.
		/// Masking with 112 keeps only the 16, 32 and 64 flags, giving 48, before the class is ORed
		/// in.
		/// </summary>
		private void InsertConnection(int glyphId, int glyphClass, bool isLigature, bool isMultiple)
		{
			ResourceFactory glyph;
			short properties;
			glyph = this.buffer.FormatMethod();
			if (componentIndex != -1)
			{
				glyph.ResolveConfig = (byte)componentIndex;
			}
			properties = (short)glyph.OrderOptions;
			properties |= OutlineLoader.dataPosition;
			if (isLigature)
			{
				properties |= 32;
				properties &= ~64;
			}
			if (isMultiple)
			{
				properties |= 64;
			}
			// A class from the glyph definitions takes precedence over the glyphClass argument.
			if (this.glyphDefinitions.SplitDomain)
			{
				properties &= 112;
				glyph.OrderOptions = (short)(properties | (int)this.glyphDefinitions.GenerateImage(glyphId));
				return;
			}
			if (glyphClass != 0)
			{
				properties &= 112;
				glyph.OrderOptions = (short)(properties | (short)glyphClass);
				return;
			}
			glyph.OrderOptions = properties;
		}
		internal void BatchBuildMemory(int glyphId, int glyphClass)
		{
			InsertConnection(glyphId, glyphClass, false, true);
			bool testOverflow = this.buffer.EditBitmap(glyphId);
		}
		internal class ActionContext
		{
			private SymbolEditor lookups;
			internal ActionContext(SymbolEditor lookups)
			{
				this.lookups = lookups;
			}
			/// <summary>
			/// The caller's lookup index and flags are restored after the nested lookup. Because
			/// QuoteWindow rebuilds the ViewStacks, they are reset both entering and leaving the
			/// nested lookup.
			/// </summary>
			internal virtual bool JoinLine(ActivityStack context, int lookupIndex)
			{
				Emulator lookup;
				int savedFlags;
				int savedIndex;
				lookup = this.lookups.SearchQueue(lookupIndex);
				savedFlags = context.lookupFlags;
				savedIndex = context.lookupIndex;
				context.ExtractOptions(lookupIndex);
				context.QuoteWindow(lookup.InsertOutline.ClearConnection());
				bool applied = lookup.SortTeltanex(context);
				context.ExtractOptions(savedIndex);
				context.QuoteWindow(savedFlags);
				return applied;
			}
		}
	}
}
