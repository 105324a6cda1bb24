/*
 * Works on the dictionaries of an interactive PDF form to turn fields and widgets into field
 * objects and to draw widget appearances into page content. Splitting a merged field from its
 * widget, finding names and fonts through the Parent chain, and merging inherited entries into a
 * standalone copy all modify the dictionaries they are given in place. ConnectActivity uses
 * ProcessLine to map FT and Ff to a field class, and ChangeNode calls it for each terminal field
 * as it recurses through Kids. BuildActivity swaps fonts and caches the new fonts in a dictionary
 * the caller supplies, so repeated calls reuse one instance per key. DisconnectPlugin and
 * ListDatabase both get the appearance stream from DisconnectCommand and append q, cm, Do and Q
 * operators to a content stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using MivaFen.Forms;

namespace MivaFen.Xamarin.Mac
{
	// ----------------------------------------------------------
	internal class WindowScope
	{
		// ----------------------------------------------------------
		internal static PdfCosDictionary GeneratePlugin( PdfCosDictionary address )
		{
			// Returns the widget annotation for a field dictionary, splitting a new widget out of
			// the field when the field and widget are merged.
			string subtype = address.AddDomain("Subtype", "");
			string ft = address.AddDomain("FT", "");

			PdfCosDictionaryContainer widget = null;
			PdfCosArray kids = address["Kids"] as PdfCosArray;

			// A dictionary with no Kids, a Widget subtype and no FT is returned as it is; the cast
			// gives null if it is not a PdfCosDictionaryContainer.
			if (kids == null && subtype == "Widget" && ft == "")
			{
				widget = address as PdfCosDictionaryContainer;
				return widget;
			}

			// In every other case a new Kids array replaces any existing one and holds only the
			// new widget, so earlier kids are no longer listed on this dictionary.
			kids = new PdfCosArray();
			address["Kids"] = kids;
			widget = new PdfCosDictionaryContainer();
			widget["Type"] = PdfNames.Annot;
			widget["Subtype"] = PdfNames.Widget;
			widget["Parent"] = address;
			kids.Add(widget);

			// Each call moves one widget-level entry (rectangle, appearance, border, appearance
			// characteristics and others) from the field to the widget. When the field has its own
			// Subtype, that value overwrites the Widget subtype set just above.
			DetachQueue("Rect", address, widget);
			DetachQueue("Subtype", address, widget);
			DetachQueue("DA", address, widget);
			DetachQueue("DS", address, widget);
			DetachQueue("RV", address, widget);
			DetachQueue("BS", address, widget);
			DetachQueue("AP", address, widget);
			DetachQueue("Q", address, widget);
			DetachQueue("MK", address, widget);
			DetachQueue("TU", address, widget);

			return widget;
		}

		// ----------------------------------------------------------
		static void DetachQueue(string address, PdfCosDictionary queryHeader, PdfCosDictionary currentCategory)
		{
			// Moves one key from queryHeader to currentCategory. When the key is absent, both
			// dictionaries are left as they were, so the destination keeps any value it already
			// holds.
			PdfCosObject obj = queryHeader[address];

			if (obj != null)
			{
				queryHeader[address] = null;
				currentCategory[address] = obj;
			}
		}

		// ----------------------------------------------------------
		internal static string ExtractWindow( PdfCosDictionary address )
		{
			// Gets the partial name T, climbing the Parent chain until a non-empty name turns up
			// or the chain ends.
			PdfCosDictionary parent = address["Parent"] as PdfCosDictionary;
			string t = address.AddDomain("T", "");

			while (t == "" && parent != null)
			{
				t = parent.AddDomain("T", "");

				// A dictionary that names itself as its own parent ends the climb.
				if (parent == parent["Parent"])
				{
					break;
				}

				parent = parent["Parent"] as PdfCosDictionary;
			}

			return t;
		}

		// ----------------------------------------------------------
		internal static PdfCosDictionary JoinPlugin( PdfCosDictionary address, string queryHeader )
		{
			// Resolves the font dictionary for resource name queryHeader. It looks first in the
			// normal appearance stream's own Font resources, then in DR Font dictionaries up the
			// Parent chain, and finally falls back to a synthesized standard font.
			PdfCosDictionary dr = null;
			PdfCosDictionary ap = address["AP"] as PdfCosDictionary;

			if (ap != null)
			{
				PdfCosDictionary n = ap["N"] as PdfCosDictionary;
				if (n != null)
				{
					PdfCosDictionary resources = n["Resources"] as PdfCosDictionary;
					if (resources != null)
					{
						PdfCosDictionary font = resources["Font"] as PdfCosDictionary;
						if (font != null)
						{
							dr = font[queryHeader] as PdfCosDictionary;
						}
					}
				}
			}

			// Names are tried in order: the requested name, then Helv, then ZaDb. For example, if
			// no DR yields F1, the first DR whose Font dictionary yields Helv supplies the result.
			string[] fonts = new string[] { queryHeader, "Helv", "ZaDb" };
			int fontCount = 0;
			bool reset = false;

			do
			{
				PdfCosDictionary temp = address;

				if (dr == null)
				{
					// The visited set ends the walk when a Parent chain loops back on itself.
					HashSet<PdfCosDictionary> hashCode = new HashSet<PdfCosDictionary>();

					while (temp != null)
					{
						hashCode.Add(temp);
						PdfCosDictionary parentTemp = temp["DR"] as PdfCosDictionary;

						if (parentTemp != null)
						{
							PdfCosDictionary dict = parentTemp["Font"] as PdfCosDictionary;

							if (dict != null)
							{
								dr = dict.FormatTeltanex(fonts[fontCount]);
							}
						}

						if (dr != null)
						{
							break;
						}

						temp = temp["Parent"] as PdfCosDictionary;
						// reset records that the walk went above the field itself; once set, it
						// stays true for the later candidate names.
						reset = true;

						if (hashCode.Contains(temp))
						{
							break;
						}
					}
				}

				if (dr != null)
				{
					break;
				}

				// Nothing matched this candidate, so the loop moves to the next one and stops
				// after all three have been tried.
				fontCount++;
			}
			while (fontCount != fonts.Length);

			// When nothing matches, a Type1 WinAnsi font is built for a few standard names:
			// Helvetica for HeBo, Helv and ZaDb, and Courier for Cour and CourBo. Any other name
			// returns null.
			if (dr == null)
			{
				if (queryHeader == "HeBo" ||
					queryHeader == "Helv" ||
					queryHeader == "ZaDb")
				{
					dr = new PdfCosDictionaryContainer();
					dr["Type"] = PdfNames.Font;
					dr["Subtype"] = PdfNames.Type1;
					dr["Encoding"] = PdfNames.WinAnsiEncoding;
					dr["BaseFont"] = PdfNames.Helvetica;
				}
				else if (queryHeader == "Cour" ||
					queryHeader == "CourBo")
				{
					dr = new PdfCosDictionaryContainer();
					dr["Type"] = PdfNames.Font;
					dr["Subtype"] = PdfNames.Type1;
					dr["Encoding"] = PdfNames.WinAnsiEncoding;
					dr["BaseFont"] = PdfNames.Courier;
				}
			}
			else if (reset)
			{
				// A font found on an ancestor is stored in the field's own DR Font dictionary
				// under the requested name, even when the match came from Helv or ZaDb. DR and
				// Font are created if missing, so the next call with that name finds the font on
				// the field at once.
				PdfCosDictionary font = address["DR"] as PdfCosDictionary;

				if (font == null)
				{
					font = new PdfCosDictionary();
					address["DR"] = font;
				}

				PdfCosDictionary resources = font["Font"] as PdfCosDictionary;

				if (resources == null)
				{
					resources = new PdfCosDictionary();
					font["Font"] = resources;
				}

				resources[queryHeader] = dr;
			}

			return dr;
		}

		// ----------------------------------------------------------
		internal static PdfCosDictionary PrintDockingPane( PdfCosDictionary address, PdfCosDictionary queryHeader )
		{
			// Builds a detached copy of a field with inherited entries merged in and a fully
			// qualified dotted name. It returns null for null input and when no FT is found on the
			// field or on any ancestor below queryHeader.
			if (address == null)
			{
				return null;
			}

			// The copy begins with Parent cleared, so it is no longer linked into the form tree.
			PdfCosDictionaryContainer field = new PdfCosDictionaryContainer(address);
			field["Parent"] = null;

			string fieldName = address.AddDomain("T", "");
			string t = address.AddDomain("FT", "");

			PdfCosDictionary parent = address["Parent"] as PdfCosDictionary;

			HashSet<PdfCosDictionary> hashCode = new HashSet<PdfCosDictionary>();

			while (parent != null)
			{
				hashCode.Add(parent);

				// The walk stops at queryHeader; that dictionary and everything above it add
				// neither name segments nor entries.
				if (parent == queryHeader)
				{
					break;
				}

				if (t == "")
				{
					t = parent.AddDomain("FT", "");
				}

				string parentT = parent.AddDomain("T", "");

				// An unnamed ancestor gets a random GUID as its segment, and the copy's Parent is
				// set to that string.
				if (parentT == "")
				{
					parentT = Guid.NewGuid().ToString();
					field["Parent"] = new PdfCosString(parentT);
				}

				// Segments are prefixed outward from the field. For example, field city under
				// address under person becomes address.city and then person.address.city.
				fieldName = (fieldName != "") ? parentT + "." + fieldName : parentT;

				// Entries the copy lacks are taken from the ancestor through ClearDisk; Kids and
				// Parent are skipped.
				foreach (string key in parent.Keys)
				{
					if (key == "Kids")
					{
						continue;
					}

					if (key == "Parent")
					{
						continue;
					}

					if (field[key] == null)
					{
						field[key] = parent[key].ClearDisk();
					}
					else if (key == "AA" || parent["AA"] != null)
					{
						PdfCosDictionary aa = field["AA"] as PdfCosDictionary;

						if (aa == null)
						{
							aa = new PdfCosDictionary();
						}

						PdfCosDictionary parentAa = parent["AA"] as PdfCosDictionary;

						foreach (string aaKey in parentAa.Keys)
						{
							aa[aaKey] = parentAa[aaKey].ClearDisk();
						}

						if (aa.Count > 0)
						{
							field["AA"] = aa;
						}
					}
				}

				parent = parent["Parent"] as PdfCosDictionary;

				// Revisiting a dictionary ends the walk, which keeps a cyclic Parent chain from
				// looping forever.
				if (hashCode.Contains(parent))
				{
					parent = null;
				}
			}

			// The copy is returned only when its own or inherited FT is non-empty, and the full
			// dotted name replaces T.
			if (t != "")
			{
				field["T"] = new PdfCosString(fieldName);
			}
			else
			{
				field = null;
			}

			return field;
		}

		// ----------------------------------------------------------
		internal static void ChangeNode(PdfCosArray address, PdfFieldCollection queryHeader, bool currentCategory)
		{
			// Recurses through a Kids array and adds one field object to queryHeader for each
			// terminal field.
			for (int i = 0; i < address.Length; i++)
			{
				PdfCosDictionary kid = address[i] as PdfCosDictionary;

				if (kid != null)
				{
					PdfCosArray kr = kid["Kids"] as PdfCosArray;
					// A kid with a non-empty Kids array counts as an intermediate node. It is
					// instead treated as a terminal field when its first kid is an unnamed Widget,
					// meaning those kids are its widgets, or when that first kid is not a
					// dictionary.
					bool widget = (kr != null && kr.Length > 0);

					if (widget)
					{
						PdfCosDictionary widgetKid = kr[0] as PdfCosDictionary;

						if (widgetKid != null)
						{
							string subtype = widgetKid.AddDomain("Subtype", "");
							string t = widgetKid.AddDomain("T", "");

							if (subtype == "Widget" &&
								t.Length == 0)
							{
								widget = false;
							}
						}
						else
						{
							widget = false;
						}
					}

					if (widget)
					{
						ChangeNode(kr, queryHeader, currentCategory);
					}
					else
					{
						// Terminal fields are built with the second flag false and the caller's
						// currentCategory flag passed through.
						PdfField field = ConnectActivity(kid, false, currentCategory);
						queryHeader.ConnectActivity(field);

					}
				}
			}
		}

		// ----------------------------------------------------------
		internal static PdfCosDictionary PrintServer( PdfCosDictionary address )
		{
			// Expands a dotted T into a chain of new parents. For example, T=a.b.c leaves c on the
			// dictionary, creates b with Kids [dictionary] and a with Kids [b], and returns a as
			// the new root.
			string t = address.AddDomain("T", "");
			string[] names = t.Split('.');
			PdfCosDictionary child = address;

			// A name without dots leaves a one-element array, so the loop below does nothing and
			// the dictionary itself is returned; any existing Parent is replaced along the chain.
			address["T"] = new PdfCosString(names[names.Length - 1]);

			for (int i = names.Length - 2; i >= 0; i--)
			{
				PdfCosDictionaryContainer parent = new PdfCosDictionaryContainer();
				parent["T"] = new PdfCosString(names[i]);

				child["Parent"] = parent;
				PdfCosArray kids = new PdfCosArray();
				kids.Add(child);

				parent["Kids"] = kids;
				child = parent;
			}

			return child;
		}

		// ----------------------------------------------------------
		internal static PdfField ConnectActivity(PdfCosDictionary address, bool queryHeader, bool currentCategory)
		{
			// Creates the PdfField subclass that matches the dictionary's FT and Ff, passing both
			// flags through to its constructor.
			string t = address.AddDomain("T", "");
			string ft = address.AddDomain("FT", "");
			int flags = address.OrderStub("Ff", 0);
			PdfFieldType fieldType = ProcessLine(ft, flags);

			// A widget with no recognisable type takes T, FT and Ff from its direct parent only;
			// higher ancestors are not consulted.
			if (fieldType == PdfFieldType.Unknown)
			{
				if (address["Parent"] != null)
				{
					PdfCosDictionary parent = address["Parent"] as PdfCosDictionary;

					if (parent != null)
					{
						t = parent.AddDomain("T", "");
						ft = parent.AddDomain("FT", "");
						flags = parent.OrderStub("Ff", 0);
						fieldType = ProcessLine(ft, flags);
					}
				}
			}

			// Line feeds are removed from the name, and an empty name becomes a random GUID, so
			// the constructed field always gets a non-empty name.
			t = t.Replace("\n", "");

			if (t == "")
			{
				t = Guid.NewGuid().ToString();
			}

			PdfField field = null;

			switch (fieldType)
			{
				case PdfFieldType.TextBox:
					{
						field = new PdfTextBoxField(t, address, queryHeader, currentCategory);
						break;
					} //case PdfFieldType.TextBox: 
				case PdfFieldType.PushButton:
					{
						field = new PdfPushButtonField(t, address, queryHeader, currentCategory);
						break;
					} //case PdfFieldType.PushButton: 
				case PdfFieldType.CheckBox:
					{
						field = new PdfCheckBoxField(t, address, queryHeader, currentCategory);
						break;
					} //case PdfFieldType.CheckBox: 
				case PdfFieldType.RadioButton:
					{
						field = new PdfRadioButtonField(t, address, queryHeader, currentCategory);
						break;
					} //case PdfFieldType.RadioButton: 
				case PdfFieldType.ComboBox:
					{
						field = new PdfComboBoxField(t, address, queryHeader, currentCategory);
						break;
					} //case PdfFieldType.ComboBox: 
				case PdfFieldType.ListBox:
					{
						field = new PdfListBoxField(t, address, queryHeader, currentCategory);
						break;
					} //case PdfFieldType.ListBox: 
				case PdfFieldType.Signature:
					{
						field = new PdfSignatureField(t, address, queryHeader, currentCategory);
						break;
					} //case PdfFieldType.Signature: 
				case PdfFieldType.Unknown:
					{
						field = new PdfField(t, address, queryHeader, currentCategory);
						break;
					} //case PdfFieldType.Unknown: 
			} //switch (fieldType) 

			return field;
		} //ConnectActivity

		// ----------------------------------------------------------
		static PdfFieldType ProcessLine( string address, int queryHeader )
		{
			// Maps FT and Ff to a field type using the standard field flags: 65536 is Pushbutton,
			// 32768 is Radio and 131072 is Combo. For example, Btn with Ff 49152 gives
			// RadioButton, Btn with Ff 0 gives CheckBox, and an unrecognised FT stays Unknown.
			PdfFieldType fieldType = PdfFieldType.Unknown;

			if (address == "Tx")
			{
				fieldType = PdfFieldType.TextBox;
			}

			if (address == "Btn" && (queryHeader & 65536) == 65536)
			{
				fieldType = PdfFieldType.PushButton;
			}

			if (address == "Btn" && (queryHeader & 65536) != 65536 && (queryHeader & 32768) != 32768)
			{
				fieldType = PdfFieldType.CheckBox;
			}

			if (address == "Btn" && (queryHeader & 65536) != 65536 && (queryHeader & 32768) == 32768)
			{
				fieldType = PdfFieldType.RadioButton;
			}

			if (address == "Ch" && (queryHeader & 131072) == 131072)
			{
				fieldType = PdfFieldType.ComboBox;
			}

			if (address == "Ch" && (queryHeader & 131072) != 131072)
			{
				fieldType = PdfFieldType.ListBox;
			}

			if (address == "Sig")
			{
				fieldType = PdfFieldType.Signature;
			}

			return fieldType;
		}

		// ----------------------------------------------------------
		internal static PdfFont BuildActivity(PdfFont address, string queryHeader, Dictionary<string, object> currentCategory)
		{
			// Chooses a replacement font by the code that TemplateDesigner.GeneratePlugin returns
			// for queryHeader. An empty name, code 0 or any code not listed keeps the original
			// font; created fonts are cached in currentCategory so each key reuses one instance.
			PdfFont font = address;

			if (string.IsNullOrEmpty(queryHeader) == false)
			{
				int fontType = TemplateDesigner.GeneratePlugin(queryHeader);

				switch (fontType)
				{
					case 0:
						{
							break;
						} //case 0: 
					case 1:
						{
							// For code 1 with a standard font, an embeddable font program is
							// loaded by face name, defaulting to Helvetica when the face is
							// neither Courier nor TimesRoman.
							PdfStandardFont stdFont = address as PdfStandardFont;

							if (stdFont != null)
							{
								string fontFileName = "Helvetica";

								switch (stdFont.FontFace)
								{
									case PdfStandardFontFace.Helvetica:
										{
											fontFileName = "Helvetica";
											break;
										} //case PdfStandardFontFace.Helvetica:
									case PdfStandardFontFace.Courier:
										{
											fontFileName = "Courier";
											break;
										} //case PdfStandardFontFace.Courier:
									case PdfStandardFontFace.TimesRoman:
										{
											fontFileName = "TimesNewRoman";
											break;
										}//case PdfStandardFontFace.TimesRoman:
								} //switch (stdFont.FontFace) {}

								//dublicate std font with embedded to avoid redundant type1 embedding
								if (currentCategory.ContainsKey("StdPdfFont" + fontFileName))
								{
									font = currentCategory["StdPdfFont" + fontFileName] as PdfTrueTypeFont;
								}
								else
								{
									// If no font program stream comes back, the original font is
									// kept and nothing is cached.
									Stream stream = MivaFen.Graphics.Fonts.Otf.OtfParser.PrintServer(fontFileName, 0);

									if (stream != null)
									{
										font = new PdfTrueTypeFont(stream, 0, 10d, true, true);
										// The new font takes the size of the font it replaces; a
										// cached instance keeps that first size when it is reused
										// later.
										font.Size = address.Size;
										stream = null;

										currentCategory["StdPdfFont" + fontFileName] = font;
									}
								}

								break;
							}

							// A TrueType font with BatchBuildTemplate set is replaced by the
							// result of UnregisterXmlFile, cached under its FormatConfig value.
							PdfTrueTypeFont ttFont = address as PdfTrueTypeFont;

							if (ttFont != null)
							{
								if (ttFont.BatchBuildTemplate)
								{
									if (currentCategory.ContainsKey("StdPdfFont" + ttFont.FormatConfig))
									{
										font = currentCategory["StdPdfFont" + ttFont.FormatConfig] as PdfTrueTypeFont;
									}
									else
									{
										font = ttFont.UnregisterXmlFile();
										currentCategory["StdPdfFont" + ttFont.FormatConfig] = font;
									}
								}

								break;
							}

							break;
						} //case 1: 
					case 3:
						{
							// Codes 3, 4 and 2 keep a font whose ResolveControl is a
							// StreamSerializer. Otherwise each code uses its own cache key and a
							// VectorLayout built from a different EmulatorTree value.
							if (address.ResolveControl != null && address.ResolveControl is StreamSerializer)
							{
								font = address;
								break;
							}

							if (currentCategory.ContainsKey("ZaDbTrueTypeCache"))
							{
								font = currentCategory["ZaDbTrueTypeCache"] as VectorLayout;
							}
							else
							{
								font = new VectorLayout(EmulatorTree.versionDisposed, address.Size);
								currentCategory["ZaDbTrueTypeCache"] = font;
							}

							break;
						} //case 3: 
					case 4:
						{
							if (address.ResolveControl != null && address.ResolveControl is StreamSerializer)
							{
								font = address;
								break;
							}

							if (currentCategory.ContainsKey("ZaDbTrueTypeMarlettCache"))
							{
								font = currentCategory["ZaDbTrueTypeMarlettCache"] as VectorLayout;
							}
							else
							{
								font = new VectorLayout(EmulatorTree.namesCount, address.Size);
								currentCategory["ZaDbTrueTypeMarlettCache"] = font;
							}

							break;
						} //case 4: 

					case 2:
						{
							if (address.ResolveControl != null)
							{
								if (address.ResolveControl is StreamSerializer)
								{
									font = address;
									break;
								}
							}

							if (currentCategory.ContainsKey("ZaDbIdentityTrueTypeCache"))
							{
								font = currentCategory["ZaDbIdentityTrueTypeCache"] as VectorLayout;
							}
							else
							{
								font = new VectorLayout(EmulatorTree.queryList, address.Size);
								currentCategory["ZaDbIdentityTrueTypeCache"] = font;
							}

							break;
						} //case 2: 
				} //switch (fontType) {} 
			} //if (string.IsNullOrEmpty(queryHeader) == false) {} 

			return font;
		} //BuildActivity

		// ----------------------------------------------------------
		internal static PdfCosStream DisconnectCommand(PdfAnnotation address, PdfCosDictionary queryHeader, bool currentCategory)
		{
			// Returns the normal appearance stream for a widget. When AP is missing, it calls
			// UnregisterAddin on the annotation with the flag and then reads AP again.
			PdfCosStream stream = null;

			PdfCosDictionary ap = queryHeader["AP"] as PdfCosDictionary;

			if (ap == null && address != null)
			{
				address.UnregisterAddin(currentCategory);
				ap = queryHeader["AP"] as PdfCosDictionary;
			}

			if (ap != null)
			{
				PdfCosDictionary n = ap["N"] as PdfCosDictionary;

				string @as = queryHeader.GetKeyValueAsString("AS", "");

				// When an appearance state is set, N holds one stream per state; for example,
				// AS=Yes selects N/Yes. Without AS, N itself has to be the stream.
				if (@as != "" && n != null)
				{
					n = n[@as] as PdfCosDictionary;
				}

				// Anything that is not a stream, including a state missing from N, gives null.
				stream = n as PdfCosStream;
			}

			if (stream != null)
			{
				// Subtype Form is set so the stream can be drawn as a form XObject.
				stream["Subtype"] = PdfNames.Form;
			}

			return stream;
		} //DisconnectCommand

		// ----------------------------------------------------------
		internal static void DisconnectPlugin(PdfAnnotation address, PdfCosDictionary queryHeader, Stream currentCategory, bool urlHandle, bool lockHeader)
		{
			// With urlHandle set, an empty text field is skipped when its MK has no background or
			// border colour, so nothing gets painted for it.
			if (urlHandle)
			{
				string ft = "";
				bool inheritedFty = false;

				// FT comes from the widget, or else from its direct parent, in which case V may
				// also be taken from that parent.
				if (queryHeader["FT"] != null)
				{
					ft = queryHeader.GetKeyValueAsString("FT", "");
				}
				else
				{
					PdfCosDictionary parent = queryHeader["Parent"] as PdfCosDictionary;

					if (parent != null)
					{
						ft = parent.GetKeyValueAsString("FT", "");
						inheritedFty = true;
					}
				}

				if (ft == "Tx")
				{
					string v = "";

					if (queryHeader["V"] != null)
					{
						v = queryHeader.GetKeyValueAsString("V", "");

						if (v == "" & inheritedFty)
						{
							v = (queryHeader["Parent"] as PdfCosDictionary).GetKeyValueAsString("V", "");
						}
					}
					else if (inheritedFty)
					{
						v = (queryHeader["Parent"] as PdfCosDictionary).GetKeyValueAsString("V", "");
					}

					if (v == "")
					{
						PdfCosDictionary mk = queryHeader["MK"] as PdfCosDictionary;

						if (mk == null)
						{
							return;
						}

						PdfCosArray bg = mk["BG"] as PdfCosArray;
						PdfCosArray bc = mk["BC"] as PdfCosArray;

						if (bg == null && bc == null)
						{
							return;
						}
					}
				}
			}

			PdfCosArray rect = queryHeader["Rect"] as PdfCosArray;

			// A Rect without exactly four entries draws nothing.
			if (rect == null || rect.Length != 4)
			{
				return;
			}

			double x1 = rect.GetElementAsNumber(0);
			double y1 = rect.GetElementAsNumber(1);
			double x2 = rect.GetElementAsNumber(2);
			double y2 = rect.GetElementAsNumber(3);

			double xMin = Math.Min(x1, x2);
			double yMin = Math.Min(y1, y2);

			double width = Math.Abs(x2 - x1);
			double height = Math.Abs(y2 - y1);

			// Here the flag passed to DisconnectCommand is always true.
			PdfCosStream stream = DisconnectCommand(address, queryHeader, true);

			// A missing stream or a zero-width or zero-height rectangle draws nothing.
			if (stream != null && width > 0 && height > 0)
			{
				PdfCosDictionary page = queryHeader["P"] as PdfCosDictionary;

				PdfCosDictionary resources = page["Resources"] as PdfCosDictionary;

				if (resources == null)
				{
					// Page resources may be inherited, so the nearest ancestor's Resources are
					// used and written into; if none exist, a new dictionary is attached to the
					// page.
					PdfCosDictionary temp = page;

					//find parent resource - doesn't work without this.
					PdfCosDictionary tempResources = temp["Resources"] as PdfCosDictionary;

					while (tempResources == null)
					{
						temp = temp["Parent"] as PdfCosDictionary;
						if (temp == null)
						{
							break;
						}

						tempResources = temp["Resources"] as PdfCosDictionary;
					}

					if (tempResources == null)
					{
						resources = new PdfCosDictionary();
						page["Resources"] = resources;
					}
					else
					{
						resources = tempResources;
					}
				}

				PdfCosDictionary xObject = resources["XObject"] as PdfCosDictionary;

				if (xObject == null)
				{
					xObject = new PdfCosDictionary();
					resources["XObject"] = xObject;
				}

				double[] matrix = null;
				PdfMatrix nMatrix = new PdfMatrix();
				PdfCosArray nMatrixArray = stream["Matrix"] as PdfCosArray;

				if (nMatrixArray != null)
				{
					matrix = nMatrixArray.SelectDialog();

					// A Matrix with fewer than six numbers is padded with zeros and written back
					// to the stream.
					if (matrix.Length < 6)
					{
						double[] temp = new double[6];
						Array.Copy(matrix, temp, matrix.Length);
						matrix = temp;
						stream["Matrix"] = new PdfCosArray(matrix);
					}

					nMatrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
				}

				PdfCosArray bBoxArray = stream["BBox"] as PdfCosArray;

				if (bBoxArray == null)
				{
					bBoxArray = new PdfCosArray(new double[] { 0, 0, 1, 1 });
					stream["BBox"] = bBoxArray;
				}

				double[] bBox = bBoxArray.SelectDialog();
				// The BBox is mapped through the form Matrix, and the scale factors fit it to
				// Rect. For example, Rect [100 200 300 250] with BBox [0 0 100 25] and an identity
				// matrix gives factors 2 and 2, tx 100 and ty 200.
				bBox = nMatrix.TransformRectangle(bBox[0], bBox[1], bBox[2], bBox[3]);

				// A degenerate box along an axis gives a factor of 0 instead of dividing by zero.
				double xFactor = bBox[2] == bBox[0] ? 0 : width / (bBox[2] - bBox[0]);
				double yFactor = bBox[3] == bBox[1] ? 0 : height / (bBox[3] - bBox[1]);

				double tx = xMin - bBox[0] * xFactor;
				double ty = yMin - bBox[1] * yFactor;

				// Output is appended at the end of the content stream and wrapped in q and Q, so
				// the cm transform does not affect later page content.
				long pos = currentCategory.Seek(0, SeekOrigin.End);
				Resource.DetachQueue(currentCategory, "\nq\n");
				Resource.ExtractWindow(currentCategory, new double[] { xFactor, 0, 0, yFactor, tx, ty });
				Resource.DetachQueue(currentCategory, " cm\n");

				// Takes the first unused name from N1, N2 and so on, so existing page XObjects are
				// never overwritten.
				int nCount = 1;
				string name = "N" + nCount;

				while (xObject[name] != null)
				{
					nCount++;
					name = "N" + nCount;
				}

				Resource.DetachQueue(currentCategory, name + " Do\n");
				xObject[name] = stream;
				Resource.DetachQueue(currentCategory, "Q");
			}
		} //DisconnectPlugin

		// ----------------------------------------------------------
		internal static void ListDatabase(PdfAnnotation address, PdfCosDictionary queryHeader, Stream currentCategory, bool urlHandle, bool lockHeader)
		{
			// Works like DisconnectPlugin, with two differences: the flag passed to
			// DisconnectCommand is !lockHeader, and with lockHeader a stream carrying a logHandle
			// entry is written inline instead of being referenced.
			if (urlHandle)
			{
				string ft = "";
				bool inheritedFty = false;

				if (queryHeader["FT"] != null)
				{
					ft = queryHeader.GetKeyValueAsString("FT", "");
				}
				else
				{
					PdfCosDictionary parent = queryHeader["Parent"] as PdfCosDictionary;

					if (parent != null)
					{
						ft = parent.GetKeyValueAsString("FT", "");
						inheritedFty = true;
					}
				}

				if (ft == "Tx")
				{
					string v = "";

					if (queryHeader["V"] != null)
					{
						v = queryHeader.GetKeyValueAsString("V", "");

						if (v == "" & inheritedFty)
						{
							v = (queryHeader["Parent"] as PdfCosDictionary).GetKeyValueAsString("V", "");
						}
					}
					else if (inheritedFty)
					{
						v = (queryHeader["Parent"] as PdfCosDictionary).GetKeyValueAsString("V", "");
					}

					if (v == "")
					{
						PdfCosDictionary mk = queryHeader["MK"] as PdfCosDictionary;

						if (mk == null)
						{
							return;
						}

						PdfCosArray bg = mk["BG"] as PdfCosArray;
						PdfCosArray bc = mk["BC"] as PdfCosArray;

						if (bg == null && bc == null)
						{
							return;
						}
					}
				}
			}

			PdfCosArray rect = queryHeader["Rect"] as PdfCosArray;

			if (rect == null || rect.Length != 4)
			{
				return;
			}

			double x1 = rect.GetElementAsNumber(0);
			double y1 = rect.GetElementAsNumber(1);
			double x2 = rect.GetElementAsNumber(2);
			double y2 = rect.GetElementAsNumber(3);

			double xMin = Math.Min(x1, x2);
			double yMin = Math.Min(y1, y2);

			double width = Math.Abs(x2 - x1);
			double height = Math.Abs(y2 - y1);

			PdfCosStream stream = DisconnectCommand(address, queryHeader, !lockHeader);

			if (stream != null && width > 0 && height > 0)
			{
				PdfCosDictionary page = queryHeader["P"] as PdfCosDictionary;

				PdfCosDictionary resources = page["Resources"] as PdfCosDictionary;

				if (resources == null)
				{
					PdfCosDictionary temp = page;

					//find parent resource - doesn't work without this.
					PdfCosDictionary tempResources = temp["Resources"] as PdfCosDictionary;

					while (tempResources == null)
					{
						temp = temp["Parent"] as PdfCosDictionary;
						if (temp == null)
						{
							break;
						}

						tempResources = temp["Resources"] as PdfCosDictionary;
					}

					if (tempResources == null)
					{
						resources = new PdfCosDictionary();
						page["Resources"] = resources;
					}
					else
					{
						resources = tempResources;
					}
				}

				PdfCosDictionary xObject = resources["XObject"] as PdfCosDictionary;

				if (xObject == null)
				{
					xObject = new PdfCosDictionary();
					resources["XObject"] = xObject;
				}

				double[] matrix = null;
				PdfMatrix nMatrix = new PdfMatrix();
				PdfCosArray nMatrixArray = stream["Matrix"] as PdfCosArray;

				if (nMatrixArray != null)
				{
					matrix = nMatrixArray.SelectDialog();

					if (matrix.Length < 6)
					{
						double[] temp = new double[6];
						Array.Copy(matrix, temp, matrix.Length);
						matrix = temp;
						stream["Matrix"] = new PdfCosArray(matrix);
					}

					nMatrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
				}

				PdfCosArray bBoxArray = stream["BBox"] as PdfCosArray;

				if (bBoxArray == null)
				{
					bBoxArray = new PdfCosArray(new double[] { 0, 0, 1, 1 });
					stream["BBox"] = bBoxArray;
				}

				double[] bBox = bBoxArray.SelectDialog();
				bBox = nMatrix.TransformRectangle(bBox[0], bBox[1], bBox[2], bBox[3]);

				double xFactor = bBox[2] == bBox[0] ? 0 : width / (bBox[2] - bBox[0]);
				double yFactor = bBox[3] == bBox[1] ? 0 : height / (bBox[3] - bBox[1]);

				double tx = xMin - bBox[0] * xFactor;
				double ty = yMin - bBox[1] * yFactor;

				long pos = currentCategory.Seek(0, SeekOrigin.End);
				Resource.DetachQueue(currentCategory, "\nq\n");
				Resource.ExtractWindow(currentCategory, new double[] { xFactor, 0, 0, yFactor, tx, ty });
				Resource.DetachQueue(currentCategory, " cm\n");

				bool templateWritten = false;

				// For inlining, the form Matrix is emitted as a second cm when
				// nMatrix.ConnectActivity is false, and then the decoded stream bytes are written
				// directly.
				if (lockHeader)
				{
					if (stream[PdfCustomNames.logHandle] != null)
					{
						if (nMatrix.ConnectActivity == false)
						{
							Resource.ExtractWindow(currentCategory, new double[] { nMatrix.M11, nMatrix.M12, nMatrix.M21, nMatrix.M22, nMatrix.TX, nMatrix.TY });
							Resource.DetachQueue(currentCategory, " cm\n");
						}

						stream.DecodedStream.WriteTo(currentCategory);

						// The inlined content refers to its own fonts by name, so the form's Font
						// resources are copied into the page's Font dictionary, overwriting
						// entries with the same name.
						PdfCosDictionary dest = resources["Font"] as PdfCosDictionary;

						if (dest == null)
						{
							dest = new PdfCosDictionary();
							resources["Font"] = dest;
						}

						PdfCosDictionary frmResources = stream["Resources"] as PdfCosDictionary;
						PdfCosDictionary frm = frmResources == null ? null : frmResources["Font"] as PdfCosDictionary;

						if (frm != null)
							foreach (string key in frm.Keys)
							{
								dest[key] = frm[key];
							}

						templateWritten = true;
					}
				}

				// When nothing was inlined, the stream is referenced as a new XObject, just as in
				// DisconnectPlugin.
				if (templateWritten == false)
				{
					int nCount = 1;
					string name = "N" + nCount;

					while (xObject[name] != null)
					{
						nCount++;
						name = "N" + nCount;
					}

					Resource.DetachQueue(currentCategory, name + " Do\n");
					xObject[name] = stream;
				}

				// Closes the q opened above in both the inline and the XObject case.
				Resource.DetachQueue(currentCategory, "Q");
			}
		} //ListDatabase
	}

	// ----------------------------------------------------------
}
