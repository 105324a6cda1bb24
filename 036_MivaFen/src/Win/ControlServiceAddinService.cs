/*
 * Static helpers that read, rebuild and classify interactive form field dictionaries in a PDF
 * object tree, and pick substitute fonts for field text. Most lookups walk the Parent chain, so a
 * value set on an ancestor is inherited: QuoteMenu does this for one string entry, DisconnectForm
 * for a font resource, and AddAddin for a whole flattened field. ConnectPane recurses through a
 * Kids array and hands each terminal dictionary to EditNetwork, which uses ChangeIcon's
 * type-and-flags test to choose the field class. OpenClient separates a field from its widget
 * annotation, FormatConfig rebuilds a parent chain from a dotted name, and Unregister keeps
 * substitute fonts in a dictionary owned by the caller.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Forms;
using System.Collections.Generic;
using MivaFen.Graphics;
using System.IO;

namespace MivaFen.Win
{
    /// <summary>
    /// Every working member is static; the constructor holds no state.
    /// </summary>
    internal class ControlServiceAddinService
    {
        public ControlServiceAddinService()
        {

        }

        /// <summary>
        /// Returns the widget dictionary for a field. A dictionary with no Kids whose kind entry
        /// matches a fixed string and whose type entry is empty is returned as its own widget. Any
        /// other dictionary gets a new child widget annotation, and selected entries are moved onto
        /// that widget.
        /// </summary>
        internal static PdfCosDictionary OpenClient(PdfCosDictionary uriHeader)
        {
            // Both entries default to the empty string, so a missing entry compares equal to "".
            string entryKind = uriHeader.OpenDrive(VectorSiteAddinService.EditPlugin(775), string.Empty);
            string fieldType = uriHeader.OpenDrive(VectorSiteAddinService.EditPlugin(135910), string.Empty);
            PdfCosDictionaryContainer widget = null;
            PdfCosArray kids = uriHeader[PdfNames.Kids] as PdfCosArray;
            // Self-widget case. The cast yields null if the dictionary is not a
            // PdfCosDictionaryContainer.
            if ((kids == null) &&
                ((entryKind == VectorSiteAddinService.EditPlugin(141485)) && (fieldType == ""))
                )
            {
                widget = uriHeader as PdfCosDictionaryContainer;
                return widget;
            }
            else
            {
                // Any existing Kids array is replaced by a new one that holds only the new widget.
                kids = new PdfCosArray();
                uriHeader[PdfNames.Kids] = kids;
                widget = new PdfCosDictionaryContainer();
                widget[PdfNames.Type] = PdfNames.Annot;
                widget[PdfNames.Subtype] = PdfNames.Widget;
                // The back-link lets walks that follow Parent from the widget reach the field
                // again.
                widget[PdfNames.Parent] = uriHeader;
                kids.Add(widget);
                // Ten entries are moved, not shared, from the field to the widget. EditPlugin
                // skips any key the field does not have.
                EditPlugin(VectorSiteAddinService.EditPlugin(112154), uriHeader, widget);
                EditPlugin(VectorSiteAddinService.EditPlugin(775), uriHeader, widget);
                EditPlugin(VectorSiteAddinService.EditPlugin(139026), uriHeader, widget);
                EditPlugin(VectorSiteAddinService.EditPlugin(132957), uriHeader, widget);
                EditPlugin(VectorSiteAddinService.EditPlugin(132676), uriHeader, widget);
                EditPlugin(VectorSiteAddinService.EditPlugin(1116), uriHeader, widget);
                EditPlugin(VectorSiteAddinService.EditPlugin(173), uriHeader, widget);
                EditPlugin(VectorSiteAddinService.EditPlugin(137427), uriHeader, widget);
                EditPlugin(VectorSiteAddinService.EditPlugin(133507), uriHeader, widget);
                EditPlugin(VectorSiteAddinService.EditPlugin(188), uriHeader, widget);
            return widget;
            }
        }

        /// <summary>
        /// Moves one entry. It reads the value under key uriHeader from keywordsCollection, clears
        /// it there by assigning null, and stores the same object under the same key in
        /// versionToken. When the key is absent nothing changes, and versionToken keeps any value
        /// it already had.
        /// </summary>
        private static void EditPlugin(string uriHeader, PdfCosDictionary keywordsCollection, PdfCosDictionary versionToken)
        {
            PdfCosObject obj = keywordsCollection[uriHeader];

            if (obj != null)
            {
                keywordsCollection[uriHeader] = null;

                versionToken[uriHeader] = obj;
            }
        }

        /// <summary>
        /// Returns an inheritable string entry. It starts with the dictionary itself and then goes
        /// up through its Parent ancestors. The result is the empty string if no dictionary in the
        /// chain has a non-empty value.
        /// </summary>
        internal static string QuoteMenu(PdfCosDictionary uriHeader)
        {
            {
                PdfCosDictionary parent = uriHeader[PdfNames.Parent] as PdfCosDictionary;
                string value = uriHeader.OpenDrive(VectorSiteAddinService.EditPlugin(134465), string.Empty);
                // Stops at the first non-empty value. Example: the field has no value, its parent
                // has none, and the grandparent has "x", so the result is "x". The walk also ends
                // when Parent is missing or is not a dictionary.
                while ((value == "") && (parent != null))
                {
                    value = parent.OpenDrive(VectorSiteAddinService.EditPlugin(134465), string.Empty);
                    parent = parent[PdfNames.Parent] as PdfCosDictionary;
                }
                return value;
            }
        }

        /// <summary>
        /// Finds the font dictionary for the resource name keywordsCollection. It tries the field's
        /// normal appearance resources first, then default resources up the Parent chain, and then
        /// builds a standard Type1 font for some fixed names. It returns null if nothing matches.
        /// </summary>
        internal static PdfCosDictionary DisconnectForm(PdfCosDictionary uriHeader, string keywordsCollection)
        {
            PdfCosDictionary font = null;
            // First source: AP, then N, then Resources, then Font, then the requested name. Any
            // missing level leaves font null.
            PdfCosDictionary appearance = uriHeader[PdfNames.AP] as PdfCosDictionary;
            if (appearance != null)
            {
                PdfCosDictionary normalAppearance = appearance[PdfNames.N] as PdfCosDictionary;
                if (normalAppearance != null)
                {
                    PdfCosDictionary resources = normalAppearance[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
                        if (fonts != null)
                        {
                            font = fonts[keywordsCollection] as PdfCosDictionary;
                        }
                    }
                }
            }
            // Candidate names in priority order: the requested name, then two fixed fallback
            // names.
            string[] fontNames = new string[]
            {
                keywordsCollection,
                VectorSiteAddinService.EditPlugin(136195),
                VectorSiteAddinService.EditPlugin(136206)
            };
            // For each candidate in turn, walks from the field up through its parents. The walk
            // ends at the first DR font table holding that name. The outer loop exits as soon as
            // any candidate is found, so an earlier candidate found high in the tree wins over a
            // later one found on the field itself.
            for (int i = 0; i < fontNames.Length; i++)
            {
                PdfCosDictionary node = uriHeader;
                if (font == null)
                {
                    while (node != null)
                    {
                        PdfCosDictionary defaultResources = node[PdfNames.DR] as PdfCosDictionary;
                        if (defaultResources != null)
                        {
                            PdfCosDictionary resourceFonts = defaultResources[PdfNames.Font] as PdfCosDictionary;
                            if (resourceFonts != null)
                            {
                                // Looks up the candidate with a null default. A node with DR but
                                // without this entry leaves font null and the walk continues
                                // upward.
                                font = resourceFonts.RegisterLine(fontNames[i], null);
                            }
                        }
                        if (font != null)
                        {
                            break;
                        }
                        node = (node[PdfNames.Parent] as PdfCosDictionary);
                    }
                }
                if (font != null)
                {
                    break;
                }
            }
            // Fallback when no resource matched. A null requested name skips it and the method
            // returns null.
            if (font == null)
            {
                string name;

                if ((name = keywordsCollection) != null)
                {
                    // Names other than the two fallback candidates get a Courier font only if they
                    // match one of two further fixed strings. Any other name returns null.
                    if (!(name == VectorSiteAddinService.EditPlugin(136195)) &&
                        !(name == VectorSiteAddinService.EditPlugin(136206)))
                    {
                        if (name == VectorSiteAddinService.EditPlugin(267357) || name == VectorSiteAddinService.EditPlugin(134221))
                        {
                            font = new PdfCosDictionaryContainer();
                            font[PdfNames.Type] = PdfNames.Font;
                            font[PdfNames.Subtype] = PdfNames.Type1;
                            font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                            font[PdfNames.BaseFont] = PdfNames.Courier;
                        }
                    }
                    else
                    {
                        // Reached when the requested name is one of the two fallback candidates.
                        // It gets a built Helvetica Type1 font with WinAnsi encoding.
                        font = new PdfCosDictionaryContainer();
                        font[PdfNames.Type] = PdfNames.Font;
                        font[PdfNames.Subtype] = PdfNames.Type1;
                        font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                        font[PdfNames.BaseFont] = PdfNames.Helvetica;
                    }
                }
            }
            return font;
        }

        /// <summary>
        /// Builds a standalone copy of a field that carries its inherited entries and its full
        /// dotted name. It returns null for a null input. It also returns null when neither the
        /// field nor the ancestors it walks have a type entry.
        /// </summary>
        internal static PdfCosDictionary AddAddin(PdfCosDictionary uriHeader)
        {
            if (uriHeader == null)
            {
                return null;
            }
            // Parent is cleared on the result so it no longer points into the tree.
            PdfCosDictionaryContainer flattened = new PdfCosDictionaryContainer(uriHeader);
            flattened[PdfNames.Parent] = null;

            string fullName = uriHeader.OpenDrive(VectorSiteAddinService.EditPlugin(1227), string.Empty);
            string fieldType = uriHeader.OpenDrive(VectorSiteAddinService.EditPlugin(135910), string.Empty);
            PdfCosDictionary parent = uriHeader[PdfNames.Parent] as PdfCosDictionary;
            // Walks upward until Parent is missing or an ancestor has an empty name.
            while (parent != null)
            {
                // The type is taken before the name check, so an unnamed ancestor that ends the
                // walk can still supply the type.
                if (fieldType == "")
                {
                    fieldType = parent.OpenDrive(VectorSiteAddinService.EditPlugin(135910), string.Empty);
                }
                string parentName = parent.OpenDrive(VectorSiteAddinService.EditPlugin(1227), string.Empty);
                if (parentName == "")
                {
                    break;
                }
                if (fieldType == "")
                {
                    fieldType = parent.OpenDrive(VectorSiteAddinService.EditPlugin(135910), string.Empty);
                }
                // Prepends each ancestor name with a fixed separator. Example: the field name is
                // "c" and the parent name is "b", giving "b" + separator + "c". If the field name
                // is empty, the result starts as just "b".
                fullName = ((fullName != "") ? (parentName + VectorSiteAddinService.EditPlugin(120344) + fullName) : parentName);
                string[] keys = parent.Keys;
                foreach (string key in keys)
                {
                    // Two keys are never inherited.
                    if (key != VectorSiteAddinService.EditPlugin(136853))
                    {
                        if (key != VectorSiteAddinService.EditPlugin(138339))
                        {
                            // Entries already present win. Ancestors fill only keys that are still
                            // missing, and nearer ancestors are visited first, so they take
                            // precedence.
                            if (flattened[key] == null)
                            {
                                flattened[key] = parent[key].ListPage();
                            }
                            else
                            {
                                // Conflicting key: unless it is one specific key, the merge is
                                // skipped when this ancestor has no AA.
                                if (!(key == VectorSiteAddinService.EditPlugin(132676)))
                                {
                                    if (parent[PdfNames.AA] == null)
                                    {
                                        continue;
                                    }
                                }
                                // Merges the ancestor's AA entries into the result's AA. An
                                // ancestor entry overwrites one with the same key, and the merge
                                // reruns for each conflicting key of this ancestor.
                                PdfCosDictionary actions = flattened[PdfNames.AA] as PdfCosDictionary;
                                if (actions == null)
                                {
                                    actions = new PdfCosDictionary();
                                }
                                PdfCosDictionary parentActions = parent[PdfNames.AA] as PdfCosDictionary;
                                string[] actionKeys = parentActions.Keys;
                                foreach (string actionKey in actionKeys)
                                {
                                    actions[actionKey] = parentActions[actionKey].ListPage();
                                }
                                // An empty merged AA is not stored.
                                if (actions.Count > 0)
                                {
                                    flattened[PdfNames.AA] = actions;
                                }
                            }
                        }
                    }
                }
                parent = (parent[PdfNames.Parent] as PdfCosDictionary);
            }
            // The full name replaces T only when a type was found. Otherwise the whole result is
            // discarded.
            if (fieldType != "")
            {
                flattened[PdfNames.T] = new PdfCosString(fullName);
            }
            else
            {
                flattened = null;
            }
            return flattened;
        }

        /// <summary>
        /// Recursively registers the fields under an array of field dictionaries. Entries that are
        /// not dictionaries are skipped. A dictionary with field children is descended into, and
        /// every other dictionary becomes a PdfField added to keywordsCollection.
        /// </summary>
        internal static void ConnectPane(PdfCosArray uriHeader, PdfFieldCollection keywordsCollection)
        {
            for (int i = 0; i < uriHeader.Length; i++)
            {
                PdfCosDictionary item = uriHeader[i] as PdfCosDictionary;
                if (item != null)
                {
                    PdfCosArray kids = item[PdfNames.Kids] as PdfCosArray;
                    // A non-empty Kids array first counts as field children.
                    bool hasFieldKids = kids != null && kids.Length != 0;
                    if (hasFieldKids)
                    {
                        PdfCosDictionary firstKid = kids[0] as PdfCosDictionary;
                        string entryKind = firstKid.OpenDrive(VectorSiteAddinService.EditPlugin(775), string.Empty);
                        string kidName = firstKid.OpenDrive(VectorSiteAddinService.EditPlugin(1227), string.Empty);
                        // Children whose first kid has the fixed kind string and no name are
                        // treated as widgets. The item itself then becomes a field rather than
                        // being descended into. Only the first kid is checked.
                        if (entryKind == VectorSiteAddinService.EditPlugin(141485) && kidName.Length == 0)
                        {
                            hasFieldKids = false;
                        }
                    }
                    if (hasFieldKids)
                    {
                        ConnectPane(kids, keywordsCollection);
                    }
                    else
                    {
                        // Leaf fields are built with false for EditNetwork's flag argument.
                        PdfField field = EditNetwork(item, false);
                        keywordsCollection.EditNetwork(field);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the ancestor chain implied by a dotted full name and returns its root. The
        /// field's T becomes the last segment, and each earlier segment gets a new parent container
        /// with a one-element Kids array.
        /// </summary>
        internal static PdfCosDictionary FormatConfig(PdfCosDictionary uriHeader)
        {
            string fullName = uriHeader.OpenDrive(VectorSiteAddinService.EditPlugin(1227), string.Empty);
            string[] parts = fullName.Split(new char[]
			{
				'.'
			});
            PdfCosDictionary current = uriHeader;
            uriHeader[PdfNames.T] = new PdfCosString(parts[parts.Length - 1]);
            // Example: "a.b.c". The field gets T "c", its new parent gets T "b", and the returned
            // root gets T "a". An empty or undotted name runs no iterations and returns the field
            // itself.
            for (int i = parts.Length - 2; i >= 0; i--)
            {
                PdfCosDictionaryContainer parent = new PdfCosDictionaryContainer();
                parent[PdfNames.T] = new PdfCosString(parts[i]);
                current[PdfNames.Parent] = parent;
                PdfCosArray kids = new PdfCosArray();
                kids.Add(current);
                parent[PdfNames.Kids] = kids;
                current = parent;
            }
            return current;
        }

        /// <summary>
        /// Creates the PdfField subclass that matches the dictionary's type string and flags. The
        /// name, the dictionary and keywordsCollection are passed to every typed constructor.
        /// </summary>
        internal static PdfField EditNetwork(PdfCosDictionary uriHeader, bool keywordsCollection)
        {
            string fieldType = uriHeader.OpenDrive(VectorSiteAddinService.EditPlugin(135910), string.Empty);
            // Missing flags default to 0. With 0, a button type classifies as a checkbox.
            int flags = uriHeader.EditCommand(VectorSiteAddinService.EditPlugin(135425), 0);
            PdfFieldType pdfFieldType = ChangeIcon(fieldType, flags);
            string name = uriHeader.OpenDrive(VectorSiteAddinService.EditPlugin(1227), string.Empty);
            PdfField result = null;
            switch (pdfFieldType)
            {
            case PdfFieldType.TextBox:
                result = new PdfTextBoxField(name, uriHeader, keywordsCollection);
                break;
            case PdfFieldType.PushButton:
                result = new PdfPushButtonField(name, uriHeader, keywordsCollection);
                break;
            case PdfFieldType.CheckBox:
                result = new PdfCheckBoxField(name, uriHeader, keywordsCollection);
                break;
            case PdfFieldType.RadioButton:
                result = new PdfRadioButtonField(name, uriHeader, keywordsCollection);
                break;
            case PdfFieldType.ComboBox:
                result = new PdfComboBoxField(name, uriHeader, keywordsCollection);
                break;
            case PdfFieldType.ListBox:
                result = new PdfListBoxField(name, uriHeader, keywordsCollection);
                break;
            case PdfFieldType.Signature:
                result = new PdfSignatureField(name, uriHeader, keywordsCollection);
                break;
            // Only the unknown case is built from the name alone, without the dictionary.
            // ChangeIcon returns only the eight handled values.
            case PdfFieldType.Unknown:
                result = new PdfField(name);
                break;
            }
            return result;
        }

        /// <summary>
        /// Maps a type string and flag bits to a field type. The checks run independently and later
        /// ones overwrite earlier ones. Within one type string the flag tests do not overlap, and
        /// unmatched strings stay Unknown.
        /// </summary>
        private static PdfFieldType ChangeIcon(string uriHeader, int keywordsCollection)
        {
            PdfFieldType result = PdfFieldType.Unknown;
            if (uriHeader == VectorSiteAddinService.EditPlugin(140942))
            {
                result = PdfFieldType.TextBox;
            }
            if (uriHeader == VectorSiteAddinService.EditPlugin(133514))
            {
                // For the button string, bit 65536 means push button whatever else is set.
                // Example: flags 98304 (65536 + 32768) give PushButton.
                if ((keywordsCollection & 65536) == 65536)
                {
                    result = PdfFieldType.PushButton;
                }
            }
            // Button string without 65536: bit 32768 clear gives CheckBox. Example: flags 0 give
            // CheckBox.
            if (uriHeader == VectorSiteAddinService.EditPlugin(133514) && (keywordsCollection & 65536) != 65536 && (keywordsCollection & 32768) != 32768)
            {
                result = PdfFieldType.CheckBox;
            }
            // Button string without 65536 but with 32768 gives RadioButton. Example: flags 32768.
            if (uriHeader == VectorSiteAddinService.EditPlugin(133514) && (keywordsCollection & 65536) != 65536 && (keywordsCollection & 32768) == 32768)
            {
                result = PdfFieldType.RadioButton;
            }
            // For the choice string, bit 131072 picks ComboBox, and its absence picks ListBox.
            if (uriHeader == VectorSiteAddinService.EditPlugin(133733) && (keywordsCollection & 131072) == 131072)
            {
                result = PdfFieldType.ComboBox;
            }
            if (uriHeader == VectorSiteAddinService.EditPlugin(133733) && (keywordsCollection & 131072) != 131072)
            {
                result = PdfFieldType.ListBox;
            }
            if (uriHeader == VectorSiteAddinService.EditPlugin(114847))
            {
                result = PdfFieldType.Signature;
            }
            return result;
        }

        /// <summary>
        /// Returns a font able to render text keywordsCollection, or the original font. Substitutes
        /// are cached in versionToken under a fixed prefix plus a name, so repeated calls reuse one
        /// instance. A cached instance keeps the Size of the font that created it.
        /// </summary>
        internal static PdfFont Unregister(PdfFont uriHeader, string keywordsCollection, Dictionary<string, object> versionToken)
        {
            PdfFont result = uriHeader;
            // Null or empty text keeps the original font.
            if (!string.IsNullOrEmpty(keywordsCollection))
            {
                // The kind decides the strategy. Kinds other than 1 to 4 leave the result
                // unchanged.
                int fontKind = EditorProviderAddinService.OpenClient(keywordsCollection);
                switch (fontKind)
                {
                    case 1:
                        {
                            PdfStandardFont standardFont = uriHeader as PdfStandardFont;
                            if (standardFont != null)
                            {
                                // Standard faces other than the three listed fall back to the same
                                // name as Helvetica.
                                string fontName = VectorSiteAddinService.EditPlugin(255353);
                                switch (standardFont.FontFace)
                                {
                                    case PdfStandardFontFace.Helvetica:
                                        fontName = VectorSiteAddinService.EditPlugin(255353);
                                        break;
                                    case PdfStandardFontFace.Courier:
                                        fontName = VectorSiteAddinService.EditPlugin(255364);
                                        break;
                                    case PdfStandardFontFace.TimesRoman:
                                        fontName = VectorSiteAddinService.EditPlugin(255387);
                                        break;
                                }
                                // Cache hit: returns the stored TrueType substitute without
                                // loading again.
                                if (versionToken.ContainsKey(VectorSiteAddinService.EditPlugin(267368) + fontName))
                                {
                                    result = (versionToken[VectorSiteAddinService.EditPlugin(267368) + fontName] as PdfTrueTypeFont);
                                    break;
                                }
                                // If no stream is found, nothing is cached and the original
                                // standard font is returned.
                                Stream stream = MemoryInfoAddinService.DeleteDevice(fontName, 0);
                                if (stream != null)
                                {
                                    // The new font takes the original Size before being cached.
                                    result = new PdfTrueTypeFont(stream, 10, true, true);
                                    result.Size = uriHeader.Size;
                                    versionToken[VectorSiteAddinService.EditPlugin(267368) + fontName] = result;
                                }
                                break;
                            }
                            else
                            {
                                PdfTrueTypeFont trueTypeFont = uriHeader as PdfTrueTypeFont;
                                // A non-TrueType font, or one whose CheckMethod is false, is
                                // returned unchanged.
                                if (trueTypeFont == null || !trueTypeFont.CheckMethod)
                                {
                                    break;
                                }
                                if (versionToken.ContainsKey(VectorSiteAddinService.EditPlugin(267368) + trueTypeFont.HideRegistry))
                                {
                                    result = (versionToken[VectorSiteAddinService.EditPlugin(267368) + trueTypeFont.HideRegistry] as PdfTrueTypeFont);
                                    break;
                                }
                                // The substitute comes from FindProject on the TrueType font and
                                // is cached under its HideRegistry value.
                                result = trueTypeFont.FindProject();
                                versionToken[VectorSiteAddinService.EditPlugin(267368) + trueTypeFont.HideRegistry] = result;
                                break;
                            }
                        }
                    case 3:
                        // A font whose ListPage is an IconTableAddinService is kept as is.
                        // Otherwise a shared substitute built from one static data set is used.
                        if (uriHeader.ListPage != null)
                        {
                            if ((object)uriHeader.ListPage is IconTableAddinService)
                            {
                                result = uriHeader;
                                break;
                            }
                        }
                        if (versionToken.ContainsKey(VectorSiteAddinService.EditPlugin(267379)))
                        {
                            result = (versionToken[VectorSiteAddinService.EditPlugin(267379)] as EmulatorSerializerAddinService);
                        }
                        else
                        {
                            // The first use builds the substitute with the current font's Size and
                            // caches it for later calls.
                            result = new EmulatorSerializerAddinService(AssemblySettingsAddinService.versionList, uriHeader.Size);
                            versionToken[VectorSiteAddinService.EditPlugin(267379)] = result;
                        }
                        break;
                    // Same pattern as kind 3, but with a different static data set and cache key.
                    case 4:
                        if (uriHeader.ListPage != null && (object)uriHeader.ListPage is IconTableAddinService)
                        {
                            result = uriHeader;
                            break;
                        }
                        if (versionToken.ContainsKey(VectorSiteAddinService.EditPlugin(267424)))
                        {
                            result = (versionToken[VectorSiteAddinService.EditPlugin(267424)] as EmulatorSerializerAddinService);
                        }
                        else
                        {
                            result = new EmulatorSerializerAddinService(AssemblySettingsAddinService.variableEnabled, uriHeader.Size);
                            versionToken[VectorSiteAddinService.EditPlugin(267424)] = result;
                        }
                        break;
                    // Same pattern again, with a third data set and its own cache key.
                    case 2:
                        if (uriHeader.ListPage != null)
                        {
                            if ((object)uriHeader.ListPage is IconTableAddinService)
                            {
                                result = uriHeader;
                                break;
                            }
                        }
                        if (versionToken.ContainsKey(VectorSiteAddinService.EditPlugin(267471)))
                        {
                            result = (versionToken[VectorSiteAddinService.EditPlugin(267471)] as EmulatorSerializerAddinService);
                        }
                        else
                        {
                            result = new EmulatorSerializerAddinService(AssemblySettingsAddinService.parentCaption, uriHeader.Size);
                            versionToken[VectorSiteAddinService.EditPlugin(267471)] = result;
                        }
                        break;
                }
            }
            return result;
        }
    }
}
