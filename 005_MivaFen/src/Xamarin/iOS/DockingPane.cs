/*
 * Applies glyph positioning and substitution state while font lookups run over a glyph buffer.
 * DockingPaneInvoker adds value-record adjustments, scaled through the font, to a glyph position.
 * ComponentCollection holds the per-run context: buffer, font, two ActivityStack instances, lookup
 * flags and options. It also marks entries when glyphs are substituted. Its nested ProjectSettings
 * runs a lookup by index, switching the context to that lookup's index and mode for the duration.
 * SelectionSerializer supplies those lookups by index from a resolver.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	class NodeInfo
	{
		internal const int nodeInitialized = 0;
		internal const int nextData = 1;
		internal const int childId = 2;
	}
	class DockingPaneInvoker
	{
		const int XPlacementFlag = 1;
		const int YPlacementFlag = 2;
		const int XAdvanceFlag = 4;
		const int YAdvanceFlag = 8;
		/// <summary>
		/// Reads the value-format bits of valueRecord and adds each field that is present to
		/// position. Advances apply only along the buffer's direction: XAdvance when horizontal,
		/// YAdvance when not. Example: format 5 in a horizontal run adds the X placement and X
		/// advance and leaves the Y fields unchanged. The method returns false on every path.
		/// </summary>
		internal static bool BatchBuildLine(ComponentCollection context, DiskDictionary valueRecord, AddinEventArgs position)
		{
			bool result = false;
			short valueFormat = valueRecord.ExitComponent;
			OtfFont font = context.InsertWindow;
			bool isHorizontal = ActivityQueue.UpdateOptions(context.NavigateForm.EnableForm.nextData);
			if ((valueFormat & XPlacementFlag) == XPlacementFlag)
			{
				position.UpdateOptions += font.ExtractDirectory(valueRecord.RebuildDeployment);
			}
			if ((valueFormat & YPlacementFlag) == YPlacementFlag)
			{
				position.DisableDrive += font.UncheckGroup(valueRecord.ViewLine);
			}
			if ((valueFormat & XAdvanceFlag) == XAdvanceFlag)
			{
				if (isHorizontal)
				{
					position.ReplaceFile += font.ExtractDirectory(valueRecord.ReduceIcon);
				}
			}
			if ((valueFormat & YAdvanceFlag) == YAdvanceFlag)
			{
				if (!isHorizontal)
				{
					// The Y advance is subtracted, while the other three fields are added.
					position.BatchBuildTreeNode -= font.UncheckGroup(valueRecord.FindSelection);
				}
			}
			return result;
		}
	}
	/// <summary>
	/// Holds a font, an int array with an index and length into it, and a flag, all set once in the
	/// constructor and exposed through read-only properties.
	/// </summary>
	class IconList
	{
		private OtfFont font;
		private int[] values;
		private int index;
		private int length;
		private bool flag;
		internal IconList(OtfFont font, int[] values, int index, int length, bool flag)
		{
			this.font = font;
			this.values = values;
			this.index = index;
			this.length = length;
			this.flag = flag;
		}
		internal OtfFont DeleteAddin
		{
			get
			{
				return font;
			}
		}
		internal int[] BuildPage
		{
			get
			{
				return values;
			}
		}
		internal int SplitBookmark
		{
			get
			{
				return index;
			}
		}
		internal int ReplaceFile
		{
			get
			{
				return length;
			}
		}
		internal bool BatchBuildTreeNode
		{
			get
			{
				return flag;
			}
		}
	}
	/// <summary>
	/// Per-run lookup context that the lookups and the two stacks read. Any setting change that
	/// rebuilds the stacks goes through ProcessNetwork, so both stacks match the current flags,
	/// mode and options.
	/// </summary>
	class ComponentCollection
	{
		private MenuResolver buffer;
		private OtfFont font;
		private AssistantSite fontData;
		private AddinToken token;
		private bool fontFlag;
		private ActivityStack forwardStack;
		private ActivityStack backwardStack;
		private int markIndex;
		private int markValue;
		private bool enabled;
		private int componentIndex;
		private ComponentCollection.ProjectSettings nestedHandler;
		private int lookupFlags;
		private int lookupIndex;
		private int mode;
		private bool thirdOption;
		private int id;
		/// <summary>
		/// Limit on nested lookup calls through CheckToolbar; it is decremented before each nested
		/// call and restored afterwards.
		/// </summary>
		private int remainingDepth = 64;
		private bool firstOption = true;
		private bool secondOption = true;
		/// <summary>
		/// The constructor ends by building both stacks, so font, buffer and fontData must already
		/// be assigned at that point.
		/// </summary>
		public ComponentCollection(int id, OtfFont font, MenuResolver buffer, SelectionLoader loader)
		{
			this.id = id;
			this.font = font;
			this.buffer = buffer;
			this.fontData = font.HideTextFile;
			this.token = buffer.EnableForm.nextData;
			fontFlag = this.fontData.AddAssembly;
			forwardStack = new ActivityStack();
			backwardStack = new ActivityStack();
			mode = 0;
			firstOption = true;
			secondOption = true;
			thirdOption = false;
			lookupFlags = 1;
			lookupIndex = -1;
			componentIndex = -1;
			markIndex = -1;
			markValue = 0;
			ProcessNetwork();
		}
		internal MenuResolver NavigateForm
		{
			get
			{
				return buffer;
			}
		}
		internal OtfFont InsertWindow
		{
			get
			{
				return font;
			}
		}
		internal AddinToken ViewTreeNode
		{
			get
			{
				return token;
			}
		}
		internal ActivityStack CopyPartition
		{
			get
			{
				return forwardStack;
			}
		}
		internal ActivityStack DisposeServer
		{
			get
			{
				return backwardStack;
			}
		}
		internal int HideTextFile
		{
			get
			{
				return markIndex;
			}
			set
			{
				markIndex = value;
			}
		}
		internal int SortContext
		{
			get
			{
				return markValue;
			}
			set
			{
				markValue = value;
			}
		}
		internal int ReduceOutline
		{
			get
			{
				return lookupFlags;
			}
		}
		internal int OpenPath
		{
			get
			{
				return mode;
			}
		}
		internal bool RemoveCommand
		{
			get
			{
				return firstOption;
			}
			set
			{
				firstOption = value;
			}
		}
		internal bool ReplaceStub
		{
			get
			{
				return secondOption;
			}
			set
			{
				secondOption = value;
			}
		}
		internal bool DetachActivator
		{
			get
			{
				return thirdOption;
			}
		}
		internal int AttachIcon
		{
			get
			{
				return id;
			}
		}
		internal bool EnableForm
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
			}
		}
		/// <summary>
		/// Rebuilds the forward stack (false) and the backward stack (true) against the current
		/// settings.
		/// </summary>
		private void ProcessNetwork()
		{
			forwardStack.BuildPage(this, false);
			backwardStack.BuildPage(this, true);
		}
		/// <summary>
		/// Changing the lookup flags also resets the mark index to -1 and the mark value to 0,
		/// whether or not the stacks are rebuilt.
		/// </summary>
		internal void EditActivity(int flags, bool rebuild)
		{
			lookupFlags = flags;
			markIndex = -1;
			markValue = 0;
			if (rebuild)
			{
				ProcessNetwork();
			}
		}
		internal void DeleteEmulator(bool value, bool rebuild)
		{
			secondOption = value;
			if (rebuild)
			{
				ProcessNetwork();
			}
		}
		internal void JoinProject(bool value, bool rebuild)
		{
			firstOption = value;
			if (rebuild)
			{
				ProcessNetwork();
			}
		}
		internal void SelectVector(bool value, bool rebuild)
		{
			thirdOption = value;
			if (rebuild)
			{
				ProcessNetwork();
			}
		}
		internal void GenerateAspect(ComponentCollection.ProjectSettings handler)
		{
			nestedHandler = handler;
		}
		internal void BatchBuildImage(int index)
		{
			lookupIndex = index;
		}
		/// <summary>
		/// Unlike the option setters, a mode change always rebuilds the stacks.
		/// </summary>
		internal void ConnectStub(int value)
		{
			mode = value;
			ProcessNetwork();
		}
		/// <summary>
		/// Runs the nested lookup at index through nestedHandler. It fails and sets
		/// buffer.HideTextFile when the depth is used up, no handler is set, or the buffer's
		/// nextData counter was already at or below zero. Because of short-circuiting, that counter
		/// is decremented only when the first two checks pass.
		/// </summary>
		internal bool CheckToolbar(int index)
		{
			if (remainingDepth == 0 || nestedHandler == null || this.buffer.nextData-- <= 0)
			{
				this.buffer.HideTextFile = true;
				return false;
			}
			remainingDepth--;
			bool result = nestedHandler.NavigateProcess(this, index);
			remainingDepth++;
			return result;
		}
		/// <summary>
		/// Rejects the entry when its properties share any of bits 2, 4 or 8 with flags. Example:
		/// properties 8 with flags 8 gives false, while properties 8 with flags 0 goes on to
		/// DeployEmulator.
		/// </summary>
		internal bool ExtractDockingPane(SelectionTable entry, int flags)
		{
			int properties = entry.FreeAddin;
			if ((properties & flags & 14) != 0)
			{
				return false;
			}
			if ((properties & 8) != 0)
			{
				return DeployEmulator(entry.ExitGroup, properties, flags);
			}
			return true;
		}
		/// <summary>
		/// When bit 16 of flags is set, the upper 16 bits of flags pick a set and the glyph is
		/// tested against it. Otherwise the 0xFF00 byte of flags must be zero or equal the same
		/// byte of properties. Example: flags 0x0300 matches properties 0x0308 but not 0x0208.
		/// </summary>
		internal bool DeployEmulator(int glyph, int properties, int flags)
		{
			if ((flags & 16) != 0)
			{
				return this.fontData.SortRegistry.BuildDrive[flags >> 16].TestSolution(glyph);
			}
			return (flags & 65280) == 0 || (flags & 65280) == (properties & 65280);
		}
		internal void DisconnectSolution(int glyph)
		{
			IncreaseProcess(glyph, 0, false, false);
			buffer.ExtractDirectory(glyph);
		}
		internal void Deploy(int glyph, int value)
		{
			IncreaseProcess(glyph, value, true, false);
			buffer.ExtractDirectory(glyph);
		}
		/// <summary>
		/// Updates the buffer's current entry before the caller hands the glyph to the buffer. Bit
		/// 16 is always set; bit 32 marks a ligature and clears 64; bit 64 marks a multiple. If
		/// fontData.AddAssembly is set, only bits 16, 32 and 64 are kept, and fontData's class for
		/// the glyph is added. Otherwise a nonzero value replaces the other bits the same way, and
		/// zero leaves them as they are.
		/// </summary>
		private void IncreaseProcess(int glyph, int value, bool isLigature, bool isMultiple)
		{
			SelectionTable entry = buffer.JoinQueue();
			if (componentIndex != -1)
			{
				// The cast keeps only the low 8 bits of componentIndex.
				entry.NavigateForm = (byte)componentIndex;
			}
			short properties = entry.FreeAddin;
			properties |= 16;
			if (isLigature)
			{
				properties |= 32;
				properties &= -65;
			}
			if (isMultiple)
			{
				properties |= 64;
			}
			if (this.fontData.AddAssembly)
			{
				properties &= 112;
				entry.FreeAddin = (short)(properties | this.fontData.DisableCondition(glyph));
				return;
			}
			if (value != 0)
			{
				properties &= 112;
				entry.FreeAddin = (short)(properties | (short)value);
				return;
			}
			entry.FreeAddin = properties;
		}
		/// <summary>
		/// Like Deploy, but it marks the entry as multiple instead of ligature and passes the glyph
		/// to buffer.CheckFunction.
		/// </summary>
		internal void FreeToolbar(int glyph, int value)
		{
			IncreaseProcess(glyph, value, false, true);
			buffer.CheckFunction(glyph);
		}
		internal class ProjectSettings
		{
			private SelectionLoader loader;
			internal ProjectSettings(SelectionLoader loader)
			{
				this.loader = loader;
			}
			/// <summary>
			/// Saves the context's mode and lookup index, switches both to the nested lookup, runs
			/// it, then restores them, so the calling lookup continues with its own settings. Each
			/// ConnectStub call rebuilds the context's stacks.
			/// </summary>
			internal virtual bool NavigateProcess(ComponentCollection context, int index)
			{
				PartitionStack lookup = this.loader.EditAspect(index);
				int previousMode = context.mode;
				int previousIndex = context.lookupIndex;
				context.BatchBuildImage(index);
				context.ConnectStub(lookup.DeleteAddin.ExtractStub());
				bool result = lookup.DisconnectForm(context);
				context.BatchBuildImage(previousIndex);
				context.ConnectStub(previousMode);
				return result;
			}
		}
	}
	class SelectionSerializer : SelectionLoader
	{
		private DeviceResolver resolver;
		internal SelectionSerializer(DeviceResolver resolver)
		{
			sessionLength = 0;
			this.resolver = resolver;
			childId = false;
		}
		/// <summary>
		/// Casts the resolver's entry at index to FormSerializer and wraps it in a new
		/// ConditionFactory on each call.
		/// </summary>
		internal override PartitionStack EditAspect(int index)
		{
			return EditAspect((FormSerializer)(object)resolver.AllocateDeployment.UnregisterStub[index]);
		}
		internal PartitionStack EditAspect(FormSerializer serializer)
		{
			return new ConditionFactory(serializer);
		}
	}
}
