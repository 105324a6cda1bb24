/*
 * Defines an abstract font base class whose static factory probes a stream, or header and name
 * strings when there is no stream, and then creates and loads one of several concrete subclasses.
 * After loading, Uncheck picks one encoding record from the subclass-supplied LoadQueue into
 * sessionSet. The lookup methods then map character codes to glyph indices through that record's
 * EncodingMap, where 0 means no glyph. CheckBitmap builds glyph definitions through the abstract
 * OrderTeltanex and keeps one per code in a cache.
 */
namespace MivaFen.Render.Mono
{
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;
	using MivaFen.Core.Encodings;
	using System;
	using System.IO;
	using System.Collections.Generic;

	internal abstract class DiskStack
	{
		private const PdfFontEncoding UnicodeCmapEncoding = (PdfFontEncoding)2;

		private ToolbarLoader containerCount;
		protected ToolboxAttribute addressCache;
		private int captionLength;
		private int wrapperSet;
		private int propStoreList;
		private int colorID;
		private int childNode;
		private string firstLog;
		private string parentReason;
		private int lockCollection;
		protected OtfEncodingRecordTable sessionSet;
		protected string[] nextWrapper;
		protected BoundingBox rootId;
		protected ushort uriPosition;
		protected short versionID;
		protected short propStoreAvailable;
		protected short parentTimer;
		protected short rootSession;
		protected short variableDisposed;
		protected short currentWindow;
		protected short addressList;
		/// <summary>
		/// Glyph cache keyed only by character code and filled by CheckBitmap; entries are never
		/// removed, so a code is built at most once per instance.
		/// </summary>
		private Dictionary<int, GlyphDefinition> previousTimer;

		internal DiskStack() {
		    this.previousTimer = new Dictionary<int, GlyphDefinition>();
		}

		internal ToolbarLoader ReplacePlugin {
			get{return this.containerCount;}
		}

		internal ToolboxAttribute ConnectAssistant {
			get{return this.addressCache;}
		}

		internal int EditAspect {
			get{return this.captionLength;}
			set{this.captionLength = value;}
		}

		internal int ListOutline {
			get{return this.wrapperSet;}
			set{this.wrapperSet = value;}
		}

		internal int InsertMemory {
			get{return this.propStoreList;}
			set{this.propStoreList = value;}
		}

		internal int UpdateConfig {
			get{return this.colorID;}
			set{this.colorID = value;}
		}

		internal int BatchBuildView {
			get{return this.childNode;}
			set{this.childNode = value;}
		}

		internal string EnableLine {
			get{return this.firstLog;}
			set{this.firstLog = value;}
		}

		internal string ResolveDisk {
			get{return this.parentReason;}
			set{this.parentReason = value;}
		}

		internal int GenerateDevice {
			get{return this.lockCollection;}
			set{this.lockCollection = value;}
		}

		internal abstract OtfEncodingRecordTable[] LoadQueue {
			get;
		}

		internal virtual OtfEncodingRecordTable OrderDockingPane {
			get{return this.sessionSet;}
			set{this.sessionSet = value;}
		}

		internal virtual string[] RegisterDrive {
			get{return this.nextWrapper;}
			set{this.nextWrapper = value;}
		}

		internal BoundingBox GenerateOutline {
			get{return this.rootId;}
			set{this.rootId = value;}
		}

		internal ushort GenerateDomain {
			get{return this.uriPosition;}
			set{this.uriPosition = value;}
		}

		internal short ListPackage {
			get{return this.versionID;}
			set{this.versionID = value;}
		}

		internal short DisposeClient {
			get{return this.propStoreAvailable;}
			set{this.propStoreAvailable = value;}
		}

		internal short TestTemplate {
			get{return this.parentTimer;}
			set{this.parentTimer = value;}
		}

		internal short OpenPackage {
			get{return this.rootSession;}
			set{this.rootSession = value;}
		}

		internal short AddAction {
			get{return this.variableDisposed;}
			set{this.variableDisposed = value;}
		}

		internal short DeleteNetwork {
			get{return this.currentWindow;}
			set{this.currentWindow = value;}
		}

		internal short CloneCondition {
			get{return this.addressList;}
			set{this.addressList = value;}
		}

		/// <summary>
		/// Returns null only on the path where no conversion bytes come back and the table fetched
		/// by tag is missing or not valid; every other branch assigns a result.
		/// </summary>
		internal static DiskStack UpdateImage(Stream rootManager, string fontHeader, string fontList, int lastHandler, bool colorSet, bool activeTimer) {
			DiskStack result = null;
			if(rootManager != null) {
				// Each probe may move the stream, so this position is restored before every branch
				// reads the stream again.
				long startPosition = rootManager.Position;
				if(DeploymentQueue.DeleteDomain(rootManager)) {
					rootManager.Position = startPosition;
					DeploymentQueue deploymentQueue = new DeploymentQueue();
					// A non-null return means the data was converted to a new byte image, which is
					// then loaded by DriveSite instead of using deploymentQueue itself.
					byte[] convertedData = deploymentQueue.ExitDialog(rootManager, lastHandler);
					if(convertedData == null) {
						// The unconverted font is accepted only if this table exists and reports
						// itself valid; otherwise result stays null.
						OtfTable locaTable = deploymentQueue.CloseNode.GetFontTable(1819239265);
						if(locaTable != null) {
							if(locaTable.IsValid) {
								result = deploymentQueue;
							}
						}
					}
					else {
						MemoryStream convertedStream = new MemoryStream(convertedData);
						DriveSite convertedFont = new DriveSite();
						convertedFont.ExitDialog(convertedStream, true);
						result = convertedFont;
					}
				}
				else {
					rootManager.Position = startPosition;
					if(DockingPaneInfo.IncreaseAction(rootManager)) {
						rootManager.Position = startPosition;
						DockingPaneInfo dockingPaneFont = new DockingPaneInfo();
						dockingPaneFont.ExitDialog(rootManager);
						result = dockingPaneFont;
					}
					else if(fontHeader == StreamSet.ExitXmlFile(40039) || fontHeader == StreamSet.ExitXmlFile(40068) || fontHeader == StreamSet.ExitXmlFile(40083)) {
						rootManager.Position = startPosition;
						DriveSite driveSiteFont = new DriveSite();
						driveSiteFont.ExitDialog(rootManager, true);
						result = driveSiteFont;
					}
					else if(fontHeader == StreamSet.ExitXmlFile(40102)) {
						rootManager.Position = startPosition;
						DockingPaneInfo typedFont = new DockingPaneInfo();
						typedFont.ExitDialog(rootManager);
						result = typedFont;
					}
					else {
						ConnectionManager connectionFont = new ConnectionManager();
						connectionFont.ExitDialog(fontList);
						result = connectionFont;
					}
				}
			}
			else if(fontHeader == StreamSet.ExitXmlFile(1027)) {
				result = new FileContext();
			}
			else if(MenuConverter.ViewServer(fontList) && !colorSet && fontHeader != StreamSet.ExitXmlFile(1008) && activeTimer) {
				MenuConverter menuFont = new MenuConverter();
				menuFont.ExitDialog(fontList);
				result = menuFont;
			}
			else {
				ConnectionManager connectionManager = new ConnectionManager();
				connectionManager.ExitDialog(fontList);
				// If PublishToolbar yields a DriveSite, it replaces the loader it came from;
				// otherwise the ConnectionManager itself is returned.
				DriveSite driveSite = connectionManager.PublishToolbar();
				if(driveSite != null) {
					result = driveSite;
				}
				else {
					result = connectionManager;
				}
			}

			return result;
		}

		internal virtual int AttachCondition(string rootManager) {
			return 0;
		}

		/// <summary>
		/// Tries up to three codes and stops at the first nonzero index. For example, code 65 with
		/// no direct entry is retried as 0xF000 + 65 = 0xF041. Only code 8943 gets a third try, as
		/// 8230. The result is 0 when all tries fail.
		/// </summary>
		internal int SearchQueue(int rootManager) {
			int glyphIndex = this.UpdateSolution(rootManager);
			if(glyphIndex == 0) {
				glyphIndex = this.UpdateSolution(0xF000 + rootManager);
			}
			if(glyphIndex == 0 && rootManager == 8943) {
				glyphIndex = this.UpdateSolution(8230);
			}

			return glyphIndex;
		}

		/// <summary>
		/// Until sessionSet is assigned, by Uncheck or the OrderDockingPane setter, this base
		/// lookup returns 0 for every code.
		/// </summary>
		internal virtual int UpdateSolution(int rootManager) {
			int glyphIndex = 0;
			if(this.sessionSet != null) {
				// The full code is used for the lookup, so 0x1F600 is looked up as 0x1F600.
				if(this.sessionSet.EncodingMap.ContainsKey(rootManager)) {
					glyphIndex = this.sessionSet.EncodingMap[rootManager];
				}
				else if(rootManager == 150) {
					if(this.sessionSet.EncodingMap.ContainsKey(8211)) {
						glyphIndex = this.sessionSet.EncodingMap[8211];
					}
				}
				else if(rootManager == 151) {
					if(this.sessionSet.EncodingMap.ContainsKey(8212)) {
						glyphIndex = this.sessionSet.EncodingMap[8212];
					}
				}
			}

			return glyphIndex;
		}

		/// <summary>
		/// A cache hit returns the stored glyph even if fontList or lastHandler differ from the
		/// first call. fontHeader is stored on every call, hits included, and ReplacePlugin exposes
		/// it. A null from OrderTeltanex is cached too and returned for later calls.
		/// </summary>
		internal GlyphDefinition CheckBitmap(int rootManager, ToolbarLoader fontHeader, double fontList, ExtensibleGraphicPath lastHandler) {
			this.containerCount = fontHeader;
			if(this.previousTimer.ContainsKey(rootManager)) {
				return this.previousTimer[rootManager];
			}

			GlyphDefinition glyph = this.OrderTeltanex(rootManager, fontList, lastHandler);
			this.previousTimer[rootManager] = glyph;
			return glyph;
		}

		protected abstract GlyphDefinition OrderTeltanex(int rootManager, double fontHeader, ExtensibleGraphicPath fontList);

		internal virtual int RemoveStream(int rootManager) {
			return -1;
		}

		/// <summary>
		/// Both passes scan from the end of the array, so the last qualifying record wins. If
		/// neither pass finds one, sessionSet keeps its previous value.
		/// </summary>
		internal void Uncheck() {
			if(this.LoadQueue != null) {
				for(int i = this.LoadQueue.Length - 1; i >= 0; i-- ) {
					if(this.LoadQueue[i] != null) {
						if(this.LoadQueue[i].Encoding == UnicodeCmapEncoding) {
							// Only the pairs (3,10) and (0,4) survive these checks. In OpenType
							// cmap numbering these are the full-repertoire Unicode subtables, so
							// they are preferred over other subtables.
							if(this.LoadQueue[i].PlatformID != 3 || this.LoadQueue[i].EncodingID != 10) {
								if(this.LoadQueue[i].PlatformID != 0) {
									continue;
								}

								if(this.LoadQueue[i].EncodingID != 4) {
									continue;
								}
							}

							// An empty map is skipped, so the search goes on to earlier records.
							if(this.LoadQueue[i].EncodingMap.Count > 0) {
								this.sessionSet = this.LoadQueue[i];
								return;
							}
						}
					}
				}

				// Fallback pass: any non-empty record with the Unicode encoding, whatever its
				// platform and encoding IDs.
				for(int j = this.LoadQueue.Length - 1; j >= 0; j-- ) {
					if(this.LoadQueue[j] != null) {
						if(this.LoadQueue[j].Encoding == UnicodeCmapEncoding) {
							if(this.LoadQueue[j].EncodingMap.Count > 0) {
								this.sessionSet = this.LoadQueue[j];
								return;
							}
						}
					}
				}
			}
		}
	}
}
