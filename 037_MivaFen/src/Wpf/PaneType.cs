/*
 * Reads and rewrites PDF interactive-form dictionaries held as COS objects: it splits combined
 * field/widget dictionaries, works out field names and types, builds typed PdfField objects, finds
 * or creates fonts for appearances, and draws widget appearance streams into a page content
 * stream. OpenAssistant walks a Kids tree recursively and hands each terminal dictionary to
 * RemoveStream, which picks a class through GetFieldType. FindVector, ConnectPath and
 * RegisterSymbol each handle dotted field names in their own way. SplitAddin fetches a widget's
 * normal appearance, and ShowIcon and ConnectVector place it on the page. The methods change the
 * passed dictionaries in place, by moving keys, adding DR fonts and adding page XObject entries,
 * and HideCommand keeps its results in a cache that the caller owns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;


namespace MivaFen.Wpf
{
    /// <summary>
    /// Has only static members and no fields, so each method works purely on the dictionaries and
    /// streams passed to it.
    /// </summary>
    class PaneType
    {


        /// <summary>
        /// Returns the widget annotation for a field. A dictionary with no Kids, Subtype Widget and
        /// no FT is already a bare widget and is returned as is. Any other dictionary gets a new
        /// widget child. The field's Kids is replaced by a one-element array holding that child,
        /// and the widget-level keys are moved from the field into it, so afterwards the field
        /// holds only field-level data.
        /// </summary>
        internal static PdfCosDictionary PrintForm(PdfCosDictionary field)
        {
            PdfCosDictionary results = null;
            string subtype = field.Change(PdfNames.Subtype, "");
            string ft = field.Change(PdfNames.FT, "");
            PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;
            if ((kids == null) && subtype == "Widget" && ft == "")
            {
                // The `as` cast yields null when the dictionary is not a
                // PdfCosDictionaryContainer, so callers can receive null here.
                results = field as PdfCosDictionaryContainer;
            }
            else
            {
                // A new Kids array is created even if the field already had one, so the new widget
                // becomes the only kid.
                kids = new PdfCosArray();
                field[PdfNames.Kids] = kids;
                results = new PdfCosDictionaryContainer();
                results[PdfNames.Type] = PdfNames.Annot;
                results[PdfNames.Subtype] = PdfNames.Widget;
                // The Parent link lets the widget reach the field's inherited values, such as T,
                // FT and V, after the keys are moved.
                results[PdfNames.Parent] = field;
                kids.Add(results);


                // Each key is removed from the field and set on the widget only if the field has
                // it. Keys the field lacks leave both dictionaries unchanged.
                MoveKey(PdfNames.Opt, field, results);
                // Moving Subtype overwrites the Widget value set above whenever the field carries
                // its own Subtype. A field with Subtype Widget and FT Tx therefore still yields a
                // widget whose Subtype is Widget.
                MoveKey(PdfNames.Subtype, field, results);
                MoveKey(PdfNames.Rect, field, results);
                MoveKey(PdfNames.MK, field, results);
                MoveKey(PdfNames.Ff, field, results);
                MoveKey(PdfNames.AA, field, results);
                MoveKey(PdfNames.Q, field, results);
                MoveKey(PdfNames.DA, field, results);
                MoveKey(PdfNames.DV, field, results);
                // The last two keys come from ReferenceConverter lookups and are moved the same
                // way as the named keys.
                MoveKey(ReferenceConverter.ShowStub(23860), field, results);
                MoveKey(ReferenceConverter.ShowStub(986), field, results);
            }
            return results;
        }

        /// <summary>
        /// Moves one entry between dictionaries. The source entry is cleared before the target
        /// entry is set, so the value ends up in only the target. A null or missing value is
        /// skipped, so an existing target entry is never overwritten with null.
        /// </summary>
        private static void MoveKey(string key, PdfCosDictionary source, PdfCosDictionary target)
        {
            PdfCosObject value = source[key];
            if (value != null)
            {
                source[key] = null;
                target[key] = value;
            }
        }

        /// <summary>
        /// Returns the nearest non-empty partial name (T), starting at the field and climbing
        /// Parent links. It never builds a dotted full name. For example, a widget with no T whose
        /// parent has T "city" yields "city". The result is "" when no dictionary in the chain has
        /// a T.
        /// </summary>
        internal static string ConnectPath(PdfCosDictionary field)
        {
            PdfCosDictionary parent = field[PdfNames.Parent] as PdfCosDictionary;
            string name = field.Change(PdfNames.T, "");
            while ((name == "") && (parent != null))
            {
                name = parent.Change(PdfNames.T, "");
                // Stops when a dictionary lists itself as its own Parent, which would otherwise
                // loop forever.
                if (parent == parent[PdfNames.Parent])
                    break;
                parent = parent[PdfNames.Parent] as PdfCosDictionary;
            }
            return name;
        }



        /// <summary>
        /// Finds the font dictionary for fontName, trying four places in order. First the field's
        /// normal appearance resources. Next DR/Font on the field and then on each ancestor,
        /// retrying with "Helv" and then "Helvetica" if fontName is absent. Then a newly built
        /// Type1 font for a few well-known names. If none of these match, the result is null. A
        /// font found on an ancestor is copied into the field's own DR under fontName, so the next
        /// lookup finds it locally.
        /// </summary>
        internal static PdfCosDictionary SortImage(PdfCosDictionary field, string fontName)
        {
            PdfCosDictionary font = null;
            PdfCosDictionary appearance = field[PdfNames.AP] as PdfCosDictionary;
            if (appearance != null)
            {
                PdfCosDictionary ap = appearance[PdfNames.N] as PdfCosDictionary;
                if (ap != null)
                {
                    PdfCosDictionary resources = ap[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        PdfCosDictionary d5 = resources[PdfNames.Font] as PdfCosDictionary;
                        if (d5 != null)
                        {
                            font = d5[fontName] as PdfCosDictionary;
                        }
                    }
                }
            }
            // Sets the fallback order. For example, with fontName "F1", the whole chain is
            // searched for "F1", then for "Helv", then for "Helvetica". Because of this, the
            // returned font can be stored under a name other than fontName.
            String[] fontNames = { fontName, "Helv", "Helvetica" };
            int j = 0;
            bool inherited = false;
            while (true)
            {
                PdfCosDictionary node = field;
                if (font == null)
                {
                    // A new set is built for each name tried. It records the visited dictionaries,
                    // so a Parent cycle ends that name's climb instead of looping.
                    HashSet<PdfCosDictionary> hashSet = new HashSet<PdfCosDictionary>();
                    while (node != null)
                    {
                        bool added = hashSet.Add(node);
                        PdfCosDictionary dr = node[PdfNames.DR] as PdfCosDictionary;
                        if (dr != null)
                        {
                            PdfCosDictionary d3 = dr[PdfNames.Font] as PdfCosDictionary;
                            if (d3 != null)
                            {
                                // The result of IncreaseAspect on the DR font dictionary for the
                                // current name becomes the candidate. A null result keeps the
                                // climb going.
                                font = d3.IncreaseAspect(fontNames[j], null);
                            }
                        }
                        if (font != null)
                            break;
                        node = node[PdfNames.Parent] as PdfCosDictionary;
                        // Set once the climb passes the field itself. It then stays true for the
                        // later fallback names. A font found on the field's own DR before any
                        // climb leaves it false.
                        inherited = true;
                        if (hashSet.Contains(node))
                            break;
                    }

                }
                if (font != null)
                    break;
                else
                {
                    j += 1;
                    // All three names have been tried with no match. The code below may still
                    // build a standard font.
                    if (j == fontNames.Length)
                        break;
                }

            }
            if (font == null)
            {
                // F5, F6, Helv and Helvetica all map to a new Helvetica Type1 font with
                // WinAnsiEncoding. The built dictionary is returned but not stored in any DR.
                if ((fontName == "F5") || fontName == "F6" || (fontName == "Helv") || fontName == "Helvetica")
                {
                    font = new PdfCosDictionaryContainer();
                    font[PdfNames.Type] = PdfNames.Font;
                    font[PdfNames.Subtype] = PdfNames.Type1;
                    font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    font[PdfNames.BaseFont] = PdfNames.Helvetica;
                }
                else if ((fontName == "Cour") || fontName == "Courier")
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
                PdfCosDictionary resources = field[PdfNames.DR] as PdfCosDictionary;
                if (resources == null)
                {
                    resources = new PdfCosDictionary();
                    field[PdfNames.DR] = resources;
                }
                PdfCosDictionary d2 = resources[PdfNames.Font] as PdfCosDictionary;
                if (d2 == null)
                {
                    d2 = new PdfCosDictionary();
                    resources[PdfNames.Font] = d2;
                }
                // Stored under the requested fontName even when the match was found under "Helv"
                // or "Helvetica".
                d2[fontName] = font;
            }
            return font;
        }


        /// <summary>
        /// Builds a stand-alone terminal field from a widget. It walks up the Parent chain,
        /// stopping at root or at a cycle. Along the way it takes the nearest FT, prefixes each
        /// ancestor's T to form the full dotted name, and copies in any ancestor keys the field
        /// lacks. For example, T "first" under "name" under "person" gives "person.name.first".
        /// Returns null when no FT is found in the chain.
        /// </summary>
        internal static PdfCosDictionary FindVector(PdfCosDictionary widget, PdfCosDictionary root)
        {
            if (widget == null)
                return null;
            //create new dictionary for widget itemname.
            PdfCosDictionaryContainer field = new PdfCosDictionaryContainer(widget);

            //preventmodification of original widget
            field[PdfNames.Parent] = null;
            string fullName = widget.Change(PdfNames.T, "");
            string ft = widget.Change(PdfNames.FT, "");

            //obtain parent dictionary so we can see inherited names
            PdfCosDictionary parent = widget[PdfNames.Parent] as PdfCosDictionary;
            HashSet<PdfCosDictionary> hashSet = new HashSet<PdfCosDictionary>();

            while (parent != null)
            {
                bool added = hashSet.Add(parent);
                // The walk stops at root before root's name or keys are used, so root contributes
                // nothing to the full name.
                if (parent == root)
                    break;
                //obtain type using ft tag
                if (ft == "")
                {
                    // Only the first non-empty FT counts, so the nearest ancestor's type wins over
                    // any higher one.
                    ft = parent.Change(PdfNames.FT, "");
                }

                string partialName = parent.Change(PdfNames.T, "");
                if (partialName == "")
                {
                    // A nameless ancestor gets a random GUID segment, so two unnamed branches
                    // never produce the same full name.
                    partialName = Guid.NewGuid().ToString();
                    //important to prevent collision in our hashtable.
                    field[PdfNames.Parent] = new PdfCosString(partialName);
                }

                // Prepends the segment: with fullName "first" and partialName "name" the result is
                // "name.first". An empty fullName takes the segment alone.
                fullName = (fullName != "") ? partialName + "." + fullName : partialName;

                foreach (string key in parent.Keys)
                {
                    //widget specific tags that cannot be copied to terminal form fields.
                    if (key == PdfNames.Type)
                        continue;
                    // Type and Subtype describe the widget annotation, so ancestors' values are
                    // never copied into the field.
                    if (key == PdfNames.Subtype)
                        continue;

                    // Keys already present on the widget or on a nearer ancestor are kept. Nearer
                    // values win because the walk runs from the bottom up.
                    if (field[key] == null)
                    {
                        field[key] = parent[key].ReduceComponent();
                    }
                    else
                    {
                        //append/merge aa dictionary with inherited dictionary.
                        if ((key == PdfNames.AA) || (parent[PdfNames.AA]!=null))
                        {
                            PdfCosDictionary aa = field[PdfNames.AA] as PdfCosDictionary;
                            if (aa == null)
                                aa = new PdfCosDictionary();

                            PdfCosDictionary parentAA = parent[PdfNames.AA] as PdfCosDictionary;
                            foreach (string aaKey in parentAA.Keys)
                            {
                                aa[aaKey] = parentAA[aaKey].ReduceComponent();
                            }
                            if (aa.Count > 0)
                            {
                                field[PdfNames.AA] = aa;
                            }
                        }

                    }
                }

                parent = parent[PdfNames.Parent] as PdfCosDictionary;
                // A parent already seen ends the walk, guarding against Parent cycles.
                if (hashSet.Contains(parent))
                {
                    parent = null;
                }
            }

            if (ft != "")
            {
                field[PdfNames.T] = new PdfCosString(fullName);
            }
            else
            {
                field = null; //remove terminal form fields that do not have a form field type.
            }
            return field;
        }


        /// <summary>
        /// Walks a fields array depth first and adds one PdfField per terminal entry to the
        /// collection. An entry whose first kid is a dictionary and is not an unnamed widget counts
        /// as a non-terminal, and its Kids are processed recursively. Any other entry is a
        /// terminal, including one whose kids are unnamed widgets. Only the first kid is checked,
        /// and entries that are not dictionaries are skipped.
        /// </summary>
        internal static void OpenAssistant(PdfCosArray fields, PdfFieldCollection collection, bool secondOption)
        {

            for (int i = 0; i < fields.Length; i++)
            {
                PdfCosDictionary fieldDictionary = fields[i] as PdfCosDictionary;
                if (fieldDictionary != null)
                {
                    PdfCosArray kidscpd = fieldDictionary[PdfNames.Kids] as PdfCosArray;
                    bool isformfield = (kidscpd != null) && (kidscpd.Length > 0);
                    if (isformfield)
                    {
                        PdfCosDictionary tmpcpd = kidscpd[0] as PdfCosDictionary;
                        if (tmpcpd != null)
                        {
                            string sub = tmpcpd.Change(PdfNames.Subtype, "");
                            string name = tmpcpd.Change(PdfNames.T, "");
                            // Unnamed widget kids are a field's appearances, not sub-fields. Their
                            // parent is therefore built as a single field instead of being
                            // descended into.
                            if ((sub == "Widget") && (name.Length == 0))
                                isformfield = false;
                        }
                        else
                        {
                            isformfield = false;
                        }
                    }
                    if (isformfield)
                        OpenAssistant(kidscpd, collection, secondOption);
                    else
                    {
                        // Terminals are always built with firstOption false, and secondOption is
                        // passed through unchanged. Each result goes to collection.RemoveStream.
                        PdfField currentFormField = RemoveStream(fieldDictionary, false, secondOption);
                        collection.RemoveStream(currentFormField);
                    }
                }
            }
        }

        /// <summary>
        /// Turns a dotted T into a chain of nested fields. The field keeps the last segment as its
        /// T and gets a new parent for each earlier segment. Each new parent holds a one-element
        /// Kids array pointing to the level below. For example, "a.b.c" gives the field T "c" under
        /// "b" under "a", and the "a" dictionary is returned. A name with no dot returns the field
        /// itself, which is changed in place.
        /// </summary>
        internal static PdfCosDictionary RegisterSymbol(PdfCosDictionary field)
        {
            string[] names = field.Change(PdfNames.T, "").Split('.');

            PdfCosDictionary results = field;
            results[PdfNames.T] = new PdfCosString(names[names.Length - 1]);
            for (int i = names.Length - 2; i >= 0; i--)
            {
                PdfCosDictionaryContainer resultget = new PdfCosDictionaryContainer();
                resultget[PdfNames.T] = new PdfCosString(names[i]);
                results[PdfNames.Parent] = resultget;
                PdfCosArray kidscpd = new PdfCosArray();
                kidscpd.Add(results);
                resultget[PdfNames.Kids] = kidscpd;
                results = resultget;

            }
            return results;
        }


        /// <summary>
        /// Creates the PdfField subclass that matches a field dictionary. The type comes from FT
        /// and the Ff flags. When that gives Unknown and a parent dictionary exists, the parent's
        /// T, FT and Ff are used instead. This also replaces the field's own name with the
        /// parent's. Unknown types still produce a base PdfField, so the result is never null for
        /// the types listed.
        /// </summary>
        internal static PdfField RemoveStream(PdfCosDictionary fieldDictionary, bool firstOption, bool secondOption)
        {
            string name = fieldDictionary.Change(PdfNames.T, "");
            string ft = fieldDictionary.Change(PdfNames.FT, "");
            int ff = fieldDictionary.PrintAddin(PdfNames.Ff, 0);

            PdfFieldType fieldType = GetFieldType(ft, ff);
            if (fieldType == PdfFieldType.Unknown)
            {
                if (fieldDictionary[PdfNames.Parent] != null)
                {
                    PdfCosDictionary parent = fieldDictionary[PdfNames.Parent] as PdfCosDictionary;
                    if (parent != null)
                    {
                        name = parent.Change(PdfNames.T, "");
                        ft = parent.Change(PdfNames.FT, "");
                        ff = parent.PrintAddin(PdfNames.Ff, 0);
                        fieldType = GetFieldType(ft, ff);
                    }
                }
            }

            // Each "#2E" sequence in the name is turned into a dot.
            name = name.Replace("#2E", ".");
            if (name == "")
            {
                //we need to assign name.
                Guid guid = Guid.NewGuid();
                // An empty name gets a random GUID, so every unnamed field ends up with a distinct
                // name.
                name = guid.ToString();
            }

            PdfField currentFormField = null;
            switch (fieldType)
            {
                case PdfFieldType.TextBox:
                    currentFormField = new PdfTextBoxField(name, fieldDictionary, firstOption, secondOption);
                    break;
                case PdfFieldType.PushButton:
                    currentFormField = new PdfPushButtonField(name, fieldDictionary, firstOption, secondOption);
                    break;
                case PdfFieldType.CheckBox:
                    currentFormField = new PdfCheckBoxField(name, fieldDictionary, firstOption, secondOption);
                    break;
                case PdfFieldType.RadioButton:
                    currentFormField = new PdfRadioButtonField(name, fieldDictionary, firstOption, secondOption);
                    break;
                case PdfFieldType.ComboBox:
                    currentFormField = new PdfComboBoxField(name, fieldDictionary, firstOption, secondOption);
                    break;
                case PdfFieldType.ListBox:
                    currentFormField = new PdfListBoxField(name, fieldDictionary, firstOption, secondOption);
                    break;
                case PdfFieldType.Signature:
                    currentFormField = new PdfSignatureField(name, fieldDictionary, firstOption, secondOption);
                    break;
                case PdfFieldType.Unknown:
                    currentFormField = new PdfField(name, fieldDictionary, firstOption, secondOption);
                    break;
            }
            return currentFormField;

        }

        /// <summary>
        /// Maps FT and the Ff bit flags to a field type. The checks are mutually exclusive, so at
        /// most one assignment happens. For Btn, flag 65536 means push button; when it is clear,
        /// flag 32768 chooses radio over check box. For example, flags 98304 (65536 + 32768) give
        /// PushButton. For Ch, flag 131072 chooses combo over list box. Any other FT gives Unknown.
        /// </summary>
        private static PdfFieldType GetFieldType(string ft, int flags)
        {
            PdfFieldType results = PdfFieldType.Unknown;
            if (ft == "Tx")
            {
                results = PdfFieldType.TextBox;
            }
            if ((ft == "Btn") && (((flags & 65536) == 65536)))
            {
                results = PdfFieldType.PushButton;
            }
            if ((ft == "Btn") &&  ((((flags & 65536) != 65536) &&  ((flags & 32768) != 32768))))
            {
                results = PdfFieldType.CheckBox;
            }
            if ((ft == "Btn") &&  ((((flags & 65536) != 65536) && ((flags & 32768) == 32768))))
            {
                results = PdfFieldType.RadioButton;
            }
            if ((ft == "Ch") && ((flags & 131072) == 131072))
            {
                results = PdfFieldType.ComboBox;
            }
            if ((ft == "Ch") &&  ((flags & 131072) != 131072))
            {
                results = PdfFieldType.ListBox;
            }
            if (ft == "Sig")
            {
                results = PdfFieldType.Signature;
            }

            return results;
        }



        /// <summary>
        /// Returns a replacement font for a form font. The replacement is chosen by the category
        /// that SelectionDictionary.PrintForm returns for fontName. Category 0, any unlisted
        /// category, and a null or empty name keep the input font. The cache dictionary is owned by
        /// the caller and is shared across calls, so each replacement is built once per key. Cached
        /// fonts are returned as stored, so they keep the size of the font they were first built
        /// for.
        /// </summary>
        internal static PdfFont HideCommand(PdfFont font, string fontName, Dictionary<string, object> cache)
        {
            PdfFont results = font;

            if (!String.IsNullOrEmpty(fontName))
            {
                int d7 = SelectionDictionary.PrintForm(fontName);

                switch (d7)
                {
                    case 0:
                        break;
                    //helvetica , courier and times-roman.
                    case 1: 
                        // Standard fonts are loaded as TrueType by face name. Any face other than
                        // Courier or Times-Roman uses the "Helv" default.
                        PdfStandardFont stdfnt = font as PdfStandardFont;
                        if (stdfnt != null)
                        {
                            string sfilename = "Helv"; //default
                            switch (stdfnt.FontFace)
                            {
                                case PdfStandardFontFace.Helvetica:
                                    sfilename = "Helv";
                                    break;
                                case PdfStandardFontFace.Courier:
                                    sfilename = "Courier";
                                    break;
                                case PdfStandardFontFace.TimesRoman:
                                    sfilename = "Times-Roman";
                                    break;
                            }

                            string filenamekey = ReferenceConverter.ShowStub(24103) + sfilename;
                            // A `break` inside this case leaves the whole switch, so a cache hit
                            // returns immediately.
                            if (cache.ContainsKey(filenamekey))
                            {
                                results = cache[filenamekey] as PdfTrueTypeFont;
                                break;
                            }

                            Stream fsf = OtfParser.RegisterSymbol(sfilename,0);
                            if (fsf != null)
                            {
                                // Built at size 10, then resized to the source font's size before
                                // being cached.
                                results = new PdfTrueTypeFont(fsf, 0, 10, true);
                                results.Size = font.Size;
                                cache[filenamekey] = results;
                                break;
                            }
                        }

                        // Reached when the font is not a standard font, or when no stream was
                        // found for the standard face. A stream miss leaves f null and returns the
                        // input font.
                        PdfTrueTypeFont f = font as PdfTrueTypeFont;
                        if ((f == null) || (!f.NavigateBuilder))
                            break;

                        // TrueType fonts with NavigateBuilder set are converted once through
                        // PublishDomain, cached under the ReferenceConverter prefix plus
                        // DetachDrive.
                        if (cache.ContainsKey(ReferenceConverter.ShowStub(24103) + f.DetachDrive))
                        {
                            results = cache[ReferenceConverter.ShowStub(24103) + f.DetachDrive] as PdfTrueTypeFont;
                            break;
                        }

                        results = f.PublishDomain();
                        cache[ReferenceConverter.ShowStub(24103) + f.DetachDrive] = results;
                        break;
                    case 3:
                        // A font whose UnregisterStore is a DeviceType is kept as is. Otherwise
                        // one shared SolutionScope per category is built from an XmlFileFactory
                        // value and cached under a fixed key.
                        if ((font.UnregisterStore != null) && (font.UnregisterStore is DeviceType))
                        {
                            results = font;
                            break;
                        }
                        else
                        {
                            if (cache.ContainsKey("ContrLocate"))
                            {
                                results = cache["ContrLocate"] as SolutionScope;
                            }
                            else
                            {
                                // The cached instance is sized from the first font that reaches
                                // this branch.
                                results = new SolutionScope(XmlFileFactory.valuesID, font.Size);
                                cache["ContrLocate"] = results;
                            }
                        }
                        break;
                    case 4:
                        if ((font.UnregisterStore != null) && (font.UnregisterStore is DeviceType))
                        {
                            results = font;
                            break;
                        }
                        else
                        {
                            if (cache.ContainsKey("NpoBuild"))
                            {
                                results = cache["NpoBuild"] as SolutionScope;
                            }
                            else
                            {
                                results = new SolutionScope(XmlFileFactory.syncObjectList, font.Size);
                                cache["NpoBuild"] = results;
                            }
                        }
                        break;
                    case 2:
                        if ((font.UnregisterStore != null) && (font.UnregisterStore is DeviceType))
                        {
                            results = font;
                            break;
                        }
                        else
                        {
                            if (cache.ContainsKey("VersAnnotation"))
                            {
                                results = cache["VersAnnotation"] as SolutionScope;
                            }
                            else
                            {
                                results = new SolutionScope(XmlFileFactory.versionPosition, font.Size);
                                cache["VersAnnotation"] = results;
                            }
                        }
                        break;
                }
            }
            return results;
        }

        /// <summary>
        /// Returns the widget's normal appearance stream. When the widget has no AP, the annotation
        /// is asked to generate one via CopyAssembly, and AP is read again. When AS names a state,
        /// N is treated as a state dictionary and the entry for that state is used. Returns null
        /// when any step fails or the result is not a stream.
        /// </summary>
        internal static PdfCosStream SplitAddin(PdfAnnotation annotation, PdfCosDictionary widget, bool appearanceOption)
        {
            PdfCosStream results = null;

            
            PdfCosDictionary ap = widget[PdfNames.AP] as PdfCosDictionary;
            if (ap == null)
            {
                if (annotation != null)
                {
                    annotation.CopyAssembly(appearanceOption);
                    ap = widget[PdfNames.AP] as PdfCosDictionary;
                }
            }
            if (ap != null)
            {
                PdfCosDictionary n = ap[PdfNames.N] as PdfCosDictionary;
                string state = widget.GetKeyValueAsString(PdfNames.AS, "");
                if ((state != "") && (n != null))
                {
                    n = n[state] as PdfCosDictionary;
                }
                results = n as PdfCosStream;

            }

            if (results != null)
            {
                // Marking the stream as a Form lets it be drawn as an XObject or inlined by the
                // callers below.
                results[PdfNames.Subtype] = PdfNames.Form;
            }
            return results;
        }

        /// <summary>
        /// Flattens one widget onto its page. It appends to the end of content a q, a cm that maps
        /// the appearance's transformed BBox onto the widget Rect, a Do of the appearance under a
        /// new name, and a Q. The appearance is registered in the page's, or an inherited, XObject
        /// resources. With checkValue set, text fields with an empty value are skipped unless MK
        /// has a BG or BC colour.
        /// </summary>
        internal static void ShowIcon(PdfAnnotation annotation, PdfCosDictionary widget, Stream content, bool checkValue, bool inlineContent)
        {
            

            if (checkValue)
            {
                string ft = "";
                bool fromParent = false;
                // FT comes from the widget or, failing that, from its direct parent. fromParent
                // then also tells the value lookup below to fall back to the parent's V.
                if (widget[PdfNames.FT] != null)
                {
                    ft = widget.GetKeyValueAsString(PdfNames.FT, "");
                }
                else
                {
                    PdfCosDictionary parent = widget[PdfNames.Parent] as PdfCosDictionary;
                    if (parent != null)
                    {
                        ft = parent.GetKeyValueAsString(PdfNames.FT, "");
                        fromParent = true;
                    }
                }
                if (ft == "Tx")
                {
                    string value = "";
                    if (widget[PdfNames.V] != null)
                    {
                        value = widget.GetKeyValueAsString(PdfNames.V, "");
                        if ((value == "") && fromParent)
                        {
                            value = (widget[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");

                        }
                    }
                    else
                    {
                        if (fromParent)
                        {
                            value = (widget[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                        }
                    }
                    // An empty text field that has no MK, or whose MK has neither BG nor BC, would
                    // draw nothing, so the method returns early.
                    if (value == "")
                    {
                        PdfCosDictionary mk = widget[PdfNames.MK] as PdfCosDictionary;
                        if (mk == null)
                            return;

                        PdfCosArray bg = mk[PdfNames.BG] as PdfCosArray;
                        PdfCosArray bc = mk[PdfNames.BC] as PdfCosArray;
                        if ((bg == null) && (bc == null))
                            return;
                    }




                }
            }
            PdfCosArray rects = widget[PdfNames.Rect] as PdfCosArray;

            // The Rect must hold exactly four numbers. Anything else ends the method without
            // output.
            if ((rects == null) || (rects.Length != 4))
                return;
            double rectsX = rects.GetElementAsNumber(0); //x1
            double y1 = rects.GetElementAsNumber(1); //y1
            double x2 = rects.GetElementAsNumber(2); //x2
            double y2 = rects.GetElementAsNumber(3);//y2




            // Normalizes corner order. For example, Rect [200 700 100 650] gives x 100, y 650,
            // width 100, height 50.
            double rectX = Math.Min(rectsX, x2);
            double rectY = Math.Min(y1, y2);
            double rectWidth = Math.Abs(x2 - rectsX);
            double rectHeight = Math.Abs(y2 - y1);




            PdfCosStream appearance = SplitAddin(annotation, widget, true);

            // A missing appearance or a zero width or height draws nothing.
            if ((appearance != null) && (rectWidth > 0.0) && (rectHeight > 0.0))
            {
                // The page comes from the widget's P entry. Its Resources are used, or the nearest
                // ancestor's. Only when the whole chain has none is an empty dictionary attached
                // to the page. An inherited dictionary is changed in place, so it is shared with
                // the other pages that inherit it.
                PdfCosDictionary page = widget[PdfNames.P] as PdfCosDictionary;
                PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;
                if (resources == null)
                {

                    PdfCosDictionary parent = page;
                    PdfCosDictionary spawnresources = parent[PdfNames.Resources] as PdfCosDictionary;
                    while (spawnresources == null)
                    {
                        parent = parent[PdfNames.Parent] as PdfCosDictionary;
                        if (parent == null)
                            break;
                        spawnresources = parent[PdfNames.Resources] as PdfCosDictionary;
                    }

                    if (spawnresources == null)
                    {
                        resources = new PdfCosDictionary();
                        page[PdfNames.Resources] = resources;
                    }
                    else
                        resources = spawnresources;


                }
                PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;
                if (xobjects == null)
                {
                    xobjects = new PdfCosDictionary();
                    resources[PdfNames.XObject] = xobjects;

                }
                double[] properties = null;
                // The default-constructed matrix is used when the appearance has no Matrix.
                PdfMatrix matrix = new PdfMatrix();
                PdfCosArray matrixArray = appearance[PdfNames.Matrix] as PdfCosArray;
                if (matrixArray != null)
                {
                    properties = matrixArray.SelectNetwork();
                    // A short Matrix is padded with zeros to six entries and written back. For
                    // example, [1 0 0 1] becomes [1 0 0 1 0 0].
                    if (properties.Length < 6)
                    {
                        double[] tmp = new double[6];
                        Array.Copy(properties, tmp, properties.Length);
                        properties = tmp;
                        appearance[PdfNames.Matrix] = new PdfCosArray(properties);
                    }
                    matrix = new PdfMatrix(properties[0], properties[1], properties[2], properties[3], properties[4], properties[5]);
                }


                PdfCosArray bbox = appearance[PdfNames.BBox] as PdfCosArray;
                if (bbox == null)
                {
                    // A missing BBox defaults to the unit square and is stored on the appearance.
                    bbox = new PdfCosArray(new double[] { 0.0, 0.0, 1.0, 1.0 });
                    appearance[PdfNames.BBox] = bbox;
                }

                double[] bboxElements = bbox.SelectNetwork();
                bboxElements = matrix.TransformRectangle(bboxElements[0], bboxElements[1], bboxElements[2], bboxElements[3]);


                // The scale makes the transformed BBox exactly fill the Rect. For example, BBox
                // width 50 and Rect width 100 give hScale 2. A zero-width BBox gives 0, which
                // collapses the drawing instead of dividing by zero.
                double hScale = bboxElements[2] == bboxElements[0] ? 0 : rectWidth / (bboxElements[2] - bboxElements[0]); //x axis stretch factor eg wider or shorter.
                double vScale = bboxElements[3] == bboxElements[1] ? 0 : rectHeight / (bboxElements[3] - bboxElements[1]);//y axis stretch factor eg wider or shorter.

                // Shifts the scaled BBox corner onto the Rect corner. For example, BBox x1 10,
                // hScale 2 and rectX 100 give tx 80.
                double tx = rectX - bboxElements[0] * hScale;
                double ty = rectY - bboxElements[1] * vScale;
                // Seeking to the end makes the operators append to the existing content instead of
                // overwriting it.
                content.Seek(0, SeekOrigin.End);
                // q and Q bracket the drawing, so the cm change does not leak into later page
                // content.
                NodeService.ShowStub(content, "\r\nq\r\n");
                NodeService.ConnectPath(content, new double[] { hScale, 0, 0, vScale, tx, ty });
                NodeService.ShowStub(content, " cm\r\n");
                // Picks the first free name. For example, with xf1 and xf2 taken, the name becomes
                // xf3.
                int spawncount = 1;
                string newname = "xf" + spawncount.ToString();

                while (xobjects[newname] != null)
                {
                    spawncount++;
                    newname = "xf" + spawncount.ToString();
                }
                NodeService.ShowStub(content, newname + " Do\r\nQ\r\n");
                // Registered under the same name that the Do operator references.
                xobjects[newname] = appearance;

            }
        }

       




        /// <summary>
        /// Same as ShowIcon, except that when inlineContent is set and the
        /// appearance has the custom key, the appearance operators are copied straight into content
        /// instead of being referenced as an XObject.
        /// </summary>
        internal static void ConnectVector(PdfAnnotation annotation, PdfCosDictionary widget, Stream content, bool checkValue, bool inlineContent)
        {
            if (checkValue)
            {
                string ft = "";
                bool fromParent = false;
                if (widget[PdfNames.FT] != null)
                {
                    ft = widget.GetKeyValueAsString(PdfNames.FT, "");
                }
                else
                {
                    PdfCosDictionary parent = widget[PdfNames.Parent] as PdfCosDictionary;
                    if (parent != null)
                    {
                        ft = parent.GetKeyValueAsString(PdfNames.FT, "");
                        fromParent = true;
                    }
                }
                if (ft == "Tx")
                {
                    string value = "";
                    if (widget[PdfNames.V] != null)
                    {
                        value = widget.GetKeyValueAsString(PdfNames.V, "");
                        if ((value == "") && fromParent)
                        {
                            value = (widget[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");

                        }
                    }
                    else
                    {
                        if (fromParent)
                        {
                            value = (widget[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                        }
                    }
                    if (value == "")
                    {
                        PdfCosDictionary mk = widget[PdfNames.MK] as PdfCosDictionary;
                        if (mk == null)
                            return;

                        PdfCosArray bg = mk[PdfNames.BG] as PdfCosArray;
                        PdfCosArray bc = mk[PdfNames.BC] as PdfCosArray;
                        if ((bg == null) && (bc == null))
                            return;
                    }




                }
            }
            PdfCosArray rects = widget[PdfNames.Rect] as PdfCosArray;

            if ((rects == null) || (rects.Length != 4))
                return;
            double rectsX = rects.GetElementAsNumber(0); //x1
            double y1 = rects.GetElementAsNumber(1); //y1
            double x2 = rects.GetElementAsNumber(2); //x2
            double y2 = rects.GetElementAsNumber(3);//y2




            double rectX = Math.Min(rectsX, x2);
            double rectY = Math.Min(y1, y2);
            double rectWidth = Math.Abs(x2 - rectsX);
            double rectHeight = Math.Abs(y2 - y1);




            // Passes !inlineContent to SplitAddin, so an appearance generated for inlining is
            // requested with the opposite option from the XObject path.
            PdfCosStream appearance = SplitAddin(annotation, widget, !inlineContent);

            if ((appearance != null) && (rectWidth > 0.0) && (rectHeight > 0.0))
            {
                PdfCosDictionary page = widget[PdfNames.P] as PdfCosDictionary;
                PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;
                if (resources == null)
                {

                    PdfCosDictionary parent = page;
                    PdfCosDictionary spawnresources = parent[PdfNames.Resources] as PdfCosDictionary;
                    while (spawnresources == null)
                    {
                        parent = parent[PdfNames.Parent] as PdfCosDictionary;
                        if (parent == null)
                            break;
                        spawnresources = parent[PdfNames.Resources] as PdfCosDictionary;
                    }

                    if (spawnresources == null)
                    {
                        resources = new PdfCosDictionary();
                        page[PdfNames.Resources] = resources;
                    }
                    else
                        resources = spawnresources;


                }
                PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;
                if (xobjects == null)
                {
                    xobjects = new PdfCosDictionary();
                    resources[PdfNames.XObject] = xobjects;

                }
                double[] properties = null;
                PdfMatrix matrix = new PdfMatrix();
                PdfCosArray matrixArray = appearance[PdfNames.Matrix] as PdfCosArray;
                if (matrixArray != null)
                {
                    properties = matrixArray.SelectNetwork();
                    if (properties.Length < 6)
                    {
                        double[] tmp = new double[6];
                        Array.Copy(properties, tmp, properties.Length);
                        properties = tmp;
                        appearance[PdfNames.Matrix] = new PdfCosArray(properties);
                    }
                    matrix = new PdfMatrix(properties[0], properties[1], properties[2], properties[3], properties[4], properties[5]);
                }


                PdfCosArray bbox = appearance[PdfNames.BBox] as PdfCosArray;
                if (bbox == null)
                {
                    bbox = new PdfCosArray(new double[] { 0.0, 0.0, 1.0, 1.0 });
                    appearance[PdfNames.BBox] = bbox;
                }

                double[] bboxElements = bbox.SelectNetwork();
                bboxElements = matrix.TransformRectangle(bboxElements[0], bboxElements[1], bboxElements[2], bboxElements[3]);


                double hScale = bboxElements[2] == bboxElements[0] ? 0 : rectWidth / (bboxElements[2] - bboxElements[0]); //x axis stretch factor eg wider or shorter.
                double vScale = bboxElements[3] == bboxElements[1] ? 0 : rectHeight / (bboxElements[3] - bboxElements[1]);//y axis stretch factor eg wider or shorter.

                double tx = rectX - bboxElements[0] * hScale;
                double ty = rectY - bboxElements[1] * vScale;
                long start = content.Seek(0, SeekOrigin.End);
                NodeService.ShowStub(content, "\r\nq\r\n");
                NodeService.ConnectPath(content, new double[] { hScale, 0, 0, vScale, tx, ty });
                NodeService.ShowStub(content, " cm\r\n");

                // Inlining needs the appearance to carry the PdfCustomNames.rootGenerator key.
                // When it is missing, the XObject path below is used even if inlineContent is set.
                if (inlineContent && (appearance[PdfCustomNames.rootGenerator] != null))
                {
                    // Inlined operators lose the XObject's own Matrix. It is therefore written as
                    // a second cm, except when matrix.RemoveStream is true.
                    if (!matrix.RemoveStream)
                    {
                        NodeService.ConnectPath(content, new double[] { matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY });
                        NodeService.ShowStub(content, " cm\n");
                    }
                    // The decoded operators are copied straight into the page stream inside the
                    // same q/Q.
                    appearance.DecodedStream.WriteTo(content);
                    PdfCosDictionary d2 = resources[PdfNames.Font] as PdfCosDictionary;
                    if (d2 == null)
                    {
                        d2 = new PdfCosDictionary();
                        resources[PdfNames.Font] = d2;
                    }
                    // Fonts named by the inlined operators are copied into the page's Font
                    // resources so those names resolve. Same-named page fonts are overwritten.
                    PdfCosDictionary fonts = (appearance[PdfNames.Resources] as PdfCosDictionary)[PdfNames.Font] as PdfCosDictionary;
                    foreach (string fname in fonts.Keys)
                    {
                        d2[fname] = fonts[fname];
                    }
                }
                else
                {
                    int spawncount = 1;
                    string newname = "xf" + spawncount.ToString();

                    while (xobjects[newname] != null)
                    {
                        spawncount++;
                        newname = "xf" + spawncount.ToString();
                    }
                    // No newline is written after Do, because the shared Q line below begins with
                    // one.
                    NodeService.ShowStub(content, newname + " Do");
                    xobjects[newname] = appearance;

                }
                // Closes the q opened above in both branches.
                NodeService.ShowStub(content, "\r\nQ\r\n");
            }
        }
    }
}
