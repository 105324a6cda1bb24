/*
 * Parses OpenType layout lookup subtables from a font stream and applies the substitution kinds to
 * glyph arrays. Each static reader notes the stream position where its table begins, reads counts
 * and offset arrays in order, then seeks to that start plus each offset to parse child tables. It
 * leaves the stream wherever the last child parse ended; only PageTree restores the position.
 * Problems are recorded in a ref isValid flag rather than thrown, except for unsupported types.
 * OptionsAttribute and LineContext hold a lookup's subtables and pick the parser by lookup type,
 * unwrapping extension subtables through ContextEventArgs and StreamSite. When applied,
 * OptionsAttribute chains its subtables so each one sees the previous one's output.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Coverage-based context rule: one coverage table per input position, plus (sequence index,
	/// lookup index) pairs that name the lookups to run on the matched glyphs.
	/// </summary>
	internal class ToolbarTree : PathOptions
	{
		/// <summary>
		/// One coverage per position of the input sequence, so the array length is the length of
		/// every match.
		/// </summary>
		private SolutionSet[] coverages;
		/// <summary>
		/// Flat pairs: even slots hold a position within the matched sequence, and odd slots hold
		/// the index of the lookup applied there.
		/// </summary>
		private int[] lookupRecords;
		
		internal ToolbarTree()
		{
		}
		
		internal SolutionSet[] DeployProject
		{
			get
			{
				return this.coverages;
			}
		}
		
		internal int[] BatchBuildMemory
		{
			get
			{
				return this.lookupRecords;
			}
		}
		
		/// <summary>
		/// Reads the header fields, the coverage offsets and the record pairs before any seek,
		/// because seeking moves the stream away from the header. Coverage offsets are relative to
		/// the position on entry. A zero offset leaves that coverage null.
		/// </summary>
		internal static ToolbarTree ListFunction(Stream stream)
		{
			long start = stream.Position;
			ToolbarTree toolbarTree = new ToolbarTree();
			toolbarTree.variableCollection = OtfTable.BuildStream(stream, ref toolbarTree.isValid);
			ushort coverageCount = OtfTable.BuildStream(stream, ref toolbarTree.isValid);
			ushort recordCount = OtfTable.BuildStream(stream, ref toolbarTree.isValid);
			ushort[] coverageOffsets = new ushort[(int)coverageCount];
			OtfTable.CloseDialog(stream, coverageOffsets, ref toolbarTree.isValid);
			toolbarTree.coverages = new SolutionSet[(int)coverageCount];
			// Two ints per record, so a recordCount of 3 gives six slots, filled in one call.
			toolbarTree.lookupRecords = new int[recordCount * 2];
			OtfTable.CloseDialog(stream, toolbarTree.lookupRecords, ref toolbarTree.isValid);
			for (int i = 0; i < coverageOffsets.Length; i++)
			{
				if (coverageOffsets[i] > 0)
				{
					stream.Seek(start + coverageOffsets[i], SeekOrigin.Begin);
					toolbarTree.coverages[i] = SolutionSet.BuildComponent(stream);
				}
			}
			return toolbarTree;
		}
		
		/// <summary>
		/// Checks only the first input position, because a match can only start on a glyph that
		/// this coverage holds.
		/// </summary>
		internal override bool AllocateStore(int glyph)
		{
			return this.coverages[0].AllocateStore(glyph);
		}
		
		internal override ushort[] SplitPartition(params ushort[] glyphs)
		{
			List<ushort> list = new List<ushort>(glyphs.Length);
			bool matched;
			for (int i = 0; i < glyphs.Length; i++)
			{
				matched = false;
				int matchedCount = 0;
				// Compares coverages[k] with glyphs[i + k]. A SortLine result of -1 counts as not
				// covered and stops the scan. The scan also stops at the end of the array, so a
				// partial match near the end leaves matchedCount short.
				for (int position = i; position < glyphs.Length && matchedCount < this.coverages.Length; position++, matchedCount++)
				{
					if (this.coverages[matchedCount].SortLine(glyphs[position]) == -1)
					{
						break;
					}
				}
				// Full match. Example: three coverages matching glyphs at positions 2, 3 and 4
				// copy those three glyphs into sequence.
				if (matchedCount == this.coverages.Length)
				{
					ushort[] sequence = new ushort[this.coverages.Length];
					Array.Copy(glyphs, i, sequence, 0, sequence.Length);
					// Records run in stored order, and each one rewrites the already-updated
					// sequence, so two records aimed at the same position compose.
					for (int record = 0; record < this.lookupRecords.Length; record += 2)
					{
						int sequenceIndex = this.lookupRecords[record];
						int lookupIndex = this.lookupRecords[record + 1];
						/// <summary>
						/// Skips a record whose position falls outside the matched span instead of
						/// throwing.
						/// </summary>
						if (sequenceIndex < 0 || sequenceIndex >= this.coverages.Length || i + sequenceIndex >= glyphs.Length)
						{
							continue;
						}
						int glyph = (int)sequence[sequenceIndex];
						OptionsAttribute lookup = null;
						/// <summary>
						/// The lookup comes from the shared LoadSolution.ReduceForm.CloseAssembly
						/// list. An index outside its range, or an entry that is not an
						/// OptionsAttribute, leaves the glyph unchanged.
						/// </summary>
						if (lookupIndex >= 0 && lookupIndex < ((System.Collections.ICollection)LoadSolution.ReduceForm.CloseAssembly).Count)
						{
							lookup = LoadSolution.ReduceForm.CloseAssembly[lookupIndex] as OptionsAttribute;
						}
						if (lookup != null)
						{
							glyph = (ushort)lookup.LoadWindow(glyph);
						}
						sequence[sequenceIndex] = (ushort)glyph;
					}
					list.AddRange(sequence);
					matched = true;
					// Moves i to the last matched glyph; the loop's i++ then resumes after the
					// span. For example, a three-glyph match at 2 continues at 5.
					i = i + this.coverages.Length - 1;
				}
				// Glyphs where no match starts are copied through one at a time.
				if (!matched)
				{
					list.Add(glyphs[i]);
				}
			}
			return list.ToArray();
		}
		
		public override string ToString()
		{
			return FileCollection.DetachQueue(131056);
		}
	}

	/// <summary>
	/// One rule of a glyph-sequence context table: the input glyphs after the first, plus the
	/// lookup record pairs.
	/// </summary>
	internal class ResourceQueue : OtfTable
	{
		private ushort glyphCount;
		private int[] inputSequence;
		private int[] lookupRecords;
		public ResourceQueue()
		{
		}
		internal int[] ClearProcess
		{
			get
			{
				return this.inputSequence;
			}
		}
		
		internal int[] BatchBuildMemory
		{
			get
			{
				return this.lookupRecords;
			}
		}
		
		internal static ResourceQueue BuildComponent(Stream stream)
		{
			ResourceQueue resourceQueue = new ResourceQueue();
			resourceQueue.glyphCount = OtfTable.BuildStream(stream, ref resourceQueue.isValid);
			ushort recordCount = OtfTable.BuildStream(stream, ref resourceQueue.isValid);
			// A rule with no glyphs is marked invalid. The Math.Max below keeps the array length
			// from going negative in that case.
			if (resourceQueue.glyphCount == 0)
			{
				resourceQueue.isValid = false;
			}
			// Stores glyphCount - 1 entries because the rule does not store its first glyph. For
			// example, a glyphCount of 4 reads three values.
			resourceQueue.inputSequence = new int[Math.Max((int)resourceQueue.glyphCount - 1, 0)];
			OtfTable.CloseDialog(stream, resourceQueue.inputSequence, ref resourceQueue.isValid);
			// Same flat layout of (sequence index, lookup index) pairs as in ToolbarTree.
			resourceQueue.lookupRecords = new int[recordCount * 2];
			OtfTable.CloseDialog(stream, resourceQueue.lookupRecords, ref resourceQueue.isValid);
			return resourceQueue;
		}
	}

	/// <summary>
	/// Ligature substitution: the coverage picks a ligature set for the first glyph, and each set
	/// lists candidate ligatures with their remaining components.
	/// </summary>
	internal class IconSerializer : PackageQueue
	{
		private SolutionSet coverage;
		private QueueSite[][] ligatureSets;
		
		public IconSerializer()
		{
		}
		
		internal SolutionSet ShowFile
		{
			get
			{
				return this.coverage;
			}
			set
			{
				this.coverage = value;
			}
		}
		
		internal QueueSite[][] OpenEmulator
		{
			get
			{
				return this.ligatureSets;
			}
			set
			{
				this.ligatureSets = value;
			}
		}
		
		/// <summary>
		/// Set offsets are relative to the subtable start. Each ligature offset is relative to its
		/// own set, hence start + setOffsets[i] + ligatureOffsets[j]. All header fields are read
		/// before the first seek.
		/// </summary>
		internal static IconSerializer BuildComponent(Stream stream)
		{
			long start = stream.Position;
			IconSerializer iconSerializer = new IconSerializer();
			ushort format = OtfTable.BuildStream(stream, ref iconSerializer.isValid);
			int coverageOffset = (int)OtfTable.BuildStream(stream, ref iconSerializer.isValid);
			ushort setCount = OtfTable.BuildStream(stream, ref iconSerializer.isValid);
			ushort[] setOffsets = new ushort[(int)setCount];
			OtfTable.CloseDialog(stream, setOffsets, ref iconSerializer.isValid);
			if (coverageOffset > 0)
			{
				stream.Seek(start + coverageOffset, SeekOrigin.Begin);
				iconSerializer.coverage = SolutionSet.BuildComponent(stream);
			}
			// One inner array per set, sized from that set's own ligature count.
			iconSerializer.ligatureSets = new QueueSite[(int)setCount][];
			for (int i = 0; i < (int)setCount; i++)
			{
				stream.Seek(start + setOffsets[i], SeekOrigin.Begin);
				ushort ligatureCount = OtfTable.BuildStream(stream, ref iconSerializer.isValid);
				ushort[] ligatureOffsets = new ushort[(int)ligatureCount];
				OtfTable.CloseDialog(stream, ligatureOffsets, ref iconSerializer.isValid);
				iconSerializer.ligatureSets[i] = new QueueSite[(int)ligatureCount];
				for (int j = 0; j < (int)ligatureCount; j++)
				{
					stream.Seek(start + setOffsets[i] + ligatureOffsets[j], SeekOrigin.Begin);
					iconSerializer.ligatureSets[i][j] = QueueSite.BuildComponent(stream);
				}
			}
			return iconSerializer;
		}
		
		internal override bool AllocateStore(int glyph)
		{
			return this.coverage.AllocateStore(glyph);
		}
		
		/// <summary>
		/// Builds a new array, which may be shorter than the input. With no coverage, the input
		/// array comes back unchanged.
		/// </summary>
		internal override ushort[] SplitPartition(params ushort[] glyphs)
		{
			List<ushort> list = new List<ushort>();
			if (this.coverage != null)
			{
				bool matched;
				for (int i = 0; i < glyphs.Length; i++)
				{
					// The first glyph's coverage index is the ligature set index. An index of -1,
					// or one past the last set, means no ligature starts here.
					int setIndex = this.coverage.SortLine((int)glyphs[i]);
					if (setIndex >= 0 && setIndex < this.ligatureSets.Length)
					{
						QueueSite[] ligatures = this.ligatureSets[setIndex];
						matched = false;
						// Ligatures are tried in set order and the first full match wins, so an
						// earlier entry takes precedence over a later one that would also match.
						for (int j = 0; j < ligatures.Length; j++)
						{
							int componentIndex = 0;
							int position = i + 1;
							// ClonePartition holds the components after the first, compared one by
							// one with the glyphs that follow i.
							while (position < glyphs.Length && componentIndex < ligatures[j].ClonePartition.Length)
							{
								if ((int)glyphs[position] != ligatures[j].ClonePartition[componentIndex])
								{
									break;
								}
								position++;
								componentIndex++;
							}
							// Example: for glyphs {A, B, C}, where A's set has ligature L with
							// components {B}, componentIndex reaches 1, L is emitted, and i skips
							// B so that C is handled next. A ligature with no stored components
							// matches on the first glyph alone.
							if (componentIndex == ligatures[j].ClonePartition.Length)
							{
								matched = true;
								list.Add((ushort)ligatures[j].ReduceXmlFile);
								i += componentIndex;
								break;
							}
						}
						if (!matched)
						{
							list.Add(glyphs[i]);
						}
					}
					else
					{
						list.Add(glyphs[i]);
					}
				}
				glyphs = list.ToArray();
			}
			return glyphs;
		}
		
		public override string ToString()
		{
			return FileCollection.DetachQueue(131107);
		}
	}

	/// <summary>
	/// One ligature: the output glyph and its component glyphs after the first.
	/// </summary>
	internal class QueueSite : OtfTable
	{
		private int ligatureGlyph;
		private int[] components;
		public QueueSite ()
		{
		}
		internal int ReduceXmlFile
		{
			get
			{
				return this.ligatureGlyph;
			}
			set
			{
				this.ligatureGlyph = value;
			}
		}

		internal int[] ClonePartition
		{
			get
			{
				return this.components;
			}
			set
			{
				this.components = value;
			}
		}
		
		internal static QueueSite BuildComponent(Stream stream)
		{
			QueueSite ligature = new QueueSite();
			ligature.ligatureGlyph = OtfTable.BuildStream(stream, ref ligature.isValid);
			ushort componentCount = OtfTable.BuildStream(stream, ref ligature.isValid);
			if (componentCount == 0)
			{
				ligature.isValid = false;
			}
			// componentCount includes the first glyph, which the coverage already matched, so 3
			// components read two values. A count of zero is flagged invalid and gives an empty
			// array.
			ligature.components = new int[Math.Max((int)componentCount - 1, 0)];
			OtfTable.CloseDialog(stream, ligature.components, ref ligature.isValid);
			return ligature;
		}
	}

	/// <summary>
	/// Unwraps an extension subtable for OptionsAttribute.
	/// </summary>
	internal class ContextEventArgs : PackageQueue
	{
		public ContextEventArgs()
		{
		}
		
		/// <summary>
		/// Reads the format, the wrapped lookup type and a 32-bit offset, then parses by type.
		/// lookupType is passed out so the caller can record the wrapped type instead of the
		/// extension type. Type 7 and unknown types give null, and type 8 throws
		/// NotSupportedException.
		/// </summary>
		internal static PackageQueue BuildComponent(Stream stream, DatabaseLoader loader, out ushort lookupType)
		{
			long start = stream.Position;
			bool valid = true;
			ushort format = OtfTable.BuildStream(stream, ref valid);
			lookupType = OtfTable.BuildStream(stream, ref valid);
			uint extensionOffset = OtfTable.DeletePackage(stream, ref valid);
			// The offset is relative to this extension subtable's own start, not to the lookup's
			// start.
			stream.Seek(start + extensionOffset, SeekOrigin.Begin);
			switch (lookupType)
			{
			case 1:
				return ActivatorInvoker.BuildComponent(stream);
			case 2:
				return FormConverter.BuildComponent(stream);
			case 3:
				return FunctionStream.BuildComponent(stream);
			case 4:
				return IconSerializer.BuildComponent(stream);
			case 5:
				return PathOptions.BuildComponent(stream, loader);
			case 6:
				return ActivatorTree.BuildComponent(stream, loader);
			case 7:
				return null;
			case 8:
				throw new NotSupportedException();
			default:
				return null;
			}
		}
		
		public override string ToString ()
		{
			return FileCollection.DetachQueue(131138);
		}
	}

	/// <summary>
	/// Substitution lookup: header fields from DialogQueue plus one parsed subtable per offset.
	/// </summary>
	internal class OptionsAttribute : DialogQueue
	{
		private PackageQueue[] subtables;
		
		internal OptionsAttribute()
		{
		}
		
		internal PackageQueue[] JoinTreeNode
		{
			get
			{
				return this.subtables;
			}
			set
			{
				this.subtables = value;
			}
		}
		
		/// <summary>
		/// When length is positive, the lookup is valid only if start + length fits in the stream.
		/// After RemoveEditor, firstReason holds the subtable offsets relative to start, and
		/// optionsID picks the subtable parser.
		/// </summary>
		internal static OptionsAttribute BuildComponent(Stream stream, int length, DatabaseLoader loader)
		{
			long start = stream.Position;
			OptionsAttribute lookup = new OptionsAttribute();
			if (length > 0)
			{
				lookup.IsValid = start + length <= stream.Length;
			}
			DialogQueue.RemoveEditor(lookup, stream);
			ushort extensionType = 0;
			lookup.subtables = new PackageQueue[lookup.firstReason.Length];
			for (int i = 0; i < lookup.firstReason.Length; i++)
			{
				stream.Seek(start + lookup.firstReason[i], SeekOrigin.Begin);
				switch (lookup.optionsID)
				{
				case 1:
					lookup.subtables[i] = ActivatorInvoker.BuildComponent(stream);
					break;
				case 2:
					lookup.subtables[i] = FormConverter.BuildComponent(stream);
					break;
				case 3:
					lookup.subtables[i] = FunctionStream.BuildComponent(stream);
					break;
				case 4:
					lookup.subtables[i] = IconSerializer.BuildComponent(stream);
					break;
				case 5:
					lookup.subtables[i] = PathOptions.BuildComponent(stream, loader);
					break;
				case 6:
					lookup.subtables[i] = ActivatorTree.BuildComponent(stream, loader);
					break;
				case 7:
					lookup.subtables[i] = ContextEventArgs.BuildComponent(stream, loader, out extensionType);
					break;
				case 8:
					throw new NotSupportedException();
				}
				// Each subtable records its effective type: the type read from the extension
				// header for type 7, otherwise the lookup's own type.
				lookup.subtables[i].CopyAddin = (lookup.optionsID == 7) ? extensionType : lookup.optionsID;
			}
			return lookup;
		}
		
		/// <summary>
		/// True for type 8, or for a type 7 lookup whose first unwrapped subtable is type 8. An
		/// extension lookup with no subtables gives false.
		/// </summary>
		internal override bool ClearIcon()
		{
			bool result;
			if (this.optionsID == 7)
			{
				result = (this.subtables.Length != 0 && this.subtables[0].CopyAddin == 8);
			}
			else
			{
				result = (this.optionsID == 8);
			}
			return result;
		}
		
		/// <summary>
		/// Returns true as soon as any subtable covers the glyph, and false when there are no
		/// subtables.
		/// </summary>
		internal override bool AllocateStore(int glyph)
		{
			bool result = false;
			for (int i = 0; i < this.subtables.Length; i++)
			{
				result = this.subtables[i].AllocateStore(glyph);
				if (result)
				{
					break;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Feeds the glyph through every subtable in order, each one taking the previous result.
		/// With no subtables, the glyph is returned as is.
		/// </summary>
		internal int LoadWindow(int glyph)
		{
			int result = glyph;
			for (int i = 0; i < this.subtables.Length; i++)
			{
				result = this.subtables[i].LoadWindow(result);
			}
			return result;
		}
		
		/// <summary>
		/// Chains the subtables over the array in the same way. Subtables that rewrite in place,
		/// such as ActivatorInvoker, change the caller's array too.
		/// </summary>
		internal ushort[] SplitPartition(ushort[] glyphs)
		{
			ushort[] array = glyphs;
			for (int i = 0; i < this.subtables.Length; i++)
			{
				array = this.subtables[i].SplitPartition(array);
			}
			return array;
		}
		
		/// <summary>
		/// Starts from a default string and replaces it for types 1 to 8; any other type keeps the
		/// default.
		/// </summary>
		public override string ToString()
		{
			string result = FileCollection.DetachQueue(131197);
			switch (this.optionsID)
			{
			case 1:
				result = FileCollection.DetachQueue(131236);
				break;
			case 2:
				result = FileCollection.DetachQueue(131249);
				break;
			case 3:
				result = FileCollection.DetachQueue(131266);
				break;
			case 4:
				result = FileCollection.DetachQueue(131285);
				break;
			case 5:
				result = FileCollection.DetachQueue(131302);
				break;
			case 6:
				result = FileCollection.DetachQueue(131317);
				break;
			case 7:
				result = FileCollection.DetachQueue(131348);
				break;
			case 8:
				result = FileCollection.DetachQueue(131391);
				break;
			}
			return result;
		}
	}

	internal class ResourceManager
	{
		internal const ushort addressInstance = 1;
		internal const ushort queryHeader = 2;
		internal const ushort currentCategory = 3;
		internal const ushort urlHandle = 4;
		internal const ushort lockHeader = 5;
		internal const ushort parentManager = 6;
		internal const ushort logHandle = 7;
		internal const ushort activeUrl = 8;
		
		public ResourceManager()
		{
		}
	}

	/// <summary>
	/// Single substitution in two formats. Format 1 adds a signed delta to every covered glyph.
	/// Format 2 maps a glyph's coverage index to an explicit substitute.
	/// </summary>
	internal class ActivatorInvoker : PackageQueue
	{
		private ushort format;
		private ushort coverageOffset;
		private SolutionSet coverage;
		private short deltaGlyph;
		private ushort glyphCount;
		private int[] substitutes;
		public ActivatorInvoker()
		{
		}
		internal ushort AllocateDirectory
		{
			get
			{
				return this.format;
			}
			set
			{
				this.format = value;
			}
		}
		
		internal ushort BatchBuildTreeNode
		{
			get
			{
				return this.coverageOffset;
			}
			set
			{
				this.coverageOffset = value;
			}
		}
		
		internal SolutionSet ShowFile
		{
			get
			{
				return this.coverage;
			}
			set
			{
				this.coverage = value;
			}
		}
		
		internal short ExtractDevice
		{
			get
			{
				return this.deltaGlyph;
			}
			set
			{
				this.deltaGlyph = value;
			}
		}
		
		internal ushort SearchTemplate
		{
			get
			{
				return this.glyphCount;
			}
			set
			{
				this.glyphCount = value;
			}
		}
		
		internal int[] UncheckPane
		{
			get
			{
				return this.substitutes;
			}
			set
			{
				this.substitutes = value;
			}
		}
		
		/// <summary>
		/// Format 1 reads the signed delta, and format 2 reads the glyph count and the substitute
		/// array. Any other format is marked invalid and reads neither. The coverage is parsed
		/// last, at start plus its offset.
		/// </summary>
		internal static ActivatorInvoker BuildComponent(Stream stream)
		{
			long start = stream.Position;
			ActivatorInvoker activatorInvoker = new ActivatorInvoker();
			activatorInvoker.format = OtfTable.BuildStream(stream, ref activatorInvoker.isValid);
			activatorInvoker.coverageOffset = OtfTable.BuildStream(stream, ref activatorInvoker.isValid);
			ushort format = activatorInvoker.format;
			if (format != 1)
			{
				if (format != 2)
				{
					activatorInvoker.isValid = false;
				}
				else
				{
					activatorInvoker.glyphCount = OtfTable.BuildStream(stream, ref activatorInvoker.isValid);
					activatorInvoker.substitutes = new int[(int)activatorInvoker.glyphCount];
					OtfTable.CloseDialog(stream, activatorInvoker.substitutes, ref activatorInvoker.isValid);
				}
			}
			else
			{
				activatorInvoker.deltaGlyph = OtfTable.UncheckBuilder(stream, ref activatorInvoker.isValid);
			}
			if (activatorInvoker.coverageOffset > 0)
			{
				stream.Seek(start + activatorInvoker.coverageOffset, SeekOrigin.Begin);
				activatorInvoker.coverage = SolutionSet.BuildComponent(stream);
			}
			return activatorInvoker;
		}
		
		internal override bool AllocateStore(int glyph)
		{
			return this.coverage.AllocateStore(glyph);
		}
		
		/// <summary>
		/// A glyph that is not covered, a null coverage or an unknown format returns the glyph
		/// unchanged.
		/// </summary>
		internal override int LoadWindow(int glyph)
		{
			int result = glyph;
			ushort format = this.format;
			if (format != 1)
			{
				if (format == 2)
				{
					if (this.coverage != null)
					{
						int index = this.coverage.SortLine(glyph);
						if (index >= 0 && index < this.substitutes.Length)
						{
							// Example: a glyph at coverage index 2 becomes substitutes[2]; an
							// index past the end of the array leaves the glyph alone.
							result = this.substitutes[index];
						}
					}
				}
			}
			else
			{
				if (this.coverage != null && this.coverage.SortLine(glyph) >= 0)
				{
					// Example: a delta of 5 turns covered glyph 100 into 105. The sum is an int
					// here, and the ushort cast in SplitPartition wraps it, so glyph 1 with a
					// delta of -3 becomes 65534.
					result = glyph + (int)this.deltaGlyph;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Rewrites the passed array in place and returns that same array, so any caller holding
		/// the array sees the change.
		/// </summary>
		internal override ushort[] SplitPartition(params ushort[] glyphs)
		{
			for (int i = 0; i < glyphs.Length; i++)
			{
				glyphs[i] = (ushort)this.LoadWindow((int)glyphs[i]);
			}
			return glyphs;
		}
		
		public override string ToString()
		{
			return FileCollection.DetachQueue(131479);
		}
	}

	/// <summary>
	/// Anchor table: a format, signed x and y values, and extra fields that depend on the format.
	/// </summary>
	internal class PathLayout : OtfTable
	{
		private ushort format;
		private short xCoordinate;
		private short yCoordinate;
		private ushort anchorPoint;
		public PathLayout()
		{
		}
		internal short TestAspect
		{
			get
			{
				return this.xCoordinate;
			}
		}

		internal short PublishReference
		{
			get
			{
				return this.yCoordinate;
			}
		}
		
		internal static PathLayout BuildComponent(Stream stream)
		{
			PathLayout anchor = new PathLayout();
			anchor.format = OtfTable.BuildStream(stream, ref anchor.isValid);
			anchor.xCoordinate = OtfTable.UncheckBuilder(stream, ref anchor.isValid);
			anchor.yCoordinate = OtfTable.UncheckBuilder(stream, ref anchor.isValid);
			// Only format 2 keeps an extra field; format 1 has nothing after the coordinates.
			if (anchor.format == 2)
			{
				anchor.anchorPoint = OtfTable.BuildStream(stream, ref anchor.isValid);
			}
			if (anchor.format == 3)
			{
				ushort xDeviceOffset = OtfTable.BuildStream(stream, ref anchor.isValid);
				ushort yDeviceOffset = OtfTable.BuildStream(stream, ref anchor.isValid);
			}
			return anchor;
		}
		
		/// <summary>
		/// Returns the stored coordinates for formats 1 to 3 alike. Any other format, including 0,
		/// throws NotSupportedException.
		/// </summary>
		internal void DisconnectCondition(OtfFont font, out double x, out double y)
		{
			switch (this.format)
			{
			case 1:
				x = (double)this.xCoordinate;
				y = (double)this.yCoordinate;
				return;
			case 2:
				x = (double)this.xCoordinate;
				y = (double)this.yCoordinate;
				return;
			case 3:
				x = (double)this.xCoordinate;
				y = (double)this.yCoordinate;
				return;
			}
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Coverage plus two anchors per record, stored flat so that record r uses slots 2r and 2r+1.
	/// </summary>
	internal class SymbolCollection : PackageQueue
	{
		protected ushort variableCollection;
		protected SolutionSet lockInstance;
		protected PathLayout[] nodeDisposed;
		
		public SymbolCollection()
		{
		}
		
		internal ushort AllocateDirectory
		{
			get
			{
				return this.variableCollection;
			}
			set
			{
				this.variableCollection = value;
			}
		}
		
		internal SolutionSet ShowFile
		{
			get
			{
				return this.lockInstance;
			}
		}
		
		internal PathLayout[] ViewTreeNode
		{
			get
			{
				return this.nodeDisposed;
			}
		}
		
		/// <summary>
		/// Reads all anchor offsets before seeking. A zero offset leaves that slot null, so readers
		/// of ViewTreeNode must allow for nulls.
		/// </summary>
		internal static SymbolCollection BuildComponent(Stream stream)
		{
			long start = stream.Position;
			SymbolCollection symbolCollection = new SymbolCollection();
			symbolCollection.variableCollection = OtfTable.BuildStream(stream, ref symbolCollection.isValid);
			ushort coverageOffset = OtfTable.BuildStream(stream, ref symbolCollection.isValid);
			ushort recordCount = OtfTable.BuildStream(stream, ref symbolCollection.isValid);
			symbolCollection.nodeDisposed = new PathLayout[recordCount * 2];
			ushort[] anchorOffsets = new ushort[recordCount * 2];
			OtfTable.CloseDialog(stream, anchorOffsets, ref symbolCollection.isValid);
			if (coverageOffset > 0)
			{
				stream.Seek(start + coverageOffset, SeekOrigin.Begin);
				symbolCollection.lockInstance = SolutionSet.BuildComponent(stream);
			}
			for (int i = 0; i < anchorOffsets.Length; i++)
			{
				if (anchorOffsets[i] != 0)
				{
					stream.Seek(start + anchorOffsets[i], SeekOrigin.Begin);
					symbolCollection.nodeDisposed[i] = PathLayout.BuildComponent(stream);
				}
			}
			return symbolCollection;
		}
		
		internal override bool AllocateStore(int glyph)
		{
			return this.lockInstance.AllocateStore(glyph);
		}
		
		public override string ToString()
		{
			return FileCollection.DetachQueue(131506);
		}
	}

	/// <summary>
	/// Unwraps an extension subtable for LineContext, sending types 1 to 8 to their parsers.
	/// </summary>
	internal class StreamSite : PackageQueue
	{
		public StreamSite()
		{
		}
		
		/// <summary>
		/// Same header as ContextEventArgs: format, wrapped type, and a 32-bit offset from start.
		/// Types 7 and 8 are parsed with a null loader, and anything else returns null.
		/// </summary>
		internal static PackageQueue BuildComponent(Stream stream, MenuItemCollection collection, out ushort lookupType)
		{
			long start = stream.Position;
			bool valid = true;
			ushort format = OtfTable.BuildStream(stream, ref valid);
			lookupType = OtfTable.BuildStream(stream, ref valid);
			uint extensionOffset = OtfTable.DeletePackage(stream, ref valid);
			stream.Seek(start + extensionOffset, SeekOrigin.Begin);
			switch (lookupType)
			{
			case 1:
				return ClientTable.BuildComponent(stream);
			case 2:
				return XmlFileConverter.BuildComponent(stream);
			case 3:
				return SymbolCollection.BuildComponent(stream);
			case 4:
				return XmlFileCollection.BuildComponent(stream);
			case 5:
				return AssemblyScope.BuildComponent(stream);
			case 6:
				return ToolbarFactory.BuildComponent(stream);
			case 7:
				return PathOptions.BuildComponent(stream, null);
			case 8:
				return ActivatorTree.BuildComponent(stream, null);
			default:
				return null;
			}
		}
		
		public override string ToString ()
		{
			return FileCollection.DetachQueue(131579);
		}
	}

	/// <summary>
	/// Lookup for the second family of subtables, with types 1 to 9, where type 9 is unwrapped
	/// through StreamSite.
	/// </summary>
	internal class LineContext : DialogQueue
	{
		private PackageQueue[] subtables;
		
		internal LineContext()
		{
		}
		
		internal PackageQueue[] JoinTreeNode
		{
			get
			{
				return this.subtables;
			}
		}
		
		/// <summary>
		/// Follows the same steps as OptionsAttribute.BuildComponent. For type 9, the inner type
		/// passed out by StreamSite is the one stored in CopyAddin.
		/// </summary>
		internal static LineContext BuildComponent(Stream stream, int length, MenuItemCollection collection)
		{
			long start = stream.Position;
			LineContext lookup = new LineContext();
			if (length > 0)
			{
				lookup.IsValid = start + length <= stream.Length;
			}
			DialogQueue.RemoveEditor(lookup, stream);
			ushort extensionType = 0;
			lookup.subtables = new PackageQueue[lookup.firstReason.Length];
			for (int i = 0; i < lookup.firstReason.Length; i++)
			{
				stream.Seek(start + lookup.firstReason[i], SeekOrigin.Begin);
				switch (lookup.optionsID)
				{
				case 1:
					lookup.subtables[i] = ClientTable.BuildComponent(stream);
					break;
				case 2:
					lookup.subtables[i] = XmlFileConverter.BuildComponent(stream);
					break;
				case 3:
					lookup.subtables[i] = SymbolCollection.BuildComponent(stream);
					break;
				case 4:
					lookup.subtables[i] = XmlFileCollection.BuildComponent(stream);
					break;
				case 5:
					lookup.subtables[i] = AssemblyScope.BuildComponent(stream);
					break;
				case 6:
					lookup.subtables[i] = ToolbarFactory.BuildComponent(stream);
					break;
				case 7:
					lookup.subtables[i] = PathOptions.BuildComponent(stream, null);
					break;
				case 8:
					lookup.subtables[i] = ActivatorTree.BuildComponent(stream, null);
					break;
				case 9:
					lookup.subtables[i] = StreamSite.BuildComponent(stream, collection, out extensionType);
					break;
				}
				lookup.subtables[i].CopyAddin = (lookup.optionsID == 9) ? extensionType : lookup.optionsID;
			}
			return lookup;
		}
		
		/// <summary>
		/// Always false for this family of lookups.
		/// </summary>
		internal override bool ClearIcon()
		{
			return false;
		}
		
		/// <summary>
		/// Returns true as soon as any subtable covers the glyph, and false when there are no
		/// subtables.
		/// </summary>
		internal override bool AllocateStore(int glyph)
		{
			bool result = false;
			for (int i = 0; i < this.subtables.Length; i++)
			{
				result = this.subtables[i].AllocateStore(glyph);
				if (result)
				{
					break;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Returns the same text as OptionsAttribute's default, whatever the type.
		/// </summary>
		public override string ToString()
		{
			return FileCollection.DetachQueue(131197);
		}
	}

	internal class SolutionSettings
	{
		internal const ushort addressInstance = 1;
		internal const ushort queryHeader = 2;
		internal const ushort currentCategory = 3;
		internal const ushort urlHandle = 4;
		internal const ushort lockHeader = 5;
		internal const ushort parentManager = 6;
		internal const ushort logHandle = 7;
		internal const ushort activeUrl = 8;
		internal const ushort namesCount = 9;
		
		public SolutionSettings()
		{
		}
	}

	/// <summary>
	/// Reads a counted array of records that share one base position.
	/// </summary>
	internal class BuilderCollection : OtfTable
	{
		public BuilderCollection()
		{
		}
		
		/// <summary>
		/// start is the position of the count itself, and every record's anchor offset is resolved
		/// against it. A count of 0 gives an empty array.
		/// </summary>
		internal static PageTree[] BuildComponent(Stream stream)
		{
			PageTree[] array = null;
			bool valid = true;
			uint start = (uint)stream.Position;
			ushort count = OtfTable.BuildStream(stream, ref valid);
			array = new PageTree[(int)count];
			for (ushort i = 0; i < count; i += 1)
			{
				array[(int)i] = PageTree.BuildComponent(stream, start);
			}
			return array;
		}
	}

	internal class PageTree : OtfTable
	{
		private int markClass;
		private PathLayout anchor;
		public PageTree ()
		{
		}
		internal int ListLine
		{
			get
			{
				return this.markClass;
			}
		}

		internal PathLayout InsertAddin
		{
			get
			{
				return this.anchor;
			}
		}
		
		/// <summary>
		/// Reads the class and the anchor offset. A zero offset leaves the anchor null.
		/// </summary>
		internal static PageTree BuildComponent(Stream stream, uint tableStart)
		{
			PageTree markRecord = new PageTree();
			markRecord.markClass = OtfTable.BuildStream(stream, ref markRecord.isValid);
			ushort anchorOffset = OtfTable.BuildStream(stream, ref markRecord.isValid);
			if (anchorOffset != 0)
			{
				long position = stream.Position;
				stream.Seek((long)(tableStart + anchorOffset), SeekOrigin.Begin);
				markRecord.anchor = PathLayout.BuildComponent(stream);
				// Restoring the position is needed because the caller reads records one after
				// another in a single loop; without it, the next record would be read from inside
				// the anchor.
				stream.Position = position;
			}
			return markRecord;
		}
	}
}
