/*
 * Turns raw form-field dictionaries into typed field objects and helps draw a widget's appearance
 * onto its page. FindTemplate and GetFieldType choose the field class from the type value and the
 * flag bits, and fall back to the parent when the widget itself does not resolve. DisconnectMemory
 * walks a field array recursively and hands each terminal field to the collection. SelectSolution,
 * RegisterClient and OrderDockingPane resolve values that a field inherits from its Parent chain.
 * BatchBuildDatabase and OpenRegistry take the appearance stream that ReduceGroup returns, scale
 * it onto the widget's Rect and append drawing commands to a page content stream, registering the
 * stream under the page's XObject resources.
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

namespace MivaFen.Win
{
    /// <summary>
    /// Stateless holder of static helpers; the instance constructor does nothing and no instance
    /// state is shared between the methods.
    /// </summary>
    internal class StubDictionary
    {
        public StubDictionary()
        {
        }

        /// <summary>
        /// Separates a field from its widget annotation and returns the dictionary that should act
        /// as the widget. When the field has no Kids, its type key matches the compared value and
        /// its field type is empty, the field is already a bare widget and is returned as is. In
        /// every other case a new child widget is created and the listed entries move onto it.
        /// </summary>
        internal static PdfCosDictionary InsertMethod(PdfCosDictionary field)
        {
            // Both reads pass "" as the fallback, so an absent entry compares equal to "" in the
            // checks below.
            string typeValue = field.ClearEditor(ActivatorEditor.ConnectActivity(1103), "");
            string fieldTypeValue = field.ClearEditor(ActivatorEditor.ConnectActivity(23240), "");
            // The Kids entry is only tested for absence here; it is not read for its contents.
            PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;
            // The field is returned directly only when all three conditions hold. Any field that
            // already has Kids always falls through to the split below.
            if (kids == null)
            {
                if (typeValue == ActivatorEditor.ConnectActivity(13321))
                {
                    if (fieldTypeValue == "")
                    {
                        return field as PdfCosDictionaryContainer;
                    }
                }
            }
            // A fresh Kids array replaces any array the field already had, so after this call the
            // field has exactly one kid: the new widget.
            kids = new PdfCosArray();
            field[PdfNames.Kids] = kids;
            // The widget points back to the field through Parent. That link is what lets later
            // lookups such as RegisterClient or OrderDockingPane reach the field's entries from
            // the widget.
            PdfCosDictionaryContainer widget = new PdfCosDictionaryContainer();
            widget[PdfNames.Type] = PdfNames.Annot;
            widget[PdfNames.Subtype] = PdfNames.Widget;
            widget[PdfNames.Parent] = field;
            kids.Add(widget);
            // Each call moves a single entry, and only when the field has it. Entries the field
            // lacks are neither created on the widget nor cleared, so the order of these eleven
            // calls does not change the result.
            MoveEntry(ActivatorEditor.ConnectActivity(24746), field, widget);
            MoveEntry(ActivatorEditor.ConnectActivity(1103), field, widget);
            MoveEntry(ActivatorEditor.ConnectActivity(25285), field, widget);
            MoveEntry(ActivatorEditor.ConnectActivity(25296), field, widget);
            MoveEntry(ActivatorEditor.ConnectActivity(13687), field, widget);
            MoveEntry(ActivatorEditor.ConnectActivity(25303), field, widget);
            MoveEntry(ActivatorEditor.ConnectActivity(25310), field, widget);
            MoveEntry(ActivatorEditor.ConnectActivity(648), field, widget);
            MoveEntry(ActivatorEditor.ConnectActivity(25317), field, widget);
            MoveEntry(ActivatorEditor.ConnectActivity(25324), field, widget);
            MoveEntry(ActivatorEditor.ConnectActivity(1546), field, widget);
            return widget;
        }

        /// <summary>
        /// Moves a single entry from source to target. When source has no value under the key,
        /// neither dictionary is touched.
        /// </summary>
        private static void MoveEntry(string key, PdfCosDictionary source, PdfCosDictionary target)
        {
            PdfCosObject value = source[key];
            if (value != null)
            {
                // The source entry is nulled before the target is set, so the value ends up held
                // under the key by the target only.
                source[key] = null;
                target[key] = value;
            }
        }

        /// <summary>
        /// Returns the string under the looked-up key, taking it from the first dictionary up the
        /// Parent chain that has a non-empty value. If none does, it returns "".
        /// </summary>
        internal static string RegisterClient(PdfCosDictionary field)
        {
            PdfCosDictionary parent = field[PdfNames.Parent] as PdfCosDictionary;
            string value = field.ClearEditor(ActivatorEditor.ConnectActivity(25331), "");
            // The loop runs only while the value is still empty. It reads the current parent
            // before deciding whether to climb any further.
            while (value == "" && parent != null)
            {
                value = parent.ClearEditor(ActivatorEditor.ConnectActivity(25331), "");
                // A dictionary whose Parent is itself would make this loop endless. The check
                // stops after reading that dictionary once.
                if (ReferenceEquals(parent, parent[PdfNames.Parent]))
                {
                    break;
                }
                parent = parent[PdfNames.Parent] as PdfCosDictionary;
            }
            return value;
        }

        /// <summary>
        /// Finds the font dictionary for fontName in three stages. First it looks in the field's
        /// own normal-appearance resources. Next it searches the DR font maps of the field and then
        /// its ancestors, trying fontName and then two fixed alternate names. Last, for a few known
        /// names, it builds a standard Type1 dictionary. A font found through an ancestor is copied
        /// into the field's own DR under fontName.
        /// </summary>
        internal static PdfCosDictionary OrderDockingPane(PdfCosDictionary field, string fontName)
        {
            PdfCosDictionary font = null;
            // The path AP, then N, then Resources, then Font is followed only while each step is a
            // dictionary. A gap anywhere leaves font null and moves the search on to the DR
            // lookup.
            PdfCosDictionary appearance = field[PdfNames.AP] as PdfCosDictionary;
            if (appearance != null)
            {
                PdfCosDictionary normal = appearance[PdfNames.N] as PdfCosDictionary;
                if (normal != null)
                {
                    PdfCosDictionary resources = normal[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
                        if (fonts != null)
                        {
                            font = fonts[fontName] as PdfCosDictionary;
                        }
                    }
                }
            }
            // The candidate names are tried in this order. For each candidate the whole Parent
            // chain is walked before the next candidate is tried, so a match for fontName in an
            // ancestor beats a match for an alternate name on the field itself.
            string[] candidates = new string[] { fontName, ActivatorEditor.ConnectActivity(25338), ActivatorEditor.ConnectActivity(25349) };
            int index = 0;
            // Becomes true on the first step to a parent and is never reset. So once any walk has
            // climbed, a font found later, even on the field's own DR under an alternate name, is
            // still copied back below.
            bool inherited = false;
            do
            {
                PdfCosDictionary current = field;
                if (font == null)
                {
                    // The visited set stops the walk when the Parent chain loops back to a
                    // dictionary it has already checked.
                    HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
                    while (current != null)
                    {
                        visited.Add(current);
                        PdfCosDictionary defaultResources = current[PdfNames.DR] as PdfCosDictionary;
                        if (defaultResources != null)
                        {
                            PdfCosDictionary defaultFonts = defaultResources[PdfNames.Font] as PdfCosDictionary;
                            if (defaultFonts != null)
                            {
                                // ToggleOptions is given the candidate name and null, and its
                                // result becomes font. A null result keeps the walk going upward.
                                font = defaultFonts.ToggleOptions(candidates[index], null);
                            }
                        }
                        if (font != null)
                        {
                            break;
                        }
                        current = current[PdfNames.Parent] as PdfCosDictionary;
                        // This is set before the cycle check. Stepping off the field even once
                        // marks any font found afterwards as inherited.
                        inherited = true;
                        if (visited.Contains(current))
                        {
                            break;
                        }
                    }
                }
                // When the appearance stage has already found the font, the do-loop body skips the
                // walk and exits on its first pass with inherited still false.
                if (font != null)
                {
                    break;
                }
                index++;
            } while (index != candidates.Length);
            // Only here, after every candidate has failed, are the built-in fallbacks used. The
            // dictionaries built here are returned but not stored in the field's DR.
            if (font == null)
            {
                // The first group of four names, which includes both alternate candidates, gets a
                // Type1 Helvetica dictionary with WinAnsiEncoding. The next group of two names
                // gets Courier instead. Any other name leaves font null.
                if (fontName == ActivatorEditor.ConnectActivity(25370) || fontName == ActivatorEditor.ConnectActivity(25383) ||
                    fontName == ActivatorEditor.ConnectActivity(25338) || fontName == ActivatorEditor.ConnectActivity(25349))
                {
                    font = new PdfCosDictionaryContainer();
                    font[PdfNames.Type] = PdfNames.Font;
                    font[PdfNames.Subtype] = PdfNames.Type1;
                    font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    font[PdfNames.BaseFont] = PdfNames.Helvetica;
                }
                else if (fontName == ActivatorEditor.ConnectActivity(25400) || fontName == ActivatorEditor.ConnectActivity(25411))
                {
                    font = new PdfCosDictionaryContainer();
                    font[PdfNames.Type] = PdfNames.Font;
                    font[PdfNames.Subtype] = PdfNames.Type1;
                    font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    font[PdfNames.BaseFont] = PdfNames.Courier;
                }
            }
            else if (inherited)
            {
                // The field's own DR, and its Font map if needed, are created when they are
                // missing, so that the inherited font becomes reachable from the field directly.
                PdfCosDictionary defaultResources = field[PdfNames.DR] as PdfCosDictionary;
                if (defaultResources == null)
                {
                    defaultResources = new PdfCosDictionary();
                    field[PdfNames.DR] = defaultResources;
                }
                PdfCosDictionary defaultFonts = defaultResources[PdfNames.Font] as PdfCosDictionary;
                if (defaultFonts == null)
                {
                    defaultFonts = new PdfCosDictionary();
                    defaultResources[PdfNames.Font] = defaultFonts;
                }
                // The font is stored under the requested fontName even when the match came from an
                // alternate candidate name. A later call with the same fontName then finds it
                // through the first candidate without climbing.
                defaultFonts[fontName] = font;
            }
            return font;
        }

        /// <summary>
        /// Builds a standalone copy of a field that merges in everything it inherits from its
        /// ancestors up to, but not including, root. The copy's name becomes the full dotted-style
        /// path of ancestor names. It returns null when field is null or when neither the field nor
        /// any ancestor below root supplies a field type.
        /// </summary>
        internal static PdfCosDictionary SelectSolution(PdfCosDictionary field, PdfCosDictionary root)
        {
            if (field == null)
            {
                return null;
            }
            // The merged container starts from the field's entries. Its Parent is then cleared so
            // that the copy is not tied to the original tree.
            PdfCosDictionaryContainer merged = new PdfCosDictionaryContainer(field);
            merged[PdfNames.Parent] = null;
            // For example, a field named "c" under "b" under "a", with root above "a", ends with
            // the full name a, separator, b, separator, c.
            string fullName = field.ClearEditor(ActivatorEditor.ConnectActivity(23575), "");
            string fieldType = field.ClearEditor(ActivatorEditor.ConnectActivity(23240), "");
            PdfCosDictionary parent = field[PdfNames.Parent] as PdfCosDictionary;
            // The visited set ends the climb if the Parent chain cycles back to a dictionary it
            // has already merged.
            HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
            while (parent != null)
            {
                visited.Add(parent);
                // Root is checked before its entries are read, so nothing from root itself is
                // merged into the copy or added to the name.
                if (ReferenceEquals(parent, root))
                {
                    break;
                }
                // The nearest ancestor with a non-empty type value wins. Later, higher ancestors
                // cannot replace it.
                if (fieldType == "")
                {
                    fieldType = parent.ClearEditor(ActivatorEditor.ConnectActivity(23240), "");
                }
                string parentName = parent.ClearEditor(ActivatorEditor.ConnectActivity(23575), "");
                // An unnamed ancestor gets a random GUID as its name segment. A string holding
                // that GUID is also stored as the copy's Parent, replacing whatever a lower
                // unnamed ancestor had put there.
                if (parentName == "")
                {
                    parentName = Guid.NewGuid().ToString();
                    merged[PdfNames.Parent] = new PdfCosString(parentName);
                }
                // A child with no name of its own simply takes the parent's name, so no separator
                // is left at the front.
                fullName = fullName != "" ? parentName + ActivatorEditor.ConnectActivity(25428) + fullName : parentName;
                // Every key except the two excluded ones is considered. Missing keys are filled
                // from the ancestor, so the nearest dictionary that has a key supplies its value.
                foreach (string key in parent.Keys)
                {
                    if (key != ActivatorEditor.ConnectActivity(25431))
                    {
                        if (key != ActivatorEditor.ConnectActivity(25442))
                        {
                            // The copy receives what FreeFile returns for the parent's value, not
                            // the parent's entry itself.
                            if (merged[key] == null)
                            {
                                merged[key] = parent[key].FreeFile();
                            }
                            else
                            {
                                // When the key is already present, only action merging takes
                                // place. That happens always for the one compared key, and for any
                                // other key only when the parent has an AA entry.
                                if (key != ActivatorEditor.ConnectActivity(25303))
                                {
                                    if (parent[PdfNames.AA] == null)
                                    {
                                        continue;
                                    }
                                }
                                // The parent's AA entries are written over any same-named action
                                // entries already in the copy. The AA entry is set only when the
                                // result is non-empty.
                                PdfCosDictionary actions = merged[PdfNames.AA] as PdfCosDictionary;
                                if (actions == null)
                                {
                                    actions = new PdfCosDictionary();
                                }
                                PdfCosDictionary parentActions = parent[PdfNames.AA] as PdfCosDictionary;
                                foreach (string actionKey in parentActions.Keys)
                                {
                                    actions[actionKey] = parentActions[actionKey].FreeFile();
                                }
                                if (actions.Count > 0)
                                {
                                    merged[PdfNames.AA] = actions;
                                }
                            }
                        }
                    }
                }
                // Climbing continues from the real parent dictionary. The Parent value written
                // into the copy above does not affect the climb.
                parent = parent[PdfNames.Parent] as PdfCosDictionary;
                if (visited.Contains(parent))
                {
                    parent = null;
                }
            }
            // A non-empty type means a usable field, and its full name is written into T. An empty
            // type discards the whole copy.
            if (fieldType != "")
            {
                merged[PdfNames.T] = new PdfCosString(fullName);
            }
            else
            {
                merged = null;
            }
            return merged;
        }

        /// <summary>
        /// Walks an array of field dictionaries depth-first and adds a typed field for each
        /// terminal field to the collection. Entries that are not dictionaries are skipped.
        /// </summary>
        internal static void DisconnectMemory(PdfCosArray fields, PdfFieldCollection collection, bool readOnly)
        {
            for (int index = 0; index < fields.Length; index++)
            {
                PdfCosDictionary field = fields[index] as PdfCosDictionary;
                if (field != null)
                {
                    PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;
                    // Non-empty Kids is only provisionally treated as child fields. The checks
                    // below can reclassify the kids as widgets.
                    bool hasChildFields = kids != null && kids.Length != 0;
                    if (hasChildFields)
                    {
                        // Only the first kid is examined, and the decision it yields applies to
                        // the whole Kids array.
                        PdfCosDictionary firstKid = kids[0] as PdfCosDictionary;
                        if (firstKid != null)
                        {
                            string kidType = firstKid.ClearEditor(ActivatorEditor.ConnectActivity(1103), "");
                            string kidName = firstKid.ClearEditor(ActivatorEditor.ConnectActivity(23575), "");
                            // A first kid whose type matches the compared value and which has no
                            // name is taken to be a widget. The parent is then itself a terminal
                            // field rather than a container of subfields.
                            if (kidType == ActivatorEditor.ConnectActivity(13321))
                            {
                                if (kidName.Length == 0)
                                {
                                    hasChildFields = false;
                                }
                            }
                        }
                        else
                        {
                            hasChildFields = false;
                        }
                    }
                    // Recursion passes the same collection and readOnly flag down, so every level
                    // feeds the same collection.
                    if (hasChildFields)
                    {
                        DisconnectMemory(kids, collection, readOnly);
                    }
                    else
                    {
                        // isNew is always false on this path because these fields come from
                        // existing dictionaries.
                        PdfField formField = FindTemplate(field, false, readOnly);
                        collection.FindTemplate(formField);
                    }
                }
            }
        }

        /// <summary>
        /// Expands a field whose name contains dots into a chain of new parent dictionaries and
        /// returns the topmost one. For "a.b.c" the field's T becomes "c", a new parent with T "b"
        /// gets Kids [field], and a new top with T "a" gets Kids [that parent].
        /// </summary>
        internal static PdfCosDictionary GenerateToolbar(PdfCosDictionary field)
        {
            // A name without dots gives one part. The loop then never runs, and the field itself
            // is returned with T set to the whole name.
            string[] parts = field.ClearEditor(ActivatorEditor.ConnectActivity(23575), "").Split(new char[] { '.' });
            PdfCosDictionary current = field;
            field[PdfNames.T] = new PdfCosString(parts[parts.Length - 1]);
            // The loop builds from the innermost part outward, so each new dictionary becomes the
            // Parent of the one built before it.
            for (int index = parts.Length - 2; index >= 0; index--)
            {
                PdfCosDictionaryContainer parent = new PdfCosDictionaryContainer();
                parent[PdfNames.T] = new PdfCosString(parts[index]);
                current[PdfNames.Parent] = parent;
                PdfCosArray kids = new PdfCosArray();
                kids.Add(current);
                parent[PdfNames.Kids] = kids;
                current = parent;
            }
            return current;
        }

        /// <summary>
        /// Creates the typed field object that matches the dictionary's field type and flags. When
        /// the dictionary resolves to Unknown and has a dictionary Parent, it resolves again from
        /// the parent.
        /// </summary>
        internal static PdfField FindTemplate(PdfCosDictionary fieldDictionary, bool isNew, bool readOnly)
        {
            string name = fieldDictionary.ClearEditor(ActivatorEditor.ConnectActivity(23575), "");
            string fieldTypeValue = fieldDictionary.ClearEditor(ActivatorEditor.ConnectActivity(23240), "");
            // The flags value is read with 0 as the fallback, so a missing entry means no bits are
            // set.
            int flags = fieldDictionary.SplitCommand(ActivatorEditor.ConnectActivity(25457), 0);
            PdfFieldType fieldType = GetFieldType(fieldTypeValue, flags);
            // When falling back, the name, type value and flags are all taken from the parent,
            // replacing the child's own name even when the child had one.
            if (fieldType == PdfFieldType.Unknown)
            {
                if (fieldDictionary[PdfNames.Parent] != null)
                {
                    PdfCosDictionary parent = fieldDictionary[PdfNames.Parent] as PdfCosDictionary;
                    if (parent != null)
                    {
                        name = parent.ClearEditor(ActivatorEditor.ConnectActivity(23575), "");
                        fieldTypeValue = parent.ClearEditor(ActivatorEditor.ConnectActivity(23240), "");
                        flags = parent.SplitCommand(ActivatorEditor.ConnectActivity(25457), 0);
                        fieldType = GetFieldType(fieldTypeValue, flags);
                    }
                }
            }
            // One substring in the name is replaced by another before the field object is created.
            name = name.Replace(ActivatorEditor.ConnectActivity(25464), ActivatorEditor.ConnectActivity(25467));
            // An empty name becomes a random GUID so that every created field has a non-empty
            // name.
            if (name == "")
            {
                Guid id = Guid.NewGuid();
                name = id.ToString();
            }
            PdfField field = null;
            switch (fieldType)
            {
                case PdfFieldType.TextBox:
                    field = new PdfTextBoxField(name, fieldDictionary, isNew, readOnly);
                    break;
                case PdfFieldType.PushButton:
                    field = new PdfPushButtonField(name, fieldDictionary, isNew, readOnly);
                    break;
                case PdfFieldType.CheckBox:
                    field = new PdfCheckBoxField(name, fieldDictionary, isNew, readOnly);
                    break;
                case PdfFieldType.RadioButton:
                    field = new PdfRadioButtonField(name, fieldDictionary, isNew, readOnly);
                    break;
                case PdfFieldType.ComboBox:
                    field = new PdfComboBoxField(name, fieldDictionary, isNew, readOnly);
                    break;
                case PdfFieldType.ListBox:
                    field = new PdfListBoxField(name, fieldDictionary, isNew, readOnly);
                    break;
                case PdfFieldType.Signature:
                    field = new PdfSignatureField(name, fieldDictionary, isNew, readOnly);
                    break;
                // Unknown, including a type still unresolved after the parent fallback, gets the
                // base PdfField class.
                case PdfFieldType.Unknown:
                    field = new PdfField(name, fieldDictionary, isNew, readOnly);
                    break;
            }
            return field;
        }

        /// <summary>
        /// Maps a type value and flag bits to PdfFieldType. Each test is independent, but the
        /// conditions are mutually exclusive, so at most one of them matches. Anything unmatched
        /// stays Unknown.
        /// </summary>
        private static PdfFieldType GetFieldType(string fieldTypeValue, int flags)
        {
            PdfFieldType fieldType = PdfFieldType.Unknown;
            if (fieldTypeValue == ActivatorEditor.ConnectActivity(25470))
            {
                fieldType = PdfFieldType.TextBox;
            }
            // For the button type value, bit 1<<16 (65536) takes precedence. For example, flags
            // 98304 (both 1<<16 and 1<<15 set) give PushButton.
            if (fieldTypeValue == ActivatorEditor.ConnectActivity(25477) && (flags & 1 << 16) == 1 << 16)
            {
                fieldType = PdfFieldType.PushButton;
            }
            // With 1<<16 clear, bit 1<<15 (32768) decides between button kinds. For example, flags
            // 0 give CheckBox and flags 32768 give RadioButton.
            if (fieldTypeValue == ActivatorEditor.ConnectActivity(25477) && (flags & 1 << 16) != 1 << 16 && (flags & 1 << 15) != 1 << 15)
            {
                fieldType = PdfFieldType.CheckBox;
            }
            if (fieldTypeValue == ActivatorEditor.ConnectActivity(25477) && (flags & 1 << 16) != 1 << 16 && (flags & 1 << 15) == 1 << 15)
            {
                fieldType = PdfFieldType.RadioButton;
            }
            // For the choice type value, bit 1<<17 (131072) decides the kind. Set gives ComboBox,
            // clear gives ListBox.
            if (fieldTypeValue == ActivatorEditor.ConnectActivity(25486) && (flags & 1 << 17) == 1 << 17)
            {
                fieldType = PdfFieldType.ComboBox;
            }
            if (fieldTypeValue == ActivatorEditor.ConnectActivity(25486) && (flags & 1 << 17) != 1 << 17)
            {
                fieldType = PdfFieldType.ListBox;
            }
            if (fieldTypeValue == ActivatorEditor.ConnectActivity(25493))
            {
                fieldType = PdfFieldType.Signature;
            }
            return fieldType;
        }

        /// <summary>
        /// Returns a font able to show text, choosing by the integer NetworkOptions.InsertMethod
        /// returns for the text. Results are cached in fontCache under per-case keys, so repeated
        /// calls reuse one font object. Null or empty text, and codes 0 or anything above 4, return
        /// the given font unchanged.
        /// </summary>
        internal static PdfFont FindComponent(PdfFont font, string text, Dictionary<string, object> fontCache)
        {
            PdfFont result = font;
            if (!string.IsNullOrEmpty(text))
            {
                // The returned code picks the branch below. Only the values 1 through 4 replace
                // the font.
                int script = NetworkOptions.InsertMethod(text);
                switch (script)
                {
                    // Case 0 falls through to return the original font.
                    case 0:
                        break;
                    case 1:
                        {
                            // A standard font is replaced by a TrueType font loaded from a file
                            // that its face selects. Faces other than the three listed keep the
                            // Helvetica file that was set as the default.
                            PdfStandardFont standardFont = font as PdfStandardFont;
                            if (standardFont != null)
                            {
                                // This default also covers faces not matched by the switch below.
                                string fontFile = ActivatorEditor.ConnectActivity(25502);
                                switch (standardFont.FontFace)
                                {
                                    case PdfStandardFontFace.Helvetica:
                                        fontFile = ActivatorEditor.ConnectActivity(25502);
                                        break;
                                    case PdfStandardFontFace.Courier:
                                        fontFile = ActivatorEditor.ConnectActivity(25513);
                                        break;
                                    case PdfStandardFontFace.TimesRoman:
                                        fontFile = ActivatorEditor.ConnectActivity(25536);
                                        break;
                                }
                                // The cache key is a fixed prefix plus the file value, so each
                                // face's loaded font is shared across calls.
                                if (fontCache.ContainsKey(ActivatorEditor.ConnectActivity(25567) + fontFile))
                                {
                                    result = fontCache[ActivatorEditor.ConnectActivity(25567) + fontFile] as PdfTrueTypeFont;
                                    break;
                                }
                                // If no stream is returned for the file, the branch exits and the
                                // original font is kept. Nothing is cached in that case.
                                Stream fontStream = OtfParser.ReduceGroup(fontFile, 0);
                                if (fontStream == null)
                                {
                                    break;
                                }
                                // The new font takes the original's Size, so swapping fonts does
                                // not change the rendered text size.
                                result = new PdfTrueTypeFont(fontStream, 0, 10.0, true, true, null);
                                result.Size = font.Size;
                                fontStream = null;
                                fontCache[ActivatorEditor.ConnectActivity(25567) + fontFile] = result;
                                break;
                            }
                            // A TrueType font is replaced only when its EditDatabase is true.
                            // Otherwise, or when the font is neither standard nor TrueType, the
                            // original font is kept.
                            PdfTrueTypeFont trueTypeFont = font as PdfTrueTypeFont;
                            if (trueTypeFont == null || !trueTypeFont.EditDatabase)
                            {
                                break;
                            }
                            // The cache is keyed by the same prefix plus the font's SelectToolbar
                            // value, so a SearchMenu result is computed once per value.
                            if (fontCache.ContainsKey(ActivatorEditor.ConnectActivity(25567) + trueTypeFont.SelectToolbar))
                            {
                                result = fontCache[ActivatorEditor.ConnectActivity(25567) + trueTypeFont.SelectToolbar] as PdfTrueTypeFont;
                                break;
                            }
                            // This result is cached even if SearchMenu returns null. A later call
                            // then finds the key and reuses that null.
                            result = trueTypeFont.SearchMenu();
                            fontCache[ActivatorEditor.ConnectActivity(25567) + trueTypeFont.SelectToolbar] = result;
                            break;
                        }
                    // Cases 3, 4 and 2 share one pattern. A font whose FreeFile is a
                    // BookmarkEditor is kept; otherwise a RegistryEventArgs built from a
                    // StreamSettings field is created once and cached under a fixed key.
                    case 3:
                        if (font.FreeFile != null)
                        {
                            if (font.FreeFile is BookmarkEditor)
                            {
                                result = font;
                                break;
                            }
                        }
                        // The cached object is reused as is, so its size comes from the first font
                        // that created it, not from the current font's Size.
                        if (fontCache.ContainsKey(ActivatorEditor.ConnectActivity(25578)))
                        {
                            result = fontCache[ActivatorEditor.ConnectActivity(25578)] as RegistryEventArgs;
                            break;
                        }
                        result = new RegistryEventArgs(StreamSettings.userData, font.Size);
                        fontCache[ActivatorEditor.ConnectActivity(25578)] = result;
                        break;
                    // Same pattern as case 3, using a different StreamSettings field and a
                    // different cache key.
                    case 4:
                        if (font.FreeFile != null)
                        {
                            if (font.FreeFile is BookmarkEditor)
                            {
                                result = font;
                                break;
                            }
                        }
                        if (fontCache.ContainsKey(ActivatorEditor.ConnectActivity(25623)))
                        {
                            result = fontCache[ActivatorEditor.ConnectActivity(25623)] as RegistryEventArgs;
                            break;
                        }
                        result = new RegistryEventArgs(StreamSettings.previousNode, font.Size);
                        fontCache[ActivatorEditor.ConnectActivity(25623)] = result;
                        break;
                    // Same pattern again, with its own StreamSettings field and cache key. Here
                    // the cache hit and the miss are written as if/else instead of an early break.
                    case 2:
                        if (font.FreeFile != null)
                        {
                            if (font.FreeFile is BookmarkEditor)
                            {
                                result = font;
                                break;
                            }
                        }
                        if (fontCache.ContainsKey(ActivatorEditor.ConnectActivity(25670)))
                        {
                            result = fontCache[ActivatorEditor.ConnectActivity(25670)] as RegistryEventArgs;
                        }
                        else
                        {
                            result = new RegistryEventArgs(StreamSettings.lockEnabled, font.Size);
                            fontCache[ActivatorEditor.ConnectActivity(25670)] = result;
                        }
                        break;
                    // Codes outside 0 to 4 keep the given font.
                    default:
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the normal appearance stream of a widget, or null when there is none. If the
        /// widget has no AP and an annotation is given, the annotation is first asked to produce
        /// one with createAppearance.
        /// </summary>
        internal static PdfCosStream ReduceGroup(PdfAnnotation annotation, PdfCosDictionary widget, bool createAppearance)
        {
            PdfCosStream appearanceStream = null;
            PdfCosDictionary appearance = widget[PdfNames.AP] as PdfCosDictionary;
            // AP is re-read after ToggleStream because that call is expected to write AP onto the
            // same widget dictionary.
            if (appearance == null)
            {
                if (annotation != null)
                {
                    annotation.ToggleStream(createAppearance);
                    appearance = widget[PdfNames.AP] as PdfCosDictionary;
                }
            }
            if (appearance != null)
            {
                PdfCosDictionary normal = appearance[PdfNames.N] as PdfCosDictionary;
                // A non-empty AS state chooses the matching sub-entry of N. When N is already a
                // stream, indexing it by the state yields that entry, and the result is null
                // unless it is a stream.
                string state = widget.GetKeyValueAsString(PdfNames.AS, "");
                if (state != "" && normal != null)
                {
                    normal = normal[state] as PdfCosDictionary;
                }
                // N, or the chosen state entry, must itself be a stream. A dictionary that is not
                // a stream gives null.
                appearanceStream = normal as PdfCosStream;
            }
            if (appearanceStream != null)
            {
                // The returned stream is marked with Subtype Form so that it can be referenced as
                // a form XObject from page resources.
                appearanceStream[PdfNames.Subtype] = PdfNames.Form;
            }
            return appearanceStream;
        }

        /// <summary>
        /// Draws a widget's appearance onto its page. It appends drawing commands to content and
        /// registers the appearance stream as a new XObject in the page resources. Here
        /// inlineContent is accepted but not read, and the appearance is always requested with
        /// createAppearance true.
        /// </summary>
        internal static void BatchBuildDatabase(PdfAnnotation annotation, PdfCosDictionary widget, Stream content, bool skipEmptyTextBoxes, bool inlineContent)
        {
            // When skipping is on, a widget whose type value is the one GetFieldType maps to
            // TextBox is drawn only if it has a value, or failing that if its MK has a BG or a BC
            // array.
            if (skipEmptyTextBoxes)
            {
                string fieldType = "";
                bool fromParent = false;
                if (widget[PdfNames.FT] != null)
                {
                    fieldType = widget.GetKeyValueAsString(PdfNames.FT, "");
                }
                else
                {
                    PdfCosDictionary parent = widget[PdfNames.Parent] as PdfCosDictionary;
                    if (parent != null)
                    {
                        fieldType = parent.GetKeyValueAsString(PdfNames.FT, "");
                        fromParent = true;
                    }
                }
                // The type comes from the widget's FT, or from its Parent's FT when the widget has
                // none. In the second case the value may also be taken from the Parent.
                if (fieldType == ActivatorEditor.ConnectActivity(25470))
                {
                    string value = "";
                    if (widget[PdfNames.V] != null)
                    {
                        value = widget.GetKeyValueAsString(PdfNames.V, "");
                        if (value == "" & fromParent)
                        {
                            value = (widget[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                        }
                    }
                    else if (fromParent)
                    {
                        value = (widget[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                    }
                    // An empty text box with no MK, or with an MK lacking both BG and BC, would
                    // draw nothing visible, so the method returns without writing anything.
                    if (value == "")
                    {
                        PdfCosDictionary characteristics = widget[PdfNames.MK] as PdfCosDictionary;
                        if (characteristics == null)
                        {
                            return;
                        }
                        PdfCosArray background = characteristics[PdfNames.BG] as PdfCosArray;
                        PdfCosArray border = characteristics[PdfNames.BC] as PdfCosArray;
                        if (background == null && border == null)
                        {
                            return;
                        }
                    }
                }
            }
            // Rect must be a four-element array. Anything else ends the method before any
            // resources or content are changed.
            PdfCosArray rect = widget[PdfNames.Rect] as PdfCosArray;
            if (rect == null || rect.Length != 4)
            {
                return;
            }
            double x1 = rect.GetElementAsNumber(0);
            double y1 = rect.GetElementAsNumber(1);
            double x2 = rect.GetElementAsNumber(2);
            double y2 = rect.GetElementAsNumber(3);
            // Corners are normalised, so a Rect of [300 250 100 200] gives the same left 100,
            // bottom 200, width 200 and height 50 as [100 200 300 250].
            double left = Math.Min(x1, x2);
            double bottom = Math.Min(y1, y2);
            double width = Math.Abs(x2 - x1);
            double height = Math.Abs(y2 - y1);
            // The appearance is fetched after the Rect check. When width or height is zero, the
            // method writes nothing.
            PdfCosStream appearanceStream = ReduceGroup(annotation, widget, true);
            if (appearanceStream != null && width > 0 && height > 0)
            {
                PdfCosDictionary page = widget[PdfNames.P] as PdfCosDictionary;
                if (page == null)
                {
                    return;
                }
                // With no Resources on the page, the nearest Resources up its Parent chain is used
                // and written into directly. Only when no ancestor has one is a new dictionary
                // created on the page.
                PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;
                if (resources == null)
                {
                    PdfCosDictionary node = page;
                    PdfCosDictionary inheritedResources = node[PdfNames.Resources] as PdfCosDictionary;
                    while (inheritedResources == null)
                    {
                        node = node[PdfNames.Parent] as PdfCosDictionary;
                        if (node == null)
                        {
                            break;
                        }
                        inheritedResources = node[PdfNames.Resources] as PdfCosDictionary;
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
                // The XObject map is created on demand so that the appearance can always be
                // registered by name.
                PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
                if (xObjects == null)
                {
                    xObjects = new PdfCosDictionary();
                    resources[PdfNames.XObject] = xObjects;
                }
                // With no Matrix, the default PdfMatrix from the parameterless constructor is used
                // to transform the BBox.
                double[] matrixValues = null;
                PdfMatrix matrix = new PdfMatrix();
                PdfCosArray matrixArray = appearanceStream[PdfNames.Matrix] as PdfCosArray;
                if (matrixArray != null)
                {
                    matrixValues = matrixArray.ExtractCommand();
                    // A Matrix shorter than six numbers is padded with zeros and written back to
                    // the stream. For example, [1 0 0 1] becomes [1 0 0 1 0 0].
                    if (matrixValues.Length < 6)
                    {
                        double[] paddedValues = new double[6];
                        Array.Copy(matrixValues, paddedValues, matrixValues.Length);
                        matrixValues = paddedValues;
                        appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrixValues);
                    }
                    matrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
                }
                // A missing BBox is set to the unit square, so an appearance without bounds is
                // stretched to fill the Rect.
                PdfCosArray bboxArray = appearanceStream[PdfNames.BBox] as PdfCosArray;
                if (bboxArray == null)
                {
                    bboxArray = new PdfCosArray(new double[] { 0d, 0d, 1d, 1d });
                    appearanceStream[PdfNames.BBox] = bboxArray;
                }
                // The BBox is passed through the stream's Matrix first, so the scale fits the
                // transformed bounds to the Rect.
                double[] bbox = bboxArray.ExtractCommand();
                bbox = matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
                // The scale maps the transformed BBox onto the Rect. For example, bounds [0 0 100
                // 25] against a Rect with width 200 and height 50 at 100,200 give scaleX 2, scaleY
                // 2 and offsets 100 and 200. A zero-width or zero-height box gives a scale of 0.
                double scaleX = bbox[2] == bbox[0] ? 0 : width / (bbox[2] - bbox[0]);
                double scaleY = bbox[3] == bbox[1] ? 0 : height / (bbox[3] - bbox[1]);
                double offsetX = left - bbox[0] * scaleX;
                double offsetY = bottom - bbox[1] * scaleY;
                // Writing starts at the end of the stream, so these commands are appended after
                // any existing page content.
                content.Seek(0, SeekOrigin.End);
                DirectoryInvoker.ConnectActivity(content, ActivatorEditor.ConnectActivity(25733));
                DirectoryInvoker.RegisterClient(content, new double[] { scaleX, 0, 0, scaleY, offsetX, offsetY });
                DirectoryInvoker.ConnectActivity(content, ActivatorEditor.ConnectActivity(25738));
                // The XObject name is a fixed prefix plus the first number from 1 up that is not
                // already used. This avoids overwriting appearances registered by earlier calls.
                int number = 1;
                string xObjectName = ActivatorEditor.ConnectActivity(25747) + number.ToString();
                while (xObjects[xObjectName] != null)
                {
                    number++;
                    xObjectName = ActivatorEditor.ConnectActivity(25747) + number.ToString();
                }
                DirectoryInvoker.ConnectActivity(content, xObjectName + ActivatorEditor.ConnectActivity(25754));
                xObjects[xObjectName] = appearanceStream;
            }
        }

        /// <summary>
        /// Works like BatchBuildDatabase, but inlineContent is honoured. The appearance is
        /// requested with createAppearance set to !inlineContent, and an inlined stream has its
        /// decoded bytes copied straight into content instead of being referenced as an XObject. A
        /// closing command is appended in both cases.
        /// </summary>
        internal static void OpenRegistry(PdfAnnotation annotation, PdfCosDictionary widget, Stream content, bool skipEmptyTextBoxes, bool inlineContent)
        {
            if (skipEmptyTextBoxes)
            {
                string fieldType = "";
                bool fromParent = false;
                if (widget[PdfNames.FT] != null)
                {
                    fieldType = widget.GetKeyValueAsString(PdfNames.FT, "");
                }
                else
                {
                    PdfCosDictionary parent = widget[PdfNames.Parent] as PdfCosDictionary;
                    if (parent != null)
                    {
                        fieldType = parent.GetKeyValueAsString(PdfNames.FT, "");
                        fromParent = true;
                    }
                }
                if (fieldType == ActivatorEditor.ConnectActivity(25470))
                {
                    string value = "";
                    if (widget[PdfNames.V] != null)
                    {
                        value = widget.GetKeyValueAsString(PdfNames.V, "");
                        if (value == "" & fromParent)
                        {
                            value = (widget[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                        }
                    }
                    else if (fromParent)
                    {
                        value = (widget[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                    }
                    if (value == "")
                    {
                        PdfCosDictionary characteristics = widget[PdfNames.MK] as PdfCosDictionary;
                        if (characteristics == null)
                        {
                            return;
                        }
                        PdfCosArray background = characteristics[PdfNames.BG] as PdfCosArray;
                        PdfCosArray border = characteristics[PdfNames.BC] as PdfCosArray;
                        if (background == null && border == null)
                        {
                            return;
                        }
                    }
                }
            }
            PdfCosArray rect = widget[PdfNames.Rect] as PdfCosArray;
            if (rect == null || rect.Length != 4)
            {
                return;
            }
            double x1 = rect.GetElementAsNumber(0);
            double y1 = rect.GetElementAsNumber(1);
            double x2 = rect.GetElementAsNumber(2);
            double y2 = rect.GetElementAsNumber(3);
            double left = Math.Min(x1, x2);
            double bottom = Math.Min(y1, y2);
            double width = Math.Abs(x2 - x1);
            double height = Math.Abs(y2 - y1);
            // Requesting the appearance with !inlineContent means that, when inlining,
            // ToggleStream is called with false if the widget has no AP yet.
            PdfCosStream appearanceStream = ReduceGroup(annotation, widget, !inlineContent);
            if (appearanceStream != null && width > 0 && height > 0)
            {
                PdfCosDictionary page = widget[PdfNames.P] as PdfCosDictionary;
                if (page == null)
                {
                    return;
                }
                PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;
                if (resources == null)
                {
                    PdfCosDictionary node = page;
                    PdfCosDictionary inheritedResources = node[PdfNames.Resources] as PdfCosDictionary;
                    while (inheritedResources == null)
                    {
                        node = node[PdfNames.Parent] as PdfCosDictionary;
                        if (node == null)
                        {
                            break;
                        }
                        inheritedResources = node[PdfNames.Resources] as PdfCosDictionary;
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
                PdfMatrix matrix = new PdfMatrix();
                PdfCosArray matrixArray = appearanceStream[PdfNames.Matrix] as PdfCosArray;
                if (matrixArray != null)
                {
                    matrixValues = matrixArray.ExtractCommand();
                    if (matrixValues.Length < 6)
                    {
                        double[] paddedValues = new double[6];
                        Array.Copy(matrixValues, paddedValues, matrixValues.Length);
                        matrixValues = paddedValues;
                        appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrixValues);
                    }
                    matrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
                }
                PdfCosArray bboxArray = appearanceStream[PdfNames.BBox] as PdfCosArray;
                if (bboxArray == null)
                {
                    bboxArray = new PdfCosArray(new double[] { 0d, 0d, 1d, 1d });
                    appearanceStream[PdfNames.BBox] = bboxArray;
                }
                double[] bbox = bboxArray.ExtractCommand();
                bbox = matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
                double scaleX = bbox[2] == bbox[0] ? 0 : width / (bbox[2] - bbox[0]);
                double scaleY = bbox[3] == bbox[1] ? 0 : height / (bbox[3] - bbox[1]);
                double offsetX = left - bbox[0] * scaleX;
                double offsetY = bottom - bbox[1] * scaleY;
                content.Seek(0, SeekOrigin.End);
                DirectoryInvoker.ConnectActivity(content, ActivatorEditor.ConnectActivity(25733));
                DirectoryInvoker.RegisterClient(content, new double[] { scaleX, 0, 0, scaleY, offsetX, offsetY });
                DirectoryInvoker.ConnectActivity(content, ActivatorEditor.ConnectActivity(25738));
                // Inlining happens only when the stream carries the rootUrl custom entry.
                // Otherwise the XObject path below is used even if inlineContent is true.
                if (inlineContent && appearanceStream[PdfCustomNames.rootUrl] != null)
                {
                    // When FindTemplate is false, the appearance's own matrix is written as six
                    // numbers before its content, so the inlined drawing keeps the transform the
                    // stream's Matrix described.
                    if (!matrix.FindTemplate)
                    {
                        DirectoryInvoker.RegisterClient(content, new double[] { matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY });
                        DirectoryInvoker.ConnectActivity(content, ActivatorEditor.ConnectActivity(25767));
                    }
                    // The decoded stream bytes are written at the current end of content, after
                    // the transform commands above.
                    appearanceStream.DecodedStream.WriteTo(content);
                    // The inlined content still refers to its fonts by resource name, so the
                    // appearance's Font entries are copied into the page's Font map. Same-named
                    // page entries are overwritten.
                    PdfCosDictionary pageFonts = resources[PdfNames.Font] as PdfCosDictionary;
                    if (pageFonts == null)
                    {
                        pageFonts = new PdfCosDictionary();
                        resources[PdfNames.Font] = pageFonts;
                    }
                    // This path reads Resources and then Font from the appearance stream directly,
                    // assuming both are present as dictionaries.
                    PdfCosDictionary appearanceFonts = (appearanceStream[PdfNames.Resources] as PdfCosDictionary)[PdfNames.Font] as PdfCosDictionary;
                    foreach (string fontKey in appearanceFonts.Keys)
                    {
                        pageFonts[fontKey] = appearanceFonts[fontKey];
                    }
                }
                else
                {
                    // This uses the same free-name search as BatchBuildDatabase, but the text
                    // appended after the name differs.
                    int number = 1;
                    string xObjectName = ActivatorEditor.ConnectActivity(25747) + number.ToString();
                    while (xObjects[xObjectName] != null)
                    {
                        number++;
                        xObjectName = ActivatorEditor.ConnectActivity(25747) + number.ToString();
                    }
                    DirectoryInvoker.ConnectActivity(content, xObjectName + ActivatorEditor.ConnectActivity(23810));
                    xObjects[xObjectName] = appearanceStream;
                }
                // This command is written after either path, closing the sequence opened before
                // the transform for both the inlined and the referenced appearance.
                DirectoryInvoker.ConnectActivity(content, ActivatorEditor.ConnectActivity(25776));
            }
        }
    }
}
