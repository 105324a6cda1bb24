/*
 * Helpers for PDF form fields held as COS dictionaries. They split a field from its widget
 * annotation, read values and fonts inherited along the Parent chain, and flatten a field tree
 * into a PdfFieldCollection. They also pick the PdfField subclass from a field's type and flags,
 * swap fonts through a caller-supplied cache, and paint a widget's appearance stream onto its
 * page's content stream. Several routines walk Parent links and keep a visited set so that a cycle
 * ends the walk. Most methods change the dictionaries they are given, so their effects stay with
 * the caller's document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac {
	/// <summary>
	/// Every member is static and keeps no state of its own; the only memory between calls is the
	/// cache dictionary that callers pass to FindPane.
	/// </summary>
	internal class DeviceToken {
		/// <summary>
		/// Returns the dictionary to use as the widget. The field itself is returned when it has no
		/// Kids array, its TreeNodeService.ClearVector(439) value equals that of
		/// ClearVector(12772), and its type string is empty. Otherwise a new widget is created as
		/// the field's only kid, and the listed entries are moved onto it.
		/// </summary>
		internal static PdfCosDictionary OrderNetwork(PdfCosDictionary field) {
			string kindName = field.SaveTeltanex (TreeNodeService.ClearVector (439), "");
			string typeName = field.SaveTeltanex (TreeNodeService.ClearVector (23893), "");
			PdfCosDictionaryContainer widget = null;
			PdfCosArray kids = field [PdfNames.Kids] as PdfCosArray;
			if (kids == null && kindName == TreeNodeService.ClearVector (12772) && typeName == "") {
				return field as PdfCosDictionaryContainer;
			}
			// This step is also reached when the field already had kids. The Kids entry is then
			// replaced by a new array that holds only the new widget.
			kids = new PdfCosArray ();
			field [PdfNames.Kids] = kids;
			widget = new PdfCosDictionaryContainer ();
			widget [PdfNames.Type] = PdfNames.Annot;
			widget [PdfNames.Subtype] = PdfNames.Widget;
			widget [PdfNames.Parent] = field;
			kids.Add (widget);
			// Each of the eleven calls moves one entry from the field to the widget. An entry the
			// field lacks is skipped, so the widget gets only what the field really held.
			DeviceToken.ClearVector (TreeNodeService.ClearVector (24463), field, widget);
			DeviceToken.ClearVector (TreeNodeService.ClearVector (439), field, widget);
			DeviceToken.ClearVector (TreeNodeService.ClearVector (24474), field, widget);
			DeviceToken.ClearVector (TreeNodeService.ClearVector (24485), field, widget);
			DeviceToken.ClearVector (TreeNodeService.ClearVector (13138), field, widget);
			DeviceToken.ClearVector (TreeNodeService.ClearVector (24492), field, widget);
			DeviceToken.ClearVector (TreeNodeService.ClearVector (24499), field, widget);
			DeviceToken.ClearVector (TreeNodeService.ClearVector (463), field, widget);
			DeviceToken.ClearVector (TreeNodeService.ClearVector (24506), field, widget);
			DeviceToken.ClearVector (TreeNodeService.ClearVector (24513), field, widget);
			DeviceToken.ClearVector (TreeNodeService.ClearVector (820), field, widget);
			return widget;
		}

		/// <summary>
		/// Moves one entry. A non-null value is cleared on source and stored on target. When the
		/// value is null, neither dictionary changes, so any value already on target is kept.
		/// </summary>
		private static void ClearVector(string key, PdfCosDictionary source, PdfCosDictionary target) {
			PdfCosObject value = source [key];
			if (value != null) {
				source [key] = null;
				target [key] = value;
			}
		}

		/// <summary>
		/// Returns the ClearVector(24520) string from the field, or the first non-empty one found
		/// walking up through Parent. The result is "" when no dictionary in the chain has it.
		/// </summary>
		internal static string UpdateSelection(PdfCosDictionary field) {
			PdfCosDictionary parent = field [PdfNames.Parent] as PdfCosDictionary;
			string result = field.SaveTeltanex (TreeNodeService.ClearVector (24520), "");
			while (result == "" && parent != null) {
				result = parent.SaveTeltanex (TreeNodeService.ClearVector (24520), "");
				// A parent whose Parent is itself would otherwise be read forever, so this check
				// stops the walk after one read of it.
				if (parent == parent [PdfNames.Parent])
					break;
				parent = (parent [PdfNames.Parent] as PdfCosDictionary);
			}
			return result;
		}

		/// <summary>
		/// Resolves fontName to a font dictionary. It tries the normal appearance's Resources/Font
		/// first, then the DR/Font entries of the field and its ancestors for each candidate name.
		/// As a last resort it builds a Type1 Helvetica or Courier dictionary for certain names. A
		/// font found on an ancestor is also stored on the field's own DR under fontName.
		/// </summary>
		internal static PdfCosDictionary IncreaseDevice(PdfCosDictionary field, string fontName) {
			PdfCosDictionary font = null;
			PdfCosDictionary appearance = field [PdfNames.AP] as PdfCosDictionary;
			if (appearance != null) {
				PdfCosDictionary normalAppearance = appearance [PdfNames.N] as PdfCosDictionary;
				if (normalAppearance != null) {
					PdfCosDictionary resources = normalAppearance [PdfNames.Resources] as PdfCosDictionary;
					if (resources != null) {
						PdfCosDictionary fonts = resources [PdfNames.Font] as PdfCosDictionary;
						if (fonts != null)
							font = (fonts [fontName] as PdfCosDictionary);
					}
				}
			}
			// The candidates are tried in order: fontName first, then two fallback names. For
			// example, if fontName is absent from every DR in the chain, the two fallbacks are
			// each searched up the same chain before the loop ends with index 3.
			int index = 0;
			string[] candidates = new string[]
			{
				fontName,
				TreeNodeService.ClearVector (24527),
				TreeNodeService.ClearVector (24538)
			};
			// Once any walk has stepped to a parent, this flag stays true for the later candidates
			// too. In that case the found font is filed under fontName on the field, even when it
			// was found under a fallback name.
			bool inherited = false;
			do {
				PdfCosDictionary current = field;
				if (font == null) {
					// Each candidate gets a fresh visited set. A walk ends at a null Parent or
					// when the next Parent was already seen, so a cyclic Parent chain cannot loop.
					HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary> ();
					while (current != null) {
						visited.Add (current);
						PdfCosDictionary defaultResources = current [PdfNames.DR] as PdfCosDictionary;
						if (defaultResources != null) {
							PdfCosDictionary fonts = defaultResources [PdfNames.Font] as PdfCosDictionary;
							if (fonts != null) {
								font = fonts.PublishDirectory (candidates [index], null);
							}
						}
						if (font != null)
							break;
						current = (current [PdfNames.Parent] as PdfCosDictionary);
						inherited = true;
						if (visited.Contains (current))
							break;
					}
				}
				// A font found in the appearance resources skips every walk, because the inner
				// block only runs while font is null.
				if (font != null)
					break;
				index++;
			} while (index != candidates.Length);
			if (font == null) {
				// If nothing was found and fontName is one of the four names checked here, a
				// WinAnsi Type1 Helvetica dictionary is built. If it is one of the two names on
				// the next test, Courier is used instead. Any other name leaves font null, and
				// null is returned.
				if (!(fontName == TreeNodeService.ClearVector (24559)) && !(fontName == TreeNodeService.ClearVector (24572)) && !(fontName == TreeNodeService.ClearVector (24527)) && !(fontName == TreeNodeService.ClearVector (24538))) {
					if (fontName == TreeNodeService.ClearVector (24589) || fontName == TreeNodeService.ClearVector (24600)) {
						font = new PdfCosDictionaryContainer ();
						font [PdfNames.Type] = PdfNames.Font;
						font [PdfNames.Subtype] = PdfNames.Type1;
						font [PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
						font [PdfNames.BaseFont] = PdfNames.Courier;
					}
				} else {
					font = new PdfCosDictionaryContainer ();
					font [PdfNames.Type] = PdfNames.Font;
					font [PdfNames.Subtype] = PdfNames.Type1;
					font [PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					font [PdfNames.BaseFont] = PdfNames.Helvetica;
				}
			}
			else if (inherited) {
				// The inherited font is copied onto the field, creating the DR and Font
				// dictionaries if they are missing. A later lookup for the same name then stops at
				// the field itself without walking upward.
				PdfCosDictionary defaultResources = field [PdfNames.DR] as PdfCosDictionary;
				if (defaultResources == null) {
					defaultResources = new PdfCosDictionary ();
					field [PdfNames.DR] = defaultResources;
				}
				PdfCosDictionary fonts = defaultResources [PdfNames.Font] as PdfCosDictionary;
				if (fonts == null) {
					fonts = new PdfCosDictionary ();
					defaultResources [PdfNames.Font] = fonts;
				}
				fonts [fontName] = font;
			}
			return font;
		}

		/// <summary>
		/// Builds a detached copy of the field with its inherited data merged in. It walks
		/// ancestors up to, but not including, root. The copy's name becomes the dotted full name,
		/// and missing entries are filled from the nearest ancestor that has them. Returns null for
		/// a null field, or when neither the field nor any ancestor below root has a type.
		/// </summary>
		internal static PdfCosDictionary CheckNode(PdfCosDictionary field, PdfCosDictionary root) {
			PdfCosDictionary result;
			if (field == null) {
				result = null;
			}
			else {
				PdfCosDictionaryContainer copy = new PdfCosDictionaryContainer (field);
				// The Parent link is cleared so the copy stands alone. It is set again only to a
				// generated name string when an ancestor lacks a partial name.
				copy [PdfNames.Parent] = null;
				string fullName = field.SaveTeltanex (TreeNodeService.ClearVector (24228), "");
				string fieldType = field.SaveTeltanex (TreeNodeService.ClearVector (23893), "");
				PdfCosDictionary parent = field [PdfNames.Parent] as PdfCosDictionary;
				HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary> ();
				while (parent != null) {
					visited.Add (parent);
					// The root ends the walk before its own name or entries are used, so root
					// never adds to the full name.
					if (parent == root)
						break;
					if (fieldType == "")
						fieldType = parent.SaveTeltanex (TreeNodeService.ClearVector (23893), "");
					string partialName = parent.SaveTeltanex (TreeNodeService.ClearVector (24228), "");
					if (partialName == "") {
						// A nameless ancestor still gets a unique segment in the full name. Its
						// generated name is also stored as the copy's Parent string.
						partialName = Guid.NewGuid ().ToString ();
						copy [PdfNames.Parent] = new PdfCosString (partialName);
					}
					// Each ancestor's name is added in front, joined by ClearVector(24617).
					// Example: field "c", parent "b", grandparent "a", then root gives "c", then
					// "b"+sep+"c", then "a"+sep+"b"+sep+"c". If the field's own name is empty, the
					// first ancestor name is used alone, with no separator.
					fullName = ((fullName != "") ? partialName + TreeNodeService.ClearVector (24617) + fullName : partialName);
					// Ancestors are visited nearest first, so an entry the copy lacks takes the
					// closest ancestor's value. The two excluded keys are never inherited.
					foreach (string key in parent.Keys) {
						if (key != TreeNodeService.ClearVector (24620) && key != TreeNodeService.ClearVector (24631)) {
							if (copy [key] == null) {
								copy [key] = parent [key].UncheckStore ();
							}
							else if (key == TreeNodeService.ClearVector (24492) || parent [PdfNames.AA] != null) {
								PdfCosDictionary actions = copy [PdfNames.AA] as PdfCosDictionary;
								if (actions == null) {
									actions = new PdfCosDictionary ();
								}
								PdfCosDictionary parentActions = parent [PdfNames.AA] as PdfCosDictionary;
								foreach (string actionKey in parentActions.Keys) {
									actions [actionKey] = parentActions [actionKey].UncheckStore ();
								}
								if (actions.Count > 0) {
									copy [PdfNames.AA] = actions;
								}
							}
						}
					}
					parent = (parent [PdfNames.Parent] as PdfCosDictionary);
					if (visited.Contains (parent)) {
						parent = null;
					}
				}
				// A T entry holding the full name is written only when a field type was found. A
				// copy with no type anywhere in the walked chain is dropped.
				if (fieldType != "") {
					copy [PdfNames.T] = new PdfCosString (fullName);
				}
				else {
					copy = null;
				}
				result = copy;
			}
			return result;
		}

		/// <summary>
		/// Recursively flattens a field array into collection. A field is descended into when its
		/// first kid is a dictionary that is not a nameless ClearVector(12772)-kind entry.
		/// Otherwise the field is terminal and one PdfField is built for it. Array entries that are
		/// not dictionaries are skipped.
		/// </summary>
		internal static void OrderMenuItem(PdfCosArray fields, PdfFieldCollection collection, bool secondFlag) {
			for (int i = 0; i < fields.Length; i++) {
				PdfCosDictionary field = fields [i] as PdfCosDictionary;
				if (field != null) {
					PdfCosArray kids = field [PdfNames.Kids] as PdfCosArray;
					bool hasChildFields = kids != null && kids.Length != 0;
					if (hasChildFields) {
						PdfCosDictionary firstKid = kids [0] as PdfCosDictionary;
						if (firstKid != null) {
							string kindName = firstKid.SaveTeltanex (TreeNodeService.ClearVector (439), "");
							string name = firstKid.SaveTeltanex (TreeNodeService.ClearVector (24228), "");
							// Only the first kid is inspected. If it is a nameless entry of that
							// kind, the kids are taken as the field's widgets, not child fields.
							if (kindName == TreeNodeService.ClearVector (12772) && name.Length == 0) {
								hasChildFields = false;
							}
						}
						else {
							hasChildFields = false;
						}
					}
					if (hasChildFields) {
						DeviceToken.OrderMenuItem (kids, collection, secondFlag);
					}
					else {
						PdfField pdfField = DeviceToken.CheckVector (field, false, secondFlag);
						collection.CheckVector (pdfField);
					}
				}
			}
		}

		/// <summary>
		/// Expands a dotted name into a chain of new parent dictionaries and returns the topmost
		/// one. Example: "a.b.c" leaves the field with T "c" under a new "b", which sits under a
		/// new "a", and "a" is returned. A name without dots returns the field itself, with T set
		/// to the whole name.
		/// </summary>
		internal static PdfCosDictionary BuildAspect(PdfCosDictionary field) {
			string[] parts = field.SaveTeltanex (TreeNodeService.ClearVector (24228), "").Split (new char[] {
				'.'
			});
			PdfCosDictionary current = field;
			field [PdfNames.T] = new PdfCosString (parts [parts.Length - 1]);
			for (int i = parts.Length - 2; i >= 0; i--) {
				PdfCosDictionaryContainer parent = new PdfCosDictionaryContainer ();
				parent [PdfNames.T] = new PdfCosString (parts [i]);
				current [PdfNames.Parent] = parent;
				PdfCosArray kids = new PdfCosArray ();
				kids.Add (current);
				parent [PdfNames.Kids] = kids;
				current = parent;
			}
			return current;
		}

		/// <summary>
		/// Creates the PdfField subclass that matches the field's type and flags. If the field
		/// alone classifies as Unknown and its Parent is a dictionary, the parent's name, type and
		/// flags replace the field's values. Both flags are passed through unchanged to the
		/// constructor.
		/// </summary>
		internal static PdfField CheckVector(PdfCosDictionary field, bool firstFlag, bool secondFlag) {
			string name = field.SaveTeltanex (TreeNodeService.ClearVector (24228), "");
			string fieldType = field.SaveTeltanex (TreeNodeService.ClearVector (23893), "");
			int fieldFlags = field.CloneActivity (TreeNodeService.ClearVector (24646), 0);
			PdfFieldType pdfFieldType = DeviceToken.NavigateGroup (fieldType, fieldFlags);
			if (pdfFieldType == PdfFieldType.Unknown && field [PdfNames.Parent] != null) {
				PdfCosDictionary parent = field [PdfNames.Parent] as PdfCosDictionary;
				if (parent != null) {
					name = parent.SaveTeltanex (TreeNodeService.ClearVector (24228), "");
					fieldType = parent.SaveTeltanex (TreeNodeService.ClearVector (23893), "");
					fieldFlags = parent.CloneActivity (TreeNodeService.ClearVector (24646), 0);
					pdfFieldType = DeviceToken.NavigateGroup (fieldType, fieldFlags);
				}
			}
			// The name has each ClearVector(24653) substring replaced by ClearVector(24656). An
			// empty result gets a GUID, so every returned field has a non-empty name.
			name = name.Replace (TreeNodeService.ClearVector (24653), TreeNodeService.ClearVector (24656));
			if (name == "") {
				name = Guid.NewGuid ().ToString ();
			}
			PdfField result = null;
			switch (pdfFieldType) {
			case PdfFieldType.TextBox:
				result = new PdfTextBoxField (name, field, firstFlag, secondFlag);
				break;
			case PdfFieldType.PushButton:
				result = new PdfPushButtonField (name, field, firstFlag, secondFlag);
				break;
			case PdfFieldType.CheckBox:
				result = new PdfCheckBoxField (name, field, firstFlag, secondFlag);
				break;
			case PdfFieldType.RadioButton:
				result = new PdfRadioButtonField (name, field, firstFlag, secondFlag);
				break;
			case PdfFieldType.ComboBox:
				result = new PdfComboBoxField (name, field, firstFlag, secondFlag);
				break;
			case PdfFieldType.ListBox:
				result = new PdfListBoxField (name, field, firstFlag, secondFlag);
				break;
			case PdfFieldType.Signature:
				result = new PdfSignatureField (name, field, firstFlag, secondFlag);
				break;
			case PdfFieldType.Unknown:
				result = new PdfField (name, field, firstFlag, secondFlag);
				break;
			}
			return result;
		}

		/// <summary>
		/// Maps a type string and a flags integer to a PdfFieldType, falling back to Unknown. For
		/// the button type, bit 65536 selects PushButton whatever bit 32768 holds. Otherwise bit
		/// 32768 chooses RadioButton over CheckBox. Example: flags 49152 gives RadioButton, while
		/// 98304 gives PushButton. For the choice type, bit 131072 chooses ComboBox over ListBox.
		/// </summary>
		private static PdfFieldType NavigateGroup(string fieldType, int fieldFlags) {
			PdfFieldType pdfFieldType = PdfFieldType.Unknown;
			if (fieldType == TreeNodeService.ClearVector (24659)) {
				pdfFieldType = PdfFieldType.TextBox;
			}
			if (fieldType == TreeNodeService.ClearVector (24666) && (fieldFlags & 65536) == 65536) {
				pdfFieldType = PdfFieldType.PushButton;
			}
			if (fieldType == TreeNodeService.ClearVector (24666) && (fieldFlags & 65536) != 65536 && (fieldFlags & 32768) != 32768) {
				pdfFieldType = PdfFieldType.CheckBox;
			}
			if (fieldType == TreeNodeService.ClearVector (24666) && (fieldFlags & 65536) != 65536 && (fieldFlags & 32768) == 32768) {
				pdfFieldType = PdfFieldType.RadioButton;
			}
			if (fieldType == TreeNodeService.ClearVector (24675) && (fieldFlags & 131072) == 131072) {
				pdfFieldType = PdfFieldType.ComboBox;
			}
			if (fieldType == TreeNodeService.ClearVector (24675) && (fieldFlags & 131072) != 131072) {
				pdfFieldType = PdfFieldType.ListBox;
			}
			if (fieldType == TreeNodeService.ClearVector (24682)) {
				pdfFieldType = PdfFieldType.Signature;
			}
			return pdfFieldType;
		}

		/// <summary>
		/// Returns a replacement font, chosen by the code that TreeNodeStream.OrderNetwork gives
		/// for fontName. Any code other than 1 to 4, or a null or empty name, returns font
		/// unchanged. Cache keys do not include the size, so a cached instance keeps the size of
		/// the call that created it.
		/// </summary>
		internal static PdfFont FindPane(PdfFont font, string fontName, Dictionary<string, object> cache) {
			PdfFont result = font;
			if (!string.IsNullOrEmpty (fontName)) {
				switch (TreeNodeStream.OrderNetwork (fontName)) {
				case 1:
					PdfStandardFont standardFont = font as PdfStandardFont;
					if (standardFont != null) {
						// Faces other than the three listed keep the Helvetica name set here.
						string faceName = TreeNodeService.ClearVector (24691);
						switch (standardFont.FontFace) {
						case PdfStandardFontFace.Helvetica:
							faceName = TreeNodeService.ClearVector (24691);
							break;
						case PdfStandardFontFace.Courier:
							faceName = TreeNodeService.ClearVector (24702);
							break;
						case PdfStandardFontFace.TimesRoman:
							faceName = TreeNodeService.ClearVector (24725);
							break;
						}
						string standardKey = TreeNodeService.ClearVector (24756) + faceName;
						if (cache.ContainsKey (standardKey)) {
							result = (cache [standardKey] as PdfTrueTypeFont);
						}
						else {
							// When no stream is found for the face, result stays as the original
							// font and nothing is cached, so the next call tries the load again.
							Stream fontStream = OtfParser.BuildAspect (faceName, 0);
							if (fontStream != null) {
								PdfTrueTypeFont loadedFont = new PdfTrueTypeFont (fontStream, 0, 10.0, true, true, null);
								loadedFont.Size = font.Size;
								result = loadedFont;
								cache [standardKey] = result;
							}
						}
					}
					else {
						PdfTrueTypeFont trueTypeFont = font as PdfTrueTypeFont;
						// A TrueType font is only replaced when UncheckEmulator is true. Its
						// AllocateClient result is cached under the prefix plus HideNode, so fonts
						// with equal HideNode values share one instance.
						if (trueTypeFont != null && trueTypeFont.UncheckEmulator) {
							string trueTypeKey = TreeNodeService.ClearVector (24756) + trueTypeFont.HideNode;
							if (cache.ContainsKey (trueTypeKey)) {
								result = (cache [trueTypeKey] as PdfTrueTypeFont);
							}
							else {
								result = trueTypeFont.AllocateClient ();
								cache [trueTypeKey] = result;
							}
						}
					}
					break;
				case 2:
					// Cases 2 to 4 keep a font whose SearchDevice is an EmulatorResolver.
					// Otherwise each case uses a single LineProvider, created once from its own
					// ActivityCollection value and then reused from the cache.
					if (font.SearchDevice != null && font.SearchDevice is EmulatorResolver) {
						result = font;
					}
					else if (cache.ContainsKey (TreeNodeService.ClearVector (24859))) {
						result = (cache [TreeNodeService.ClearVector (24859)] as LineProvider);
					}
					else {
						result = new LineProvider (ActivityCollection.queryToken, font.Size);
						cache [TreeNodeService.ClearVector (24859)] = result;
					}
					break;
				case 3:
					if (font.SearchDevice != null && font.SearchDevice is EmulatorResolver) {
						result = font;
					}
					else if (cache.ContainsKey (TreeNodeService.ClearVector (24767))) {
						result = (cache [TreeNodeService.ClearVector (24767)] as LineProvider);
					}
					else {
						result = new LineProvider (ActivityCollection.idDisposed, font.Size);
						cache [TreeNodeService.ClearVector (24767)] = result;
					}
					break;
				case 4:
					if (font.SearchDevice != null && font.SearchDevice is EmulatorResolver) {
						result = font;
					}
					else if (cache.ContainsKey (TreeNodeService.ClearVector (24812))) {
						result = (cache [TreeNodeService.ClearVector (24812)] as LineProvider);
					}
					else {
						result = new LineProvider (ActivityCollection.lastFilter, font.Size);
						cache [TreeNodeService.ClearVector (24812)] = result;
					}
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the widget's normal appearance stream and marks it as a Form. If the widget has
		/// no AP and an annotation is given, SortBookmark(flag) is called and AP is read again in
		/// case the call added it. When AS is non-empty, N is treated as a dictionary of states and
		/// N[AS] is used. Any result that is not a stream gives null.
		/// </summary>
		internal static PdfCosStream RebuildSolution(PdfAnnotation annotation, PdfCosDictionary widget, bool flag) {
			PdfCosStream appearanceStream = null;
			PdfCosDictionary appearance = widget [PdfNames.AP] as PdfCosDictionary;
			if (appearance == null && annotation != null) {
				annotation.SortBookmark (flag);
				appearance = (widget [PdfNames.AP] as PdfCosDictionary);
			}
			if (appearance != null) {
				PdfCosDictionary normalAppearance = appearance [PdfNames.N] as PdfCosDictionary;
				string state = widget.GetKeyValueAsString (PdfNames.AS, "");
				if (state != "" && normalAppearance != null) {
					normalAppearance = (normalAppearance [state] as PdfCosDictionary);
				}
				appearanceStream = (normalAppearance as PdfCosStream);
			}
			if (appearanceStream != null) {
				appearanceStream [PdfNames.Subtype] = PdfNames.Form;
			}
			return appearanceStream;
		}

		/// <summary>
		/// Appends drawing operators to content that paint the widget's appearance stream into its
		/// rectangle, and registers the stream as a form XObject in the page resources. Returns
		/// without writing when the rectangle lacks four numbers, has zero width or height, has no
		/// appearance stream, or has no P page. It also returns early in the empty-field case
		/// below.
		/// </summary>
		internal static void DisableComponent(PdfAnnotation annotation, PdfCosDictionary widget, Stream content, bool skipEmptyFields, bool inlineContent) {
			// With skipEmptyFields set, a field of type ClearVector(24659) whose value is empty is
			// only drawn when MK has a BG or BC array. The value is read from the widget, or from
			// its parent when the type also came from the parent.
			if (skipEmptyFields) {
				string fieldType = "";
				bool fromParent = false;
				if (widget [PdfNames.FT] != null) {
					fieldType = widget.GetKeyValueAsString (PdfNames.FT, "");
				}
				else {
					PdfCosDictionary parent = widget [PdfNames.Parent] as PdfCosDictionary;
					if (parent != null) {
						fieldType = parent.GetKeyValueAsString (PdfNames.FT, "");
						fromParent = true;
					}
				}
				if (fieldType == TreeNodeService.ClearVector (24659)) {
					string fieldValue = "";
					if (widget [PdfNames.V] != null) {
						fieldValue = widget.GetKeyValueAsString (PdfNames.V, "");
						if (fieldValue == "" & fromParent) {
							PdfCosDictionary parentField = widget [PdfNames.Parent] as PdfCosDictionary;
							fieldValue = parentField.GetKeyValueAsString (PdfNames.V, "");
						}
					}
					else if (fromParent) {
						PdfCosDictionary parentField = widget [PdfNames.Parent] as PdfCosDictionary;
						fieldValue = parentField.GetKeyValueAsString (PdfNames.V, "");
					}
					if (fieldValue == "") {
						PdfCosDictionary characteristics = widget [PdfNames.MK] as PdfCosDictionary;
						if (characteristics == null) {
							return;
						}
						PdfCosArray background = characteristics [PdfNames.BG] as PdfCosArray;
						PdfCosArray border = characteristics [PdfNames.BC] as PdfCosArray;
						if (background == null && border == null) {
							return;
						}
					}
				}
			}
			PdfCosArray rect = widget [PdfNames.Rect] as PdfCosArray;
			if (rect == null || rect.Length != 4) {
				return;
			}
			double x1 = rect.GetElementAsNumber (0);
			double y1 = rect.GetElementAsNumber (1);
			double x2 = rect.GetElementAsNumber (2);
			double y2 = rect.GetElementAsNumber (3);
			// The rectangle is normalised so its corner order does not matter. Example: [100 700
			// 300 680] gives left 100, bottom 680, width 200, height 20.
			double left = Math.Min (x1, x2);
			double bottom = Math.Min (y1, y2);
			double width = Math.Abs (x2 - x1);
			double height = Math.Abs (y2 - y1);
			PdfCosStream appearanceStream = DeviceToken.RebuildSolution (annotation, widget, true);
			if (appearanceStream != null && width > 0.0 && height > 0.0) {
				PdfCosDictionary page = widget [PdfNames.P] as PdfCosDictionary;
				if (page == null) {
					return;
				}
				PdfCosDictionary resources = page [PdfNames.Resources] as PdfCosDictionary;
				if (resources == null) {
					// If the page has no Resources, the nearest ancestor's dictionary is used and
					// changed in place. A new dictionary is put on the page only when no ancestor
					// has one.
					PdfCosDictionary node = page;
					PdfCosDictionary inheritedResources = node [PdfNames.Resources] as PdfCosDictionary;
					while (inheritedResources == null) {
						node = (node [PdfNames.Parent] as PdfCosDictionary);
						if (node == null) {
							break;
						}
						inheritedResources = (node [PdfNames.Resources] as PdfCosDictionary);
					}
					if (inheritedResources == null) {
						resources = new PdfCosDictionary ();
						page [PdfNames.Resources] = resources;
					}
					else {
						resources = inheritedResources;
					}
				}
				PdfCosDictionary xObjects = resources [PdfNames.XObject] as PdfCosDictionary;
				if (xObjects == null) {
					xObjects = new PdfCosDictionary ();
					resources [PdfNames.XObject] = xObjects;
				}
				double[] matrixValues = null;
				PdfMatrix matrix = new PdfMatrix ();
				PdfCosArray matrixArray = appearanceStream [PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null) {
					matrixValues = matrixArray.FormatGroup ();
					// A short Matrix is padded with zeros to six values and written back, so the
					// stream and the PdfMatrix built from it agree.
					if (matrixValues.Length < 6) {
						double[] paddedValues = new double[6];
						Array.Copy (matrixValues, paddedValues, matrixValues.Length);
						matrixValues = paddedValues;
						appearanceStream [PdfNames.Matrix] = new PdfCosArray (matrixValues);
					}
					matrix = new PdfMatrix (matrixValues [0], matrixValues [1], matrixValues [2], matrixValues [3], matrixValues [4], matrixValues [5]);
				}
				PdfCosArray boundingBox = appearanceStream [PdfNames.BBox] as PdfCosArray;
				if (boundingBox == null) {
					boundingBox = new PdfCosArray (new double[] {
						0.0,
						0.0,
						1.0,
						1.0
					});
					appearanceStream [PdfNames.BBox] = boundingBox;
				}
				// The BBox is mapped through the appearance matrix, then scaled and shifted so its
				// lower-left corner lands on the rectangle's lower-left corner. Example: box [0 0
				// 100 10] into a 200-by-20 rectangle at (100, 680) gives scale 2,2 and offset
				// 100,680. A zero-width or zero-height box gives a scale of 0 instead of a
				// division by zero.
				double[] box = boundingBox.FormatGroup ();
				box = matrix.TransformRectangle (box [0], box [1], box [2], box [3]);
				double scaleX = box [2] == box [0] ? 0.0 : width / (box [2] - box [0]);
				double scaleY = box [3] == box [1] ? 0.0 : height / (box [3] - box [1]);
				double offsetX = left - box [0] * scaleX;
				double offsetY = bottom - box [1] * scaleY;
				// Seeking to the end makes these operators follow all existing page content.
				content.Seek (0L, SeekOrigin.End);
				LineCollection.ClearVector (content, TreeNodeService.ClearVector (24922));
				LineCollection.UpdateSelection (content, new double[] {
					scaleX,
					0.0,
					0.0,
					scaleY,
					offsetX,
					offsetY
				});
				LineCollection.ClearVector (content, TreeNodeService.ClearVector (24927));
				// Uses the smallest index from 1 whose prefixed name is not already in XObject.
				// Example: with prefix+"1" and prefix+"2" taken, the name is prefix+"3", so
				// existing entries are never overwritten.
				int index = 1;
				string formName = TreeNodeService.ClearVector (24936) + index.ToString ();
				while (xObjects [formName] != null) {
					index++;
					formName = TreeNodeService.ClearVector (24936) + index.ToString ();
				}
				LineCollection.ClearVector (content, formName + TreeNodeService.ClearVector (24943));
				xObjects [formName] = appearanceStream;
			}
		}

		/// <summary>
		/// Works like DisableComponent, with the same early returns and placement arithmetic, but
		/// inlineContent changes two things. RebuildSolution receives the opposite of
		/// inlineContent. When inlineContent is set and the stream has a
		/// PdfCustomNames.namesInstance entry, its decoded bytes are copied straight into content
		/// instead of being referenced as an XObject. In both branches the call ends by writing
		/// ClearVector(24974).
		/// </summary>
		internal static void InsertXmlFile(PdfAnnotation annotation, PdfCosDictionary widget, Stream content, bool skipEmptyFields, bool inlineContent) {
			if (skipEmptyFields) {
				string fieldType = "";
				bool fromParent = false;
				if (widget [PdfNames.FT] != null) {
					fieldType = widget.GetKeyValueAsString (PdfNames.FT, "");
				}
				else {
					PdfCosDictionary parent = widget [PdfNames.Parent] as PdfCosDictionary;
					if (parent != null) {
						fieldType = parent.GetKeyValueAsString (PdfNames.FT, "");
						fromParent = true;
					}
				}
				if (fieldType == TreeNodeService.ClearVector (24659)) {
					string fieldValue = "";
					if (widget [PdfNames.V] != null) {
						fieldValue = widget.GetKeyValueAsString (PdfNames.V, "");
						if (fieldValue == "" & fromParent) {
							PdfCosDictionary parentField = widget [PdfNames.Parent] as PdfCosDictionary;
							fieldValue = parentField.GetKeyValueAsString (PdfNames.V, "");
						}
					}
					else if (fromParent) {
						PdfCosDictionary parentField = widget [PdfNames.Parent] as PdfCosDictionary;
						fieldValue = parentField.GetKeyValueAsString (PdfNames.V, "");
					}
					if (fieldValue == "") {
						PdfCosDictionary characteristics = widget [PdfNames.MK] as PdfCosDictionary;
						if (characteristics == null) {
							return;
						}
						PdfCosArray background = characteristics [PdfNames.BG] as PdfCosArray;
						PdfCosArray border = characteristics [PdfNames.BC] as PdfCosArray;
						if (background == null && border == null) {
							return;
						}
					}
				}
			}
			PdfCosArray rect = widget [PdfNames.Rect] as PdfCosArray;
			if (rect == null || rect.Length != 4) {
				return;
			}
			double x1 = rect.GetElementAsNumber (0);
			double y1 = rect.GetElementAsNumber (1);
			double x2 = rect.GetElementAsNumber (2);
			double y2 = rect.GetElementAsNumber (3);
			double left = Math.Min (x1, x2);
			double bottom = Math.Min (y1, y2);
			double width = Math.Abs (x2 - x1);
			double height = Math.Abs (y2 - y1);
			PdfCosStream appearanceStream = DeviceToken.RebuildSolution (annotation, widget, !inlineContent);
			if (appearanceStream != null && width > 0.0 && height > 0.0) {
				PdfCosDictionary page = widget [PdfNames.P] as PdfCosDictionary;
				if (page == null) {
					return;
				}
				PdfCosDictionary resources = page [PdfNames.Resources] as PdfCosDictionary;
				if (resources == null) {
					PdfCosDictionary node = page;
					PdfCosDictionary inheritedResources = node [PdfNames.Resources] as PdfCosDictionary;
					while (inheritedResources == null) {
						node = (node [PdfNames.Parent] as PdfCosDictionary);
						if (node == null) {
							break;
						}
						inheritedResources = (node [PdfNames.Resources] as PdfCosDictionary);
					}
					if (inheritedResources == null) {
						resources = new PdfCosDictionary ();
						page [PdfNames.Resources] = resources;
					}
					else {
						resources = inheritedResources;
					}
				}
				PdfCosDictionary xObjects = resources [PdfNames.XObject] as PdfCosDictionary;
				if (xObjects == null) {
					xObjects = new PdfCosDictionary ();
					resources [PdfNames.XObject] = xObjects;
				}
				double[] matrixValues = null;
				PdfMatrix matrix = new PdfMatrix ();
				PdfCosArray matrixArray = appearanceStream [PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null) {
					matrixValues = matrixArray.FormatGroup ();
					if (matrixValues.Length < 6) {
						double[] paddedValues = new double[6];
						Array.Copy (matrixValues, paddedValues, matrixValues.Length);
						matrixValues = paddedValues;
						appearanceStream [PdfNames.Matrix] = new PdfCosArray (matrixValues);
					}
					matrix = new PdfMatrix (matrixValues [0], matrixValues [1], matrixValues [2], matrixValues [3], matrixValues [4], matrixValues [5]);
				}
				PdfCosArray boundingBox = appearanceStream [PdfNames.BBox] as PdfCosArray;
				if (boundingBox == null) {
					boundingBox = new PdfCosArray (new double[] {
						0.0,
						0.0,
						1.0,
						1.0
					});
					appearanceStream [PdfNames.BBox] = boundingBox;
				}
				double[] box = boundingBox.FormatGroup ();
				box = matrix.TransformRectangle (box [0], box [1], box [2], box [3]);
				double scaleX = box [2] == box [0] ? 0.0 : width / (box [2] - box [0]);
				double scaleY = box [3] == box [1] ? 0.0 : height / (box [3] - box [1]);
				double offsetX = left - box [0] * scaleX;
				double offsetY = bottom - box [1] * scaleY;
				content.Seek (0L, SeekOrigin.End);
				LineCollection.ClearVector (content, TreeNodeService.ClearVector (24922));
				LineCollection.UpdateSelection (content, new double[] {
					scaleX,
					0.0,
					0.0,
					scaleY,
					offsetX,
					offsetY
				});
				LineCollection.ClearVector (content, TreeNodeService.ClearVector (24927));
				if (inlineContent && appearanceStream [PdfCustomNames.namesInstance] != null) {
					// The appearance matrix is written before the inlined bytes only when
					// matrix.CheckVector is false. The bytes then draw in the same space an
					// XObject reference would give them.
					if (!matrix.CheckVector) {
						LineCollection.UpdateSelection (content, new double[] {
							matrix.M11,
							matrix.M12,
							matrix.M21,
							matrix.M22,
							matrix.TX,
							matrix.TY
						});
						LineCollection.ClearVector (content, TreeNodeService.ClearVector (24956));
					}
					appearanceStream.DecodedStream.WriteTo (content);
					// Fonts used by the inlined bytes must resolve from the page, so each
					// appearance font is copied into the page's Font dictionary. A same-named
					// entry already there is replaced.
					PdfCosDictionary pageFonts = resources [PdfNames.Font] as PdfCosDictionary;
					if (pageFonts == null) {
						pageFonts = new PdfCosDictionary ();
						resources [PdfNames.Font] = pageFonts;
					}
					PdfCosDictionary appearanceResources = appearanceStream [PdfNames.Resources] as PdfCosDictionary;
					PdfCosDictionary appearanceFonts = appearanceResources != null ? appearanceResources [PdfNames.Font] as PdfCosDictionary : null;
					if (appearanceFonts != null)
						foreach (string fontKey in appearanceFonts.Keys) {
							pageFonts [fontKey] = appearanceFonts [fontKey];
						}
				}
				else {
					// Uses the same free-name search as DisableComponent, but the reference is
					// written with the ClearVector(24965) suffix.
					int index = 1;
					string formName = TreeNodeService.ClearVector (24936) + index.ToString ();
					while (xObjects [formName] != null) {
						index++;
						formName = TreeNodeService.ClearVector (24936) + index.ToString ();
					}
					LineCollection.ClearVector (content, formName + TreeNodeService.ClearVector (24965));
					xObjects [formName] = appearanceStream;
				}
				LineCollection.ClearVector (content, TreeNodeService.ClearVector (24974));
			}
		}
	}
}
