/*
 * Turns a font's character codes into text, using a translation table chosen from the font
 * dictionary. The constructor runs ReadEncoding once. ReadEncoding picks a base table by encoding
 * name or from an encoding dictionary with Differences. It then may wrap that table in a
 * PartitionTree filled from the ToUnicode CMap, whose entries ReadToUnicode tokenises and hands to
 * ReadPair, ReadRange or ReadDecimalRange. After construction, NavigateForm and ConnectOptions
 * read the chosen table and switch on its runtime type to decide how many bytes make up each code.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Content;

namespace MivaFen.Wpf
{
	/// <summary>
	/// This class translate character codes to text based in font encoding.
	/// </summary>
	internal class PackageSite
	{
		/// <summary>
		/// The table in use. During construction the loaders write their mappings into it, and
		/// afterwards NavigateForm and ConnectOptions only read it.
		/// </summary>
		private PdfEncoding encoding = null;

		/// <summary>
		/// Initializes new translation table based on font's encoding dictionary entry.
		/// </summary>
		/// <param name="fontDictionary">Font dictionary.</param>
		/// <param name="encodings">Known encodings.</param>
		internal PackageSite(PdfCosDictionary fontDictionary, PdfEncodingCollection encodings)
		{
			// ReadEncoding sets this.encoding as it works and also returns its final choice, so
			// the assignment stores the same object.
			this.encoding = ReadEncoding(fontDictionary, encodings);
		}

		/// <summary>
		/// Exposes the table chosen at construction, which may be a shared static instance or a
		/// PartitionTree wrapping one.
		/// </summary>
		internal PdfEncoding TestPartition
		{
			get
			{
				return this.encoding;
			}
		}

		/// <summary>
		/// Builds one PdfTextGlyph per decoded code. The branch order matters because a
		/// PartitionTree is tested only after PaneLayout and DirectoryLayout, and any table
		/// matching none of the types falls to the byte-as-character branch at the end.
		/// </summary>
		internal List<PdfTextGlyph> NavigateForm(byte[] codes)
		{
			List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

			// Single-byte tables: every byte is its own code.
			if (this.encoding is PaneLayout)
			{
				for (int i = 0; i < codes.Length; i++)
				{
					PdfTextGlyph chr = new PdfTextGlyph();
					chr.SearchAspect = codes[i];
					chr.Text = new string(this.encoding.CloseActivity(codes[i]));

					glyphs.Add(chr);
				}
			}
			else if (this.encoding is DirectoryLayout)
			{
				// DirectoryLayout splits the byte run itself, so the whole array is handed over.
				DirectoryLayout twoByte = this.encoding as DirectoryLayout;
				glyphs.AddRange(twoByte.ToggleSelection(codes));
			}
			else if (this.encoding is PartitionTree)
			{
				// Principle 2-byte font.
				PartitionTree cid = this.encoding as PartitionTree;

				// Each step first tests the byte alone, then tests it joined with the next byte. A
				// two-byte match wins and consumes the second byte. If neither test matches,
				// SearchAspect keeps the value a new glyph starts with.
				for (int i = 0; i < codes.Length; i++)
				{
					PdfTextGlyph chr = new PdfTextGlyph();
					
					// 1-byte
					if (cid.ExtractPlugin(codes[i]))
					{
						chr.SearchAspect = codes[i];
					}

					// 2-byte    
					if (i + 1 < codes.Length)
					{
						// For example, bytes 0x12 and 0x34 give val = 0x1200 + 0x34 = 0x1234.
						int val = (codes[i] << 8) + codes[i + 1];

						if (cid.FreeAssistant(val))
						{
							i++;
							chr.SearchAspect = val;
							chr.AllocateStub = 2;
						}
					}

					// CloseActivity can return null for an unmapped code, and then Text is left
					// unset instead of being given an empty string.
					char[] str = this.encoding.CloseActivity(chr.SearchAspect);


					if (str != null)
					{
						chr.Text = new string(str);
					}

					glyphs.Add(chr);
				}
			}
			else if (this.encoding is ServerService || this.encoding is ToolboxInvoker)
			{
				// Just 2-byte fonts.
				for (int i = 0; i < (codes.Length/2); i++)
				{
					PdfTextGlyph chr = new PdfTextGlyph();
					chr.AllocateStub = 2;
					// Codes are read as big-endian byte pairs. A trailing odd byte is ignored, so
					// five bytes yield two glyphs.
					chr.SearchAspect = (codes[2*i]<<8) + codes[2*i + 1];	
					chr.Text = new string(this.encoding.CloseActivity(chr.SearchAspect));

					glyphs.Add(chr);
				}
			}
			else
			{

				// GlyphList.
				for (int i = 0; i < codes.Length; i++)
				{
					// Each byte becomes the character with the same numeric value, so byte 0xE9
					// gives U+00E9.
					PdfTextGlyph chr = new PdfTextGlyph();
					chr.SearchAspect = codes[i];
					chr.Text = ((char)codes[i]).ToString();
					glyphs.Add(chr);
				}
			}

			return glyphs;
		}


		/// <summary>
		/// Same dispatch as NavigateForm, but it only appends text and keeps no per-glyph code or
		/// width.
		/// </summary>
		internal string ConnectOptions(byte[] codes)
		{
			StringBuilder builder = new StringBuilder();

			if (this.encoding is PaneLayout)
			{
				for (int i = 0; i < codes.Length; i++)
				{
					builder.Append(this.encoding.CloseActivity(codes[i]));
				}
			}
			else if (this.encoding is DirectoryLayout)
			{
				DirectoryLayout twoByte = this.encoding as DirectoryLayout;
				builder.Append(twoByte.JoinConfig(codes));
			}
			else
			{
				// Declared outside the loop, so it carries over between iterations.
				int index = 0;

				if (this.encoding is PartitionTree)
				{
					// Principle 2-byte font.
					PartitionTree cid = this.encoding as PartitionTree;

					for (int i = 0; i < codes.Length; i++)
					{
						// 1-byte
						if (cid.ExtractPlugin(codes[i]))
						{
							index = codes[i];
						}

						// 2-byte
						if (i + 1 < codes.Length)
						{
							int val = (codes[i] << 8) + codes[i + 1];

							if (cid.FreeAssistant(val))
							{
								i++;
								index = val;
							}
						}

						// When neither the one-byte test nor the two-byte test matches, index
						// still holds the code from the previous step (0 at the start), and that
						// code's text is appended again.
						char[] str = this.encoding.CloseActivity(index);

						if (str != null)
							{
								builder.Append(str);
							}
					}
				}
				else if (this.encoding is ServerService || this.encoding is ToolboxInvoker)
				{
					// Just 2-byte fonts.
					for (int i = 0; i < (codes.Length/2); i++)
					{
						// Multiplying by 256 matches the shift in NavigateForm: bytes 0x01 and
						// 0x02 give index 258.
						index = (codes[2*i]*256) + codes[2*i + 1];
						builder.Append(this.encoding.CloseActivity(index));
					}
				}
				else
				{
					// WinAnsiEncoding.
					for (int i = 0; i < codes.Length; i++)
					{
						// Same byte-to-character rule as the last branch of NavigateForm.
						builder.Append((char)codes[i]);
					}
				}
			}

			

			return builder.ToString();
		}

		/// <summary>
		/// Reads translation table based on font encoding.
		/// </summary>
		/// <param name="fontDictionary">Font dictionary holding the encoding entry.</param>
		/// <param name="encodings">Known encodings.</param>
		private PdfEncoding ReadEncoding(PdfCosDictionary fontDictionary, PdfEncodingCollection encodings)
		{
			// Resets the field because the LoadEncoding overloads and ReadToUnicode all write to
			// this.encoding and not to a local.
			this.encoding = null;
			bool isPlainWinAnsi = false;
			// Stays empty when the Encoding entry is a dictionary or missing. In those cases the
			// collection lookup and the descendant-font check below are skipped.
			string name = "";

			if (fontDictionary[PdfNames.Encoding] != null)
			{
				PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;

				if (encodingDictionary != null)
				{
					// (1) Encoding dictionary is defined.
					LoadEncoding(encodingDictionary);
				}
				else
				{
					// (2) Encoding is given by name.
					PdfCosName encodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;

					// An Encoding entry that is neither a dictionary nor a name is treated as
					// WinAnsiEncoding.
					if (encodingName == null)
					{
						encodingName = PdfNames.WinAnsiEncoding;
					}

					name = encodingName.Value;

					// This stays true only for WinAnsiEncoding when the font descriptor is missing
					// or holds none of FontFile, FontFile2 or FontFile3. Only then is the
					// ToUnicode CMap ignored.
					isPlainWinAnsi = (name == PdfNames.WinAnsiEncoding.Value);

					if (isPlainWinAnsi)
					{
						PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

						if (fontDescriptor != null)
						{
							PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;

							PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;

							PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
						
							isPlainWinAnsi = ((fontFile ?? fontFile2 ?? fontFile3) == null);
						}
					}

					// The shared, read-only variant is enough here because no Differences are
					// applied to a table loaded by name.
					LoadEncoding(encodingName, false);

					// If the name lookup left no table, the first entry in the caller's collection
					// whose DeployControl equals the name is used.
					if (this.encoding == null && encodings != null)
					{
						for (int i = 0; i < encodings.Count; i++)
						{
							if (name == encodings[i].DeployControl)
							{
								this.encoding = encodings[i];
								break;					
							}
						}
					}
				}
			}
			else
			{
				//(3) Encoding dictionary is not defined. Fallback to default encoding.
				LoadEncoding(PdfNames.WinAnsiEncoding, false);
			}

			// -----------------------------------------------
			// Look at ToUnicode cmap, since WinAnsi from custom encoding, when font file is embedded is not reliable
			// -------------------------------------------------
			PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

			// An encoding dictionary also leaves isPlainWinAnsi false, so its Differences result
			// becomes the fallback inside the PartitionTree.
			if (!isPlainWinAnsi && toUnicode != null)
			{
				// The previous table is wrapped and not replaced, so codes that the CMap does not
				// cover still resolve through it.
				this.encoding = new PartitionTree(this.encoding);
				ReadToUnicode(toUnicode);
			}

			// --------------------------------------------
			// Identity encoding without ToUnicode cmap: use the CID system info.
			// --------------------------------------------
			if (name == CommanselneNoer.TestPartition(24870) && toUnicode == null)
			{
				// This is the same name that LoadEncoding maps to ActionSerializer.OpenWindow.
				// Without a ToUnicode stream, the first descendant font's CIDSystemInfo chooses a
				// replacement table.
				PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
				
				if (descendantFonts != null)
				{
					fontDictionary = descendantFonts[0] as PdfCosDictionary;

					if (fontDictionary != null)
					{
						PdfCosDictionary cidSystemInfo = fontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;
					
						if (cidSystemInfo != null)
						{
							string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
							string ordering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
							// Registry and Ordering are joined with a separator. Missing entries
							// become empty strings, and a key that matches neither comparison
							// keeps the current table.
							string key = registry + CommanselneNoer.TestPartition(34083) + ordering; 
							
							if (key == CommanselneNoer.TestPartition(611282))
							{
								this.encoding = MemoryLoader.ClearTeltanex;
							}
							else if (key == CommanselneNoer.TestPartition(611301))
							{
								this.encoding = BitmapDesigner.ClearTeltanex;
							}
						}
					}
				}
			}
			// Can still be null only if a name lookup produced null and no collection entry
			// matched.
			return this.encoding;
		}

		/// <summary>
		/// Reads translation table based on font encoding name.
		/// </summary>
		/// <param name="encodingName">Font encoding name.</param>
		/// <param name="createCopy">True to create a new modifiable table for simple encodings.</param>
		private void LoadEncoding(PdfCosName encodingName, bool createCopy)
		{

			// Dispatches on the name's length first and then on one character, so each candidate
			// string is compared at most twice. Any name not matched falls through to the default
			// table at the end.
			string name = encodingName.Value;

			if (name != null)
			{
				switch (name.Length)
				{
					case 17:
					{
						if (name[1] == 'M')
						{
							if (name == CommanselneNoer.TestPartition(456083))
							{
								// createCopy asks for a fresh instance that Differences can
								// modify. Otherwise the shared static table is used. The
								// ToolboxInvoker, ControlSettings and ActionSerializer results
								// ignore this flag.
								this.encoding = createCopy ? new DialogContext() : DialogContext.ClearTeltanex;
								return;
							}
						}
						else if (name[1] == 'S')
						{
							if (name == CommanselneNoer.TestPartition(611326))
							{
								this.encoding = createCopy ? new ConfigResolver() : ConfigDesigner.ClearTeltanex;
								return;
							}
						}
						else if (name[1] == 'U')
						{
							if (name == CommanselneNoer.TestPartition(607372))
							{
								this.encoding = ToolboxInvoker.ResolveMemory;
								return;
							}
							if (name == CommanselneNoer.TestPartition(611361))
							{
								this.encoding = ToolboxInvoker.ExtractPath;
								return;
							}
						}
						break;
					}
					case 15:
					{
						if (name[4] == 'C')
						{
							if (name == CommanselneNoer.TestPartition(606860))
							{
								this.encoding = ToolboxInvoker.ResolveMemory;
								return;
							}
							if (name == CommanselneNoer.TestPartition(611441))
							{
								this.encoding = ToolboxInvoker.ExtractPath;
								return;
							}
						}
						else if (name[4] == 'D')
						{
							if (name == CommanselneNoer.TestPartition(460472))
							{
								this.encoding = createCopy ? new ConditionSettings() : ConditionSettings.ClearTeltanex;
								return;
							}
						}
						else if (name[4] == 'J')
						{
							if (name == CommanselneNoer.TestPartition(70971))
							{
								this.encoding = ToolboxInvoker.ResolveMemory;
								return;
							}
							if (name == CommanselneNoer.TestPartition(611472))
							{
								this.encoding = ToolboxInvoker.ExtractPath;
								return;
							}
						}
						break;
					}
					case 13:
					{
						if (name[4] == 'G')
						{
							if (name == CommanselneNoer.TestPartition(71058))
							{
								this.encoding = ToolboxInvoker.ResolveMemory;
								return;
							}
							if (name == CommanselneNoer.TestPartition(607117))
							{
								this.encoding = ToolboxInvoker.ExtractPath;
								return;
							}
						}
						else if (name[4] == 'K')
						{
							if (name == CommanselneNoer.TestPartition(71002))
							{
								this.encoding = ToolboxInvoker.ResolveMemory;
								return;
							}
							if (name == CommanselneNoer.TestPartition(611503))
							{
								this.encoding = ToolboxInvoker.ExtractPath;
								return;
							}
						}
						break;
					}
					case 14:
					{
						if (name[4] == 'C')
						{
							if (name == CommanselneNoer.TestPartition(71029))
							{
								this.encoding = ToolboxInvoker.ResolveMemory;
								return;
							}
							if (name == CommanselneNoer.TestPartition(611559))
							{
								this.encoding = ToolboxInvoker.ExtractPath;
								return;
							}
						}
						else if (name[4] == 'G')
						{
							if (name == CommanselneNoer.TestPartition(607144))
							{
								this.encoding = ToolboxInvoker.ResolveMemory;
								return;
							}
							if (name == CommanselneNoer.TestPartition(611530))
							{
								this.encoding = ToolboxInvoker.ExtractPath;
								return;
							}
						}
						else if (name[4] == 'J')
						{
							if (name == CommanselneNoer.TestPartition(70942))
							{
								this.encoding = ToolboxInvoker.ResolveMemory;
								return;
							}
							if (name == CommanselneNoer.TestPartition(607173))
							{
								this.encoding = ToolboxInvoker.ExtractPath;
								return;
							}
						}
						else if (name[4] == 'K')
						{
							if (name == CommanselneNoer.TestPartition(607202))
							{
								this.encoding = ToolboxInvoker.ResolveMemory;
								return;
							}
							if (name == CommanselneNoer.TestPartition(611588))
							{
								this.encoding = ToolboxInvoker.ExtractPath;
								return;
							}
						}
						break;
					}
					// For twelve-character names, index 11 is the last character, so H and V
					// choose between the two candidates.
					case 12:
					{
						if (name[11] == 'H')
						{
							if (name == CommanselneNoer.TestPartition(606990))
							{
								this.encoding = new ControlSettings();
								return;
							}
						}
						else if (name[11] == 'V')
						{
							if (name == CommanselneNoer.TestPartition(607015))
							{
								this.encoding = new ControlSettings();
								return;
							}
						}
						break;
					}
					// For eleven-character names, index 10 is the last character.
					case 11:
					{
						if (name[10] == 'H')
						{
							if (name == CommanselneNoer.TestPartition(24870))
							{
								this.encoding = ActionSerializer.OpenWindow;
								return;
							}
						}
						else if (name[10] == 'V')
						{
							if (name == CommanselneNoer.TestPartition(460449))
							{
								this.encoding = ActionSerializer.ReplaceDirectory;
								return;
							}
						}
						break;
					}
					case 22:
					{
						if (name == CommanselneNoer.TestPartition(611396))
						{
							this.encoding = createCopy ? new ConfigResolver() : ConfigDesigner.ClearTeltanex;
							return;
						}
						break;
					}
					case 16:
					{
						if (name == CommanselneNoer.TestPartition(72811))
						{
							this.encoding = createCopy ? new ConfigResolver() : ConfigDesigner.ClearTeltanex;
							return;
						}
						break;
					}
					case 10:
					{
						if (name == CommanselneNoer.TestPartition(607231))
						{
							this.encoding = ToolboxInvoker.ResolveMemory;
							return;
						}
						break;
					}
				}
			}
			// Both unknown names and a null Value end here with the same default as the named
			// fallbacks above.
			this.encoding = createCopy ? new ConfigResolver() : ConfigDesigner.ClearTeltanex;
		}

		/// <summary>
		/// Reads translation table based on font encoding dictionary.
		/// </summary>
		/// <param name="encodingDictionary">PDF encoding dictionary.</param>
		private void LoadEncoding(PdfCosDictionary encodingDictionary)
		{
			// A missing BaseEncoding defaults to WinAnsiEncoding. That table is loaded as a
			// modifiable copy because Differences are written into it next.
			PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;

			if (baseEncoding == null)
			{
				baseEncoding = PdfNames.WinAnsiEncoding;
			}

			LoadEncoding(baseEncoding, true);

			PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;

			if (differences != null)
			{
				// The code that the next glyph name maps to. It starts at 0 until a number
				// appears.
				int current = 0;

				for (int i = 0; i < differences.Length; i++)
				{
					PdfCosName name = differences[i] as PdfCosName;

					if (name != null)
					{
						// Drops the first character of the stored name value before any lookup.
						string glyphName = name.Value.Substring(1);

						// A suffix is cut off by a fixed three characters, so both the bare name
						// and the suffixed name resolve to the same glyph.
						if (glyphName.EndsWith(CommanselneNoer.TestPartition(611617)))
						{
							glyphName = glyphName.Remove(glyphName.Length - 3);
						}

						char chr;

						// The glyph list is tried first. The two prefix forms below are parsed
						// only for names it does not know.
						if (PdfAdobeGlyphList.TestPartition.TryGetValue(glyphName, out chr))
						{
							this.encoding.BatchBuildServer(current, chr.ToString());
						}
						else
						{
							if (glyphName.StartsWith(CommanselneNoer.TestPartition(507944)))
							{
								glyphName = glyphName.Substring(3);

								// This form accepts exactly four hexadecimal digits. Any other
								// length, or a failed parse, leaves the base table's entry for
								// this code untouched.
								if (glyphName.Length == 4)
								{
									int uni = 0;
									if (Int32.TryParse(glyphName, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uni))
									{
										this.encoding.BatchBuildServer(current, ((char)uni).ToString());
									}
								}
							}
							else if (glyphName.StartsWith(CommanselneNoer.TestPartition(127812)))
							{
								glyphName = glyphName.Substring(1);

								if (glyphName.Length > 0)
								{
									int uni = 0;
									if (Int32.TryParse(glyphName, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uni))
									{
										if (uni <= 0xFFFF)
										{
											// Values 55296 to 57343 (0xD800 to 0xDFFF) are UTF-16
											// surrogate code points and are skipped, because a
											// lone surrogate is not valid text.
											if(uni < 55296 || uni > 57343)
											{
												this.encoding.BatchBuildServer(current, ((char)uni).ToString());
											}
										}
										else if (uni <= 0x10FFFF)
										{
											// Values above 0xFFFF become a two-character surrogate
											// pair. For example, 0x1F600 gives a string of length
											// 2.
											this.encoding.BatchBuildServer(current, Char.ConvertFromUtf32(uni));
										}
									}
								}
							}
						}

						// Advances even when the name could not be mapped, so later names stay
						// aligned. A number 65 followed by two names assigns codes 65 and 66.
						current++;
					}
					else
					{
						// A number sets the code of the following glyph names.
						PdfCosNumber index = differences[i] as PdfCosNumber;

						if (index != null)
						{
							// A number restarts numbering, and the next name takes this code.
							current = (int)index.Value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads translation table based on ToUnicode CMap.
		/// </summary>
		/// <param name="toUnicode">ToUnicode CMap stream.</param>
		private void ReadToUnicode(PdfCosStream toUnicode)
		{
			// buffer receives one token at a time. data gathers the text of one CMap entry until
			// it can be parsed, and grows through EnsureCapacity.
			byte[] buffer = new byte[16384];
			byte[] data = new byte[16384];
			int dataCount = 0;

			// Each token byte is written as two entries of this table, indexed by its high and low
			// nibble, between a 60 and a 62 byte. That is the form the entry parsers read.
			byte[] hexDigits = new byte[] { 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 65, 66, 67, 68, 69, 70 };
		 
			// Set and cleared by the keyword tokens below. They decide whether two or three
			// collected strings make an entry and which parser receives it.
			bool rangeSection = false;
			bool cidRangeSection = false;
			bool pairSection = false;

			PdfBlockStream stream = toUnicode.DecodedStream as PdfBlockStream;
			bool done = false;
			int count;
			// Number of byte-string tokens collected for the current entry.
			int matched = 0;

			DeploymentStack reader = new DeploymentStack(stream);

			while (!done)
			{
				VectorTree tokenType;
				// Returns the token length and its type. A negative length ends the stream.
				count = reader.SortBookmark.QuoteMethod(buffer, out tokenType);

				if (count < 0)
				{
					done = true;
				}
				else
				{
					switch (tokenType)
					{
						// Either of these token types ends parsing, and mappings already stored
						// are kept.
						case VectorTree.firstData:
						case VectorTree.variableCount:
						{
							done = true;
							break;
						}

						case VectorTree.urlList: 
						{     
							// Used only in the cid-range section. By now the two range strings are
							// in data, because single values are not dropped in that section. The
							// raw bytes of this token are appended, and the entry is parsed as a
							// decimal range.
							if (cidRangeSection)
							{
								// Write to address table for range value.
								data = EnsureCapacity(data, dataCount + count);

								for (int i = 0; i < count; i++)
								{
									data[dataCount++] = buffer[i];
								}

								ReadDecimalRange(data, dataCount);
								matched = 0;
								dataCount = 0;
							}

							break;
						}

						case VectorTree.namesToken:
						{
							// Write to address table for single value
							data = EnsureCapacity(data, dataCount + 2 * count + 2);
							// Each string is wrapped in bracket bytes so the parsers can split
							// groups. For example, the two bytes 0x00 0x20 become seven bytes in
							// data.
							data[dataCount++] = 60; //* <

							for (int i = 0; i < count; i++)
							{
								data[dataCount++] = hexDigits[buffer[i] / 16];
								data[dataCount++] = hexDigits[buffer[i] % 16];
							}

							data[dataCount++] = 62; //* >

							matched++;

							// Two strings complete a pair entry. In sections that are neither pair
							// nor range sections, the strings are discarded so data does not grow
							// without limit.
							if (matched == 2)
							{
								if (pairSection)
								{
									ReadPair(data, dataCount);
									matched = 0;
									dataCount = 0;
								}
								else if (!(rangeSection || cidRangeSection))
								{
									// Omit single values.
									matched = 0;
									// Outside all three sections, a two-string entry is dropped
									// instead of being parsed.
									dataCount = 0;
								}
							}

							// Three strings complete a range entry whose last value is a single
							// string.
							if (matched == 3)
							{
								if (rangeSection)
								{
										ReadRange(data, dataCount);
								}
								else if (cidRangeSection)
								{
									ReadDecimalRange(data, dataCount);
								}

								matched = 0;
								dataCount = 0;
							}

							break;	
						}

						case VectorTree.captionCount:
						{
							// Array of values: collect everything up to the closing token.
							while (tokenType != VectorTree.activeNode && tokenType != VectorTree.firstData && tokenType != VectorTree.variableCount)
							{
								if (tokenType == VectorTree.captionCount)
								{
									// Raw bytes of these tokens are copied unchanged, while
									// strings are encoded as above. ReadRange therefore sees
									// whatever bracket bytes these tokens contain and switches
									// into array mode from them.
									data = EnsureCapacity(data, dataCount + count);
									Array.Copy(buffer, 0, data, dataCount, count);
									dataCount += count;
								}
								else if (tokenType == VectorTree.namesToken)
								{
									data = EnsureCapacity(data, dataCount + 2 * count + 2);
									data[dataCount++] = 60; //* <

									for (int i = 0; i < count; i++)
									{
										data[dataCount++] = hexDigits[buffer[i] / 16];
										data[dataCount++] = hexDigits[buffer[i] % 16];
									}

									data[dataCount++] = 62; //* >
								}

								count = reader.SortBookmark.QuoteMethod(buffer, out tokenType);
							}

							// Only the closing token finishes the entry. Its bytes are appended
							// too, and array ranges are parsed only in the range section. Reaching
							// the end of the stream first ends all parsing.
							if (tokenType == VectorTree.activeNode)
							{
								data = EnsureCapacity(data, dataCount + count);
								Array.Copy(buffer, 0, data, dataCount, count);
								dataCount += count;

								if (rangeSection)
								{
									ReadRange(data, dataCount);
								}

								matched = 0;
								dataCount = 0;
							}
							else
							{
								done = true;
							}

							break;
						}

						case VectorTree.currentCategory:
						{    
							// Keywords are read as text through the shared default table. Three
							// keywords open a section and three close one.
							string keyword = ConfigDesigner.ClearTeltanex.PrintDeployment(buffer, 0, count);

							// Each opening keyword resets matched and dataCount, so a
							// half-collected entry from before never mixes with the new section.
							if (keyword == CommanselneNoer.TestPartition(611624))
							{
								pairSection = true;
								matched = 0;
								dataCount = 0;
							}

							if (keyword == CommanselneNoer.TestPartition(611647))
							{
								rangeSection = true;
								matched = 0;
								dataCount = 0;
							}

							if (keyword == CommanselneNoer.TestPartition(606756))
							{
								cidRangeSection = true;
								matched = 0;
								dataCount = 0;
							}

							// Closing keywords only clear their flag. Any partly collected data is
							// reset by the next opening keyword.
							if (keyword == CommanselneNoer.TestPartition(611672))
							{
								pairSection = false;
							}

							if (keyword == CommanselneNoer.TestPartition(611691))
							{
								rangeSection = false;
							}

							if (keyword == CommanselneNoer.TestPartition(606804))
							{
								cidRangeSection = false;
							}

							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// <para>This method reads cmap entries organised as ranges and combine codes with Unicodes.</para>
		/// <para>Example: &lt;0000&gt; &lt;005E&gt; &lt;0020&gt; is interpreted as start character code 0000, end character code 005E and start Unicode value 0020,</para>
		/// <para>so it expands to 0000 >> 0020, 0001 >> 0021 ... 005E >> 007E. A range followed by an array maps each code to the matching array item.</para> 
		/// </summary>
		/// <param name="data">Raw data of one range entry.</param>
		/// <param name="count">Number of bytes in data</param>
		private void ReadRange(byte[] data, int count)
		{
			// Addresses block
			int[] address = new int[2];
			// Byte count block
			int[] counter = new int[2];
			// Number of bracketed groups read as range bounds so far, at most two. Later groups
			// are read as destination values.
			int addressCount = 0;

			// Collection of hex values <0020> >> 00 20
			List<List<char>> values = new List<List<char>>();
			// Characters of the destination group being read. Each group becomes one element of
			// values.
			List<char> chars = new List<char>();

			int currentAddress = 0;
			int hexCount = 0;

			bool preHex = false;
			bool inValues = false;

			for (int i = 0; i < count; i++)
			{
				// Everything after this byte up to the closing bracket byte is read as digits.
				if (data[i] == '<')
				{
					preHex = true;
					continue;
				}

				if (data[i] == '>')
				{
					preHex = false;

					// Destination groups end here. A tail with fewer than four digits is still
					// kept as one character, so <41> yields U+0041.
					if (inValues)
					{
						if (hexCount > 0)
						{
							// Add incomplete hex codes.
							chars.Add((char)currentAddress);
							currentAddress = 0;
							hexCount = 0;
						}

						// Flush data.
						values.Add(chars);
						chars = new List<char>();
					}
					else
					{
						// The byte width of a bound is half its digit count, so <0000> gives 2.
						// That width is later passed to FormatStub and RangeEnd.
						counter[addressCount] = hexCount / 2;
						address[addressCount++] = currentAddress;
						if (addressCount >= 2) inValues = true;
					}

					currentAddress = 0;
					hexCount = 0;
					continue;
				}

				// Array of values in [ ] brackets.
				if (data[i] == '[')
				{
					// Array mode stays on after the closing bracket byte, because the two bounds
					// have already set inValues.
					inValues = true;
					continue;
				}
				if (data[i] == ']')
				{
					inValues = false;
					continue;
				}

				// Bytes outside bracket bytes, such as spaces or newlines, are ignored.
				if (preHex == false) continue; // Still outside hex brackets.

				// within hex brackets  
				currentAddress = (currentAddress << 4) + ImageType.NavigateForm(data[i]);
				hexCount++;

				// In values, every four digits make one UTF-16 unit, so <00410042> yields the two
				// characters U+0041 and U+0042.
				if (hexCount == 4 && inValues)
				{
					chars.Add((char)currentAddress);
					currentAddress = 0;
					hexCount = 0;
				}
			}

			// The upper bound is clamped to the start code's byte width, which limits how many
			// codes the loops below write.
			int end = RangeEnd(address[1], counter[0]);

			if (values.Count == 1)
			{
				// Single start value, incremented for each code.
				List<char> value = values[0];
				// An empty destination group writes nothing for the whole range.
				if (value.Count > 0)
				{
					// Only the last character is incremented. With start value U+0041 and codes 5
					// to 7, the codes map to U+0041, U+0042 and U+0043.
					int last = value[value.Count - 1];
					// The loop variable is a long, so incrementing it past an end of int.MaxValue
					// cannot wrap around.
					for (long c = address[0]; c <= end; c++)
					{
						int code = (int)c;
						// The string is built before the last character is incremented, so each
						// code gets its own value.
						string text = new string(value.ToArray());
						this.encoding.BatchBuildServer(code, text);

						(this.encoding as PartitionTree).FormatStub(code, counter[0]);
						last++;
						value[value.Count - 1] = (char)last;
					}
				}
			}
			else
			{
				// One value for each code.
				for (long c = address[0]; c <= end; c++)
				{
					int code = (int)c;
					long index = c - address[0];
					// Codes beyond the number of array items get no mapping, and an array with
					// fewer items maps only the first codes.
					if (index < values.Count)
					{
						string text = new string(values[(int)index].ToArray());
						this.encoding.BatchBuildServer(code, text);
						(this.encoding as PartitionTree).FormatStub(code, counter[0]);
					}
				}
			}
		}

		/// <summary>
		/// <para>This method reads cmap entries organised as code ranges mapped to a decimal start value.</para>
		/// <para>Each code of the range is mapped to the start value plus its offset in the range.</para>
		/// </summary> 
		/// <param name="data">Raw data of one range entry.</param>
		/// <param name="count">Number of bytes in data</param>
		private void ReadDecimalRange(byte[] data, int count)
		{
			// Addresses block
			int[] address = new int[2];
			// Byte count block
			int[] counter = new int[2];
			// Parsed with the same bracket rules as ReadRange. The difference is that bytes
			// outside bracket bytes are read as decimal digits.
			int addressCount = 0;

			// Collection of hex values <0020> >> 00 20
			List<List<char>> values = new List<List<char>>();
			List<char> chars = new List<char>();

			int currentAddress = 0;
			int hexCount = 0;
			
			bool preHex = false;
			bool inValues = false;

			for (int i = 0; i < count; i++)
		   {			
				if (data[i] == '<')
				{
					preHex = true;
					continue;
				}

				if (data[i] == '>')
				{
					preHex = false;

					if (inValues)
					{
						if (hexCount > 0)
						{
							chars.Add((char)currentAddress);
							currentAddress = 0;
							hexCount = 0;
						}

						values.Add(chars);
						chars = new List<char>();
					}
					else
					{
						// As in ReadRange, the bound's digit count halved gives its byte width.
						counter[addressCount] = hexCount / 2;
						address[addressCount++] = currentAddress;
						if (addressCount >= 2) inValues = true;
					}

					currentAddress = 0;
					hexCount = 0;
					continue;
				}
				
			   // Inside bracket bytes, digits accumulate in base 16. Outside them, every byte,
			   // including the ones before the first bracket, accumulates in base 10.
			   if (preHex)
				{
					// Hex
					currentAddress = (currentAddress << 4) + ImageType.NavigateForm(data[i]);
					hexCount++;

					if (hexCount == 4 && inValues)
					{
						chars.Add((char)currentAddress);
						currentAddress = 0;
						hexCount = 0;
					}
				}
				else
				{
					// currentAddress is reset at every closing bracket byte, so only the digits
					// after the last group remain. For example, "65" gives 65.
					currentAddress = currentAddress * 10 + (data[i] - '0');
				}
			}

			// Clamped to the start code's byte width, as in ReadRange.
			int end = RangeEnd(address[1], counter[0]);

			for (long c = address[0]; c <= end; c++)
			{
				int code = (int)c;
				// Each code maps to the start value plus its offset. With start value 65 and range
				// 0x20 to 0x22, code 0x21 maps to the character with value 66.
				char chr = (char) (currentAddress + code - address[0]);
				string text = chr.ToString();

				this.encoding.BatchBuildServer(code, text);
				(this.encoding as PartitionTree).FormatStub(code, counter[0]);
			}
		}
			 
		/// <summary>
		/// This method reads address-code pair from cmap data. 
		/// </summary>
		/// <param name="data">Raw data of one pair entry.</param>
		/// <param name="count">Number of bytes in data</param>
		private void ReadPair(byte[] data, int count)
		{
			// Single-element arrays: a pair entry has one source code, and every later group is a
			// destination value.
			int[] address = new int[1];
			int[] counter = new int[1];

			int addressCount = 0;

			// Collection of hex values <0020> >> 00 20
			List<List<char>> values = new List<List<char>>();
			List<char> chars = new List<char>();

			int currentAddress = 0;
			int hexCount = 0;

			bool preHex = false;
			bool inValues = false;

			for (int i = 0; i < count; i++)
			{
				if (data[i] == '<')
				{
					preHex = true;
					continue;
				}

				if (data[i] == '>')
				{
					preHex = false;

					// Only complete four-digit groups become characters here. Digits left over at
					// the closing bracket byte are dropped.
					if (inValues)
					{
						values.Add(chars);
						chars = new List<char>();
					}
					else
					{
						counter[addressCount] = hexCount / 2;
						address[addressCount++] = currentAddress;
						// After the first group, every following group is read as a value.
						if (addressCount >= 1) inValues = true;
					}

					currentAddress = 0;
					hexCount = 0;
					continue;
				}

				if (preHex)
				{
					// Hex
					currentAddress = (currentAddress << 4) + ImageType.NavigateForm(data[i]);
					hexCount++;

					// Every four digits make one UTF-16 unit, so a destination can contain several
					// characters, such as a ligature.
					if (hexCount == 4 && inValues)
					{
						chars.Add((char)currentAddress);
						currentAddress = 0;
						hexCount = 0;
					}
				}
			}

			// Expected one entry of format code, hex-string 
			if (values.Count == 1)
			{
				// The mapping is written only when exactly one destination group was read.
				string text = new string(values[0].ToArray());
				this.encoding.BatchBuildServer(address[0], text);
				(this.encoding as PartitionTree).FormatStub(address[0], counter[0]);
			}
		}

		/// <summary>
		/// Returns a buffer that holds at least the required number of bytes, keeping its content.
		/// </summary>
		private static byte[] EnsureCapacity(byte[] data, int required)
		{
			if (required > data.Length)
			{
				// Grows to at least double the old size, so repeated appends stay cheap. With
				// length 16384 and 20000 required, the new length is 32768.
				Array.Resize(ref data, Math.Max(required, data.Length * 2));
			}
			return data;
		}

		/// <summary>
		/// Limits the end of a code range to the codes representable with the given byte count.
		/// </summary>
		private static int RangeEnd(int end, int byteCount)
		{
			// Widths of 0 or 4 and above leave the end unchanged, and a width of 4 would also
			// overflow the shift in int.
			if (byteCount > 0 && byteCount < 4)
			{
				// One byte gives 255 and two bytes give 65535, so an end of 0x1FF for a one-byte
				// range becomes 255.
				int max = (1 << (8 * byteCount)) - 1;
				if (end > max)
				{
					end = max;
				}
			}
			return end;
		}
	}
}
