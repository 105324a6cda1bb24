/*
 * Picks the text encoding for a PDF font from its font dictionary, then turns byte strings drawn
 * with that font into Unicode text, either as one string or as per-glyph records. The constructor
 * resolves the encoding once. A named or dictionary /Encoding chooses a base table, and a
 * /Differences array patches it. When used, a /ToUnicode CMap stream wraps the result in a
 * BookmarkQueue that is filled by parsing that stream. EnableClient and ToggleView then branch on
 * the concrete type of the stored encoding to decide whether each code is one or two bytes. All
 * private helpers write into the single versionID field, so their call order inside the
 * constructor decides the final encoding.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Uwp
{
	internal class MenuStack
	{
		/// <summary>
		/// The encoding chosen at construction; the helpers below read or replace it, and both
		/// decoding methods branch on its runtime type.
		/// </summary>
		private MivaFen.Core.Encodings.PdfEncoding versionID;
		
		/// <summary>
		/// CloseConnection both sets the field and returns it, so this assignment stores the same
		/// object again.
		/// </summary>
		internal MenuStack(MivaFen.Core.Cos.PdfCosDictionary versionID, MivaFen.Core.Encodings.PdfEncodingCollection lastData)
		{
			this.versionID = CloseConnection(versionID, lastData);
		}
		
		/// <summary>
		/// Returns the encoding chosen at construction, including any BookmarkQueue wrapper added
		/// for a ToUnicode stream.
		/// </summary>
		internal MivaFen.Core.Encodings.PdfEncoding UnregisterClient
		{
			get
			{
				return versionID;
			}
		}
		
		/// <summary>
		/// Splits a shown byte string into glyph records, each with its code in RegisterView, its
		/// Unicode text in Text and, for two-byte codes, Allocate set to 2; the encoding types are
		/// tested in the same order as in ToggleView.
		/// </summary>
		internal List<MivaFen.Content.PdfTextGlyph> EnableClient(byte[] versionID)
		{
			List<MivaFen.Content.PdfTextGlyph> textGlyphs = new List<MivaFen.Content.PdfTextGlyph>();
			// Codes here are single bytes, each looked up through SortImage.
			if(this.versionID is PackageResolver)
			{
				for(int i = 0; i < versionID.Length; i++)
				{
					MivaFen.Content.PdfTextGlyph glyph = new MivaFen.Content.PdfTextGlyph();
					glyph.RegisterView = versionID[i];
					glyph.Text = new string(this.versionID.SortImage(versionID[i]));
					textGlyphs.Add(glyph);
				}
			}
			else if(this.versionID is ConnectionService)
			{
				// This encoding type splits the bytes itself through ShowPlugin.
				ConnectionService orderedEncoding = this.versionID as ConnectionService;
				textGlyphs.AddRange(orderedEncoding.ShowPlugin(versionID));
			}
			else if(this.versionID is BookmarkQueue)
			{
				// ToUnicode-backed decoding: a byte is first tested as a one-byte code, then the
				// pair it starts is tested as a two-byte code, which wins when both match.
				BookmarkQueue bookmarkedEncoding = this.versionID as BookmarkQueue;
				for(int i = 0; i < versionID.Length; i++)
				{
					MivaFen.Content.PdfTextGlyph glyph = new MivaFen.Content.PdfTextGlyph();
					if(bookmarkedEncoding.ClearPlugin(versionID[i]))
					{
						glyph.RegisterView = versionID[i];
					}

					// Example: bytes 0x01 0x23 form code 0x0123 (291); if SplitAssistant accepts
					// it, i++ plus the loop's own increment moves past both bytes.
					if((i + 1) < versionID.Length)
					{
						int versionID2 = ((versionID[i] * 256) + versionID[i + 1]);
						if(bookmarkedEncoding.SplitAssistant(versionID2))
						{
							i++;
							glyph.RegisterView = versionID2;
							glyph.Allocate = 2;
						}
					}

					// When neither test matched, RegisterView keeps the value the new glyph
					// started with; a null lookup leaves Text unset, but the glyph is still added.
					char[] lastData = this.versionID.SortImage(glyph.RegisterView);
					if(lastData != null)
					{
						glyph.Text = new string(lastData);
					}

					textGlyphs.Add(glyph);
				}
			}
			else if(this.versionID is SymbolStream || this.versionID is ImageLayout)
			{
				// Fixed two-byte codes, high byte first; an odd trailing byte is dropped because
				// the count is Length/2.
				for(int i = 0; i < versionID.Length/2; i++)
				{
					MivaFen.Content.PdfTextGlyph glyph = new MivaFen.Content.PdfTextGlyph();
					glyph.Allocate = 2;
					glyph.RegisterView = ((versionID[2 * i] * 256) + versionID[2 * i + 1]);
					glyph.Text = new string(this.versionID.SortImage(glyph.RegisterView));
					textGlyphs.Add(glyph);
				}
			}
			else
			{
				// Fallback maps each byte straight to the char of the same value, with no table
				// lookup.
				for(int i = 0; i < versionID.Length; i++)
				{
					MivaFen.Content.PdfTextGlyph glyph = new MivaFen.Content.PdfTextGlyph();
					glyph.RegisterView = versionID[i];
					glyph.Text = ((char)versionID[i]).ToString();
					textGlyphs.Add(glyph);
				}
			}

			return textGlyphs;
		}
		
		/// <summary>
		/// Same decoding as EnableClient with the same branch order and code widths, but only the
		/// text is concatenated.
		/// </summary>
		internal string ToggleView(byte[] versionID)
		{
			StringBuilder stringBuilder = new StringBuilder();
			if(this.versionID is PackageResolver)
			{
				for(int i = 0; i < versionID.Length; i++)
				{
					stringBuilder.Append(this.versionID.SortImage(versionID[i]));
				}
			}
			else if(this.versionID is ConnectionService)
			{
				ConnectionService orderedEncoding = this.versionID as ConnectionService;
				stringBuilder.Append(orderedEncoding.BuildAction(versionID));
			}
			else
			{
				// Holds the code chosen for the current position; it is reset to 0 for every byte,
				// so a byte that matches neither test is looked up as code 0.
				int versionID2 = 0;
				if(this.versionID is BookmarkQueue)
				{
					BookmarkQueue bookmarkedEncoding = this.versionID as BookmarkQueue;
					for(int i = 0; i < versionID.Length; i++)
					{
						versionID2 = 0;
						if(bookmarkedEncoding.ClearPlugin(versionID[i]))
						{
							versionID2 = versionID[i];
						}
						if((i + 1) < versionID.Length)
						{
							int lastData = ((versionID[i] * 256) + versionID[i + 1]);
							if(bookmarkedEncoding.SplitAssistant(lastData))
							{
								i++;
								versionID2 = lastData;
							}
						}

						// A null result adds nothing, so unmapped codes vanish from the string.
						char[] s = this.versionID.SortImage(versionID2);
						if(s != null)
						{
							stringBuilder.Append(s);
						}
					}
				}
				else if(this.versionID is SymbolStream || this.versionID is ImageLayout)
				{
					// Pairs of bytes form big-endian codes, e.g. 0x30 0x42 gives 12354; a trailing
					// odd byte is ignored.
					for(int i = 0; i < versionID.Length/2; i++)
					{
						versionID2 = ((versionID[2 * i] * 256) + versionID[2 * i + 1]);
						stringBuilder.Append(this.versionID.SortImage(versionID2));
					}
				}
				else
				{
					// Each byte becomes the char of the same numeric value.
					for(int i = 0; i < versionID.Length; i++)
					{
						stringBuilder.Append((char)versionID[i]);
					}
				}
			}

			return stringBuilder.ToString();
		}
		
		/// <summary>
		/// Resolves the font's encoding into the field and returns it. A dictionary /Encoding goes
		/// through the Differences path, and any other value is handled by name with
		/// WinAnsiEncoding as the default. A /ToUnicode stream may then wrap the result, and an
		/// Identity-H font without ToUnicode may take a CJK table from its descendant font.
		/// </summary>
		private MivaFen.Core.Encodings.PdfEncoding CloseConnection(MivaFen.Core.Cos.PdfCosDictionary versionID, MivaFen.Core.Encodings.PdfEncodingCollection lastData)
		{
			this.versionID = null;
			// Set when the font uses WinAnsiEncoding by name and has no embedded font program; it
			// stops the ToUnicode stream from being applied.
			bool fromToken = false;
      // Stays empty unless /Encoding is a name, so the collection search and the Identity-H test
      // only apply on that path.
      string baseEncoding = "";
			if(versionID[MivaFen.Core.PdfNames.Encoding] != null)
			{
				MivaFen.Core.Cos.PdfCosDictionary versionID2 = versionID[MivaFen.Core.PdfNames.Encoding] as MivaFen.Core.Cos.PdfCosDictionary;
				if(versionID2 != null)
				{
          HideRegistry(versionID2);
				}
				else
				{
					// A value that is neither a dictionary nor a name falls back to
					// WinAnsiEncoding.
					MivaFen.Core.Cos.PdfCosName encodingName = versionID[MivaFen.Core.PdfNames.Encoding] as MivaFen.Core.Cos.PdfCosName;
					if(encodingName == null)
					{
						encodingName = MivaFen.Core.PdfNames.WinAnsiEncoding;
					}

          baseEncoding = encodingName.Value;
					fromToken = baseEncoding == MivaFen.Core.PdfNames.WinAnsiEncoding.Value;
					// A font with no FontDescriptor keeps fromToken true; with a descriptor it
					// stays true only if none of FontFile, FontFile2 or FontFile3 is a stream.
					if(fromToken)
					{
						MivaFen.Core.Cos.PdfCosDictionary fontDescriptor = versionID[MivaFen.Core.PdfNames.FontDescriptor] as MivaFen.Core.Cos.PdfCosDictionary;
						if(fontDescriptor != null)
						{
							MivaFen.Core.Cos.PdfCosStream fontStream1 = fontDescriptor[MivaFen.Core.PdfNames.FontFile] as MivaFen.Core.Cos.PdfCosStream;
							MivaFen.Core.Cos.PdfCosStream fontStream2 = fontDescriptor[MivaFen.Core.PdfNames.FontFile2] as MivaFen.Core.Cos.PdfCosStream;
							MivaFen.Core.Cos.PdfCosStream fontStream3 = fontDescriptor[MivaFen.Core.PdfNames.FontFile3] as MivaFen.Core.Cos.PdfCosStream;
							fromToken = (fontStream1 ?? fontStream2 ?? fontStream3) == null;
						}
					}

					// Passing false selects the static members instead of new instances, since no
					// Differences are applied on this path.
					HideRegistry(encodingName, false);
					// The caller's collection is searched by SearchDrive only when the switch left
					// the field null; the first match wins.
					if((this.versionID == null) && (lastData != null))
					{
						for(int i = 0; i < lastData.Count; i++)
						{
							if(baseEncoding == lastData[i].SearchDrive)
							{
								this.versionID = lastData[i];
								break;
							}
						}
					}
				}
			}
			else
			{
				// A missing /Encoding behaves like /WinAnsiEncoding by name, except that fromToken
				// stays false, so a ToUnicode stream is still used.
				HideRegistry(MivaFen.Core.PdfNames.WinAnsiEncoding, false);
			}

			MivaFen.Core.Cos.PdfCosStream toUnicodeStream = versionID[MivaFen.Core.PdfNames.ToUnicode] as MivaFen.Core.Cos.PdfCosStream;
			// The wrap must come before RebuildActivity, because its helpers cast the field to
			// BookmarkQueue when recording mappings; the previous encoding is passed into the
			// wrapper.
			if(!fromToken && (toUnicodeStream != null))
			{
				this.versionID = new BookmarkQueue(this.versionID);
				RebuildActivity(toUnicodeStream);
			}

			// Names keep their leading slash in Value, hence the comparison with "/Identity-H".
			if((baseEncoding == "/Identity-H") && (toUnicodeStream == null))
			{
				MivaFen.Core.Cos.PdfCosArray descendantFonts = versionID[MivaFen.Core.PdfNames.DescendantFonts] as MivaFen.Core.Cos.PdfCosArray;
				if(descendantFonts != null)
				{
					// Only the first descendant font is examined; the parameter is reused to point
					// at it.
					versionID = descendantFonts[0] as MivaFen.Core.Cos.PdfCosDictionary;
					if(versionID != null)
					{
						MivaFen.Core.Cos.PdfCosDictionary cidSystemInfo = versionID[MivaFen.Core.PdfNames.CIDSystemInfo] as MivaFen.Core.Cos.PdfCosDictionary;
						if(cidSystemInfo != null)
						{
							string registry = cidSystemInfo.GetKeyValueAsString(MivaFen.Core.PdfNames.Registry, "");
							string ordering = cidSystemInfo.GetKeyValueAsString(MivaFen.Core.PdfNames.Ordering, "");
							// Registry and Ordering are joined with a hyphen, e.g. Adobe and
							// Japan1 give Adobe-Japan1; any other pair keeps the encoding set
							// earlier.
							string identifier = registry + "-" + ordering;
							switch(identifier)
							{
								case "Adobe-Japan1":
									this.versionID = VectorSettings.CloneProcess;
								break;

								case "Adobe-GB1":
									this.versionID = PackageTable.CloneProcess;
								break;

								default:
								break;
							}
						}
					}
				}
			}

			return this.versionID;
		}
		
		/// <summary>
		/// Maps a predefined encoding or CMap name to an encoding object. When lastData is true,
		/// the simple encodings are created as new instances, which the dictionary overload then
		/// edits with Differences; when false, the static CloneProcess members are used. CJK CMap
		/// names ignore the flag: horizontal ones get ImageLayout.EnableXmlFile, vertical ones
		/// ImageLayout.EditToolbar, and the RKSJ names always get a new TeltanexProvider.
		/// </summary>
		private void HideRegistry(MivaFen.Core.Cos.PdfCosName versionID, bool lastData)
		{
			string versionID2 = versionID.Value;
			switch(versionID2)
			{
				// StandardEncoding and AdobeStandardEncoding below resolve to the same objects as
				// WinAnsiEncoding.
				case "/WinAnsiEncoding":
				{
					this.versionID = lastData ? new NetworkInvoker() : StreamTree.CloneProcess;
					break;
				}

				case "/StandardEncoding":
				{
					this.versionID = lastData ? new NetworkInvoker() : StreamTree.CloneProcess;
					break;
				}

				case "/AdobeStandardEncoding":
				{
					this.versionID = lastData ? new NetworkInvoker() : StreamTree.CloneProcess;
					break;
				}

				case "/MacRomanEncoding":
				{
					this.versionID = lastData ? new SymbolLoader() : SymbolLoader.CloneProcess;
					break;
				}

				case "/PDFDocEncoding":
				{
					this.versionID = lastData ? new ReferenceDesigner() : ReferenceDesigner.CloneProcess;
					break;
				}

				case "/UniJIS-UTF16-H":
				{
					this.versionID = ImageLayout.EnableXmlFile;
					break;
				}

				case "/UniGB-UCS2-H":
				{
					this.versionID = ImageLayout.EnableXmlFile;
					break;
				}

				case "/UniJIS-UCS2-HW-H":
				{
					this.versionID = ImageLayout.EnableXmlFile;
					break;
				}

				case "/UniKS-UCS2-H":
				{
					this.versionID = ImageLayout.EnableXmlFile;
					break;
				}

				case "/UniCNS-UCS2-H":
				{
					this.versionID = ImageLayout.EnableXmlFile;
					break;
				}

				case "/UniJIS-UCS2-H":
				{
					this.versionID = ImageLayout.EnableXmlFile;
					break;
				}

				case "/UniCNS-UTF16-H":
				{
					this.versionID = ImageLayout.EnableXmlFile;
					break;
				}

				case "/Identity-H":
				{
					this.versionID = StubConverter.DisconnectBookmark;
					break;
				}

				case "/GBK-EUC-H":
				{
					this.versionID = ImageLayout.EnableXmlFile;
					break;
				}

				case "/UniKS-UTF16-H":
				{
					this.versionID = ImageLayout.EnableXmlFile;
					break;
				}

				case "/UniGB-UTF16-H":
				{
					this.versionID = ImageLayout.EnableXmlFile;
					break;
				}

				case "/90ms-RKSJ-V":
				{
					this.versionID = new TeltanexProvider();
					break;
				}

				case "/UniJIS-UCS2-HW-V":
				{
					this.versionID = ImageLayout.EditToolbar;
					break;
				}

				case "/UniCNS-UCS2-V":
				{
					this.versionID = ImageLayout.EditToolbar;
					break;
				}

				case "/UniJIS-UCS2-V":
				{
					this.versionID = ImageLayout.EditToolbar;
					break;
				}

				case "/UniKS-UTF16-V":
				{
					this.versionID = ImageLayout.EditToolbar;
					break;
				}

				case "/90ms-RKSJ-H":
				{
					this.versionID = new TeltanexProvider();
					break;
				}

				case "/Identity-V":
				{
					this.versionID = StubConverter.PublishReference;
					break;
				}

				case "/UniGB-UTF16-V":
				{
					this.versionID = ImageLayout.EditToolbar;
					break;
				}

				case "/UniCNS-UTF16-V":
				{
					this.versionID = ImageLayout.EditToolbar;
					break;
				}

				case "/UniJIS-UTF16-V":
				{
					this.versionID = ImageLayout.EditToolbar;
					break;
				}

				case "/UniGB-UCS2-V":
				{
					this.versionID = ImageLayout.EditToolbar;
					break;
				}

				case "/UniKS-UCS2-V":
				{
					this.versionID = ImageLayout.EditToolbar;
					break;
				}

				// Any unrecognised name is handled like WinAnsiEncoding.
				default:
				{
					this.versionID = lastData ? new NetworkInvoker() : StreamTree.CloneProcess;
					break;
				}
			}
		}
		
		/// <summary>
		/// Builds an encoding from an /Encoding dictionary: the BaseEncoding name (WinAnsiEncoding
		/// if absent or not a name) gives a fresh base object, then each /Differences entry
		/// overrides one code.
		/// </summary>
		private void HideRegistry(MivaFen.Core.Cos.PdfCosDictionary versionID)
		{
			MivaFen.Core.Cos.PdfCosName baseEncoding = versionID[MivaFen.Core.PdfNames.BaseEncoding] as MivaFen.Core.Cos.PdfCosName;
			if(baseEncoding == null)
			{
				baseEncoding = MivaFen.Core.PdfNames.WinAnsiEncoding;
			}

			HideRegistry(baseEncoding, true);
			// Differences is a flat array in which a number sets the next code and each following
			// name fills consecutive codes. Example: [32 /space /exclam] maps 32 to a space and 33
			// to '!'.
			MivaFen.Core.Cos.PdfCosArray versionID2 = versionID[MivaFen.Core.PdfNames.Differences] as MivaFen.Core.Cos.PdfCosArray;
			if(versionID2 != null)
			{
				// Current code; starts at 0 in case the array opens with a name.
				int lastData = 0;
				for(int i = 0; i < versionID2.Length; i++)
				{
					MivaFen.Core.Cos.PdfCosName name = versionID2[i] as MivaFen.Core.Cos.PdfCosName;
					if(name != null)
					{
						char character;
						string value = name.Value.Substring(1); // Remove the '/' prefix
						// A .sc suffix is stripped, so a.sc is looked up as a.
						if(value.EndsWith(".sc"))
						{
							value = value.Remove(value.Length - 3);
						}
						// Names in the Adobe glyph list win; only unknown names are tried as
						// uniXXXX or uXXXX forms.
						if(MivaFen.Core.Encodings.PdfAdobeGlyphList.UnregisterClient.TryGetValue(value, out character))
						{
							this.versionID.CleanServer(lastData, character.ToString());
						}
						else
						{
							if(value.StartsWith("uni"))
							{
								value = value.Substring(3);
								// The uni form is accepted only with exactly four hex digits after
								// the prefix, e.g. uni0041 gives 'A'; longer uni names are
								// skipped.
								if(value.Length == 4)
								{
									int character2 = 0;
									if(int.TryParse(value, System.Globalization.NumberStyles.HexNumber | System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, System.Globalization.CultureInfo.InvariantCulture, out character2))
									{
										this.versionID.CleanServer(lastData, ((char)character2).ToString());
									}
								}
							}
							else if(value.StartsWith("u"))
							{
								value = value.Substring(1);
								if(value.Length > 0)
								{
									int lastData2 = 0;
									if(int.TryParse(value, System.Globalization.NumberStyles.HexNumber | System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, System.Globalization.CultureInfo.InvariantCulture, out lastData2))
									{
										// Values up to 0xFFFF become one char unless they fall in
										// the surrogate range D800 to DFFF. Values up to 0x10FFFF
										// become a surrogate pair through ConvertFromUtf32, e.g.
										// u1F600 gives two chars. Larger values and parse failures
										// are ignored.
										if(lastData2 <= 0xffff)
										{
											if((lastData2 < 0xd800) || (lastData2 > 0xdfff))
											{
												this.versionID.CleanServer(lastData, ((char)lastData2).ToString());
											}
										}
										else if(lastData2 <= 0x10ffff)
										{
											this.versionID.CleanServer(lastData, char.ConvertFromUtf32(lastData2));
										}
									}
								}
							}
						}

						// The code advances for every name, even when no mapping was recorded, so
						// later names stay aligned.
						lastData++;
					}
					else
					{
						// Entries that are neither names nor numbers are skipped without moving
						// the code.
						MivaFen.Core.Cos.PdfCosNumber number = versionID2[i] as MivaFen.Core.Cos.PdfCosNumber;
						if(number != null)
						{
							lastData = (int)number.Value;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Reads a ToUnicode CMap stream token by token and feeds each complete bfchar, bfrange or
		/// cidrange entry to Allocate, RegisterView or ExtractResource. Tokens are rebuilt as text
		/// in ievItemData, with hex strings re-encoded as &lt;HEX&gt; and no separators between
		/// tokens, so the helpers can rescan an entry from its start. ievIndex and counterTokens
		/// are reset after each entry.
		/// </summary>
		private void RebuildActivity(MivaFen.Core.Cos.PdfCosStream versionID)
		{
			// Both buffers start at 16384 bytes; ievItemData grows through ReserveBuffer, while
			// ievItemLogic receives each raw token.
			byte[] ievItemData = new byte[2 << 13];
			byte[] ievItemLogic = new byte[2 << 13];
			int ievIndex = 0; // Always points to the free index in ievItemData.
			byte[] aepHex = new byte[] { 0x30, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x41, 0x42, 0x43, 0x44, 0x45, 0x46 }; // [0123456789ABCDEF]
			bool hasBeginbfrange = false;
			bool hasBegincidrange = false;
			bool hasBeginbfchar = false;
			
			var valueData = (versionID.DecodedStream as MivaFen.Core.PdfBlockStream);
			bool completed = false;
			int tokenLength = 0;
			int counterTokens = 0;
			var read0 = new NetworkScope (valueData);
			PaneScope tokenType;
			while (!completed)
			{
				// RemoveProject fills ievItemLogic with the token's bytes, returns its length and
				// reports its type; a negative length ends parsing at once.
				tokenLength = read0.HideRegistry.RemoveProject (ievItemLogic, out tokenType);
				if (tokenLength < 0)
				{
					completed = true;
					return;
				}

				// These two token types end the loop after this pass.
				if (tokenType == PaneScope.addressInitialized || tokenType == PaneScope.wrapperToken)
				{
					completed = true;
				}
				else if (tokenType == PaneScope.versionID)
				{
					// This token type is kept only inside a cidrange section, where it is appended
					// raw and the entry is flushed at once to ExtractResource.
					if (!hasBegincidrange)
					{
						continue;
					}

					ievItemData = ReserveBuffer (ievItemData, ievIndex, tokenLength);
					for (int i = 0; i < tokenLength; i ++)
					{
						ievItemData [ievIndex ++] = ievItemLogic [i];
					}

					ExtractResource (ievItemData, ievIndex);
					counterTokens = 0;
					ievIndex = 0;
				} 
				else if (tokenType == PaneScope.idCount)
				{
					// A hex-string token is stored as '<', two uppercase hex digits per byte, and
					// '>'; e.g. bytes 0x00 0x1F become <001F>, which takes 2*length+2 bytes.
					ievItemData = ReserveBuffer (ievItemData, ievIndex, (2 * tokenLength) + 2);
					ievItemData [ievIndex ++] = (byte)'<';
					for (int i = 0; i < tokenLength; i ++)
					{
						ievItemData [ievIndex ++] = aepHex [ievItemLogic [i] / 16];
						ievItemData [ievIndex ++] = aepHex [ievItemLogic [i] % 16];
					}

					ievItemData [ievIndex ++] = (byte)'>';
					counterTokens ++;
					// Two strings complete a bfchar entry; outside any open section the pair is
					// discarded.
					if (counterTokens == 2)
					{
						if (hasBeginbfchar)
						{
							Allocate (ievItemData, ievIndex);
							counterTokens = 0;
							ievIndex = 0;
						}
						else if (!(hasBeginbfrange || hasBegincidrange))
						{
							counterTokens = 0;
							ievIndex = 0;
						}
					}

					// Ranges need three strings: low code, high code and destination.
					if (counterTokens != 3)
					{
						continue;
					}
					
					if (hasBeginbfrange)
					{
						RegisterView (ievItemData, ievIndex);
					}
					else if (hasBegincidrange)
					{
						ExtractResource (ievItemData, ievIndex);
					}

					counterTokens = 0;
					ievIndex = 0;
				} 
				else if (tokenType == PaneScope.activeNode)
				{
					// From this token on, tokens are copied into the entry until the closing token
					// type arrives: raw tokens as their bytes and hex strings as <HEX>.
					while (tokenType != PaneScope.syncObjectInitialized && tokenType != PaneScope.addressInitialized && tokenType != PaneScope.wrapperToken)
					{
						if (tokenType == PaneScope.activeNode)
						{
							ievItemData = ReserveBuffer (ievItemData, ievIndex, tokenLength);
							Array.Copy (ievItemLogic, 0, ievItemData, ievIndex, tokenLength);
							ievIndex += tokenLength;
						}
						else if (tokenType == PaneScope.idCount)
						{
							ievItemData = ReserveBuffer (ievItemData, ievIndex, (2 * tokenLength) + 2);
							ievItemData [ievIndex ++] = (byte)'<';
							for (int i = 0; i < tokenLength; i ++)
							{
								ievItemData [ievIndex ++] = aepHex [ievItemLogic [i] / 16];
								ievItemData [ievIndex ++] = aepHex [ievItemLogic [i] % 16];
							}

							ievItemData [ievIndex ++] = (byte)'>';
						}

						tokenLength = read0.HideRegistry.RemoveProject (ievItemLogic, out tokenType);
					}

					// Only a bfrange entry is processed here; otherwise the collected bytes are
					// dropped. Reaching the end instead of the closing token stops the parse.
					if (tokenType == PaneScope.syncObjectInitialized)
					{
						ievItemData = ReserveBuffer (ievItemData, ievIndex, tokenLength);
						Array.Copy (ievItemLogic, 0, ievItemData, ievIndex, tokenLength);
						ievIndex += tokenLength;
						if (hasBeginbfrange)
						{
							RegisterView (ievItemData, ievIndex);
						}

						counterTokens = 0;
						ievIndex = 0;
					}
					else 
					{
						completed = true;
					}
				}
				else if (tokenType == PaneScope.childUri)
				{
					// Operator keywords toggle which section is open, and each begin keyword also
					// clears any partial entry.
					string tokenOperator = StreamTree.CloneProcess.RebuildAssembly (ievItemLogic, 0, tokenLength);

					if (tokenOperator == "beginbfchar")
					{
						hasBeginbfchar = true;
						counterTokens = 0;
						ievIndex = 0;
					}

					if (tokenOperator == "beginbfrange")
					{
						hasBeginbfrange = true;
						counterTokens = 0;
						ievIndex = 0;
					}

					if (tokenOperator == "begincidrange")
					{
						hasBegincidrange = true;
						counterTokens = 0;
						ievIndex = 0;
					}

					// End keywords only clear their flag, leaving the counters as they are.
					if (tokenOperator == "endbfchar")
					{
						hasBeginbfchar = false;
					}
					else if (tokenOperator == "endbfrange")
					{
						hasBeginbfrange = false;
					}
					else if (tokenOperator == "endcidrange")
					{
						hasBegincidrange = false;
					}
				}
			}
		}
		
		/// <summary>
		/// Grows buffer so that required more bytes fit after used, to the larger of double the
		/// size and the exact need. Example: length 16384, used 16380 and required 10 give 32768.
		/// Callers must keep the returned array, since Array.Resize replaces it.
		/// </summary>
		private static byte[] ReserveBuffer (byte[] buffer, int used, int required)
		{
			if (required > buffer.Length - used)
			{
				Array.Resize (ref buffer, Math.Max (buffer.Length * 2, used + required));
			}

			return buffer;
		}

		/// <summary>
		/// Parses one bfrange entry held as text, either &lt;lo&gt;&lt;hi&gt;&lt;dst&gt; or
		/// &lt;lo&gt;&lt;hi&gt; followed by an array of destinations, and records a mapping for
		/// each code from lo to hi. The first two hex strings become the bounds, and their digit
		/// count halved is passed to SortWindow as the source byte width.
		/// </summary>
		private void RegisterView (byte[] versionID, int lastData)
		{
			int [] aepIndexout = new int [2];
			int [] aepIndexout0 = new int [2];
			int counter = 0;
			List<List<char>> codeValueContainer = new List<List<char>> ();
			List<char> codeValue = new List<char> ();
			int keyIncoming = 0;
			int charCounter = 0;
			bool keyBegain = false;
			bool aepBracket = false;
			for (int iev0 = 0; iev0 < lastData; iev0 ++)
			{
				if (versionID [iev0] == '<') 
				{ 
					keyBegain = true; 
				} else if (versionID [iev0] == '>') 
				{ 
					keyBegain = false; 
					if (aepBracket)
					{
						if (charCounter > 0)
						{
							codeValue.Add ((char)keyIncoming);
							keyIncoming = 0;
							charCounter = 0;
						}

						codeValueContainer.Add (codeValue);
						codeValue = new List<char> ();
					}
					else
					{
						// Bounds are stored in order, and once two are read, later strings are
						// treated as destinations. With fewer than two, a missing bound stays 0.
						aepIndexout0 [counter] = charCounter / 2;
						aepIndexout [counter ++] = keyIncoming;
						if (counter >= 2)
						{
							aepBracket = true;
						}
					}

					keyIncoming = 0;
					charCounter = 0;
				} else if (versionID [iev0] == '[') 
				{ 
					aepBracket = true; 
				} else if (versionID [iev0] == ']') 
				{ 
					aepBracket = false;
				}
				
				else if (keyBegain) 
				{
					// Each digit shifts the accumulator four bits and adds
					// FormContext.EnableClient's value for that byte. In a destination, every four
					// digits close one UTF-16 unit, and leftover digits are flushed at the '>'.
					keyIncoming = (keyIncoming << 4) + FormContext.EnableClient (versionID [iev0]);
					charCounter ++;
					if (charCounter == 4 & aepBracket)
					{
						codeValue.Add ((char)keyIncoming);
						keyIncoming = 0;
						charCounter = 0;
					}
				}
			}

			// A single destination is reused with its last unit incremented per code. Example:
			// <0003><0005><0041> maps 3 to A, 4 to B and 5 to C.
			if (codeValueContainer.Count == 1) 
			{
				List<char> uni0 = codeValueContainer [0];
				if (uni0.Count > 0)
				{
					int pdfUnicodeValue = (uni0 [uni0.Count - 1]);
					for (int aepStringCode = aepIndexout [0]; aepStringCode <= aepIndexout [1]; aepStringCode ++)
					{
						string unicode = new string (uni0.ToArray ());
						this.versionID.CleanServer (aepStringCode, unicode);
						(this.versionID as BookmarkQueue).SortWindow (aepStringCode, aepIndexout0 [0]);
						pdfUnicodeValue ++;
						uni0 [uni0.Count - 1] = (char)pdfUnicodeValue;
						// Stops before the loop counter would overflow when hi is int.MaxValue.
						if (aepStringCode == int.MaxValue)
						{
							break;
						}
					}
				}
			}
			else
			{
				// Array form: the n-th destination goes to code lo+n, and the loop stops when the
				// array runs out before hi.
				for (int aepStringCode = aepIndexout [0]; aepStringCode <= aepIndexout [1]; aepStringCode ++)
				{
					int aepNumericIndex = aepStringCode - aepIndexout [0];
					if (aepNumericIndex < codeValueContainer.Count)
					{
						string unicode = new string (codeValueContainer [aepNumericIndex].ToArray ());
						this.versionID.CleanServer (aepStringCode, unicode);
						(this.versionID as BookmarkQueue).SortWindow (aepStringCode, aepIndexout0 [0]);
					}
					else
					{
						break;
					}

					if (aepStringCode == int.MaxValue)
					{
						break;
					}
				}
			}
		}

		/// <summary>
		/// Parses one cidrange entry, &lt;lo&gt;&lt;hi&gt; followed by a decimal value, and maps
		/// each code c from lo to hi to the single char at value + c - lo. Example:
		/// &lt;0010&gt;&lt;0012&gt; 100 maps 16, 17 and 18 to chars 100, 101 and 102.
		/// </summary>
		private void ExtractResource (byte[] versionID, int lastData)
		{
			int [] aepIndexout = new int [2];
			int [] aepIndexout0 = new int [2];
			int counter = 0;
			List<List<char>> codeValueContainer = new List<List<char>> ();
			List<char> codeValue = new List<char> ();
			int keyIncoming = 0;
			int charCounter = 0;
			bool keyBegain = false;
			bool aepBracket = false;
			for (int iev0 = 0; iev0 < lastData; iev0 ++)
			{
				if (versionID [iev0] == '<') 
				{ 
					keyBegain = true; 
				} else if (versionID [iev0] == '>') 
				{ 
					keyBegain = false; 
					if (aepBracket)
					{
						if (charCounter > 0)
						{
							codeValue.Add ((char)keyIncoming);
							keyIncoming = 0;
							charCounter = 0;
						}

						codeValueContainer.Add (codeValue);
						codeValue = new List<char> ();
					}
					else
					{
						aepIndexout0 [counter] = charCounter / 2;
						aepIndexout [counter ++] = keyIncoming;
						if (counter >= 2)
						{
							aepBracket = true;
						}
					}

					keyIncoming = 0;
					charCounter = 0;
				} 
				else if (keyBegain) 
				{
					keyIncoming = (keyIncoming << 4) + FormContext.EnableClient (versionID [iev0]);
					charCounter ++;
					if (charCounter == 4 & aepBracket)
					{
						codeValue.Add ((char)keyIncoming);
						keyIncoming = 0;
						charCounter = 0;
					}
				}
				else
				{
					// Bytes outside a hex string are read as decimal digits, which relies on
					// RebuildActivity appending the number token directly after the last '>' with
					// no separator.
					keyIncoming = (keyIncoming * 10) + (versionID [iev0] - '0');
				}
			}

			for (int aepStringCode = aepIndexout [0]; aepStringCode <= aepIndexout [1]; aepStringCode ++)
			{
				string unicode = (((char)(keyIncoming + aepStringCode - aepIndexout [0]))).ToString ();
				this.versionID.CleanServer (aepStringCode, unicode);
				(this.versionID as BookmarkQueue).SortWindow (aepStringCode, aepIndexout0 [0]);
				if (aepStringCode == int.MaxValue)
				{
					break;
				}
			}
		}

		/// <summary>
		/// Parses one bfchar entry &lt;src&gt;&lt;dst&gt; and records the destination text for that
		/// single source code. Only complete four-digit groups of the destination are kept, because
		/// no partial group is flushed at '&gt;'. For example, &lt;01&gt;&lt;0041&gt; maps 1 to A,
		/// and a destination of two units yields a two-char string.
		/// </summary>
		private void Allocate (byte[] versionID, int lastData)
		{
			int [] aepIndexout = new int [1];
			int [] aepIndexout0 = new int [1];
			int counter = 0;
			List<List<char>> codeValueContainer = new List<List<char>> ();
			List<char> codeValue = new List<char> ();
			int keyIncoming = 0;
			int charCounter = 0;
			bool keyBegain = false;
			bool aepBracket = false;
			for (int iev0 = 0; iev0 < lastData; iev0 ++)
			{
				if (versionID [iev0] == '<') 
				{ 
					keyBegain = true; 
				} else if (versionID [iev0] == '>') 
				{ 
					keyBegain = false; 
					if (aepBracket)
					{
						codeValueContainer.Add (codeValue);
						codeValue = new List<char> ();
					}
					else
					{
						aepIndexout0 [counter] = charCounter / 2;
						aepIndexout [counter ++] = keyIncoming;
						if (counter >= 1)
						{
							aepBracket = true;
						}
					}

					keyIncoming = 0;
					charCounter = 0;
				} 
				else if (keyBegain) 
				{
					keyIncoming = (keyIncoming << 4) + FormContext.EnableClient (versionID [iev0]);
					charCounter ++;
					if (charCounter == 4 & aepBracket)
					{
						codeValue.Add ((char)keyIncoming);
						keyIncoming = 0;
						charCounter = 0;
					}
				}
			}
			
			// Nothing is recorded unless exactly one destination was read.
			if (codeValueContainer.Count == 1) 
			{
				string unicode = new string (codeValueContainer [0].ToArray ());
				this.versionID.CleanServer (aepIndexout [0], unicode);
				(this.versionID as BookmarkQueue).SortWindow (aepIndexout [0], aepIndexout0 [0]);
			}
		}
	}
}
