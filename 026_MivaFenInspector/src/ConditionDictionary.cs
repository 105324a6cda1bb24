/*
 * Holds the settings for a symbol made of a main text and an optional add-on text, and draws that
 * symbol. RegisterProcess fills three tables of byte patterns and a per-character cache of drawing
 * entries. Text flows from ListXmlFile (prefix, main text, optional check character) to
 * ChangeMemory (shifts the first part by a pattern row) to AttachSelection (adds edge characters).
 * NavigateActivity then draws each resulting character as rectangles through DisableToolbar, draws
 * the readable text groups, and ends with UpdateSolution for the add-on. GenerateBuilder,
 * ReduceOptions and ViewMenuItem compute width and height from the same values, and all of them
 * rely on the tables filled by RegisterProcess.
 */
using System;
using System.Text;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Most numbers and characters used here are read through PaneManagerContextEditor.SaveLine
	/// (integers) and AttachDrive (doubles), so the comments below describe comparisons against
	/// those read values rather than literal numbers.
	/// </summary>
	public abstract class ConditionDictionary : SolutionEventArgs
	{
		/// <summary>
		/// Backs ToggleEditor; NavigateActivity reads it to decide whether the lead text keeps the
		/// full top and height or is moved down by part of the font height.
		/// </summary>
		private Boolean childLog;

		public ConditionDictionary()
		{
			// node is the magnitude that DisableToolbar applies as +node or -node, depending on
			// the character being drawn.
			node = PaneManagerContextEditor.AttachDrive(1290896);
			childLog = PaneManagerContextEditor.SaveLine(1290904) != 0;
		}

		/// <summary>
		/// The text is passed to the base constructor, which presumably stores it in logAvailable,
		/// the main text that ListXmlFile and the checksum read.
		/// </summary>
		public ConditionDictionary(String lineAvailable) : base(lineAvailable)
		{
			node = PaneManagerContextEditor.AttachDrive(1290908);
			childLog = PaneManagerContextEditor.SaveLine(1290916) != 0;
		}

		public Boolean ToggleEditor
		{
			get { return childLog; }
			set { childLog = value; }
		}

		/// <summary>
		/// Gets and sets the add-on text.
		/// </summary>
		public String SelectAddin
		{
			get { return urlPosition; }
			set
			{
				// Validation runs only for a non-null value longer than a read length; for null, a
				// read flag decides whether the block is entered, and any value that skips the
				// block is stored unchecked.
				if (value == null ? PaneManagerContextEditor.SaveLine(1288772) != 0 : value.Length > PaneManagerContextEditor.SaveLine(1288768))
				{
					for (Int32 i = PaneManagerContextEditor.SaveLine(1288776); i < value.Length; i += PaneManagerContextEditor.SaveLine(1288784))
					{
						// Each character must occur in activeLog, which RegisterProcess sets; a
						// character that IndexOf cannot find makes the setter throw before
						// anything is stored.
						if (activeLog.IndexOf(value[i]) == PaneManagerContextEditor.SaveLine(1288780))
						{
							throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(54741), IconConverterContextEditor.NavigateXmlFile(54762));
						}
					}

					// A second check rejects values by length alone, comparing the length against
					// two read lengths; the field keeps its old value when either check throws.
					if (value.Length == PaneManagerContextEditor.SaveLine(1288788) ? PaneManagerContextEditor.SaveLine(1288800) != 0 : (value.Length == PaneManagerContextEditor.SaveLine(1288792) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1288796))
					{
						throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(54741), IconConverterContextEditor.NavigateXmlFile(54837));
					}
				}

				urlPosition = value;
			}
		}

		/// <summary>
		/// idSet is the placement mode that UpdateSolution uses to position the add-on bars and
		/// text; RegisterProcess overwrites it, so a value set before that call is lost.
		/// </summary>
		public MemoryConverter ClearFunction
		{
			get { return idSet; }
			set { idSet = value; }
		}

		public Double HideNetwork
		{
			get { return nameDisposed; }
			set
			{
				// Values that fall on one side of a read bound throw; an accepted value becomes
				// the bar height that UpdateSolution uses for the add-on.
				if ((value <= PaneManagerContextEditor.AttachDrive(1288804) ? 0 : 1) == PaneManagerContextEditor.SaveLine(1288812))
				{
					throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(54912), IconConverterContextEditor.NavigateXmlFile(54953));
				}

				nameDisposed = value;
			}
		}

		/// <summary>
		/// Add-on text; BatchBuildAssistant, UpdateImage, ViewMenuItem and UpdateSolution all read
		/// it.
		/// </summary>
		protected String urlPosition;
		protected MemoryConverter idSet;
		protected Double nameDisposed;
		private Double node;
		protected Int32 namesID;
		protected Int32 syncObjectEnabled;
		/// <summary>
		/// Width per character for the readable digit groups; NavigateActivity multiplies it by the
		/// scale and by a character count.
		/// </summary>
		private Int32 parentColor;
		protected Boolean generatorID;
		protected Boolean @lock;
		protected Char captionDisposed;
		/// <summary>
		/// Pattern rows indexed by the first character of the encoded text, in ChangeMemory.
		/// </summary>
		private byte[][] managerCount;
		/// <summary>
		/// Pattern rows for add-on text of one length; previousNode serves every other length, and
		/// BatchBuildAssistant picks the row in both cases.
		/// </summary>
		private byte[][] rootLock;
		private byte[][] previousNode;
		/// <summary>
		/// Gap before the add-on, in unscaled units; ViewMenuItem adds it and UpdateSolution
		/// subtracts it again.
		/// </summary>
		private Double categoryCollection;

		/// <summary>
		/// Resets every setting to its default, including the edge characters, the allowed add-on
		/// characters in activeLog and both mode fields, and then builds the pattern tables and the
		/// character cache.
		/// </summary>
		protected override void RegisterProcess()
		{
			parentColor = PaneManagerContextEditor.SaveLine(1288816);
			categoryCollection = PaneManagerContextEditor.AttachDrive(1288820);
			nextMessage.SaveEmulator = PaneManagerContextEditor.AttachDrive(1288828);
			timerEnabled = (Char)PaneManagerContextEditor.SaveLine(1288836);
			captionDisposed = (Char)PaneManagerContextEditor.SaveLine(1288840);
			parentManager = (Char)PaneManagerContextEditor.SaveLine(1288844);
			activeLog = IconConverterContextEditor.NavigateXmlFile(54307);
			pathDisposed = PaneManagerContextEditor.AttachDrive(1288848);
			syncObjectID = PaneManagerContextEditor.SaveLine(1288856) != 0;
			currentPropStore = PaneManagerContextEditor.SaveLine(1288860) != 0;
			captionInitialized = (MemoryConverter)PaneManagerContextEditor.SaveLine(1288864);
			idSet = (MemoryConverter)PaneManagerContextEditor.SaveLine(1288868);

			managerCount = new byte[PaneManagerContextEditor.SaveLine(1288872)][];
			// The first row is a zero-filled array, so for that row ChangeMemory adds nothing to
			// the character values.
			managerCount[PaneManagerContextEditor.SaveLine(1288876)] = new byte[PaneManagerContextEditor.SaveLine(1288880)];
			managerCount[PaneManagerContextEditor.SaveLine(1288884)] = LoadPattern(1288888);
			managerCount[PaneManagerContextEditor.SaveLine(1288899)] = LoadPattern(1288903);
			managerCount[PaneManagerContextEditor.SaveLine(1288914)] = LoadPattern(1288918);
			managerCount[PaneManagerContextEditor.SaveLine(1288929)] = LoadPattern(1288933);
			managerCount[PaneManagerContextEditor.SaveLine(1288944)] = LoadPattern(1288948);
			managerCount[PaneManagerContextEditor.SaveLine(1288959)] = LoadPattern(1288963);
			managerCount[PaneManagerContextEditor.SaveLine(1288974)] = LoadPattern(1288978);
			managerCount[PaneManagerContextEditor.SaveLine(1288989)] = LoadPattern(1288993);
			managerCount[PaneManagerContextEditor.SaveLine(1289004)] = LoadPattern(1289008);

			// Each row here is zero-filled apart from one or two entries written by CreatePattern.
			rootLock = new byte[PaneManagerContextEditor.SaveLine(1289019)][];
			rootLock[PaneManagerContextEditor.SaveLine(1289023)] = new byte[PaneManagerContextEditor.SaveLine(1289027)];
			rootLock[PaneManagerContextEditor.SaveLine(1289031)] = CreatePattern(1289035, 1);
			rootLock[PaneManagerContextEditor.SaveLine(1289047)] = CreatePattern(1289051, 1);
			rootLock[PaneManagerContextEditor.SaveLine(1289063)] = CreatePattern(1289067, 2);

			previousNode = new byte[PaneManagerContextEditor.SaveLine(1289087)][];
			previousNode[PaneManagerContextEditor.SaveLine(1289091)] = CreatePattern(1289095, 2);
			previousNode[PaneManagerContextEditor.SaveLine(1289115)] = CreatePattern(1289119, 2);
			previousNode[PaneManagerContextEditor.SaveLine(1289139)] = CreatePattern(1289143, 2);
			previousNode[PaneManagerContextEditor.SaveLine(1289163)] = CreatePattern(1289167, 2);
			previousNode[PaneManagerContextEditor.SaveLine(1289187)] = CreatePattern(1289191, 2);
			previousNode[PaneManagerContextEditor.SaveLine(1289211)] = CreatePattern(1289215, 2);
			previousNode[PaneManagerContextEditor.SaveLine(1289235)] = CreatePattern(1289239, 2);
			previousNode[PaneManagerContextEditor.SaveLine(1289259)] = CreatePattern(1289263, 2);
			previousNode[PaneManagerContextEditor.SaveLine(1289283)] = CreatePattern(1289287, 2);
			previousNode[PaneManagerContextEditor.SaveLine(1289307)] = CreatePattern(1289311, 2);

			// Each call adds one cache entry; the call with count 2 builds a sparse pattern, while
			// the others copy the bytes as stored.
			AddSymbol(1289331, 0);
			AddSymbol(1289353, 0);
			AddSymbol(1289375, 0);
			AddSymbol(1289397, 0);
			AddSymbol(1289419, 0);
			AddSymbol(1289441, 0);
			AddSymbol(1289463, 0);
			AddSymbol(1289485, 0);
			AddSymbol(1289507, 0);
			AddSymbol(1289529, 0);
			AddSymbol(1289551, 0);
			AddSymbol(1289573, 0);
			AddSymbol(1289595, 0);
			AddSymbol(1289617, 0);
			AddSymbol(1289639, 0);
			AddSymbol(1289661, 0);
			AddSymbol(1289683, 0);
			AddSymbol(1289705, 0);
			AddSymbol(1289727, 0);
			AddSymbol(1289749, 0);
			AddSymbol(1289771, 0);
			AddSymbol(1289792, 0);
			AddSymbol(1289813, 0);
			AddSymbol(1289834, 0);
			AddSymbol(1289855, 0);
			AddSymbol(1289876, 0);
			AddSymbol(1289897, 0);
			AddSymbol(1289918, 0);
			AddSymbol(1289939, 0);
			AddSymbol(1289960, 0);
			AddSymbol(1289981, 0);
			AddSymbol(1290001, 2);
			AddSymbol(1290033, 0);
			AddSymbol(1290053, 0);
			AddSymbol(1290076, 0);
		}

		/// <summary>
		/// Reads the length at offset, then copies that many bytes starting at offset + 4 through
		/// ToggleDatabase.
		/// </summary>
		private Byte[] LoadPattern(Int32 offset)
		{
			Byte[] pattern = new Byte[PaneManagerContextEditor.SaveLine(offset)];
			PaneManagerContextEditor.ToggleDatabase(pattern, offset + 4);
			return pattern;
		}

		/// <summary>
		/// Creates a zero-filled array of the length read at offset and writes count index/value
		/// pairs 8 apart; for offset 1290013 and count 2, the pairs are read at 1290017/1290021 and
		/// 1290025/1290029.
		/// </summary>
		private Byte[] CreatePattern(Int32 offset, Int32 count)
		{
			Byte[] pattern = new Byte[PaneManagerContextEditor.SaveLine(offset)];
			for (Int32 i = 0; i < count; i++)
			{
				pattern[PaneManagerContextEditor.SaveLine(offset + 4 + 8 * i)] = (Byte)PaneManagerContextEditor.SaveLine(offset + 8 + 8 * i);
			}

			return pattern;
		}

		/// <summary>
		/// Reads the key at offset, the symbol at offset + 4, the width at offset + 8 and the
		/// pattern from offset + 12, so the entry at 1290001 with count 2 ends exactly where the
		/// entry at 1290033 begins.
		/// </summary>
		private void AddSymbol(Int32 offset, Int32 count)
		{
			Char key = (Char)PaneManagerContextEditor.SaveLine(offset);
			Char symbol = (Char)PaneManagerContextEditor.SaveLine(offset + 4);
			Int32 width = PaneManagerContextEditor.SaveLine(offset + 8);
			Byte[] pattern = count > 0 ? CreatePattern(offset + 12, count) : LoadPattern(offset + 12);
			variableCache[key] = new ServerScope(symbol, width, pattern);
		}

		/// <summary>
		/// Returns a fixed slice of the ListXmlFile text, the lead part that is measured and drawn
		/// apart from the bars; Substring throws if the text is too short for that slice.
		/// </summary>
		protected virtual String AttachStream()
		{
			String inputStream = ListXmlFile();
			return inputStream.Substring(PaneManagerContextEditor.SaveLine(1290096), PaneManagerContextEditor.SaveLine(1290100));
		}

		/// <summary>
		/// For some caption modes it adds the measured widths of the lead text and the check text
		/// to the base width; it always adds the add-on width from ViewMenuItem.
		/// </summary>
		protected override Double GenerateBuilder()
		{
			Double result = base.GenerateBuilder();
			if ((Int32)captionInitialized == PaneManagerContextEditor.SaveLine(1290104) ? PaneManagerContextEditor.SaveLine(1290112) != 0 : (Int32)captionInitialized == PaneManagerContextEditor.SaveLine(1290108))
			{
				String id = AttachStream();
				if (id.Length > PaneManagerContextEditor.SaveLine(1290116))
				{
					result += nextMessage.DetachVector(id);
				}

				// With generatorID set, the measured string is the whole RebuildConnection array,
				// including elements that were never assigned, so its length does not depend on
				// the text.
				if (generatorID)
				{
					Char[] dump = RebuildConnection();
					result += nextMessage.DetachVector(new String(dump));
				}
				else
				{
					if (id.Length > PaneManagerContextEditor.SaveLine(1290120))
					{
						result += nextMessage.DetachVector(id);
					}
				}
			}

			result += ViewMenuItem();
			return result;
		}

		/// <summary>
		/// Starts from the bar height plus the scaled top and bottom margins, then adds all or part
		/// of the font height for the caption modes that place text.
		/// </summary>
		protected override Double ReduceOptions()
		{
			Double result = nextWindow + (CopyMenu + IncreaseCommand) * reasonToken;
			// The unsigned casts make any negative mode value compare as larger than the read
			// threshold.
			if ((UInt32)(Int32)captionInitialized > (UInt32)PaneManagerContextEditor.SaveLine(1290124))
			{
				Double margin = nextMessage.SaveEmulator;
				if ((Int32)captionInitialized == PaneManagerContextEditor.SaveLine(1290128) ? PaneManagerContextEditor.SaveLine(1290136) != 0 : (Int32)captionInitialized == PaneManagerContextEditor.SaveLine(1290132))
				{
					result += margin;
				}

				if ((Int32)captionInitialized == PaneManagerContextEditor.SaveLine(1290140) ? PaneManagerContextEditor.SaveLine(1290148) != 0 : (Int32)captionInitialized == PaneManagerContextEditor.SaveLine(1290144))
				{
					result += margin / PaneManagerContextEditor.AttachDrive(1290152);
				}
			}

			return result;
		}

		protected internal override Char[] RebuildConnection()
		{
			return RebuildConnection(logAvailable);
		}

		/// <summary>
		/// Computes a weighted sum of the prefix plus the main text, read from the end backwards;
		/// the weight alternates between two read values as change flips, and each character is
		/// turned into a number by subtracting a base character.
		/// </summary>
		protected Char[] RebuildConnection(String lineAvailable)
		{
			Char[] result = new Char[PaneManagerContextEditor.SaveLine(1290160)];
			Int32 content = PaneManagerContextEditor.SaveLine(1290164);
			Boolean change = PaneManagerContextEditor.SaveLine(1290168) != 0;
			String text1 = String.Concat(RemoveImage(), lineAvailable);
			for (Int32 i = text1.Length - PaneManagerContextEditor.SaveLine(1290172); (i < PaneManagerContextEditor.SaveLine(1290196) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1290200); i -= PaneManagerContextEditor.SaveLine(1290192))
			{
				Int32 pos = change ? PaneManagerContextEditor.SaveLine(1290180) : PaneManagerContextEditor.SaveLine(1290176);
				Int32 value = text1[i] - PaneManagerContextEditor.SaveLine(1290184);
				content += value * pos;
				change = (change ? 1 : 0) == PaneManagerContextEditor.SaveLine(1290188);
			}

			// The remainder of the sum picks the result: one remainder maps to a fixed character,
			// and any other is turned into a character offset by the difference between a read
			// value and that remainder.
			if (content % PaneManagerContextEditor.SaveLine(1290204) == PaneManagerContextEditor.SaveLine(1290208))
			{
				result[PaneManagerContextEditor.SaveLine(1290212)] = (Char)PaneManagerContextEditor.SaveLine(1290216);
			}
			else
			{
				result[PaneManagerContextEditor.SaveLine(1290220)] = (Char)(PaneManagerContextEditor.SaveLine(1290224) + (PaneManagerContextEditor.SaveLine(1290228) - content % PaneManagerContextEditor.SaveLine(1290232)));
			}

			return result;
		}

		/// <summary>
		/// Appends to the prefix and main text the check characters taken from the
		/// RebuildConnection array at a read start and stride, but only when syncObjectID is set.
		/// </summary>
		protected override String ListXmlFile()
		{
			Char[] dump = null;
			String result = "";
			if (syncObjectID)
			{
				dump = RebuildConnection();
				for (Int32 i = PaneManagerContextEditor.SaveLine(1290236); i < dump.Length; i += PaneManagerContextEditor.SaveLine(1290240))
				{
					result += dump[i];
				}
			}

			return RemoveImage() + logAvailable + result;
		}

		/// <summary>
		/// Hook for a prefix; it is empty here, and any override changes both the checksum input
		/// and the drawn text.
		/// </summary>
		protected virtual String RemoveImage()
		{
			return "";
		}

		protected override String AttachSelection()
		{
			// Edge characters are added only when namesLength is set and the character is not
			// zero; the count of repeats is a read value.
			String prefix = timerEnabled != 0 && namesLength ? new String(timerEnabled, PaneManagerContextEditor.SaveLine(1290244)) : "";
			String suffix = parentManager != 0 && namesLength ? new String(parentManager, PaneManagerContextEditor.SaveLine(1290248)) : "";
			String input = ListXmlFile();
			String result = prefix + ChangeMemory(input) + suffix;
			return result;
		}

		/// <summary>
		/// Shifts the characters up to index mb by the byte at the matching place in the
		/// managerCount row chosen by the first character, inserts captionDisposed, and then copies
		/// the rest of the input unchanged.
		/// </summary>
		protected override String ChangeMemory(String lineAvailable)
		{
			StringBuilder result = new StringBuilder();
			// A first character whose offset lies outside the managerCount rows throws
			// IndexOutOfRangeException.
			Int32 cb = lineAvailable[PaneManagerContextEditor.SaveLine(1290252)] - PaneManagerContextEditor.SaveLine(1290256);
			Byte[] matrix = managerCount[cb];
			Int32 mb = (lineAvailable.Length - PaneManagerContextEditor.SaveLine(1290260)) / PaneManagerContextEditor.SaveLine(1290264);
			for (Int32 i = PaneManagerContextEditor.SaveLine(1290268); (i > mb ? 1 : 0) == PaneManagerContextEditor.SaveLine(1290284); i += PaneManagerContextEditor.SaveLine(1290280))
			{
				Int32 value = lineAvailable[i] - PaneManagerContextEditor.SaveLine(1290272);
				value += matrix[i - PaneManagerContextEditor.SaveLine(1290276)];
				result.Append((Char)value);
			}

			result.Append(captionDisposed);
			result.Append(lineAvailable.Substring(mb + PaneManagerContextEditor.SaveLine(1290288)));
			return result.ToString();
		}

		/// <summary>
		/// Derives the pattern row index for the add-on: one length is parsed as a whole number and
		/// reduced modulo a read value, another uses a weighted sum of alternate digits, and any
		/// other length keeps the default.
		/// </summary>
		private Int32 BatchBuildAssistant()
		{
			Int32 result = PaneManagerContextEditor.SaveLine(1290292);
			if (urlPosition.Length == PaneManagerContextEditor.SaveLine(1290296))
			{
				// Int32.Parse throws on characters that are not digits; the SelectAddin setter
				// limits the characters only when its length check lets validation run.
				Int32 value = Int32.Parse(urlPosition);
				result = value % PaneManagerContextEditor.SaveLine(1290300);
			}

			if (urlPosition.Length == PaneManagerContextEditor.SaveLine(1290304))
			{
				Int32 cb0 = urlPosition[PaneManagerContextEditor.SaveLine(1290308)] - PaneManagerContextEditor.SaveLine(1290312);
				Int32 cb1 = urlPosition[PaneManagerContextEditor.SaveLine(1290316)] - PaneManagerContextEditor.SaveLine(1290320);
				Int32 cb2 = urlPosition[PaneManagerContextEditor.SaveLine(1290324)] - PaneManagerContextEditor.SaveLine(1290328);
				Int32 cb3 = urlPosition[PaneManagerContextEditor.SaveLine(1290332)] - PaneManagerContextEditor.SaveLine(1290336);
				Int32 cb4 = urlPosition[PaneManagerContextEditor.SaveLine(1290340)] - PaneManagerContextEditor.SaveLine(1290344);
				Int32 value = (cb0 + cb2 + cb4) * PaneManagerContextEditor.SaveLine(1290348);
				Int32 value1 = (cb1 + cb3) * PaneManagerContextEditor.SaveLine(1290352);
				result = (value + value1) % PaneManagerContextEditor.SaveLine(1290356);
			}

			return result;
		}

		/// <summary>
		/// Builds the add-on symbol string: a leading character, then each add-on character shifted
		/// by the selected row, with a separator added only at the positions the loop condition
		/// selects.
		/// </summary>
		private String UpdateImage()
		{
			StringBuilder result = new StringBuilder();
			result.Append((Char)PaneManagerContextEditor.SaveLine(1290360));
			Int32 index = BatchBuildAssistant();
			// The row table depends on the add-on length, and the row index comes from
			// BatchBuildAssistant; a row shorter than the add-on text throws.
			Byte[] matrix = urlPosition.Length == PaneManagerContextEditor.SaveLine(1290364) ? rootLock[index] : previousNode[index];
			for (Int32 i = PaneManagerContextEditor.SaveLine(1290368); i < urlPosition.Length; i += PaneManagerContextEditor.SaveLine(1290388))
			{
				Int32 value = urlPosition[i] - PaneManagerContextEditor.SaveLine(1290372);
				value += matrix[i];
				result.Append((Char)value);
				if ((i == urlPosition.Length - PaneManagerContextEditor.SaveLine(1290376) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1290380))
				{
					result.Append((Char)PaneManagerContextEditor.SaveLine(1290384));
				}
			}

			return result.ToString();
		}

		/// <summary>
		/// Returns the add-on width: the scaled sum of the width of each cache entry, plus the
		/// leading gap and the right margin, or the read default when no add-on text passes the
		/// length check.
		/// </summary>
		private Double ViewMenuItem()
		{
			Double result = PaneManagerContextEditor.AttachDrive(1290392);
			if (urlPosition == null ? PaneManagerContextEditor.SaveLine(1290404) != 0 : urlPosition.Length > PaneManagerContextEditor.SaveLine(1290400))
			{
				String macro = UpdateImage();
				for (Int32 i = PaneManagerContextEditor.SaveLine(1290408); i < macro.Length; i += PaneManagerContextEditor.SaveLine(1290420))
				{
					// Every character of the UpdateImage string must have a cache entry, or
					// RebuildAddin is called on a missing element.
					ServerScope element = variableCache[macro[i]];
					result += element.RebuildAddin(PaneManagerContextEditor.AttachDrive(1290412)) * reasonToken;
				}

				result = result + categoryCollection * reasonToken + AttachReference * reasonToken;
			}

			return result;
		}

		/// <summary>
		/// Draws the whole symbol: the bars for each encoded character, then the lead text, the
		/// digit groups, the check text and finally the add-on.
		/// </summary>
		protected internal override void NavigateActivity()
		{
			Double scale = reasonToken;
			Double barHeight = nextWindow;
			Double height = ReduceOptions();
			Double width = EnableProject;
			Double textWidth = PaneManagerContextEditor.AttachDrive(1290424);
			Double fontHeight = PaneManagerContextEditor.AttachDrive(1290432);
			String text = ListXmlFile();
			textWidth = nextMessage.DetachVector(text);
			fontHeight = nextMessage.SaveEmulator;
			// In one group of caption modes, the base class draws the main symbol and only the
			// add-on is drawn here, with its height reduced by the margins.
			if ((Int32)captionInitialized == PaneManagerContextEditor.SaveLine(1290440) ? PaneManagerContextEditor.SaveLine(1290452) != 0 : ((Int32)captionInitialized == PaneManagerContextEditor.SaveLine(1290444) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1290448))
			{
				base.NavigateActivity();
				UpdateSolution(height - (CopyMenu + IncreaseCommand) * scale, fontHeight);
			}
			else
			{
				String encoded = AttachSelection();
				Double symbolWidth = EditStream();
				// Leaves the method when EditStream returns the read value, so nothing is drawn,
				// not even the add-on.
				if (symbolWidth == PaneManagerContextEditor.AttachDrive(1290456))
				{
					return;
				}

				Double top = nextVersion + CopyMenu * scale;
				if (activeWindow != null)
				{
					// The background rectangle is filled only when activeWindow is set.
					syncObject.RebuildAddin(managerSet, nextVersion, width, height, activeWindow);
				}

				height -= (CopyMenu + IncreaseCommand) * scale;
				Double leadWidth = nextMessage.DetachVector(AttachStream());
				Double checkWidth = PaneManagerContextEditor.AttachDrive(1290464);
				if (generatorID)
				{
					Char[] dump = RebuildConnection();
					checkWidth = nextMessage.DetachVector(new String(dump));
				}

				Double position = leadWidth + CopyRegistry * scale;
				Double advance = PaneManagerContextEditor.AttachDrive(1290472);
				Double extension = PaneManagerContextEditor.AttachDrive(1290480);
				Double offset = PaneManagerContextEditor.AttachDrive(1290488);
				for (Int32 index = PaneManagerContextEditor.SaveLine(1290496); index < encoded.Length; index += PaneManagerContextEditor.SaveLine(1290544))
				{
					// The first and last characters, and the middle one when @lock is set, keep
					// the full bar height; the others are shortened by part of the font height to
					// leave room for text.
					if (index == 0 || index == encoded.Length - PaneManagerContextEditor.SaveLine(1290500) ? PaneManagerContextEditor.SaveLine(1290512) != 0 : (!@lock ? PaneManagerContextEditor.SaveLine(1290508) != 0 : index == encoded.Length / PaneManagerContextEditor.SaveLine(1290504)))
					{
						extension = PaneManagerContextEditor.AttachDrive(1290516);
					}
					else
					{
						extension = fontHeight / PaneManagerContextEditor.AttachDrive(1290524);
					}

					// In one caption mode the bars are also moved down by part of the font height,
					// so the text can sit above them.
					if ((Int32)captionInitialized == PaneManagerContextEditor.SaveLine(1290532))
					{
						offset = extension + fontHeight / PaneManagerContextEditor.AttachDrive(1290536);
					}

					// DisableToolbar returns how far it advanced, so each character starts where
					// the previous one ended.
					advance = DisableToolbar(encoded[index], position, top + offset, barHeight - extension, scale);
					position += advance;
				}

				ActivityContext alignment = (ActivityContext)((Int32)captionInitialized == PaneManagerContextEditor.SaveLine(1290548) ? PaneManagerContextEditor.SaveLine(1290556) : PaneManagerContextEditor.SaveLine(1290552));
				Double textTop, textHeight;
				if (leadWidth > PaneManagerContextEditor.AttachDrive(1290560))
				{
					// With childLog set the lead text uses the full top and height; otherwise it
					// is moved down and shortened by the font height.
					textTop = childLog ? top : top + fontHeight / PaneManagerContextEditor.AttachDrive(1290568);
					textHeight = childLog ? height : height - fontHeight;
					syncObject.ReplaceComponent(AttachStream(), nextMessage, managerSet + CopyRegistry * scale, textTop, leadWidth, textHeight, leadWidth, (QueueEditor)PaneManagerContextEditor.SaveLine(1290576), alignment, keywordsCollection, (MenuType)null);
				}

				Double gap = PaneManagerContextEditor.AttachDrive(1290580) * scale;
				// Splits the text into two groups: the first has syncObjectEnabled characters
				// after a start index that depends on whether lead text exists, and the second
				// holds everything after it.
				if (@lock)
				{
					Int32 start = leadWidth > PaneManagerContextEditor.AttachDrive(1290588) ? PaneManagerContextEditor.SaveLine(1290600) : PaneManagerContextEditor.SaveLine(1290596);
					Double groupWidth = parentColor * scale * namesID;
					String leftGroup = text.Substring(start, syncObjectEnabled);
					textWidth = nextMessage.DetachVector(leftGroup);
					syncObject.ReplaceComponent(leftGroup, nextMessage, managerSet + CopyRegistry * scale + leadWidth + gap, top, groupWidth, height, textWidth, alignment, keywordsCollection, (MenuType)null);
					String rightGroup = text.Substring(syncObjectEnabled + start);
					if (generatorID)
					{
						// With generatorID set, the check character is cut from the right group so
						// that it is drawn only by the check-text step below.
						rightGroup = rightGroup.Substring(PaneManagerContextEditor.SaveLine(1290604), rightGroup.Length - PaneManagerContextEditor.SaveLine(1290608));
					}

					textWidth = nextMessage.DetachVector(rightGroup);
					syncObject.ReplaceComponent(rightGroup, nextMessage, managerSet + CopyRegistry * scale + leadWidth + gap + groupWidth + gap + scale, top, groupWidth, height, textWidth, alignment, keywordsCollection, (MenuType)null);
				}
				else
				{
					// Without grouping, the width comes from a character count read from
					// versionInitialized plus one gap.
					textWidth = parentColor * scale * versionInitialized[PaneManagerContextEditor.SaveLine(1290612)] + gap;
					String digits = text;
					if (leadWidth > PaneManagerContextEditor.AttachDrive(1290616))
					{
						digits = digits.Substring(PaneManagerContextEditor.SaveLine(1290624));
					}

					if (generatorID)
					{
						digits = digits.Substring(PaneManagerContextEditor.SaveLine(1290628), digits.Length - PaneManagerContextEditor.SaveLine(1290632));
					}

					syncObject.ReplaceComponent(digits, nextMessage, managerSet + CopyRegistry * scale + leadWidth + PaneManagerContextEditor.AttachDrive(1290636) + gap, top, textWidth, height, textWidth, alignment, keywordsCollection, (MenuType)null);
				}

				if (generatorID)
				{
					ActivityContext checkAlignment = (ActivityContext)((Int32)captionInitialized == PaneManagerContextEditor.SaveLine(1290644) ? PaneManagerContextEditor.SaveLine(1290652) : PaneManagerContextEditor.SaveLine(1290648));
					// Calls base.GenerateBuilder directly, so the width without the lead, check
					// and add-on parts places the check text just past the main bars.
					Double checkLeft = base.GenerateBuilder() - (CopyRegistry + AttachReference) * scale;
					String checkText = text.Substring(text.Length - PaneManagerContextEditor.SaveLine(1290656));
					syncObject.ReplaceComponent(checkText, nextMessage, managerSet + CopyRegistry * scale + leadWidth + checkLeft, top + fontHeight / PaneManagerContextEditor.AttachDrive(1290660), checkWidth, height - fontHeight, checkWidth, (QueueEditor)PaneManagerContextEditor.SaveLine(1290668), checkAlignment, keywordsCollection, (MenuType)null);
				}

				// The add-on is drawn last, using the height after the margins were removed.
				UpdateSolution(height, fontHeight);
			}
		}

		/// <summary>
		/// Draws one character as alternating rectangles taken from its cache entry and returns the
		/// total horizontal distance used.
		/// </summary>
		internal override Double DisableToolbar(Char lineAvailable, Double managerInitialized, Double activeMessage, Double lastPropStore, Double childVariable)
		{
			Int32 result = PaneManagerContextEditor.SaveLine(1290672);
			Double direction = PaneManagerContextEditor.AttachDrive(1290676);
			Char ch = lineAvailable;
			// Certain characters choose a direction of +node or -node and a starting sign for the
			// per-bar adjustment; any other character keeps the read defaults.
			if (ch == PaneManagerContextEditor.SaveLine(1290692))
			{
				direction = node;
				result = PaneManagerContextEditor.SaveLine(1290744);
			}
			else if (ch == PaneManagerContextEditor.SaveLine(1290696))
			{
				direction = node;
				result = PaneManagerContextEditor.SaveLine(1290748);
			}
			else if (ch == PaneManagerContextEditor.SaveLine(1290700))
			{
				direction = -node;
				result = PaneManagerContextEditor.SaveLine(1290752);
			}
			else if (ch == PaneManagerContextEditor.SaveLine(1290704))
			{
				direction = -node;
				result = PaneManagerContextEditor.SaveLine(1290756);
			}
			else if (ch == PaneManagerContextEditor.SaveLine(1290708))
			{
				direction = -node;
				result = PaneManagerContextEditor.SaveLine(1290760);
			}
			else if (ch == PaneManagerContextEditor.SaveLine(1290712))
			{
				direction = -node;
				result = PaneManagerContextEditor.SaveLine(1290764);
			}
			else if (ch == PaneManagerContextEditor.SaveLine(1290720))
			{
				direction = node;
				result = PaneManagerContextEditor.SaveLine(1290768);
			}
			else if (ch == PaneManagerContextEditor.SaveLine(1290724))
			{
				direction = node;
				result = PaneManagerContextEditor.SaveLine(1290772);
			}
			else if (ch == PaneManagerContextEditor.SaveLine(1290728))
			{
				direction = -node;
				result = PaneManagerContextEditor.SaveLine(1290776);
			}
			else if (ch == PaneManagerContextEditor.SaveLine(1290732))
			{
				direction = -node;
				result = PaneManagerContextEditor.SaveLine(1290780);
			}
			else if (ch == PaneManagerContextEditor.SaveLine(1290736))
			{
				direction = node;
				result = PaneManagerContextEditor.SaveLine(1290784);
			}
			else if (ch == PaneManagerContextEditor.SaveLine(1290740))
			{
				direction = node;
				result = PaneManagerContextEditor.SaveLine(1290788);
			}

			// An unknown character yields a null element, so nothing is drawn and the method
			// returns 0.
			ServerScope element = variableCache[lineAvailable];
			Double orgLeft = managerInitialized;
			// managerSet is added for drawing and subtracted again on return, so the result is
			// only the distance this character advanced.
			managerInitialized = managerSet + managerInitialized;
			if (element != null)
			{
				Double advance = childVariable * direction;
				for (Int32 i = PaneManagerContextEditor.SaveLine(1290792); i < element.ToggleDatabase.Length; i += PaneManagerContextEditor.SaveLine(1290824))
				{
					// For pattern elements at the positions the index test selects, a rectangle is
					// drawn whose width is reduced by lastQuery and by the direction adjustment,
					// once the reduced width exceeds a threshold.
					if (i % PaneManagerContextEditor.SaveLine(1290796) != 0 ? PaneManagerContextEditor.SaveLine(1290808) != 0 : element.ToggleDatabase[i] * childVariable - lastQuery > PaneManagerContextEditor.AttachDrive(1290800))
					{
						syncObject.RebuildAddin(managerInitialized + lastQuery / PaneManagerContextEditor.AttachDrive(1290812), activeMessage, element.ToggleDatabase[i] * childVariable - lastQuery - advance, lastPropStore, cancelSet);
					}

					if (element.ToggleDatabase[i] > PaneManagerContextEditor.SaveLine(1290820))
					{
						// Elements above a threshold advance the cursor; for example, with the
						// adjustment term at zero, elements 2 and 1 at a scale of 1.5 advance 4.5
						// in total.
						managerInitialized = managerInitialized + element.ToggleDatabase[i] * childVariable + result * advance;
						// Flipping the sign after each element that advances means the adjustment
						// widens and narrows the elements in turn.
						result = -result;
					}
				}
			}

			return managerInitialized - managerSet - orgLeft;
		}

		/// <summary>
		/// Draws the add-on to the right of the main symbol: the bars start at the full width minus
		/// the add-on width, and the text is placed according to idSet.
		/// </summary>
		private void UpdateSolution(Double lineAvailable, Double managerInitialized)
		{
			if (urlPosition == null ? PaneManagerContextEditor.SaveLine(1290832) != 0 : urlPosition.Length > PaneManagerContextEditor.SaveLine(1290828))
			{
				Double scale = reasonToken;
				Double gap = nameDisposed;
				Double offset = gap;
				// In the idSet modes above the threshold, the add-on text takes space, so the font
				// height is added to the vertical offset.
				if ((UInt32)(Int32)idSet > (UInt32)PaneManagerContextEditor.SaveLine(1290836))
				{
					offset += managerInitialized;
				}

				Double addinWidth = ViewMenuItem() - categoryCollection * scale;
				Double left = EnableProject - addinWidth;
				Double advance = PaneManagerContextEditor.AttachDrive(1290840);
				// The add-on top is moved down by part of the height left over after the offset is
				// removed.
				Double top = nextVersion + CopyMenu * scale + (lineAvailable - offset) / PaneManagerContextEditor.AttachDrive(1290848);
				Double barTop = top;
				// In some idSet modes only the bars, not the text, move down by the font height,
				// which places the text above them.
				if ((Int32)idSet == PaneManagerContextEditor.SaveLine(1290856) ? PaneManagerContextEditor.SaveLine(1290864) != 0 : (Int32)idSet == PaneManagerContextEditor.SaveLine(1290860))
				{
					barTop += managerInitialized;
				}

				String pattern = UpdateImage();
				for (Int32 i = PaneManagerContextEditor.SaveLine(1290868); i < pattern.Length; i += PaneManagerContextEditor.SaveLine(1290872))
				{
					advance = DisableToolbar(pattern[i], left, barTop, gap, scale);
					left += advance;
				}

				if ((UInt32)(Int32)idSet > (UInt32)PaneManagerContextEditor.SaveLine(1290876))
				{
					// Two idSet values select one alignment and every other value selects the
					// other.
					ActivityContext alignment = (ActivityContext)((Int32)idSet != PaneManagerContextEditor.SaveLine(1290880) && (Int32)idSet != PaneManagerContextEditor.SaveLine(1290884) ? PaneManagerContextEditor.SaveLine(1290888) : PaneManagerContextEditor.SaveLine(1290892));
					Double textWidth = nextMessage.DetachVector(urlPosition);
					syncObject.ReplaceComponent(urlPosition, nextMessage, managerSet + EnableProject - addinWidth, top, addinWidth, offset, textWidth, alignment, keywordsCollection, (MenuType)null);
				}
			}
		}
	}
}
