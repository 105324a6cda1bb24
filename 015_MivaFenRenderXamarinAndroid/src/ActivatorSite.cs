/*
 * Base type for loaded font objects. The static LoadMenu factory probes a stream or a name and
 * returns one of several derived loaders. Instances then map character codes to glyph indices and
 * cache the glyphs they build. UpdateOptions picks the active encoding table from the array that
 * JoinSymbol supplies, and DetachTeltanex and DeleteNode look codes up in that table. CheckStub
 * builds glyphs through the overridable GenerateQueue and keeps each one keyed by its code, while
 * most remaining properties are plain stores that derived types and callers fill in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ActivatorSite
	{
		/// <summary>
		/// Set by CheckStub on every call, cache hits included, and read back through
		/// OrderComponent.
		/// </summary>
		private DatabaseSet nextOutput;
		/// <summary>
		/// ConfigSite's constructor sets this to MenuItemSettings.userDataHandle.
		/// </summary>
		protected MenuItemSettings variable;

		int replaceNode;
		int deployPath;
		int searchToolbox;
		int disconnect;

		int updateAspect;

		string clearCondition;
		string navigateBookmark;
		int hideSymbol;

		/// <summary>
		/// Active encoding table read by DetachTeltanex. It is chosen by UpdateOptions or set
		/// through SaveSolution; while it is null every lookup yields 0.
		/// </summary>
		protected OtfEncodingRecordTable uriCollection;

		protected string[] generatorPosition;
		protected BoundingBox windowCollection;
		protected UInt16 parentLog;

		protected Int16 currentQuery;
		protected Int16 fontInstance;
		protected Int16 lastVariable;
		protected Int16 lastHandler;
		protected Int16 nodeInitialized;
		protected Int16 nameHandle;
		protected Int16 lastUri;

		/// <summary>
		/// Glyph cache keyed by character code and filled by CheckStub. A null result from
		/// GenerateQueue is stored too, so that code is not built again.
		/// </summary>
		Dictionary<int, GlyphDefinition> messageToken;

		internal ActivatorSite()
		{
			this.messageToken = new Dictionary<int, GlyphDefinition>();
		}

		internal DatabaseSet OrderComponent { get { return this.nextOutput; } }

		internal MenuItemSettings CopyFile { get { return this.variable; } }

		internal int ReplaceNode { get { return this.replaceNode; } set { this.replaceNode = value; } }

		internal int DeployPath { get { return this.deployPath; } set { this.deployPath = value; } }

		internal int SearchToolbox { get { return this.searchToolbox; } set { this.searchToolbox = value; } }

		internal int Disconnect { get { return this.disconnect; } set { this.disconnect = value; } }

		internal int UpdateAspect { get { return this.updateAspect; } set { this.updateAspect = value; } }

		internal string ClearCondition { get { return this.clearCondition; } set { this.clearCondition = value; } }

		internal string NavigateBookmark { get { return this.navigateBookmark; } set { this.navigateBookmark = value; } }

		internal int HideSymbol { get { return this.hideSymbol; } set { this.hideSymbol = value; } }

		/// <summary>
		/// The base returns null, which makes UpdateOptions a no-op; ConfigSite overrides it with
		/// its own array.
		/// </summary>
		internal virtual OtfEncodingRecordTable[] JoinSymbol { get { return null; } }

		internal virtual OtfEncodingRecordTable SaveSolution { get { return this.uriCollection; } set { this.uriCollection = value; } }

		internal virtual string[] SelectPath { get { return this.generatorPosition; } set { this.generatorPosition = value; } }

		internal BoundingBox ConnectToolbox { get { return this.windowCollection; } set { this.windowCollection = value; } }

		internal UInt16 ExitOptions { get { return this.parentLog; } set { this.parentLog = value; } }

		internal Int16 OrderResource { get { return this.currentQuery; } set { this.currentQuery = value; } }

		internal Int16 ChangeConnection { get { return this.fontInstance; } set { this.fontInstance = value; } }

		internal Int16 Resolve { get { return this.lastVariable; } set { this.lastVariable = value; } }

		internal Int16 ExitAssistant { get { return this.lastHandler; } set { this.lastHandler = value; } }

		internal Int16 JoinDialog { get { return this.nodeInitialized; } set { this.nodeInitialized = value; } }
		internal Int16 PublishToolbox { get { return this.nameHandle; } set { this.nameHandle = value; } }
		internal Int16 TestPlugin { get { return this.lastUri; } set { this.lastUri = value; } }

		/// <summary>
		/// Every probe reads from the stream, so the saved position is restored before each probe
		/// and each load. The result can be null. When a stream is given, an EditStub match yields
		/// either the ContextConverter or a LineResolver over the bytes it returns. An EnableImage
		/// match or one specific name yields a SelectionHelper. Anything else loads a ContextList
		/// from nodeUri and ignores the stream.
		/// </summary>
		internal static ActivatorSite LoadMenu(Stream nodeUsed, string generatorCount, string nodeUri, int widthPosition, bool exitAction, bool displayAction)
		{
			ActivatorSite viewer = null;

			if (nodeUsed != null)
			{
				long position = nodeUsed.Position;
				if (ContextConverter.EditStub(nodeUsed))
				{
					nodeUsed.Position = position;
					ContextConverter pcfViewer = new ContextConverter();
					// A null result means the converter keeps the font itself; otherwise the
					// returned bytes are loaded below as a separate LineResolver.
					byte[] data = pcfViewer.ViewClient(nodeUsed, widthPosition);

					if (data == null)
					{
						// 'loca' table
						OtfTable locaTable = pcfViewer.CheckNode.GetFontTable(0x6C6F6361);
						// If the table is missing or invalid, viewer stays null and LoadMenu
						// returns null.
						if (locaTable != null && locaTable.IsValid)
						{
							viewer = pcfViewer;
						}
					}
					else
					{
						MemoryStream dataStream = new MemoryStream(data);

						LineResolver otfViewer = new LineResolver();
						otfViewer.ViewClient(dataStream, true);
						viewer = otfViewer;
					}
				}
				else
				{
					nodeUsed.Position = position;
					if (SelectionHelper.EnableImage(nodeUsed))
					{
						nodeUsed.Position = position;
						SelectionHelper afmViewer = new SelectionHelper();
						afmViewer.ViewClient(nodeUsed);
						viewer = afmViewer;
					}
					else
					{
						// Three specific names load the stream as a LineResolver even though
						// neither probe matched it.
						if (generatorCount == ContextAttribute.RegisterReference(41662) || generatorCount == ContextAttribute.RegisterReference(41691) ||
							generatorCount == ContextAttribute.RegisterReference(41706))
						{
							nodeUsed.Position = position;
							LineResolver otfViewer = new LineResolver();
							otfViewer.ViewClient(nodeUsed, true);
							viewer = otfViewer;
						}
						else
						{
							if (generatorCount == ContextAttribute.RegisterReference(41725))
							{
								nodeUsed.Position = position;
								SelectionHelper afmViewer = new SelectionHelper();
								afmViewer.ViewClient(nodeUsed);
								viewer = afmViewer;
							}
							else
							{
								// The stream is not read on this path; the loader works from
								// nodeUri.
								ContextList cffViewer = new ContextList();
								cffViewer.ViewClient(nodeUri);
								viewer = cffViewer;
							}
						}
					}
				}
			}
			else
			{
				// Without a stream only the name, nodeUri and the two flags decide, and one name
				// yields an empty ConfigSite.
				if (generatorCount == ContextAttribute.RegisterReference(3335))
				{
					viewer = new ConfigSite();
				}
				else if (ToolbarService.NavigateStream(nodeUri) && !exitAction && generatorCount != ContextAttribute.RegisterReference(3316) && displayAction)
				{
					// This branch is taken only when NavigateStream accepts nodeUri, exitAction is
					// false, displayAction is true and the name is not the excluded one.
					ToolbarService ttViewer = new ToolbarService();
					ttViewer.ViewClient(nodeUri);
					viewer = ttViewer;
				}
				else
				{
					// When FindMemory returns a LineResolver, that resolver is returned in place
					// of the list.
					ContextList cffViewer = new ContextList();
					cffViewer.ViewClient(nodeUri);
					LineResolver cffFontViewer = cffViewer.FindMemory();
					if (cffFontViewer != null)
					{
						viewer = cffFontViewer;
					}
					else
					{
						viewer = cffViewer;
					}
				}
			}

			return viewer;
		}

		/// <summary>
		/// The base returns 0 for any name; ConfigSite's override returns -1.
		/// </summary>
		internal virtual int SelectDockingPane(string nodeUsed)
		{
			return 0;
		}

		/// <summary>
		/// Tries the plain code, then the code plus 0xF000, then 0x2026 for 0x22EF only, and stops
		/// at the first nonzero index; 0 means no glyph. For example, code 65 with no entry but a
		/// mapped 0xF041 gives the 0xF041 entry. Because DetachTeltanex is virtual, ConfigSite
		/// changes this chain: there 65 returns 65 at once.
		/// </summary>
		internal int DeleteNode(int generatorCount)
		{
			int result = this.DetachTeltanex(generatorCount);

			if (result == 0)
				result = this.DetachTeltanex(0xF000 + generatorCount);

			if (result == 0 && generatorCount == 0x22EF)
				result = this.DetachTeltanex(0x2026);

			return result;
		}

		/// <summary>
		/// Looks the code up in uriCollection's map after casting it to ushort. Unmapped codes and
		/// a null table give 0, and codes 150 and 151 get one retry under the dash code points
		/// noted below.
		/// </summary>
		internal virtual int DetachTeltanex(int exitValue)
		{
			int glyphIndex = 0;

			if (this.uriCollection != null)
			{
				if (this.uriCollection.EncodingMap.ContainsKey((ushort)exitValue))
				{
					glyphIndex = this.uriCollection.EncodingMap[(ushort)exitValue];
				}
				else
				{
					// en dash
					if (exitValue == 150)
					{
						if (this.uriCollection.EncodingMap.ContainsKey(0x2013))
						{
							glyphIndex = this.uriCollection.EncodingMap[0x2013];
						}
					}
					// em dash
					else if (exitValue == 151)
					{
						if (this.uriCollection.EncodingMap.ContainsKey(0x2014))
						{
							glyphIndex = this.uriCollection.EncodingMap[0x2014];
						}
					}
				}
			}

			return glyphIndex;
		}

		/// <summary>
		/// Records synchroniseTab first, even on a cache hit, then returns the cached glyph or
		/// builds one through GenerateQueue and caches it. The key is the code alone, so nodeUri
		/// matters only on the first build; a later call with the same code and a different nodeUri
		/// gets the first glyph back.
		/// </summary>
		internal GlyphDefinition CheckStub(int navigateUri, DatabaseSet synchroniseTab, double nodeUri)
		{
			this.nextOutput = synchroniseTab;

			if (this.messageToken.ContainsKey(navigateUri))
				return this.messageToken[navigateUri];

			GlyphDefinition glyph = this.GenerateQueue(navigateUri, nodeUri);

			this.messageToken[navigateUri] = glyph;

			return glyph;
		}

		/// <summary>
		/// The base builds nothing, and ConfigSite's override also returns null.
		/// </summary>
		protected virtual GlyphDefinition GenerateQueue(int nodeUsed, double windowVisibility)
		{
			return null;
		}

		internal virtual int CheckDialog(int generatorCount)
		{
			return -1;
		}

		/// <summary>
		/// Chooses uriCollection in two passes that each scan from the last entry to the first, so
		/// the highest-indexed match wins. Only Unicode tables with a non-empty map qualify. The
		/// first pass also requires one of the two platform and encoding pairs, and the second pass
		/// takes any. If nothing qualifies or JoinSymbol is null, uriCollection keeps its previous
		/// value.
		/// </summary>
		internal void UpdateOptions()
		{
			OtfEncodingRecordTable[] encodingTable = this.JoinSymbol;

			if (encodingTable != null)
			{
				// full unicode: windows (3, 10) or unicode (0, 4)
				for (int i = encodingTable.Length - 1; i >= 0; i--)
				{
					if (encodingTable[i] != null && encodingTable[i].Encoding == PdfFontEncoding.Unicode)
					{
						if ((encodingTable[i].PlatformID == 3 && encodingTable[i].EncodingID == 10) ||
							(encodingTable[i].PlatformID == 0 && (int)encodingTable[i].EncodingID == 4))
						{
							// An empty map is skipped so that a lower-indexed, populated table can
							// still be chosen.
							if (encodingTable[i].EncodingMap.Count > 0)
							{
								this.uriCollection = encodingTable[i];
								return;
							}
						}
					}
				}

				// unicode
				for (int i = encodingTable.Length - 1; i >= 0; i--)
				{
					if (encodingTable[i] != null && encodingTable[i].Encoding == PdfFontEncoding.Unicode)
					{
						if (encodingTable[i].EncodingMap.Count > 0)
						{
							this.uriCollection = encodingTable[i];
							return;
						}
					}
				}
			}
		}
	}
}
