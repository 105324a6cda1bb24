/*
 * Holds the data for shaping and laying out text. It covers text runs tied to a font and
 * direction, per-glyph records whose packed bit fields carry Unicode and ligature properties,
 * glyph placement records, and glyph runs built from parallel arrays. MemoryConverter walks lines
 * of code points, classifies each one by block range into a script value, and cuts the line into
 * AspectInfo runs wherever the script changes; neutral code points join the current run. Each
 * run's StoreAttribute turns that script into a tag through a fixed switch. ViewContext copies
 * glyph indices, code points, kinds and placements out of AspectTable and MemorySettings arrays,
 * and can split itself so that every glyph with a nonzero kind stands alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Base for a text run that keeps its string, font, direction and a SymbolContext. Its virtual
	/// members do nothing here, or return zero, false or null; subclasses created by HideDialog may
	/// override them.
	/// </summary>
	class TextFileToken
	{
		protected SymbolContext reasonHeader;
		protected MivaFen.Graphics.Text.PdfTextDirection messageToken;
		protected string firstVersion;
		protected MivaFen.Graphics.PdfFont outputInstance;

		protected TextFileToken(string text, MivaFen.Graphics.PdfFont font)
		{
			firstVersion = text;
			outputInstance = font;
			// This base constructor leaves every run left to right; another direction arrives only
			// through OpenToolbar or a subclass.
			messageToken = MivaFen.Graphics.Text.PdfTextDirection.LeftToRight;
		}

		internal SymbolContext DeletePath
		{
			get { return reasonHeader; }
			set { reasonHeader = value; }
		}

		internal bool OpenDevice
		{
			// True when no context has been assigned (the default value) or when the context
			// equals SymbolContext.timerID.
			get { return reasonHeader == default(SymbolContext) || reasonHeader == SymbolContext.timerID; }
		}

		internal MivaFen.Graphics.Text.PdfTextDirection OpenToolbar
		{
			get { return messageToken; }
			set { messageToken = value; }
		}

		internal string SaveQueue
		{
			get { return firstVersion; }
		}

		internal MivaFen.Graphics.PdfFont ToggleAspect
		{
			get { return outputInstance; }
		}

		internal virtual void CloseConnection(char[] chars)
		{
		}

		internal virtual void SelectAssistant(char[] chars)
		{
		}

		internal virtual double ReplaceFile(bool flag)
		{
			return 0;
		}

		internal virtual MivaFen.Graphics.Text.PdfTextLineCollection ShowDockingPane(MivaFen.Graphics.PdfStringLayoutOptions options)
		{
			return null;
		}

		internal virtual bool GenerateMenuItem(System.IO.Stream output, byte[] first, byte[] second, double size)
		{
			return false;
		}

		internal virtual List<TextFileToken> CheckBuilder()
		{
			return null;
		}

		/// <summary>
		/// The font's EnableContext flag, read through CopyDevice, picks the type: a StoreDesigner
		/// that also receives the direction, otherwise a SymbolProvider built from text and font
		/// only. A null font throws ArgumentNullException before that check, and the text is not
		/// checked here.
		/// </summary>
		internal static TextFileToken HideDialog(string text, MivaFen.Graphics.PdfFont font, MivaFen.Graphics.Text.PdfTextDirection direction)
		{
			if (font == null)
				throw new ArgumentNullException("ft");

			if (CopyDevice(text, font))
				return new StoreDesigner(text, font, direction);
			else
				return new SymbolProvider(text, font);
		}

		/// <summary>
		/// Only the font decides; the text argument is not read.
		/// </summary>
		internal static bool CopyDevice(string text, MivaFen.Graphics.PdfFont font)
		{
			return font.EnableContext;
		}

		public override string ToString()
		{
			return SaveQueue;
		}
	}

	/// <summary>
	/// Bit flags, each a distinct power of two. outputInstance is the union of the three highest,
	/// 16 | 32 | 64 = 112, so a single AND tests for any of them.
	/// </summary>
	internal class MethodCollection
	{
		internal const int handlerHeader = 2;
		internal const int timerID = 4;
		internal const int uriMap = 8;
		internal const int reasonHeader = 16;
		internal const int messageToken = 32;
		internal const int firstVersion = 64;
		internal const int outputInstance = 16 | 32 | 64;
	}

	/// <summary>
	/// Per-glyph record. Several byte properties alias the same two fields: ToggleQueue,
	/// BuildPartition, EnableContext, ChangeEditor and ReduceDisk all read and write shaperData1,
	/// while CloneDevice, BatchBuildXmlFile, ToggleSelection and ResolveSolution share shaperData2.
	/// Writing through one of them changes the others.
	/// </summary>
	internal class AspectTable
	{
		private byte kind;
		private int codePoint;
		private int glyphIndex;
		private int mask;
		private int cluster;
		/// <summary>
		/// Packed Unicode properties. Bits 0-4 hold a category, 0x20, 0x40 and 0x80 are flags, and
		/// bit 8 and up hold a value whose reading depends on the category (see EditCommand and
		/// ListActivator).
		/// </summary>
		private short unicodeProps;
		/// <summary>
		/// Packed glyph flags, tested by mask: 0x02, 0x04, 0x08, urlList (0x10), 0x20 and 0x40.
		/// </summary>
		private short glyphProps;
		/// <summary>
		/// Packed ligature data. The top three bits hold an id, bit 0x10 is set only by
		/// ToggleActivity, and the low four bits hold the value passed to ToggleActivity or
		/// EditAssistant.
		/// </summary>
		private byte ligatureProps;
		private byte syllable;
		private byte shaperData1;
		private byte shaperData2;
		private int extraData;

		/// <summary>
		/// Value 16. It serves as a glyphProps bit, as the ligatureProps flag bit, and as a flag
		/// OR-ed into FormContext.firstPath.
		/// </summary>
		internal const int urlList = (1 << 4);

		internal AspectTable()
		{
		}

		/// <summary>
		/// Copy constructor. SelectFunction copies every field, so later changes to other do not
		/// reach this instance.
		/// </summary>
		internal AspectTable(AspectTable other)
		{
			SelectFunction(other);
		}

		internal byte EditToolbar
		{
			get { return kind; }
			set { kind = value; }
		}

		internal int DeletePath
		{
			get { return codePoint; }
			set { codePoint = value; }
		}

		internal int OpenDevice
		{
			get { return glyphIndex; }
			set { glyphIndex = value; }
		}

		internal int OpenToolbar
		{
			get { return mask; }
			set { mask = value; }
		}

		internal int SaveQueue
		{
			get { return cluster; }
			set { cluster = value; }
		}

		internal short ToggleAspect
		{
			get { return glyphProps; }
			set { glyphProps = value; }
		}

		internal byte HideDialog
		{
			get { return ligatureProps; }
			set { ligatureProps = value; }
		}

		internal byte CopyDevice
		{
			get { return syllable; }
			set { syllable = value; }
		}

		internal byte ToggleQueue
		{
			get { return shaperData1; }
			set { shaperData1 = value; }
		}

		internal byte CloneDevice
		{
			get { return shaperData2; }
			set { shaperData2 = value; }
		}

		internal byte BuildPartition
		{
			get { return shaperData1; }
			set { shaperData1 = value; }
		}

		internal byte EnableContext
		{
			get { return shaperData1; }
			set { shaperData1 = value; }
		}

		internal byte BatchBuildXmlFile
		{
			get { return shaperData2; }
			set { shaperData2 = value; }
		}

		internal byte ChangeEditor
		{
			get { return shaperData1; }
			set { shaperData1 = value; }
		}

		internal byte ToggleSelection
		{
			get { return shaperData2; }
			set { shaperData2 = value; }
		}

		internal byte ReduceDisk
		{
			get { return shaperData1; }
			set { shaperData1 = value; }
		}

		internal byte ResolveSolution
		{
			get { return shaperData2; }
			set { shaperData2 = value; }
		}

		internal int UnregisterTreeNode
		{
			get { return extraData; }
			set { extraData = value; }
		}

		public override string ToString()
		{
			return DeletePath.ToString();
		}

		/// <summary>
		/// Copies each of the twelve fields, mixing direct field reads with property reads that
		/// return the same fields.
		/// </summary>
		internal void SelectFunction(AspectTable other)
		{
			codePoint = other.codePoint;
			kind = other.EditToolbar;
			glyphIndex = other.OpenDevice;
			mask = other.mask;
			cluster = other.cluster;
			unicodeProps = other.unicodeProps;
			glyphProps = other.glyphProps;
			ligatureProps = other.ligatureProps;
			syllable = other.syllable;
			shaperData1 = other.shaperData1;
			shaperData2 = other.shaperData2;
			extraData = other.extraData;
		}

		/// <summary>
		/// Rebuilds unicodeProps from the code point and records findings in context.firstPath. The
		/// base value is the category from DirectorySerializer.SelectAssistant, and code points
		/// below 0x80 keep only that. Higher code points set bit 1 in the context; when
		/// DirectorySerializer.ReplaceFile accepts them, they also set context bit 2 and flag 0x20,
		/// with further flags for particular code points. A category accepted by
		/// ToolboxSerializer.SelectFunction adds 0x80 and a value in bits 8 and up.
		/// </summary>
		internal void SelectStore(FormContext context)
		{
			int category = DirectorySerializer.SelectAssistant(DeletePath);
			int props = category;

			if (DeletePath >= 0x80)
			{
				context.firstPath |= 1;

				if (DirectorySerializer.ReplaceFile(DeletePath))
				{
					context.firstPath |= 2;
					props |= 0x20;

					// 0x200C only adds 0x20, which the enclosing branch already set, so its effect
					// is to keep the later checks from running. 0x200D adds 0x100.
					if (DeletePath == 0x200C)
						props |= 0x20;
					else if (DeletePath == 0x200D)
						props |= 0x100;
					else if (XmlFileHelper.AttachEmulator(DeletePath, 0x180B, 0x180D, 0x180F, 0x180F))
						props |= 0x40;
					else if (XmlFileHelper.AttachEmulator(DeletePath, 0xE0020, 0xE007F))
						props |= 0x40;
					else if (DeletePath == 0x034F)
					{
						// Only 0x034F also raises urlList (16) in the context, besides setting
						// flag 0x40.
						context.firstPath |= urlList;
						props |= 0x40;
					}
				}

				if (ToolboxSerializer.SelectFunction(category))
				{
					props |= 0x80;
					props |= ((DirectorySerializer.GenerateMenuItem(DeletePath)) << 8);
				}
			}

			// Narrowed to short. For example, category 1 with flags 0x20 and 0x100 is stored as
			// 0x121.
			this.unicodeProps = (short)props;
		}

		/// <summary>
		/// Category from bits 0-4, in the range 0 to 31.
		/// </summary>
		internal int UncheckDirectory()
		{
			return unicodeProps & 0x1F;
		}

		/// <summary>
		/// Replaces the category while keeping flags 0x20, 0x40 and 0x80. The mask 0x00E0 also
		/// clears bits 8 and up, so a value stored through AddBookmark or CopyEmulator is dropped.
		/// </summary>
		internal void DisconnectNetwork(int category)
		{
			unicodeProps = (short)(category | (unicodeProps & 0x00E0));
		}

		/// <summary>
		/// Bits 8 and up are read as this value only for categories that
		/// ToolboxSerializer.SelectFunction accepts; other categories report 0. Example:
		/// unicodeProps 0x0385 with accepted category 5 gives 3.
		/// </summary>
		internal int EditCommand()
		{
			if (!SortCommand())
				return 0;

			return unicodeProps >> 8;
		}

		/// <summary>
		/// Writes the value above the low byte, keeping the category and flags. The call is ignored
		/// when SortCommand is false, so the category must be set first.
		/// </summary>
		internal void AddBookmark(int value)
		{
			if (!SortCommand())
				return;

			unicodeProps = (short)((value << 8) | (unicodeProps & 0xFF));
		}

		internal bool SortCommand()
		{
			return ToolboxSerializer.SelectFunction(unicodeProps & 0x1F);
		}

		internal bool DetachDeployment()
		{
			return (glyphProps & (8)) != 0;
		}

		/// <summary>
		/// Category 29 is the one whose high bits are read as a SelectionStream.
		/// </summary>
		internal bool SortConnection()
		{
			return (UncheckDirectory() == 29);
		}

		/// <summary>
		/// Returns SelectionStream.handlerHeader for any other category.
		/// </summary>
		internal SelectionStream ListActivator()
		{
			if (!SortConnection())
				return SelectionStream.handlerHeader;

			return (SelectionStream)(unicodeProps >> 8);
		}

		/// <summary>
		/// Same packing as AddBookmark, but it applies only while the category is 29.
		/// </summary>
		internal void CopyEmulator(SelectionStream value)
		{
			if (!SortConnection())
				return;

			unicodeProps = (short)(((int)value << 8) | (unicodeProps & 0xFF));
		}

		/// <summary>
		/// RebuildOptions, ConnectClient and ViewTeltanex set, clear and test flag 0x80.
		/// SelectStore sets the same bit for accepted categories, and AspectStream reads it.
		/// </summary>
		internal void RebuildOptions()
		{
			unicodeProps |= 0x80;
		}

		internal void ConnectClient()
		{
			unicodeProps &= unchecked((short)~0x80);
		}

		internal bool ViewTeltanex()
		{
			return (unicodeProps & 0x80) != 0;
		}

		/// <summary>
		/// Category 1. BuildRegistry, FindNetwork and TestDisk narrow it further by flag 0x100,
		/// flag 0x20, or either of them.
		/// </summary>
		internal bool ChangeServer()
		{
			return UncheckDirectory() == 1;
		}

		internal bool BuildRegistry()
		{
			return ChangeServer() && (unicodeProps & 0x100) != 0;
		}

		internal bool FindNetwork()
		{
			return ChangeServer() && (unicodeProps & 0x20) != 0;
		}

		internal bool TestDisk()
		{
			return ChangeServer() && (unicodeProps & (0x20 | 0x100)) != 0;
		}

		internal bool AttachAssembly()
		{
			return (glyphProps & 0x04) != 0;
		}

		internal bool JoinStore()
		{
			return (glyphProps & 0x20) != 0;
		}

		internal bool BatchBuildDomain()
		{
			return (glyphProps & 0x40) != 0;
		}

		/// <summary>
		/// Clears bits 0x20 and 0x40 together, so JoinStore, BatchBuildDomain and OrderTeltanex all
		/// turn false afterwards.
		/// </summary>
		internal void BuildAssembly()
		{
			glyphProps &= unchecked((short)~0x60);
		}

		/// <summary>
		/// True only when 0x20 is set and 0x40 is not.
		/// </summary>
		internal bool OrderTeltanex()
		{
			return JoinStore() && !BatchBuildDomain();
		}

		/// <summary>
		/// Needs unicodeProps flag 0x20 set and glyphProps bit urlList clear.
		/// </summary>
		internal bool SavePackage()
		{
			return ((unicodeProps & 0x20) != 0) && !UncheckPane();
		}

		internal bool UncheckPane()
		{
			return (glyphProps & urlList) != 0;
		}

		internal void DeleteDialog()
		{
			glyphProps &= unchecked((short)~urlList);
		}

		internal bool CloneView()
		{
			return (glyphProps & 0x2) != 0;
		}

		/// <summary>
		/// Like SavePackage, but flag 0x40 must also be clear. Masking with 0x60 and comparing to
		/// 0x20 checks both bits at once.
		/// </summary>
		internal bool JoinForm()
		{
			return ((unicodeProps & 0x60) == 0x20) && !UncheckPane();
		}
		
		internal void LoadGroup(int newCluster)
		{
			LoadGroup(newCluster, 0);
		}

		/// <summary>
		/// When the cluster changes, the low three mask bits are replaced by those of maskBits and
		/// the rest of mask stays. Example: mask 0b1011 with maskBits 5 gives 0b1101. Setting the
		/// same cluster again leaves mask untouched.
		/// </summary>
		internal void LoadGroup(int newCluster, int maskBits)
		{
			if (cluster != newCluster)
			{
				mask = (mask & ~0x7) | (maskBits & 0x7);
			}

			cluster = newCluster;
		}

		/// <summary>
		/// Clears flag 0x40, which SelectStore sets for certain code points.
		/// </summary>
		internal void QuoteSymbol()
		{
			unicodeProps &= unchecked((short)~0x40);
		}

		/// <summary>
		/// Id from the top three bits, in the range 0 to 7.
		/// </summary>
		internal int ShowProcess()
		{
			return ligatureProps >> 5;
		}

		/// <summary>
		/// glyphProps is widened to int before the shift, so the test holds for any nonzero
		/// glyphProps. The low nibble is returned only then, and only with bit urlList set in
		/// ligatureProps; every other case returns 1.
		/// </summary>
		internal int CloseFunction()
		{
			if (glyphProps << 2 != 0)
			{
				if (FormatOptions())
					return ligatureProps & 0xF;
			}

			return 1;
		}

		/// <summary>
		/// Returns zero while urlList is set. Otherwise it returns the low nibble written by
		/// EditAssistant.
		/// </summary>
		internal int ViewCommand()
		{
			if (FormatOptions())
				return 0;

			return ligatureProps & 0xF;
		}

		/// <summary>
		/// Packs the id, flag urlList and the low four bits of componentCount; the byte cast drops
		/// id bits above the third. Example: id 3 with count 2 gives 0x60 | 0x10 | 0x2 = 0x72, so
		/// ShowProcess returns 3 and ViewCommand returns 0.
		/// </summary>
		internal void ToggleActivity(int ligatureId, int componentCount)
		{
			ligatureProps = (byte)(ligatureId << 5 | urlList | (componentCount & 0xF));
		}

		internal void ToggleStream(int componentIndex)
		{
			EditAssistant(0, componentIndex);
		}

		/// <summary>
		/// Same packing without urlList, so FormatOptions turns false.
		/// </summary>
		internal void EditAssistant(int ligatureId, int componentIndex)
		{
			ligatureProps = (byte)(ligatureId << 5 | (componentIndex & 0xF));
		}

		private bool FormatOptions()
		{
			return (ligatureProps & urlList) != 0;
		}

		/// <summary>
		/// Base pair predicate, returning false. The subclasses below test either the second
		/// record's 0x80 flag or whether both records share a cluster.
		/// </summary>
		internal class XmlFileService
		{
			internal virtual bool ConnectTemplate(AspectTable first, AspectTable second)
			{
				return false;
			}
		}

		internal class AspectStream : XmlFileService
		{
			internal override bool ConnectTemplate(AspectTable first, AspectTable second)
			{
				return second.ViewTeltanex();
			}
		}

		internal class PageScope : XmlFileService
		{
			internal override bool ConnectTemplate(AspectTable first, AspectTable second)
			{
				return (first.SaveQueue == second.SaveQueue);
			}
		}

		/// <summary>
		/// Orders records by EditCommand, so every record whose category is not accepted sorts as
		/// 0.
		/// </summary>
		internal class ProjectTable : IComparer<AspectTable>
		{
			public int Compare(AspectTable x, AspectTable y)
			{
				int xCommandId = x.EditCommand();
				int yCommandId = y.EditCommand();

				if (xCommandId < yCommandId)
					return -1;
				else if (xCommandId == yCommandId)
					return 0;
				else
					return 1;
			}
		}

		internal class DiskInvoker
		{
			internal virtual bool ConnectTemplate(AspectTable info)
			{
				return false;
			}
		}

		/// <summary>
		/// Accepts a record when SavePackage holds for it.
		/// </summary>
		internal class XmlFileAttribute : DiskInvoker
		{
			internal override bool ConnectTemplate(AspectTable info)
			{
				return info.SavePackage();
			}
		}
	}

	/// <summary>
	/// Glyph placement record. CheckBuilder holds the glyph id, CloseConnection and SelectAssistant
	/// the advances, ReplaceFile and ShowDockingPane the offsets.
	/// </summary>
	internal class MemorySettings
	{
		private int glyphId;
		private int advanceX;
		private int advanceY;
		private int offsetX;
		private int offsetY;
		private short attachChain;
		private byte attachType;

		internal int CheckBuilder
		{
			get { return glyphId; }
			set { glyphId = value; }
		}

		internal int CloseConnection
		{
			get { return advanceX; }
			set { advanceX = value; }
		}

		internal int SelectAssistant
		{
			get { return advanceY; }
			set { advanceY = value; }
		}

		internal int ReplaceFile
		{
			get { return offsetX; }
			set { offsetX = value; }
		}

		internal int ShowDockingPane
		{
			get { return offsetY; }
			set { offsetY = value; }
		}

		internal short GenerateMenuItem
		{
			get { return attachChain; }
			set { attachChain = value; }
		}

		internal byte EditToolbar
		{
			get { return attachType; }
			set { attachType = value; }
		}

		/// <summary>
		/// Zeroes the placement and attachment values but keeps the glyph id.
		/// </summary>
		internal void DeletePath()
		{
			CloseConnection = 0;
			SelectAssistant = 0;
			ReplaceFile = 0;
			ShowDockingPane = 0;
			GenerateMenuItem = 0;
			EditToolbar = 0;
		}

		/// <summary>
		/// Lists the offsets before the advances.
		/// </summary>
		public override string ToString()
		{
			return string.Format("\\u0041({0},{1})-B({2},{3})", ReplaceFile, ShowDockingPane, CloseConnection, SelectAssistant);
		}
	}

	/// <summary>
	/// Glyph run kept as parallel arrays that share one index: kinds, glyph indices, code points
	/// and placements.
	/// </summary>
	internal class ViewContext
	{
		private DeploymentSettings mode;
		private byte[] kinds;
		private int[] glyphs;
		private int[] codes;
		private MemorySettings[] placements;
		private bool marked;

		/// <summary>
		/// Copies the first count entries of infos and positions, so both must hold at least count
		/// items. Placement objects are copied by reference, so edits made through this run show up
		/// in the source array.
		/// </summary>
		internal ViewContext(AspectTable[] infos, MemorySettings[] positions, int count)
		{
			// Both constructors start in mode DeploymentSettings.timerID; DeletePath then copies
			// the parent's mode onto each part.
			SelectActivator = DeploymentSettings.timerID;

			codes = new int[count];
			CloseConnection = new int[count];
			CheckBuilder = new byte[count];

			for (int i = 0; i < codes.Length; i++)
			{
				CloseConnection[i] = infos[i].OpenDevice;
				codes[i] = infos[i].DeletePath;
				CheckBuilder[i] = infos[i].EditToolbar;
			}

			ReplaceFile = new MemorySettings[count];
			Array.Copy(positions, 0, ReplaceFile, 0, count);
		}

		/// <summary>
		/// Slices length entries, starting at start, out of each source array. Array.Copy throws if
		/// start + length runs past the end of any of them.
		/// </summary>
		internal ViewContext(int[] glyphIndices, int[] codePoints, byte[] kindValues, MemorySettings[] positions, int start, int length)
		{
			SelectActivator = DeploymentSettings.timerID;

			CloseConnection = new int[length];
			SelectAssistant = new int[length];
			CheckBuilder = new byte[length];

			Array.Copy(glyphIndices, start, CloseConnection, 0, length);
			Array.Copy(codePoints, start, SelectAssistant, 0, length);
			Array.Copy(kindValues, start, CheckBuilder, 0, length);

			ReplaceFile = new MemorySettings[length];
			Array.Copy(positions, start, ReplaceFile, 0, length);
		}

		internal DeploymentSettings SelectActivator
		{
			get { return mode; }
			set { mode = value; }
		}

		internal byte[] CheckBuilder
		{
			get { return kinds; }
			private set { kinds = value; }
		}

		internal int[] CloseConnection
		{
			get { return glyphs; }
			private set { glyphs = value; }
		}

		internal int[] SelectAssistant
		{
			get { return codes; }
			private set { codes = value; }
		}

		internal MemorySettings[] ReplaceFile
		{
			get { return placements; }
			private set { placements = value; }
		}

		/// <summary>
		/// Sums the first advance value (CloseConnection) of every placement; an empty run gives 0.
		/// </summary>
		internal double ShowDockingPane
		{
			get
			{
				double totalCost = 0;
				for (int i = 0; i < ReplaceFile.Length; i++)
				{
					totalCost += ReplaceFile[i].CloseConnection;
				}
				return totalCost;
			}
		}

		/// <summary>
		/// True only for a one-glyph run whose kind is nonzero, which is the shape DeletePath gives
		/// such glyphs.
		/// </summary>
		internal bool GenerateMenuItem
		{
			get { return (CheckBuilder.Length == 1 && CheckBuilder[0] != 0); }
		}

		internal bool EditToolbar
		{
			get { return marked; }
			set { marked = value; }
		}

		/// <summary>
		/// Splits the run so that each glyph with a nonzero kind becomes its own one-glyph run, and
		/// each stretch of zero-kind glyphs between them becomes one run. Example: kinds 0,0,1,0
		/// give runs of indices 0-1, 2 and 3. Stretches copy both the marked flag and the mode,
		/// while single glyphs copy only the mode, so their marked flag stays false. An empty run
		/// returns an empty list.
		/// </summary>
		internal List<ViewContext> DeletePath()
		{
			var res = new List<ViewContext>();

			int o = 0;
			int n = 0;
			for (int j = 0; j < SelectAssistant.Length; j++)
			{
				if (CheckBuilder[j] != 0)
				{
					// Closes the pending stretch before adding the single glyph, which keeps the
					// output in source order.
					if (n > 0)
					{
						var p = new ViewContext(CloseConnection, SelectAssistant, CheckBuilder, ReplaceFile, o, n);

						p.EditToolbar = EditToolbar;
						p.mode = SelectActivator;

						res.Add(p);
						n = 0;
					}

					var a = new ViewContext(CloseConnection, SelectAssistant, CheckBuilder, ReplaceFile, j, 1);

					a.mode = SelectActivator;

					res.Add(a);
					continue;
				}

				// o marks where the current stretch began, and n counts its glyphs.
				if (n == 0)
					o = j;
				n++;
			}

			// Flushes the trailing stretch that no nonzero kind closed.
			if (n > 0)
			{
				var p = new ViewContext(CloseConnection, SelectAssistant, CheckBuilder, ReplaceFile, o, n);

				p.EditToolbar = EditToolbar;
				p.mode = SelectActivator;

				res.Add(p);
				n = 0;
			}

			return res;
		}
	}

	/// <summary>
	/// A run of code points with its direction and script properties.
	/// </summary>
	internal class AspectInfo
	{
		private int[] codePoints;
		private StoreAttribute properties;

		internal AspectInfo(int[] codePoints, StoreAttribute properties)
		{
			this.codePoints = codePoints;
			this.properties = properties;
		}

		internal int[] GenerateIcon
		{
			get { return codePoints; }
		}

		internal StoreAttribute AttachEmulator
		{
			get { return properties; }
		}

		/// <summary>
		/// Rebuilds the text with char.ConvertFromUtf32, which turns values above 0xFFFF into
		/// surrogate pairs and throws on a surrogate or out-of-range value. It then splits on
		/// spaces and line feeds, dropping empty entries. Example: 72,105,32,32,10,79 gives "Hi"
		/// and "O".
		/// </summary>
		internal string[] LoadDisk()
		{
			var m = new StringBuilder();

			for (int i = 0; i < codePoints.Length; i++)
			{
				m.Append(char.ConvertFromUtf32(codePoints[i]));
			}

			return m.ToString().Split(new char[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		}
	}

	internal class MemoryConverter
	{
		/// <summary>
		/// Cuts each line's code points into runs of one script. A code point joins the buffer when
		/// it or the current script is neutral (ToolboxEditor.timerID), or when the scripts match.
		/// Otherwise the buffer is emitted under the current script and a new run starts, so
		/// neutral code points stick to the run before them. Example, left to right: a, space, then
		/// 0x05D0 give a run of a and space under ToolboxEditor.uriMap, then a run under
		/// ToolboxEditor.urlHeader.
		/// </summary>
		internal static List<AspectInfo> ConnectTemplate(List<LineHelper> lines)
		{
			var result = new List<AspectInfo>();

			var currentScript = ToolboxEditor.timerID;

			List<int> buffer = new List<int>();

			for (int i = 0; i < lines.Count; i++)
			{
				var l = lines[i].reasonHeader;
				for (int j = 0; j < l.Length; j++)
				{
					var script = BatchBuildMethod(l[j], lines[i].uriMap);
					if (script == ToolboxEditor.timerID || currentScript == ToolboxEditor.timerID || script == currentScript)
					{
						buffer.Add(l[j]);
					}
					else
					{
						// Right-to-left lines map to DeploymentSettings.uriMap, and all others to
						// DeploymentSettings.timerID.
						var properties = new StoreAttribute(lines[i].uriMap == Pdf.Graphics.Text.PdfTextDirection.RightToLeft ? DeploymentSettings.uriMap : DeploymentSettings.timerID, currentScript, "");
						var run = new AspectInfo(buffer.ToArray(), properties);
						result.Add(run);
						buffer.Clear();

						buffer.Add(l[j]);
					}

					if (script != ToolboxEditor.timerID)
						currentScript = script;
				}

				{
					// The end of a line always emits the buffer, so a line with no code points
					// still yields an empty run and no run spans two lines.
					var properties = new StoreAttribute(lines[i].uriMap == Pdf.Graphics.Text.PdfTextDirection.RightToLeft ? DeploymentSettings.uriMap : DeploymentSettings.timerID, currentScript, "");
					var run = new AspectInfo(buffer.ToArray(), properties);
					result.Add(run);
					buffer.Clear();
				}

				// Each line starts neutral, so its first script is taken from its own text.
				currentScript = ToolboxEditor.timerID;
			}

			return result;
		}

		/// <summary>
		/// Maps a code point to a script by fixed block ranges; anything outside them stays
		/// neutral. The direction matters only for 0 to 591 (0x24F): right to left makes those code
		/// points neutral, so they join the current run.
		/// </summary>
		internal static ToolboxEditor BatchBuildMethod(int codePoint, Pdf.Graphics.Text.PdfTextDirection direction)
		{
			var script = ToolboxEditor.timerID;

			// Basic Latin through Latin Extended-B.
			if ((codePoint >= 0 && codePoint <= 591))
			{
				if (direction == Pdf.Graphics.Text.PdfTextDirection.RightToLeft)
					script = ToolboxEditor.timerID;
				else
					script = ToolboxEditor.uriMap;
			}
			// Hebrew.
			else if ((codePoint >= 0x0590 && codePoint <= 0x05FF) ||
			// Alphabetic presentation forms.
			(codePoint >= 0xFB00 && codePoint <= 0xFB4F))
			{
				script = ToolboxEditor.urlHeader;
			}

			// Arabic, Arabic Extended-B, Arabic Extended-A, 
			// Arabic Presentation Forms-A, Arabic Presentation Forms-B, Arabic Extended-C.
			else if ((codePoint >= 0x0600 && codePoint <= 0x06FF) ||
				 (codePoint >= 0x0870 && codePoint <= 0x089F) ||
				 (codePoint >= 0x08A0 && codePoint <= 0x08FF) ||
				 (codePoint >= 0xFB50 && codePoint <= 0xFDFF) ||
				 (codePoint >= 0xFE70 && codePoint <= 0xFEFF) ||
				 (codePoint >= 0x10EC0 && codePoint <= 0x10EFF))
			{
				script = ToolboxEditor.urlList;
			}
			// Devanagari, Devanagari Extended, Devanagari Extended-A.
			else if ((codePoint >= 0x0900 && codePoint <= 0x097F) ||
				 (codePoint >= 0xA8E0 && codePoint <= 0xA8FF) ||
				 (codePoint >= 0x11B00 && codePoint <= 0x11B5F))
			{
				script = ToolboxEditor.messageToken;
			}
			// Bengali.
			else if (codePoint >= 0x0980 && codePoint <= 0x09FF)
			{
				script = ToolboxEditor.firstVersion;
			}
			// Gurmukhi (Punjabi).
			else if (codePoint >= 0x0A00 && codePoint <= 0x0A7F)
			{
				script = ToolboxEditor.outputInstance;
			}
			// Gujarati.
			else if (codePoint >= 0x0A80 && codePoint <= 0x0AFF)
			{
				script = ToolboxEditor.variableInstance;
			}
			// Oriya (Odia).
			else if (codePoint >= 0x0B00 && codePoint <= 0x0B7F)
			{
				script = ToolboxEditor.currentLine;
			}
			// Tamil.
			else if (codePoint >= 0x0B80 && codePoint <= 0x0BFF)
			{
				script = ToolboxEditor.reasonHeader;
			}
			// Telugu.
			else if (codePoint >= 0x0C00 && codePoint <= 0x0C7F)
			{
				script = ToolboxEditor.rootLog;
			}
			// Kannada.
			else if (codePoint >= 0x0C80 && codePoint <= 0x0CFF)
			{
				script = ToolboxEditor.lastOutput;
			}
			// Malayalam.
			else if (codePoint >= 0x0D00 && codePoint <= 0x0D7F)
			{
				script = ToolboxEditor.rootUserData;
			}
			// Thai.
			else if (codePoint >= 0x0E00 && codePoint <= 0x0E7F)
			{
				script = ToolboxEditor.firstPath;
			}
			// Lao.
			else if (codePoint >= 0x0E80 && codePoint <= 0x0EFF)
			{
				script = ToolboxEditor.rootGenerator;
			}
			// Myanmar, Myanmar Extended-A, Myanmar Extended-B.
			else if ((codePoint >= 0x1000 && codePoint <= 0x109F) ||
				 (codePoint >= 0xAA60 && codePoint <= 0xAA7F) ||
				 (codePoint >= 0xA9E0 && codePoint <= 0xA9FF))
			{
				script = ToolboxEditor.namesMap;
			}
			// Khmer, Khmer Symbols.
			else if ((codePoint >= 0x1780 && codePoint <= 0x17FF) ||
				 (codePoint >= 0x19E0 && codePoint <= 0x19FF))
			{
				script = ToolboxEditor.uriHeader;
			}

			return script;
		}
	}

	/// <summary>
	/// Run properties: the direction (kept in the field timerID), the script, a tag derived from
	/// the script, and a language string.
	/// </summary>
	internal class StoreAttribute
	{
		private ToolboxEditor script;
		internal DeploymentSettings timerID;
		private IconResolver scriptTag;

		internal string reasonHeader;

		internal StoreAttribute(DeploymentSettings direction, ToolboxEditor script, string language)
		{
			this.timerID = direction;
			this.script = script;

			// Each non-neutral script that BatchBuildMethod can return has its own case here. The
			// neutral value, and any other value, falls to the default IconResolver.activeLine.
			switch (script)
			{
				case ToolboxEditor.uriMap:
					{
						this.scriptTag = IconResolver.nextTimer;
						break;
					}
				case ToolboxEditor.firstVersion:
					{
						this.scriptTag = IconResolver.rootUserData;
						break;
					}
				case ToolboxEditor.messageToken:
					{
						this.scriptTag = IconResolver.rootSession;
						break;
					}
				case ToolboxEditor.variableInstance:
					{
						this.scriptTag = IconResolver.parentKeywords;
						break;
					}
				case ToolboxEditor.outputInstance:
					{
						this.scriptTag = IconResolver.lastKeywords;
						break;
					}
				case ToolboxEditor.urlList:
					{
						this.scriptTag = IconResolver.messageToken;
						break;
					}
				case ToolboxEditor.urlHeader:
					{
						this.scriptTag = IconResolver.generatorLength;
						break;
					}
				case ToolboxEditor.uriHeader:
					{
						this.scriptTag = IconResolver.currentNode;
						break;
					}
				case ToolboxEditor.lastOutput:
					{
						this.scriptTag = IconResolver.windowInitialized;
						break;
					}
				case ToolboxEditor.reasonHeader:
					{
						this.scriptTag = IconResolver.currentFilter;
						break;
					}
				case ToolboxEditor.rootLog:
					{
						this.scriptTag = IconResolver.lineList;
						break;
					}
				case ToolboxEditor.currentLine:
					{
						this.scriptTag = IconResolver.addressList;
						break;
					}
				case ToolboxEditor.rootUserData:
					{
						this.scriptTag = IconResolver.pathCount;
						break;
					}
				case ToolboxEditor.firstPath:
					{
						this.scriptTag = IconResolver.rootFilter;
						break;
					}
				case ToolboxEditor.rootGenerator:
					{
						this.scriptTag = IconResolver.windowSet;
						break;
					}
				case ToolboxEditor.namesMap:
					{
						this.scriptTag = IconResolver.sessionInitialized;
						break;
					}
				default:
					{
						this.scriptTag = IconResolver.activeLine;
						break;
					}
			}

			reasonHeader = language;
		}

		internal ToolboxEditor LoadDisk
		{
			get { return script; }
		}

		internal IconResolver ConnectPath
		{
			get { return scriptTag; }
		}
	}
}
