namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Base class for a box read from a stream: reads the 8-byte header and records
	/// the box length and the offsets of its start, content and end.
	/// </summary>
	internal abstract class ConfigContext
	{
		/// <summary>
		/// Box type code that OrderQueue() looks up; each subclass sets it in its static
		/// constructor.
		/// </summary>
		internal static int valuesCollection;

		/// <summary>The platform line separator.</summary>
		internal static readonly string lastSyncObject = System.Environment.NewLine;

		/// <summary>
		/// Looks up the text registered for a box type.
		/// </summary>
		/// <param name="currentWindow">The box type.</param>
		/// <returns>The resource value.</returns>
		internal static string OrderQueue(int currentWindow)
		{
			return ConfigContext.WindowDictionary.SelectSymbol(currentWindow);
		}

		protected internal class WindowDictionary : System.Collections.Generic.Dictionary<object, object>
		{ 
			/// <summary>
			/// Maps each four-byte box type code to its text; it is filled once by the static
			/// constructor.
			/// </summary>
			private static readonly System.Collections.Generic.Dictionary<object, object> currentWindow;

			static WindowDictionary()
			{
				currentWindow = new System.Collections.Generic.Dictionary<object, object>();
				ResolvePage(1651532643, ReferenceFactory.SelectSymbol(656223));
				ResolvePage(1919251299, ReferenceFactory.SelectSymbol(656262));
				ResolvePage(1667523942, ReferenceFactory.SelectSymbol(656303));
				ResolvePage(1668246642, ReferenceFactory.SelectSymbol(656344));
				ResolvePage(1668112752, ReferenceFactory.SelectSymbol(656389));
				ResolvePage(1785737827, ReferenceFactory.SelectSymbol(656428));
				ResolvePage(1919251300, ReferenceFactory.SelectSymbol(656475));
				ResolvePage(1718909296, ReferenceFactory.SelectSymbol(656530));
				ResolvePage(1768449138, ReferenceFactory.SelectSymbol(656553));
				ResolvePage(1685074537, ReferenceFactory.SelectSymbol(656582));
				ResolvePage(1785737832, ReferenceFactory.SelectSymbol(656629));
				ResolvePage(1783636000, ReferenceFactory.SelectSymbol(656654));
				ResolvePage(1885564018, ReferenceFactory.SelectSymbol(656685));
				ResolvePage(1919251232, ReferenceFactory.SelectSymbol(656706));
				ResolvePage(1970433056, ReferenceFactory.SelectSymbol(656733));
				ResolvePage(1970628964, ReferenceFactory.SelectSymbol(656746));
				ResolvePage(1969843814, ReferenceFactory.SelectSymbol(656761));
				ResolvePage(1969451892, ReferenceFactory.SelectSymbol(656784));
				ResolvePage(2020437024, ReferenceFactory.SelectSymbol(656807));
			}

			internal static string SelectSymbol(int currentWindow)
			{
				// An unregistered type throws KeyNotFoundException from the dictionary indexer.
				return (string)WindowDictionary.currentWindow[currentWindow];
			}

			private static void ResolvePage(int currentWindow, string managerLength)
			{
				WindowDictionary.currentWindow[currentWindow] = managerLength;
			}
		}

		/// <summary>
		/// Returns the text registered for this box type.
		/// </summary>
		internal virtual string OrderQueue()
		{
			return ConfigContext.WindowDictionary.SelectSymbol(ConfigContext.valuesCollection);
		}

		internal int logToken;

		internal int optionsAvailable;

		internal int timerAvailable;

		internal int handlerList;

		internal Selection sessionCache;

		protected ConfigContext(Selection currentWindow, int managerLength)
		{
			// Only the first 8 bytes of this 16-byte buffer are read.
			byte[] buffer = new byte[16];
			this.sessionCache = currentWindow;
			this.timerAvailable = managerLength;
			// Seeks to the box start before reading, so the header is read at managerLength
			// whatever the stream position was.
			this.sessionCache.UnregisterImage(this.timerAvailable);

			// read beginning of stream;
			this.sessionCache.CleanDrive(buffer, 0, 8);
			// The content begins right after the 8-byte header.
			this.handlerList = managerLength + 8;
			// initialize fields
			this.logToken = PackageInvoker.ConnectDomain(buffer, 0);
			// The end offset is start plus the length field, so that length includes the header.
			this.optionsAvailable = managerLength + this.logToken;
			// A length of 1 is rejected here, so such a header is never read.
			if (this.logToken == 1)
			{
				throw new System.Exception();
			}
		}
	}
}
