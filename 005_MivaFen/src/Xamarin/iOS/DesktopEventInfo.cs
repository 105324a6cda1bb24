/*
 * Holds internal helpers for the iOS build, and none of them share state. DatabaseProvider keeps
 * static tables. ConnectionProvider is a settable property bag that packs some of its values into
 * a bit-flag integer. TemplateToken is a plain field record. PluginTree and SolutionDesigner are
 * font classes that answer per-code widths: the first from a 256-entry table, the second from a
 * PDF font's DescendantFonts width data. ProjectType scores a two-dimensional sbyte grid and tests
 * eight cell-selection formulas. BookmarkService is a closed set of nine instances, each picking
 * one of three table values.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Static lookup tables with no behaviour of their own; every array after the first has eight
	/// entries and is parallel by index.
	/// </summary>
	internal class DatabaseProvider
	{
		/// <summary>
		/// Thirty-two strings, each read from DiskService.ShowVector by its numeric key.
		/// </summary>
		internal static string[] previousMessage = { DiskService.ShowVector(66628), DiskService.ShowVector(66661), DiskService.ShowVector(66704), DiskService.ShowVector(66751), DiskService.ShowVector(66806), DiskService.ShowVector(66833), DiskService.ShowVector(66870), DiskService.ShowVector(66911), DiskService.ShowVector(66960), DiskService.ShowVector(66999), DiskService.ShowVector(67048), DiskService.ShowVector(67101), DiskService.ShowVector(67162), DiskService.ShowVector(67195), DiskService.ShowVector(67238), DiskService.ShowVector(67285), DiskService.ShowVector(67340), DiskService.ShowVector(67379), DiskService.ShowVector(67428), DiskService.ShowVector(67481), DiskService.ShowVector(67542), DiskService.ShowVector(67567), DiskService.ShowVector(67602), DiskService.ShowVector(67641), DiskService.ShowVector(67688), DiskService.ShowVector(67713), DiskService.ShowVector(67748), DiskService.ShowVector(67787), DiskService.ShowVector(67834), DiskService.ShowVector(67861), DiskService.ShowVector(67898), DiskService.ShowVector(67939) };

		/// <summary>
		/// Eight rows of four strings; all rows start with the same key, and the later columns
		/// repeat between neighbouring rows.
		/// </summary>
		internal static string[][] firstColor = {
			new string[] { DiskService.ShowVector(67988), DiskService.ShowVector(67999), DiskService.ShowVector(15753), DiskService.ShowVector(68012) },
			new string[] { DiskService.ShowVector(67988), DiskService.ShowVector(67999), DiskService.ShowVector(15753), DiskService.ShowVector(68037) },
			new string[] { DiskService.ShowVector(67988), DiskService.ShowVector(67999), DiskService.ShowVector(68062), DiskService.ShowVector(68012) },
			new string[] { DiskService.ShowVector(67988), DiskService.ShowVector(68065), DiskService.ShowVector(12249), DiskService.ShowVector(68012) },
			new string[] { DiskService.ShowVector(67988), DiskService.ShowVector(68065), DiskService.ShowVector(12249), DiskService.ShowVector(68037) },
			new string[] { DiskService.ShowVector(67988), DiskService.ShowVector(68078), DiskService.ShowVector(30229), DiskService.ShowVector(68012) },
			new string[] { DiskService.ShowVector(67988), DiskService.ShowVector(68078), DiskService.ShowVector(30229), DiskService.ShowVector(68037) },
			new string[] { DiskService.ShowVector(67988), DiskService.ShowVector(68087), DiskService.ShowVector(15753), DiskService.ShowVector(68037) },
		};

		internal static string[] generatorList = {DiskService.ShowVector(68094), DiskService.ShowVector(68094), DiskService.ShowVector(68123), DiskService.ShowVector(68154), DiskService.ShowVector(68154), DiskService.ShowVector(68181), DiskService.ShowVector(68181), DiskService.ShowVector(68210) };

		internal static string[] queryInstance = {DiskService.ShowVector(68237), DiskService.ShowVector(68237), DiskService.ShowVector(68237), DiskService.ShowVector(68286), DiskService.ShowVector(68286), DiskService.ShowVector(68339), DiskService.ShowVector(68339), DiskService.ShowVector(68396) };

		/// <summary>
		/// One integer per row of the parallel eight-entry tables above and below.
		/// </summary>
		internal static int[] nextCategory = { 4, 6, 34, 4, 6, 4, 6, 6 };

		internal static string[] managerCollection = { DiskService.ShowVector(68497), DiskService.ShowVector(68536), DiskService.ShowVector(68577), DiskService.ShowVector(68620), DiskService.ShowVector(68657), DiskService.ShowVector(68692), DiskService.ShowVector(68731), DiskService.ShowVector(68772) };

		/// <summary>
		/// Eight rows of eleven doubles; rows 3 to 7 hold identical values.
		/// </summary>
		internal static double[][] cancelHandle = {
			new double[] { 0d, 875d, -125d, 250d, 718d, 500d, 93d, 93d, 689d, 1000d, 500d },
			new double[] { 0d, 857d, -143d, 250d, 718d, 500d, 93d, 93d, 702d, 1000d, 500d },
			new double[] { 0d, 1317d, -340d, 250d, 742d, 501d, 80d, 0d, 500d, 1000d, 500d },
			new double[] { 0d, 880d, -120d, 250d, 880d, 616d, 93d, 93d, 1000d, 1000d, 500d },
			new double[] { 0d, 880d, -120d, 250d, 880d, 616d, 93d, 93d, 1000d, 1000d, 500d },
			new double[] { 0d, 880d, -120d, 250d, 880d, 616d, 93d, 93d, 1000d, 1000d, 500d },
			new double[] { 0d, 880d, -120d, 250d, 880d, 616d, 93d, 93d, 1000d, 1000d, 500d },
			new double[] { 0d, 880d, -120d, 250d, 880d, 616d, 93d, 93d, 1000d, 1000d, 500d }
		};
	}

	/// <summary>
	/// Mutable settings object; except for FreeTemplate, every property reads or writes one backing
	/// field, and the constructor fixes the starting values.
	/// </summary>
	internal class ConnectionProvider
	{
		private string previousMessage;

		private string firstColor;

		private string generatorList;
		
		private string queryInstance;

		private double nextCategory;

		private bool managerCollection;

		/// <summary>
		/// The field initializer and the constructor both assign this same string, so a new
		/// instance starts with it either way.
		/// </summary>
		private string syncObjectDisposed = DiskService.ShowVector(69015);

		private string cancelHandle;

		private double[] addressID;

		private double reasonList;

		private double urlAvailable;

		private double colorHandle;

		private double nextSyncObject;

		private double outputLength;

		private double logPosition;

		private double firstPropStore;

		private double keywordsID;

		private Dictionary<int, double> syncObject;

		private double parentWindow;

		private double urlInitialized;

		private int keywordsHeader;

		private int syncObjectID;
		
		internal ConnectionProvider()
		{
			previousMessage = "";

			firstColor = "";

			generatorList = "";

			queryInstance = "";

			nextCategory = 0;

			managerCollection = false;
			
			cancelHandle = "";
			
			// Default four-value array; the setter of RegisterWindow can replace it with an array
			// of any length.
			addressID = new double[] { -50, -200, 1000, 900 };
			
			reasonList = -100;
			
			urlAvailable = 50;
			
			syncObjectDisposed = DiskService.ShowVector(69015);
			
			colorHandle = 700;
			
			nextSyncObject = 480;
			
			outputLength = 800;
			
			logPosition = -200;
			
			firstPropStore = 0;
			
			keywordsID = 80;
			
			// Starts empty; only the EditDevice getter exposes it, so callers add entries to this
			// same instance.
			syncObject = new Dictionary<int,double>();
		}

		internal string RebuildContext
		{
			get
			{
				return previousMessage;
			}
			set
			{
				previousMessage = value;
			}
		}

		internal string ExitOutline
		{
			get
			{
				return firstColor;
			}
			set
			{
				firstColor = value;
			}
		}

		internal string TestIcon
		{
			get
			{
				return generatorList;
			}
			set
			{
				generatorList = value;
			}
		}

		internal string DisposeTextFile
		{
			get
			{
				return queryInstance;
			}
			set
			{
				queryInstance = value;
			}
		}

		internal double QuoteContext
		{
			get
			{
				return nextCategory;
			}
			set
			{
				nextCategory = value;
			}
		}

		internal bool HideMethod
		{
			get
			{
				return managerCollection;
			}
			set
			{
				managerCollection = value;
			}
		}

		internal string RegisterToolbox
		{
			get
			{
				return syncObjectDisposed;
			}
			set
			{
				syncObjectDisposed = value;
			}
		}

		internal string QuoteTextFile
		{
			get
			{
				return cancelHandle;
			}
			set
			{
				cancelHandle = value;
			}
		}

		internal double[] RegisterWindow
		{
			get
			{
				return addressID;
			}
			set
			{
				addressID = value;
			}
		}

		internal double RegisterToolbar
		{
			get
			{
				return reasonList;
			}
			set
			{
				reasonList = value;
			}
		}

		internal double DetachDomain
		{
			get
			{
				return urlAvailable;
			}
			set
			{
				urlAvailable = value;
			}
		}

		internal double FreeResource
		{
			get
			{
				return colorHandle;
			}
			set
			{
				colorHandle = value;
			}
		}

		internal double FreeDeployment
		{
			get
			{
				return nextSyncObject;
			}
			set
			{
				nextSyncObject = value;
			}
		}

		internal double ToggleView
		{
			get
			{
				return outputLength;
			}
			set
			{
				outputLength = value;
			}
		}

		internal double AttachDevice
		{
			get
			{
				return logPosition;
			}
			set
			{
				logPosition = value;
			}
		}

		internal double CheckBookmark
		{
			get
			{
				return firstPropStore;
			}
			set
			{
				firstPropStore = value;
			}
		}

		internal double BatchBuildDeployment
		{
			get
			{
				return keywordsID;
			}
			set
			{
				keywordsID = value;
			}
		}

		/// <summary>
		/// Has no setter, but the returned dictionary is the live field, so changes made through it
		/// persist in this object.
		/// </summary>
		internal Dictionary<int, double> EditDevice
		{
			get
			{
				return syncObject;
			}
		}

		/// <summary>
		/// Builds flags from current property values: bit 0 for HideMethod, bit 5 or else bit 2
		/// from RegisterToolbox, bit 6 for a negative QuoteContext, bit 17 from RebuildContext, and
		/// bit 18 from DisposeTextFile. For example, HideMethod true, a non-matching
		/// RegisterToolbox and QuoteContext -3 give 1 | 4 | 64 = 69.
		/// </summary>
		internal int FreeTemplate
		{
			get
			{
				int flags = 0;

				if (HideMethod)
				{
					flags |= 1;
				}

				// One of the two branches always runs, so exactly one of bits 5 and 2 is set and
				// the result is never zero.
				if (RegisterToolbox == DiskService.ShowVector(68925) || RegisterToolbox == DiskService.ShowVector(68968))
				{
					flags |= 1 << 5;
				}
				else
				{
					flags |= 1 << 2;
				}

				if (QuoteContext < 0)
				{
					flags |= 1 << 6;
				}

				// RebuildContext starts as an empty string; if it has been set to null, calling
				// IndexOf on it throws.
				if (RebuildContext.IndexOf(DiskService.ShowVector(69001)) >= 0 || RebuildContext.EndsWith(DiskService.ShowVector(69010)))
				{
					flags |= 1 << 17;
				}

				if (DisposeTextFile == DiskService.ShowVector(68814))
				{
					flags |= 1 << 18;
				}

				return flags;
			}
		}

		internal double InsertDockingPane
		{
			get
			{
				return parentWindow;
			}
			set
			{
				parentWindow = value;
			}
		}

		internal double BuildFile
		{
			get
			{
				return urlInitialized;
			}
			set
			{
				urlInitialized = value;
			}
		}

		internal int LoadToolbox
		{
			get
			{
				return keywordsHeader;
			}
			set
			{
				keywordsHeader = value;
			}
		}

		internal int FreeToolbar
		{
			get
			{
				return syncObjectID;
			}
			set
			{
				syncObjectID = value;
			}
		}
	}

	/// <summary>
	/// Field-only record of unsigned counters, bytes and a byte array, with no constructor or
	/// logic.
	/// </summary>
	class TemplateToken
	{
		internal ushort queryInstance;

		internal ulong timerCount;
		
		internal ulong lastId;

		internal ulong rootManager;

		internal ulong activeWrapper;

		internal ushort containerEnabled;

		internal ulong uriDisposed;

		internal ulong uriHeader;

		internal ulong currentTimer;

		internal ulong versionHandle;

		internal ulong childCaption;

		internal ulong currentQuery;
		
		internal ushort previousMessage;

		internal ulong firstColor;

		internal byte[] generatorList;

		internal ushort nextCategory;

		internal ushort managerCollection;

		internal ushort cancelHandle;

		internal ushort addressID;

		internal ushort reasonList;

		internal ushort urlAvailable;

		internal byte syncObjectDisposed;

		internal byte colorHandle;

		internal byte nextSyncObject;

		internal ushort outputLength;

		internal byte logPosition;

		internal ushort firstPropStore;

		internal ushort keywordsID;

		internal byte syncObject;

		internal ushort parentWindow;

		internal ushort urlInitialized;

		internal byte keywordsHeader;

		internal byte syncObjectID;

		internal byte childId;

		internal byte nameToken;

		internal ushort parentPropStore;
	}

	/// <summary>
	/// Font metrics that pass every constructor argument to PdfFontMetrics and add a per-code
	/// integer table that DisconnectDialog reads.
	/// </summary>
	class PluginTree : PdfFontMetrics
	{
		private int[] nextSyncObject;

		internal PluginTree(string previousMessage, double firstColor, double generatorList, double queryInstance, double nextCategory, double managerCollection,
			double cancelHandle, double addressID, double reasonList, double urlAvailable, double[] syncObjectDisposed)
			: base(previousMessage, firstColor, generatorList, queryInstance, nextCategory, managerCollection, cancelHandle, addressID, reasonList, urlAvailable, syncObjectDisposed)
		{
			// One zero-filled slot for each code from 0 to 255, until filled through
			// RebuildContext.
			nextSyncObject = new int[256];
		}

		internal int[] RebuildContext
		{
			get
			{
				return nextSyncObject;
			}
			set
			{
				nextSyncObject = value;
			}
		}

		/// <summary>
		/// Returns the table entry for an in-range code and 0 otherwise; the check uses the current
		/// array length, so a replacement table of another size stays bounds-checked.
		/// </summary>
		internal override int DisconnectDialog(int previousMessage)
		{
			int result = 0;

			if (previousMessage >= 0 && previousMessage < nextSyncObject.Length)
			{
				result = nextSyncObject[previousMessage];
			}

			return result;
		}
	}

	/// <summary>
	/// Font built from a PDF font dictionary; it keeps widths per character code and builds
	/// fontMetrics from the descendant font's descriptor.
	/// </summary>
	class SolutionDesigner : PdfFont
	{
		private Dictionary<int, int> generatorList;

		private int reasonList;

		internal SolutionDesigner(PdfCosDictionary previousMessage)
		{
			cosFont = previousMessage;

			generatorList = new Dictionary<int, int>();

			reasonList = 1000;

			// Must come last: RegisterToolbar reads CosFont and writes into generatorList and
			// reasonList, so both must already be set.
			RegisterToolbar();
		}

		/// <summary>
		/// Computes a vertical measure scaled by Size from the first descendant font's descriptor,
		/// falling back to 750 units per 1000.
		/// </summary>
		internal override double RebuildSymbol
		{
			get
			{
				double syncObjectDisposed = 750;

				PdfCosDictionary colorHandle = null;

				// Each null-conditional step returns null if DescendantFonts is missing, its first
				// element is not a dictionary, or FontDescriptor is absent.
				colorHandle = ((CosFont[PdfNames.DescendantFonts] as PdfCosArray)?[0] as PdfCosDictionary)?[PdfNames.FontDescriptor] as PdfCosDictionary;

				if (colorHandle == null)
				{
					return Size * syncObjectDisposed / 1000;
				}

				// Tries this key first, then the key that RegisterToolbar reads as the ascent; a
				// missing value comes back as -1 and moves on to the next fallback.
				syncObjectDisposed = colorHandle.RegisterTeltanex(DiskService.ShowVector(66443), -1);
				
				if (syncObjectDisposed < 0)
				{
					syncObjectDisposed = colorHandle.RegisterTeltanex(DiskService.ShowVector(66394), -1);
					
					if (syncObjectDisposed < 0)
					{
						syncObjectDisposed = 750;
					}
				}

				// With Size 12 and a stored value of 700, this returns 12 * 700 / 1000 = 8.4.
				return Size * syncObjectDisposed / 1000;
			}     
		}

		internal override double DisconnectDialog
		{
			get
			{
				return Size;
			}
		}

		internal override bool FindMenuItem
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the default width and the W array of the first descendant font, then builds
		/// fontMetrics from its FontDescriptor; without a descriptor, fontMetrics is left
		/// unchanged.
		/// </summary>
		private void RegisterToolbar()
		{
			PdfCosDictionary previousMessage = null;

			PdfCosArray firstColor = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
			
			if (firstColor != null)
			{
				PdfCosDictionary descendantFont = firstColor[0] as PdfCosDictionary;

				if (descendantFont != null)
				{
					// Default width used by GetCharWidth for codes that are not in the map; it is
					// 1000 when DW is absent.
					reasonList = descendantFont.DisposeFile(PdfNames.DW, 1000);

					PdfCosArray queryInstance = descendantFont[PdfNames.W] as PdfCosArray;

					if (queryInstance != null)
					{
						int nextCategory;
						int managerCollection;
						int cancelHandle;
						int addressID;

						int count = queryInstance.Length;
						int urlAvailable = 0;

						// W entries come in two forms: a start code followed by an array of widths
						// (two elements), or a first code, last code and one width (three
						// elements). The index advances by the size of the form it matched.
						while (urlAvailable < count)
						{
							nextCategory = (int)queryInstance.GetElementAsNumber(urlAvailable);

							PdfCosArray syncObjectDisposed = queryInstance[urlAvailable + 1] as PdfCosArray;

							if (syncObjectDisposed != null)
							{
								addressID = syncObjectDisposed.Length;

								cancelHandle = 0;

								while (cancelHandle < addressID)
								{
									managerCollection = (int)syncObjectDisposed.GetElementAsNumber(cancelHandle);

									// Start code 3 with widths [250 300] stores 3→250 and 4→300; a
									// later entry for the same code overwrites the earlier one.
									generatorList[nextCategory + cancelHandle] = managerCollection;

									cancelHandle++;
								}

								urlAvailable += 2;
							}
							else
							{
								managerCollection = (int)queryInstance.GetElementAsNumber(urlAvailable + 1);

								cancelHandle = (int)queryInstance.GetElementAsNumber(urlAvailable + 2);

								// The range is clamped to 0 through char.MaxValue, so 10 12 500
								// stores 500 for codes 10, 11 and 12, and an empty range (first
								// greater than last) stores nothing.
								addressID = Math.Max(nextCategory, 0);

								int lastCode = Math.Min(managerCollection, (int)char.MaxValue);

								while (addressID <= lastCode)
								{
									generatorList[addressID] = cancelHandle;

									addressID++;
								}

								urlAvailable += 3;
							}
						}
					}

					previousMessage = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
				}
			}

			if (previousMessage != null)
			{
				// The looked-up name is shortened by its first character before being passed to
				// ActionEventArgs.AddConnection.
				string fontName = ActionEventArgs.AddConnection(previousMessage.ExtractLine(DiskService.ShowVector(66375), DiskService.ShowVector(131)).Substring(1));

				// Each descriptor value missing from the dictionary becomes 0 in the metrics.
				double ascent = previousMessage.RegisterTeltanex(DiskService.ShowVector(66394), 0);
				double queryInstance = previousMessage.RegisterTeltanex(DiskService.ShowVector(66409), 0);
				double nextCategory = previousMessage.RegisterTeltanex(DiskService.ShowVector(66426), 0);
				double managerCollection = previousMessage.RegisterTeltanex(DiskService.ShowVector(66443), 0);
				double cancelHandle = previousMessage.RegisterTeltanex(DiskService.ShowVector(66464), 0);
				double addressID = previousMessage.RegisterTeltanex(DiskService.ShowVector(66481), 0);
				double stemValue = previousMessage.RegisterTeltanex(DiskService.ShowVector(66494), 0);
				double urlAvailable = previousMessage.RegisterTeltanex(DiskService.ShowVector(66507), 0);
				double syncObjectDisposed = previousMessage.RegisterTeltanex(DiskService.ShowVector(66526), 0);

				PdfCosArray colorHandle = previousMessage[PdfNames.FontBBox] as PdfCosArray;

				if (colorHandle == null)
				{
					// A missing FontBBox is replaced by four zeros, so the metrics always receive
					// a four-number array.
					colorHandle = new PdfCosArray(new double[4]);
				}

				fontMetrics = new PdfFontMetrics(fontName, ascent, queryInstance, nextCategory, managerCollection, cancelHandle, addressID, stemValue, urlAvailable, syncObjectDisposed, colorHandle.UpdateEditor());
			}
		}

		/// <summary>
		/// Encodes the text into a byte buffer with parentheses at both ends; the text is written
		/// into the middle starting at offset 1.
		/// </summary>
		internal override byte[] DisposePane(PdfEncoding previousMessage, string firstColor, double[] generatorList, bool queryInstance)
		{
			// Two bytes per element that SortPartition returns, plus two for the delimiters; three
			// elements give 3 * 2 + 2 = 8 bytes.
			byte[] nextCategory = new byte[SortPartition(firstColor).Length * 2 + 2];

			int managerCollection = ViewHelper.TestIcon.RebuildSymbol(firstColor, nextCategory, 1);

			nextCategory[0] = (byte)'(';
			nextCategory[nextCategory.Length - 1] = (byte)')';

			return nextCategory;
		}

		/// <summary>
		/// Looks the code up in the W-derived map; TryGetValue sets the out value to 0 on a miss,
		/// so the default width is assigned again.
		/// </summary>
		public override double GetCharWidth(char charCode)
		{
			int managerCollection = reasonList;

			if (!generatorList.TryGetValue(charCode, out managerCollection))
			{
				managerCollection = reasonList;
			}

			return managerCollection;
		}
	}

	/// <summary>
	/// Base type whose virtual methods return null and int.MaxValue unless a subclass overrides
	/// them.
	/// </summary>
	class ReferenceSet
	{
		internal virtual byte[] ResolveVector(byte[] previousMessage)
		{
			return null;
		}

		internal virtual int ShowVector(byte[] previousMessage)
		{
			return int.MaxValue;
		}
	}

	/// <summary>
	/// Static scoring over the sbyte grid of a RegistryHelper, where SearchClient gives the rows,
	/// ShowVector the row count and AttachNode the row length. It also holds an eight-case cell
	/// predicate.
	/// </summary>
	sealed class ProjectType
	{
		private ProjectType() { }

		/// <summary>
		/// Adds the run scores along rows and along columns.
		/// </summary>
		internal static int ResolveVector(RegistryHelper previousMessage)
		{
			return SortQueue(previousMessage, true) + SortQueue(previousMessage, false);
		}

		/// <summary>
		/// Adds 3 for each 2×2 block of equal cells; blocks may overlap, so a 3×3 grid of one value
		/// scores 4 × 3 = 12.
		/// </summary>
		internal static int ShowVector(RegistryHelper previousMessage)
		{
			int firstColor = 0;
			sbyte[][] generatorList = previousMessage.SearchClient();
			int queryInstance = previousMessage.AttachNode();
			int nextCategory = previousMessage.ShowVector();

			// Both loops stop one short of the edge, because each block also reads the next row
			// and the next column.
			for (int managerCollection = 0; managerCollection < nextCategory - 1; managerCollection++)
			{
				for (int cancelHandle = 0; cancelHandle < queryInstance - 1; cancelHandle++)
				{
					
					int addressID = generatorList[managerCollection][cancelHandle];

					if (addressID == generatorList[managerCollection][cancelHandle + 1] &&
						addressID == generatorList[managerCollection + 1][cancelHandle] &&
						addressID == generatorList[managerCollection + 1][cancelHandle + 1])
					{
						firstColor += 3;
					}
				}
			}

			return firstColor;
		}

		/// <summary>
		/// Adds 40 for each 1,0,1,1,1,0,1 run with four zeros directly after or before it, checked
		/// separately along rows and along columns.
		/// </summary>
		internal static int AttachNode(RegistryHelper previousMessage)
		{
			int firstColor = 0;
			sbyte[][] generatorList = previousMessage.SearchClient();
			int queryInstance = previousMessage.AttachNode();
			int nextCategory = previousMessage.ShowVector();

			for (var managerCollection = 0; managerCollection < nextCategory; managerCollection++)
			{
				for (var cancelHandle = 0; cancelHandle < queryInstance; cancelHandle++)
				{
					// The bounds tests come before the cell reads in each && chain, so
					// short-circuiting stops reads past either end of the row.
					if (cancelHandle + 6 < queryInstance &&
						generatorList[managerCollection][cancelHandle] == 1 &&
						generatorList[managerCollection][cancelHandle + 1] == 0 &&
						generatorList[managerCollection][cancelHandle + 2] == 1 &&
						generatorList[managerCollection][cancelHandle + 3] == 1 &&
						generatorList[managerCollection][cancelHandle + 4] == 1 &&
						generatorList[managerCollection][cancelHandle + 5] == 0 &&
						generatorList[managerCollection][cancelHandle + 6] == 1 &&
						((cancelHandle + 10 < queryInstance &&
							generatorList[managerCollection][cancelHandle + 7] == 0 &&
							generatorList[managerCollection][cancelHandle + 8] == 0 &&
							generatorList[managerCollection][cancelHandle + 9] == 0 &&
							generatorList[managerCollection][cancelHandle + 10] == 0) ||
						(cancelHandle - 4 >= 0 &&
							generatorList[managerCollection][cancelHandle - 1] == 0 &&
							generatorList[managerCollection][cancelHandle - 2] == 0 &&
							generatorList[managerCollection][cancelHandle - 3] == 0 &&
							generatorList[managerCollection][cancelHandle - 4] == 0)))
					{
						firstColor += 40;
					}

					// The same test as above, run down a column by stepping the row index.
					if (managerCollection + 6 < nextCategory &&
						generatorList[managerCollection][cancelHandle] == 1 &&
						generatorList[managerCollection + 1][cancelHandle] == 0 &&
						generatorList[managerCollection + 2][cancelHandle] == 1 &&
						generatorList[managerCollection + 3][cancelHandle] == 1 &&
						generatorList[managerCollection + 4][cancelHandle] == 1 &&
						generatorList[managerCollection + 5][cancelHandle] == 0 &&
						generatorList[managerCollection + 6][cancelHandle] == 1 &&
						((managerCollection + 10 < nextCategory &&
							generatorList[managerCollection + 7][cancelHandle] == 0 &&
							generatorList[managerCollection + 8][cancelHandle] == 0 &&
							generatorList[managerCollection + 9][cancelHandle] == 0 &&
							generatorList[managerCollection + 10][cancelHandle] == 0) ||
						(managerCollection - 4 >= 0 &&
							generatorList[managerCollection - 1][cancelHandle] == 0 &&
							generatorList[managerCollection - 2][cancelHandle] == 0 &&
							generatorList[managerCollection - 3][cancelHandle] == 0 &&
							generatorList[managerCollection - 4][cancelHandle] == 0)))
					{
						firstColor += 40;
					}
				}
			}

			return firstColor;
		}

		/// <summary>
		/// Measures how far the share of cells equal to 1 is from half. With 100 cells and 58 ones:
		/// 58 - 50 = 8, then 8 / 5 = 1, then 1 * 10 = 10.
		/// </summary>
		internal static int ProcessAction(RegistryHelper previousMessage)
		{
			int firstColor = 0;
			sbyte[][] generatorList = previousMessage.SearchClient();
			int queryInstance = previousMessage.AttachNode();

			int nextCategory = previousMessage.ShowVector();
			for (int managerCollection = 0; managerCollection < nextCategory; managerCollection++)
			{
				for (int cancelHandle = 0; cancelHandle < queryInstance; cancelHandle++)
				{
					if (generatorList[managerCollection][cancelHandle] == 1)
					{
						firstColor++;
					}
				}
			}

			int addressID = nextCategory * previousMessage.AttachNode();

			// The cast truncates toward zero before Math.Abs, and the integer division by 5 then
			// drops the remainder, so any deviation below 5 percent scores 0.
			return Math.Abs((int)((double)firstColor / addressID * 100 - 50)) / 5 * 10;
		}

		/// <summary>
		/// Returns true when the cell at the two coordinates is selected by formula number
		/// previousMessage; if DeploymentManager.FreeDeployment rejects that number, the method
		/// returns false first.
		/// </summary>
		internal static bool SearchClient(int previousMessage, int firstColor, int generatorList)
		{
			if (!DeploymentManager.FreeDeployment(previousMessage))
			{
				return false;
			}

			int queryInstance;

			switch (previousMessage)
			{
				case 0:
					// Example: coordinates 2 and 4 give 6 & 1 = 0, so this cell is selected.
					queryInstance = (generatorList + firstColor) & 1;
					break;

				case 1:
					queryInstance = generatorList & 1;
					break;

				case 2:
					queryInstance = firstColor % 3;
					break;

				case 3:
					queryInstance = (generatorList + firstColor) % 3;
					break;

				case 4:
					queryInstance = ((generatorList >> 1) + firstColor / 3) & 1;
					break;

				case 5:
					int nextCategory = generatorList * firstColor;
					// The sum is zero only when the product is even and divisible by 3, that is,
					// divisible by 6.
					queryInstance = (nextCategory & 1) + (nextCategory % 3);
					break;

				case 6:
					nextCategory = generatorList * firstColor;
					queryInstance = ((nextCategory & 1) + (nextCategory % 3)) & 1;
					break;

				case 7:
					nextCategory = generatorList * firstColor;
					queryInstance = ((nextCategory % 3) + ((generatorList + firstColor) & 1)) & 1;
					break;

				default:
					// Any number without a case gives 1, so the method returns false.
					queryInstance = 1;
					break;
			}

			return queryInstance == 0;
		}

		/// <summary>
		/// Scores runs of equal cells along rows when firstColor is true and along columns when it
		/// is false. A run of five adds 3 and each further equal cell adds 1, so a run of 7 scores
		/// 3 + 1 + 1 = 5.
		/// </summary>
		private static int SortQueue(RegistryHelper previousMessage, bool firstColor)
		{
			int generatorList = 0;
			int queryInstance = 0;
			// Starting at -1 makes the first cell open a new run, provided no cell holds -1.
			int nextCategory = -1;

			int managerCollection;
			int cancelHandle;
			
			managerCollection = firstColor ? previousMessage.ShowVector() : previousMessage.AttachNode();
			cancelHandle = firstColor ? previousMessage.AttachNode() : previousMessage.ShowVector();
			
			sbyte[][] addressID = previousMessage.SearchClient();

			for (int reasonList = 0; reasonList < managerCollection; reasonList++)
			{
				for (int urlAvailable = 0; urlAvailable < cancelHandle; urlAvailable++)
				{
					// In column mode the indices are swapped, so the outer loop walks columns and
					// the inner loop walks rows.
					int syncObjectDisposed = firstColor ? addressID[reasonList][urlAvailable] : addressID[urlAvailable][reasonList];

					if (syncObjectDisposed == nextCategory)
					{
						queryInstance++;

						if (queryInstance == 5)
						{
							generatorList += 3;
						}
						else if (queryInstance > 5)
						{
							generatorList++;
						}
					}
					else
					{
						queryInstance = 1;

						nextCategory = syncObjectDisposed;
					}
				}

				// The counter resets for each line but the previous value does not; a carried-over
				// match then counts 0 + 1 = 1, which equals a fresh start.
				queryInstance = 0;
			}

			return generatorList;
		}
	}

	/// <summary>
	/// Closed set of nine instances created through the private constructor; each has a code, a
	/// string, and either a three-value table or null.
	/// </summary>
	sealed class BookmarkService
	{
		private int[] urlAvailable;

		private int syncObjectDisposed;

		private string colorHandle;

		private BookmarkService(int[] previousMessage, int firstColor, string generatorList)
		{
			urlAvailable = previousMessage;

			syncObjectDisposed = firstColor;

			colorHandle = generatorList;
		}

		/// <summary>
		/// Instances with a null table (codes 7, 5 and 9) make EditMethod throw.
		/// </summary>
		internal static readonly BookmarkService previousMessage = new BookmarkService(new int[3], 0, DiskService.ShowVector(80943));

		internal static readonly BookmarkService firstColor = new BookmarkService(new int[] { 10, 12, 14 }, 1, DiskService.ShowVector(80964));

		internal static readonly BookmarkService generatorList = new BookmarkService(new int[] { 9, 11, 13 }, 2, DiskService.ShowVector(80979));

		internal static readonly BookmarkService queryInstance = new BookmarkService(new int[3], 3, DiskService.ShowVector(81004));

		internal static readonly BookmarkService nextCategory = new BookmarkService(new int[] { 8, 16, 16 }, 4, DiskService.ShowVector(81039));

		internal static readonly BookmarkService managerCollection = new BookmarkService(null, 7, DiskService.ShowVector(81048));

		internal static readonly BookmarkService cancelHandle = new BookmarkService(new int[] { 8, 10, 12 }, 8, DiskService.ShowVector(81055));

		internal static readonly BookmarkService addressID = new BookmarkService(null, 5, DiskService.ShowVector(81066));

		internal static readonly BookmarkService reasonList = new BookmarkService(null, 9, DiskService.ShowVector(81105));

		/// <summary>
		/// Maps a code to its instance; 6 and any code outside 0 to 9 throw ArgumentException.
		/// </summary>
		internal static BookmarkService AddDatabase(int previousMessage)
		{
			switch (previousMessage)
			{
				case 0: return BookmarkService.previousMessage;

				case 1: return BookmarkService.firstColor;

				case 2: return BookmarkService.generatorList;

				case 3: return BookmarkService.queryInstance;

				case 4: return BookmarkService.nextCategory;

				case 5: return BookmarkService.addressID;

				case 7: return BookmarkService.managerCollection;

				case 8: return BookmarkService.cancelHandle;

				case 9: return BookmarkService.reasonList;

				default: throw new ArgumentException();
			}
		}

		/// <summary>
		/// Picks one of the three table values using the value from BookmarkSite.SearchClient.
		/// </summary>
		internal int EditMethod(BookmarkSite previousMessage)
		{
			if (urlAvailable == null)
			{
				throw new ArgumentException(DiskService.ShowVector(80864));
			}

			int firstColor = previousMessage.SearchClient();

			int generatorList;

			// Up to 9 selects index 0, 10 to 26 selects index 1, and anything higher selects index
			// 2; a value of 15 on the instance with {10, 12, 14} returns 12.
			if (firstColor <= 9)
			{
				generatorList = 0;
			}
			else
			{
				if (firstColor <= 26)
				{
					generatorList = 1;
				}
				else
				{
					generatorList = 2;
				}
			}

			return urlAvailable[generatorList];
		}

		internal int SaveAspect()
		{
			return syncObjectDisposed;
		}

		internal string AddMethod()
		{
			return colorHandle;
		}

		public override string ToString()
		{
			return colorHandle;
		}
	}
}
