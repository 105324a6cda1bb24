/*
 * Holds a parsed font's shared state, builds the subclass that suits a font source, maps character
 * codes to glyph indexes and caches glyph outlines. IncreaseDomain picks a parser by probing the
 * stream's content, or by comparing a name against looked-up strings when there is no stream. The
 * base DeleteBitmap reads pathMap, which InsertProject or the PrintCondition setter assigns; while
 * it is null every lookup gives 0. DisablePackage caches what the overridable DisableFile builds
 * for each code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;

namespace MivaFen.Render.Win
{
	internal class ProcessSet
	{
		private OutlineLayout fontLength;
		protected VectorStack activeColor;
		private int wrapperCount;
		private int propStoreSet;
		private int timerSet;
		private int handlerHeader;
		private int variableMap;
		private string lastOptions;
		private string childUri;
		private int activeSyncObject;

		protected OtfEncodingRecordTable pathMap;
		protected string[] messageLength;
		protected BoundingBox logCollection;

		protected ushort generatorList;
		protected short lineHeader;
		protected short propStoreDisposed;
		protected short rootNode;
		protected short keywordsHeader;
		protected short parentContainer;
		protected short queryHandle;
		protected short caption;
		/// <summary>
		/// Glyph cache keyed only by code. It also stores null results, so a code that built
		/// nothing is not retried.
		/// </summary>
		private Dictionary<int, GlyphDefinition> captionCollection;

		internal ProcessSet() { captionCollection = new Dictionary<int, GlyphDefinition>(); }

		internal OutlineLayout OpenActivity { get { return fontLength; } }
		internal VectorStack BatchBuildImage { get { return activeColor; } }
		internal int HidePage { get { return wrapperCount; } set { wrapperCount = value; } }
		internal int ExitActivity { get { return propStoreSet; } set { propStoreSet = value; } }
		internal int DetachProject { get { return timerSet; } set { timerSet = value; } }
		internal int ReplaceComponent { get { return handlerHeader; } set { handlerHeader = value; } }
		internal int EditPane { get { return variableMap; } set { variableMap = value; } }
		internal string ProcessIcon { get { return lastOptions; } set { lastOptions = value; } }
		internal string OrderNode { get { return childUri; } set { childUri = value; } }
		internal int UncheckContext { get { return activeSyncObject; } set { activeSyncObject = value; } }

		internal virtual OtfEncodingRecordTable[] ReplacePane { get { return null; } }
		internal virtual OtfEncodingRecordTable PrintCondition { get { return pathMap; } set { pathMap = value; } }
		internal virtual string[] RebuildBuilder { get { return messageLength; } set { messageLength = value; } }
		internal BoundingBox DisposeDialog { get { return logCollection; } set { logCollection = value; } }

		internal ushort LoadDisk { get { return generatorList; } set { generatorList = value; } }
		internal short DisposeAction { get { return lineHeader; } set { lineHeader = value; } }
		internal short ToggleQueue { get { return propStoreDisposed; } set { propStoreDisposed = value; } }
		internal short RebuildOutline { get { return rootNode; } set { rootNode = value; } }
		internal short DeployDevice { get { return keywordsHeader; } set { keywordsHeader = value; } }
		internal short AddTemplate { get { return parentContainer; } set { parentContainer = value; } }
		internal short AddStream { get { return queryHandle; } set { queryHandle = value; } }
		internal short ResolveControl { get { return caption; } set { caption = value; } }

		/// <summary>
		/// Factory that returns a ProcessSet subclass. It tries stream content first, then
		/// keywordsList, then lineList.
		/// </summary>
		internal static ProcessSet IncreaseDomain(System.IO.Stream dataSet, string keywordsList, string lineList, int valuesHandle, bool previousQuery, bool managerCache)
		{
			ProcessSet returnSet = null;

			if (dataSet != null)
			{
				// Each probe reads from the stream, so the start position is saved and restored
				// before every parser runs.
				long positionHandle = dataSet.Position;

				if (AddinProvider.HideMenuItem(dataSet) == true)
				{
					dataSet.Position = positionHandle;

					AddinProvider cffHeader = new AddinProvider();

					// A null result means the provider keeps the font itself; a byte array means
					// the font data must be parsed separately.
					byte[] cffData = cffHeader.OrderAction(dataSet, valuesHandle);

					if (cffData == null)
					{
						// The provider is kept only if its font has this table and the table is
						// valid. Otherwise returnSet stays null, and this is the only path that
						// returns null.
						OtfTable cffTable = cffHeader.FreeAction.GetFontTable(1819239265);

						if (cffTable != null && cffTable.IsValid == true)
						{
							returnSet = cffHeader;
						}
					}
					else
					{
						// The returned bytes are parsed as a standalone font from a memory stream.
						System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(cffData);

						NodeDesigner trueTypeFont = new NodeDesigner();

						trueTypeFont.OrderAction(memoryStream, true);

						returnSet = trueTypeFont;
					}
				}
                else
				{
					dataSet.Position = positionHandle;

					// If no content probe matches, keywordsList picks the parser. Any other name
					// falls back to a TeltanexDesigner built from lineList, and the stream is then
					// ignored.
					if (AspectStack.ReplaceVector(dataSet) == true)
					{
						dataSet.Position = positionHandle;

						AspectStack cffType1Set = new AspectStack();
						
						cffType1Set.OrderAction(dataSet);

						returnSet = cffType1Set;
					}
                    else if (keywordsList == Addin.NavigateActivity(41002) || keywordsList == Addin.NavigateActivity(41031) || keywordsList == Addin.NavigateActivity(41046))
					{
						dataSet.Position = positionHandle;

						NodeDesigner trueTypeFont = new NodeDesigner();

						trueTypeFont.OrderAction(dataSet, true);

						returnSet = trueTypeFont;
					}
					else if (keywordsList == Addin.NavigateActivity(41065))
					{
						dataSet.Position = positionHandle;

						AspectStack cffType1Set = new AspectStack();

						cffType1Set.OrderAction(dataSet);

						returnSet = cffType1Set;
					}
					else
					{
						TeltanexDesigner trueTypeFont = new TeltanexDesigner();

						bool valueHandle = trueTypeFont.OrderAction(lineList);

						returnSet = trueTypeFont;
					}
				}
			}
            else if (keywordsList == Addin.NavigateActivity(28650))
			{
				// With no stream, this name yields a PluginQueue without any parsing.
				returnSet = new PluginQueue();
			}
			else if (ToolbarType.FindIcon(lineList) == true && previousQuery == false && keywordsList != Addin.NavigateActivity(28631) && managerCache == true)
			{
				// All four conditions must hold; previousQuery must be false and managerCache
				// true.
				ToolbarType wingding = new ToolbarType();

				wingding.OrderAction(lineList);

				returnSet = wingding;
			}
			else
			{
				TeltanexDesigner trueTypeFont = new TeltanexDesigner();
				
				bool headerHandle = trueTypeFont.OrderAction(lineList);

				// A non-null ConnectDialog result replaces the TeltanexDesigner as the returned
				// set.
				NodeDesigner prevHandler = trueTypeFont.ConnectDialog();

				if (prevHandler != null)
				{
					returnSet = prevHandler;
				}
				else
				{
					returnSet = trueTypeFont;
				}
			}
			
			return returnSet;
		}

		internal virtual int ViewGroup(string dataSet)
		{
			return 0;
		}

		/// <summary>
		/// Tries the code itself, then the code plus 61440, then 8230 only for 8943. For example,
		/// 65 tries 65 and then 61505. A result of 0 means not found at each step.
		/// </summary>
		internal int SearchToolbar(int dataSet)
		{
			int toolbarPointer = DeleteBitmap(dataSet);

			if (toolbarPointer == 0)
			{
				toolbarPointer = DeleteBitmap((int)(dataSet + 61440));
			}

			if (toolbarPointer == 0 && dataSet == 8943)
			{
				toolbarPointer = DeleteBitmap(8230);
			}

			return toolbarPointer;
		}

		/// <summary>
		/// The code is cast to ushort before lookup, so 65601 looks up 65. Codes 150 and 151 fall
		/// back to 8211 and 8212 only when they have no direct entry. Returns 0 when pathMap is
		/// null or nothing matches.
		/// </summary>
		internal virtual int DeleteBitmap(int dataSet)
		{
			int pointerValue = 0;

			if (pathMap != null)
			{
				if (pathMap.EncodingMap.ContainsKey((ushort)dataSet))
				{
					pointerValue = pathMap.EncodingMap[(ushort)dataSet];
				}
				else if (dataSet == 150)
				{
					if (pathMap.EncodingMap.ContainsKey(8211))
					{
						pointerValue = pathMap.EncodingMap[8211];
					}
				}
				else if (dataSet == 151)
				{
					if (pathMap.EncodingMap.ContainsKey(8212))
					{
						pointerValue = pathMap.EncodingMap[8212];
					}
				}
			}

			return pointerValue;
		}

		/// <summary>
		/// Returns the cached glyph for the code or builds it with DisableFile. The cache ignores
		/// lineList and valuesHandle, so a later call with other values still gets the first
		/// result.
		/// </summary>
		internal GlyphDefinition DisablePackage(int dataSet, OutlineLayout keywordsList, double lineList, ExtensibleGraphicPath valuesHandle)
		{
			// Assigned before the cache check, so OpenActivity reflects the latest layout even on
			// a cache hit.
			fontLength = keywordsList;

            if (captionCollection.ContainsKey(dataSet) == true)
            {
                return captionCollection[dataSet];
            }

            GlyphDefinition glyphDefinition = DisableFile(dataSet, lineList ,valuesHandle);

            // Null results are stored as well, so the cache is not rebuilt for that code.
            captionCollection[dataSet] = glyphDefinition;

			return glyphDefinition;
		}

		/// <summary>
		/// The base builds nothing; subclasses produce the glyph for a code at the given size into
		/// the path.
		/// </summary>
		protected virtual GlyphDefinition DisableFile(int dataSet, double keywordsList, ExtensibleGraphicPath lineList)
		{
			return null;
		}

		internal virtual int CheckControl(int dataSet)
		{
			return -1;
		}

		/// <summary>
		/// Chooses pathMap from the ReplacePane records. It makes no change when ReplacePane is
		/// null (as in the base) or when no record qualifies.
		/// </summary>
		internal void InsertProject()
		{
			if (ReplacePane != null)
			{
				// The first pass accepts only Custom records with platform 3/encoding 10 or
				// platform 0/encoding 4 and a non-empty map. Scanning from the end means a later
				// matching record wins over an earlier one.
				for (int i = ReplacePane.Length - 1; i >= 0; i--)
				{
					if (ReplacePane[i] != null)
					{
                        if (ReplacePane[i].Encoding == PdfFontEncoding.Custom)
                        {
                            if ((ReplacePane[i].PlatformID == 3 && ReplacePane[i].EncodingID == 10) ||
                                (ReplacePane[i].PlatformID == 0 && ReplacePane[i].EncodingID == 4))
                            {
                                if (ReplacePane[i].EncodingMap.Count > 0)
                                {
                                    pathMap = ReplacePane[i];

                                    return;
                                }
                            }
                        }
					}
				}

				// Fallback pass: takes the last Custom record with a non-empty map, whatever its
				// platform and encoding.
				for (int i = ReplacePane.Length - 1; i >= 0; i--)
				{
					if (ReplacePane[i] != null)
					{
						if (ReplacePane[i].Encoding == PdfFontEncoding.Custom)
						{
							if (ReplacePane[i].EncodingMap.Count > 0)
							{
								pathMap = ReplacePane[i];

								return;
							}
						}
					}
				}
			}
		}
	}
}
