/*
 * Picks a PdfEncoding for a PDF font dictionary once, at construction, and then uses it to turn
 * byte strings into glyph lists or plain text. CreateEncoding reads the /Encoding entry. A name is
 * reduced to a table by LoadEncoding, and a dictionary also has its Differences array written into
 * that table. If a ToUnicode stream is present and the font is not plain WinAnsi, the result is
 * wrapped in a CommandCollection that ReadToUnicode fills through AddBfChar, AddBfRange and
 * AddCidRange. UpdateImage and BatchBuildIcon branch on the runtime type of the chosen encoding to
 * decide whether codes are one byte, two bytes or mixed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;


using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;


namespace MivaFen.Uwp
{
	internal class QueueTable
	{
		internal QueueTable(PdfCosDictionary fontDictionary, PdfEncodingCollection encodings)
		{
			// CreateEncoding both assigns the field and returns it, so this assignment stores the
			// same object; the field must be set before UpdateImage or BatchBuildIcon run.
			this.encoding = CreateEncoding(fontDictionary, encodings); 
		}

		/// <summary>
		/// Returns the encoding chosen at construction; when a ToUnicode stream was read, this is
		/// the CommandCollection wrapper rather than the named encoding.
		/// </summary>
		internal PdfEncoding RegisterContext
		{
			get
			{
				return this.encoding; 
			}
		}
		
		/// <summary> Обрабатывает массив байт и преобразовывает в массив текстовых глифов, в зависимости от кодировки. </summary>
		internal List<PdfTextGlyph> UpdateImage(byte[] data)
		{
			List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

			// The branches set how many bytes form one code: one per byte here, grouped by
			// SymbolService itself, one or two for CommandCollection, always two for
			// ConditionContext and DeploymentSerializer, and a raw byte-to-char cast otherwise.
			if (this.encoding is AspectService)
			{	
				for (int index = 0; index < data.Length; index++)
				{
					PdfTextGlyph glyph = new PdfTextGlyph();

					glyph.RegisterStub = data[index];
					glyph.Text = new string(this.encoding.DeleteFile(data[index]));

					glyphs.Add(glyph); 
				}
			}
			else if (this.encoding is SymbolService)
			{
				SymbolService symbolEncoding = this.encoding as SymbolService;
				glyphs.AddRange(symbolEncoding.SelectIcon(data));
			}
			else if (this.encoding is CommandCollection)
			{
				CommandCollection cmapEncoding = this.encoding as CommandCollection;

				for (int index = 0; index < data.Length; index++)
				{
					PdfTextGlyph glyph = new PdfTextGlyph();

					// A byte that PrintProject accepts becomes the one-byte code, but the two-byte
					// test below runs afterwards and overrides it, so when both match the longer
					// code wins.
					if (cmapEncoding.PrintProject(data[index]))
					{
						glyph.RegisterStub = data[index];
					}
					
					if (index + 1 < data.Length)
					{
						// Big-endian pairing of this byte with the next, e.g. bytes 0x30 0x42 give
						// 0x30 * 256 + 0x42 = 12354.
						int code = data[index] * 256 + data[index + 1];
						
						if (cmapEncoding.ViewSelection(code))
						{
							// Consuming the second byte here lets the loop's own increment move
							// past the pair, and BatchBuildEmulator records that the glyph spans
							// two bytes.
							index++;
							glyph.RegisterStub = code;
							glyph.BatchBuildEmulator = 2;
						}
					}
					
					// Обработать код слова
					char[] chars = this.encoding.DeleteFile(glyph.RegisterStub);
					
					// DeleteFile may return null for a code it cannot map; the glyph is still
					// added, only without text.
					if (chars != null)
					{
						glyph.Text = new string(chars);
					}

					glyphs.Add(glyph); 
				}
			}
			else if ((this.encoding is ConditionContext) || (this.encoding is DeploymentSerializer))
			{
				// Integer division drops a trailing odd byte, e.g. a 5-byte array yields two
				// glyphs from bytes 0-1 and 2-3 and ignores byte 4.
				for (int index = 0; index < (data.Length / 2); index++)
				{
					PdfTextGlyph glyph = new PdfTextGlyph();
					glyph.BatchBuildEmulator = 2;
					glyph.RegisterStub = (data[2 * index] * 256) + data[2 * index + 1];
					glyph.Text = new string(this.encoding.DeleteFile(glyph.RegisterStub));

					glyphs.Add(glyph);
				}
			}
			else
			{
				// With no recognised encoding type, each byte is taken as its own character code,
				// so 0x41 becomes "A".
				for (int index = 0; index < data.Length; index++)
				{
					PdfTextGlyph glyph = new PdfTextGlyph();

					glyph.RegisterStub = data[index]; 
					glyph.Text = "" + (char)data[index];

					glyphs.Add(glyph); 
				}
			}
			
			return glyphs; 
		}
		
		/// <summary> Обрабатывает массив байт и преобразовывает в строку в схемы глифов, в зависимости от кодировки. </summary>
		internal string BatchBuildIcon(byte[] data)
		{
			// Follows the same type branches and byte grouping as UpdateImage, but appends the
			// characters to one string instead of building glyph records.
			StringBuilder text = new StringBuilder();

			if (this.encoding is AspectService)
			{
				for (int index = 0; index < data.Length; index++)
				{
					text.Append(this.encoding.DeleteFile(data[index]));
				}
			}
			else if (this.encoding is SymbolService)
			{
				SymbolService symbolEncoding = this.encoding as SymbolService;
				// SymbolService reads the whole array itself, so no per-byte loop is needed here.
				text.Append(symbolEncoding.ReplaceSolution(data));
			}
			else
			{
				int code = 0;

				if (this.encoding is CommandCollection)
				{
					CommandCollection cmapEncoding = this.encoding as CommandCollection;

					for (int index = 0; index < data.Length; index++)
					{
						if (cmapEncoding.PrintProject(data[index]))
						{
							code = data[index];
						}

						if (index + 1 < data.Length)
						{
							int twoByteCode = data[index] * 256 + data[index + 1];
							
							if (cmapEncoding.ViewSelection(twoByteCode))
							{
								index++;
								code = twoByteCode;
							}
						}
						
						// Обработать код слова
						char[] chars = this.encoding.DeleteFile(code);
						
						if (chars != null)
						{
							text.Append(chars);
						}
					}
				}
				else if ((this.encoding is ConditionContext) || (this.encoding is DeploymentSerializer))
				{
					for (int index = 0; index < (data.Length / 2); index++)
					{
						code = (data[2 * index] * 256) + data[2 * index + 1];
						text.Append(this.encoding.DeleteFile(code));
					}
				}
				else
				{
					for (int index = 0; index < data.Length; index++)
					{
						text.Append((char)data[index]);
					}
				}
			}

			return text.ToString();
		}

		#region Private methods

		/// <summary> Определяет кодировку по словарю и возвращает преобразователь кодировки. </summary>
		private PdfEncoding CreateEncoding(PdfCosDictionary fontDictionary, PdfEncodingCollection encodings)
		{
			// The field is cleared first because the LoadEncoding overloads store their result in
			// it rather than returning it; every later step reads and refines this.encoding.
			this.encoding = null;
			// The flag stays false unless /Encoding is a non-dictionary value that is either the
			// WinAnsiEncoding name or not a name at all, and no embedded font file stream is
			// found; only then is a ToUnicode stream ignored below.
			bool isPlainWinAnsi = false;
			// Stays empty when /Encoding is missing or a dictionary, so the collection lookup and
			// the Identity-H check below apply only to name entries.
			string encodingName = "";

			if (fontDictionary[PdfNames.Encoding] != null)
			{
				PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;

				if (encodingDictionary != null)
				{
					// A dictionary value supplies a base encoding plus a Differences array, and
					// this overload applies both.
					LoadEncoding(encodingDictionary);
				}
				else
				{
					PdfCosName name = fontDictionary[PdfNames.Encoding] as PdfCosName;

					// An /Encoding value that is neither a dictionary nor a name is treated as
					// WinAnsiEncoding.
					if (name == null)
					{
						name = PdfNames.WinAnsiEncoding; 
					}

					encodingName = name.Value;
					
					isPlainWinAnsi = encodingName == PdfNames.WinAnsiEncoding.Value;
					
					if (isPlainWinAnsi)
					{
						PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

						if (fontDescriptor != null)
						{
							PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
							PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
							PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
							// The ?? chain is null only when all three entries are missing or not
							// streams, so any embedded font file clears the flag.
							isPlainWinAnsi = (fontFile ?? (fontFile2 ?? fontFile3)) == null;
						}
					}

					LoadEncoding(name, false); 

					// Names that LoadEncoding does not recognise leave the field null, because
					// hasDifferences is false; the caller's collection is then searched by
					// EditDatabase, and the first match wins.
					if ((this.encoding == null) && (encodings != null))
					{
						for (int index = 0; index < encodings.Count; index++)
						{
							if (encodingName == encodings[index].EditDatabase)
							{
								this.encoding = encodings[index];
								break;
							}
						}
					}

					// BitmapTable.ProcessStream is the object LoadEncoding uses for
					// WinAnsiEncoding, StandardEncoding and AdobeStandardEncoding, so an
					// unresolved name falls back to that table.
					this.encoding = this.encoding ?? BitmapTable.ProcessStream;
				}
			}
			else
			{
				// A font with no /Encoding entry is read as WinAnsiEncoding with no differences.
				LoadEncoding(PdfNames.WinAnsiEncoding, false);
			}
			
			PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

			// The wrapper must be in place before ReadToUnicode runs, since the Add* helpers cast
			// this.encoding to CommandCollection; the previous encoding is passed through an
			// as-cast to AspectService, so any other type arrives as null.
			if ((isPlainWinAnsi == false) && (toUnicode != null))
			{
				this.encoding = new CommandCollection(this.encoding as AspectService);
				ReadToUnicode(toUnicode);
			}

			// Identity-H fonts without ToUnicode get a table chosen from the first descendant
			// font's CIDSystemInfo, with registry and ordering joined by a hyphen, e.g. "Adobe"
			// and "Japan1" give "Adobe-Japan1". Any other collection keeps the encoding already
			// chosen.
			if ((encodingName == "/Identity-H") && (toUnicode == null))
			{
				PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

				if (descendantFonts != null)
				{
					// Only the first DescendantFonts entry is inspected, and the parameter is
					// reused as a local from here on.
					fontDictionary = descendantFonts[0] as PdfCosDictionary;

					if (fontDictionary != null)
					{
						PdfCosDictionary systemInfo = fontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;

						if (systemInfo != null)
						{
							string registry = systemInfo.GetKeyValueAsString(PdfNames.Registry, string.Empty);
							string ordering = systemInfo.GetKeyValueAsString(PdfNames.Ordering, string.Empty);
							string collection = registry + "-" + ordering;

							switch (collection)
							{
								case "Adobe-GB1":
									this.encoding = BookmarkOptions.ProcessStream;
									break;
								case "Adobe-Japan1":
									this.encoding = VectorLoader.ProcessStream;
									break;
							}
						}
					}
				}
			}

			return this.encoding; 
		}
		
		/// <summary> Уменьшает кодировку по имени до базовой. </summary>
		private void LoadEncoding(PdfCosName name, bool hasDifferences)
		{
			// Names are matched by length first, then by one distinguishing character, then by a
			// full comparison, e.g. "/StandardEncoding" has 17 characters and text[1] is 'S'.
			// Names ending in -H map to DeploymentSerializer.ListCommand and those ending in -V to
			// DeploymentSerializer.ShowPackage.
			string text = name.Value;
			
			if (text != null)
			{
				int length = text.Length;

				switch (length)
				{
					case 17:
						switch (text[1])
						{
							case 'S': // /StandardEncoding
								if (text == "/StandardEncoding")
								{
									// When differences follow, a fresh ControlService is created
									// so that the later BuildToolbox writes go into a new object
									// and not into the static BitmapTable.ProcessStream shared by
									// other fonts.
									this.encoding = hasDifferences ? new ControlService() : BitmapTable.ProcessStream;
									return;
								}
								break;
							
							case 'M': // /MacRomanEncoding
								if (text == "/MacRomanEncoding")
								{
									this.encoding = hasDifferences ? new ToolboxFactory() : ToolboxFactory.ProcessStream;
									return; 
								}
								break;
							
							case 'U': // /UniJIS-UCS2-HW-H, /UniJIS-UCS2-HW-V
								if (text == "/UniJIS-UCS2-HW-H")
								{
									this.encoding = DeploymentSerializer.ListCommand;
									return; 
								}

								if (text == "/UniJIS-UCS2-HW-V")
								{
									this.encoding = DeploymentSerializer.ShowPackage;
									return; 
								}
								break;
						}
						break;
					
					case 15:
						// For 15-character names, text[4] separates them, e.g. "/PDFDocEncoding"
						// has 'D' there and "/UniCNS-UTF16-H" has 'C'.
						switch (text[4])
						{
							case 'D': // /PDFDocEncoding
								if (text == "/PDFDocEncoding")
								{
									this.encoding = hasDifferences ? new MethodSet() : MethodSet.ProcessStream;
									return; 
								}
								break;
							
							case 'C': // /UniCNS-UTF16-H, /UniCNS-UTF16-V
								if (text == "/UniCNS-UTF16-H")
								{
									this.encoding = DeploymentSerializer.ListCommand;
									return; 
								}

								if (text == "/UniCNS-UTF16-V")
								{
									this.encoding = DeploymentSerializer.ShowPackage;
									return; 
								}
								break;
							
							case 'J': // /UniJIS-UTF16-H, /UniJIS-UTF16-V
								if (text == "/UniJIS-UTF16-H")
								{
									this.encoding = DeploymentSerializer.ListCommand;
									return; 
								}

								if (text == "/UniJIS-UTF16-V")
								{
									this.encoding = DeploymentSerializer.ShowPackage;
									return; 
								}
								break;
						}
						break;
					
					case 13:
						switch (text[4])
						{
							case 'G': // /UniGB-UCS2-H, /UniGB-UCS2-V
								if (text == "/UniGB-UCS2-H")
								{
									this.encoding = DeploymentSerializer.ListCommand;
									return; 
								}
								
								if (text == "/UniGB-UCS2-V")
								{
									this.encoding = DeploymentSerializer.ShowPackage;
									return; 
								}
								break;
							
							case 'K': // /UniKS-UCS2-H, /UniKS-UCS2-V
								if (text == "/UniKS-UCS2-H")
								{
									this.encoding = DeploymentSerializer.ListCommand;
									return; 
								}
								
								if (text == "/UniKS-UCS2-V")
								{
									this.encoding = DeploymentSerializer.ShowPackage;
									return; 
								}
								break;
						}
						break;
					
					case 14:
						switch (text[4])
						{
							case 'G': // /UniGB-UTF16-H, /UniGB-UTF16-V
								if (text == "/UniGB-UTF16-H")
								{
									this.encoding = DeploymentSerializer.ListCommand;
									return; 
								}
								
								if (text == "/UniGB-UTF16-V")
								{
									this.encoding = DeploymentSerializer.ShowPackage;
									return; 
								}
								break;
							
							case 'C': // /UniCNS-UCS2-H, /UniCNS-UCS2-V
								if (text == "/UniCNS-UCS2-H")
								{
									this.encoding = DeploymentSerializer.ListCommand;
									return; 
								}
								
								if (text == "/UniCNS-UCS2-V")
								{
									this.encoding = DeploymentSerializer.ShowPackage;
									return; 
								}
								break;
							
							case 'J': // /UniJIS-UCS2-H, /UniJIS-UCS2-V
								if (text == "/UniJIS-UCS2-H")
								{
									this.encoding = DeploymentSerializer.ListCommand;
									return; 
								}
								
								if (text == "/UniJIS-UCS2-V")
								{
									this.encoding = DeploymentSerializer.ShowPackage;
									return; 
								}
								break;
							
							case 'K': // /UniKS-UTF16-H, /UniKS-UTF16-V
								if (text == "/UniKS-UTF16-H")
								{
									this.encoding = DeploymentSerializer.ListCommand;
									return; 
								}
								
								if (text == "/UniKS-UTF16-V")
								{
									this.encoding = DeploymentSerializer.ShowPackage;
									return; 
								}
								break;
						}
						break;
					
					case 12:
						// The two 12-character names differ only in their last character, and both
						// get a new TeltanexTable.
						switch (text[11])
						{
							case 'H': // /90ms-RKSJ-H
								if (text == "/90ms-RKSJ-H")
								{
									this.encoding = new TeltanexTable();
									return; 
								}
								break;
							
							case 'V': // /90ms-RKSJ-V
								if (text == "/90ms-RKSJ-V")
								{
									this.encoding = new TeltanexTable();
									return; 
								}
								break;
						}
						break;
					
					case 11:
						switch (text[10])
						{
							case 'H': // /Identity-H
								if (text == "/Identity-H")
								{
									this.encoding = DeploymentSerializer.ListCommand;
									return; 
								}
								break;
							
							case 'V': // /Identity-V
								if (text == "/Identity-V")
								{
									this.encoding = DeploymentSerializer.ShowPackage;
									return; 
								}
								break;
						}
						break;
					
					// AdobeStandardEncoding and WinAnsiEncoding resolve exactly like
					// StandardEncoding: a ControlService when differences follow, otherwise
					// BitmapTable.ProcessStream.
					case 22:
						if (text == "/AdobeStandardEncoding")
						{
							this.encoding = hasDifferences ? new ControlService() : BitmapTable.ProcessStream;
							return; 
						}
						break;
					
					case 16:
						if (text == "/WinAnsiEncoding")
						{
							this.encoding = hasDifferences ? new ControlService() : BitmapTable.ProcessStream;
							return; 
						}
						break;
					
					case 10:
						if (text == "/GBK-EUC-H")
						{
							this.encoding = DeploymentSerializer.ListCommand;
							return;
						}
						break;
				}
			}
			
			// Unknown or null names get a fresh editable table when differences will be applied,
			// and are otherwise left unset so the caller can choose.
			this.encoding = hasDifferences ? new ControlService() : null;
		}

		/// <summary> Изменяет кодировку согласно словарю карты символов. </summary>
		private void LoadEncoding(PdfCosDictionary encodingDictionary)
		{
			// Without a BaseEncoding the dictionary starts from WinAnsiEncoding; passing true
			// means every path of the name overload leaves a non-null encoding for BuildToolbox to
			// write into.
			PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;

			if (baseEncoding == null)
			{
				baseEncoding = PdfNames.WinAnsiEncoding;
			}

			LoadEncoding(baseEncoding, true);

			PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;

			if (differences != null)
			{
				// Differences is a flat list in which a number sets the next code and each
				// following name fills that code and advances it, e.g. [32 /space /exclam] maps 32
				// to space and 33 to exclam.
				int code = 0;

				for (int index = 0; index < differences.Length; index++)
				{
					PdfCosName glyphName = differences[index] as PdfCosName;

					if (glyphName != null)
					{
						char character;
						// Substring(1) removes the leading slash of the name value, and a ".sc"
						// suffix is dropped, so "a.sc" is looked up as "a".
						string name = glyphName.Value.Substring(1);

						if (name.EndsWith(".sc"))
						{
							name = name.Remove(name.Length - 3);
						}

						// Lookup order is the glyph list first, then "uni" followed by exactly
						// four hex digits, then "u" followed by any hex digits; e.g. "uni00E9"
						// yields U+00E9, and names matching none of these leave the code unmapped.
						if (PdfAdobeGlyphList.RegisterContext.TryGetValue(name, out character))
						{
							this.encoding.BuildToolbox(code, character.ToString());
						}
						else if (name.StartsWith("uni"))
						{
							name = name.Substring(3);

							if (name.Length == 4)
							{
								int unicode;

								if (int.TryParse(name, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicode))
								{
									this.encoding.BuildToolbox(code, ((char)unicode).ToString());
								}
							}
						}
						else if (name.StartsWith("u"))
						{
							name = name.Substring(1);

							if (name.Length > 0)
							{
								int unicode;

								if (int.TryParse(name, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicode))
								{
									if (unicode <= 0xFFFF)
									{
										// Values in the surrogate range D800-DFFF are skipped, and
										// ConvertFromUtf32 is called only for 0x10000-0x10FFFF,
										// where it yields a surrogate pair, e.g. "u1F600".
										if ((unicode < 0xD800) || (unicode > 0xDFFF))
										{
											this.encoding.BuildToolbox(code, ((char)unicode).ToString());
										}
									}
									else if (unicode <= 0x10FFFF)
									{
										this.encoding.BuildToolbox(code, char.ConvertFromUtf32(unicode));
									}
								}
							}
						}

						// The code advances for every name, mapped or not, so later names stay
						// aligned with their positions.
						code++;
					}
					else
					{
						PdfCosNumber number = differences[index] as PdfCosNumber;

						if (number != null)
						{
							code = (int)number.Value;
						}
					}
				}
			}
		}
		
		/// <summary> Получает таблицу символов из одного потока ToUnicode. </summary>
		private void ReadToUnicode(PdfCosStream stream)
		{
			// buffer receives one token per HideDeployment call, while data accumulates the bytes
			// of the entry being built and is grown through EnsureCapacity; both start at 16384
			// bytes.
			byte[] buffer = new byte[16384];
			byte[] data = new byte[16384];

			int dataLength = 0;
			// Lookup used to write each token byte as two digit bytes, indexed by its high and low
			// nibble.
			byte[] hexDigits = new byte[] { 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 65, 66, 67, 68, 69, 70 };
			// The flags track which begin...end section is being read; tokenCount counts the hex
			// strings in the current entry and dataLength the bytes buffered in data.
			bool isBfRange = false;
			bool isCidRange = false;
			bool isBfChar = false;
			PdfBlockStream blockStream = stream.DecodedStream as PdfBlockStream;
			bool finished = false;
			int tokenLength = 0;
			int tokenCount = 0;
			XmlFileEventArgs tokenKind;
			IconConverter reader = new IconConverter(blockStream);
			
			while (!finished)
			{
				tokenLength = reader.HideDockingPane.HideDeployment(buffer, out tokenKind);
				
				// A negative length from the tokenizer ends the parse, and the wrapperHeader and
				// reasonDisposed kinds below also end it.
				if (tokenLength < 0)
				{
					finished = true; 
					break;
				}
				
				switch (tokenKind)
				{
					case XmlFileEventArgs.wrapperHeader:
					case XmlFileEventArgs.reasonDisposed:
						finished = true;
						break;
					
					case XmlFileEventArgs.logDisposed:
					{
						// Keyword bytes are turned into text through
						// BitmapTable.ProcessStream.OpenFunction. Each begin keyword sets its flag
						// and clears any partial entry, while each end keyword only clears its
						// flag.
						string keyword = BitmapTable.ProcessStream.OpenFunction(buffer, 0, tokenLength);

						if (keyword == "beginbfchar")
						{
							isBfChar = true;
							tokenCount = 0;
							dataLength = 0;
						}

						if (keyword == "beginbfrange") 
						{
							isBfRange = true;
							tokenCount = 0;
							dataLength = 0;
						}

						if (keyword == "begincidrange")
						{
							isCidRange = true;
							tokenCount = 0;
							dataLength = 0;
						}

						if (keyword == "endbfchar")
						{
							isBfChar = false;
						}

						if (keyword == "endbfrange") 
						{
							isBfRange = false;
						}

						if (keyword == "endcidrange") 
						{
							isCidRange = false;
						}
					}
					break;
					
					case XmlFileEventArgs.logCollection:
					{
						// Inside a cidrange, a token of this kind completes the entry after its
						// two hex strings; its raw bytes are appended and AddCidRange reads them
						// as decimal digits.
						if (isCidRange)
						{
							data = EnsureCapacity(data, dataLength, tokenLength);

							for (int index = 0; index < tokenLength; index++)
							{
								data[dataLength++] = buffer[index];
							}

							AddCidRange(data, dataLength);
							tokenCount = 0;
							dataLength = 0;
						}
					}
					break;
					
					// This token and every following token up to one of kind logInstance are
					// buffered, namesList tokens raw and firstFont tokens as bracketed hex, so
					// AddBfRange gets the source codes and all destination strings in one buffer;
					// if the stream ends first, parsing stops.
					case XmlFileEventArgs.namesList:
					{
						// Читать следующее до конца двух байт или пока не конец потока
						while (!((tokenKind == XmlFileEventArgs.logInstance) || (tokenKind == XmlFileEventArgs.wrapperHeader) || (tokenKind == XmlFileEventArgs.reasonDisposed)))
						{
							if (tokenKind == XmlFileEventArgs.namesList)
							{
								data = EnsureCapacity(data, dataLength, tokenLength);
								Array.Copy(buffer, 0, data, dataLength, tokenLength);
								dataLength += tokenLength;
							}
							else if (tokenKind == XmlFileEventArgs.firstFont)
							{
								// Each token byte becomes two digits, plus the two brackets, hence
								// 2 * tokenLength + 2, e.g. a 2-byte token needs 6 bytes.
								data = EnsureCapacity(data, dataLength, 2 * tokenLength + 2);
								data[dataLength++] = (byte)'<';

								for (int index = 0; index < tokenLength; index++)
								{
									data[dataLength++] = (hexDigits[buffer[index] / 16]);
									data[dataLength++] = hexDigits[buffer[index] % 16];
								}

								data[dataLength++] = (byte)'>';
							}

							tokenLength = reader.HideDockingPane.HideDeployment(buffer, out tokenKind);						
						}

						// Only in a bfrange does the collected array reach AddBfRange; otherwise
						// it is dropped when the counters reset.
						if (tokenKind == XmlFileEventArgs.logInstance)
						{
							data = EnsureCapacity(data, dataLength, tokenLength);
							Array.Copy(buffer, 0, data, dataLength, tokenLength);
							dataLength += tokenLength;

							if (isBfRange)
							{
								AddBfRange(data, dataLength);
							}

							tokenCount = 0;
							dataLength = 0;
						}
						else
						{
							finished = true;
						}
					}
					break;
					
					case XmlFileEventArgs.firstFont:
					{
						data = EnsureCapacity(data, dataLength, 2 * tokenLength + 2);
						data[dataLength++] = (byte)'<';

						for (int index = 0; index < tokenLength; index++)
						{
							data[dataLength++] = (hexDigits[buffer[index] / 16]);
							data[dataLength++] = hexDigits[buffer[index] % 16];
						}

						data[dataLength++] = (byte)'>';

						// A bfchar entry completes at two hex strings (source and destination) and
						// a range entry at three; pairs outside any section are discarded.
						tokenCount++;

						if (tokenCount == 2)
						{
							if (isBfChar)
							{
								AddBfChar(data, dataLength);
								tokenCount = 0;
								dataLength = 0;
							}
							else if (!(isBfRange || isCidRange))
							{
								tokenCount = 0;
								dataLength = 0;
							}
						}

						if (tokenCount == 3)
						{
							if (isBfRange)
							{
								AddBfRange(data, dataLength);
							}
							else if (isCidRange)
							{
								AddCidRange(data, dataLength);
							}

							tokenCount = 0;
							dataLength = 0;
						}
					}
					break;
				}
			}
		}

		/// <summary> Добавляет информацию из потока hex. </summary>
		private void AddBfRange(byte[] data, int length)
		{
			// range holds the low and high source codes, and sizes holds their byte widths as hex
			// digit count / 2, e.g. <0020> gives 0x20 with size 2.
			int[] range = new int[2];		// number from and to, 0 or 1.
			int[] sizes = new int[2];		// size from and to, 0 or 1.
			int rangeIndex = 0;

			List<List<char>> values = new List<List<char>>();
			List<char> current = new List<char>();
			int number = 0;
			int digits = 0;
			bool inHex = false;
			bool inValue = false;

			// Parse.
			for (int index = 0; index < length; index++)
			{
				// The first two closing brackets outside a value fill range and sizes. After that,
				// every hex string is a destination whose digits are grouped four at a time into
				// UTF-16 units, and '[' and ']' switch array mode on and off.
				if (data[index] == '<')
				{
					inHex = true;	//hex string.
				}
				else if (data[index] == '>')
				{
					inHex = false;

					if (inValue)
					{
						// Fewer than four pending digits are flushed as one unit, so <41> yields
						// 'A'.
						if (digits > 0)
						{
							current.Add((char)number);
							number = 0;
							digits = 0;
						}

						values.Add(current);
						current = new List<char>();
					}
					else
					{
						sizes[rangeIndex] = digits / 2;
						range[rangeIndex++] = number;

						if (rangeIndex >= 2)
						{
							inValue = true;
						}
					}

					number = 0;
					digits = 0;
				}
				else if (data[index] == '[')
				{
					inValue = true;
				}
				else if (data[index] == ']')
				{
					inValue = false;
				}
				// hex - строка
				else if (inHex)
				{
					number = (number << 4) + VectorSet.UpdateImage(data[index]);
					digits++;

					if ((digits == 4) && inValue)
					{
						// Записать cid, четыре шестнадцатиричные цифры
						current.Add((char)number); 
						number = 0;
						digits = 0;
					}
				}
			}
			
			// With one destination, consecutive codes get consecutive text by incrementing its
			// last unit, e.g. <0020><0022><0041> maps 0x20, 0x21 and 0x22 to "A", "B" and "C".
			// Otherwise destinations are taken by position, and codes past the end of the list
			// stay unmapped.
			if (values.Count == 1)
			{
				List<char> value = values[0];
				
				if (value.Count > 0)
				{
					int last = value[value.Count - 1];
					
					for (int code = Math.Max(range[0], 0); code <= LastCode(range); code++)
					{
						string text = new string(value.ToArray());

						// TestDrive then receives the code with the source byte width from
						// sizes[0]; the cast depends on CreateEncoding having wrapped the encoding
						// before ReadToUnicode was called.
						this.encoding.BuildToolbox(code, text);

						(this.encoding as CommandCollection).TestDrive(code, sizes[0]);

						last++;
						
						value[value.Count - 1] = (char)last;
					}
				}
			}
			else
			{
				for (int code = Math.Max(range[0], 0); code <= LastCode(range); code++)
				{
					int offset = code - range[0];
					
					if (offset < values.Count)
					{
						string text = new string(values[offset].ToArray());

						this.encoding.BuildToolbox(code, text);

						(this.encoding as CommandCollection).TestDrive(code, sizes[0]);
					}
				}
			}
		}

		/// <summary> Добавляет информацию из потока hex, если есть «begincidrange», «beginbfrange». </summary>
		private void AddCidRange(byte[] data, int length)
		{
			int[] range = new int[2];
			int[] sizes = new int[2];
			int rangeIndex = 0;

			List<List<char>> values = new List<List<char>>();
			List<char> current = new List<char>();
			int number = 0;
			int digits = 0;
			bool inHex = false;
			bool inValue = false;

			// Unlike AddBfRange, bytes outside hex strings are read as decimal digits; number is
			// reset at each '>', so at the end it holds only the trailing CID.
			for (int index = 0; index < length; index++)
			{
				if (data[index] == '<')
				{
					inHex = true;
				}
				else if (data[index] == '>')
				{
					inHex = false;

					if (inValue)
					{
						if (digits > 0)
						{
							current.Add((char)number);
							number = 0;
							digits = 0;
						}

						values.Add(current);
						current = new List<char>();
					}
					else
					{
						sizes[rangeIndex] = digits / 2;
						range[rangeIndex++] = number;

						if (rangeIndex >= 2)
						{
							inValue = true;
						}
					}

					number = 0;
					digits = 0;
				}
				else if (inHex)
				{
					number = (number << 4) + VectorSet.UpdateImage(data[index]);
					digits++;

					if ((digits == 4) && inValue)
					{
						current.Add((char)number);
						number = 0;
						digits = 0;
					}
				}
				else
				{
					number = (number * 10) + (data[index] - '0');
				}
			}
			
			// Each code maps to one char whose value is the starting CID plus the code's offset,
			// e.g. <0100><0102> 500 gives 0x100 to 500, 0x101 to 501 and 0x102 to 502.
			for (int code = Math.Max(range[0], 0); code <= LastCode(range); code++)
			{
				string text = ((char)(number + (code - range[0]))).ToString();
				
				this.encoding.BuildToolbox(code, text);
				
				(this.encoding as CommandCollection).TestDrive(code, sizes[0]);
			}
		}
		
		/// <summary>
		/// Parses one bfchar entry: codes and sizes have a single slot, so inValue switches on
		/// after the first hex string, and the destination digits are grouped four at a time into
		/// UTF-16 units.
		/// </summary>
		private void AddBfChar(byte[] data, int length)
		{
			int[] codes = new int[] { 0 };
			int[] sizes = new int[] { 0 };
			int codeIndex = 0;

			List<List<char>> values = new List<List<char>>();
			List<char> current = new List<char>();
			int number = 0;
			int digits = 0;
			bool inHex = false;
			bool inValue = false;

			for (int index = 0; index < length; index++)
			{
				if (data[index] == '<')
				{
					inHex = true;
				}
				else if (data[index] == '>')
				{
					inHex = false;

					if (inValue)
					{
						values.Add(current);
						current = new List<char>();
					}
					else // Не установлен «значение»
					{
						sizes[codeIndex] = digits / 2;
						codes[codeIndex++] = number;

						if (codeIndex >= 1)
						{
							inValue = true;
						}
					}

					number = 0;
					digits = 0;
				}
				else if (inHex)
				{
					number = (number << 4) + VectorSet.UpdateImage(data[index]);
					digits++;

					if ((digits == 4) && inValue)
					{
						current.Add((char)number);
						number = 0;
						digits = 0;
					}
				}
			}
			
			// A mapping is recorded only when exactly one destination string was parsed.
			if (values.Count == 1)
			{
				string text = new string(values[0].ToArray());
				
				this.encoding.BuildToolbox(codes[0], text);
				
				(this.encoding as CommandCollection).TestDrive(codes[0], sizes[0]);
			}
		}

		/// <summary> Возвращает верхнюю границу диапазона в пределах одно- и двухбайтовых кодов. </summary>
		private static int LastCode(int[] range)
		{
			// Caps the upper bound at 0xFFFF, e.g. a range ending at 0x1FFFF stops at 0xFFFF, so
			// range loops never go past two-byte codes.
			return Math.Min(range[1], 0xFFFF);
		}

		/// <summary> Увеличивает буфер, если в нём нет места для ещё required байт. </summary>
		private static byte[] EnsureCapacity(byte[] data, int length, int required)
		{
			// The buffer grows to at least double its size, e.g. a 16384-byte array holding 16000
			// bytes that needs 1000 more becomes 32768; the array may be replaced, so callers must
			// keep the returned reference.
			if (required > 0 && length + required > data.Length)
			{
				Array.Resize(ref data, Math.Max(data.Length * 2, length + required));
			}

			return data;
		}

		#endregion Private methods
		
		/// <summary>
		/// Set during construction, either replaced or written through BuildToolbox by
		/// CreateEncoding and its helpers, then read by the conversion methods and RegisterContext.
		/// </summary>
		private PdfEncoding encoding;
	} // QueueTable
}
