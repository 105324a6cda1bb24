/*
 * Builds per-font glyph lookup for rendering. SplitPane picks a loader subtype from the stream's
 * content, a kind string and a name, and returns it as a ControlEditor. QuoteToolbox then picks
 * one of the tables from RemoveAssembly into reasonToken. The base FormatCondition and
 * LoadMenuItem use that table to turn character codes into glyph indices, with zero meaning
 * unmapped. QuoteToolbox or the SelectProject setter must set the table first, or every base
 * lookup returns zero. AddBitmap caches glyph definitions built by ProcessContext per code and
 * records the site of its latest call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;


namespace MivaFen.Render.Xamarin.iOS
{
	internal class ControlEditor
	{
		/// <summary>
		/// Site passed to the most recent AddBitmap call, including calls answered from the cache;
		/// null until the first call.
		/// </summary>
		private EditorSite urlInstance;
		protected NetworkInvoker activeQuery;
		
		private int idPosition;
		private int outputList;
		private int addressPosition;
		private int cancelPosition;
		private int currentCancel;
		private string idCount;
		private string nameList;
		private int captionPosition;
		
		/// <summary>
		/// Active encoding table for lookups; null until QuoteToolbox or SelectProject sets it, and
		/// while null every base lookup returns zero.
		/// </summary>
		protected OtfEncodingRecordTable reasonToken;
		protected string[] propStoreLength;
		protected BoundingBox cancelLength;
		
		protected ushort windowToken;
		protected short optionsList;
		protected short nextTimer;
		protected short activeHandler;
		protected short wrapperPosition;
		protected short syncObjectMap;
		protected short outputHandle;
		protected short handlerHandle;
		
		/// <summary>
		/// Glyph cache keyed by code alone, filled by AddBitmap; nothing in this class removes
		/// entries.
		/// </summary>
		private Dictionary<int, GlyphDefinition> firstKeywords;

		internal ControlEditor()
		{
			this.firstKeywords = new Dictionary<int, GlyphDefinition>();
			
			return;
		}

		internal EditorSite CleanResource
		{
			get
			{
				return this.urlInstance;
			}
		}

		internal NetworkInvoker ResolveContext
		{
			get
			{
				return this.activeQuery;
			}
		}

		internal int EnablePartition
		{
			get
			{
				return this.idPosition;
			}
			set
			{
				this.idPosition = value;
			}
		}

		internal int DisconnectToolbar
		{
			get
			{
				return this.outputList;
			}
			set
			{
				this.outputList = value;
			}
		}

		internal int ExtractOutline
		{
			get
			{
				return this.addressPosition;
			}
			set
			{
				this.addressPosition = value;
			}
		}

		internal int DetachAddin
		{
			get
			{
				return this.cancelPosition;
			}
			set
			{
				this.cancelPosition = value;
			}
		}

		internal int NavigateToolbox
		{
			get
			{
				return this.currentCancel;
			}
			set
			{
				this.currentCancel = value;
			}
		}

		internal string SelectReference
		{
			get
			{
				return this.idCount;
			}
			set
			{
				this.idCount = value;
			}
		}

		internal string ToggleTreeNode
		{
			get
			{
				return this.nameList;
			}
			set
			{
				this.nameList = value;
			}
		}

		internal int PrintAddin
		{
			get
			{
				return this.captionPosition;
			}
			set
			{
				this.captionPosition = value;
			}
		}

		/// <summary>
		/// The base has no tables, so QuoteToolbox does nothing unless a subtype overrides this;
		/// QuoteToolbox reads it afresh on every access.
		/// </summary>
		internal virtual OtfEncodingRecordTable[] RemoveAssembly
		{
			get
			{
				return null;
			}
		}

		internal virtual OtfEncodingRecordTable SelectProject
		{
			get
			{
				return this.reasonToken;
			}
			set
			{
				this.reasonToken = value;
			}
		}

		internal virtual string[] CopyPartition
		{
			get
			{
				return this.propStoreLength;
			}
			set
			{
				this.propStoreLength = value;
			}
		}

		internal BoundingBox ViewConfig
		{
			get
			{
				return this.cancelLength;
			}
			set
			{
				this.cancelLength = value;
			}
		}

		internal ushort PrintStream
		{
			get
			{
				return this.windowToken;
			}
			set
			{
				this.windowToken = value;
			}
		}

		internal short ReduceEmulator
		{
			get
			{
				return this.optionsList;
			}
			set
			{
				this.optionsList = value;
			}
		}

		internal short ExitToolbar
		{
			get
			{
				return this.nextTimer;
			}
			set
			{
				this.nextTimer = value;
			}
		}

		internal short FreeEditor
		{
			get
			{
				return this.activeHandler;
			}
			set
			{
				this.activeHandler = value;
			}
		}

		internal short ExitMethod
		{
			get
			{
				return this.wrapperPosition;
			}
			set
			{
				this.wrapperPosition = value;
			}
		}

		internal short TestVector
		{
			get
			{
				return this.syncObjectMap;
			}
			set
			{
				this.syncObjectMap = value;
			}
		}

		internal short RegisterActivator
		{
			get
			{
				return this.outputHandle;
			}
			set
			{
				this.outputHandle = value;
			}
		}

		internal short JoinFunction
		{
			get
			{
				return this.handlerHandle;
			}
			set
			{
				this.handlerHandle = value;
			}
		}

		/// <summary>
		/// Chooses a loader in a fixed order: stream content checks first, then the kind string,
		/// then the name. Each chosen loader is returned through an as-cast.
		/// </summary>
		internal static ControlEditor SplitPane(Stream fontStream, string fontKind, string fontName, int fontIndex, bool excludeOption, bool includeOption)
		{
			ControlEditor result = null;
			
			if(fontStream != null)
			{
				// The probes below may read from the stream, so the start position is saved and
				// restored before each real load.
				long startPosition = fontStream.Position;
				
				if(FormQueue.RegisterNetwork(fontStream))
				{
					fontStream.Position = startPosition;
					
					FormQueue formQueue = new FormQueue();
					
					// A null array means the data was loaded into formQueue itself; a non-null
					// array is a converted copy that AspectOptions parses instead.
					byte[] data = formQueue.ExitNode(fontStream, fontIndex);
					
					if(data == null)
					{
						// Without a valid table of this tag the result stays null, so callers must
						// handle a null editor even when the stream is non-null.
						OtfTable table = formQueue.QuoteTreeNode.GetFontTable(1819239265);
						
						if(table != null && table.IsValid)
						{
							result = (formQueue as ControlEditor);
						}
					}
					else
					{
						MemoryStream dataStream = new MemoryStream(data);
						
						AspectOptions converted = new AspectOptions();
						
						converted.ExitNode(dataStream, true);
						
						result = (converted as ControlEditor);
					}
				}
				else
				{
					fontStream.Position = startPosition;
					
					if(TemplateInfo.CheckAction(fontStream))
					{
						fontStream.Position = startPosition;
						
						TemplateInfo template = new TemplateInfo();
						
						template.ExitNode(fontStream);
						
						result = (template as ControlEditor);
					}
					else if(fontKind == ConfigStream.SplitClient(41855) || fontKind == ConfigStream.SplitClient(41884) || fontKind == ConfigStream.SplitClient(41899))
					{
						fontStream.Position = startPosition;
						
						AspectOptions aspectOptions = new AspectOptions();
						
						aspectOptions.ExitNode(fontStream, true);
						
						result = (aspectOptions as ControlEditor);
					}
					else if(fontKind == ConfigStream.SplitClient(41918))
					{
						fontStream.Position = startPosition;
						
						TemplateInfo templateInfo = new TemplateInfo();
						
						templateInfo.ExitNode(fontStream);
						
						result = (templateInfo as ControlEditor);
					}
					else
					{
						// No position reset is needed here because this loader works from the
						// name, not the stream.
						TreeNodeSettings fallback = new TreeNodeSettings();
						
						fallback.ExitNode(fontName);
						
						result = (fallback as ControlEditor);
					}
				}
			}
			else
			{
				// With no stream, the choice rests only on the kind, the name and the two flags.
				if(fontKind == ConfigStream.SplitClient(3225))
				{
					result = new ConfigInfo();
				}
				else if(LineTree.SplitAddin(fontName) == true && excludeOption == false && fontKind != ConfigStream.SplitClient(3206) && includeOption == true)
				{
					LineTree lineTree = new LineTree();
					
					lineTree.ExitNode(fontName);
					
					result = (lineTree as ControlEditor);
				}
				else
				{
					TreeNodeSettings settings = new TreeNodeSettings();
					
					settings.ExitNode(fontName);
					
					// LoadConfig may yield a more specific AspectOptions loader; when it returns
					// null, the settings object itself is the result.
					AspectOptions loaded = settings.LoadConfig();
					
					if(loaded != null)
					{
						result = (loaded as ControlEditor);
					}
					else
					{
						result = (settings as ControlEditor);
					}
				}
			}
			
			return result;
		}

		/// <summary>
		/// The base has no name lookup and returns zero for any name.
		/// </summary>
		internal virtual int ChangeTreeNode(string name)
		{
			return 0;
		}

		/// <summary>
		/// Retries unmapped codes. A code below 4096 is shifted by 61440, so 65 is retried as
		/// 61505. Code 8943 is retried as 8230. A result of zero still means unmapped.
		/// </summary>
		internal int LoadMenuItem(int code)
		{
			int glyphIndex = this.FormatCondition(code);
			
			if(glyphIndex == 0 && code < 4096)
			{
				glyphIndex = this.FormatCondition(61440 + code);
			}
			
			if(glyphIndex == 0 && code == 8943)
			{
				glyphIndex = this.FormatCondition(8230);
			}
			
			return glyphIndex;
		}

		/// <summary>
		/// Looks the code up in the active Unicode table. The code is used at its full width, so
		/// 65601 looks up 65601. Returns zero when no table is set or the code is not mapped.
		/// </summary>
		internal virtual int FormatCondition(int code)
		{
			int returnValue = 0;
			
			if(this.reasonToken != null)
			{
				if(this.reasonToken.EncodingMap.ContainsKey(code) == true)
				{
					returnValue = this.reasonToken.EncodingMap[code];
				}
				else if(code == 150)
				{
					if(this.reasonToken.EncodingMap.ContainsKey(8211) == true)
					{
						returnValue = this.reasonToken.EncodingMap[8211];
					}
				}
				else if(code == 151)
				{
					if(this.reasonToken.EncodingMap.ContainsKey(8212) == true)
					{
						returnValue = this.reasonToken.EncodingMap[8212];
					}
				}
			}
			
			return returnValue;
		}

		internal GlyphDefinition AddBitmap(int glyphCode, EditorSite site, double size, ExtensibleGraphicPath path)
		{
			// The site is stored before the cache check, so cached hits also update it.
			this.urlInstance = site;
			
			if(this.firstKeywords.ContainsKey(glyphCode) == true)
			{
				return this.firstKeywords[glyphCode];
			}
			
			// Whatever ProcessContext returns, null included, is cached. The key ignores size and
			// path, so later calls get the glyph built for the first call.
			GlyphDefinition glyph = this.ProcessContext(glyphCode, size, path);
			
			this.firstKeywords[glyphCode] = glyph;
			
			return glyph;
		}

		protected virtual GlyphDefinition ProcessContext(int glyphCode, double size, ExtensibleGraphicPath path)
		{
			return null;
		}

		/// <summary>
		/// The base returns -1 for every code, unlike the zero FormatCondition uses for unmapped
		/// codes.
		/// </summary>
		internal virtual int ExitDrive(int code)
		{
			return -1;
		}

		internal void QuoteToolbox()
		{
			if(this.RemoveAssembly != null)
			{
				// First pass: scans from the last table backward and accepts only Microsoft
				// Unicode tables with a preferred platform and encoding pair.
				for(int index = this.RemoveAssembly.Length - 1; index >= 0; index--)
				{
					if(this.RemoveAssembly[index] != null && (this.RemoveAssembly[index].Encoding == PdfFontEncoding.MicrosoftUnicode))
					{
						// Only platform 3 with encoding 10, or platform 0 with encoding 4, get
						// past this check.
						if(this.RemoveAssembly[index].PlatformID != 3 || this.RemoveAssembly[index].EncodingID != 10)
						{
							if(this.RemoveAssembly[index].PlatformID != 0)
							{
								continue;
							}
							
							if(this.RemoveAssembly[index].EncodingID != 4)
							{
								continue;
							}
						}
						
						// An empty map is skipped, so a table with no entries never becomes
						// active.
						if(this.RemoveAssembly[index].EncodingMap.Count > 0)
						{
							this.reasonToken = this.RemoveAssembly[index];
							
							return;
						}
					}
				}
				
				// Second pass: no preferred pair had entries, so the last Microsoft Unicode table
				// with any entries is taken. If none qualifies, reasonToken keeps its previous
				// value.
				for(int fallbackIndex = this.RemoveAssembly.Length - 1; fallbackIndex >= 0; fallbackIndex--)
				{
					if(this.RemoveAssembly[fallbackIndex] != null)
					{
						if((this.RemoveAssembly[fallbackIndex].Encoding == PdfFontEncoding.MicrosoftUnicode))
						{
							if(this.RemoveAssembly[fallbackIndex].EncodingMap.Count > 0)
							{
								this.reasonToken = this.RemoveAssembly[fallbackIndex];
								
								break;
							}
						}
					}
				}
			}
		}
	}
}
