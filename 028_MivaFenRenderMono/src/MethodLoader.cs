/*
 * Chooses a concrete loader for a font, given as a stream or by name, and maps character codes to
 * glyph indices through a selected encoding record table. OrderCommand probes the stream for known
 * formats, rewinding it before each probe and each reader, and falls back on name checks.
 * SelectLine, or the ReplaceIcon setter, fills parentQuery, which RebuildActivator and
 * DisconnectStore need before they can return any index other than 0. UpdateMenu stores the
 * ServerManager it is passed and caches built glyphs by code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
	partial class MethodLoader
	{
		/// <summary>
		/// Written only by UpdateMenu, so it holds the ServerManager from the most recent glyph
		/// request.
		/// </summary>
		private ServerManager lastFont;
		internal ServerManager CopySolution
		{
			get { return lastFont; }
		}
		protected ToolbarResolver versionInstance;
		internal ToolbarResolver SaveActivity
		{
			get { return versionInstance; }
		}
		private int lockInstance;
		internal int CheckLine
		{
			get { return lockInstance; }
			set { lockInstance = value; }
		}
		private int lineLength;
		internal int ViewToolbox
		{
			get { return lineLength; }
			set { lineLength = value; }
		}
		private int previousTimer;
		internal int TestMethod
		{
			get { return previousTimer; }
			set { previousTimer = value; }
		}
		private int addressList;
		internal int FreePath
		{
			get { return addressList; }
			set { addressList = value; }
		}
		private int currentWrapper;
		internal int ToggleClient
		{
			get { return currentWrapper; }
			set { currentWrapper = value; }
		}
		private string activeMessage;
		internal string ProcessRegistry
		{
			get { return activeMessage; }
			set { activeMessage = value; }
		}
		private string rootColor;
		internal string EnableFunction
		{
			get { return rootColor; }
			set { rootColor = value; }
		}
		private int categorySet;
		internal int SplitReference
		{
			get { return categorySet; }
			set { categorySet = value; }
		}
		/// <summary>
		/// Encoding table used by RebuildActivator for code lookups, normally chosen by SelectLine.
		/// </summary>
		protected OtfEncodingRecordTable parentQuery;
		internal virtual OtfEncodingRecordTable ReplaceIcon
		{
			get { return parentQuery; }
			set { parentQuery = value; }
		}
		protected string[] nextFilter;
		internal virtual string[] QuoteBuilder
		{
			get { return nextFilter; }
			set { nextFilter = value; }
		}
		protected BoundingBox managerInstance;
		internal BoundingBox DisconnectSolution
		{
			get { return managerInstance; }
			set { managerInstance = value; }
		}
		protected ushort userDataInitialized;
		internal ushort OrderControl
		{
			get { return userDataInitialized; }
			set { userDataInitialized = value; }
		}
		protected short handlerAvailable;
		internal short SearchServer
		{
			get { return handlerAvailable; }
			set { handlerAvailable = value; }
		}
		protected short wrapperEnabled;
		internal short DisconnectDrive
		{
			get { return wrapperEnabled; }
			set { wrapperEnabled = value; }
		}
		protected short managerDisposed;
		internal short AttachFile
		{
			get { return managerDisposed; }
			set { managerDisposed = value; }
		}
		protected short messageAvailable;
		internal short BuildEditor
		{
			get { return messageAvailable; }
			set { messageAvailable = value; }
		}
		protected short childPath;
		internal short DisconnectTreeNode
		{
			get { return childPath; }
			set { childPath = value; }
		}
		protected short dataInstance;
		internal short FreeMenuItem
		{
			get { return dataInstance; }
			set { dataInstance = value; }
		}
		protected short currentSession;
		internal short HideStream
		{
			get { return currentSession; }
			set { currentSession = value; }
		}
		/// <summary>
		/// Glyph cache keyed only by code, so a cached entry is returned whatever size or path a
		/// later call passes.
		/// </summary>
		private Dictionary<int, GlyphDefinition> optionsList = new Dictionary<int, GlyphDefinition>();

		/// <summary>
		/// Returns null only on the stream path, when the converter yields no data and the table
		/// for that tag is missing or invalid; every other branch assigns a loader.
		/// </summary>
		internal static MethodLoader OrderCommand(Stream activeUserData, string generatorHandle, string filterList, int optionsToken, bool uriMap, bool rootVersion)
		{
			MethodLoader loader = null;
			if (activeUserData != null)
			{
				// Kept so that each probe and each reader starts from the same offset, since the
				// probes advance the stream.
				long startPosition = activeUserData.Position;
				if (TeltanexConverter.ShowPlugin(activeUserData))
				{
					activeUserData.Position = startPosition;
					TeltanexConverter converter = new TeltanexConverter();
					byte[] convertedData = converter.Register(activeUserData, optionsToken);
					// With no converted bytes, the converter itself is the loader, provided the
					// table looked up by that tag exists and reports IsValid.
					if (convertedData == null)
					{
						OtfTable fontTable = converter.ToggleForm.GetFontTable(1819239265);
						if (fontTable != null)
						{
							if (fontTable.IsValid)
							{
								loader = converter;
							}
						}
					}
					else
					{
						// Converted bytes are parsed as a ContextTree from a fresh memory stream
						// rather than from the original stream.
						MemoryStream convertedStream = new MemoryStream(convertedData);
						ContextTree convertedTree = new ContextTree();
						convertedTree.Register(convertedStream, true);
						loader = convertedTree;
					}
				}
				else
				{
					activeUserData.Position = startPosition;
					if (EditorCollection.OrderSelection(activeUserData))
					{
						activeUserData.Position = startPosition;
						EditorCollection detectedCollection = new EditorCollection();
						detectedCollection.Register(activeUserData);
						loader = detectedCollection;
					}
					else if (generatorHandle == AssistantSet.EditComponent(40039) || generatorHandle == AssistantSet.EditComponent(40068) || generatorHandle == AssistantSet.EditComponent(40083))
					{
						// The stream matched neither probe, so the font name alone decides which
						// reader parses it.
						activeUserData.Position = startPosition;
						ContextTree streamTree = new ContextTree();
						streamTree.Register(activeUserData, true);
						loader = streamTree;
					}
					else if (generatorHandle == AssistantSet.EditComponent(40102))
					{
						activeUserData.Position = startPosition;
						EditorCollection streamCollection = new EditorCollection();
						streamCollection.Register(activeUserData);
						loader = streamCollection;
					}
					else
					{
						// For unrecognised names the stream is ignored and the loader is built
						// from filterList.
						BookmarkStack fallbackStack = new BookmarkStack();
						fallbackStack.Register(filterList);
						loader = fallbackStack;
					}
				}
			}
			else if (generatorHandle == AssistantSet.EditComponent(1027))
			{
				// Without a stream, this single name needs no registration data.
				loader = new CommandCollection();
			}
			else if (WindowSet.ProcessDockingPane(filterList) && !uriMap && generatorHandle != AssistantSet.EditComponent(1008) && rootVersion)
			{
				// Reached only when ProcessDockingPane accepts filterList, uriMap is false,
				// rootVersion is true and the name differs from the one excluded in the condition.
				WindowSet windowSet = new WindowSet();
				windowSet.Register(filterList);
				loader = windowSet;
			}
			else
			{
				BookmarkStack bookmarkStack = new BookmarkStack();
				bookmarkStack.Register(filterList);
				// A tree built from the stack takes precedence, and the stack itself is the
				// fallback.
				ContextTree builtTree = bookmarkStack.BatchBuildSolution();
				if (builtTree != null)
				{
					loader = builtTree;
				}
				else
				{
					loader = bookmarkStack;
				}
			}
			return loader;
		}

		/// <summary>
		/// Base default of 0, which subclasses can override.
		/// </summary>
		virtual internal int ListActivator(string activeUserData)
		{
			return 0;
		}

		/// <summary>
		/// Tries the code as given and then offset by 61440; for example, code 65 tries 65 and then
		/// 61505. After both fail, one specific code retries with a second fixed code.
		/// </summary>
		internal int DisconnectStore(int activeUserData)
		{
			int glyphIndex = RebuildActivator(activeUserData);
			if (glyphIndex == 0)
			{
				glyphIndex = RebuildActivator(61440 + activeUserData);
			}
			if (glyphIndex == 0)
			{
				if (activeUserData == 8943)
				{
					glyphIndex = RebuildActivator(8230);
				}
			}
			return glyphIndex;
		}

		/// <summary>
		/// Returns 0 when no table is selected or no entry matches. The ushort cast wraps codes
		/// above 65535, so 65601 looks up 65.
		/// </summary>
		virtual internal int RebuildActivator(int activeUserData)
		{
			int glyphIndex = 0;
			if (parentQuery != null)
			{
				if (parentQuery.EncodingMap.ContainsKey((ushort)activeUserData))
				{
					glyphIndex = parentQuery.EncodingMap[(ushort)activeUserData];
				}
				else if (activeUserData == 150)
				{
					if (parentQuery.EncodingMap.ContainsKey(8211))
					{
						glyphIndex = parentQuery.EncodingMap[8211];
					}
				}
				else if (activeUserData == 151)
				{
					if (parentQuery.EncodingMap.ContainsKey(8212))
					{
						glyphIndex = parentQuery.EncodingMap[8212];
					}
				}
			}
			return glyphIndex;
		}

		/// <summary>
		/// Records the font on every call, including cache hits, then builds through SplitStub only
		/// on the first request for a code.
		/// </summary>
		internal GlyphDefinition UpdateMenu(int activeUserData, ServerManager generatorHandle, double filterList, ExtensibleGraphicPath optionsToken)
		{
			lastFont = generatorHandle;
			if (optionsList.ContainsKey(activeUserData))
			{
				return optionsList[activeUserData];
			}
			GlyphDefinition glyph = SplitStub(activeUserData, filterList, optionsToken);
			optionsList[activeUserData] = glyph;
			return glyph;
		}

		/// <summary>
		/// Base default of -1, which subclasses can override.
		/// </summary>
		virtual internal int EnableWindow(int activeUserData)
		{
			return -1;
		}

		/// <summary>
		/// Scans RemoveStub from the end, so the highest-indexed match wins. If neither pass finds
		/// a record, parentQuery keeps its previous value.
		/// </summary>
		internal void SelectLine()
		{
			if (RemoveStub != null)
			{
				for (int i = RemoveStub.Length - 1; i >= 0; i--)
				{
					if (RemoveStub[i] != null)
					{
						if (RemoveStub[i].Encoding == PdfFontEncoding.UnicodeMac)
						{
							// Platform 3 with encoding 10 passes, and so does platform 0 with
							// encoding 4; any other pair is skipped in this first pass.
							if (RemoveStub[i].PlatformID != 3 || RemoveStub[i].EncodingID != 10)
							{
								if (RemoveStub[i].PlatformID != 0)
								{
									continue;
								}
								if (RemoveStub[i].EncodingID != 4)
								{
									continue;
								}
							}
							// Records with an empty map are skipped even when their IDs match.
							if (RemoveStub[i].EncodingMap.Count > 0)
							{
								parentQuery = RemoveStub[i];
								return;
							}
						}
					}
				}
				// Second pass: accepts any UnicodeMac record with a non-empty map, whatever its
				// platform and encoding IDs.
				for (int j = RemoveStub.Length - 1; j >= 0; j--)
				{
					if (RemoveStub[j] != null)
					{
						if (RemoveStub[j].Encoding == PdfFontEncoding.UnicodeMac)
						{
							if (RemoveStub[j].EncodingMap.Count > 0)
							{
								parentQuery = RemoveStub[j];
								return;
							}
						}
					}
				}
			}
		}
	}
}
