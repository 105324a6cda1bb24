using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Represents file-based font object.
	/// </summary>
	internal class EditorSet
	{

		private IconTable m_PdfFont;  //Font of original PDF values
		protected DirectorySet m_RenderContext;
		private int m_FontLineOffset, m_FontLineHeight, m_FontLineWidth, m_UnderlinePosition, m_UnderlineThickness;
		private string m_FontFamily, m_FontStyleName;
		private int m_UnderlineFlags;

		protected OtfEncodingRecordTable m_RenderDelegate;
		protected string[] m_FontGlyphNames;

		protected BoundingBox m_FontBBox;
		protected ushort m_NumOfTables;
		protected short m_ScalerType, m_SearchRange, m_EntrySelector, m_RangeShift;

		protected short m_MaxPoints, m_MaxContours, m_MaxComponentPoints;

		private Dictionary<int, GlyphDefinition> m_GlyphCache;  //cache dictionary of font glyphs, key is glyph id and value is glyph outline



		internal EditorSet()
		{
			this.m_GlyphCache = new Dictionary<int, GlyphDefinition>();
		}
		//Font of original PDF values
		internal IconTable DisconnectDomain
		{
			get
			{
				return this.m_PdfFont;
			}

		}

		internal DirectorySet TestView
		{
			get
			{
				return this.m_RenderContext;
			}

		}

		internal int UpdateServer
		{
			get { return m_FontLineOffset; }
			set { m_FontLineOffset = value; }
		}

		internal int ListAssistant
		{
			get { return m_FontLineHeight; }
			set { m_FontLineHeight = value; }
		}

		internal int AddForm
		{
			get { return m_FontLineWidth; }
			set { m_FontLineWidth = value; }
		}

		internal int SplitSolution
		{
			get { return this.m_UnderlinePosition; }
			set { this.m_UnderlinePosition = value; }
		}

		internal int DeploySelection
		{
			get { return this.m_UnderlineThickness; }
			set { this.m_UnderlineThickness = value; }
		}

		internal string DisableSolution
		{
			get { return this.m_FontFamily; }
			set { this.m_FontFamily = value; }
		}

		internal string InsertPage
		{
			get { return this.m_FontStyleName; }
			set { this.m_FontStyleName = value; }
		}

		internal int ProcessReference
		{
			get { return this.m_UnderlineFlags; }
			set { this.m_UnderlineFlags = value; }
		}

		internal virtual OtfEncodingRecordTable[] FreeDockingPane
		{
			get { return null; }
		}

		//Unicode cmap extracted from font
		internal virtual OtfEncodingRecordTable JoinPlugin
		{
			get { return m_RenderDelegate; }
			set { m_RenderDelegate = value; }
		}

		internal virtual string[] TestSymbol
		{
			get { return m_FontGlyphNames; }
			set { m_FontGlyphNames = value; }
		}
		//bounding box
		internal BoundingBox BatchBuildCommand
		{
			get { return m_FontBBox; }
			set { m_FontBBox = value; }
		}

		internal ushort QuoteActivator
		{
			get { return this.m_NumOfTables; }
			set { this.m_NumOfTables = value; }
		}

		internal short ClearOutline
		{
			get { return m_ScalerType; }
			set { m_ScalerType = value; }
		}

		internal short DisablePackage
		{
			get { return this.m_SearchRange; }
			set { m_SearchRange = value; }
		}

		internal short DetachNode
		{
			get { return this.m_EntrySelector; }
			set { m_EntrySelector = value; }
		}

		internal short CleanAction
		{
			get { return this.m_RangeShift; }
			set { m_RangeShift = value; }
		}

		internal short AddTemplate
		{
			get { return this.m_MaxPoints; }
			set { m_MaxPoints = value; }
		}

		internal short ListDrive
		{
			get { return this.m_MaxContours; }
			set { m_MaxContours = value; }
		}

		internal short UncheckOptions
		{
			get { return this.m_MaxComponentPoints; }
			set { m_MaxComponentPoints = value; }
		}




		/// <summary>
		/// Creates font object for the specified PDF font.
		/// </summary>
		/// <param name="fontStream">PDF font file contents</param>
		/// <param name="fontType">PDF font type</param>
		/// <param name="fontName">PDF font name</param>
		/// <param name="fontIndex">Index passed to the font program loader</param>
		/// <param name="skipInstalledFont">Indicates that the installed font must not be used</param>
		/// <param name="allowInstalledFont">Indicates that the installed font may be used</param>
		internal static EditorSet ReplacePane(Stream fontStream, string fontType,
			string fontName, int fontIndex, bool skipInstalledFont, bool allowInstalledFont)
		{

			// Picks a font handler for a PDF font. An embedded stream is probed as OpenType first
			// and then as TrueType; after that the declared font type decides. With no stream, the
			// name-based installed font or a substitute is used. The stream position on entry is
			// treated as the start of the font program, and every probe rewinds to it.
			EditorSet font = null;



			if (fontStream != null)
			{
				long position = fontStream.Position;

				// The probe reads from the stream, so the position must be restored before the
				// real load. Otherwise loading would start in the middle of the header.
				if (ControlQueue.AddWindow(fontStream)) //return back to begin of stream
				{
					fontStream.Position = position;
					ControlQueue openTypeFont = new ControlQueue();

					byte[] fontBytes = openTypeFont.UpdateImage(fontStream, fontIndex);

					// A null byte array means the OpenType program was handled in place. It is
					// accepted only when it has a valid 'loca' table; otherwise the result stays
					// null.
					if (fontBytes == null)
					{
						OtfTable locaTable = openTypeFont.IncreaseQueue.GetFontTable(0x6C6F6361); //'loca' table
						if (locaTable != null)
						{
							if (locaTable.IsValid)
							{
								font = openTypeFont;
							}
						}
					}
					else
					{
						// Non-null bytes are a converted font program. They are loaded through
						// ServerSet from a fresh memory stream, so the original stream position no
						// longer matters.
						MemoryStream fontBytesStream = new MemoryStream(fontBytes);
						ServerSet serverSet = new ServerSet();
						serverSet.UpdateImage(fontBytesStream, true);
						font = serverSet;
					}

				}
				else //probably TrueType
				{
					// Undoes the position change made by the OpenType probe before the TrueType
					// probe reads the header.
					optionsDisposedRewind(fontStream, position);


					if (DatabaseFactory.CloneAssembly(fontStream)) //is certainlly TrueType not Opentype
					{
						fontStream.Position = position; //rewind to begin of stream
						DatabaseFactory trueTypeFont = new DatabaseFactory();
						trueTypeFont.UpdateImage(fontStream); //load TrueType and extract all required informations
						font = trueTypeFont;
					}
					else
					{
						// Neither probe recognised the data, so the PDF font type is used instead.
						// If it matches none of the checked types, a substitute looked up by name
						// is used and the embedded bytes are ignored.
						if (fontType == ServerFactory.InsertToolbox(41855) || fontType == ServerFactory.InsertToolbox(41884) ||
							fontType == ServerFactory.InsertToolbox(41899)
                            )
						{
							fontStream.Position = position; //rewind to begin of stream
							ServerSet serverSet = new ServerSet();
							serverSet.UpdateImage(fontStream, true);
							font = serverSet;
						}
						else if (fontType == ServerFactory.InsertToolbox(41918)) //maybe truetype
						{
							fontStream.Position = position; //rewind to begin of stream
							DatabaseFactory trueTypeFont = new DatabaseFactory();
							trueTypeFont.UpdateImage(fontStream); //load TrueType and extract all required informations
							font = trueTypeFont;
						}
						else //load substitute font
						{
							LineOptions substituteFont = new LineOptions();
							substituteFont.UpdateImage(fontName);
							font = substituteFont;

						}

					}

				}
			}
			else if (fontType == ServerFactory.InsertToolbox(3225))
			{
				font = new ActionStream();
			}
			else if (EditorAttribute.EnableProject(fontName) && !skipInstalledFont
				&& fontType != ServerFactory.InsertToolbox(3206) && allowInstalledFont) //cff font available not embedded
			{
				EditorAttribute installedFont = new EditorAttribute();
				installedFont.UpdateImage(fontName);
				font = installedFont;
			}
			else
			{
				LineOptions substituteFont = new LineOptions();
				substituteFont.UpdateImage(fontName);



				// CheckAddin always returns null in LineOptions, so this branch currently always
				// ends with the substitute font itself.
				ServerSet serverSet = substituteFont.CheckAddin();

				if (serverSet != null)
				{
					font = serverSet;
				}
				else
				{
					font = substituteFont;
				}
			}


			return font;
		}

		/// <summary>
		/// Restores the stream to the saved start offset.
		/// </summary>
		private static void optionsDisposedRewind(Stream fontStream, long position)
		{
			fontStream.Position = position;
		}


		/// <summary>
		/// Gets unicode value for unicode character, unicode character is code
		/// associated with glyph name.
		/// </summary>
		/// <param name="unicode">Unicode (unicode character code)</param>
		/// <returns>Value for unicode</returns>
		internal virtual int ShowClient(string unicode)
		{


			return 0;
		}

		/// <summary>
		/// Gets unicode value for character code. unicode is obtained directly
		/// using character code or using pdf base encoding.
		/// </summary>
		/// <param name="code">Character code</param>
		/// <returns>Unicode value</returns>
		internal int BatchBuildTreeNode(int code)
		{
			int value = LoadTextFile(code); //maybe for non symbolic (it is direct or differences encoding - glyph name postscript standard encoding or differences)

			if (value == 0) //maybe for symbolic encodings for  symbolic opentype font - pdf does not know any encodings (it is direct encoding - glyph name based on code using symbolic encodings to glyph names)
			{
				// Symbol cmaps commonly place their glyphs in the 0xF000–0xF0FF range, so a plain
				// one-byte code can miss and succeed at the offset code.
				value = LoadTextFile(0xF000 + code);
			}

			if (value == 0)
			{
				if (code == 8943)
				{
					value = LoadTextFile(8230);
				}
			}


			return value;
		}

		/// <summary>
		/// Gets unicode value for character code specified in font 
		/// program character map is CMAP 1,0 (Unicode BMP) or CMAP 3,0 (Windows UCS-2 BMP)
		/// </summary>
		/// <param name="code">Character code</param>
		/// <returns>Character code in document encoding to unicode value</returns>
		internal virtual int LoadTextFile(int code)
		{
			int value = 0;

			if (m_RenderDelegate != null)
			{
				if (m_RenderDelegate.EncodingMap.ContainsKey((ushort)code))
				{
					value = m_RenderDelegate.EncodingMap[(ushort)code];
				}
				else if (code == 150)  //autocorrect, some encoding don't know en dash,  but unicode character is 0x2013 
				{
					if (m_RenderDelegate.EncodingMap.ContainsKey(0x2013))
					{
						value = m_RenderDelegate.EncodingMap[0x2013];
					}
				}
				else if (code == 151) //autocorrect, some encoding don't know em dash,  but unicode character is 0x2014 
				{
					if (m_RenderDelegate.EncodingMap.ContainsKey(0x2014))
					{
						value = m_RenderDelegate.EncodingMap[0x2014];
					}
				}
			}

			return value;
		}



		/// <summary>
		/// Gets glyph definition by glyph id
		/// </summary>
		/// <param name="code">Glyph id</param>
		/// <param name="pdfFont">Font of original PDF values</param>
		/// <param name="size">Value passed to the glyph loader</param>
		/// <param name="path">Path used to build the glyph outline</param>
		/// <returns>Glyph definition</returns>
		internal GlyphDefinition ReplaceStore(int code, IconTable pdfFont, double size, ExtensibleGraphicPath path)
		{

			m_PdfFont = pdfFont;

			if (m_GlyphCache.ContainsKey(code))
			{
				return m_GlyphCache[code];
			}

			GlyphDefinition glyph = DeployProcess(code, size, path);

			// A null result from DeployProcess is cached as well, so a failed glyph is not
			// retried.
			m_GlyphCache[code] = glyph;


			return glyph;
		}


		//must be implemented in specified font
		//code = glyph id
		protected virtual GlyphDefinition DeployProcess(int code, double size, ExtensibleGraphicPath path)
		{
			return null;
		}



		internal virtual int FreeToolbox(int code)
		{

			return -1;
		}



		/// <summary>
		/// Chooses m_RenderDelegate from FreeDockingPane, scanning from the last table back to the
		/// first. The first pass takes a Symbolic table that is either (3,10) or (0,4) and has a
		/// non-empty map. The second pass takes any non-empty Symbolic table. If nothing qualifies,
		/// the current delegate is left unchanged.
		/// </summary>
		internal void InsertMethod() //if exists more unicode cmaps, we need the best unicode cmap

		{

			if (this.FreeDockingPane != null)
			{
				// Because the scan runs backwards, a later table in the array wins over an earlier
				// one with equal standing.
				for (int i = this.FreeDockingPane.Length - 1; i >= 0; i--)
				{
					if (this.FreeDockingPane[i] != null)
					{
						if (this.FreeDockingPane[i].Encoding == PdfFontEncoding.Symbolic)
						{
							if (!(this.FreeDockingPane[i].PlatformID == 3 && this.FreeDockingPane[i].EncodingID == 10)) //continue for MS unicode, 3 and 10
							{
								if (this.FreeDockingPane[i].PlatformID != 0)
								{
									continue;
								}
								else if (this.FreeDockingPane[i].EncodingID != 4) //or continue for Opentype unicode platform 0 and id 4
								{
									continue;
								}
							}

							// An empty map is skipped even when its platform and encoding are
							// preferred, so a real fallback can still be chosen.
							if (this.FreeDockingPane[i].EncodingMap.Count > 0)
							{
								m_RenderDelegate = this.FreeDockingPane[i];
								return;
							}
						}
					}
				}



				for (int i = this.FreeDockingPane.Length - 1; i >= 0; i--)
				{
					if (this.FreeDockingPane[i] != null)
					{
						if (this.FreeDockingPane[i].Encoding == PdfFontEncoding.Symbolic)
						{

							if (this.FreeDockingPane[i].EncodingMap.Count > 0)
							{
								m_RenderDelegate = this.FreeDockingPane[i];
								return;
							}
						}
					}
				}
			}
		}

	}
}
