/*
 * Reads a line-oriented text stream in three sections into a PageContext and derives values from
 * it. SolutionFactory.ReplaceSelection checks a marker on the first line and copies header
 * key/value lines into PageContext properties until a header-end key. It then records a number per
 * character code in the QuoteForm dictionary, summarises those codes, and finally requires an end
 * marker, throwing if any section is cut short. PageContext starts with preset defaults, so keys
 * absent from the stream keep them, and its ExtractIcon property packs several parsed values into
 * integer bit flags. AssistantLoader and AddinTree are plain field holders that nothing here
 * fills.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Mutable holder for one parsed stream. Each property is a plain get/set over one field,
	/// except QuoteForm, which is read-only but hands out the live dictionary, and ExtractIcon,
	/// which is computed.
	/// </summary>
	class PageContext
	{
		private string firstGenerator;  
		private string childData;  
		private string addressDisposed;  
		private string sessionList;
		private double nextOptions;
		private bool currentNames;
		private string childManager;
		/// <summary>
		/// Four-number array that the parser replaces as a whole rather than editing in place.
		/// </summary>
		private double[] rootMessage;
		private double nextVariable;
		private double captionID;
		private string lineToken;
		private double parentOutput;
		private double address;
		private double rootSession;
		private double categoryAvailable;
		private double lineCount;
		private double windowSet;
		/// <summary>
		/// Maps a character code to the number read for it; only the second section of
		/// ReplaceSelection fills it.
		/// </summary>
		private Dictionary<int, double> reasonSet;
		private double rootOptions;
		private double namesInitialized;
		private int firstVersion;
		private int filterToken;

		/// <summary>
		/// These defaults survive parsing for every key the header leaves out, so changing them
		/// changes results for streams that omit keys.
		/// </summary>
		internal PageContext()
		{
			firstGenerator = string.Empty;
			childData = string.Empty;
			addressDisposed = string.Empty;
			sessionList = string.Empty;
			nextOptions = 0;
			currentNames = false;
			childManager = string.Empty;
			rootMessage = new Double[4]{ -50, -200, 1000, 900 };
			nextVariable = -100;
			captionID = 50;
			lineToken = BookmarkSet.RegisterOutline(69015).ToString();
			parentOutput = 700;
			address = 480;
			rootSession = 800;
			categoryAvailable = -200;
			lineCount = 0;
			windowSet = 80;	
			reasonSet = new Dictionary<int, double>();
		}

		internal string PrintMemory
		{
			get { return firstGenerator; }
			set { firstGenerator = value; }
		}

		internal string ReduceMemory
		{
			get { return childData; }
			set { childData = value; }
		}

		internal string OpenDatabase
		{
			get { return addressDisposed; }
			set { addressDisposed = value; }
		}

		internal string ToggleTreeNode
		{
			get { return sessionList; }
			set { sessionList = value; }
		}

		internal double SplitToolbar
		{
			get { return nextOptions; }
			set { nextOptions = value; }
		}

		internal bool AddDockingPane
		{
			get { return currentNames; }
			set { currentNames = value; }
		}

		internal string ListVector
		{
			get { return childManager; }
			set { childManager = value; }
		}

		internal double[] AddPackage
		{
			get { return rootMessage; }
			set { rootMessage = value; }
		}

		internal double SplitMemory
		{
			get { return nextVariable; }
			set { nextVariable = value; }
		}

		internal double EditIcon
		{
			get { return captionID; }
			set { captionID = value; }
		}

		internal string GenerateBuilder
		{
			get { return lineToken; }
			set { lineToken = value; }
		}

		internal double TestProcess
		{
			get { return parentOutput; }
			set { parentOutput = value; }
		}

		internal double CheckOutline
		{
			get { return address; }
			set { address = value; }
		}

		internal double UnregisterDirectory
		{
			get { return rootSession; }
			set { rootSession = value; }
		}

		internal double AddActivity
		{
			get { return categoryAvailable; }
			set { categoryAvailable = value; }
		}

		internal double CloseQueue
		{
			get { return lineCount; }
			set { lineCount = value; }
		}

		internal double RebuildXmlFile
		{
			get { return windowSet; }
			set { windowSet = value; }
		}

		internal Dictionary<int, double> QuoteForm
		{
			get { return reasonSet; }
		}

		/// <summary>
		/// Recomputed from current property values on every read, so it reflects later setter
		/// calls. Example: AddDockingPane true, GenerateBuilder matching neither compared string,
		/// and SplitToolbar -12 give 1 | 4 | 64 = 69.
		/// </summary>
		internal int ExtractIcon
		{
			get
			{
				int returnValue = 0;
				if (AddDockingPane)
					returnValue |= 1;

				// Exactly one of 32 and 4 is always set, so the result is never zero.
				if ((GenerateBuilder == BookmarkSet.RegisterOutline(68925).ToString() || GenerateBuilder == BookmarkSet.RegisterOutline(68968).ToString()))
					returnValue |= 32;
				else
					returnValue |= 4;

				if (SplitToolbar < 0)
					returnValue |= 64;

				// A marker found anywhere in PrintMemory, or a different marker at its end, sets
				// the same bit.
				if (PrintMemory.IndexOf(BookmarkSet.RegisterOutline(69001).ToString()) >= 0 ||
					PrintMemory.EndsWith(BookmarkSet.RegisterOutline(69010).ToString()))
				{
					returnValue |= 131072;
				}

				if (ToggleTreeNode == BookmarkSet.RegisterOutline(68814).ToString())
					returnValue |= 262144;

				return returnValue;
			}
		}

		internal double ClearOptions
		{
			get { return rootOptions; }
			set { rootOptions = value; }
		}

		internal double IncreaseDomain
		{
			get { return namesInitialized; }
			set { namesInitialized = value; }
		}

		internal int AddIcon
		{
			get { return firstVersion; }
			set { firstVersion = value; }
		}

		internal int LoadVector
		{
			get { return filterToken; }
			set { filterToken = value; }
		}
		
	}

	class SolutionFactory
	{
		/// <summary>
		/// Reads from the stream's current position as UTF-8 and returns a new PageContext. It
		/// throws if the stream ends before the header-end key, the metrics-end marker or the final
		/// end marker, and it lets number-parsing exceptions from malformed values propagate.
		/// </summary>
		internal static PageContext  ReplaceSelection(Stream firstGenerator)
		{
			StreamReader reader = new StreamReader(firstGenerator, Encoding.UTF8);
			string line = reader.ReadLine();

			if(line == null)
				throw new Exception(BookmarkSet.RegisterOutline(69040).ToString());

			// Only the prefix is checked, so the first line may carry more text after the marker.
			if(line.StartsWith(BookmarkSet.RegisterOutline(69089).ToString()) == false)
				throw new Exception(BookmarkSet.RegisterOutline(69122).ToString());

			PageContext context = new PageContext();
			bool headerDone = false;

			while(true)
			{
				line = reader.ReadLine();
				if(line == null)
					break;

				// Runs of spaces count as one separator. A line is considered only if it has a key
				// and at least one value, so a key standing alone on its line is ignored,
				// including the header-end key.
				string[] parts = line.Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries);
				if(parts.Length > 1)
				{
					string key = parts[0];
					// Unknown keys are skipped silently, and a repeated key overwrites the earlier
					// value.
					if(key == BookmarkSet.RegisterOutline(69286).ToString())
						context.PrintMemory = parts[1];
					else if(key == BookmarkSet.RegisterOutline(69303).ToString())
						context.ReduceMemory = parts[1];
					else if(key == BookmarkSet.RegisterOutline(69320).ToString())
						context.OpenDatabase = parts[1];
					else if(key == BookmarkSet.RegisterOutline(69341).ToString())
						context.ToggleTreeNode= parts[1];
					else if(key == BookmarkSet.RegisterOutline(69354).ToString())
						context.AddPackage = new Double[4]{Double.Parse(parts[1], CultureInfo.InvariantCulture), Double.Parse(parts[2], CultureInfo.InvariantCulture), Double.Parse(parts[3], CultureInfo.InvariantCulture), Double.Parse(parts[4], CultureInfo.InvariantCulture)};
					else if(key == BookmarkSet.RegisterOutline(69371).ToString())
						context.GenerateBuilder = parts[1];
					else if(key == BookmarkSet.RegisterOutline(69400).ToString())
						context.ListVector = parts[1];
					else if(key == BookmarkSet.RegisterOutline(69425).ToString())
						context.TestProcess = Double.Parse(parts[1], CultureInfo.InvariantCulture);
					else if(key == BookmarkSet.RegisterOutline(69444).ToString())
						context.CheckOutline = Double.Parse(parts[1], CultureInfo.InvariantCulture);
					else if(key == BookmarkSet.RegisterOutline(69459).ToString())
						context.UnregisterDirectory = Double.Parse(parts[1], CultureInfo.InvariantCulture);
					else if(key == BookmarkSet.RegisterOutline(69476).ToString())
						context.AddActivity = Double.Parse(parts[1], CultureInfo.InvariantCulture);
					else if(key == BookmarkSet.RegisterOutline(69495).ToString())
						context.CloseQueue= Double.Parse(parts[1], CultureInfo.InvariantCulture);
					else if(key == BookmarkSet.RegisterOutline(69506).ToString())
						context.RebuildXmlFile = Double.Parse(parts[1], CultureInfo.InvariantCulture);
					else if(key == BookmarkSet.RegisterOutline(69517).ToString())
						context.SplitMemory = Double.Parse(parts[1], CultureInfo.InvariantCulture);
					else if(key == BookmarkSet.RegisterOutline(69552).ToString())
						context.EditIcon = Double.Parse(parts[1], CultureInfo.InvariantCulture);
					else if(key == BookmarkSet.RegisterOutline(69589).ToString())
						context.SplitToolbar = Double.Parse(parts[1], CultureInfo.InvariantCulture);
					else if(key == BookmarkSet.RegisterOutline(69612).ToString())
						context.AddDockingPane = (parts[1] == BookmarkSet.RegisterOutline(69670).ToString());
					else if(key == BookmarkSet.RegisterOutline(69637).ToString())
						headerDone = true;                    
				}

				// Stops right after the header-end key, which leaves the reader on the first line
				// of the next section.
				if(headerDone)
					break;
			}

			if(headerDone == false)
				throw new Exception(BookmarkSet.RegisterOutline(69679).ToString());

			bool metricsEnd = false;
			double spaceWidth = 0;
			double maxWidth = 0;
			// Starts above any expected code so the first recorded code replaces it. If no entry
			// line is seen, AddIcon ends as 999 and LoadVector as 0.
			int firstChar = 999; 
			int lastChar = 0;

			while(true)
			{
				line = reader.ReadLine();

				if(line == null)
					break;

				if(line.StartsWith(BookmarkSet.RegisterOutline(69788).ToString()))
				{
					metricsEnd = true;
					break;
				}

				// Semicolons separate tokens as well as spaces, so each line is scanned as one
				// flat token list.
				string[] parts = line.Split(new char[]{' ', ';'}, StringSplitOptions.RemoveEmptyEntries);
				                     
				// Reset for each line, so a line without the code key stores its number under code
				// 0.
				int charCode = 0;
                for (int index = 0; index < parts.Length; index++)
				{
					bool found = false;
					string key = parts[index];

					// The code is taken from the token after the key. The scan stops once the
					// number key is handled, so the code key must come earlier on the line to
					// apply to that number.
					if(key == BookmarkSet.RegisterOutline(29996).ToString())
					{
						charCode = Int32.Parse(parts[index + 1]);
					}
					else if(key == BookmarkSet.RegisterOutline(69817).ToString())
					{
						// A repeated code overwrites the number stored for it earlier.
						context.QuoteForm[charCode] = Double.Parse(parts[index + 1], CultureInfo.InvariantCulture);
						found = true;
					}

					if(found)
						break;                      
                }

				// Entries with code -1 stay in QuoteForm but are left out of the range, maximum
				// and code-32 tracking. Example: entries 32→250, 65→722 and -1→500 give
				// ClearOptions 250, AddIcon 32, LoadVector 65 and IncreaseDomain 722.
				if(charCode != -1)
				{
					if(charCode == 32)
					{
						spaceWidth = context.QuoteForm[charCode];
					}

					if(charCode < firstChar)
					{
						firstChar = charCode;
					}

					if(charCode > lastChar)
					{
						lastChar = charCode;
					}

					if(context.QuoteForm[charCode] > maxWidth)
					{
						maxWidth = context.QuoteForm[charCode];
					}
				}
			}                     

			// The summaries are written before the marker check, but if the marker is missing the
			// exception below discards the context anyway.
			context.ClearOptions = spaceWidth;
			context.AddIcon = firstChar;
			context.LoadVector = lastChar;
			context.IncreaseDomain = maxWidth;

			if(metricsEnd == false)
				throw new Exception(BookmarkSet.RegisterOutline(69822).ToString());

			bool endFound = false;
			// Every line after the metrics-end marker, up to the end marker, is read and
			// discarded.
			while(true)
			{
				line = reader.ReadLine();
				if(line == null)
					break;

				if(line.StartsWith(BookmarkSet.RegisterOutline(69927).ToString()))
				{
					endFound = true;
					break;
				}
			}

			if(endFound == false)
				throw new Exception(BookmarkSet.RegisterOutline(69956).ToString());

			return context;
		}

	}


	/// <summary>
	/// Bag of fixed-width integer fields and one byte array, with no behaviour or defaults. Its
	/// values stay zero or null until assigned.
	/// </summary>
	class AssistantLoader
	{
		internal ushort firstGenerator;
		internal ulong childData;
		internal byte[] addressDisposed;
		internal ushort sessionList;
		internal ushort nextOptions;
		internal ushort currentNames;
		internal ushort childManager;
		internal ushort rootMessage;
		internal ushort nextVariable;
		internal ushort captionID;

		internal byte lineToken;
		internal byte parentOutput;
		internal byte address;

		internal ushort rootSession;
		internal byte categoryAvailable;

		internal ushort lineCount;
		internal ushort windowSet;
		internal byte reasonSet;
		internal ushort rootOptions;
		internal ushort namesInitialized;
		internal byte firstVersion;
		internal byte filterToken;
		internal byte rootHandler;
		internal byte nextReason;
		internal ushort namesList;
		internal ulong previousPropStore;
		internal ulong previousVariable;
		internal ulong outputToken;
		internal ulong childWindow;
		internal ushort keywordsMap;
		internal ulong idCount;
		internal ulong currentData;
		internal ulong managerInstance;
		internal ulong previousFont;
		internal ulong handlerHeader;
		internal ulong reasonHandle;
	}

	/// <summary>
	/// Plain holder of the same kind, mixing unsigned and signed 16-bit fields with a byte array.
	/// </summary>
	class AddinTree
	{
		internal ushort firstGenerator;
		internal byte[] childData;
		internal ushort addressDisposed;

		internal ushort sessionList;
		internal ushort nextOptions;
		internal ushort currentNames;
		internal short childManager;
		internal short rootMessage;
		internal short nextVariable;
		internal short captionID;
		internal short lineToken;
		internal short parentOutput;
		internal short address;
	}  
}
