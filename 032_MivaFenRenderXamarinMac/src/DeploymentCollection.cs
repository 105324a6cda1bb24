/*
 * Picks and builds a concrete font object for a stream or a name, then maps character codes to
 * glyph indices and caches glyph definitions. UpdateTextFile probes the stream with
 * SelectionEventArgs.AddDrive and BookmarkTable.AttachContext and rewinds it after each probe; if
 * neither matches, or there is no stream, it chooses a subclass by comparing logCache with
 * ActionDictionary.FindView strings. After loading, UpdateWindow picks the active encoding record
 * that ProcessContext and BuildImage read. ReduceServer builds glyphs through the virtual
 * FreeConnection, which subclasses override, and caches them.
 */
using System;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Defines font.
	/// </summary>
	/// <remarks>
	/// <para>Font typically is stored in stream. The stream can contain TTF or OTF fonts.</para>
	/// </remarks>
	internal class DeploymentCollection
	{
		#region Static Methods

		/// <summary>
		/// Returns null in one case only: the stream passes AddDrive, EnableStore returns no
		/// converted data, and the 'loca' table is missing or not valid. Every other branch assigns
		/// an instance.
		/// </summary>
		internal static DeploymentCollection UpdateTextFile(Stream managerMap, string logCache, string optionsSet, int versionHeader, bool logPosition, bool variableCollection)
		{
			DeploymentCollection font = null;

			if (managerMap != null)
			{
				// Each probe reads from the stream, so every branch puts the stream back at this
				// saved position before the next probe or load.
				long startPosition = managerMap.Position;
				
				if (SelectionEventArgs.AddDrive(managerMap))
				{
					managerMap.Position = startPosition;

					SelectionEventArgs selectionFont = new SelectionEventArgs();
					// A non-null result is the font converted to another form. It is loaded as an
					// ActivityAttribute from memory, and selectionFont itself is dropped.
					Byte[] convertedData = selectionFont.EnableStore(managerMap, versionHeader);

					if (convertedData == null)
					{
						// 'loca' table tag
						OtfTable locaTable = selectionFont.ViewStub.GetFontTable(0x6C6F6361);

						if (locaTable != null)
						{
							if (locaTable.IsValid)
							{
								font = selectionFont;
							}
						}
					}
					else
					{
						// The new stream starts at position 0, so the converted bytes are read
						// from their first byte.
						MemoryStream convertedStream = new MemoryStream(convertedData);

						ActivityAttribute activityFont = new ActivityAttribute();
						activityFont.EnableStore(convertedStream, true);

						font = activityFont;
					}
				}
				else
				{
					managerMap.Position = startPosition;

					if (BookmarkTable.AttachContext(managerMap))
					{
						managerMap.Position = startPosition;

						BookmarkTable bookmarkFont = new BookmarkTable();
						bookmarkFont.EnableStore(managerMap);

						font = bookmarkFont;
					}
					else if (logCache == ActionDictionary.FindView(41662) || logCache == ActionDictionary.FindView(41691) || logCache == ActionDictionary.FindView(41706))
					{
						// These three names load the stream as an ActivityAttribute even though it
						// failed both content probes.
						managerMap.Position = startPosition;

						ActivityAttribute activityFont = new ActivityAttribute();
						activityFont.EnableStore(managerMap, true);

						font = activityFont;
					}
					else if (logCache == ActionDictionary.FindView(41725))
					{
						managerMap.Position = startPosition;

						BookmarkTable bookmarkFont = new BookmarkTable();
						bookmarkFont.EnableStore(managerMap);

						font = bookmarkFont;
					}
					else
					{
						// The stream is not read here. The font is built from optionsSet alone.
						PageQueue pageFont = new PageQueue();
						pageFont.EnableStore(optionsSet);

						font = pageFont;
					}
				}
			}
			else if (logCache == ActionDictionary.FindView(3091))
			{
				// Built without loading anything. Neither optionsSet nor a stream is used.
				font = new PathOptions();
			}
			else if (ViewInfo.FreeConfig(optionsSet) && !logPosition && logCache != ActionDictionary.FindView(3072) && variableCollection)
			{
				// Used only when FreeConfig accepts optionsSet, logPosition is false,
				// variableCollection is true and the name differs from FindView(3072).
				ViewInfo viewFont = new ViewInfo();
				viewFont.EnableStore(optionsSet);

				font = viewFont;
			}
			else
			{
				PageQueue pageFont = new PageQueue();
				pageFont.EnableStore(optionsSet);

				// When BuildView can produce an ActivityAttribute, that object replaces the
				// PageQueue. Otherwise the PageQueue is returned.
				ActivityAttribute activityFont = pageFont.BuildView();

				if (activityFont != null)
				{
					font = activityFont;
				}
				else
				{
					font = pageFont;
				}
			}

			return font;
		}

		#endregion

		#region Instance Properties

		internal SymbolScope ExitSolution
		{
			get
			{
				return uriPosition;
			}
		}

		internal FunctionSite ListNode
		{
			get
			{
				return sessionList;
			}
		}

		internal int CheckProcess
		{
			get
			{
				return childId;
			}
			set
			{
				childId = value;
			}
		}

		internal int DisableServer
		{
			get
			{
				return logMap;
			}
			set
			{
				logMap = value;
			}
		}

		internal int ToggleMenuItem
		{
			get
			{
				return captionEnabled;
			}
			set
			{
				captionEnabled = value;
			}
		}

		internal int BuildDialog
		{
			get
			{
				return categoryInstance;
			}
			set
			{
				categoryInstance = value;
			}
		}

		internal int NavigateForm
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

		internal String EnableActivator
		{
			get
			{
				return addressInstance;
			}
			set
			{
				addressInstance = value;
			}
		}

		internal String ShowGroup
		{
			get
			{
				return rootColor;
			}
			set
			{
				rootColor = value;
			}
		}

		internal int CheckImage
		{
			get
			{
				return variableToken;
			}
			set
			{
				variableToken = value;
			}
		}

		/// <summary>
		/// The base class has no encoding records, so UpdateWindow does nothing unless a subclass
		/// overrides this.
		/// </summary>
		internal virtual OtfEncodingRecordTable[] DisconnectProject
		{
			get
			{
				return null;
			}
		}

		internal virtual OtfEncodingRecordTable SplitFunction
		{
			get
			{
				return outputAvailable;
			}
			set
			{
				outputAvailable = value;
			}
		}

		internal virtual String[] ExtractConfig
		{
			get
			{
				return rootLock;
			}
			set
			{
				rootLock = value;
			}
		}

		internal BoundingBox ExtractTextFile
		{
			get
			{
				return namesHandle;
			}
			set
			{
				namesHandle = value;
			}
		}

		internal ushort CloseWindow
		{
			get
			{
				return currentUserData;
			}
			set
			{
				currentUserData = value;
			}
		}

		internal short BatchBuildSolution
		{
			get
			{
				return fontInstance;
			}
			set
			{
				fontInstance = value;
			}
		}

		internal short SearchTextFile
		{
			get
			{
				return sessionEnabled;
			}
			set
			{
				sessionEnabled = value;
			}
		}

		internal short EnableFile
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

		internal short SaveTemplate
		{
			get
			{
				return queryHeader;
			}
			set
			{
				queryHeader = value;
			}
		}

		internal short DisconnectTeltanex
		{
			get
			{
				return keywordsInitialized;
			}
			set
			{
				keywordsInitialized = value;
			}
		}

		internal short LoadReference
		{
			get
			{
				return idPosition;
			}
			set
			{
				idPosition = value;
			}
		}

		internal short QuoteControl
		{
			get
			{
				return addressMap;
			}
			set
			{
				addressMap = value;
			}
		}

		#endregion

		#region Instance Methods

		/// <summary>
		/// The glyph cache must exist before ReduceServer is called.
		/// </summary>
		internal DeploymentCollection()
		{
			rootData = new System.Collections.Generic.Dictionary<int, GlyphDefinition>();
		}

		internal virtual int SplitSelection(String managerMap)
		{
			return 0;
		}

		/// <summary>
		/// A result of 0 means not found. For example, code 0x41 with no entry is retried as
		/// 0xF041.
		/// </summary>
		internal int BuildImage(int managerMap)
		{
			int glyphIndex = this.ProcessContext(managerMap);

			if (glyphIndex == 0)
			{
				glyphIndex = this.ProcessContext(0xF000 + managerMap);
			}

			// Only code 0x22EF gets this third attempt, at 0x2026, and only after both earlier
			// lookups returned 0.
			if (glyphIndex == 0 && managerMap == 0x22EF)
			{
				glyphIndex = this.ProcessContext(0x2026);
			}

			return glyphIndex;
		}

		/// <summary>
		/// Returns 0 when no encoding record is selected or the code has no entry.
		/// </summary>
		internal virtual int ProcessContext(int managerMap)
		{
			int glyphIndex = 0;

			if (outputAvailable != null)
			{
				// The unchecked cast keeps the low 16 bits, so 0x1F600 is looked up as 0xF600.
				if (outputAvailable.EncodingMap.ContainsKey(unchecked((UInt16)managerMap)))
				{
					glyphIndex = outputAvailable.EncodingMap[unchecked((UInt16)managerMap)];
				}
				else if (managerMap == 150)
				{
					// Codes 150 and 151 fall back to 8211 and 8212, but only when the code itself
					// has no entry.
					if (outputAvailable.EncodingMap.ContainsKey(8211))
					{
						glyphIndex = outputAvailable.EncodingMap[8211];
					}
				}
				else if (managerMap == 151)
				{
					if (outputAvailable.EncodingMap.ContainsKey(8212))
					{
						glyphIndex = outputAvailable.EncodingMap[8212];
					}
				}
			}

			return glyphIndex;
		}

		/// <summary>
		/// The cache key is the code alone. A later call with the same code but a different
		/// optionsSet gets the glyph cached on the first call.
		/// </summary>
		internal GlyphDefinition ReduceServer(int managerMap, SymbolScope logCache, double optionsSet)
		{
			// Stored before the cache check, so ExitSolution reflects the latest call even on a
			// cache hit.
			uriPosition = logCache;

			if (this.rootData.ContainsKey(managerMap))
            {
				return rootData[managerMap];
			}

			GlyphDefinition glyph = FreeConnection(managerMap, optionsSet);

			// A null result is cached as well, so FreeConnection is not called again for that
			// code.
			this.rootData[managerMap] = glyph;

			return glyph;
		}

		internal virtual int ShowServer(int managerMap)
		{
			return -1;
		}

		protected virtual GlyphDefinition FreeConnection(int managerMap, Double logCache)
		{
			return null;
		}

		/// <summary>
		/// Leaves outputAvailable unchanged when no record qualifies.
		/// </summary>
		internal void UpdateWindow()
		{
			if (DisconnectProject != null)
			{
				for (int index = (DisconnectProject.Length - 1); index >= 0; index--)
				{
					if (DisconnectProject[index] != null)
					{
						if (DisconnectProject[index].Encoding == PdfFontEncoding.WindowsUnicode)
						{
							// The first pass scans from the last record to the first. It prefers a
							// WindowsUnicode record with platform/encoding pair 3/10 or 0/4 that
							// has at least one mapping.
							if ((DisconnectProject[index].PlatformID == 3 && DisconnectProject[index].EncodingID == 10) || (DisconnectProject[index].PlatformID == 0 && DisconnectProject[index].EncodingID == 4))
							{
								if (DisconnectProject[index].EncodingMap.Count > 0)
								{
									outputAvailable = DisconnectProject[index];
									return;
								}
							}
						}
					}
				}

				// The second pass runs only if the first found nothing. It takes the last
				// non-empty WindowsUnicode record with any platform/encoding pair.
				for (int index = (DisconnectProject.Length - 1); index >= 0; index--)
				{
					if (DisconnectProject[index] != null)
					{
						if (DisconnectProject[index].Encoding == PdfFontEncoding.WindowsUnicode)
						{
							if (DisconnectProject[index].EncodingMap.Count > 0)
							{
								outputAvailable = DisconnectProject[index];
								return;
							}
						}
					}
				}
			}
		}

		#endregion

		#region Instance Fields

		private SymbolScope uriPosition;

		protected FunctionSite sessionList;

		private int childId;

		private int logMap;

		private int captionEnabled;

		private int categoryInstance;

		private int messageSet;

		private String addressInstance;

		private String rootColor;

		private int variableToken;

		/// <summary>
		/// This is the selected encoding record used by ProcessContext. It is null until
		/// UpdateWindow or the SplitFunction setter assigns it.
		/// </summary>
		protected OtfEncodingRecordTable outputAvailable;

		protected String[] rootLock;

		protected BoundingBox namesHandle;

		protected ushort currentUserData;

		protected short fontInstance;

		protected short sessionEnabled;

		protected short variableID;

		protected short queryHeader;

		protected short keywordsInitialized;

		protected short idPosition;

		protected short addressMap;

		/// <summary>
		/// Maps a character code to the glyph built by FreeConnection. It is filled only through
		/// ReduceServer.
		/// </summary>
		private System.Collections.Generic.Dictionary<int, GlyphDefinition> rootData;

		#endregion
	}
}
