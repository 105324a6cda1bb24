/*
 * Reads and rewrites PDF AcroForm field and widget dictionaries, then turns them into field
 * objects and page content. ConnectPlugin and PublishFile reshape the field tree, ResolveSymbol,
 * CheckLine and GenerateServer resolve values inherited through the /Parent chain, and
 * ExitAssembly walks a field array into a PdfFieldCollection using ShowCommand and PrintActivity
 * to pick the field class. ViewSelection swaps a font for a substitute held in a caller-owned
 * cache. CopyAction picks a widget's normal appearance stream, and ProcessCondition and
 * FormatBitmap draw that stream into a content stream through the page's XObject resources.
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

namespace MivaFen.Uwp
{
	/// <summary>
	/// Holds only static helpers that share no state; the constructor sets nothing.
	/// </summary>
	internal class MenuAttribute
	{
		public MenuAttribute()
		{
		}

		/// <summary>
		/// Returns the widget annotation for a field. If the dictionary is a bare widget, it is
		/// returned itself. Otherwise a new widget child is created and the widget-only entries are
		/// moved onto it, so field and widget end up as separate dictionaries.
		/// </summary>
		internal static PdfCosDictionary ConnectPlugin(PdfCosDictionary dict)
		{
			var type = dict.DeployWindow("/Subtype", string.Empty);
			var ftValue = dict.DeployWindow("/FT", string.Empty);

			PdfCosDictionaryContainer widgetAnnotation = null;
			var kidsArray = dict[PdfNames.Kids] as PdfCosArray;

			// The dictionary counts as a pure widget only with no /Kids array, /Subtype /Widget
			// and no /FT. A merged field plus widget, such as one that has /FT, takes the split
			// path.
			if (kidsArray == null && type == "/Widget" && ftValue == string.Empty)
			{
				widgetAnnotation = dict as PdfCosDictionaryContainer;
			}
			else
			{
				// This array replaces whatever was stored under /Kids, so the new widget becomes
				// the field's only kid.
				kidsArray = new PdfCosArray();
				dict[PdfNames.Kids] = kidsArray;
				widgetAnnotation = new PdfCosDictionaryContainer();
				widgetAnnotation[PdfNames.Type] = PdfNames.Annot;
				widgetAnnotation[PdfNames.Subtype] = PdfNames.Widget;
				widgetAnnotation[PdfNames.Parent] = dict;

				kidsArray.Add(widgetAnnotation);

				// Each listed key is moved from the field to the widget. Keys the field lacks are
				// skipped, so the widget only receives entries that existed.
				Disable("/Type", dict, widgetAnnotation);
				Disable("/Subtype", dict, widgetAnnotation);
				Disable("/Rect", dict, widgetAnnotation);
				Disable("/AP", dict, widgetAnnotation);
				Disable("/A", dict, widgetAnnotation);
				Disable("/AA", dict, widgetAnnotation);
				Disable("/AS", dict, widgetAnnotation);
				Disable("/F", dict, widgetAnnotation);
				Disable("/MK", dict, widgetAnnotation);
				Disable("/BS", dict, widgetAnnotation);
				Disable("/P", dict, widgetAnnotation);
			}

			return widgetAnnotation;
		}

		/// <summary>
		/// Moves one entry from one dictionary to another. The source entry is cleared and the same
		/// object is stored in the target. Nothing happens when the source holds null.
		/// </summary>
		private static void Disable(string name, PdfCosDictionary from, PdfCosDictionary to)
		{
			var obj = from[name];
			if (obj != null)
			{
				from[name] = null;
				to[name] = obj;
			}
		}

		/// <summary>
		/// Finds the /DA value by checking the dictionary and then each /Parent up the chain. It
		/// stops at the first non-empty result. Returns an empty string when no level has one.
		/// </summary>
		internal static string ResolveSymbol(PdfCosDictionary dict)
		{
			var parentDict = dict[PdfNames.Parent] as PdfCosDictionary;

			var daValue = dict.DeployWindow("/DA", string.Empty);
			while (daValue == string.Empty && parentDict is { })
			{
				daValue = parentDict.DeployWindow("/DA", string.Empty);
				// A dictionary that names itself as /Parent would repeat forever, so the walk
				// stops there. Longer cycles are not checked here.
				if (parentDict == parentDict[PdfNames.Parent])
				{
					break;
				}

				parentDict = parentDict[PdfNames.Parent] as PdfCosDictionary;
			}

			return daValue;
		}

		/// <summary>
		/// Looks up the font dictionary for fontName. It first checks the normal appearance's
		/// /Resources /Font, then each /DR /Font up the /Parent chain. After that it tries two
		/// fallback names, and finally builds a standard font for a few known names. Returns null
		/// when nothing matches.
		/// </summary>
		internal static PdfCosDictionary CheckLine(PdfCosDictionary dict, string fontName)
		{
			PdfCosDictionary font = null;

			var apDict = dict[PdfNames.AP] as PdfCosDictionary;
			if (apDict != null)
			{
				var nDict = apDict[PdfNames.N] as PdfCosDictionary;
				if (nDict != null)
				{
					var resourcesDict = nDict[PdfNames.Resources] as PdfCosDictionary;
					if (resourcesDict != null)
					{
						var fontDict = resourcesDict[PdfNames.Font] as PdfCosDictionary;
						if (fontDict != null)
						{
							font = fontDict[fontName] as PdfCosDictionary;
						}
					}
				}
			}

			// Names are tried in this order. Each pass repeats the whole parent walk from dict
			// before the next name is tried.
			var fontNames = new string[] { fontName, "/Helv", "/Helvetica" };
			var fontNamesIndex = 0;
			var parentResourceDictFound = false;

			do
			{
				var currentDict = dict;
				if (font is null)
				{
					// Every dictionary visited is recorded here. If a /Parent points back to one
					// already seen, the walk ends instead of looping.
					var loopDefenseHashSet = new HashSet<PdfCosDictionary>();

					while (currentDict is { })
					{
						var dsAdded = loopDefenseHashSet.Add(currentDict);

						var resourcesDict = currentDict[PdfNames.DR] as PdfCosDictionary;
						if (resourcesDict is { })
						{
							var fontDict = resourcesDict[PdfNames.Font] as PdfCosDictionary;
							if (fontDict is { })
							{
								font = fontDict.Show(fontNames[fontNamesIndex], null);
							}
						}

						if (font is { })
						{
							break;
						}

						currentDict = currentDict[PdfNames.Parent] as PdfCosDictionary;
						// Set as soon as the walk steps above dict in any pass. It stays true even
						// if a later name is then found in dict's own /DR.
						parentResourceDictFound = true;

						// The dictionary cannot be its own parent
						if (loopDefenseHashSet.Contains(currentDict))
						{
							break;
						}
					}
				}

				if (font is { })
				{
					break;
				}

				// The loop ends after the third name. A font found in the /AP resources skips all
				// walks, because font is already set.
				fontNamesIndex++;
			} while (fontNamesIndex != fontNames.Length);

			// The built-in dictionaries are only made for the listed names. Any other unresolved
			// name returns null.
			if (font is null)
			{
				if (fontName == "/Arial"
					|| fontName == "/ArialMT"
					|| fontName == "/Helv"
					|| fontName == "/Helvetica")
				{
					font = new PdfCosDictionaryContainer();
					font[PdfNames.Type] = PdfNames.Font;
					font[PdfNames.Subtype] = PdfNames.Type1;
					font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					font[PdfNames.BaseFont] = PdfNames.Helvetica;
				}
				else if (fontName == "/Cour"
					|| fontName == "/Courier")
				{
					font = new PdfCosDictionaryContainer();
					font[PdfNames.Type] = PdfNames.Font;
					font[PdfNames.Subtype] = PdfNames.Type1;
					font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					font[PdfNames.BaseFont] = PdfNames.Courier;
				}
			}
			else if (parentResourceDictFound)
			{
				// put font into the local /DR resources
				var defaultResourcesDict = dict[PdfNames.DR] as PdfCosDictionary;
				// A font found through a parent is stored in dict's own /DR /Font, creating both
				// levels if missing. It is stored under fontName even when a fallback name
				// matched.
				if (defaultResourcesDict is null)
				{
					defaultResourcesDict = new PdfCosDictionary();
					dict[PdfNames.DR] = defaultResourcesDict;
				}

				var fontDict = defaultResourcesDict[PdfNames.Font] as PdfCosDictionary;
				if (fontDict is null)
				{
					fontDict = new PdfCosDictionary();
					defaultResourcesDict[PdfNames.Font] = fontDict;
				}

				fontDict[fontName] = font;
			}

			return font;
		}

		/// <summary>
		/// Returns a shallow copy of a field with inherited data flattened in. Missing entries are
		/// copied from each ancestor up to, but not including, parent. /T becomes the dotted full
		/// name. Returns null for a null input or when no level supplies /FT.
		/// </summary>
		internal static PdfCosDictionary GenerateServer(PdfCosDictionary dict, PdfCosDictionary parent)
		{
			if (dict is null)
			{
				return null;
			}

			// create shallow copy of field to be inherited
			var childDict = new PdfCosDictionaryContainer(dict);
			// The copy starts detached. /Parent is set again below only when an ancestor has no
			// /T.
			childDict[PdfNames.Parent] = null;

			var completeName = dict.DeployWindow("/T", string.Empty);
			var ftValue = dict.DeployWindow("/FT", string.Empty);

			var parentFieldDict = dict[PdfNames.Parent] as PdfCosDictionary;
			var parentFieldDictHashSet = new HashSet<PdfCosDictionary>();

			while (parentFieldDict is { })
			{
				var dsAdded = parentFieldDictHashSet.Add(parentFieldDict);

				// The walk ends on reaching the given parent, so that ancestor and those above it
				// contribute neither name parts nor entries.
				if (parentFieldDict == parent)
				{
					break;
				}

				if (ftValue == string.Empty)
				{
					// inherit FT only for actual field
					ftValue = parentFieldDict.DeployWindow("/FT", string.Empty);
				}

				var key = parentFieldDict.DeployWindow("/T", string.Empty);
				// An ancestor without /T gets a fresh Guid name segment, and the copy's /Parent is
				// set to a string holding that key.
				if (key == string.Empty)
				{
					key = Guid.NewGuid().ToString();
					childDict[PdfNames.Parent] = new PdfCosString(key);
				}

				// Names are prepended. For a child /T "b" under parents "a" then "root", the
				// result is "b", then "a.b", then "root.a.b".
				completeName = string.IsNullOrEmpty(completeName) ? key : key + "." + completeName;

				foreach (string entryKey in parentFieldDict.Keys)
				{
					if (entryKey != "/Kids" && entryKey != "/Parent")
					{
						// Child entries win. An ancestor's value is copied, via ProcessMemory,
						// only when the copy has no value for that key yet.
						if (childDict[entryKey] is null)
						{
							childDict[entryKey] = parentFieldDict[entryKey].ProcessMemory();
						}
						else if (entryKey == "/AA" || parentFieldDict[PdfNames.AA] is { })
						{
							// effectively merge additional actions dictionaries
							var aaDict = childDict[PdfNames.AA] as PdfCosDictionary;
							if (aaDict is null)
							{
								aaDict = new PdfCosDictionary();
							}

							var parentAADict = parentFieldDict[PdfNames.AA] as PdfCosDictionary;
							foreach (string aaKey in parentAADict.Keys)
							{
								aaDict[aaKey] = parentAADict[aaKey].ProcessMemory();
							}

							if (aaDict.Count > 0)
							{
								childDict[PdfNames.AA] = aaDict;
							}
						}
					}
				}

				parentFieldDict = parentFieldDict[PdfNames.Parent] as PdfCosDictionary;

				// A /Parent already visited ends the walk, which stops cycles in the tree.
				if (parentFieldDictHashSet.Contains(parentFieldDict))
				{
					parentFieldDict = null;
				}
			}

			// Without any /FT the dictionary is not treated as a field and null is returned.
			if (ftValue != string.Empty)
			{
				childDict[PdfNames.T] = new PdfCosString(completeName);
			}
			else
			{
				childDict = null;
			}

			return childDict;
		}

		/// <summary>
		/// Walks a field array recursively and adds one field object per terminal field to fields.
		/// Non-dictionary entries are skipped.
		/// </summary>
		internal static void ExitAssembly(PdfCosArray fieldArray, PdfFieldCollection fields, bool savePartialName)
		{
			for (var i = 0; i < fieldArray.Length; i++)
			{
				if (fieldArray[i] is PdfCosDictionary fieldDict)
				{
					var kidsArray = fieldDict[PdfNames.Kids] as PdfCosArray;

					var checkKids = kidsArray is { } && kidsArray.Length > 0;

					// check if kids contains annotations, ie widget annotation without T
					if (checkKids)
					{
						if (kidsArray[0] is PdfCosDictionary kidsDict)
						{
							var type = kidsDict.DeployWindow("/Subtype", string.Empty);
							var name = kidsDict.DeployWindow("/T", string.Empty);

							// Only the first kid is inspected. If it is a widget with no /T, the
							// kids are widgets of this field, so the field itself is terminal and
							// is created here rather than descended into.
							if (type == "/Widget" && name.Length == 0)
							{
								checkKids = false;
							}
						}
						else
						{
							checkKids = false;
						}
					}

					if (checkKids)
					{
						ExitAssembly(kidsArray, fields, savePartialName);
					}
					else
					{
						// Fields built here are created with ensureVisible false.
						var field = ShowCommand(fieldDict, false, savePartialName);
						fields.ShowCommand(field);
					}
				}
			}
		}

		/// <summary>
		/// Splits the dotted /T into a chain of parents and returns the top one. For "a.b.c", dict
		/// gets /T "c" and a new parent "b", whose new parent "a" is returned. A /T without dots
		/// leaves dict as the result.
		/// </summary>
		internal static PdfCosDictionary PublishFile(PdfCosDictionary dict)
		{
			// build the field hierarchy from the dotted name
			var keys = dict.DeployWindow("/T", string.Empty).Split(new char[] { '.' });

			var child = dict;
			dict[PdfNames.T] = new PdfCosString(keys[keys.Length - 1]);

			for (var i = keys.Length - 2; i >= 0; i--)
			{
				var field = new PdfCosDictionaryContainer();
				field[PdfNames.T] = new PdfCosString(keys[i]);
				child[PdfNames.Parent] = field;

				var kids = new PdfCosArray();
				kids.Add(child);
				field[PdfNames.Kids] = kids;

				child = field;
			}

			return child;
		}

		/// <summary>
		/// Builds the field object for a dictionary. The class is chosen from /FT and /Ff. When
		/// those give Unknown, the immediate parent's /T, /FT and /Ff replace them, covering a
		/// widget kid whose field data sits on its parent.
		/// </summary>
		internal static PdfField ShowCommand(PdfCosDictionary dict, bool ensureVisible, bool savePartialName)
		{
			// inherit type
			var fieldName = dict.DeployWindow("/T", string.Empty);
			var ftValue = dict.DeployWindow("/FT", string.Empty);
			var ffValue = dict.JoinMenu("/Ff", 0);
			var fieldType = PrintActivity(ftValue, ffValue);

			if (fieldType == PdfFieldType.Unknown)
			{
				// maybe FT Tx terminal field or a kid widget of hierarchy
				if (dict[PdfNames.Parent] is { })
				{
					var parentField = dict[PdfNames.Parent] as PdfCosDictionary;
					if (parentField is { })
					{
						fieldName = parentField.DeployWindow("/T", string.Empty);
						ftValue = parentField.DeployWindow("/FT", string.Empty);
						ffValue = parentField.JoinMenu("/Ff", 0);

						fieldType = PrintActivity(ftValue, ffValue);
					}
				}
			}

			// Non-breaking spaces in the name are replaced with the euro sign before the field is
			// created.
			fieldName = fieldName.Replace("\u00A0", "€");

			if (fieldName == string.Empty)
			{
				// A nameless field gets a Guid name.
				fieldName = Guid.NewGuid().ToString();
			}

			var field = (PdfField)null;
			switch (fieldType)
			{
				case PdfFieldType.TextBox:
					field = new PdfTextBoxField(fieldName, dict, ensureVisible, savePartialName);
					break;
				case PdfFieldType.PushButton:
					field = new PdfPushButtonField(fieldName, dict, ensureVisible, savePartialName);
					break;
				case PdfFieldType.CheckBox:
					field = new PdfCheckBoxField(fieldName, dict, ensureVisible, savePartialName);
					break;
				case PdfFieldType.RadioButton:
					field = new PdfRadioButtonField(fieldName, dict, ensureVisible, savePartialName);
					break;
				case PdfFieldType.ComboBox:
					field = new PdfComboBoxField(fieldName, dict, ensureVisible, savePartialName);
					break;
				case PdfFieldType.ListBox:
					field = new PdfListBoxField(fieldName, dict, ensureVisible, savePartialName);
					break;
				case PdfFieldType.Signature:
					field = new PdfSignatureField(fieldName, dict, ensureVisible, savePartialName);
					break;
				case PdfFieldType.Unknown:
					field = new PdfField(fieldName, dict, ensureVisible, savePartialName);
					break;
			}

			return field;
		}

		// PDF32000-1:2008 12.7.4 Fields
		private static PdfFieldType PrintActivity(string type, int flags)
		{
			// Maps /FT and the /Ff bits to a field type. At most one branch can match. For /Btn,
			// the 65536 bit gives PushButton, otherwise the 32768 bit chooses RadioButton over
			// CheckBox. For /Ch, the 131072 bit gives ComboBox, else ListBox. With /Ff absent (0),
			// /Btn gives CheckBox and /Ch gives ListBox.
			var fieldType = PdfFieldType.Unknown;

			if (type == "/Tx")
			{
				fieldType = PdfFieldType.TextBox;
			}

			if (type == "/Btn" && ((flags & 65536) == 65536))
			{
				fieldType = PdfFieldType.PushButton;
			}

			if (type == "/Btn" && ((flags & 65536) != 65536) && ((flags & 32768) != 32768))
			{
				fieldType = PdfFieldType.CheckBox;
			}

			if (type == "/Btn" && ((flags & 65536) != 65536) && ((flags & 32768) == 32768))
			{
				fieldType = PdfFieldType.RadioButton;
			}

			if (type == "/Ch" && ((flags & 131072) == 131072))
			{
				fieldType = PdfFieldType.ComboBox;
			}

			if (type == "/Ch" && ((flags & 131072) != 131072))
			{
				fieldType = PdfFieldType.ListBox;
			}

			if (type == "/Sig")
			{
				fieldType = PdfFieldType.Signature;
			}

			return fieldType;
		}

		/// <summary>
		/// Returns a substitute font for fontName, or pdfFont unchanged. Fonts created here go into
		/// resourcesCache under "Font:" keys and are reused on later calls, so a cached instance
		/// keeps the Size set when it was first created.
		/// </summary>
		internal static PdfFont ViewSelection(PdfFont pdfFont, string fontName, Dictionary<string, object> resourcesCache)
		{
			var font = pdfFont;

			if (fontName is { } && string.IsNullOrEmpty(fontName) == false)
			{
				// A null or empty name, a result of 0, or any value not listed keeps pdfFont.
				switch (MethodCollection.ConnectPlugin(fontName))
				{
					case 0:
						break;

					case 1:
						if (pdfFont is PdfStandardFont standardFont)
						{
							// A face not listed keeps this first family name.
							var fontFamilyName = "Arial";

							switch (standardFont.FontFace)
							{
								case PdfStandardFontFace.Helvetica:
									fontFamilyName = "Arial";
									break;
								case PdfStandardFontFace.Courier:
									fontFamilyName = "Courier New";
									break;
								case PdfStandardFontFace.TimesRoman:
									fontFamilyName = "Times New Roman";
									break;
							}

							if (resourcesCache.ContainsKey("Font:" + fontFamilyName))
							{
								font = resourcesCache["Font:" + fontFamilyName] as PdfTrueTypeFont;
							}
							else
							{
								// If no stream comes back, font stays pdfFont and nothing is
								// cached.
								var fontStream = OtfParser.PublishFile(fontFamilyName, 0);
								if (fontStream is { })
								{
									font = new PdfTrueTypeFont(fontStream, 0, 10.0, true, true, null);
									font.Size = pdfFont.Size;
									fontStream = null;
									resourcesCache["Font:" + fontFamilyName] = font;
								}
							}
						}
						else if (pdfFont is PdfTrueTypeFont ttFont && ttFont.FormatMemory)
						{
							// This branch applies only when FormatMemory is true. The cache key
							// uses LoadActivity, and TogglePackage supplies the font on a miss.
							if (resourcesCache.ContainsKey("Font:" + ttFont.LoadActivity))
							{
								font = resourcesCache["Font:" + ttFont.LoadActivity] as PdfTrueTypeFont;
							}
							else
							{
								font = ttFont.TogglePackage();
								resourcesCache["Font:" + ttFont.LoadActivity] = font;
							}
						}

						break;
					case 3:
						// Cases 3, 4 and 2 share one pattern. A font whose PublishPlugin is a
						// Control is kept; otherwise a TeltanexScope built from the case's
						// AssistantConverter field is cached under the case's own key and reused.
						if (pdfFont.PublishPlugin is { } && pdfFont.PublishPlugin is Control)
						{
							font = pdfFont;
						}
						else
						{
							if (resourcesCache.ContainsKey("Font:SinoTypeSongLight"))
							{
								font = resourcesCache["Font:SinoTypeSongLight"] as TeltanexScope;
							}
							else
							{
								font = new TeltanexScope(AssistantConverter.pathInstance, pdfFont.Size);
								resourcesCache["Font:SinoTypeSongLight"] = font;
							}
						}

						break;
					case 4:
						if (pdfFont.PublishPlugin is { } && pdfFont.PublishPlugin is Control)
						{
							font = pdfFont;
						}
						else
						{
							if (resourcesCache.ContainsKey("Font:KozMinProVIRegular"))
							{
								font = resourcesCache["Font:KozMinProVIRegular"] as TeltanexScope;
							}
							else
							{
								font = new TeltanexScope(AssistantConverter.optionsList, pdfFont.Size);
								resourcesCache["Font:KozMinProVIRegular"] = font;
							}
						}

						break;
					case 2:
						if (pdfFont.PublishPlugin is { } && pdfFont.PublishPlugin is Control)
						{
							font = pdfFont;
						}
						else
						{
							if (resourcesCache.ContainsKey("Font:HanyangSystemsGothicMedium"))
							{
								font = resourcesCache["Font:HanyangSystemsGothicMedium"] as TeltanexScope;
							}
							else
							{
								font = new TeltanexScope(AssistantConverter.firstLine, pdfFont.Size);
								resourcesCache["Font:HanyangSystemsGothicMedium"] = font;
							}
						}

						break;
				}
			}

			return font;
		}

		/// <summary>
		/// Returns the stream of the widget's normal appearance, or null. When /AP is missing and
		/// an annotation is given, the annotation is asked to create one first, and the dictionary
		/// is read again.
		/// </summary>
		internal static PdfCosStream CopyAction(PdfAnnotation annotation, PdfCosDictionary dict, bool generateAP)
		{
			PdfCosStream stream = null;

			var apDict = dict[PdfNames.AP] as PdfCosDictionary;
			if (apDict is null)
			{
				if (annotation is object)
				{
					annotation.JoinMenu(generateAP);
					apDict = dict[PdfNames.AP] as PdfCosDictionary;
				}
			}

			if (apDict is { })
			{
				var nDict = apDict[PdfNames.N] as PdfCosDictionary;

				// With /AS set, /N is treated as a state dictionary and the entry for that state
				// is taken, for example /N /On when /AS is /On. If that entry is not a stream, the
				// result is null.
				var state = dict.GetKeyValueAsString(PdfNames.AS, String.Empty);
				if (state != string.Empty && nDict is { })
				{
					nDict = nDict[state] as PdfCosDictionary;
				}

				stream = nDict as PdfCosStream;
			}

			// Any stream found gets /Subtype /Form, so it can be used as a form XObject.
			if (stream is { })
			{
				// must be /Form xobject
				stream[PdfNames.Subtype] = PdfNames.Form;
			}

			return stream;
		}

		/// <summary>
		/// Draws a widget's appearance into outStream by registering it as a page XObject and
		/// appending a placement matrix and a Do operator. It returns early with nothing written
		/// when a hidden-field check, the /Rect, the appearance or the /P page is missing.
		/// </summary>
		internal static void ProcessCondition(PdfAnnotation annotation, PdfCosDictionary dict, Stream outStream, bool ignoreHidden, bool reformatAP)
		{
			if (ignoreHidden)
			{
				// Form field option
				var type = string.Empty;
				var isInheritedField = false;

				// The field type comes from the dictionary's own /FT or, failing that, from its
				// parent. In the parent case the value is also read from the parent.
				if (dict[PdfNames.FT] is { })
				{
					type = dict.GetKeyValueAsString(PdfNames.FT, String.Empty);
				}
				else if (dict[PdfNames.Parent] is PdfCosDictionary parentDict)
				{
					type = parentDict.GetKeyValueAsString(PdfNames.FT, String.Empty);
					isInheritedField = true;
				}

				if (type == "/Tx")
				{
					// view text fields without value only if a border is defined
					var value = string.Empty;

					if (dict[PdfNames.V] is { })
					{
						value = dict.GetKeyValueAsString(PdfNames.V, String.Empty);

						if (value == string.Empty && isInheritedField)
						{
							value = (dict[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, String.Empty);
						}
					}
					else if (isInheritedField)
					{
						value = (dict[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, String.Empty);
					}

					// With ignoreHidden, an empty text field is drawn only if /MK has a /BG or /BC
					// array. Other field types pass through.
					if (value == string.Empty)
					{
						var mkDict = dict[PdfNames.MK] as PdfCosDictionary;
						if (mkDict is null)
						{
							return;
						}

						var bgArray = mkDict[PdfNames.BG] as PdfCosArray;
						var bcArray = mkDict[PdfNames.BC] as PdfCosArray;
						if (bgArray is null && bcArray is null)
						{
							return;
						}
					}
				}
			}

			// skip empty
			var rectArray = dict[PdfNames.Rect] as PdfCosArray;
			// Only a four-number /Rect is accepted.
			if (rectArray is null || rectArray.Length != 4)
			{
				return;
			}

			var x1 = rectArray.GetElementAsNumber(0);
			var y1 = rectArray.GetElementAsNumber(1);
			var x2 = rectArray.GetElementAsNumber(2);
			var y2 = rectArray.GetElementAsNumber(3);

			// The corners are normalised. For /Rect [100 200 50 220]: x=50, y=200, w=50, h=20.
			var x = Math.Min(x1, x2);
			var y = Math.Min(y1, y2);
			var w = Math.Abs(x2 - x1);
			var h = Math.Abs(y2 - y1);

			var formXObject = CopyAction(annotation, dict, true);

			if (formXObject is { } && w > 0 && h > 0)
			{
				// Get page dictionary
				var pageDict = dict[PdfNames.P] as PdfCosDictionary;
				// Without a /P page entry nothing is written.
				if (pageDict is null)
				{
					return;
				}

				// Get Resources dictionary from page dictionary
				var resourcesDict = pageDict[PdfNames.Resources] as PdfCosDictionary;
				// Without page /Resources, the nearest ancestor's /Resources up the /Parent chain
				// is used, and the new XObject entry lands in that shared dictionary. If none
				// exists, a new one is put on the page.
				if (resourcesDict is null)
				{
					var d = pageDict;

					var parentResourceDict = d[PdfNames.Resources] as PdfCosDictionary;
					while (parentResourceDict is null)
					{
						d = d[PdfNames.Parent] as PdfCosDictionary;
						if (d is null)
						{
							break;
						}

						parentResourceDict = d[PdfNames.Resources] as PdfCosDictionary;
					}

					if (parentResourceDict is null)
					{
						resourcesDict = new PdfCosDictionary();
						pageDict[PdfNames.Resources] = resourcesDict;
					}
					else
					{
						resourcesDict = parentResourceDict;
					}
				}

				// Get dictionary of XObjects from Resources
				var xObjectDict = resourcesDict[PdfNames.XObject] as PdfCosDictionary;
				if (xObjectDict is null)
				{
					xObjectDict = new PdfCosDictionary();
					resourcesDict[PdfNames.XObject] = xObjectDict;
				}

				// Dimensions and transform matrix of field XObject
				var matrix = (double[])null;
				var a = new PdfMatrix();
				var matrixArray = formXObject[PdfNames.Matrix] as PdfCosArray;
				if (matrixArray is { })
				{
					matrix = matrixArray.ShowGroup();
					// A short /Matrix is padded with zeros to six numbers, and the padded array is
					// written back.
					if (matrix.Length < 6)
					{
						var newMatrix = new double[6];
						Array.Copy(matrix, newMatrix, matrix.Length);
						matrix = newMatrix;

						formXObject[PdfNames.Matrix] = new PdfCosArray(matrix);
					}

					a = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
				}

				var bboxArray = formXObject[PdfNames.BBox] as PdfCosArray;
				if (bboxArray is null)
				{
					// A missing /BBox defaults to the unit square and is stored on the stream.
					bboxArray = new PdfCosArray(new double[] { 0, 0, 1, 1 });
					formXObject[PdfNames.BBox] = bboxArray;
				}

				// transform BBOX
				var bbox = bboxArray.ShowGroup();
				// The bbox goes through the form matrix first, so the fit uses the appearance's
				// on-page extent.
				bbox = a.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

				// calculate transform matrix to fit destination Rect
				var sx = bbox[2] == bbox[0] ? 0 : w / (bbox[2] - bbox[0]);
				// Scale and offset map the bbox onto the rect. For bbox [0 0 100 20] and x=50,
				// y=200, w=50, h=20, the result is sx=0.5, sy=1, tx=50, ty=200. A zero-width or
				// zero-height bbox gives scale 0.
				var sy = bbox[3] == bbox[1] ? 0 : h / (bbox[3] - bbox[1]);
				var tx = x - bbox[0] * sx;
				var ty = y - bbox[1] * sy;

				// write field content to content stream
				var p = outStream.Seek(0, SeekOrigin.End);

				// The output is "q", the six matrix numbers and "cm", appended at the end of the
				// stream. The q is closed by the Q written with Do.
				PathList.Disable(outStream, "q ");
				PathList.ResolveSymbol(outStream, new double[] { sx, 0, 0, sy, tx, ty });
				PathList.Disable(outStream, " cm ");

				// The first unused /An key is chosen (/An1, /An2, …), so earlier placed
				// appearances are not replaced.
				var i = 1;
				var annotationKey = "/An" + i.ToString();
				while (xObjectDict[annotationKey] != null)
				{
					i++;
					annotationKey = "/An" + i.ToString();
				}

				PathList.Disable(outStream, annotationKey + " Do Q\n");

				// The key is registered only after it is written, so the Do name and the resource
				// entry match.
				xObjectDict[annotationKey] = formXObject;
			}
		}

		/// <summary>
		/// Works like ProcessCondition, with one difference. When reformatAP is true and the
		/// appearance carries PdfCustomNames.childGenerator, its content is written inline instead
		/// of being placed as an XObject. CopyAction is also told to generate /AP only when
		/// reformatAP is false.
		/// </summary>
		internal static void FormatBitmap(PdfAnnotation annotation, PdfCosDictionary dict, Stream outStream, bool ignoreHidden, bool reformatAP)
		{
			if (ignoreHidden)
			{
				// Form field option
				var type = string.Empty;
				var isInheritedField = false;

				if (dict[PdfNames.FT] is { })
				{
					type = dict.GetKeyValueAsString(PdfNames.FT, String.Empty);
				}
				else
				{
					var parentDict = dict[PdfNames.Parent] as PdfCosDictionary;
					if (parentDict is { })
					{
						type = parentDict.GetKeyValueAsString(PdfNames.FT, String.Empty);
						isInheritedField = true;
					}
				}

				if (type == "/Tx")
				{
					// view text fields without value only if a border is defined
					var value = string.Empty;

					if (dict[PdfNames.V] is { })
					{
						value = dict.GetKeyValueAsString(PdfNames.V, String.Empty);

						if (value == string.Empty && isInheritedField)
						{
							value = (dict[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, String.Empty);
						}
					}
					else if (isInheritedField)
					{
						value = (dict[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, String.Empty);
					}

					if (value == string.Empty)
					{
						var mkDict = dict[PdfNames.MK] as PdfCosDictionary;
						if (mkDict is null)
						{
							return;
						}

						var bgArray = mkDict[PdfNames.BG] as PdfCosArray;
						var bcArray = mkDict[PdfNames.BC] as PdfCosArray;
						if (bgArray is null && bcArray is null)
						{
							return;
						}
					}
				}
			}

			// skip empty
			var rectArray = dict[PdfNames.Rect] as PdfCosArray;
			if (rectArray is null || rectArray.Length != 4)
			{
				return;
			}

			var x1 = rectArray.GetElementAsNumber(0);
			var y1 = rectArray.GetElementAsNumber(1);
			var x2 = rectArray.GetElementAsNumber(2);
			var y2 = rectArray.GetElementAsNumber(3);

			var x = Math.Min(x1, x2);
			var y = Math.Min(y1, y2);
			var w = Math.Abs(x2 - x1);
			var h = Math.Abs(y2 - y1);

			// The generation flag passed to CopyAction is the inverse of reformatAP.
			var formXObject = CopyAction(annotation, dict, !reformatAP);

			if (formXObject is { } && w > 0 && h > 0)
			{
				// Get page dictionary
				var pageDict = dict[PdfNames.P] as PdfCosDictionary;
				if (pageDict is null)
				{
					return;
				}

				// Get Resources dictionary from page dictionary or create it
				var resourcesDict = pageDict[PdfNames.Resources] as PdfCosDictionary;
				if (resourcesDict is null)
				{
					// need to find inherited resources from other node
					var d = pageDict;

					var parentResourceDict = d[PdfNames.Resources] as PdfCosDictionary;
					while (parentResourceDict is null)
					{
						d = d[PdfNames.Parent] as PdfCosDictionary;
						if (d is null)
						{
							break;
						}

						parentResourceDict = d[PdfNames.Resources] as PdfCosDictionary;
					}

					if (parentResourceDict is null)
					{
						resourcesDict = new PdfCosDictionary();
						pageDict[PdfNames.Resources] = resourcesDict;
					}
					else
					{
						resourcesDict = parentResourceDict;
					}
				}

				// Get dictionary of XObjects from Resources or create it
				var xObjectDict = resourcesDict[PdfNames.XObject] as PdfCosDictionary;
				if (xObjectDict is null)
				{
					xObjectDict = new PdfCosDictionary();
					resourcesDict[PdfNames.XObject] = xObjectDict;
				}

				// Dimensions and transform matrix of field XObject
				var matrix = (double[])null;
				var a = new PdfMatrix();
				var matrixArray = formXObject[PdfNames.Matrix] as PdfCosArray;
				if (matrixArray is { })
				{
					matrix = matrixArray.ShowGroup();
					if (matrix.Length < 6)
					{
						// pad missing entries with zeros
						var newMatrix = new double[6];
						Array.Copy(matrix, newMatrix, matrix.Length);
						matrix = newMatrix;

						formXObject[PdfNames.Matrix] = new PdfCosArray(matrix);
					}

					a = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
				}

				var bboxArray = formXObject[PdfNames.BBox] as PdfCosArray;
				if (bboxArray is null)
				{
					bboxArray = new PdfCosArray(new double[] { 0, 0, 1, 1 });
					formXObject[PdfNames.BBox] = bboxArray;
				}

				// transform BBOX
				var bbox = bboxArray.ShowGroup();
				bbox = a.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

				// calculate transform matrix to fit destination Rect
				var sx = bbox[2] == bbox[0] ? 0 : w / (bbox[2] - bbox[0]);
				var sy = bbox[3] == bbox[1] ? 0 : h / (bbox[3] - bbox[1]);
				var tx = x - bbox[0] * sx;
				var ty = y - bbox[1] * sy;

				// write field content to content stream
				var p = outStream.Seek(0, SeekOrigin.End);

				PathList.Disable(outStream, "q ");
				PathList.ResolveSymbol(outStream, new double[] { sx, 0, 0, sy, tx, ty });
				PathList.Disable(outStream, " cm ");

				// The inline path copies the decoded stream bytes straight into outStream, inside
				// the same q … Q as the fitting matrix.
				if (reformatAP && formXObject[PdfCustomNames.childGenerator] is { })
				{
					// write complete XObject stream inline

					// write field content with local transform
					if (a.ShowCommand == false)
					{
						// When a.ShowCommand is false, the form's own matrix is written as a
						// second cm after the fitting one.
						PathList.ResolveSymbol(outStream, new double[] { a.M11, a.M12, a.M21, a.M22, a.TX, a.TY });
						PathList.Disable(outStream, " cm\n");
					}

					// field's content stream data
					formXObject.DecodedStream.WriteTo(outStream);

					// copy field resources, first the fonts
					var fontDict = resourcesDict[PdfNames.Font] as PdfCosDictionary;
					if (fontDict is null)
					{
						fontDict = new PdfCosDictionary();
						resourcesDict[PdfNames.Font] = fontDict;
					}

					// The form's fonts are copied into the page font resources by key. A
					// same-named page font is overwritten. This path expects the form to have
					// /Resources with a /Font dictionary.
					var fieldFontDict = (formXObject[PdfNames.Resources] as PdfCosDictionary)[PdfNames.Font] as PdfCosDictionary;
					foreach (string key in fieldFontDict.Keys)
					{
						fontDict[key] = fieldFontDict[key];
					}
				}
				else
				{
					// use current fixed AP stream
					var i = 1;
					// As in ProcessCondition, the first free /An key is used for the XObject.
					var formKey = "/An" + i.ToString();
					while (xObjectDict[formKey] != null)
					{
						i++;
						formKey = "/An" + i.ToString();
					}

					PathList.Disable(outStream, formKey + " Do\n");

					xObjectDict[formKey] = formXObject;
				}

				// This single Q closes the q written above on both paths.
				PathList.Disable(outStream, "Q\n");
			}
		}
	}
}
