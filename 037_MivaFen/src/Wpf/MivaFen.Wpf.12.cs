/*
 * Applies glyph positioning and substitution steps to a shared glyph buffer, and reads font
 * subtables from a stream. ConnectionConverter, NetworkOptions and PaneSite look up the current
 * glyph in a coverage set and work on buffer entries and position records at
 * buffer.CopyDockingPane; ConnectionConverter and NetworkOptions move that cursor on by one when
 * they succeed. The readers record stream.Position as the table start and seek to start plus each
 * stored offset, so a header's offset fields must be read before the records they point to.
 * ControlCollection builds one item record per input code from a per-code property byte.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Links an exit anchor of an earlier glyph to the entry anchor of the current glyph. It
	/// adjusts advances and offsets in the position records and stores a relative chain between the
	/// two records.
	/// </summary>
	internal class ConnectionConverter : ProcessScope
	{
		internal ConnectionConverter(AssistantAttribute subtable)
			: base(FormSerializer.CloseTeltanex(81916))
		{
			this.subtable = subtable;
		}

		/// <summary>
		/// Fails without touching positions when the current glyph is not covered, has no entry
		/// anchor, or no earlier glyph with an exit anchor is found. On success it rewrites the two
		/// position records and advances the cursor by one.
		/// </summary>
		public override bool CloneSelection(ActivatorDictionary context)
		{
			SolutionResolver buffer = context.AttachAssistant;
			// Anchors are paired per coverage index: entry at slot 2*i and exit at slot 2*i+1. For
			// example, coverage index 3 reads entry slot 6 and exit slot 7, and a null slot means
			// no anchor.
			int entryIndex = this.subtable.UpdateMenuItem.UncheckBuilder(buffer.RegisterAddin().AddRegistry);
			if (entryIndex == -1 || 2 * entryIndex >= this.subtable.InsertFunction.Length || this.subtable.InsertFunction[2 * entryIndex] == null)
			{
				return false;
			}
			ToolbarScope entryAnchor = this.subtable.InsertFunction[2 * entryIndex];
			SymbolEditor skipper = context.ShowBuilder;
			// The skipper is reset to the current glyph and then searched with OrderMenu; its
			// DisablePackage becomes the index of the earlier glyph.
			skipper.PrintToolbar(buffer.CopyDockingPane);
			int[] unsafeFrom = new int[1];
			if (!skipper.OrderMenu(unsafeFrom))
			{
				// On a failed search, unsafeFrom[0] holds the start of the range handed to
				// UpdateConfig, and the range ends one past the current glyph.
				buffer.UpdateConfig(unsafeFrom[0], buffer.CopyDockingPane + 1);
				return false;
			}
			int exitIndex = this.subtable.UpdateMenuItem.UncheckBuilder(buffer.DetachRegistry[skipper.DisablePackage].AddRegistry);
			if (exitIndex == -1 || 2 * exitIndex + 1 >= this.subtable.InsertFunction.Length || this.subtable.InsertFunction[2 * exitIndex + 1] == null)
			{
				buffer.UpdateConfig(skipper.DisablePackage, buffer.CopyDockingPane + 1);
				return false;
			}
			ToolbarScope exitAnchor = this.subtable.InsertFunction[2 * exitIndex + 1];
			int previous = skipper.DisablePackage;
			int current = buffer.CopyDockingPane;
			// Covers every entry from the earlier glyph through the current one, since the end
			// bound current + 1 is exclusive.
			buffer.ExtractAction(previous, current + 1);
			double exitX;
			double exitY;
			// Both anchors are resolved to coordinates through context.AttachFunction, and the
			// results are rounded to whole units below.
			exitAnchor.HideDevice(context.AttachFunction, out exitX, out exitY);
			double entryX;
			double entryY;
			entryAnchor.HideDevice(context.AttachFunction, out entryX, out entryY);
			MemoryDictionary[] positions = buffer.CleanDirectory;
			FileStream direction = context.PrintMemory;
			int delta;
			// Along the flow direction, the earlier glyph's advance ends at its exit point and the
			// current glyph is pulled back to its entry point. Example for activeNode with zero
			// offsets, exitX = 500 and entryX = 20: the previous advance becomes 500, delta is 20,
			// and the current advance and ListMenu offset each drop by 20.
			switch (direction)
			{
			case FileStream.activeNode:
				positions[previous].AllocateAction = (int)Math.Round(exitX) + positions[previous].ListMenu;
				delta = (int)Math.Round(entryX) + positions[current].ListMenu;
				positions[current].AllocateAction -= delta;
				positions[current].ListMenu -= delta;
				break;
			// Mirror of the case above: the earlier glyph is pulled back by its exit point and the
			// current glyph's advance is set to its entry point.
			case FileStream.previousVersion:
				delta = (int)Math.Round(exitX) + positions[previous].ListMenu;
				positions[previous].AllocateAction -= delta;
				positions[previous].ListMenu -= delta;
				positions[current].AllocateAction = (int)Math.Round(entryX) + positions[current].ListMenu;
				break;
			// Same scheme on the Y axis, using UncheckBookmark as the advance and Change as the
			// offset.
			case FileStream.firstUserData:
				positions[previous].UncheckBookmark = (int)Math.Round(exitY) + positions[previous].Change;
				delta = (int)Math.Round(entryY) + positions[current].Change;
				positions[current].UncheckBookmark -= delta;
				positions[current].Change -= delta;
				break;
			// Unlike the other three cases, the current glyph's UncheckBookmark is set from entryY
			// alone, without adding its Change.
			case FileStream.syncObjectHeader:
				delta = (int)Math.Round(exitY) + positions[previous].Change;
				positions[previous].UncheckBookmark -= delta;
				positions[previous].Change -= delta;
				positions[current].UncheckBookmark = (int)Math.Round(entryY);
				break;
			}
			int child = previous;
			int parent = current;
			int xOffset = (int)Math.Round(entryX - exitX);
			int yOffset = (int)Math.Round(entryY - exitY);
			// The low bit of SaveLine picks which glyph of the pair hangs off the other. When the
			// bit is clear, the current glyph becomes the child, and the offsets are negated so
			// they stay relative to the parent.
			if ((context.SaveLine & 1) == 0)
			{
				int temp = child;
				child = parent;
				parent = temp;
				xOffset = -xOffset;
				yOffset = -yOffset;
			}
			// Any chain the child already had is reversed first, so that the new link below does
			// not leave the old one pointing away from the new parent.
			this.ListMenu(positions, child, context.PrintMemory, parent);
			// Type 2 marks this kind of link, and ListMenu below only reverses records that carry
			// this bit. The chain is stored as a relative index, for example parent 4 and child 3
			// give +1.
			positions[child].LoadMemory = 2;
			positions[child].PrintToolbar = (short)(parent - child);
			// Sets bit 8 on the buffer so later code can tell that chained position records exist.
			buffer.optionsLength |= 8;
			// The switch above pairs ListMenu with x and Change with y; only the offset across the
			// flow axis chosen by this test is written.
			if (BookmarkQueue.ListMenu(context.PrintMemory))
			{
				positions[child].Change = yOffset;
			}
			else
			{
				positions[child].ListMenu = xOffset;
			}
			// If the parent already points straight back at the child, the two would form a loop
			// of two. The parent's link and offset are cleared to break it.
			if (positions[parent].PrintToolbar == -positions[child].PrintToolbar)
			{
				positions[parent].PrintToolbar = 0;
				if (BookmarkQueue.ListMenu(context.PrintMemory))
				{
					positions[parent].Change = 0;
				}
				else
				{
					positions[parent].ListMenu = 0;
				}
			}
			buffer.CopyDockingPane++;
			return true;
		}

		/// <summary>
		/// Reverses the chain that starts at index so that each record points back to the one
		/// before it. It stops when it reaches newParent or a record without the type-2 bit.
		/// Example: if index 2 has chain +3, record 5 is handled first and then gets chain -3, the
		/// negated offset and the same type.
		/// </summary>
		private void ListMenu(MemoryDictionary[] positions, int index, FileStream direction, int newParent)
		{
			int chain = positions[index].PrintToolbar;
			int type = positions[index].LoadMemory;
			if (chain == 0 || (type & 2) == 0)
			{
				return;
			}
			// Cleared before recursing, so index keeps no outgoing link unless a caller sets one
			// again. Recursion depth equals the chain length.
			positions[index].PrintToolbar = 0;
			int next = index + chain;
			if (next == newParent)
			{
				return;
			}
			this.ListMenu(positions, next, direction, newParent);
			if (BookmarkQueue.ListMenu(direction))
			{
				positions[next].Change = -positions[index].Change;
			}
			else
			{
				positions[next].ListMenu = -positions[index].ListMenu;
			}
			positions[next].PrintToolbar = (short)(-chain);
			positions[next].LoadMemory = (byte)type;
		}

		private AssistantAttribute subtable;
	}

	/// <summary>
	/// Applies one stored value to the current glyph's position record. Format 1 uses one value for
	/// every covered glyph, and format 2 uses one value per coverage index.
	/// </summary>
	internal class NetworkOptions : ProcessScope
	{
		internal NetworkOptions(ActivatorCollection subtable)
			: base(FormSerializer.CloseTeltanex(82062))
		{
			this.subtable = subtable;
		}

		public override bool CloneSelection(ActivatorDictionary context)
		{
			SolutionResolver buffer = context.AttachAssistant;
			int coverageIndex = this.subtable.UpdateMenuItem.UncheckBuilder(buffer.RegisterAddin().AddRegistry);
			if (coverageIndex == -1)
			{
				return false;
			}
			if (this.subtable.RemoveAssistant == 1)
			{
				return this.LoadMemory(context);
			}
			// Any format other than 1 or 2 returns false and leaves the buffer unchanged.
			return this.subtable.RemoveAssistant == 2 && this.AddRegistry(context, coverageIndex);
		}

		private bool LoadMemory(ActivatorDictionary context)
		{
			SolutionResolver buffer = context.AttachAssistant;
			// The subtable must be a QueueSettings for format 1 and an ImageEventArgs for format
			// 2, otherwise these casts throw InvalidCastException.
			StreamSerializer value = ((QueueSettings)this.subtable).BuildToolbar;
			ConfigScope.AttachAssembly(context, value, buffer.CleanDirectory[buffer.CopyDockingPane]);
			buffer.CopyDockingPane++;
			return true;
		}

		private bool AddRegistry(ActivatorDictionary context, int coverageIndex)
		{
			SolutionResolver buffer = context.AttachAssistant;
			ImageEventArgs format = (ImageEventArgs)this.subtable;
			// Coverage indexes past the value array fail instead of throwing.
			if (coverageIndex >= format.DetachAspect.Length)
			{
				return false;
			}
			StreamSerializer value = format.DetachAspect[coverageIndex];
			ConfigScope.AttachAssembly(context, value, buffer.CleanDirectory[buffer.CopyDockingPane]);
			buffer.CopyDockingPane++;
			return true;
		}

		private ActivatorCollection subtable;
	}

	/// <summary>
	/// Matches ligature rules keyed by the coverage index of the first glyph. Candidates are tried
	/// in list order, so an earlier entry wins over a later one that also matches.
	/// </summary>
	internal class PaneSite : ServerHelper
	{
		internal PaneSite(PathSerializer subtable)
		{
			this.subtable = subtable;
		}

		/// <summary>
		/// Checks whether a glyph sequence exactly forms one of the listed ligatures; it is a test
		/// only and does not change the context.
		/// </summary>
		public override bool NavigateMemory(ActionInvoker context)
		{
			int coverageIndex = this.subtable.UpdateMenuItem.UncheckBuilder(context.UnregisterBuilder[context.DisablePackage]);
			if (coverageIndex == -1 || coverageIndex >= this.subtable.ExitMenuItem.Length)
			{
				return false;
			}
			MemoryToken[] ligatures = this.subtable.ExitMenuItem[coverageIndex];
			if (ligatures == null)
			{
				return false;
			}
			for (int i = 0; i < ligatures.Length; i++)
			{
				if (this.AddProcess(context, ligatures[i]))
				{
					return true;
				}
			}
			return false;
		}

		private bool AddProcess(ActionInvoker context, MemoryToken ligature)
		{
			// The sequence must be exactly one glyph longer than the component list. For example,
			// a three-component list needs AllocateAction of 4.
			if (context.AllocateAction != ligature.TestIcon.Length + 1)
			{
				return false;
			}
			// Index 0 is the glyph found through coverage, so the comparison starts at 1 against
			// component i - 1.
			for (int i = 1; i < context.AllocateAction; i++)
			{
				if (context.UnregisterBuilder[i] != ligature.TestIcon[i - 1])
				{
					return false;
				}
			}
			return true;
		}

		public override bool CloneSelection(ActivatorDictionary context)
		{
			OptionsSet glyph = context.AttachAssistant.RegisterAddin();
			int coverageIndex = this.subtable.UpdateMenuItem.UncheckBuilder(glyph.AddRegistry);
			if (coverageIndex == -1 || coverageIndex >= this.subtable.ExitMenuItem.Length)
			{
				return false;
			}
			MemoryToken[] ligatures = this.subtable.ExitMenuItem[coverageIndex];
			if (ligatures == null)
			{
				return false;
			}
			for (int i = 0; i < ligatures.Length; i++)
			{
				if (this.DetachRegistry(context, ligatures[i]))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// An empty component list means the covered glyph alone is replaced. Otherwise the
		/// following glyphs must match the components through MethodTable.FormatTextFile before
		/// anything is replaced.
		/// </summary>
		private bool DetachRegistry(ActivatorDictionary context, MemoryToken ligature)
		{
			if (ligature.TestIcon.Length == 0)
			{
				context.SearchPlugin(ligature.GenerateDisk);
				return true;
			}
			int[] totalComponentCount = new int[1];
			int endPosition = 0;
			// Holds the buffer index of each matched glyph, first glyph included.
			int[] matchPositions = new int[64];
			if (!MethodTable.FormatTextFile(context, ligature.TestIcon.Length, ligature.TestIcon, 0, new MethodTable.AspectToken(), null, ref endPosition, matchPositions, totalComponentCount))
			{
				// On a failed match, FreeTreeNode covers the range from the cursor to where
				// matching stopped.
				context.AttachAssistant.FreeTreeNode(context.AttachAssistant.CopyDockingPane, endPosition);
				return false;
			}
			this.DisposeTreeNode(context, ligature.TestIcon.Length, matchPositions, endPosition, ligature.GenerateDisk, totalComponentCount[0]);
			return true;
		}

		/// <summary>
		/// Replaces the matched glyphs with one ligature glyph. Glyphs skipped between components
		/// are kept and, for a true ligature, are given the new ligature id with renumbered
		/// component indexes.
		/// </summary>
		private bool DisposeTreeNode(ActivatorDictionary context, int count, int[] matchPositions, int endPosition, int ligatureGlyph, int totalComponentCount)
		{
			SolutionResolver buffer = context.AttachAssistant;
			buffer.DisconnectPackage(buffer.CopyDockingPane, endPosition);
			// The result counts as a base or mark ligature only when every later component passes
			// FreeOutline; then no ligature id is assigned and the class passed below is 0.
			bool isBaseLigature = buffer.DetachRegistry[matchPositions[0]].UnregisterFunction();
			bool isMarkLigature = buffer.DetachRegistry[matchPositions[0]].FreeOutline();
			for (int i = 0; i < count; i++)
			{
				if (!buffer.DetachRegistry[matchPositions[i + 1]].FreeOutline())
				{
					isBaseLigature = false;
					isMarkLigature = false;
					break;
				}
			}
			bool isLigature = !isBaseLigature && !isMarkLigature;
			OptionsSet glyph = buffer.RegisterAddin();
			int glyphClass;
			int ligatureId;
			if (isLigature)
			{
				glyphClass = 4;
				// Only 3 bits of the id are kept and zero means no ligature, so zero is skipped and
				// ids repeat after 7 ligatures. Code that compares them must allow for reuse.
				ligatureId = buffer.SortWindow() & 7;
				if (ligatureId == 0)
				{
					ligatureId = buffer.SortWindow() & 7;
				}
			}
			else
			{
				glyphClass = 0;
				ligatureId = 0;
			}
			// The first glyph's ligature id and component count are read here, before the glyph is
			// replaced below.
			int lastLigatureId = glyph.UnregisterXmlFile();
			int lastComponentCount = glyph.QuoteCondition();
			int componentsSoFar = lastComponentCount;
			if (isLigature)
			{
				glyph.ViewTextFile(ligatureId, totalComponentCount);
				if (glyph.ShowAspect() == 12)
				{
					glyph.CloneLine(7);
				}
			}
			// Replaces the glyph at the cursor with the ligature glyph and its class.
			context.JoinRegistry(ligatureGlyph, glyphClass);
			for (int j = 0; j < count; j++)
			{
				glyph = buffer.RegisterAddin();
				// Glyphs between matched components are passed through ViewTextFile and kept, and
				// each component itself is skipped by the cursor increment below.
				while (buffer.CopyDockingPane < matchPositions[j + 1])
				{
					if (isLigature)
					{
						int thisComponent = glyph.DisconnectTreeNode();
						if (thisComponent == 0)
						{
							thisComponent = lastComponentCount;
						}
						// Places a skipped glyph on the matching component of the new ligature.
						// Example: with componentsSoFar 3 and lastComponentCount 1, a glyph whose
						// DisconnectTreeNode is 0 uses 1, so newComponent = 3 - 1 + min(1, 1) = 3.
						int newComponent = componentsSoFar - lastComponentCount + Math.Min(thisComponent, lastComponentCount);
						glyph.RegisterAssembly(ligatureId, newComponent);
					}
					buffer.ViewTextFile();
					glyph = buffer.RegisterAddin();
				}
				lastLigatureId = glyph.UnregisterXmlFile();
				lastComponentCount = glyph.QuoteCondition();
				// The running total grows by the component count of each matched glyph, so
				// component numbers stay correct when a component was itself a ligature.
				componentsSoFar += lastComponentCount;
				buffer.CopyDockingPane++;
			}
			// Glyphs directly after the match that still carry the last component's ligature id
			// and a nonzero component are moved onto the new ligature. The scan stops at the first
			// glyph that fails either test.
			if (!isMarkLigature && lastLigatureId != 0)
			{
				int k = buffer.CopyDockingPane;
				while (k < buffer.DisposeTreeNode)
				{
					if (lastLigatureId != buffer.DetachRegistry[k].UnregisterXmlFile())
					{
						break;
					}
					int markComponent = buffer.DetachRegistry[k].DisconnectTreeNode();
					if (markComponent == 0)
					{
						break;
					}
					int newMarkComponent = componentsSoFar - lastComponentCount + Math.Min(markComponent, lastComponentCount);
					buffer.DetachRegistry[k].RegisterAssembly(ligatureId, newMarkComponent);
					k++;
				}
			}
			return true;
		}

		private PathSerializer subtable;
	}

	/// <summary>
	/// Property bag for the state of one run over an input code array. All properties read and
	/// write their backing fields directly.
	/// </summary>
	internal class ControlCollection
	{
		internal NodeOptions AddRegistry
		{
			get
			{
				return this.mode;
			}
			set
			{
				this.mode = value;
			}
		}

		internal int AddPackage
		{
			get
			{
				return this.index;
			}
			set
			{
				this.index = value;
			}
		}

		internal long BatchBuildProject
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

		internal ConnectionDesigner OrderMenu
		{
			get
			{
				return this.owner;
			}
			set
			{
				this.owner = value;
			}
		}

		internal int DisposeTextFile
		{
			get
			{
				return this.start;
			}
			set
			{
				this.start = value;
			}
		}

		internal int FormatTextFile
		{
			get
			{
				return this.length;
			}
			set
			{
				this.length = value;
			}
		}

		internal MenuItemSettings[] AttachAssistant
		{
			get
			{
				return this.items;
			}
			set
			{
				this.items = value;
			}
		}

		internal ConfigAttribute AttachFunction
		{
			get
			{
				return this.firstAttribute;
			}
			set
			{
				this.firstAttribute = value;
			}
		}

		internal ConfigAttribute PrintMemory
		{
			get
			{
				return this.secondAttribute;
			}
			set
			{
				this.secondAttribute = value;
			}
		}

		internal NetworkTable ShowBuilder
		{
			get
			{
				return this.firstTable;
			}
			set
			{
				this.firstTable = value;
			}
		}

		internal NetworkTable ShowDisk
		{
			get
			{
				return this.secondTable;
			}
			set
			{
				this.secondTable = value;
			}
		}

		internal int AddProcess
		{
			get
			{
				return this.selection;
			}
			set
			{
				this.selection = value;
			}
		}

		internal string DetachRegistry
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}

		internal int DisposeTreeNode
		{
			get
			{
				return this.count;
			}
			set
			{
				this.count = value;
			}
		}

		/// <summary>
		/// Builds a state for codes with the mode set to activeNode, offset and index at 0, length
		/// set to codes.Length and selection set to -1. A null codes array throws on codes.Length,
		/// and an empty one gives an empty item array.
		/// </summary>
		internal static ControlCollection SaveLine(int[] codes, ConnectionDesigner owner)
		{
			ControlCollection collection = new ControlCollection();
			MenuItemSettings[] items = ControlCollection.SearchProcess(codes);
			collection.mode = NodeOptions.activeNode;
			collection.offset = 0L;
			collection.index = 0;
			collection.owner = owner;
			collection.start = 0;
			collection.length = codes.Length;
			collection.items = items;
			collection.firstAttribute = null;
			collection.secondAttribute = null;
			collection.firstTable = null;
			collection.secondTable = null;
			collection.selection = -1;
			collection.text = null;
			return collection;
		}

		/// <summary>
		/// Builds one item per code, in the same order as the input. Each item's kind comes from
		/// the low 5 bits of the code's property byte, and bits 5 to 7 can give it a paired code.
		/// </summary>
		private static MenuItemSettings[] SearchProcess(int[] codes)
		{
			MenuItemSettings[] items = new MenuItemSettings[codes.Length];
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = new MenuItemSettings();
				items[i].Change = codes[i];
				byte properties = XmlFileProvider.BatchBuildProject(codes[i]);
				items[i].PrintToolbar = (MethodCollection)(properties & 31);
				// Bits 5 and 6 are the distance to the paired code and bit 7 is its sign. Example:
				// property byte 195 gives kind 195 & 31 = 3, distance (195 >> 5) & 3 = 2 and sign
				// bit 1, so code 41 gets pair 39 and kind activeNode.
				int pairOffset = (int)((properties >> 5) & 3);
				if (pairOffset != 0)
				{
					int sign = (int)((properties >> 7) & 1);
					int factor = 1;
					AspectScope kind = AspectScope.dataPosition;
					if (sign == 1)
					{
						factor = -1;
						kind = AspectScope.activeNode;
					}
					pairOffset = factor * pairOffset;
					items[i].BatchBuildProject = codes[i] + pairOffset;
					items[i].OrderMenu = kind;
				}
				// LoadMemory starts out equal to the raw kind so later steps can change it while
				// PrintToolbar keeps the original.
				items[i].LoadMemory = items[i].PrintToolbar;
				items[i].AddRegistry = false;
				items[i].AddPackage = false;
				if (items[i].PrintToolbar == MethodCollection.pathSet || items[i].PrintToolbar == MethodCollection.parentLock)
				{
					items[i].AddRegistry = true;
				}
				else if (items[i].PrintToolbar == MethodCollection.nextVersion || items[i].PrintToolbar == MethodCollection.windowSet || items[i].PrintToolbar == MethodCollection.optionsEnabled)
				{
					items[i].AddPackage = true;
				}
				items[i].DisposeTextFile = 0;
				items[i].FormatTextFile = 0;
				// Both fields start as the item's own index, so items can still be tied to their
				// input position after they are reordered.
				items[i].AttachAssistant = i;
				items[i].AttachFunction = i;
			}
			return items;
		}

		private NodeOptions mode;

		private int index;

		private long offset;

		private ConnectionDesigner owner;

		private int start;

		private int length;

		private MenuItemSettings[] items;

		private ConfigAttribute firstAttribute;

		private ConfigAttribute secondAttribute;

		private NetworkTable firstTable;

		private NetworkTable secondTable;

		private int selection;

		private string text;

		private int count;
	}

	/// <summary>
	/// Reads a table of base records keyed by their SaveAddin value, followed by a flat array of
	/// layer records.
	/// </summary>
	internal class GroupScope : OtfTable
	{
		internal GroupScope()
		{
			this.tag = 1129270354;
			this.baseRecords = new Dictionary<ushort, ReferenceList>();
		}

		internal Dictionary<ushort, ReferenceList> DeployComponent
		{
			get
			{
				return this.baseRecords;
			}
		}

		internal EmulatorLayout[] GeneratePane
		{
			get
			{
				return this.layers;
			}
		}

		/// <summary>
		/// Base and layer records live at 32-bit offsets from the table start. Each header read
		/// passes isValid by ref.
		/// </summary>
		internal static GroupScope UncheckControl(Stream stream, uint length)
		{
			long start = stream.Position;
			GroupScope table = new GroupScope();
			if (length > 0U)
			{
				// The bounds check only runs for a nonzero length; with length 0 the stream size
				// is not compared.
				table.IsValid = start + length <= stream.Length;
			}
			table.version = OtfTable.AttachClient(stream, ref table.isValid);
			ushort baseCount = OtfTable.AttachClient(stream, ref table.isValid);
			uint baseOffset = OtfTable.SplitEmulator(stream, ref table.isValid);
			uint layerOffset = OtfTable.SplitEmulator(stream, ref table.isValid);
			ushort layerCount = OtfTable.AttachClient(stream, ref table.isValid);
			stream.Seek(start + baseOffset, SeekOrigin.Begin);
			for (int i = 0; i < (int)baseCount; i++)
			{
				ReferenceList record = ReferenceList.UncheckControl(stream, 0U);
				// A later record with the same key replaces an earlier one, so the dictionary can
				// hold fewer than baseCount entries.
				table.baseRecords[record.SaveAddin] = record;
			}
			table.layers = new EmulatorLayout[(int)layerCount];
			stream.Seek(start + layerOffset, SeekOrigin.Begin);
			for (int j = 0; j < (int)layerCount; j++)
			{
				table.layers[j] = EmulatorLayout.UncheckControl(stream, 0U);
			}
			return table;
		}

		private ushort version;

		private Dictionary<ushort, ReferenceList> baseRecords;

		private EmulatorLayout[] layers;
	}

	/// <summary>
	/// Base for table formats chosen by a shared header.
	/// </summary>
	internal class CommandLoader : OtfTable
	{
		internal CommandLoader()
		{
		}

		internal Activator SaveFunction
		{
			get
			{
				return this.valuesCount;
			}
		}

		/// <summary>
		/// Reads the header, then lets the format-specific reader go on from the stream position
		/// after it. An unknown format number returns null and the header is dropped.
		/// </summary>
		internal static CommandLoader UncheckControl(Stream stream, uint length)
		{
			CommandLoader table = null;
			Activator header = Activator.UncheckControl(stream, 0U);
			switch (header.FreeNode)
			{
			case 1:
				table = ToolbarAttribute.UncheckControl(stream, length);
				break;
			case 2:
				table = LineOptions.UncheckControl(stream);
				break;
			case 3:
				table = ControlEditor.UncheckControl(stream, length);
				break;
			case 4:
				table = PackageHelper.UncheckControl(stream);
				break;
			case 5:
				table = EmulatorList.UncheckControl(stream);
				break;
			}
			if (table != null)
			{
				table.valuesCount = header;
			}
			return table;
		}

		/// <summary>
		/// Default for formats that have no value for the pair: 0.
		/// </summary>
		internal virtual uint SortXmlFile(ushort first, ushort second)
		{
			return 0U;
		}

		protected Activator valuesCount;
	}

	/// <summary>
	/// Holds mark coverage, base coverage, mark records and a grid of anchors with one row per base
	/// and one column per mark class.
	/// </summary>
	internal class ProcessSet : ConfigInvoker
	{
		public ProcessSet()
		{
		}

		internal ushort RemoveAssistant
		{
			get
			{
				return this.nextVersion;
			}
			set
			{
				this.nextVersion = value;
			}
		}

		internal ControlSet DeploySolution
		{
			get
			{
				return this.markCoverage;
			}
		}

		internal ControlSet ShowIcon
		{
			get
			{
				return this.baseCoverage;
			}
		}

		internal BuilderHelper[] SelectToolbar
		{
			get
			{
				return this.markRecords;
			}
		}

		internal ToolbarScope[][] CloseSolution
		{
			get
			{
				return this.baseAnchors;
			}
		}

		/// <summary>
		/// Offsets are 16-bit and relative to the table start. A zero offset skips that part, and
		/// its property stays null.
		/// </summary>
		internal static ProcessSet UncheckControl(Stream stream)
		{
			long start = stream.Position;
			ProcessSet table = new ProcessSet();
			table.nextVersion = OtfTable.AttachClient(stream, ref table.isValid);
			ushort markCoverageOffset = OtfTable.AttachClient(stream, ref table.isValid);
			ushort baseCoverageOffset = OtfTable.AttachClient(stream, ref table.isValid);
			ushort classCount = OtfTable.AttachClient(stream, ref table.isValid);
			ushort markArrayOffset = OtfTable.AttachClient(stream, ref table.isValid);
			ushort baseArrayOffset = OtfTable.AttachClient(stream, ref table.isValid);
			if (markCoverageOffset > 0)
			{
				stream.Seek(start + markCoverageOffset, SeekOrigin.Begin);
				table.markCoverage = ControlSet.UncheckControl(stream);
			}
			if (baseCoverageOffset > 0)
			{
				stream.Seek(start + baseCoverageOffset, SeekOrigin.Begin);
				table.baseCoverage = ControlSet.UncheckControl(stream);
			}
			if (markArrayOffset > 0)
			{
				stream.Seek(start + markArrayOffset, SeekOrigin.Begin);
				table.markRecords = DatabaseDictionary.UncheckControl(stream);
			}
			if (baseArrayOffset > 0)
			{
				stream.Seek(start + baseArrayOffset, SeekOrigin.Begin);
				ushort baseCount = OtfTable.AttachClient(stream, ref table.isValid);
				// The anchor offsets are stored row-major. For example, with classCount 3, base 2
				// and class 1 use entry 2 * 3 + 1 = 7; each offset is relative to the base array,
				// and 0 leaves that anchor null.
				ushort[] anchorOffsets = new ushort[(int)baseCount * (int)classCount];
				OtfTable.EditContext(stream, anchorOffsets, ref table.isValid);
				table.baseAnchors = new ToolbarScope[(int)baseCount][];
				for (int i = 0; i < (int)baseCount; i++)
				{
					table.baseAnchors[i] = new ToolbarScope[(int)classCount];
					for (int j = 0; j < (int)classCount; j++)
					{
						if (anchorOffsets[i * (int)classCount + j] != 0)
						{
							stream.Seek(start + baseArrayOffset + anchorOffsets[i * (int)classCount + j], SeekOrigin.Begin);
							table.baseAnchors[i][j] = ToolbarScope.UncheckControl(stream);
						}
					}
				}
			}
			return table;
		}

		/// <summary>
		/// Returns null instead of throwing when the base or class index is past the end or the row
		/// is null.
		/// </summary>
		internal ToolbarScope ReduceIcon(int baseIndex, int markClass)
		{
			ToolbarScope anchor = null;
			if (baseIndex < this.baseAnchors.Length && this.baseAnchors[baseIndex] != null && markClass < this.baseAnchors[baseIndex].Length)
			{
				anchor = this.baseAnchors[baseIndex][markClass];
			}
			return anchor;
		}

		/// <summary>
		/// Coverage is tested against the mark set only, not the base set.
		/// </summary>
		internal override bool QuoteDockingPane(int glyph)
		{
			return this.markCoverage.QuoteDockingPane(glyph);
		}

		public override string ToString()
		{
			return FormSerializer.CloseTeltanex(130901);
		}

		protected ushort nextVersion;

		private ControlSet markCoverage;

		private ControlSet baseCoverage;

		private BuilderHelper[] markRecords;

		private ToolbarScope[][] baseAnchors;
	}

	/// <summary>
	/// Anchor record with an optional point number and optional X and Y device records.
	/// </summary>
	internal class AddinSite : OtfTable
	{
		public AddinSite()
		{
		}

		internal ushort DisposeEmulator
		{
			get
			{
				return this.anchorPoint;
			}
		}

		internal StreamSerializer PrintPath
		{
			get
			{
				return this.xDevice;
			}
		}

		internal StreamSerializer ToggleVector
		{
			get
			{
				return this.yDevice;
			}
		}

		/// <summary>
		/// The point is read only when hasAnchorPoint is set, and each device record is resolved
		/// only for a nonzero offset, so absent parts stay 0 or null.
		/// </summary>
		internal static AddinSite UncheckControl(Stream stream, bool hasAnchorPoint, short xDeviceOffset, short yDeviceOffset)
		{
			AddinSite table = new AddinSite();
			if (hasAnchorPoint)
			{
				table.anchorPoint = OtfTable.AttachClient(stream, ref table.isValid);
			}
			if (xDeviceOffset != 0)
			{
				table.xDevice = StreamSerializer.ResolveEmulator(stream, (int)xDeviceOffset);
			}
			if (yDeviceOffset != 0)
			{
				table.yDevice = StreamSerializer.ResolveEmulator(stream, (int)yDeviceOffset);
			}
			return table;
		}

		private ushort anchorPoint;

		private StreamSerializer xDevice;

		private StreamSerializer yDevice;
	}

	/// <summary>
	/// Rule with backtrack, input and lookahead glyph sequences and lookup records, read in that
	/// order.
	/// </summary>
	internal class DiskScope : OtfTable
	{
		public DiskScope()
		{
		}

		internal int[] SelectConfig
		{
			get
			{
				return this.backtrack;
			}
		}

		internal int[] PrintStream
		{
			get
			{
				return this.input;
			}
		}

		internal int[] ResolveDockingPane
		{
			get
			{
				return this.lookahead;
			}
		}

		internal int[] SplitPane
		{
			get
			{
				return this.lookupRecords;
			}
		}

		internal static DiskScope UncheckControl(Stream stream)
		{
			DiskScope rule = new DiskScope();
			ushort backtrackCount = OtfTable.AttachClient(stream, ref rule.isValid);
			rule.backtrack = new int[(int)backtrackCount];
			OtfTable.EditContext(stream, rule.backtrack, ref rule.isValid);
			rule.inputCount = OtfTable.AttachClient(stream, ref rule.isValid);
			// The stored input count includes the first glyph, which is not stored, so the array
			// holds count - 1 entries. Math.Max keeps a count of 0 from making a negative length.
			rule.input = new int[Math.Max(0, (int)rule.inputCount - 1)];
			OtfTable.EditContext(stream, rule.input, ref rule.isValid);
			ushort lookaheadCount = OtfTable.AttachClient(stream, ref rule.isValid);
			rule.lookahead = new int[(int)lookaheadCount];
			OtfTable.EditContext(stream, rule.lookahead, ref rule.isValid);
			ushort lookupCount = OtfTable.AttachClient(stream, ref rule.isValid);
			// Each lookup record is two ints, a sequence index and a lookup index, stored flat, so
			// the array is twice the record count.
			rule.lookupRecords = new int[(int)(lookupCount * 2)];
			OtfTable.EditContext(stream, rule.lookupRecords, ref rule.isValid);
			return rule;
		}

		private int[] backtrack;

		private ushort inputCount;

		private int[] input;

		private int[] lookahead;

		private int[] lookupRecords;
	}

	/// <summary>
	/// Rule sets indexed by the coverage index of the first glyph, each holding rules that
	/// substitute glyphs through other lookups.
	/// </summary>
	internal class ViewList : EditorStack
	{
		internal ViewList()
		{
		}

		internal ControlSet UpdateMenuItem
		{
			get
			{
				return this.coverage;
			}
		}

		internal SolutionTable[][] CheckTextFile
		{
			get
			{
				return this.ruleSets;
			}
		}

		internal static ViewList OrderDirectory(Stream stream)
		{
			long start = stream.Position;
			ViewList table = new ViewList();
			table.nextVersion = OtfTable.AttachClient(stream, ref table.isValid);
			ushort coverageOffset = OtfTable.AttachClient(stream, ref table.isValid);
			ushort ruleSetCount = OtfTable.AttachClient(stream, ref table.isValid);
			ushort[] ruleSetOffsets = new ushort[(int)ruleSetCount];
			OtfTable.EditContext(stream, ruleSetOffsets, ref table.isValid);
			if (coverageOffset > 0)
			{
				stream.Seek(start + coverageOffset, SeekOrigin.Begin);
				table.coverage = ControlSet.UncheckControl(stream);
			}
			// A zero rule-set offset leaves that slot null, and rule offsets are relative to their
			// rule set rather than to the table.
			table.ruleSets = new SolutionTable[(int)ruleSetCount][];
			for (int i = 0; i < (int)ruleSetCount; i++)
			{
				if (ruleSetOffsets[i] != 0)
				{
					stream.Seek(start + ruleSetOffsets[i], SeekOrigin.Begin);
					ushort ruleCount = OtfTable.AttachClient(stream, ref table.isValid);
					ushort[] ruleOffsets = new ushort[(int)ruleCount];
					OtfTable.EditContext(stream, ruleOffsets, ref table.isValid);
					table.ruleSets[i] = new SolutionTable[(int)ruleCount];
					for (int j = 0; j < (int)ruleCount; j++)
					{
						stream.Seek(start + ruleSetOffsets[i] + ruleOffsets[j], SeekOrigin.Begin);
						table.ruleSets[i][j] = SolutionTable.UncheckControl(stream);
					}
				}
			}
			return table;
		}

		internal override bool QuoteDockingPane(int glyph)
		{
			return this.coverage.QuoteDockingPane(glyph);
		}

		/// <summary>
		/// Walks the glyphs from left to right and, at each covered glyph, takes the first rule
		/// whose input equals the glyphs that follow. No glyph is skipped while matching.
		/// </summary>
		internal override ushort[] BatchBuildCommand(params ushort[] glyphs)
		{
			List<ushort> result = new List<ushort>(glyphs.Length);
			for (int i = 0; i < glyphs.Length; i++)
			{
				bool matched = false;
				int coverageIndex = this.coverage.UncheckBuilder(glyphs[i]);
				if (coverageIndex != -1 && coverageIndex < this.ruleSets.Length && this.ruleSets[coverageIndex] != null)
				{
					foreach (SolutionTable rule in this.ruleSets[coverageIndex])
					{
						int matchCount = 0;
						int position = i + 1;
						while (position < glyphs.Length && matchCount < rule.PrintStream.Length && glyphs[position] == rule.PrintStream[matchCount])
						{
							position++;
							matchCount++;
						}
						if (matchCount == rule.PrintStream.Length)
						{
							// Output gets one glyph per lookup record rather than per input glyph,
							// so matched glyphs not named by a record are not copied. Example:
							// glyphs [10, 20, 30] where 10 is covered, rule input [20] and records
							// [0, a, 1, b] give a's result for 10, b's result for 20, then 30
							// unchanged.
							int[] records = rule.SplitPane;
							int recordIndex = 0;
							while (recordIndex < records.Length)
							{
								int sequenceIndex = records[recordIndex];
								int lookupIndex = records[recordIndex + 1];
								int glyph = ((sequenceIndex == 0) ? glyphs[i] : rule.PrintStream[sequenceIndex - 1]);
								// The lookup at lookupIndex in the shared directory must be a
								// DeploymentProvider, and its result is cut to 16 bits.
								glyph = (ushort)((object)DisconnectActivity.RebuildNetwork.RegisterDirectory[lookupIndex] as DeploymentProvider).ChangeBuilder(glyph);
								result.Add((ushort)glyph);
								recordIndex += 2;
							}
							matched = true;
							// Skips the matched input glyphs; the loop's own increment then moves
							// past the first glyph.
							i += rule.PrintStream.Length;
							break;
						}
					}
				}
				if (!matched)
				{
					result.Add(glyphs[i]);
				}
			}
			return result.ToArray();
		}

		public override string ToString()
		{
			return FormSerializer.CloseTeltanex(131576);
		}

		private ControlSet coverage;

		private SolutionTable[][] ruleSets;
	}

	/// <summary>
	/// Rule with an input sequence that leaves out the first glyph, and flat pairs of sequence and
	/// lookup indexes.
	/// </summary>
	internal class SolutionTable : OtfTable
	{
		public SolutionTable()
		{
		}

		internal int[] PrintStream
		{
			get
			{
				return this.input;
			}
		}

		internal int[] SplitPane
		{
			get
			{
				return this.lookupRecords;
			}
		}

		internal static SolutionTable UncheckControl(Stream stream)
		{
			SolutionTable rule = new SolutionTable();
			// Both counts come before the arrays, so the glyph count has to be read before the
			// input array can be sized.
			rule.glyphCount = OtfTable.AttachClient(stream, ref rule.isValid);
			ushort lookupCount = OtfTable.AttachClient(stream, ref rule.isValid);
			rule.input = new int[Math.Max(0, (int)rule.glyphCount - 1)];
			OtfTable.EditContext(stream, rule.input, ref rule.isValid);
			rule.lookupRecords = new int[(int)(lookupCount * 2)];
			OtfTable.EditContext(stream, rule.lookupRecords, ref rule.isValid);
			return rule;
		}

		private ushort glyphCount;

		private int[] input;

		private int[] lookupRecords;
	}

	/// <summary>
	/// Holds only the ushort constants 1 through 8 and no instance state.
	/// </summary>
	internal class ViewOptions
	{
		public ViewOptions()
		{
		}

		internal const ushort dataPosition = 1;

		internal const ushort activeNode = 2;

		internal const ushort previousVersion = 3;

		internal const ushort firstUserData = 4;

		internal const ushort syncObjectHeader = 5;

		internal const ushort parentLock = 6;

		internal const ushort queryCache = 7;

		internal const ushort currentReason = 8;
	}
}
