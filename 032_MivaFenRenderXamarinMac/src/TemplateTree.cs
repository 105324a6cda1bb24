/*
 * Builds and caches per-code glyph definitions and picks a character-code lookup table for a
 * loaded font object. LoadXmlFile is the entry point: it probes either a stream or a file path and
 * returns one of several TemplateTree-typed loader objects. EditPartition then chooses a table
 * from ConnectAssembly into outputToken, which SplitWindow and DeployConnection use to map codes.
 * EditGroup memoizes glyphs by char code in keywordsToken. Most remaining members are plain
 * accessors over protected or private fields.
 */
using System;
using System.IO;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class TemplateTree
	{
		/// <summary>
		/// Compared against each record's Encoding in EditPartition; only records carrying this
		/// value can become outputToken.
		/// </summary>
		private const PdfFontEncoding UnicodeFontEncoding = (PdfFontEncoding)2;

		internal TemplateTree()
		{
			// The glyph cache starts empty and only grows; EditGroup never removes entries.
			this.keywordsToken = new System.Collections.Generic.Dictionary<Int32, MivaFen.Rendering.Core.Fonts.GlyphDefinition>();
		}

		/// <summary>
		/// The cache key is charCode alone, so on a hit the strikeout arguments of this call are
		/// ignored and the glyph built on the first call is returned.
		/// </summary>
		internal MivaFen.Rendering.Core.Fonts.GlyphDefinition EditGroup(Int32 charCode, ViewAttribute textRenderingMode, Double strikeoutPosition, MivaFen.Rendering.Core.ExtensibleGraphicPath strikeoutPath)
		{
			// Stored before the cache check, so ConnectLine reports the mode passed on the latest
			// call even when a cached glyph is returned.
			this.reasonSet = textRenderingMode;
			if (this.keywordsToken.ContainsKey(charCode))
			{
				return this.keywordsToken[charCode];
			}
			MivaFen.Rendering.Core.Fonts.GlyphDefinition glyphDefinition = this.JoinAssembly(charCode, strikeoutPosition, strikeoutPath);
			this.keywordsToken[charCode] = glyphDefinition;
			return glyphDefinition;
		}

		/// <summary>
		/// Returns null when a stream passes the ConnectSymbol probe but DisposePartition returns
		/// null and the table fetched by GetFontTable is missing or not valid; in every other path
		/// an object is created and loaded.
		/// </summary>
		internal static TemplateTree LoadXmlFile(System.IO.Stream stream, String fontName, String filePath, Int32 encoding, Boolean fontSubset, Boolean openType)
		{
			TemplateTree resultFont = null;

			if (stream != null)
			{
				// The probe calls below read from the stream, so the start position is saved and
				// restored before each real parse.
				Int64 position = stream.Position;

				if (DialogCollection.ConnectSymbol(stream))
				{
					stream.Position = position;
					DialogCollection Ttf = new DialogCollection();
					// A non-null byte array means the data must be parsed again as a
					// DatabaseLoader from memory rather than used as-is.
					Byte[] collectionData = Ttf.DisposePartition(stream, encoding);

					if (collectionData == null)
					{
						MivaFen.Graphics.Fonts.Otf.OtfTable tableLoca = Ttf.SortFile.GetFontTable(0x6C6F6361);

						if (tableLoca != null)
						{
							if (tableLoca.IsValid)
							{
								resultFont = Ttf;
							}
						}
					}
					else
					{
						MemoryStream memoryStream = new MemoryStream(collectionData);

						DatabaseLoader cffFont = new DatabaseLoader();
						// Parses the extracted bytes from the in-memory copy, not from the
						// original stream.
						cffFont.DisposePartition(memoryStream, true);

						resultFont = cffFont;
					}
				}
				else
				{
					stream.Position = position;

					if (DomainProvider.UncheckDevice(stream))
					{
						stream.Position = position;

						DomainProvider Type1Font = new DomainProvider();
						Type1Font.DisposePartition(stream);

						resultFont = Type1Font;
					}
					else if (fontName == FunctionLayout.RegisterOutline(41855) || fontName == FunctionLayout.RegisterOutline(41884) || fontName == FunctionLayout.RegisterOutline(41899))
					{
						stream.Position = position;

						DatabaseLoader cffFont = new DatabaseLoader();

						cffFont.DisposePartition(stream, true);

						resultFont = cffFont;
					}
					else if (fontName == FunctionLayout.RegisterOutline(41918))
					{
						stream.Position = position;

						DomainProvider Type1Font = new DomainProvider();
						Type1Font.DisposePartition(stream);

						resultFont = Type1Font;
					}
					else
					{
						// This fallback ignores the stream and loads from filePath instead.
						FunctionInfo resultType1CFont = new FunctionInfo();

						resultType1CFont.DisposePartition(filePath);

						resultFont = resultType1CFont;
					}
				}
			}
			else
			{
				// With no stream, this name gets a TeltanexAttribute that is returned without any
				// loading call.
				if (fontName == FunctionLayout.RegisterOutline(3225))
				{
					resultFont = new TeltanexAttribute();
				}
				else if ((EditorAttribute.ConnectForm(filePath) && fontSubset == false && fontName != FunctionLayout.RegisterOutline(3206)) & openType)
				{
					EditorAttribute editorFont = new EditorAttribute();
					editorFont.DisposePartition(filePath);
					resultFont = editorFont;
				}
				else
				{
					FunctionInfo Type1CFont = new FunctionInfo();

					Type1CFont.DisposePartition(filePath);

					// If the parsed object yields a DatabaseLoader, that object is returned in
					// place of the FunctionInfo itself.
					DatabaseLoader CffFont = Type1CFont.SelectView();

					if (CffFont != null)
					{
						resultFont = CffFont;
					}
					else
					{
						resultFont = Type1CFont;
					}
				}
			}

			return resultFont;
		}

		/// <summary>
		/// Base behavior reports 0 for any name; subclasses may override.
		/// </summary>
		internal virtual Int32 DeleteServer(String glyphName)
		{
			return 0;
		}

		/// <summary>
		/// Returns 0 when every lookup fails. For example, charCode 0x41 with no direct entry
		/// retries with 0xF041.
		/// </summary>
		internal Int32 DeployConnection(Int32 charCode)
		{
			Int32 code = this.SplitWindow(charCode);

			if (code == 0)
			{
				code = this.SplitWindow(0xF000 + charCode);
			}

			// Only 0x22EF gets this extra retry, and only after both earlier lookups return 0.
			if (code == 0 && charCode == 0x22EF)
			{
				code = this.SplitWindow(0x2026);
			}

			return code;
		}

		/// <summary>
		/// Returns 0 until outputToken has been set, by EditPartition or the ToggleMethod setter.
		/// The cast to UInt16 drops higher bits, so 0x10041 is looked up as 0x0041.
		/// </summary>
		internal virtual Int32 SplitWindow(Int32 charCode)
		{
			Int32 code = 0;

			if (this.outputToken != null)
			{
				if (this.outputToken.EncodingMap.ContainsKey((UInt16)charCode))
				{
					code = this.outputToken.EncodingMap[(UInt16) charCode];
				}
				else if (charCode == 0x96)
				{
					if (this.outputToken.EncodingMap.ContainsKey(0x2013))
					{
						code = this.outputToken.EncodingMap[0x2013];
					}
				}
				else if (charCode == 0x97)
				{
					if (this.outputToken.EncodingMap.ContainsKey(0x2014))
					{
						code = this.outputToken.EncodingMap[0x2014];
					}
				}
			}

			return code;
		}

		/// <summary>
		/// Leaves outputToken unchanged when ConnectAssembly is null or no record qualifies.
		/// </summary>
		internal void EditPartition()
		{
			if (this.ConnectAssembly != null)
			{
				// First pass scans from the last record backward and accepts only the ID pairs (3,
				// 10) or (0, 4) with a non-empty map; the first match, the highest index, wins.
				for (Int32 i = this.ConnectAssembly.Length - 1; i >= 0; --i)
				{
					if (this.ConnectAssembly[i] != null)
					{
						if (this.ConnectAssembly[i].Encoding == UnicodeFontEncoding)
						{
							if (this.ConnectAssembly[i].PlatformID == 3 && this.ConnectAssembly[i].EncodingID == 10 || (this.ConnectAssembly[i].PlatformID == 0 && this.ConnectAssembly[i].EncodingID == 4))
							{
								if (this.ConnectAssembly[i].EncodingMap.Count > 0)
								{
									this.outputToken = this.ConnectAssembly[i];
									return;
								}
							}
						}
					}
				}

				// Second pass drops the ID check and takes the highest-index record with the
				// matching encoding and a non-empty map.
				for (Int32 i = this.ConnectAssembly.Length - 1; i >= 0; --i)
				{
					if (this.ConnectAssembly[i] != null)
					{
						if (this.ConnectAssembly[i].Encoding == UnicodeFontEncoding)
						{
							if (this.ConnectAssembly[i].EncodingMap.Count > 0)
							{
								this.outputToken = this.ConnectAssembly[i];
								return;
							}
						}
					}
				}
			}
		}

		#region internal ViewAttribute ConnectLine

		/// <summary>
		/// Read-only; it changes only through EditGroup.
		/// </summary>
		internal ViewAttribute ConnectLine
		{
			get
			{
				return this.reasonSet;
			}
		}

		#endregion

		#region internal Int32 DisconnectConnection

		internal Int32 DisconnectConnection
		{
			get
			{
				return this.namesInitialized;
			}
			set
			{
				this.namesInitialized = value;
			}
		}

		#endregion

		#region internal Int32 UpdateImage

		internal Int32 UpdateImage
		{
			get
			{
				return this.firstVersion;
			}
			set
			{
				this.firstVersion = value;
			}
		}

		#endregion

		#region internal Int32 UpdateFunction

		internal Int32 UpdateFunction
		{
			get
			{
				return this.filterToken;
			}
			set
			{
				this.filterToken = value;
			}
		}

		#endregion

		#region internal Int32 QuotePage

		internal Int32 QuotePage
		{
			get
			{
				return this.rootHandler;
			}
			set
			{
				this.rootHandler = value;
			}
		}

		#endregion

		#region internal Int32 EditMenu

		internal Int32 EditMenu
		{
			get
			{
				return this.nextReason;
			}
			set
			{
				this.nextReason = value;
			}
		}

		#endregion

		#region internal String EditMenuItem

		internal String EditMenuItem
		{
			get
			{
				return this.namesList;
			}
			set
			{
				this.namesList = value;
			}
		}

		#endregion

		#region internal String CloneSolution

		internal String CloneSolution
		{
			get
			{
				return this.previousPropStore;
			}
			set
			{
				this.previousPropStore = value;
			}
		}

		#endregion

		#region internal Int32 CleanIcon

		internal Int32 CleanIcon
		{
			get
			{
				return this.previousVariable;
			}
			set
			{
				this.previousVariable = value;
			}
		}

		#endregion

		#region internal AspectScope FormatXmlFile

		internal AspectScope FormatXmlFile
		{
			get
			{
				// Read-only here; rootOptions is protected and not assigned anywhere in this
				// class.
				return this.rootOptions;
			}
		}

		#endregion

		#region internal virtual MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable ToggleMethod

		/// <summary>
		/// The setter can replace the table chosen by EditPartition, which changes every later
		/// SplitWindow result.
		/// </summary>
		internal virtual MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable ToggleMethod
		{
			get
			{
				return this.outputToken;
			}
			set
			{
				this.outputToken = value;
			}
		}

		#endregion

		#region internal virtual String[] FormatDirectory

		internal virtual String[] FormatDirectory
		{
			get
			{
				return this.childWindow;
			}
			set
			{
				this.childWindow = value;
			}
		}

		#endregion

		#region internal MivaFen.Rendering.Core.BoundingBox EnableImage

		internal MivaFen.Rendering.Core.BoundingBox EnableImage
		{
			get
			{
				return this.keywordsMap;
			}
			set
			{
				this.keywordsMap = value;
			}
		}

		#endregion

		#region internal UInt16 UpdateDrive

		internal UInt16 UpdateDrive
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

		#endregion

		#region internal short DetachReference

		internal short DetachReference
		{
			get
			{
				return this.currentData;
			}
			set
			{
				this.currentData = value;
			}
		}

		#endregion

		#region internal short CheckServer

		internal short CheckServer
		{
			get
			{
				return this.managerInstance;
			}
			set
			{
				this.managerInstance = value;
			}
		}

		#endregion

		#region internal short BuildAction

		internal short BuildAction
		{
			get
			{
				return this.previousFont;
			}
			set
			{
				this.previousFont = value;
			}
		}

		#endregion

		#region internal short ShowCommand

		internal short ShowCommand
		{
			get
			{
				return this.handlerHeader;
			}
			set
			{
				this.handlerHeader = value;
			}
		}

		#endregion

		#region internal short ProcessPane

		internal short ProcessPane
		{
			get
			{
				return this.reasonHandle;
			}
			set
			{
				this.reasonHandle = value;
			}
		}

		#endregion

		#region internal short ToggleControl

		internal short ToggleControl
		{
			get
			{
				return this.syncObjectHeader;
			}
			set
			{
				this.syncObjectHeader = value;
			}
		}

		#endregion

		#region internal short EditActivity

		internal short EditActivity
		{
			get
			{
				return this.rootLock;
			}
			set
			{
				this.rootLock = value;
			}
		}

		#endregion

		#region internal virtual Int32 HideAddin(Int32 charCode)

		/// <summary>
		/// Base behavior returns -1 for any code; subclasses may override.
		/// </summary>
		internal virtual Int32 HideAddin(Int32 charCode)
		{
			return -1;
		}
		

		#endregion

		#region private ViewAttribute reasonSet
		
		/// <summary>
		/// Holds the last textRenderingMode passed to EditGroup.
		/// </summary>
		private ViewAttribute reasonSet;

		#endregion

		#region protected AspectScope rootOptions
		
		protected AspectScope rootOptions;

		#endregion

		#region private Int32 namesInitialized
		
		private Int32 namesInitialized;

		#endregion

		#region private Int32 firstVersion
		
		private Int32 firstVersion;

		#endregion

		#region private Int32 filterToken
		
		private Int32 filterToken;

		#endregion

		#region private Int32 rootHandler
		
		private Int32 rootHandler;

		#endregion

		#region private Int32 nextReason
		
		private Int32 nextReason;

		#endregion

		#region private String namesList
		
		private String namesList;

		#endregion

		#region private String previousPropStore
		
		private String previousPropStore;

		#endregion

		#region private Int32 previousVariable

		private Int32 previousVariable;

		#endregion

		#region protected MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable outputToken
		
		/// <summary>
		/// Lookup table shared by SplitWindow, EditPartition and ToggleMethod; while null, every
		/// code maps to 0.
		/// </summary>
		protected MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable outputToken;
		
		#endregion
		
		#region protected String[] childWindow
		
		protected String[] childWindow;

		#endregion

		#region protected MivaFen.Rendering.Core.BoundingBox keywordsMap

		protected MivaFen.Rendering.Core.BoundingBox keywordsMap;

		#endregion

		#region protected UInt16 idCount
		
		protected UInt16 idCount;
		
		#endregion

		#region protected short currentData
		
		protected short currentData;

		#endregion
		
		#region protected short managerInstance
		
		protected short managerInstance;
		
		#endregion

		#region protected short previousFont
		
		protected short previousFont;

		#endregion
		
		#region protected short handlerHeader
		
		protected short handlerHeader;
		
		#endregion

		#region protected short reasonHandle
		
		protected short reasonHandle;

		#endregion

		#region protected short syncObjectHeader
		
		protected short syncObjectHeader;
		
		#endregion

		#region protected short rootLock

		protected short rootLock;
		
		#endregion

		#region private System.Collections.Generic.Dictionary<Int32, MivaFen.Rendering.Core.Fonts.GlyphDefinition> keywordsToken

		/// <summary>
		/// Cache filled by EditGroup, keyed by char code; each code is built by JoinAssembly at
		/// most once per instance.
		/// </summary>
		private System.Collections.Generic.Dictionary<Int32, MivaFen.Rendering.Core.Fonts.GlyphDefinition> keywordsToken;

		#endregion
	}
}
