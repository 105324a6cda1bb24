/*
 * Picks and builds a font reader for a font stream or file, maps character codes to glyph indices
 * through one selected encoding record, and caches glyph definitions per code. CheckIcon probes
 * the stream or the given names and returns a loaded NodeFactory subtype. JoinBuilder chooses an
 * encoding record from SelectForm and stores it in timerCache, which AttachMenu and PrintToolbox
 * then read. Until that record is set, every lookup yields glyph 0. QuoteDockingPane serves glyphs
 * from the uriList cache and builds any missing ones through the virtual LoadTreeNode.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;

using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Represents a font or typeface that contains glyphs with shapes that represent specific characters.
	/// </summary>
	internal class NodeFactory
	{
		protected LineStack pathDisposed;
		private TeltanexEditor pathCache;
		/// <summary>
		/// Active encoding record, set by JoinBuilder or through ProcessVector. AttachMenu returns
		/// 0 while it is null.
		/// </summary>
		protected OtfEncodingRecordTable timerCache;
		/// <summary>
		/// Glyph cache keyed by character code. QuoteDockingPane fills it, and nothing here clears
		/// it.
		/// </summary>
		private Dictionary<System.Int32, GlyphDefinition> uriList;

		private int captionLength;


		private int variableHandle;
		private int cancelInstance;
		private int categoryInstance;
		private int lastNode;
		private string uriPosition;

		private string managerList;
		private int uriAvailable;
		protected string[] windowCache;
		protected BoundingBox dataHeader;
		protected ushort variableCount;
		protected Int16 childPath;
		protected Int16 windowCount;
		protected Int16 currentHandler;
		protected Int16 colorInitialized;
		protected Int16 logCollection;
		protected Int16 nextUri;
		protected Int16 outputAvailable;


		internal NodeFactory()
		{
			// Only the glyph cache is created here; every other field keeps its default value.
			this.uriList = new Dictionary<System.Int32, GlyphDefinition>();
		}

		internal TeltanexEditor ResolveReference
		{
			get 
			{ 
				return this.pathCache; 
			}
		}

		internal LineStack PrintAssembly
		{
			get 
			{ 
				return this.pathDisposed; 
			}
		}

		internal int DisconnectFunction
		{
			get { return this.captionLength; }
			set { this.captionLength = value; }
		}


		internal int OpenCondition
		{
			get { return this.variableHandle; }
			set { this.variableHandle = value; }
		}

		internal int BuildMemory
		{
			get { return this.cancelInstance; }
			set { this.cancelInstance = value; }
		}

		internal int LoadAspect
		{
			get { return this.categoryInstance; }
			set { this.categoryInstance = value; }
		}


		internal int ListDrive
		{
			get { return this.lastNode; }
			set { this.lastNode = value; }
		}

		internal string HideDatabase
		{
			get { return this.uriPosition; }
			set { this.uriPosition = value; }
		}

		internal string CloneMemory
		{
			get { return this.managerList; }
			set { this.managerList = value; }
		}

		internal int CleanFile
		{
			get { return this.uriAvailable; }
			set { this.uriAvailable = value; }
		}

		/// <summary>
		/// The base getter throws, so JoinBuilder can only run on an instance that overrides this
		/// list of encoding records.
		/// </summary>
		internal virtual OtfEncodingRecordTable[] SelectForm
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		internal virtual OtfEncodingRecordTable ProcessVector
		{
			get { return this.timerCache; }
			set { this.timerCache = value; }
		}

		internal virtual string[] UpdateMenuItem
		{
			get { return this.windowCache; }
			set { this.windowCache = value; }
		}

		internal BoundingBox RebuildToolbox
		{
			get { return this.dataHeader; }
			set { this.dataHeader = value; }
		}

		internal ushort EnableMenuItem
		{
			get { return this.variableCount; }
			set { this.variableCount = value; }
		}

		internal Int16 PublishDisk
		{
			get { return this.childPath; }
			set { this.childPath = value; }
		}

		internal Int16 ExtractOptions
		{
			get { return this.windowCount; }
			set { this.windowCount = value; }
		}

		internal Int16 TestDatabase
		{
			get { return this.currentHandler; }
			set { this.currentHandler = value; }
		}

		internal Int16 CloseDomain
		{
			get { return this.colorInitialized; }
			set { this.colorInitialized = value; }
		}

		internal Int16 OrderSymbol
		{
			get { return this.logCollection; }
			set { this.logCollection = value; }
		}

		internal Int16 RegisterQueue
		{
			get { return this.nextUri; }
			set { this.nextUri = value; }
		}

		internal Int16 CloseDirectory
		{
			get { return this.outputAvailable; }
			set { this.outputAvailable = value; }
		}

		/// <summary>
		/// Every probe reads from the stream, so the starting position is saved and restored before
		/// each later probe and before a reader loads the stream. The method returns null only when
		/// the stream passes the AssemblyLayout check, yields no converted data and has no valid
		/// loca table.
		/// </summary>
		internal static NodeFactory CheckIcon(System.IO.Stream lineMap, String nextSession, String nextAddress, Int32 rootOutput, bool querySet, bool propStoreSet)
		{
			NodeFactory nextTable = null;

			if (lineMap != null)
			{
				long initialStreamPosition = lineMap.Position;

				bool correctFormat = AssemblyLayout.PublishStream(lineMap);

				if (correctFormat)
				{
					// restore position
					lineMap.Position = initialStreamPosition;

					AssemblyLayout opentypeReader = new AssemblyLayout();

					// A non-null result holds converted font data. That data is loaded from a
					// MemoryStream into a ReferenceQueue instead of keeping the AssemblyLayout
					// reader.
					Byte[] convertedStream = opentypeReader.BatchBuildAssistant(lineMap, rootOutput);

					if (convertedStream == null)
					{
						// With no converted data, the AssemblyLayout reader is kept only if its
						// loca table exists and is valid; otherwise the result stays null.
						OtfTable otfTable = opentypeReader.RemovePlugin.GetFontTable(1819239265); // 'loca'
						if (otfTable != null)
						{
							if (otfTable.IsValid)
							{
								nextTable = opentypeReader;
							}
						}
					}
					else // otf file contains cff font
					{
						System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(convertedStream);
						ReferenceQueue converter = new ReferenceQueue();
						converter.BatchBuildAssistant(memoryStream, true);
						nextTable = converter;
					}

				}
				else
				{
					lineMap.Position = initialStreamPosition;
					bool cffFormat = NetworkStream.CloseAddin(lineMap);

					if (cffFormat)
					{
						lineMap.Position = initialStreamPosition;

						NetworkStream cffReader = new NetworkStream();
						cffReader.BatchBuildAssistant(lineMap);
						nextTable = cffReader;

					}
					else
					{
						// A stream that matches neither probe is identified by comparing
						// nextSession with fixed strings from SelectionService.
						if (nextSession == SelectionService.CloneDialog(41855) || nextSession == SelectionService.CloneDialog(41884) || nextSession == SelectionService.CloneDialog(41899))
						{
							lineMap.Position = initialStreamPosition;

							ReferenceQueue cffReader = new ReferenceQueue();
							cffReader.BatchBuildAssistant(lineMap, true);
							nextTable = cffReader;
						}
						else if (nextSession == SelectionService.CloneDialog(41918))
						{
							lineMap.Position = initialStreamPosition;

							NetworkStream type1Reader = new NetworkStream();
							type1Reader.BatchBuildAssistant(lineMap);
							nextTable = type1Reader;
						}
						else
						{
							// This fallback loads from nextAddress, not from the stream.
							DockingPaneFactory defaultReader = new DockingPaneFactory();
							defaultReader.BatchBuildAssistant(nextAddress);
							nextTable = defaultReader;
						}
					}
				}
			}
			else
			{
				// With no stream, this match creates a reader without loading anything.
				if (nextSession == SelectionService.CloneDialog(3225))
				{
					nextTable = new DialogEventArgs();
				}
				else if (IconTree.UncheckOutline(nextAddress) && !querySet && nextSession != SelectionService.CloneDialog(3206) && propStoreSet)
				{
					IconTree dataNotDefined = new IconTree();
					dataNotDefined.BatchBuildAssistant(nextAddress);
					nextTable = dataNotDefined;
				}
				else
				{
					// try identify open type with external file that does not have open type header
					DockingPaneFactory defaultReader = new DockingPaneFactory();
					defaultReader.BatchBuildAssistant(nextAddress);

					// SortToolbar may return a ReferenceQueue; when it does, that reader replaces
					// the DockingPaneFactory.
					ReferenceQueue cffReader = defaultReader.SortToolbar();

					if (cffReader != null)
					{
						nextTable = cffReader;
					}
					else
					{
						nextTable = defaultReader;
					}
				}
			}

			return nextTable;
		}

		/// <summary>
		/// The base version ignores the name and returns 0.
		/// </summary>
		internal virtual Int32 GenerateVector(String lineMap)
		{
			return 0;
		}

		/// <summary>
		/// A glyph index of 0 means not found, so each fallback runs only while the result is still
		/// 0. Example: code 0x41 with no entry retries 0xF041. Code 8943, if found in neither form,
		/// finally tries 0x2026.
		/// </summary>
		internal Int32 PrintToolbox(Int32 lineMap)
		{
			Int32 glyphIndex = this.AttachMenu(lineMap);

			// check private region for windows glyphs
			if (glyphIndex == 0)
			{
				glyphIndex = this.AttachMenu(61440 + lineMap); // 0xF000 + gcharcode
			}

			if ((glyphIndex == 0) && (lineMap == 8943))
			{
				glyphIndex = this.AttachMenu(0x2026);
			}

			return glyphIndex;
		}

		/// <summary>
		/// Returns 0 when no encoding record is selected or when the code has no entry.
		/// </summary>
		internal virtual Int32 AttachMenu(System.Int32 lineMap)
		{
			Int32 glyphIndex = 0;

			if (this.timerCache != null)
			{
				// The full code is looked up as given.
				// The dash fallbacks below run only when that key is missing.
				if (this.timerCache.EncodingMap.ContainsKey(lineMap))
				{
					glyphIndex = this.timerCache.EncodingMap[lineMap];
				}
				// WinAnsi en dash and em dash
				else if (lineMap == 150)
				{
					if (this.timerCache.EncodingMap.ContainsKey(0x2013))
					{
						glyphIndex = this.timerCache.EncodingMap[0x2013];
					}
				}
				else if (lineMap == 151)
				{
					if (this.timerCache.EncodingMap.ContainsKey(0x2014))
					{
						glyphIndex = this.timerCache.EncodingMap[0x2014];
					}
				}
			}

			return glyphIndex;
		}

		/// <summary>
		/// Gets glyph information.
		/// </summary>
		internal GlyphDefinition QuoteDockingPane(System.Int32 lineMap, TeltanexEditor nextSession, System.Double nextAddress, ExtensibleGraphicPath rootOutput)
		{
			// The editor is stored on every call, whether or not the glyph is cached, and is
			// exposed through ResolveReference.
			this.pathCache = nextSession;

			GlyphDefinition convertedGlyph;

			// The cache key is the code alone, so on a hit this call's nextAddress and rootOutput
			// are not used and the glyph built on the first request is returned.
			if (this.uriList.ContainsKey(lineMap))
			{
				convertedGlyph = this.uriList[lineMap];
			}
			else
			{
				// Whatever LoadTreeNode returns, null included, is cached for later calls.
				convertedGlyph = LoadTreeNode(lineMap, nextAddress, rootOutput);

				this.uriList[lineMap] = convertedGlyph;
			}

			return convertedGlyph;
		}

		protected virtual GlyphDefinition LoadTreeNode(System.Int32 lineMap, System.Double nextSession, ExtensibleGraphicPath nextAddress)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// The base version returns -1 for every code.
		/// </summary>
		internal virtual Int32 ResolveDirectory(Int32 lineMap)
		{
			Int32 code = -1;

			return code;
		}

		/// <summary>
		/// Makes two passes from the last record to the first, so the last qualifying record wins.
		/// The first pass takes only Unicode records for platform 3 with encoding 10, or platform 0
		/// with encoding 4. The second pass accepts any Unicode record. Records with an empty map
		/// are skipped, and if no record qualifies, timerCache keeps its earlier value.
		/// </summary>
		internal void JoinBuilder()
		{
			// select cmap - try only windows std sequences
			if (this.SelectForm != null)
			{
				for (Int32 i = this.SelectForm.Length - 1; i >= 0; i--)
				{
					if (this.SelectForm[i] != null)
					{
						// Windows Unicode UCS-4
						if (this.SelectForm[i].Encoding == PdfFontEncoding.Unicode)
						{
							// Microsoft, Unicode full repertoire Recommended Formats
							// (requires mapping to Unicode UCS-4 code points)
							if (((this.SelectForm[i].PlatformID == 3) &&
								(this.SelectForm[i].EncodingID == 10)) ||
								// Or
								// Unicode platform, Unicode full repertoire
								(this.SelectForm[i].PlatformID == 0) &&
								(this.SelectForm[i].EncodingID == 4))
							{
								if (this.SelectForm[i].EncodingMap.Count > 0)
								{
									// non zero, non abort
									this.timerCache = this.SelectForm[i];
									return;
								}
							}
						}
					}
				}

				for (Int32 i = this.SelectForm.Length - 1; i >= 0; i--)
				{
					if (this.SelectForm[i] != null)
					{
						// Windows Unicode USC-4 or USC-2
						if (this.SelectForm[i].Encoding == PdfFontEncoding.Unicode)
						{
							if (this.SelectForm[i].EncodingMap.Count > 0)
							{
								// non zero, non abort
								this.timerCache = this.SelectForm[i];
								return;
							}
						}
					}
				}
			}
		}
	}
}
