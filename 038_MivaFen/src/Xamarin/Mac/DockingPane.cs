/*
 * Helpers for PDF interactive-form dictionaries. They split a merged field and widget into a
 * parent field plus one child widget. They resolve a field's name and fonts through its Parent
 * chain and fold inherited entries into a single dictionary. They build PdfField objects from the
 * FT and Ff entries, swap fonts through a caller-supplied cache, and append widget appearance
 * forms to a page content stream. QuoteDisk walks a Kids tree and sends each terminal dictionary
 * through DeleteView, which calls UncheckPartition to choose the field class. BatchBuildTemplate
 * and SelectComponent both get the appearance form from ConnectRegistry, scale it onto the
 * widget's Rect, and write drawing operators at the end of the given stream.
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

namespace MivaFen.Xamarin.Mac
{
	internal class DockingPane
	{
		/// <summary>
		/// Returns the widget for a field dictionary. A dictionary with no Kids, Subtype Widget and
		/// an empty T is already a bare widget and is returned unchanged; the cast gives null if it
		/// is not a PdfCosDictionaryContainer. Otherwise Kids is replaced by a new one-element
		/// array holding a fresh widget, and the widget-only entries are moved down into it. For
		/// example, {T:(a), Subtype:Widget, Rect, AP} becomes {T:(a), Kids:[w]}, where w holds Type
		/// Annot, Subtype Widget, Parent, Rect and AP.
		/// </summary>
		internal static PdfCosDictionary BatchBuildMenu (PdfCosDictionary fontHeader)
		{
			string s = fontHeader.ExitReference ("Subtype", "");
			string n = fontHeader.ExitReference ("T", "");
			PdfCosDictionaryContainer tresResult = null;
			var kids = fontHeader [PdfNames.Kids] as PdfCosArray;
			if (kids == null && s == "Widget" && n == "") {
				tresResult = fontHeader as PdfCosDictionaryContainer;
				return tresResult;
			}
			// Any Kids array that was already present is replaced here, not appended to.
			kids = new PdfCosArray ();
			fontHeader [PdfNames.Kids] = kids;
			tresResult = new PdfCosDictionaryContainer ();
			tresResult [PdfNames.Type] = PdfNames.Annot;
			tresResult [PdfNames.Subtype] = PdfNames.Widget;
			tresResult [PdfNames.Parent] = fontHeader;
			kids.Add (tresResult);
			ReplaceView ("MK", fontHeader, tresResult);
			ReplaceView ("Rect", fontHeader, tresResult);
			// Moving Subtype overwrites the Widget value set above whenever the source has its own
			// Subtype.
			ReplaceView ("Subtype", fontHeader, tresResult);
			ReplaceView ("BS", fontHeader, tresResult);
			ReplaceView ("OC", fontHeader, tresResult);
			ReplaceView ("P", fontHeader, tresResult);
			ReplaceView ("AS", fontHeader, tresResult);
			ReplaceView ("AP", fontHeader, tresResult);
			ReplaceView ("AA", fontHeader, tresResult);
			ReplaceView ("StructParent", fontHeader, tresResult);
			ReplaceView ("ID", fontHeader, tresResult);
			ReplaceView ("A", fontHeader, tresResult);
			return tresResult;
		}

		/// <summary>
		/// Moves the entry named fontHeader from reasonPosition to messageToken by nulling it in
		/// the source, so it does not stay on both. An absent entry leaves the target as it was,
		/// which keeps the Type and Subtype defaults set by the caller.
		/// </summary>
		static void ReplaceView(string fontHeader, PdfCosDictionary reasonPosition, PdfCosDictionary messageToken)
		{
			PdfCosObject value = reasonPosition [fontHeader];
			if (value != null) {
				reasonPosition [fontHeader] = null;
				messageToken [fontHeader] = value;
			}
		}

		/// <summary>
		/// Returns the dictionary's T, or else the first non-empty T found going up the Parent
		/// chain, or "" if none is found. For example, a widget with no T whose parent has T (name)
		/// yields "name".
		/// </summary>
		internal static string SplitAddin (PdfCosDictionary fontHeader)
		{
			PdfCosDictionary firstParent = fontHeader [PdfNames.Parent] as PdfCosDictionary;
			string currentFieldName = fontHeader.ExitReference ("T", "");

			while (currentFieldName == "" & firstParent != null) {
				currentFieldName = firstParent.ExitReference ("T", "");
				// Stops when a dictionary names itself as Parent, so a one-step loop cannot spin
				// forever.
				if (firstParent == firstParent [PdfNames.Parent])
					break;
				firstParent = firstParent [PdfNames.Parent] as PdfCosDictionary;
			}

			return currentFieldName;
		}

		/// <summary>
		/// Resolves the font resource called reasonPosition. It first checks AP/N/Resources/Font,
		/// then the DR/Font of the dictionary and each ancestor. If a name falls back to a built-in
		/// font it returns a synthesized Type1 font, and if the font was found higher up it caches
		/// it in this dictionary's DR.
		/// </summary>
		internal static PdfCosDictionary DisposeAssistant (PdfCosDictionary fontHeader, string reasonPosition)
		{
			PdfCosDictionary tresResult = null;

			PdfCosDictionary ap = fontHeader [PdfNames.AP] as PdfCosDictionary;
			if (ap != null)
			{
				var n = ap [PdfNames.N] as PdfCosDictionary;
				if (n != null)
				{
					var resources = n [PdfNames.Resources] as PdfCosDictionary;
					if (resources != null)
					{
						var fonts = resources [PdfNames.Font] as PdfCosDictionary;
						if (fonts != null)
						{
							tresResult = fonts [reasonPosition] as PdfCosDictionary;
						}
					}
				}
			}

			// Candidate names are tried in this order, and each pass restarts the upward walk at
			// fontHeader. A substitute such as Helv is still stored below under the requested
			// name.
			var fontNames = new string [] { reasonPosition, "Helv", "ZaDb" };
			var hadParent = false;

			for (int i = 0; ; i++)
			{
				var parent = fontHeader;
				if (tresResult == null)
				{
					// Records visited dictionaries so a cyclic Parent chain ends the walk instead
					// of looping.
					var collectedParents = new HashSet<PdfCosDictionary> ();
					while (parent != null)
					{
						collectedParents.Add (parent);

						var dr = parent [PdfNames.DR] as PdfCosDictionary;
						if (dr != null)
						{
							var fonts = dr [PdfNames.Font] as PdfCosDictionary;
							if (fonts != null)
							{
								tresResult = fonts.CheckStream (fontNames [i], null);
							}
						}

						if (tresResult != null)
							break;

						parent = parent [PdfNames.Parent] as PdfCosDictionary;
						// Becomes true as soon as any pass steps upward, even when a later pass
						// finds the font on fontHeader itself.
						hadParent = true;

						if (collectedParents.Contains (parent))
							break;
					}
				}

				if (tresResult != null)
					break;
				// Ends the search after the last candidate name has been tried.
				if (i == fontNames.Length - 1)
					break;
			}

			if (tresResult == null)
			{
				// When nothing was found, these four names get a Helvetica Type1 font with
				// WinAnsiEncoding, built on the spot and not stored anywhere.
				if (reasonPosition == "ArialUni" || reasonPosition == "TiRo" || reasonPosition == "Helv" || reasonPosition == "ZaDb")
				{
					tresResult = new PdfCosDictionaryContainer ();
					tresResult [PdfNames.Type] = PdfNames.Font;
					tresResult [PdfNames.Subtype] = PdfNames.Type1;
					tresResult [PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					tresResult [PdfNames.BaseFont] = PdfNames.Helvetica;
				}
				else if (reasonPosition == PaneInfo.ReplaceView (24589) || reasonPosition == PaneInfo.ReplaceView (24600))
				{
					tresResult = new PdfCosDictionaryContainer ();
					tresResult [PdfNames.Type] = PdfNames.Font;
					tresResult [PdfNames.Subtype] = PdfNames.Type1;
					tresResult [PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					tresResult [PdfNames.BaseFont] = PdfNames.Courier;
				}
			}
			else if (hadParent)
			{
				var dr = fontHeader [PdfNames.DR] as PdfCosDictionary;
				if (dr == null)
				{
					dr = new PdfCosDictionary ();
					fontHeader [PdfNames.DR] = dr;
				}

				var fonts = dr [PdfNames.Font] as PdfCosDictionary;

				if (fonts == null)
				{
					fonts = new PdfCosDictionary ();
					dr [PdfNames.Font] = fonts;
				}

				fonts [reasonPosition] = tresResult;
			}

			return tresResult;
		}

		/// <summary>
		/// Builds a standalone copy of a field with inherited entries folded in. It walks Parent
		/// upward, stopping at reasonPosition or at a repeat, and prefixes each ancestor's "Fields"
		/// value to a dotted name. For example, own "c", then parent "b", then grandparent "a"
		/// gives "a.b.c". Returns null when no T was found on the field or on any ancestor it
		/// visited.
		/// </summary>
		internal static PdfCosDictionary ToggleServer (PdfCosDictionary fontHeader, PdfCosDictionary reasonPosition)
		{
			if (fontHeader == null)
				return null;

			var tresResult = new PdfCosDictionaryContainer (fontHeader);
			// The copy is detached from its parent, so its inherited entries come only from the
			// loop below.
			tresResult [PdfNames.Parent] = null;

			var currentFullFieldName = fontHeader.ExitReference ("Fields", "");
			var currentFieldName = fontHeader.ExitReference ("T", "");

			var parent = fontHeader [PdfNames.Parent] as PdfCosDictionary;
			var evaluated = new HashSet<PdfCosDictionary> ();

			while (parent != null)
			{
				evaluated.Add (parent);
				// reasonPosition itself is excluded, so neither its name segment nor its entries
				// are taken in.
				if (parent == reasonPosition)
					break;

				if (currentFieldName == "")
				{
					currentFieldName = parent.ExitReference ("T", "");
				}

				var fullFieldName = parent.ExitReference ("Fields", "");
				if (fullFieldName == "")
				{
					// An ancestor with an empty "Fields" value still contributes a segment, a new
					// GUID string, so the dotted name never has an empty part.
					fullFieldName = Guid.NewGuid ().ToString ();
					tresResult [PdfNames.Parent] = new PdfCosString (fullFieldName);
				}

				currentFullFieldName = currentFullFieldName != "" ? fullFieldName + "." + currentFullFieldName : fullFieldName;

				// Only keys still missing on the result are filled, so nearer ancestors take
				// precedence over farther ones. Kids and Parent are never inherited.
				foreach (var key in parent.Keys)
				{
					if (key == "Kids")
						continue;

					if (key == "Parent")
						continue;

					if (tresResult [key] == null)
					{
						tresResult [key] = parent [key].LoadStub ();
					}
					else
					{
						if (key == "AA" || parent [PdfNames.AA] != null)
						{
							var targetAA = tresResult [PdfNames.AA] as PdfCosDictionary;
							if (targetAA == null)
							{
								targetAA = new PdfCosDictionary ();
							}
							var sourceAA = parent [PdfNames.AA] as PdfCosDictionary;
							foreach (var aaKey in sourceAA.Keys)
							{
								targetAA [aaKey] = sourceAA [aaKey].LoadStub ();
							}

							if (targetAA.Count > 0)
							{
								tresResult [PdfNames.AA] = targetAA;
							}
						}
					}
				}

				parent = parent [PdfNames.Parent] as PdfCosDictionary;

				// Revisiting an ancestor ends the walk, which protects against cyclic Parent
				// links.
				if (evaluated.Contains (parent))
					parent = null;
			}

			if (currentFieldName != "")
			{
				tresResult [PdfNames.T] = new PdfCosString (currentFullFieldName);
			}
			else
			{
				tresResult = null;
			}

			return tresResult;
		}

		/// <summary>
		/// Recursively turns an array of field dictionaries into PdfField objects added to
		/// reasonPosition. A dictionary counts as a branch only if its Kids array is non-empty and
		/// its first element is a dictionary that is not an unnamed widget.
		/// </summary>
		internal static void QuoteDisk (PdfCosArray fontHeader, PdfFieldCollection reasonPosition, bool messageToken)
		{
			for (int i = 0; i < fontHeader.Length; i++)
			{
				var item = fontHeader [i] as PdfCosDictionary;
				if (item != null)
				{
					var kids = item [PdfNames.Kids] as PdfCosArray;

					var hasKids = kids != null && kids.Length > 0;
					if (hasKids)
					{
						var firstKidItem = kids [0] as PdfCosDictionary;
						if (firstKidItem != null)
						{
							var subQualifier = firstKidItem.ExitReference ("Subtype", "");
							var currentFieldName = firstKidItem.ExitReference ("Fields", "");

							// Only the first kid is checked. If it is a widget with an empty name,
							// the whole Kids array is treated as this field's widgets, and the
							// dictionary becomes a terminal field.
							if (subQualifier == "Widget" && currentFieldName.Length == 0)
							{
								hasKids = false;
							}
						}
						else
						{
							hasKids = false;
						}
					}

					if (hasKids)
					{
						QuoteDisk (kids, reasonPosition, messageToken);
					}
					else
					{
						// Terminal dictionaries are always built with false as the second
						// argument, while messageToken is passed through unchanged.
						var field = DeleteView (item, false, messageToken);
						reasonPosition.DeleteView (field);
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the parent chain from a dotted "Fields" name. T is set to the last segment, and
		/// one new parent is added per preceding segment, each linked through Parent and a
		/// one-element Kids. The topmost parent is returned. For example, "a.b.c" returns a, with
		/// Kids [b], and b has Kids [the original, T=c]. A name without a dot returns the original
		/// dictionary.
		/// </summary>
		internal static PdfCosDictionary ShowDisk (PdfCosDictionary fontHeader)
		{
			var pathParts = fontHeader.ExitReference ("Fields", "").Split (new char[] { '.' });
			PdfCosDictionary childField = fontHeader;
			fontHeader [PdfNames.T] = new PdfCosString (pathParts [pathParts.Length - 1]);

			for (int i = pathParts.Length - 2; i >= 0; i--)
			{
				var parentField = new PdfCosDictionaryContainer ();

				parentField [PdfNames.T] = new PdfCosString (pathParts [i]);
				childField [PdfNames.Parent] = parentField;
				var kids = new PdfCosArray ();
				kids.Add (childField);
				parentField [PdfNames.Kids] = kids;

				childField = parentField;
			}

			return childField;
		}

		/// <summary>
		/// Builds the PdfField subclass that matches the dictionary's FT and Ff. When these give
		/// Unknown and Parent is a dictionary, the parent's name, FT and Ff are used instead, so a
		/// bare widget kid takes on its field's kind. The object still wraps fontHeader.
		/// </summary>
		internal static PdfField DeleteView (PdfCosDictionary fontHeader, bool reasonPosition, bool messageToken)
		{
			string fieldName = fontHeader.ExitReference ("Fields", "");
			string fieldType = fontHeader.ExitReference ("FT", "");
			var fieldFlags = fontHeader.ExitView ("Ff", 0);
			var type = UncheckPartition (fieldType, fieldFlags);

			if (type == PdfFieldType.Unknown)
			{
				if (fontHeader [PdfNames.Parent] != null)
				{
					var parentFieldDictionary = fontHeader [PdfNames.Parent] as PdfCosDictionary;
					if (parentFieldDictionary != null)
					{
						fieldName = parentFieldDictionary.ExitReference ("Fields", "");
						fieldType = parentFieldDictionary.ExitReference ("FT", "");
						fieldFlags = parentFieldDictionary.ExitView ("Ff", 0);
						type = UncheckPartition (fieldType, fieldFlags);
					}
				}
			}

			// "#2e" is the PDF name escape for '.', so an escaped name is turned back into its
			// dotted form.
			fieldName = fieldName.Replace ("#2e", ".");
			if (fieldName == "")
			{
				// An empty name becomes a GUID, so every field is built with a non-empty name.
				fieldName = Guid.NewGuid ().ToString ();
			}

			PdfField tresResult = null;

			switch (type)
			{
				case PdfFieldType.TextBox:
					tresResult = new PdfTextBoxField (fieldName, fontHeader, reasonPosition, messageToken);
					break;

				case PdfFieldType.PushButton:
					tresResult = new PdfPushButtonField (fieldName, fontHeader, reasonPosition, messageToken);
					break;

				case PdfFieldType.CheckBox:
					tresResult = new PdfCheckBoxField (fieldName, fontHeader, reasonPosition, messageToken);
					break;

				case PdfFieldType.RadioButton:
					tresResult = new PdfRadioButtonField (fieldName, fontHeader, reasonPosition, messageToken);
					break;

				case PdfFieldType.ComboBox:
					tresResult = new PdfComboBoxField (fieldName, fontHeader, reasonPosition, messageToken);
					break;

				case PdfFieldType.ListBox:
					tresResult = new PdfListBoxField (fieldName, fontHeader, reasonPosition, messageToken);
					break;

				case PdfFieldType.Signature:
					tresResult = new PdfSignatureField (fieldName, fontHeader, reasonPosition, messageToken);
					break;

				default:
					tresResult = new PdfField (fieldName, fontHeader, reasonPosition, messageToken);
					break;
			}

			return tresResult;
		}

		/// <summary>
		/// Maps FT plus the Ff bit flags to a field kind; the conditions do not overlap. For Btn,
		/// 65536 set gives a push button whatever the 32768 bit holds, 32768 alone gives a radio
		/// button, and neither gives a check box. For Ch, 131072 set gives a combo box and clear
		/// gives a list box. Any other FT gives Unknown. For example, Btn with Ff 49152 (32768 +
		/// 16384) is a radio button.
		/// </summary>
		static PdfFieldType UncheckPartition (string fontHeader, int reasonPosition)
		{
			var type = PdfFieldType.Unknown;
			if (fontHeader == "Tx")
			{
				type = PdfFieldType.TextBox;
			}

			if (fontHeader == "Btn" && (reasonPosition & (1 << 16)) == (1 << 16))
			{
				type = PdfFieldType.PushButton;
			}

			if (fontHeader == "Btn" && (reasonPosition & (1 << 16)) != (1 << 16) && (reasonPosition & (1 << 15)) != (1 << 15))
			{
				type = PdfFieldType.CheckBox;
			}

			if (fontHeader == "Btn" && (reasonPosition & (1 << 16)) != (1 << 16) && (reasonPosition & (1 << 15)) == (1 << 15))
			{
				type = PdfFieldType.RadioButton;
			}

			if (fontHeader == "Ch" && (reasonPosition & (1 << 17)) == (1 << 17))
			{
				type = PdfFieldType.ComboBox;
			}

			if (fontHeader == "Ch" && (reasonPosition & (1 << 17)) != (1 << 17))
			{
				type = PdfFieldType.ListBox;
			}

			if (fontHeader == "Sig")
			{
				type = PdfFieldType.Signature;
			}

			return type;
		}

		internal static PdfFont UnregisterView (PdfFont fontHeader, string reasonPosition, Dictionary<string, object> messageToken)
		{
			PdfFont tresResult = fontHeader;
			if (!string.IsNullOrEmpty (reasonPosition))
			{
				var q = StreamInfo.BatchBuildMenu (reasonPosition);
				switch (q)
				{
					case 1:
						// A standard font maps to a named font loaded through OtfParser. Faces not
						// listed keep the initial name, and if loading yields null the original
						// font is kept.
						var std14 = fontHeader as PdfStandardFont;
						if (std14 != null)
						{
							string fontFaceName = "DejaVuSerif";
							switch (std14.FontFace)
							{
								case PdfStandardFontFace.Helvetica:
									fontFaceName = "DejaVuSerif";
									break;
								case PdfStandardFontFace.Courier:
									fontFaceName = "DejaVuSerifCondensed";
									break;
								case PdfStandardFontFace.TimesRoman:
									fontFaceName = "DejaVuSans";
									break;
							}

							if (messageToken.ContainsKey (".std14" + fontFaceName))
							{
								// A cached font keeps the Size it was created with, and that Size
								// is not updated from fontHeader.
								tresResult = messageToken [".std14" + fontFaceName] as PdfTrueTypeFont;
							}
							else
							{
								var fileStream = OtfParser.ShowDisk (fontFaceName, 0);
								if (fileStream != null)
								{
									tresResult = new PdfTrueTypeFont (fileStream, 0, 10, true, true, null);
									tresResult.Size = fontHeader.Size;
									messageToken [".std14" + fontFaceName] = tresResult;
								}
							}
						}
						else
						{
							var r = fontHeader as PdfTrueTypeFont;
							// A TrueType font with CleanEditor set is swapped for
							// r.ChangeConfig(), cached per FreeNetwork. Other fonts in this
							// category stay unchanged.
							if (r != null && r.CleanEditor)
							{
								if (messageToken.ContainsKey (".std14" + r.FreeNetwork))
								{
									tresResult = messageToken [".std14" + r.FreeNetwork] as PdfTrueTypeFont;
								}
								else
								{
									tresResult = r.ChangeConfig ();
									messageToken [".std14" + r.FreeNetwork] = tresResult;
								}
							}
						}
						break;

					case 3:
						// Fonts whose RebuildFunction is an AddinAttribute are kept as they are.
						// Otherwise, this case and the two below share one DialogStream per cache
						// key, each built from a different GroupInfo value.
						if (fontHeader.RebuildFunction != null && fontHeader.RebuildFunction is AddinAttribute)
						{
							tresResult = fontHeader;
						}
						else
						{
							if (messageToken.ContainsKey ("InlineGraphicsFontRatio"))
							{
								tresResult = messageToken ["InlineGraphicsFontRatio"] as DialogStream;
							}
							else
							{
								tresResult = new DialogStream (GroupInfo.nextKeywords, fontHeader.Size);
								messageToken ["InlineGraphicsFontRatio"] = tresResult;
							}
						}
						break;

					case 4:
						if (fontHeader.RebuildFunction != null && fontHeader.RebuildFunction is AddinAttribute)
						{
							tresResult = fontHeader;
						}
						else
						{
							if (messageToken.ContainsKey ("InlineGraphicsFontBar"))
							{
								tresResult = messageToken ["InlineGraphicsFontBar"] as DialogStream;
							}
							else
							{
								tresResult = new DialogStream (GroupInfo.childSession, fontHeader.Size);
								messageToken ["InlineGraphicsFontBar"] = tresResult;
							}
						}
						break;

					case 2:
						if (fontHeader.RebuildFunction != null && fontHeader.RebuildFunction is AddinAttribute)
						{
							tresResult = fontHeader;
						}
						else
						{
							if (messageToken.ContainsKey ("InlineGraphicsFont"))
							{
								tresResult = messageToken ["InlineGraphicsFont"] as DialogStream;
							}
							else
							{
								tresResult = new DialogStream (GroupInfo.activeFilter, fontHeader.Size);
								messageToken ["InlineGraphicsFont"] = tresResult;
							}
						}
						break;

				}

			}

			return tresResult;
		}

		/// <summary>
		/// Returns the normal appearance stream of the widget reasonPosition, or null. With no AP
		/// and a non-null annotation, ExitView(messageToken) is called and AP is read again.
		/// </summary>
		internal static PdfCosStream ConnectRegistry (PdfAnnotation fontHeader, PdfCosDictionary reasonPosition, bool messageToken)
		{
			PdfCosStream tresResult = null;

			var ap = reasonPosition [PdfNames.AP] as PdfCosDictionary;

			if (ap == null)
			{
				if (fontHeader != null)
				{
					fontHeader.ExitView (messageToken);
					ap = reasonPosition [PdfNames.AP] as PdfCosDictionary;
				}
			}

			if (ap != null)
			{
				var n = ap [PdfNames.N] as PdfCosDictionary;
				var asName = reasonPosition.GetKeyValueAsString (PdfNames.AS, "");
				// A non-empty AS means N is a dictionary of states, so the stream is the entry
				// named by AS.
				if (asName != "" && n != null)
				{
					n = n [asName] as PdfCosDictionary;
				}

				tresResult = n as PdfCosStream;
			}

			// The stream is marked as a Form in place so it can be drawn as a form XObject.
			if (tresResult != null)
				tresResult [PdfNames.Subtype] = PdfNames.Form;

			return tresResult;
		}

		/// <summary>
		/// Appends one widget's appearance to the content stream messageToken as a scaled form
		/// XObject. When outputHeader is true, a text field is skipped if it has no value of its
		/// own or from its parent, and has neither an MK background nor an MK border colour.
		/// </summary>
		internal static void BatchBuildTemplate (PdfAnnotation fontHeader, PdfCosDictionary reasonPosition, Stream messageToken, bool outputHeader, bool dataList)
		{
			if (outputHeader)
			{
				string fieldType = "";
				bool hasParent = false;
				if (reasonPosition [PdfNames.FT] != null)
				{
					fieldType = reasonPosition.GetKeyValueAsString (PdfNames.FT, "");
				}
				else
				{
					var parentField = reasonPosition [PdfNames.Parent] as PdfCosDictionary;
					if (parentField != null)
					{
						fieldType = parentField.GetKeyValueAsString (PdfNames.FT, "");
						hasParent = true;
					}
				}

				if (fieldType == "Tx")
				{
					string preRender = "";
					if (reasonPosition [PdfNames.V] != null)
					{
						preRender = reasonPosition.GetKeyValueAsString (PdfNames.V, "");
						if (preRender == "" & hasParent)
						{
							preRender = (reasonPosition [PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString (PdfNames.V, "");
						}
					}
					else if (hasParent)
					{
						preRender = (reasonPosition [PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString (PdfNames.V, "");
					}

					if (preRender == "")
					{
						var mk = reasonPosition [PdfNames.MK] as PdfCosDictionary;
						if (mk == null)
							return;
						var mkBG = mk [PdfNames.BG] as PdfCosArray;
						var mkBC = mk [PdfNames.BC] as PdfCosArray;
						if (mkBG == null && mkBC == null)
							return;
					}
				}
			}

			// Rect must have exactly four numbers. Corners are normalized, so [300 250 100 200]
			// and [100 200 300 250] both give x=100, y=200, w=200, h=50.
			var r = reasonPosition [PdfNames.Rect] as PdfCosArray;
			if (r == null || r.Length != 4)
				return;
			var x0 = r.GetElementAsNumber (0);
			var y0 = r.GetElementAsNumber (1);
			var x1 = r.GetElementAsNumber (2);
			var y1 = r.GetElementAsNumber (3);
			var x = Math.Min (x0, x1);
			var y = Math.Min (y0, y1);
			var w = Math.Abs (x1 - x0);
			var h = Math.Abs (y1 - y0);

			var formXObject = ConnectRegistry (fontHeader, reasonPosition, true);

			if (formXObject != null && w > 0 && h > 0)
			{
				// Resources are searched up the page tree's Parent chain. If none is found
				// anywhere, a new dictionary is attached to the page itself.
				var page = reasonPosition [PdfNames.P] as PdfCosDictionary;
				var resources = page [PdfNames.Resources] as PdfCosDictionary;

				if (resources == null)
				{
					var p = page;
					var r1 = p [PdfNames.Resources] as PdfCosDictionary;
					while (r1 == null)
					{
						p = p [PdfNames.Parent] as PdfCosDictionary;
						if (p == null)
							break;
						r1 = p [PdfNames.Resources] as PdfCosDictionary;
					}
					if (r1 == null)
					{
						resources = new PdfCosDictionary ();
						page [PdfNames.Resources] = resources;
					}
					else
					{
						resources = r1;
					}
				}

				var resourcesXObject = resources [PdfNames.XObject] as PdfCosDictionary;
				if (resourcesXObject == null)
				{
					resourcesXObject = new PdfCosDictionary ();
					resources [PdfNames.XObject] = resourcesXObject;
				}

				double[] matrixElements = null;
				var formMatrix = new PdfMatrix ();

				var formMatrix1 = formXObject [PdfNames.Matrix] as PdfCosArray;
				if (formMatrix1 != null)
				{
					matrixElements = formMatrix1.ResolveAssistant ();
					// A short Matrix is padded with zeros to six values and written back, so the
					// six-element PdfMatrix constructor can be used.
					if (matrixElements.Length < 6)
					{
						var tempElements = new double[6];
						Array.Copy (matrixElements, tempElements, matrixElements.Length);
						matrixElements = tempElements;
						formXObject [PdfNames.Matrix] = new PdfCosArray (matrixElements);
					}

					formMatrix = new PdfMatrix (matrixElements [0], matrixElements [1], matrixElements [2], matrixElements [3], matrixElements [4], matrixElements [5]);
				}

				var formBBox = formXObject [PdfNames.BBox] as PdfCosArray;

				if (formBBox == null)
				{
					formBBox = new PdfCosArray (new double[] { 0, 0, 1, 1 });
					formXObject [PdfNames.BBox] = formBBox;
				}

				var boundingBox = formBBox.ResolveAssistant ();
				// BBox is mapped through Matrix so the scale fits the form's displayed extent to
				// Rect. For example, BBox [0 0 100 25] with identity Matrix and the Rect above
				// gives sx=2, sy=2, tx=100, ty=200. A zero-width extent gives a scale of 0.
				boundingBox = formMatrix.TransformRectangle (boundingBox [0], boundingBox [1], boundingBox [2], boundingBox [3]);

				double sx = boundingBox [2] == boundingBox [0] ? 0 : w / (boundingBox [2] - boundingBox [0]);
				double sy = boundingBox [3] == boundingBox [1] ? 0 : h / (boundingBox [3] - boundingBox [1]);
				double tx = x - boundingBox [0] * sx;
				double ty = y - boundingBox [1] * sy;

				// Drawing commands are always appended after any existing content.
				messageToken.Seek (0, SeekOrigin.End);

				OutlineSettings.ReplaceView (messageToken, "q"); // Save Graphics State

				OutlineSettings.SplitAddin (messageToken, new double[] { sx, 0, 0, sy, tx, ty });
				OutlineSettings.ReplaceView (messageToken, "cm"); // Concat Matrix

				// Picks the first unused BgFrmX name; with BgFrmX1 and BgFrmX2 already taken, the
				// result is BgFrmX3.
				var i = 1;
				var currentName = "BgFrmX" + i.ToString ();
				while (resourcesXObject [currentName] != null)
				{
					i++;
					currentName = "BgFrmX" + i.ToString ();
				}
				OutlineSettings.ReplaceView (messageToken, currentName + " Do");  // Do XObject
				OutlineSettings.ReplaceView (messageToken, "Q"); // Restore Graphics State

				// The form is registered only after its name has been written, under the same name
				// the Do operator refers to.
				resourcesXObject [currentName] = formXObject;
			}
		}

		/// <summary>
		/// Does the same as BatchBuildTemplate, except that ConnectRegistry receives !dataList.
		/// When dataList is set and the appearance has a variableList entry, the appearance content
		/// is written inline instead of being referenced as an XObject.
		/// </summary>
		internal static void SelectComponent (PdfAnnotation fontHeader, PdfCosDictionary reasonPosition, Stream messageToken, bool outputHeader, bool dataList)
		{
			if (outputHeader)
			{
				string fieldType = "";
				bool fromParent = false;
				if (reasonPosition [PdfNames.FT] != null)
				{
					fieldType = reasonPosition.GetKeyValueAsString (PdfNames.FT, "");
				}
				else
				{
					var ownerField = reasonPosition [PdfNames.Parent] as PdfCosDictionary;
					if (ownerField != null)
					{
						fieldType = ownerField.GetKeyValueAsString (PdfNames.FT, "");
						fromParent = true;
					}
				}

				if (fieldType == "Tx")
				{
					string fieldValue = "";
					if (reasonPosition [PdfNames.V] != null)
					{
						fieldValue = reasonPosition.GetKeyValueAsString (PdfNames.V, "");
						if (fieldValue == "" & fromParent)
						{
							fieldValue = (reasonPosition [PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString (PdfNames.V, "");
						}
					}
					else if (fromParent)
					{
						fieldValue = (reasonPosition [PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString (PdfNames.V, "");
					}

					if (fieldValue == "")
					{
						var appearanceCharacteristics = reasonPosition [PdfNames.MK] as PdfCosDictionary;
						if (appearanceCharacteristics == null)
							return;
						var background = appearanceCharacteristics [PdfNames.BG] as PdfCosArray;
						var border = appearanceCharacteristics [PdfNames.BC] as PdfCosArray;
						if (background == null && border == null)
							return;
					}
				}
			}

			var rect = reasonPosition [PdfNames.Rect] as PdfCosArray;
			if (rect == null || rect.Length != 4)
				return;
			var left = rect.GetElementAsNumber (0);
			var bottom = rect.GetElementAsNumber (1);
			var right = rect.GetElementAsNumber (2);
			var top = rect.GetElementAsNumber (3);
			var originX = Math.Min (left, right);
			var originY = Math.Min (bottom, top);
			var width = Math.Abs (right - left);
			var height = Math.Abs (top - bottom);

			var appearance = ConnectRegistry (fontHeader, reasonPosition, !dataList);

			if (appearance != null && width > 0 && height > 0)
			{
				var pageDictionary = reasonPosition [PdfNames.P] as PdfCosDictionary;
				var pageResources = pageDictionary [PdfNames.Resources] as PdfCosDictionary;

				if (pageResources == null)
				{
					var node = pageDictionary;
					var inherited = node [PdfNames.Resources] as PdfCosDictionary;
					while (inherited == null)
					{
						node = node [PdfNames.Parent] as PdfCosDictionary;
						if (node == null)
							break;
						inherited = node [PdfNames.Resources] as PdfCosDictionary;
					}
					if (inherited == null)
					{
						pageResources = new PdfCosDictionary ();
						pageDictionary [PdfNames.Resources] = pageResources;
					}
					else
					{
						pageResources = inherited;
					}
				}

				var xObjects = pageResources [PdfNames.XObject] as PdfCosDictionary;
				if (xObjects == null)
				{
					xObjects = new PdfCosDictionary ();
					pageResources [PdfNames.XObject] = xObjects;
				}

				var appearanceMatrix = new PdfMatrix ();

				var matrixArray = appearance [PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null)
				{
					var values = matrixArray.ResolveAssistant ();
					if (values.Length < 6)
					{
						var padded = new double[6];
						Array.Copy (values, padded, values.Length);
						values = padded;
						appearance [PdfNames.Matrix] = new PdfCosArray (values);
					}

					appearanceMatrix = new PdfMatrix (values [0], values [1], values [2], values [3], values [4], values [5]);
				}

				var bboxArray = appearance [PdfNames.BBox] as PdfCosArray;

				if (bboxArray == null)
				{
					bboxArray = new PdfCosArray (new double[] { 0, 0, 1, 1 });
					appearance [PdfNames.BBox] = bboxArray;
				}

				var box = bboxArray.ResolveAssistant ();
				box = appearanceMatrix.TransformRectangle (box [0], box [1], box [2], box [3]);

				double scaleX = box [2] == box [0] ? 0 : width / (box [2] - box [0]);
				double scaleY = box [3] == box [1] ? 0 : height / (box [3] - box [1]);
				double offsetX = originX - box [0] * scaleX;
				double offsetY = originY - box [1] * scaleY;

				messageToken.Seek (0, SeekOrigin.End);

				OutlineSettings.ReplaceView (messageToken, "q"); // Save Graphics State

				OutlineSettings.SplitAddin (messageToken, new double[] { scaleX, 0, 0, scaleY, offsetX, offsetY });
				OutlineSettings.ReplaceView (messageToken, "cm"); // Concat Matrix

				if (dataList && appearance [PdfCustomNames.variableList] != null)
				{
					// When appearanceMatrix.DeleteView is false, the form's own six matrix values
					// are written first, followed by the operator string from PaneInfo.
					if (!appearanceMatrix.DeleteView)
					{
						OutlineSettings.SplitAddin (messageToken, new double[] { appearanceMatrix.M11, appearanceMatrix.M12, appearanceMatrix.M21, appearanceMatrix.M22, appearanceMatrix.TX, appearanceMatrix.TY });
						OutlineSettings.ReplaceView (messageToken, PaneInfo.ReplaceView (24956));
					}

					appearance.DecodedStream.WriteTo (messageToken);

					var pageFonts = pageResources [PdfNames.Font] as PdfCosDictionary;
					if (pageFonts == null)
					{
						pageFonts = new PdfCosDictionary ();
						pageResources [PdfNames.Font] = pageFonts;
					}

					// Fonts used by the inlined content are copied into the page's Font resources,
					// so their names resolve there. An existing page font with the same key is
					// overwritten.
					var appearanceFonts = (appearance [PdfNames.Resources] as PdfCosDictionary) [PdfNames.Font] as PdfCosDictionary;
					foreach (var fontKey in appearanceFonts.Keys)
					{
						pageFonts [fontKey] = appearanceFonts [fontKey];
					}
				}
				else
				{
					var index = 1;
					var xObjectName = "BgFrmX" + index.ToString ();
					while (xObjects [xObjectName] != null)
					{
						index++;
						xObjectName = "BgFrmX" + index.ToString ();
					}
					// Otherwise the form gets the first free BgFrmX name, and that name is written
					// followed by a string from PaneInfo.
					OutlineSettings.ReplaceView (messageToken, xObjectName + PaneInfo.ReplaceView (24965));

					xObjects [xObjectName] = appearance;
				}

				// A closing string from PaneInfo is written on both branches, after the "q" and
				// "cm" written above.
				OutlineSettings.ReplaceView (messageToken, PaneInfo.ReplaceView (24974));
			}
		}
	}
}
