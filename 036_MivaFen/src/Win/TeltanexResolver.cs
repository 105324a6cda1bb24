/*
 * Builds form-field objects from PDF AcroForm dictionaries and draws field appearances into page
 * content. AllocateTextFile splits a field into a parent field plus a new widget kid, and
 * FormatReference and RebuildXmlFile go the other way, flattening a field with its ancestors or
 * building ancestors from a dotted name. ReplaceReference and CopyEmulator climb the Parent chain
 * for inherited values and fonts, and the walks that keep a visited set stop on cycles.
 * UnregisterPartition recurses through Kids and hands each terminal field, typed by RemoveContext
 * and BuildSelection, to the collection. UncheckConfig picks the normal appearance stream that
 * TestEditor and BatchBuildWindow scale onto the field's rectangle.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Win
{
    #region Namespaces

	using System;
	using System.Collections.Generic;
	using MivaFen.Annotations;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Forms;
    using MivaFen.Graphics;
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    #endregion

    /// <summary>
    /// Has no instance state; every method is static, so callers use the type without creating it.
    /// </summary>
    internal class TeltanexResolver
    {
        #region Constructors

		public TeltanexResolver()
		{
		}

        #endregion


        #region Methods

		/// <summary>
		/// Returns the widget dictionary for a field. The field itself is returned when it has no
		/// Kids, its 1103 value equals the 13321 string and its 23240 value is empty. In every
		/// other case a new Annot/Widget dictionary is created, linked to the field through Parent
		/// and Kids, and the listed keys are moved onto it.
		/// </summary>
		internal static PdfCosDictionary AllocateTextFile(PdfCosDictionary fieldDictionary)
		{
			string valueAsString = fieldDictionary.FreeProject(TreeNodeStream.RebuildEmulator(1103), "");
            string fieldType = fieldDictionary.FreeProject(TreeNodeStream.RebuildEmulator(23240), "");

			PdfCosDictionary returnValue = null;

			PdfCosArray kids = fieldDictionary[PdfNames.Kids] as PdfCosArray;
			// Kids is tested first, so any field with a Kids array takes the else branch even when
			// the other two tests match.
			if(kids == null && (valueAsString == TreeNodeStream.RebuildEmulator(13321) && fieldType == "") )
			{
				// The cast uses as, so the result is the same object only when the field
				// dictionary is a PdfCosDictionaryContainer.
				returnValue = fieldDictionary as PdfCosDictionaryContainer;
			}
			else
			{
				// A fresh array replaces whatever Kids the field held, so after this call the new
				// widget is the field's only kid.
				kids = new PdfCosArray();
				fieldDictionary[PdfNames.Kids] = kids;

				// Parent must point back at the field so lookups that climb the Parent chain from
				// the widget reach the field's entries.
				returnValue = new PdfCosDictionaryContainer();
				returnValue[PdfNames.Type] = PdfNames.Annot;
				returnValue[PdfNames.Subtype] = PdfNames.Widget;
				returnValue[PdfNames.Parent] = fieldDictionary;
				kids.Add(returnValue);

				// Each call moves one key only if the field has it, so absent keys are skipped.
				// The keys are independent, so the order of these calls does not change the
				// result.
				RebuildEmulator(TreeNodeStream.RebuildEmulator(24746), fieldDictionary, returnValue);
				RebuildEmulator(TreeNodeStream.RebuildEmulator(1103), fieldDictionary, returnValue);
				RebuildEmulator(TreeNodeStream.RebuildEmulator(25285), fieldDictionary, returnValue);
				RebuildEmulator(TreeNodeStream.RebuildEmulator(25296), fieldDictionary, returnValue);
				RebuildEmulator(TreeNodeStream.RebuildEmulator(13687), fieldDictionary, returnValue);
				RebuildEmulator(TreeNodeStream.RebuildEmulator(25303), fieldDictionary, returnValue);
				RebuildEmulator(TreeNodeStream.RebuildEmulator(25310), fieldDictionary, returnValue);
				RebuildEmulator(TreeNodeStream.RebuildEmulator(648), fieldDictionary, returnValue);
				RebuildEmulator(TreeNodeStream.RebuildEmulator(25317), fieldDictionary, returnValue);
				RebuildEmulator(TreeNodeStream.RebuildEmulator(25324), fieldDictionary, returnValue);
				RebuildEmulator(TreeNodeStream.RebuildEmulator(1546), fieldDictionary, returnValue);
			}

			return returnValue;
		}

		/// <summary>
		/// Moves the entry under key from source to target. Nothing changes when source has no
		/// entry. When it does, source loses the key and any value target already had under that
		/// key is replaced.
		/// </summary>
		private static void RebuildEmulator(string key, PdfCosDictionary source, PdfCosDictionary target)
		{         
			PdfCosObject pdfCosObject = source[key];
			if (pdfCosObject != null)
			{
				source[key] = null;
				target[key] = pdfCosObject;
			}
		}

		/// <summary>
		/// Returns the first non-empty value under the 25331 key, looking at the field and then at
		/// each ancestor in turn. For example, if the field and its parent are empty and the
		/// grandparent holds a value, that value is returned. The result is "" when no level has
		/// one.
		/// </summary>
		internal static string ReplaceReference(PdfCosDictionary fieldDictionary)
		{
			string returnValue = "";

			PdfCosDictionary parentAnnotation = fieldDictionary[PdfNames.Parent] as PdfCosDictionary;

			returnValue = fieldDictionary.FreeProject(TreeNodeStream.RebuildEmulator(25331), "");
			while(returnValue == "" && parentAnnotation != null)
			{
				returnValue = parentAnnotation.FreeProject(TreeNodeStream.RebuildEmulator(25331), "");
				// Comparing as object tests reference identity, so a dictionary whose Parent entry
				// is itself ends the walk instead of looping forever.
				if ((object)parentAnnotation == (object)parentAnnotation[PdfNames.Parent])
				{
					break;
				}

				parentAnnotation = parentAnnotation[PdfNames.Parent] as PdfCosDictionary;
			}

			return returnValue;
		}

		/// <summary>
		/// Resolves the font dictionary for fontName. The lookup order is the field's normal
		/// appearance resources, then the DR/Font of the field and each ancestor for each candidate
		/// name, then a built-in Type1 fallback for some names. It returns null when every step
		/// fails.
		/// </summary>
		internal static PdfCosDictionary CopyEmulator(PdfCosDictionary fieldDictionary, string fontName)
		{
			PdfCosDictionary returnValue = null;

			PdfCosDictionary appearanceDictionary = fieldDictionary[PdfNames.AP] as PdfCosDictionary;
			if (appearanceDictionary != null)
			{
				PdfCosDictionary normalAppearance = appearanceDictionary[PdfNames.N] as PdfCosDictionary;
				if (normalAppearance != null)
				{
					PdfCosDictionary acroFormResources = normalAppearance[PdfNames.Resources] as PdfCosDictionary;
					if (acroFormResources != null)
					{
						var acroFormFonts = acroFormResources[PdfNames.Font] as PdfCosDictionary;
						if (acroFormFonts != null)
						{
							returnValue = acroFormFonts[fontName] as PdfCosDictionary;
						}
					}
				}
			}

			// The requested name is always tried first; the two fixed alternates are used only if
			// it is found nowhere in the chain.
			string[] fontNames = new string[] { fontName, TreeNodeStream.RebuildEmulator(25338), TreeNodeStream.RebuildEmulator(25349) };

			int fontIndex = 0;
			// This flag is set as soon as the walk moves past the field. It is not reset between
			// candidate names.
			bool isInherited = false; //Flag indicates that font will be inherited from the parent's default resource dictionary

			do
			{
				// Each candidate name restarts the walk at the field itself.
				PdfCosDictionary current = fieldDictionary;
				if (returnValue == null)
				{
					//Try to retrieve the font dictionary from the parent's default resource dictionary
					HashSet<PdfCosDictionary> set = new HashSet<PdfCosDictionary>();
					while (current != null)
					{
						set.Add(current);
						PdfCosDictionary defaultResourceDictionary = current[PdfNames.DR] as PdfCosDictionary;
						if (defaultResourceDictionary != null)
						{
							PdfCosDictionary defaultFontDictionary = defaultResourceDictionary[PdfNames.Font] as PdfCosDictionary;
							if (defaultFontDictionary != null)
							{
								// A null result means this level has no match, and the walk moves
								// up to the parent.
								returnValue = defaultFontDictionary.RegisterPage(fontNames[fontIndex], null);
							}
						}

						if (returnValue != null)
						{
							break;
						}

                        current = current[PdfNames.Parent] as PdfCosDictionary;
						isInherited = true;
						// If current became null, Contains(null) is false and the while condition
						// ends the loop instead.
						if (set.Contains(current))
						{
							break;
						}
					}
				}

				if (returnValue != null)
				{
					break;
				}

				// When all three names fail, fontIndex reaches fontNames.Length and the do-while
				// exits with returnValue still null.
				fontIndex++;
			}
			while (fontIndex != fontNames.Length);

			if (returnValue == null)
			{
				// The fallbacks apply only to these six names; any other unresolved name returns
				// null. The dictionaries are built fresh on each call and are not stored on the
				// field.
				if (fontName == TreeNodeStream.RebuildEmulator(25370) || fontName == TreeNodeStream.RebuildEmulator(25383) ||
					fontName == TreeNodeStream.RebuildEmulator(25338) || fontName == TreeNodeStream.RebuildEmulator(25349))
				{
					//we couldn't find it in previous lookups, just create new font dictionary
					returnValue = new PdfCosDictionaryContainer();
					returnValue[PdfNames.Type] = PdfNames.Font;
					returnValue[PdfNames.Subtype] = PdfNames.Type1;
					returnValue[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					returnValue[PdfNames.BaseFont] = PdfNames.Helvetica;
				}
				else if (fontName == TreeNodeStream.RebuildEmulator(25400) || fontName == TreeNodeStream.RebuildEmulator(25411))
				{
					returnValue = new PdfCosDictionaryContainer();
					returnValue[PdfNames.Type] = PdfNames.Font;
					returnValue[PdfNames.Subtype] = PdfNames.Type1;
					returnValue[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					returnValue[PdfNames.BaseFont] = PdfNames.Courier;
				}
			}
			else if (isInherited)
			{
				// A font found on an ancestor is copied into the field's own DR/Font under
				// fontName, even if it matched an alternate name. The missing DR and Font
				// dictionaries are created on the field, so later lookups stop at the field.
				PdfCosDictionary resourcesDictionary = fieldDictionary[PdfNames.DR] as PdfCosDictionary;
				if (resourcesDictionary == null)
				{
					resourcesDictionary = new PdfCosDictionary();
					fieldDictionary[PdfNames.DR] = resourcesDictionary;
				}

				PdfCosDictionary fontDictionary = resourcesDictionary[PdfNames.Font] as PdfCosDictionary;
				if (fontDictionary == null)
				{
					fontDictionary = new PdfCosDictionary();
					resourcesDictionary[PdfNames.Font] = fontDictionary;
				}

				fontDictionary[fontName] = returnValue;
			}

			return returnValue;
		}

		/// <summary>
		/// Builds a merged view of a field: entries it lacks are filled from its ancestors up to,
		/// but not including, rootDictionary. The T entry becomes the full name, each ancestor name
		/// joined by the 25428 separator. For example, names c, b and a give a, separator, b,
		/// separator, c. Returns null for a null field or when no level below root has a 23240
		/// value.
		/// </summary>
		internal static PdfCosDictionary FormatReference(PdfCosDictionary fieldDictionary, PdfCosDictionary rootDictionary)
		{
			if (fieldDictionary == null)
			{
				return null;
			}

			var container = new PdfCosDictionaryContainer(fieldDictionary);
			// The container is detached from the hierarchy. Parent is set again only when an
			// unnamed ancestor is met.
			container[PdfNames.Parent] = null;

			string fieldName = fieldDictionary.FreeProject(TreeNodeStream.RebuildEmulator(23575), "");
            string valueAsString = fieldDictionary.FreeProject(TreeNodeStream.RebuildEmulator(23240), "");

			PdfCosDictionary parentFieldDictionary = fieldDictionary[PdfNames.Parent] as PdfCosDictionary;

			var set = new HashSet<PdfCosDictionary>();
			// Ancestors are visited nearest first, so a nearer ancestor's entry wins over a
			// farther one's for the same key.
			while (parentFieldDictionary != null)
			{
				set.Add(parentFieldDictionary);
                // Stopping here means the root's own name and entries are never merged.
                if ((object)parentFieldDictionary == (object)rootDictionary)
				{
					break;
				}

				if (valueAsString == "")
				{
					valueAsString = parentFieldDictionary.FreeProject(TreeNodeStream.RebuildEmulator(23240), "");
				}

                string parentName = parentFieldDictionary.FreeProject(TreeNodeStream.RebuildEmulator(23575), "");
				if (parentName == "")
				{
					// An unnamed ancestor gets a new GUID as its name part, so the result differs
					// between calls.
					parentName = Guid.NewGuid().ToString();
					container[PdfNames.Parent] = new PdfCosString(parentName);
				}

				// With an empty field name, the first ancestor name becomes the whole name with no
				// separator.
				fieldName = ((fieldName != "") ? (parentName + TreeNodeStream.RebuildEmulator(25428) + fieldName) : parentName);

				foreach (string key in parentFieldDictionary.Keys)
				{
					if (key != TreeNodeStream.RebuildEmulator(25431))
					{
						if (key != TreeNodeStream.RebuildEmulator(25442))
						{
							// Inherited entries are added only where the container has no value
							// yet, through the entry's RebuildPartition.
							if (container[key] == null)
							{
                                container[key] = parentFieldDictionary[key].RebuildPartition();
							}
							else if (key == TreeNodeStream.RebuildEmulator(25303) || parentFieldDictionary[PdfNames.AA] != null)
							{
                                PdfCosDictionary additionalActions = container[PdfNames.AA] as PdfCosDictionary;
								if (additionalActions == null)
								{
									additionalActions = new PdfCosDictionary();
								}

								PdfCosDictionary parentAdditionalActions = parentFieldDictionary[PdfNames.AA] as PdfCosDictionary;
								foreach (string actionKey in parentAdditionalActions.Keys)
								{
									additionalActions[actionKey] = parentAdditionalActions[actionKey].RebuildPartition();
								}

								if (additionalActions.Count > 0)
								{
									container[PdfNames.AA] = additionalActions;
								}
							}
						}
					}
				}

                parentFieldDictionary = parentFieldDictionary[PdfNames.Parent] as PdfCosDictionary;
				// The visited set ends the climb if a Parent entry points back into the chain
				// already walked.
				if (set.Contains(parentFieldDictionary))
				{
					parentFieldDictionary = null;
				}
			}

            // A field with no 23240 value at any level yields null rather than a merged container.
            if (valueAsString != "")
			{
				container[PdfNames.T] = new PdfCosString(fieldName);
			}
			else
			{
				container = null;
			}

			return container;
		}

		/// <summary>
		/// Walks a fields array depth-first. Dictionaries with child fields are recursed into, and
		/// each other field is turned into a PdfField that is passed to fields.RemoveContext. Array
		/// entries that are not dictionaries are skipped.
		/// </summary>
		internal static void UnregisterPartition(PdfCosArray fieldsArray, PdfFieldCollection fields, bool deferLoading)
		{
			for (var i = 0; i < fieldsArray.Length; ++i)
			{
				var fieldDictionary = fieldsArray[i] as PdfCosDictionary;
				if (fieldDictionary != null)
				{
					PdfCosArray kids = fieldDictionary[PdfNames.Kids] as PdfCosArray;
					// An empty Kids array counts as having no children, so the entry is handled as
					// a field itself.
					bool hasChildFields = kids != null && kids.Length != 0;
					if (hasChildFields)
					{
						PdfCosDictionary firstKid = kids[0] as PdfCosDictionary;
						if (firstKid != null)
						{
							string subtype = firstKid.FreeProject(TreeNodeStream.RebuildEmulator(1103), "");
							string partialName = firstKid.FreeProject(TreeNodeStream.RebuildEmulator(23575), "");
							// Only the first kid is inspected. If it has the 13321 value and no
							// 23575 name, the kids are taken to be this field's widgets, not
							// sub-fields.
							if (subtype == TreeNodeStream.RebuildEmulator(13321) && partialName.Length == 0)
							{
								hasChildFields = false;
							}
						}
						else
						{
							hasChildFields = false;
						}
					}

					if (hasChildFields)
					{
						UnregisterPartition(kids, fields, deferLoading);
					}
					else
					{
                        // The PdfField is built with isNew set to false.
                        PdfField pdfField = RemoveContext(fieldDictionary, false, deferLoading);
						fields.RemoveContext(pdfField);
					}
				}
			}
		}

		/// <summary>
		/// Splits the 23575 value on '.' and builds one new parent dictionary per leading segment,
		/// returning the topmost one. For example, "a.b.c" sets the field's T to "c", chains it
		/// under a new "b" dictionary and then a new "a" dictionary, and returns "a". A name
		/// without dots returns the field itself with T set to the whole name.
		/// </summary>
		internal static PdfCosDictionary RebuildXmlFile(PdfCosDictionary fieldDictionary)
		{
            string[] nameParts = fieldDictionary.FreeProject(TreeNodeStream.RebuildEmulator(23575), "").Split(new char[]
			{
				'.'
			});
            PdfCosDictionary currentDictionary = fieldDictionary;
			fieldDictionary[PdfNames.T] = (new PdfCosString(nameParts[nameParts.Length - 1]));
			// Each new parent gets a Kids array holding only the child just built, and the child's
			// Parent points to it, so the links run both ways.
			for (int i = nameParts.Length - 2; i >= 0; i--)
			{
				PdfCosDictionaryContainer parentDictionary = new PdfCosDictionaryContainer();
				parentDictionary[PdfNames.T] = (new PdfCosString(nameParts[i]));
				currentDictionary[PdfNames.Parent] = parentDictionary;
				PdfCosArray kids = new PdfCosArray();
				kids.Add(currentDictionary);
				parentDictionary[PdfNames.Kids] = kids;

				currentDictionary = parentDictionary;
			}
			return currentDictionary;
		}

        /// <summary>
        /// Creates the PdfField subclass that matches the field's type string and flag value. The
        /// name, type and flags are re-read from the parent when the field's own values give
        /// Unknown.
        /// </summary>
        internal static PdfField RemoveContext(PdfCosDictionary fieldDictionary, bool isNew, bool deferLoading)
		{
            string fieldName = fieldDictionary.FreeProject(TreeNodeStream.RebuildEmulator(23575), "");
            string valueAsString = fieldDictionary.FreeProject(TreeNodeStream.RebuildEmulator(23240), "");
			// Missing flags default to 0, and BuildSelection then treats every flag bit as clear.
			int keyValueAsInt = fieldDictionary.AttachCondition(TreeNodeStream.RebuildEmulator(25457), 0);

            PdfFieldType fieldType = BuildSelection(valueAsString, keyValueAsInt);
			if (fieldType == PdfFieldType.Unknown)
			{
				if (fieldDictionary[PdfNames.Parent] != null)
				{
					PdfCosDictionary parentFieldDictionary = fieldDictionary[PdfNames.Parent] as PdfCosDictionary;
					if (parentFieldDictionary != null)
					{
                        // The name is replaced as well, so a field typed through its parent also
                        // takes the parent's name.
                        fieldName = parentFieldDictionary.FreeProject(TreeNodeStream.RebuildEmulator(23575), "");
                        valueAsString = parentFieldDictionary.FreeProject(TreeNodeStream.RebuildEmulator(23240), "");
						keyValueAsInt = parentFieldDictionary.AttachCondition(TreeNodeStream.RebuildEmulator(25457), 0);
						fieldType = BuildSelection(valueAsString, keyValueAsInt);
					}
				}
			}

			// Every occurrence of the 25464 string in the name is replaced with the 25467 string
			// before the name is used.
			fieldName = fieldName.Replace(TreeNodeStream.RebuildEmulator(25464), TreeNodeStream.RebuildEmulator(25467));
			if (fieldName == "")
			{
				// An empty name gets a new GUID, so the same unnamed field gets a different name
				// on each call.
				fieldName = Guid.NewGuid().ToString();
			}

			PdfField returnValue = null;

			switch (fieldType)
			{
				case PdfFieldType.TextBox:
					returnValue = new PdfTextBoxField(fieldName, fieldDictionary, isNew, deferLoading);
					break;
				case PdfFieldType.PushButton:
                    returnValue = new PdfPushButtonField(fieldName, fieldDictionary, isNew, deferLoading);
					break;
				case PdfFieldType.CheckBox:
                    returnValue = new PdfCheckBoxField(fieldName, fieldDictionary, isNew, deferLoading);
					break;
				case PdfFieldType.RadioButton:
                    returnValue = new PdfRadioButtonField(fieldName, fieldDictionary, isNew, deferLoading);
					break;
				case PdfFieldType.ComboBox:
                    returnValue = new PdfComboBoxField(fieldName, fieldDictionary, isNew, deferLoading);
					break;
				case PdfFieldType.ListBox:
                    returnValue = new PdfListBoxField(fieldName, fieldDictionary, isNew, deferLoading);
					break;
				case PdfFieldType.Signature:
                    returnValue = new PdfSignatureField(fieldName, fieldDictionary, isNew, deferLoading);
					break;
				case PdfFieldType.Unknown:
                    returnValue = new PdfField(fieldName, fieldDictionary, isNew, deferLoading);
					break;
			}
			return returnValue;
		}

		/// <summary>
		/// Maps a type string and flag bits to a PdfFieldType, returning Unknown when nothing
		/// matches. The 25477 string is split three ways: 65536 set gives PushButton; 65536 clear
		/// with 32768 set gives RadioButton; both clear gives CheckBox. For example, flags 98304
		/// (65536 + 32768) give PushButton, because the other two tests require 65536 to be clear.
		/// </summary>
		private static PdfFieldType BuildSelection(string fieldType, int fieldFlags)
		{
			PdfFieldType pdfFieldType = PdfFieldType.Unknown;
			if (fieldType == TreeNodeStream.RebuildEmulator(25470))
			{
				pdfFieldType = PdfFieldType.TextBox;
			}

			if (fieldType == TreeNodeStream.RebuildEmulator(25477) && (fieldFlags & 65536) == 65536)
			{
				pdfFieldType = PdfFieldType.PushButton;
			}

			if (fieldType == TreeNodeStream.RebuildEmulator(25477) && (fieldFlags & 65536) != 65536 && (fieldFlags & 32768) != 32768)
			{
				pdfFieldType = PdfFieldType.CheckBox;
			}

			if (fieldType == TreeNodeStream.RebuildEmulator(25477) && (fieldFlags & 65536) != 65536 && (fieldFlags & 32768) == 32768)
			{
				pdfFieldType = PdfFieldType.RadioButton;
			}

			// For the 25486 string, bit 131072 selects between ComboBox and ListBox. For example,
			// flags 131072 give ComboBox and flags 0 give ListBox.
			if (fieldType == TreeNodeStream.RebuildEmulator(25486) && (fieldFlags & 131072) == 131072)
			{
				pdfFieldType = PdfFieldType.ComboBox;
			}

			if (fieldType == TreeNodeStream.RebuildEmulator(25486) && (fieldFlags & 131072) != 131072)
			{
				pdfFieldType = PdfFieldType.ListBox;
			}

			if (fieldType == TreeNodeStream.RebuildEmulator(25493))
			{
				pdfFieldType = PdfFieldType.Signature;
			}

			return pdfFieldType;
		}

		/// <summary>
		/// Picks a substitute font for the given font name. Resolved substitutes are stored in
		/// fontCache under prefixed keys with the font size, so fields of one size share one
		/// instance. When no case applies, the input font is returned unchanged.
		/// </summary>
		internal static PdfFont QuoteRegistry(PdfFont font, string fontName, Dictionary<string, object> fontCache)
		{
			PdfFont returnValue = font;
			if (!string.IsNullOrEmpty(fontName))
			{
				// Enum values with no case below leave the input font unchanged.
				AlignmentResolver fontFaceHelperByFontStyle = ComponentScope.AllocateTextFile(fontName);
				switch (fontFaceHelperByFontStyle)
				{
					case AlignmentResolver.Helvetica:
						{
							// Only a PdfStandardFont is replaced by a font loaded from a file. Its
							// face picks the file name, and faces not listed fall back to the same
							// file as Helvetica.
							PdfStandardFont pdfStandardFont = font as PdfStandardFont;
							if (pdfStandardFont != null)
							{
								string fontFileName = TreeNodeStream.RebuildEmulator(25502);
								PdfStandardFontFace fontFace = pdfStandardFont.FontFace;
								switch (fontFace)
								{
									case PdfStandardFontFace.Helvetica:
										fontFileName = TreeNodeStream.RebuildEmulator(25502);
										break;
									case PdfStandardFontFace.Courier:
										fontFileName = TreeNodeStream.RebuildEmulator(25513);
										break;
									case PdfStandardFontFace.TimesRoman:
										fontFileName = TreeNodeStream.RebuildEmulator(25536);
										break;
								}

								// The key is the prefix, the file name and the size joined as
								// text. For example, sizes 12 and 12.5 produce two separate cache
								// entries.
								if (fontCache.ContainsKey(TreeNodeStream.RebuildEmulator(25567) + fontFileName + font.Size))
								{
									returnValue = (fontCache[TreeNodeStream.RebuildEmulator(25567) + fontFileName + font.Size] as PdfTrueTypeFont);
								}
								else
								{
									// If no stream is returned, returnValue stays as the input
									// font and nothing is cached, so the next call tries the load
									// again.
									Stream stream = OtfParser.UncheckConfig(fontFileName, 0);
									if (stream != null)
									{
										returnValue = new PdfTrueTypeFont(stream, 0, 10.0, true, true, null);
										// The cached instance is keyed by file name and size, so
										// a later cache hit returns an instance with the caller's
										// font size.
										returnValue.Size = font.Size;
										stream = null;
										fontCache[TreeNodeStream.RebuildEmulator(25567) + fontFileName + font.Size] = returnValue;
									}
								}
							}
							else
							{
								PdfTrueTypeFont pdfTrueTypeFont = font as PdfTrueTypeFont;
								// A TrueType font is swapped only when EditDialog is true. Its
								// substitute is built by IncreaseAssistant and cached by
								// ConnectVector and size.
								if (pdfTrueTypeFont != null && pdfTrueTypeFont.EditDialog)
								{
									if (fontCache.ContainsKey(TreeNodeStream.RebuildEmulator(25567) + pdfTrueTypeFont.ConnectVector + font.Size))
									{
										returnValue = (fontCache[TreeNodeStream.RebuildEmulator(25567) + pdfTrueTypeFont.ConnectVector + font.Size] as PdfTrueTypeFont);
									}
									else
									{
										returnValue = pdfTrueTypeFont.IncreaseAssistant();
										fontCache[TreeNodeStream.RebuildEmulator(25567) + pdfTrueTypeFont.ConnectVector + font.Size] = returnValue;
									}
								}
							}

							break;
						}
					case AlignmentResolver.Liberation:
						{
							// A font whose RebuildPartition is a ToolboxHelper is kept as is. Any
							// other font gets one shared ToolbarResolver per size, built from the
							// ConditionStack member for this case.
							if (font.RebuildPartition != null && font.RebuildPartition is ToolboxHelper)
							{
								returnValue = font;
							}
							else if (fontCache.ContainsKey(TreeNodeStream.RebuildEmulator(25578) + font.Size))
							{
								returnValue = (fontCache[TreeNodeStream.RebuildEmulator(25578) + font.Size] as ToolbarResolver);
							}
							else
							{
								returnValue = new ToolbarResolver(ConditionStack.optionsInstance, font.Size);
								fontCache[TreeNodeStream.RebuildEmulator(25578) + font.Size] = returnValue;
							}

							break;
						}
					case AlignmentResolver.Courier_New_PS:
						{
							// Same as the case above, with its own key prefix and ConditionStack
							// member.
							if (font.RebuildPartition != null && font.RebuildPartition is ToolboxHelper)
							{
								returnValue = font;
							}
							else if (fontCache.ContainsKey(TreeNodeStream.RebuildEmulator(25623) + font.Size))
							{
								returnValue = (fontCache[TreeNodeStream.RebuildEmulator(25623) + font.Size] as ToolbarResolver);
							}
							else
							{
								returnValue = new ToolbarResolver(ConditionStack.namesMap, font.Size);
								fontCache[TreeNodeStream.RebuildEmulator(25623) + font.Size] = returnValue;
							}

							break;
						}
					case AlignmentResolver.Arial:
						{
							// Same as the two cases above, with a third prefix and ConditionStack
							// member.
							if (font.RebuildPartition != null && font.RebuildPartition is ToolboxHelper)
							{
								returnValue = font;
							}
							else if (fontCache.ContainsKey(TreeNodeStream.RebuildEmulator(25670) + font.Size))
							{
								returnValue = (fontCache[TreeNodeStream.RebuildEmulator(25670) + font.Size] as ToolbarResolver);
							}
							else
							{
								returnValue = new ToolbarResolver(ConditionStack.generatorCollection, font.Size);
								fontCache[TreeNodeStream.RebuildEmulator(25670) + font.Size] = returnValue;
							}
							break;
						}
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Returns the normal appearance stream of an annotation, or null. When AP is missing and
		/// an annotation object is given, AttachCondition(updateAppearance) is called first so it
		/// can create one.
		/// </summary>
		internal static PdfCosStream UncheckConfig(PdfAnnotation annotation, PdfCosDictionary annotationDictionary, bool updateAppearance)
		{
			PdfCosStream returnValue = null;

			PdfCosDictionary appearanceDictionary = (annotationDictionary[PdfNames.AP] as PdfCosDictionary);
			if (appearanceDictionary == null && annotation != null)
			{
				annotation.AttachCondition(updateAppearance);
				appearanceDictionary = (annotationDictionary[PdfNames.AP] as PdfCosDictionary);
			}

			if (appearanceDictionary != null)
			{
				PdfCosDictionary normalAppearance = appearanceDictionary[PdfNames.N] as PdfCosDictionary;
				// A non-empty AS names the state entry inside N, so stateful fields resolve to the
				// stream for their current state.
				string keyValueAsString = annotationDictionary.GetKeyValueAsString(PdfNames.AS, "");
				if (keyValueAsString != "" && normalAppearance != null)
				{
					normalAppearance = (normalAppearance[keyValueAsString] as PdfCosDictionary);
				}

				// When N, or the entry chosen by AS, is a plain dictionary and not a stream, the
				// result is null.
				returnValue = (normalAppearance as PdfCosStream);
			}

			if (returnValue != null)
			{
				// The returned stream is modified in place: its Subtype is set to Form.
				returnValue[PdfNames.Subtype] = PdfNames.Form;
			}

			return returnValue;
		}

		/// <summary>
		/// Appends drawing of the annotation's appearance to the end of contentStream. The
		/// appearance is placed as a named XObject, scaled and moved to fill the annotation's Rect.
		/// </summary>
		internal static void TestEditor(PdfAnnotation annotation, PdfCosDictionary annotationDictionary, Stream contentStream, bool skipEmptyFields, bool inlineContent)
		{
			// With skipEmptyFields, a field of the 25470 type is skipped when its value is empty
			// on both the annotation and its parent, and MK is missing or has neither BG nor BC.
			if (skipEmptyFields)
			{
				string valueAsString = "";
				bool isInherited = false;

				PdfCosObject fieldTypeObject = annotationDictionary[PdfNames.FT];
				if (fieldTypeObject != null)
				{
					valueAsString = annotationDictionary.GetKeyValueAsString(PdfNames.FT, "");
				}
				else
				{
					PdfCosDictionary parentDictionary = annotationDictionary[PdfNames.Parent] as PdfCosDictionary;
					if (parentDictionary != null)
					{
						valueAsString = parentDictionary.GetKeyValueAsString(PdfNames.FT, "");
						isInherited = true;
					}
				}

				if (valueAsString == TreeNodeStream.RebuildEmulator(25470))
				{
					string fieldValue = "";
					PdfCosObject valueObject = annotationDictionary[PdfNames.V];
					if (valueObject != null)
					{
						fieldValue = annotationDictionary.GetKeyValueAsString(PdfNames.V, "");
						if (fieldValue == "" & isInherited)
						{
							fieldValue = ((annotationDictionary[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, ""));
						}
					}
					else if (isInherited)
					{
						fieldValue = (annotationDictionary[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
					}
					if (fieldValue == "")
					{
						PdfCosDictionary appearanceCharacteristics = annotationDictionary[PdfNames.MK] as PdfCosDictionary;
						if (appearanceCharacteristics == null)
						{
							return;
						}
						PdfCosArray backgroundColor = appearanceCharacteristics[PdfNames.BG] as PdfCosArray;
						PdfCosArray borderColor = appearanceCharacteristics[PdfNames.BC] as PdfCosArray;
						if (backgroundColor == null && borderColor == null)
						{
							return;
						}
					}
				}
			}

			PdfCosArray rectangle = annotationDictionary[PdfNames.Rect] as PdfCosArray;
			// Anything other than exactly four Rect numbers draws nothing.
			if (rectangle == null || rectangle.Length != 4)
			{
				return;
			}
			double x1 = rectangle.GetElementAsNumber(0);
			double y1 = rectangle.GetElementAsNumber(1);
			double x2 = rectangle.GetElementAsNumber(2);
			double y2 = rectangle.GetElementAsNumber(3);
			// The corners are normalised, so Rect [100 200 50 180] gives left 50, bottom 180,
			// width 50 and height 20.
			double left = Math.Min(x1, x2);
			double bottom = Math.Min(y1, y2);
			double width = Math.Abs(x2 - x1);
			double height = Math.Abs(y2 - y1);
			PdfCosStream appearanceStream = UncheckConfig(annotation, annotationDictionary, true);
			// A zero-width or zero-height rectangle draws nothing, as does a missing appearance
			// stream.
			if (appearanceStream != null && width > 0.0 && height > 0.0)
			{
				PdfCosDictionary page = annotationDictionary[PdfNames.P] as PdfCosDictionary;
				PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;
				// When the page has no Resources of its own, the nearest ancestor's Resources are
				// used and modified in place. A new dictionary is put on the page only when no
				// ancestor has one.
				if (resources == null)
				{
					PdfCosDictionary node = page;
					PdfCosDictionary inheritedResources = node[PdfNames.Resources] as PdfCosDictionary;
					while (inheritedResources == null)
					{
						node = (node[PdfNames.Parent] as PdfCosDictionary);
						if (node == null)
						{
							break;
						}
						inheritedResources = (node[PdfNames.Resources] as PdfCosDictionary);
					}
					if (inheritedResources == null)
					{
						resources = new PdfCosDictionary();
						page[PdfNames.Resources] = resources;
					}
					else
					{
						resources = inheritedResources;
					}
				}
				PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
				if (xObjects == null)
				{
					xObjects = new PdfCosDictionary();
					resources[PdfNames.XObject] = xObjects;
				}
				double[] matrixValues = null;
				PdfMatrix pdfMatrix = new PdfMatrix();
				PdfCosArray matrixArray = appearanceStream[PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null)
				{
					matrixValues = matrixArray.ShowDevice();
					// A short Matrix is padded with zeros to six entries and written back to the
					// stream.
					if (matrixValues.Length < 6)
					{
						double[] paddedValues = new double[6];
						Array.Copy(matrixValues, paddedValues, matrixValues.Length);
						matrixValues = paddedValues;
						appearanceStream[PdfNames.Matrix] = (new PdfCosArray(matrixValues));
					}
					pdfMatrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
				}
				PdfCosArray boundingBoxArray = appearanceStream[PdfNames.BBox] as PdfCosArray;
				if (boundingBoxArray == null)
				{
					// A missing BBox defaults to the unit square and is stored on the stream.
					boundingBoxArray = new PdfCosArray(new double[]
					{
						0.0,
						0.0,
						1.0,
						1.0
					});
					appearanceStream[PdfNames.BBox] = boundingBoxArray;
				}
				double[] boundingBox = boundingBoxArray.ShowDevice();
				boundingBox = pdfMatrix.TransformRectangle(boundingBox[0], boundingBox[1], boundingBox[2], boundingBox[3]);
				// The scale maps the transformed box onto the rectangle. For example, an extent of
				// 200 by 40 on a 100 by 20 rectangle gives 0.5 and 0.5. A zero-width extent gives
				// scale 0 to avoid dividing by zero.
				double scaleX = (boundingBox[2] == boundingBox[0]) ? 0.0 : (width / (boundingBox[2] - boundingBox[0]));
				double scaleY = (boundingBox[3] == boundingBox[1]) ? 0.0 : (height / (boundingBox[3] - boundingBox[1]));
				// The offset moves the box's scaled lower-left corner onto the rectangle's
				// lower-left corner. For example, an origin x of 10 with scale 0.5 and left 50
				// gives dx 45.
				double dx = left - boundingBox[0] * scaleX;
				double dy = bottom - boundingBox[1] * scaleY;
				// Seeking to the end makes the drawing append after existing content, whatever the
				// stream's position was.
				contentStream.Seek(0L, SeekOrigin.End);
				AssemblySerializer.RebuildEmulator(contentStream, TreeNodeStream.RebuildEmulator(25733));
				AssemblySerializer.ReplaceReference(contentStream, new double[]
				{
					scaleX,
					0.0,
					0.0,
					scaleY,
					dx,
					dy
				});
				AssemblySerializer.RebuildEmulator(contentStream, TreeNodeStream.RebuildEmulator(25738));
				int xObjectIndex = 1;
				string xObjectName = TreeNodeStream.RebuildEmulator(25747) + xObjectIndex.ToString();
				// The first free name from index 1 upward is used, so existing XObjects on the
				// page are never overwritten.
				while (xObjects[xObjectName] != null)
				{
					xObjectIndex++;
					xObjectName = TreeNodeStream.RebuildEmulator(25747) + xObjectIndex.ToString();
				}
				AssemblySerializer.RebuildEmulator(contentStream, xObjectName + TreeNodeStream.RebuildEmulator(25754));
				xObjects[xObjectName] = appearanceStream;
			}
		}

		/// <summary>
		/// Works like TestEditor, with an inline path added. The appearance is fetched with
		/// updateAppearance set to !inlineContent.
		/// </summary>
		internal static void BatchBuildWindow(PdfAnnotation annotation, PdfCosDictionary annotationDictionary, Stream contentStream, bool skipEmptyFields, bool inlineContent)
		{
			if (skipEmptyFields)
			{
				string valueAsString = "";
				bool isInherited = false;

				PdfCosObject fieldTypeObject = annotationDictionary[PdfNames.FT];
				if (fieldTypeObject != null)
				{
					valueAsString = annotationDictionary.GetKeyValueAsString(PdfNames.FT, "");
				}
				else
				{
					PdfCosDictionary parentDictionary = annotationDictionary[PdfNames.Parent] as PdfCosDictionary;
					if (parentDictionary != null)
					{
						valueAsString = parentDictionary.GetKeyValueAsString(PdfNames.FT, "");
						isInherited = true;
					}
				}

				if (valueAsString == TreeNodeStream.RebuildEmulator(25470))
				{
					string fieldValue = "";
					PdfCosObject valueObject = annotationDictionary[PdfNames.V];
					if (valueObject != null)
					{
						fieldValue = annotationDictionary.GetKeyValueAsString(PdfNames.V, "");
						if (fieldValue == "" & isInherited)
						{
							fieldValue = ((annotationDictionary[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, ""));
						}
					}
					else if (isInherited)
					{
						fieldValue = (annotationDictionary[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
					}
					if (fieldValue == "")
					{
						PdfCosDictionary appearanceCharacteristics = annotationDictionary[PdfNames.MK] as PdfCosDictionary;
						if (appearanceCharacteristics == null)
						{
							return;
						}
						PdfCosArray backgroundColor = appearanceCharacteristics[PdfNames.BG] as PdfCosArray;
						PdfCosArray borderColor = appearanceCharacteristics[PdfNames.BC] as PdfCosArray;
						if (backgroundColor == null && borderColor == null)
						{
							return;
						}
					}
				}
			}

			PdfCosArray rectangle = annotationDictionary[PdfNames.Rect] as PdfCosArray;
			if (rectangle == null || rectangle.Length != 4)
			{
				return;
			}
			double x1 = rectangle.GetElementAsNumber(0);
			double y1 = rectangle.GetElementAsNumber(1);
			double x2 = rectangle.GetElementAsNumber(2);
			double y2 = rectangle.GetElementAsNumber(3);
			double left = Math.Min(x1, x2);
			double bottom = Math.Min(y1, y2);
			double width = Math.Abs(x2 - x1);
			double height = Math.Abs(y2 - y1);
			PdfCosStream appearanceStream = UncheckConfig(annotation, annotationDictionary, !inlineContent);
			if (appearanceStream != null && width > 0.0 && height > 0.0)
			{
				PdfCosDictionary page = annotationDictionary[PdfNames.P] as PdfCosDictionary;
				PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;
				if (resources == null)
				{
					PdfCosDictionary node = page;
					PdfCosDictionary inheritedResources = node[PdfNames.Resources] as PdfCosDictionary;
					while (inheritedResources == null)
					{
						node = (node[PdfNames.Parent] as PdfCosDictionary);
						if (node == null)
						{
							break;
						}
						inheritedResources = (node[PdfNames.Resources] as PdfCosDictionary);
					}
					if (inheritedResources == null)
					{
						resources = new PdfCosDictionary();
						page[PdfNames.Resources] = resources;
					}
					else
					{
						resources = inheritedResources;
					}
				}
				PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
				if (xObjects == null)
				{
					xObjects = new PdfCosDictionary();
					resources[PdfNames.XObject] = xObjects;
				}
				double[] matrixValues = null;
				PdfMatrix pdfMatrix = new PdfMatrix();
				PdfCosArray matrixArray = appearanceStream[PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null)
				{
					matrixValues = matrixArray.ShowDevice();
					if (matrixValues.Length < 6)
					{
						double[] paddedValues = new double[6];
						Array.Copy(matrixValues, paddedValues, matrixValues.Length);
						matrixValues = paddedValues;
						appearanceStream[PdfNames.Matrix] = (new PdfCosArray(matrixValues));
					}
					pdfMatrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
				}
				PdfCosArray boundingBoxArray = appearanceStream[PdfNames.BBox] as PdfCosArray;
				if (boundingBoxArray == null)
				{
					boundingBoxArray = new PdfCosArray(new double[]
					{
						0.0,
						0.0,
						1.0,
						1.0
					});
					appearanceStream[PdfNames.BBox] = boundingBoxArray;
				}
				double[] boundingBox = boundingBoxArray.ShowDevice();
				boundingBox = pdfMatrix.TransformRectangle(boundingBox[0], boundingBox[1], boundingBox[2], boundingBox[3]);
				double scaleX = (boundingBox[2] == boundingBox[0]) ? 0.0 : (width / (boundingBox[2] - boundingBox[0]));
				double scaleY = (boundingBox[3] == boundingBox[1]) ? 0.0 : (height / (boundingBox[3] - boundingBox[1]));
				double dx = left - boundingBox[0] * scaleX;
				double dy = bottom - boundingBox[1] * scaleY;
				contentStream.Seek(0L, SeekOrigin.End);
				AssemblySerializer.RebuildEmulator(contentStream, TreeNodeStream.RebuildEmulator(25733));
				AssemblySerializer.ReplaceReference(contentStream, new double[]
				{
					scaleX,
					0.0,
					0.0,
					scaleY,
					dx,
					dy
				});
				AssemblySerializer.RebuildEmulator(contentStream, TreeNodeStream.RebuildEmulator(25738));
				// Inline drawing needs inlineContent and a captionEnabled entry on the stream. It
				// writes the stream's decoded bytes straight into the page content instead of
				// referencing an XObject.
				if (inlineContent && appearanceStream[PdfCustomNames.captionEnabled] != null)
				{
					// The stream's own six matrix numbers and the 25767 string are written first,
					// unless pdfMatrix.RemoveContext is true.
					if (!pdfMatrix.RemoveContext)
					{
						AssemblySerializer.ReplaceReference(contentStream, new double[]
						{
							pdfMatrix.M11,
							pdfMatrix.M12,
							pdfMatrix.M21,
							pdfMatrix.M22,
							pdfMatrix.TX,
							pdfMatrix.TY
						});
						AssemblySerializer.RebuildEmulator(contentStream, TreeNodeStream.RebuildEmulator(25767));
					}
					appearanceStream.DecodedStream.WriteTo(contentStream);
					PdfCosDictionary pageFonts = resources[PdfNames.Font] as PdfCosDictionary;
					if (pageFonts == null)
					{
						pageFonts = new PdfCosDictionary();
						resources[PdfNames.Font] = pageFonts;
					}
					PdfCosDictionary appearanceFonts = (appearanceStream[PdfNames.Resources] as PdfCosDictionary)[PdfNames.Font] as PdfCosDictionary;
					// Fonts from the appearance resources are copied into the page Font
					// dictionary, replacing any page font with the same key, so names used by the
					// inlined bytes resolve on the page.
					foreach (string fontKey in appearanceFonts.Keys)
					{
						pageFonts[fontKey] = appearanceFonts[fontKey];
					}
				}
				else
				{
					// Same naming as TestEditor, but the name is followed by the 23810 string.
					int xObjectIndex = 1;
					string xObjectName = TreeNodeStream.RebuildEmulator(25747) + xObjectIndex.ToString();
					while (xObjects[xObjectName] != null)
					{
						xObjectIndex++;
						xObjectName = TreeNodeStream.RebuildEmulator(25747) + xObjectIndex.ToString();
					}
					AssemblySerializer.RebuildEmulator(contentStream, xObjectName + TreeNodeStream.RebuildEmulator(23810));
					xObjects[xObjectName] = appearanceStream;
				}
				// Both paths end with the same closing string, after either the inlined bytes or
				// the named reference.
				AssemblySerializer.RebuildEmulator(contentStream, TreeNodeStream.RebuildEmulator(25776));
			}
		}
		#endregion

	}
}
