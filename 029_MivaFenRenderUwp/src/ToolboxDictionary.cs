/*
 * Holds the metrics and encoding state of one loaded font, and provides a static factory that
 * picks a concrete subclass from the raw stream and the subtype name. AddPane chooses the encoding
 * table from ShowAssistant and stores it in currentCategory. QuoteReference and DeployGroup then
 * use that table to map a character code to a glyph index, where 0 means no glyph. EditWindow
 * caches each built glyph definition per code in parentCaption.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
	internal partial class ToolboxDictionary
	{
		
		/// <summary>
		/// Overwritten by every EditWindow call, including cache hits, and exposed through
		/// PrintActivity.
		/// </summary>
		private MenuLayout optionsInitialized;

		protected DirectoryLoader namesList;

		/// <summary>
		/// Cache of glyph definitions keyed by character code, filled only by EditWindow.
		/// </summary>
		private Dictionary<int, GlyphDefinition> parentCaption;
		
		private int logInstance;

		private int parentColor;

		private int uriPosition;

		private int childTimer;

		private int firstFont;

		private string activeMessage;

		private string propStoreEnabled;

		private int firstColor;

		/// <summary>
		/// Encoding table that QuoteReference consults; it stays null until AddPane or the
		/// ExtractNetwork setter assigns it.
		/// </summary>
		protected OtfEncodingRecordTable currentCategory;

		protected string[] rootTimer;

		protected BoundingBox variableEnabled;

		protected UInt16 wrapperDisposed;

		protected Int16 variableHeader;

		protected Int16 syncObjectToken;

		protected Int16 namesLength;

		protected Int16 childSession;

		protected Int16 reasonToken;

		protected Int16 messageDisposed;

		protected Int16 urlID;

		internal ToolboxDictionary()
		{
			parentCaption = new Dictionary<int, GlyphDefinition>();
		}

		internal MenuLayout PrintActivity
		{
			get
			{
				return optionsInitialized;
			}
		}

		internal DirectoryLoader TestContext
		{
			get
			{
				return namesList;
			}
		}

		internal int ProcessProcess
		{
			get
			{
				return logInstance;
			}
			set
			{
				logInstance = value;
			}
		}

		internal int ReduceProcess
		{
			get
			{
				return parentColor;
			}
			set
			{
				parentColor = value;
			}
		}

		internal int RebuildIcon
		{
			get
			{
				return uriPosition;
			}
			set
			{
				uriPosition = value;
			}
		}

		internal int UpdateIcon
		{
			get
			{
				return childTimer;
			}
			set
			{
				childTimer = value;
			}
		}

		internal int QuoteDomain
		{
			get
			{
				return firstFont;
			}
			set
			{
				firstFont = value;
			}
		}

		internal string FormatReference
		{
			get
			{
				return activeMessage;
			}
			set
			{
				activeMessage = value;
			}
		}

		internal string DisableControl
		{
			get
			{
				return propStoreEnabled;
			}
			set
			{
				propStoreEnabled = value;
			}
		}

		internal int CleanDrive
		{
			get
			{
				return firstColor;
			}
			set
			{
				firstColor = value;
			}
		}

		internal virtual OtfEncodingRecordTable ExtractNetwork
		{
			get
			{
				return currentCategory;
			}
			set
			{
				currentCategory = value;
			}
		}

		internal virtual string[] ExtractClient
		{
			get
			{
				return rootTimer;
			}
			set
			{
				rootTimer = value;
			}
		}

		internal BoundingBox BatchBuildPartition
		{
			get
			{
				return variableEnabled;
			}
			set
			{
				variableEnabled = value;
			}
		}

		internal UInt16 FreeComponent
		{
			get
			{
				return wrapperDisposed;
			}
			set
			{
				wrapperDisposed = value;
			}
		}

		internal Int16 RemovePlugin
		{
			get
			{
				return variableHeader;
			}
			set
			{
				variableHeader = value;
			}
		}

		internal Int16 Clean
		{
			get
			{
				return syncObjectToken;
			}
			set
			{
				syncObjectToken = value;
			}
		}

		internal Int16 InsertPackage
		{
			get
			{
				return namesLength;
			}
			set
			{
				namesLength = value;
			}
		}

		internal Int16 TestAddin
		{
			get
			{
				return childSession;
			}
			set
			{
				childSession = value;
			}
		}

		internal Int16 ClearImage
		{
			get
			{
				return reasonToken;
			}
			set
			{
				reasonToken = value;
			}
		}

		internal Int16 SearchResource
		{
			get
			{
				return messageDisposed;
			}
			set
			{
				messageDisposed = value;
			}
		}

		internal Int16 ReduceSymbol
		{
			get
			{
				return urlID;
			}
			set
			{
				urlID = value;
			}
		}
		
		/// <summary>
		/// The factory needs the subtype name in childUrl to choose a parser. It returns null when
		/// the Partition branch finds no valid table with the tag below. Every branch builds a
		/// different subclass, so callers must not assume a particular derived type.
		/// </summary>
		internal static ToolboxDictionary OrderOutline(Stream logCollection, string childUrl, string keywordsEnabled, int addressList, bool nameInstance, bool timerHandle)
		{
			ToolboxDictionary result = null;
			
			if (logCollection != null)
			{
				// Each probe may advance the stream, so the start is saved and restored before
				// every parse attempt.
				long startPosition = logCollection.Position;
				
				if (Partition.UnregisterOutline(logCollection))
				{
					logCollection.Position = startPosition;
					
					Partition partition = new Partition();
					// A null result means the data parsed as it stands; otherwise the returned
					// bytes are parsed again as a VectorCollection from memory.
					byte[] data = partition.UpdateActivator(logCollection, addressList);
					if (data == null)
					{
						// 'loca' table tag
						if (partition.DeleteTextFile.GetFontTable(1819239265) != null && partition.DeleteTextFile.GetFontTable(1819239265).IsValid)
						{
							result = partition;
						}
					}
					else
					{
						MemoryStream dataStream = new MemoryStream(data);
						VectorCollection vectorCollection = new VectorCollection();
						vectorCollection.UpdateActivator(dataStream, true);
						result = vectorCollection;
					}
				}
				else
				{
					logCollection.Position = startPosition;
					if (XmlFileManager.QuoteAssembly(logCollection))
					{
						logCollection.Position = startPosition;
						XmlFileManager overflow = new XmlFileManager();
						overflow.UpdateActivator(logCollection);
						result = overflow;
					}
					else if (childUrl == "/CIDFontType0C" || childUrl == "/Type1C" || childUrl == "/OpenType")
					{
						logCollection.Position = startPosition;
						VectorCollection wrapperOffset = new VectorCollection();
						wrapperOffset.UpdateActivator(logCollection, true);
						result = wrapperOffset;
					}
					else if (childUrl == "/CIDFontType0")
					{
						logCollection.Position = startPosition;
						XmlFileManager wait = new XmlFileManager();
						wait.UpdateActivator(logCollection);
						result = wait;
					} else {
						// No recognised format was found, so the stream is ignored and the object
						// is built from keywordsEnabled alone.
						DeviceManager overflow = new DeviceManager();
						overflow.UpdateActivator(keywordsEnabled);
						result = overflow;
					}
				}
			}
			else if (childUrl == "/Type3")
			{
				result = new FileList();
			}
			else if (FormHelper.DisableCommand(keywordsEnabled) && nameInstance == false && childUrl != "/TrueType" && timerHandle == true)
				
			{
				FormHelper overflow = new FormHelper();
				overflow.UpdateActivator(keywordsEnabled);
				result = overflow;
			}
			else
			{
				DeviceManager overflow = new DeviceManager();
				overflow.UpdateActivator(keywordsEnabled);
				// Prefer the VectorCollection that DeviceManager can supply, and fall back to the
				// DeviceManager itself when it returns null.
				VectorCollection wrapperOffset = overflow.CloseMenuItem();
				
				if (wrapperOffset != null)
				{
					result = wrapperOffset;
				}
				else
				{
					result = overflow;
				}
			}
			
			return result;
		}

		/// <summary>
		/// Base default returns 0; subclasses may override it because it is virtual.
		/// </summary>
		internal virtual int SaveImage(string logCollection)
		{
			return 0;
		}
		
		/// <summary>
		/// For example, if code 65 has no mapping, it retries with 61440 + 65 = 61505. Code 8943 is
		/// at least 4096, so it skips that step and falls back to 8230.
		/// </summary>
		internal int DeployGroup(int logCollection)
		{
			int glyphIndex = QuoteReference(logCollection);
			
			if (glyphIndex == 0 && logCollection < 4096)
			{
				glyphIndex = QuoteReference(61440 + (int)logCollection);
			}
			
			if (glyphIndex == 0)
			{
				if (logCollection == 8943)
				{
					glyphIndex = QuoteReference((int)8230);
				}
			}
			
			return glyphIndex;
		}
		
		/// <summary>
		/// Returns 0 when no table is set or the code is missing. Codes 150 and 151 get one extra
		/// attempt with 8211 and 8212 respectively.
		/// </summary>
		internal virtual int QuoteReference(int logCollection)
		{
			int glyphIndex = 0;

			if (currentCategory != null)
			{
				if (currentCategory.EncodingMap.ContainsKey(logCollection))
				{
					glyphIndex = currentCategory.EncodingMap[logCollection];
				}
				else if (logCollection == 150)
				{
					if (currentCategory.EncodingMap.ContainsKey(8211))
					{
						glyphIndex = currentCategory.EncodingMap[(int)8211];
					}
				}
				else if (logCollection == 151)
				{
					if (currentCategory.EncodingMap.ContainsKey(8212))
					{
						glyphIndex = currentCategory.EncodingMap[(int)8212];
					}
				}
			}

			return glyphIndex;
		}

		/// <summary>
		/// A cached definition is returned on any later call with the same code, whatever
		/// keywordsEnabled and addressList are, so those arguments only affect the first build.
		/// </summary>
		internal GlyphDefinition EditWindow(int logCollection, MenuLayout childUrl, double keywordsEnabled, ExtensibleGraphicPath addressList)
		{
			optionsInitialized = childUrl;

			if (parentCaption.ContainsKey(logCollection))
			{
				return parentCaption[logCollection];
			}
			
			GlyphDefinition glyphDefinition = FreeToolbox(logCollection, keywordsEnabled, addressList);

			parentCaption[logCollection] = glyphDefinition;

			return glyphDefinition;
		}

		/// <summary>
		/// Base default of -1; subclasses may override it.
		/// </summary>
		internal virtual int CheckEditor(int logCollection)
		{
			return -1;
		}
		
		/// <summary>
		/// Makes two passes, each from the last entry backwards, so the highest-index match wins.
		/// If nothing matches, currentCategory keeps its previous value.
		/// </summary>
		internal void AddPane()
		{
			if (ShowAssistant != null)
			{
				for (int i = ShowAssistant.Length - 1; i >= 0; i--)
				{
					if (ShowAssistant[i] != null)
					{
						if (ShowAssistant[i].Encoding == PdfFontEncoding.WinAnsi)
						{
							// In the first pass, only WinAnsi tables with platform/encoding pair
							// (3,10) or (0,4) qualify.
							if ((ShowAssistant[i].PlatformID != 3 || ShowAssistant[i].EncodingID != 10) && (ShowAssistant[i].PlatformID != 0 || ShowAssistant[i].EncodingID != 4))
							{
								continue;
							}

							if (ShowAssistant[i].EncodingMap.Count > 0)
							{
								currentCategory = ShowAssistant[i];
								return;
							}
						}
					}
				}

				// Second pass, reached when the first found nothing: any WinAnsi table with a
				// non-empty map is accepted.
				for (int i = ShowAssistant.Length - 1; i >= 0; i--)
				{
					if (ShowAssistant[i] != null)
					{
						if (ShowAssistant[i].Encoding == PdfFontEncoding.WinAnsi)
						{
							if (ShowAssistant[i].EncodingMap.Count > 0)
							{
								currentCategory = ShowAssistant[i];
								return;
							}
						}
					}
				}
			}
		}
	}
}
