/*
 * Picks and loads a font helper from a stream or a name, then maps character codes to glyph
 * indices and caches glyph definitions. DeleteActivity is the entry point. It probes the stream
 * with the static checks of RegistryList and DatabaseDesigner, then falls back on comparing
 * firstColor with fixed strings, and returns one of several helper types typed as
 * EmulatorDictionary. SearchActivity copies a Unicode record from LoadBuilder into uriDisposed,
 * which AddDialog and ListClient read. Until uriDisposed is set, by SearchActivity or the
 * EnablePath setter, every lookup returns 0. ViewEditor builds glyph definitions through
 * ToggleNetwork once per key and serves later calls from urlCache.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{

	internal partial class EmulatorDictionary
	{

		#region Construction
		/// <summary>
		/// The cache is created only here, so each instance starts with an empty glyph cache that
		/// ViewEditor fills.
		/// </summary>
		internal EmulatorDictionary()
		{
			this.urlCache = new Dictionary<int, GlyphDefinition>();
		}
		#endregion Construction

		#region Fields
		/// <summary>
		/// ViewEditor overwrites this on every call, whether or not the cache already holds the
		/// glyph; GenerateResource exposes it read-only.
		/// </summary>
		private DriveCollection syncObject;

		protected AspectEventArgs parentWindow;

		private int urlInitialized;

		private int keywordsHeader;

		private int syncObjectID;

		private int childId;

		private int nameToken;

		private string parentPropStore;

		private string currentTimer;

		private int currentQuery;

		/// <summary>
		/// The selected Unicode mapping table. SearchActivity replaces it only when it finds a
		/// non-empty Unicode record, and AddDialog returns 0 for every code while it is null.
		/// </summary>
		protected OtfEncodingRecordTable uriDisposed;

		protected string[] uriHeader;

		protected BoundingBox containerEnabled;

		protected ushort versionHandle;

		protected short rootManager;

		protected short childCaption;

		protected short timerCount;

		protected short activeWrapper;

		protected short lastId;

		protected short filterPosition;

		protected short filterCollection;

		/// <summary>
		/// Keyed only by the first argument of ViewEditor.
		/// </summary>
		private Dictionary<int, GlyphDefinition> urlCache;
		#endregion Fields

		#region Properties
		internal DriveCollection GenerateResource
		{
			get
			{
				return (this.syncObject);
			}
		}

		internal AspectEventArgs RemoveSolution
		{
			get
			{
				return (this.parentWindow);
			}
		}

		internal int ReplaceRegistry
		{
			get
			{
				return (this.urlInitialized);
			}
			set
			{
				this.urlInitialized = value;
			}
		}

		internal int ExtractRegistry
		{
			get
			{
				return (this.keywordsHeader);
			}
			set
			{
				this.keywordsHeader = value;
			}
		}

		internal int BuildPane
		{
			get
			{
				return (this.syncObjectID);
			}
			set
			{
				this.syncObjectID = value;
			}
		}

		internal int GenerateDatabase
		{
			get
			{
				return (this.childId);
			}
			set
			{
				this.childId = value;
			}
		}

		internal int JoinAssembly
		{
			get
			{
				return (this.nameToken);
			}
			set
			{
				this.nameToken = value;
			}
		}

		internal string SaveBitmap
		{
			get
			{
				return (this.parentPropStore);
			}
			set
			{
				this.parentPropStore = value;
			}
		}

		internal string LoadReference
		{
			get
			{
				return (this.currentTimer);
			}
			set
			{
				this.currentTimer = value;
			}
		}

		internal int ExitAction
		{
			get
			{
				return (this.currentQuery);
			}
			set
			{
				this.currentQuery = value;
			}
		}

		internal virtual OtfEncodingRecordTable EnablePath
		{
			get
			{
				return (this.uriDisposed);
			}
			set
			{
				this.uriDisposed = value;
			}
		}

		internal virtual string[] BatchBuildIcon
		{
			get
			{
				return (this.uriHeader);
			}
			set
			{
				this.uriHeader = value;
			}
		}

		internal BoundingBox DeleteStub
		{
			get
			{
				return (this.containerEnabled);
			}
			set
			{
				this.containerEnabled = value;
			}
		}

		internal ushort FreeStream
		{
			get
			{
				return (this.versionHandle);
			}
			set
			{
				this.versionHandle = value;
			}
		}

		internal short ResolveSymbol
		{
			get
			{
				return (this.rootManager);
			}
			set
			{
				this.rootManager = value;
			}
		}

		internal short DisconnectDisk
		{
			get
			{
				return (this.childCaption);
			}
			set
			{
				this.childCaption = value;
			}
		}

		internal short SelectCondition
		{
			get
			{
				return (this.timerCount);
			}
			set
			{
				this.timerCount = value;
			}
		}

		internal short ListWindow
		{
			get
			{
				return (this.activeWrapper);
			}
			set
			{
				this.activeWrapper = value;
			}
		}

		internal short QuoteDrive
		{
			get
			{
				return (this.lastId);
			}
			set
			{
				this.lastId = value;
			}
		}

		internal short ConnectSelection
		{
			get
			{
				return (this.filterPosition);
			}
			set
			{
				this.filterPosition = value;
			}
		}

		internal short GenerateReference
		{
			get
			{
				return (this.filterCollection);
			}
			set
			{
				this.filterCollection = value;
			}
		}
		#endregion Properties

		#region Methods
		/// <summary>
		/// Content checks on the stream come first and name comparisons on firstColor second. The
		/// result is null only when the RegistryList buffer is null and the font has no valid
		/// 'loca' table; every other branch assigns a newly built helper.
		/// </summary>
		internal static EmulatorDictionary DeleteActivity(Stream previousMessage, string firstColor, string generatorList, int queryInstance, bool nextCategory, bool managerCollection)
		{
			EmulatorDictionary fontHelper = null;
			if (previousMessage != null)
			{
				// Each probe may read from the stream, so the start position is saved and restored
				// before the next probe or load.
				Int64 streamPosition = previousMessage.Position;
				if (RegistryList.ResolveFunction(previousMessage))
				{
					previousMessage.Position = streamPosition;
					RegistryList ttcHelper = new RegistryList();
					// A non-null buffer is loaded into a separate MethodLoader from memory. A null
					// buffer keeps the RegistryList itself, but only if its 'loca' table exists
					// and is valid.
					Byte[] fontBuffer = ttcHelper.AllocateAssistant(previousMessage, queryInstance);
					if (fontBuffer == null)
					{
						// 'loca' table tag
						var locaTable = ttcHelper.CopyBookmark.GetFontTable(0x6C6F6361);
						if (locaTable != null)
						{
							if (locaTable.IsValid)
							{
								fontHelper = ttcHelper;
							}
						}
					}
					else
					{
						MemoryStream memoryFontStream = new MemoryStream(fontBuffer);
						MethodLoader ttfHelper = new MethodLoader();
						ttfHelper.AllocateAssistant(memoryFontStream, true);
						fontHelper = ttfHelper;
					}
				}
				else
				{
					previousMessage.Position = streamPosition;
					if (DatabaseDesigner.ListRegistry(previousMessage))
					{
						previousMessage.Position = streamPosition;
						DatabaseDesigner wofHelper = new DatabaseDesigner();
						wofHelper.AllocateAssistant(previousMessage);
						fontHelper = wofHelper;
					}
					else if (firstColor == CommandResolver.ShowVector(41855) || firstColor == CommandResolver.ShowVector(41884) || firstColor == CommandResolver.ShowVector(41899))
					{
						previousMessage.Position = streamPosition;
						MethodLoader ttfHelper = new MethodLoader();
						ttfHelper.AllocateAssistant(previousMessage, true);
						fontHelper = ttfHelper;
					}
					else if (firstColor == CommandResolver.ShowVector(41918))
					{
						previousMessage.Position = streamPosition;
						DatabaseDesigner wofHelper = new DatabaseDesigner();
						wofHelper.AllocateAssistant(previousMessage);
						fontHelper = wofHelper;
					}
					else
					{
						// The stream matched neither probe and firstColor matched none of the four
						// strings, so the helper is built from generatorList and the stream is not
						// read.
						DockingPane cffHelper = new DockingPane();
						cffHelper.AllocateAssistant(generatorList);
						fontHelper = cffHelper;
					}
				}
			}
			else if (firstColor == CommandResolver.ShowVector(3225))
			{
				// This helper is returned without any loading call.
				fontHelper = new MemoryEditor();
			}
			else if (AssistantHelper.UnregisterNetwork(generatorList) && !nextCategory && firstColor != CommandResolver.ShowVector(3206) && managerCollection)
			{
				// All four conditions must hold: generatorList passes
				// AssistantHelper.UnregisterNetwork, nextCategory is false, firstColor differs
				// from ShowVector(3206), and managerCollection is true.
				AssistantHelper ttfSubsetHelper = new AssistantHelper();
				ttfSubsetHelper.AllocateAssistant(generatorList);
				fontHelper = ttfSubsetHelper;
			}
			else
			{
				DockingPane cffHelper = new DockingPane();
				cffHelper.AllocateAssistant(generatorList);
				// PrintTextFile may yield a MethodLoader; when it does, that helper is returned in
				// place of the DockingPane that produced it.
				MethodLoader ttfHelper = cffHelper.PrintTextFile();
				if (ttfHelper != null)
					fontHelper = ttfHelper;
				else
					fontHelper = cffHelper;
			}

			return fontHelper;
		}

		/// <summary>
		/// Base default that ignores its argument and returns 0; subclasses may override it.
		/// </summary>
		internal virtual int EnableBuilder(string previousMessage)
		{
			return (0);
		}

		/// <summary>
		/// First tries the code as given. A code below 4096 is then retried with 61440 (0xF000)
		/// added, so 0x41 becomes 0xF041. Last, 8943 alone falls back to 8230. The first non-zero
		/// result wins, and 0 still means not found.
		/// </summary>
		internal int ListClient(int previousMessage)
		{
			int value = this.AddDialog(previousMessage);
			if (value == 0 && previousMessage < 4096)
			{
				value = this.AddDialog(61440 + previousMessage);
			}
			if (value == 0)
			{
				if (previousMessage == 8943)
				{
					value = this.AddDialog(8230);
				}
			}
			return (value);
		}

		/// <summary>
		/// Returns 0 when no Unicode table has been selected or the code is not mapped. Callers
		/// treat 0 as not found. The code is looked up at its full width, so values above 0xFFFF
		/// keep their own keys.
		/// </summary>
		internal virtual int AddDialog(int previousMessage)
		{
			// An exact key always wins. The 0x96 and 0x97 substitutions are tried only when the
			// code itself is absent, and a missing substitute key leaves the result 0.
			int firstColor = 0;
			if (this.uriDisposed != null)
			{
				if (this.uriDisposed.EncodingMap.ContainsKey(previousMessage))
				{
					firstColor = this.uriDisposed.EncodingMap[previousMessage];
				}
				else if (previousMessage == 0x96)
				{
					if (this.uriDisposed.EncodingMap.ContainsKey(0x2013))
					{
						firstColor = this.uriDisposed.EncodingMap[0x2013];
					}
				}
				else if (previousMessage == 0x97)
				{
					if (this.uriDisposed.EncodingMap.ContainsKey(0x2014))
					{
						firstColor = this.uriDisposed.EncodingMap[0x2014];
					}
				}
			}

			return (firstColor);
		}

		internal GlyphDefinition ViewEditor(int previousMessage, DriveCollection firstColor, double generatorList, ExtensibleGraphicPath queryInstance)
		{
			// This is set before the cache check, so a cache hit still records the latest
			// DriveCollection.
			this.syncObject = firstColor;
			// The key is previousMessage alone, so a later call with a different generatorList or
			// queryInstance gets the definition built by the first call.
			if (this.urlCache.ContainsKey(previousMessage))
			{
				return this.urlCache[previousMessage];
			}
			else
			{
				GlyphDefinition glyphDefinition = this.ToggleNetwork(previousMessage, generatorList, queryInstance);
				// Whatever ToggleNetwork returns is stored, so it runs at most once per key for
				// this instance.
				this.urlCache[previousMessage] = glyphDefinition;
				return glyphDefinition;
			}
		}

		/// <summary>
		/// Base default of -1; subclasses may override it.
		/// </summary>
		internal virtual int OrderOutline(int previousMessage)
		{
			return (-1);
		}

		/// <summary>
		/// Leaves uriDisposed unchanged when LoadBuilder is null or holds no non-empty Unicode
		/// record.
		/// </summary>
		internal void SearchActivity()
		{
			if (this.LoadBuilder != null)
			{
				// Both passes scan from the last record to the first, so among equally suitable
				// records the later one wins. This first pass accepts only the OpenType cmap pairs
				// platform 3 encoding 10 and platform 0 encoding 4, the full-repertoire Unicode
				// subtables.
				for (int recordIndex = this.LoadBuilder.Length - 1; recordIndex >= 0; recordIndex--)
				{
					var encodingRecord = this.LoadBuilder[recordIndex];

					if (encodingRecord != null)
					{
						if (encodingRecord.Encoding == PdfFontEncoding.Unicode)
						{
							if (encodingRecord.PlatformID == 3 && encodingRecord.EncodingID == 10 || (encodingRecord.PlatformID == 0 && encodingRecord.EncodingID == 4))
							{
								if (encodingRecord.EncodingMap.Count > 0)
								{
									this.uriDisposed = encodingRecord;
									return;
								}
							}
						}
					}
				}

				// Fallback pass: any non-empty Unicode record, whatever its platform and encoding.
				// For records (3,1) then (0,3), both Unicode and non-empty, the first pass finds
				// nothing and this pass picks (0,3).
				for (int recordIndex = this.LoadBuilder.Length - 1; recordIndex >= 0; recordIndex--)
				{
					var encodingRecord = this.LoadBuilder[recordIndex];

					if (encodingRecord != null)
					{
						if (encodingRecord.Encoding == PdfFontEncoding.Unicode)
						{
							if (encodingRecord.EncodingMap.Count > 0)
							{
								this.uriDisposed = encodingRecord;
								return;
							}
						}
					}
				}
			}
		}
		#endregion Methods
	}
}
