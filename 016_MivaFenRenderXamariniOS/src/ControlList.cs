/*
 * Holds per-font state behind plain get/set properties, picks a concrete font object for a stream
 * or name, and maps character codes to glyph values and cached glyph definitions.
 * DisableConnection runs its format checks on the stream in turn, rewinding to the starting
 * position before each check and parser. With no stream, it chooses by name alone.
 * GenerateFunction chooses the mapping table kept in generatorSet, which FreeResource and
 * ResolveBitmap read; until it or JoinAssembly sets one, lookups return 0. ChangePane records the
 * factory it is given and builds each glyph once through TestDirectory, serving later requests
 * from a per-instance dictionary.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class ControlList
	{
		/// <summary>
		/// Set on every ChangePane call and read through DetachDirectory, so it holds the factory
		/// from the latest call, even when the glyph came from the cache.
		/// </summary>
		NetworkFactory valuesInitialized;

		protected NetworkSite queryPosition;
		int urlPosition;
		int generatorInitialized;
		int handlerToken;
		int colorInitialized;
		int nextAddress;
		string firstPropStore;
		string nextNames;
		int nextNode;

		/// <summary>
		/// Mapping table used for code lookups; while null, FreeResource returns 0 for every code.
		/// </summary>
		protected OtfEncodingRecordTable generatorSet;

		protected string[] currentPropStore;
		protected BoundingBox generatorCollection;
		protected UInt16 timerMap;

		protected short nextCategory;
		protected short logID;
		protected short messageToken;
		protected short variableID;
		protected short messageSet;
		protected short syncObject;
		protected short currentOptions;

		/// <summary>
		/// Glyph cache keyed by the code passed to ChangePane; the shown code only adds entries,
		/// and whatever TestDirectory returns, null included, is stored and returned on later
		/// calls.
		/// </summary>
		System.Collections.Generic.Dictionary<int, GlyphDefinition> previousLock;

		internal ControlList()
		{
			// Created here so ChangePane can index the cache on a new instance without a null
			// check.
			previousLock = new System.Collections.Generic.Dictionary<int, GlyphDefinition>();
		}

		internal NetworkFactory DetachDirectory
		{
			get
			{
				return valuesInitialized;
			}
		}

		internal NetworkSite RemoveComponent
		{
			get
			{
				return queryPosition;
			}
		}

		internal int UpdateResource
		{
			get
			{
				return urlPosition;
			}
			set
			{
				urlPosition = value;
			}
		}

		internal int JoinGroup
		{
			get
			{
				return generatorInitialized;
			}
			set
			{
				generatorInitialized = value;
			}
		}

		internal int CheckPartition
		{
			get
			{
				return handlerToken;
			}
			set
			{
				handlerToken = value;
			}
		}

		internal int UncheckStore
		{
			get
			{
				return colorInitialized;
			}
			set
			{
				colorInitialized = value;
			}
		}

		internal int CloseConnection
		{
			get
			{
				return nextAddress;
			}
			set
			{
				nextAddress = value;
			}
		}

		internal string FreePath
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

		internal string TestIcon
		{
			get
			{
				return nextNames;
			}
			set
			{
				nextNames = value;
			}
		}

		internal int JoinOptions
		{
			get
			{
				return nextNode;
			}
			set
			{
				nextNode = value;
			}
		}

		internal virtual OtfEncodingRecordTable JoinAssembly
		{
			get
			{
				return generatorSet;
			}
			set
			{
				generatorSet = value;
			}
		}

		internal virtual string[] AddFunction
		{
			get
			{
				return currentPropStore;
			}
			set
			{
				currentPropStore = value;
			}
		}

		internal BoundingBox CleanDialog
		{
			get
			{
				return generatorCollection;
			}
			set
			{
				generatorCollection = value;
			}
		}

		internal UInt16 ConnectPackage
		{
			get
			{
				return timerMap;
			}
			set
			{
				timerMap = value;
			}
		}

		internal short UnregisterImage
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

		internal short TestBitmap
		{
			get
			{
				return logID;
			}
			set
			{
				logID = value;
			}
		}

		internal short DeployEmulator
		{
			get
			{
				return messageToken;
			}
			set
			{
				messageToken = value;
			}
		}

		internal short DeployMenuItem
		{
			get
			{
				return variableID;
			}
			set
			{
				variableID = value;
			}
		}

		internal short DisconnectPage
		{
			get
			{
				return messageSet;
			}
			set
			{
				messageSet = value;
			}
		}

		internal short BatchBuildLine
		{
			get
			{
				return syncObject;
			}
			set
			{
				syncObject = value;
			}
		}

		internal short OrderProcess
		{
			get
			{
				return currentOptions;
			}
			set
			{
				currentOptions = value;
			}
		}

		/// <summary>
		/// Returns a ControlList-derived object, or null, by checking the stream content first and
		/// the idLength and fontPosition strings second; with no stream, the choice rests only on
		/// idLength, fontPosition and the two flags.
		/// </summary>
		internal static ControlList DisableConnection(System.IO.Stream messageHandle, string idLength, string fontPosition, int previousCancel, bool childWrapper, bool wrapperAvailable)
		{
			ControlList result = null;

			if (messageHandle != null)
			{
				// Remembered so every check and parser below starts at the same offset; a check
				// may advance the stream, and without rewinding, the next step would start partway
				// through the data.
				long messageInstance = messageHandle.Position;

				if (OutlineSet.ClearCondition(messageHandle))
				{
					messageHandle.Position = messageInstance;

					OutlineSet otfCollection = new OutlineSet();
					// A null result keeps the stream parsed in place as an OutlineSet; a non-null
					// byte array is parsed as AspectSettings instead, and otfCollection is
					// dropped.
					byte[] data = otfCollection.ExtractDevice(messageHandle, previousCancel);

					if (data == null)
					{
						// Result stays null unless this table exists and reports IsValid, so a
						// stream that passes the check can still yield null.
						OtfTable headerTable = otfCollection.AddToolbox.GetFontTable(1819239265);

						if (headerTable != null)
						{
							if (headerTable.IsValid)
								result = otfCollection;
						}
					}
					else
					{
						System.IO.MemoryStream dataStream = new System.IO.MemoryStream(data);

						AspectSettings font = new AspectSettings();
						font.ExtractDevice(dataStream, true);

						result = font;
					}
				}
				else
				{
					messageHandle.Position = messageInstance;

					if (DatabaseCollection.InsertCommand(messageHandle))
					{
						messageHandle.Position = messageInstance;

						DatabaseCollection ttcCollection = new DatabaseCollection();
						ttcCollection.ExtractDevice(messageHandle);

						result = ttcCollection;
					}
					else if (idLength == AspectEventArgs.AddConnection(41855) || idLength == AspectEventArgs.AddConnection(41884) || idLength == AspectEventArgs.AddConnection(41899))
					{
						messageHandle.Position = messageInstance;

						AspectSettings type1Font = new AspectSettings();

						type1Font.ExtractDevice(messageHandle, true);

						result = type1Font;
					}
					else if (idLength == AspectEventArgs.AddConnection(41918))
					{
						messageHandle.Position = messageInstance;

						DatabaseCollection cffCollection = new DatabaseCollection();
						cffCollection.ExtractDevice(messageHandle);

						result = cffCollection;
					}
					else
					{
						// When no content check or name matches, the stream goes unused and the
						// object is built from fontPosition.
						TextFileTable type1FontBasic = new TextFileTable();

						type1FontBasic.ExtractDevice(fontPosition);

						result = type1FontBasic;
					}
				}
			}
			else if (idLength == AspectEventArgs.AddConnection(3225))
			{
				result = new XmlFileService();
			}
			else if (EmulatorOptions.DeleteFunction(fontPosition) && childWrapper == false && idLength != AspectEventArgs.AddConnection(3206) && wrapperAvailable)
			{
				EmulatorOptions cff1Font = new EmulatorOptions();
				cff1Font.ExtractDevice(fontPosition);

				result = cff1Font;
			}
			else
			{
				TextFileTable type1FontBasic = new TextFileTable();

				type1FontBasic.ExtractDevice(fontPosition);

				// The AspectSettings from AllocateAction is preferred; when it is null, the
				// TextFileTable itself is returned.
				AspectSettings type1Font = type1FontBasic.AllocateAction();

				if (type1Font != null)
				{
					result = type1Font;
				}
				else
				{
					result = type1FontBasic;
				}
			}

			return result;
		}

		/// <summary>
		/// Default returns 0; derived classes can override it.
		/// </summary>
		internal virtual int IncreaseBookmark(string messageHandle)
		{
			return 0;
		}

		/// <summary>
		/// Zero means not found. Tries the code as given, then the code plus 61440 for codes below
		/// 4096, then 8230 for 8943. Example: code 65 missing from the map is retried as 61505; the
		/// first nonzero result skips the later tries.
		/// </summary>
		internal int ResolveBitmap(int messageHandle)
		{
			int result = FreeResource(messageHandle);

			if (result == 0 && messageHandle < 4096)
			{
				result = FreeResource(61440 + messageHandle);
			}

			if (result == 0 && messageHandle == 8943)
			{
				result = FreeResource(8230);
			}

			return result;
		}

		/// <summary>
		/// Returns the mapped value, or 0 when no table is set or the code is absent; absent codes
		/// 150 and 151 are looked up as 8211 and 8212.
		/// </summary>
		internal virtual int FreeResource(int messageHandle)
		{
			int result = 0;

			if (generatorSet != null)
			{
				if (generatorSet.EncodingMap.ContainsKey(messageHandle))
				{
					result = generatorSet.EncodingMap[messageHandle];
				}
				else if (messageHandle == 150)
				{
					if (generatorSet.EncodingMap.ContainsKey(8211))
					{
						result = generatorSet.EncodingMap[8211];
					}
				}
				else if (messageHandle == 151)
				{
					if (generatorSet.EncodingMap.ContainsKey(8212))
					{
						result = generatorSet.EncodingMap[8212];
					}
				}
			}

			return result;
		}

		internal GlyphDefinition ChangePane(int messageHandle, NetworkFactory idLength, double fontPosition, ExtensibleGraphicPath previousCancel)
		{
			// Assigned before the cache check, so a cache hit still updates the stored factory.
			this.valuesInitialized = idLength;

			if (previousLock.ContainsKey(messageHandle))
			{
				return previousLock[messageHandle];
			}
			else
			{
				// Runs only on a miss, so fontPosition and previousCancel shape only the first
				// build for a code; later calls return the cached entry whatever their values.
				GlyphDefinition glyph = TestDirectory(messageHandle, fontPosition, previousCancel);
				previousLock[messageHandle] = glyph;

				return glyph;
			}
		}

		/// <summary>
		/// Default returns -1; derived classes can override it.
		/// </summary>
		internal virtual int CloneEditor(int messageHandle)
		{
			return -1;
		}

		// selects the preferred non-empty character mapping table
		internal void GenerateFunction()
		{
			// When AttachStream is null or no entry qualifies, generatorSet keeps its earlier
			// value.
			if (AttachStream != null)
			{
				// The first pass accepts only non-empty Unicode tables with platform 3 and
				// encoding 10, or platform 0 and encoding 4; scanning from the end makes the
				// highest qualifying index win.
				for (int i = AttachStream.Length - 1; i >= 0; i--)
				{
					// empty table
					if (AttachStream[i] != null)
					{
						if (AttachStream[i].Encoding == Core.Encodings.PdfFontEncoding.Unicode)
						{
							// windows, unicode full repertoire
							if (AttachStream[i].PlatformID == 3 && AttachStream[i].EncodingID == 10 ||
								// unicode, full repertoire
								AttachStream[i].PlatformID == 0 && AttachStream[i].EncodingID == 4)
							{
								if (AttachStream[i].EncodingMap.Count > 0)
								{
									this.generatorSet = AttachStream[i];
									return;
								}
							}
						}
					}
				}

				// The second pass accepts any non-empty Unicode table, again preferring the
				// highest index.
				for (int i = AttachStream.Length - 1; i >= 0; i--)
				{
					// empty table
					if (AttachStream[i] != null)
					{
						if (AttachStream[i].Encoding == Core.Encodings.PdfFontEncoding.Unicode)
						{
							if (AttachStream[i].EncodingMap.Count > 0)
							{
								this.generatorSet = AttachStream[i];
								return;
							}
						}
					}
				}
			}
		}
	}
}
