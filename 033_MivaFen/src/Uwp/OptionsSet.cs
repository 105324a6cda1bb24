/*
 * Builds and reads PDF interactive-form structures at the COS dictionary level. It splits a merged
 * field/widget into a parent and a child widget, and rebuilds a dotted field name as a chain of
 * parents. It flattens a field's inherited entries into one dictionary and finds
 * default-appearance strings and fonts up the /Parent chain. It also creates typed PdfField
 * objects from /FT and /Ff, substitutes fonts through a caller-owned cache, and appends a widget's
 * normal appearance to a page content stream. Callers mutate the dictionaries they pass in.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Holds only static helpers and no fields, so every result depends only on the arguments and
    /// the COS objects reachable from them.
    /// </summary>
    internal class OptionsSet
    {
        
        /// <summary>
        /// Returns the widget dictionary to use for activeCategory. A dictionary with no /Kids, a
        /// /Subtype of /Widget and no /FT is already a pure widget and is returned as is. Otherwise
        /// a new child widget is created under a fresh /Kids array, and the widget-level keys are
        /// moved down to it from the field.
        /// </summary>
        internal static PdfCosDictionary JoinTemplate(PdfCosDictionary activeCategory)
        {
            string subType = activeCategory.ExitReference("/Subtype", "");
            string ft = activeCategory.ExitReference("/FT", "");
            PdfCosDictionaryContainer widget = null;
            PdfCosArray kids = activeCategory[PdfNames.Kids] as PdfCosArray;
            // ExitReference is called with "" as the fallback, so a missing /FT compares equal to
            // "".
            if (kids == null && subType == "/Widget" && ft == "")
            {
                widget = activeCategory as PdfCosDictionaryContainer;
                return widget;
            }

            // Any /Kids array already on the field is replaced, so afterwards the field's only kid
            // is the new widget.
            kids = new PdfCosArray();
            activeCategory[PdfNames.Kids] = kids;

            widget = new PdfCosDictionaryContainer();
            widget[PdfNames.Type] = PdfNames.Annot;
            widget[PdfNames.Subtype] = PdfNames.Widget;
            // The back-link plus the Kids entry make the parent and child reachable from each
            // other.
            widget[PdfNames.Parent] = activeCategory;

            kids.Add(widget);

            // The widget's /Type and /Subtype were set just above; these first two moves overwrite
            // them only when the field carries its own values, and remove those keys from the
            // field.
            LoadDrive("/Type", activeCategory, widget); 
            LoadDrive("/Subtype", activeCategory, widget);
            LoadDrive("/Rect", activeCategory, widget);
            LoadDrive("/AP", activeCategory, widget);
            LoadDrive("/A", activeCategory, widget);
            LoadDrive("/AA", activeCategory, widget);
            LoadDrive("/AS", activeCategory, widget);
            LoadDrive("/F", activeCategory, widget);
            LoadDrive("/MK", activeCategory, widget);
            LoadDrive("/BS", activeCategory, widget);
            LoadDrive("/P", activeCategory, widget);

            return widget;
        }

        /// <summary>
        /// Moves the entry named activeCategory from nextLine to manager. Nothing changes when the
        /// source has no such entry, so a key already on the destination survives.
        /// </summary>
        private static void LoadDrive(string activeCategory, PdfCosDictionary nextLine, PdfCosDictionary manager)
        {
            PdfCosObject value = nextLine[activeCategory];
            if (value == null) return;
            // The key is removed from the source before being written to the destination, so the
            // value ends up in exactly one of the two dictionaries.
            nextLine[activeCategory] = null;
            manager[activeCategory] = value;
        }


        /// <summary>
        /// Finds the default-appearance string for a field. It uses the field's own /DA first, then
        /// each ancestor's /DA in turn, and returns "" if none of them has one.
        /// </summary>
        internal static string IncreaseFunction(PdfCosDictionary activeCategory)
        {
            PdfCosDictionary parent = activeCategory[PdfNames.Parent] as PdfCosDictionary;
            string da = activeCategory.ExitReference("/DA", "");
            while (da == "" && parent != null)
            {
                da = parent.ExitReference("/DA", "");
                // Stops when a node names itself as its own parent, which would otherwise loop
                // forever.
                if ((object)parent == (object)parent[PdfNames.Parent])
                    break;
                parent = parent[PdfNames.Parent] as PdfCosDictionary;
            }

            return da;
        }

        /// <summary>
        /// Resolves the font dictionary for the font resource name nextLine as used by the field
        /// activeCategory. The field's own /AP /N /Resources /Font is tried first. Then come the
        /// /DR font dictionaries up the parent chain, and finally built-in Type1 dictionaries for a
        /// few well-known names. It returns null when nothing matches.
        /// </summary>
        internal static PdfCosDictionary DisconnectProject(PdfCosDictionary activeCategory, string nextLine)
        {
            PdfCosDictionary font = null;
            PdfCosDictionary ap = activeCategory[PdfNames.AP] as PdfCosDictionary;
            if (ap != null)
            {
                PdfCosDictionary norm = ap[PdfNames.N] as PdfCosDictionary;
                if (norm != null)
                {
                    PdfCosDictionary resources = norm[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
                        if (fonts != null)
                        {
                            font = fonts[nextLine] as PdfCosDictionary;
                        }
                    }
                }
            }

            // Names tried in order during the /DR search: the requested one, then the two
            // fallbacks. For example, a request for /F3 that is absent everywhere goes on to try
            // /Helv and then /Helvetica.
            string[] fns = new string[] {nextLine, "/Helv", "/Helvetica"};

            int kind = 0;
            bool ascii = false;
            // Each pass searches the whole /DR chain for one candidate name; kind moves to the
            // next name only after a full pass fails.
            do
            {
                PdfCosDictionary node = activeCategory;
                if (font == null)
                {
                    // Remembers visited nodes so that a /Parent cycle of any length ends the
                    // climb.
                    HashSet<PdfCosDictionary> touched = new HashSet<PdfCosDictionary>();
                    while (node != null)
                    {
                        bool success = touched.Add(node);
                        PdfCosDictionary dr = node[PdfNames.DR] as PdfCosDictionary;
                        if (dr != null)
                        {
                            PdfCosDictionary fonts = dr[PdfNames.Font] as PdfCosDictionary;
                            if (fonts != null)
                            {
                                font = fonts.ClearSelection(fns[kind], null);
                            }
                        }
                        if (font != null)
                            break;
                        node = node[PdfNames.Parent] as PdfCosDictionary;
                        // Set once the search has moved above the field's own node. It is never
                        // reset between passes, so it also stays true if a later candidate name is
                        // found on the field itself.
                        ascii = true;
                        if (touched.Contains(node))
                        {
                            break;
                        }
                    }
                }

                if (font != null)
                    break;
                ++kind;
            }
            while (kind != fns.Length);

            // Only reached when no dictionary held any of the three names; the built-in fallbacks
            // are chosen by the requested name alone.
            if (font == null)
            {
                if (nextLine == "/Arial" ||
                    nextLine == "/ArialMT" ||
                    nextLine == "/Helv" ||
                    nextLine == "/Helvetica"
                    )
                {
                    font = new PdfCosDictionaryContainer();
                    font[PdfNames.Type] = PdfNames.Font;
                    font[PdfNames.Subtype] = PdfNames.Type1;
                    font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    font[PdfNames.BaseFont] = PdfNames.Helvetica;
                }
                else if (nextLine == "/Cour" ||
                         nextLine == "/Courier")
                {
                    font = new PdfCosDictionaryContainer();
                    font[PdfNames.Type] = PdfNames.Font;
                    font[PdfNames.Subtype] = PdfNames.Type1;
                    font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    font[PdfNames.BaseFont] = PdfNames.Courier;
                }
            }
            else if (ascii)
            {
                // A font found above the field is copied into the field's own /DR /Font under the
                // requested name, creating /DR and /Font as needed. The next lookup for that name
                // then succeeds at the first node.
                PdfCosDictionary dr = activeCategory[PdfNames.DR] as PdfCosDictionary;
                if (dr == null)
                {
                    dr = new PdfCosDictionary();
                    activeCategory[PdfNames.DR] = dr;
                }

                PdfCosDictionary fonts = dr[PdfNames.Font] as PdfCosDictionary;
                if (fonts == null)
                {
                    fonts = new PdfCosDictionary();
                    dr[PdfNames.Font] = fonts;
                }
                // The entry is stored under nextLine even when the font was found under /Helv or
                // /Helvetica, so it aliases the fallback.
                fonts[nextLine] = font;
            }


            

            return font;
        }

        /// <summary>
        /// Builds a single dictionary for a terminal field, with inherited entries pulled down from
        /// its ancestors up to, but not including, the stop node nextLine. Partial names are joined
        /// into a dotted full /T. The result is null when activeCategory is null or when no node on
        /// the way supplies an /FT.
        /// </summary>
        internal static PdfCosDictionary SaveIcon(PdfCosDictionary activeCategory, PdfCosDictionary nextLine)
        {
            if (activeCategory == null)
            {
                return null;
            }

            // The result is a new container built from the field; entries are added to it below
            // rather than to activeCategory.
            PdfCosDictionaryContainer field = new PdfCosDictionaryContainer(activeCategory);

            // The returned dictionary is detached from the tree.
            field[PdfNames.Parent] = null;

            string fieldName = activeCategory.ExitReference("/T", "");
            string fieldType = activeCategory.ExitReference("/FT", "");

            PdfCosDictionary parent = activeCategory[PdfNames.Parent] as PdfCosDictionary;

            // Visited ancestors are recorded so that a /Parent cycle ends the walk instead of
            // looping.
            HashSet<PdfCosDictionary> touched = new HashSet<PdfCosDictionary>();
            while (parent != null)
            {
                touched.Add(parent);
                // Reaching the stop node ends the walk before its name or keys are used; passing
                // null walks all the way to the root.
                if ((object)parent == (object)nextLine)
                    break;

                // The nearest ancestor with an /FT decides the type, because later ancestors are
                // only consulted while fieldType is still "".
                if (fieldType == "")
                {
                    fieldType = parent.ExitReference("/FT", "");
                }

                string name = parent.ExitReference("/T", "");

                if (name == "")
                {
                    // An unnamed ancestor still adds a name segment; it gets a fresh GUID, so each
                    // call yields a different full name.
                    name = Guid.NewGuid().ToString();
                    field[PdfNames.Parent] = new PdfCosString(name);
                }
                // Names are prefixed as the walk climbs. For example, a widget /T "city", then
                // parent "address", then an unnamed root gives "<guid>.address.city".
                fieldName = (fieldName != "") ? name + "." + fieldName : name;

                // The inner node wins: an ancestor's key is copied only when the result does not
                // have it yet. /Kids and /Parent are never inherited.
                foreach (string key in parent.Keys)
                {
                    if (key == "/Kids" ||
                        key == "/Parent")
                        continue;

                    if (field[key] == null)
                    {
                        field[key] = parent[key].EnablePane();
                    }
                    else
                    {
                        // When the key already exists and the ancestor has /AA, the ancestor's
                        // action entries are merged into the result's /AA, overwriting entries
                        // with the same trigger name.
                        if (key == "/AA" ||
                            parent[PdfNames.AA] != null)
                        {
                            PdfCosDictionary aa = field[PdfNames.AA] as PdfCosDictionary;
                            if (aa == null)
                            {
                                aa = new PdfCosDictionary();
                            }
                            PdfCosDictionary paa = parent[PdfNames.AA] as PdfCosDictionary;
                            foreach (string paak in paa.Keys)
                            {
                                aa[paak] = paa[paak].EnablePane();
                            }
                            if (aa.Count > 0)
                            {
                                field[PdfNames.AA] = aa;
                            }
                        }
                    }
                }

                // Moving to a node already seen sets parent to null, which ends the loop.
                parent = parent[PdfNames.Parent] as PdfCosDictionary;
                if (touched.Contains(parent))
                {
                    parent = null;
                }
            }

            // A field with no type anywhere in its chain yields null rather than a dictionary
            // without /FT.
            if (fieldType != "")
            {
                field[PdfNames.T] = new PdfCosString(fieldName);
            }
            else
            {
                field = null;
            }


            return field;
        }


        /// <summary>
        /// Walks a /Kids or /Fields array recursively and adds one PdfField to nextLine for every
        /// terminal field. A node counts as terminal when it has no kids, when its first kid is not
        /// a dictionary, or when its first kid is a widget with no /T. manager is passed on
        /// unchanged to each field created.
        /// </summary>
        internal static void DeleteNetwork(PdfCosArray activeCategory, PdfFieldCollection nextLine, bool manager)
        {
            for (int i = 0; i < activeCategory.Length; i++)
            {
                PdfCosDictionary node = activeCategory[i] as PdfCosDictionary;
                if (node != null)
                {
                    PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
                    bool withKids = kids != null && kids.Length > 0;
                    if (withKids)
                    {
                        // Only the first kid is inspected, so mixed kid arrays are classified by
                        // their first entry.
                        PdfCosDictionary kid1 = kids[0] as PdfCosDictionary;
                        if (kid1 != null)
                        {
                            string subtype = kid1.ExitReference("/Subtype", "");
                            string t = kid1.ExitReference("/T", "");

                            if (subtype == "/Widget")
                            {
                                // Kids that are nameless widgets are annotations of this field,
                                // not child fields, so the node itself becomes the field.
                                if(t.Length == 0)
                                    withKids = false;
                            }
                        }
                        else
                        {
                            withKids = false;
                        }
                    }
                    // Intermediate nodes produce no PdfField of their own; only their descendants
                    // are added.
                    if (withKids)
                    {
                        DeleteNetwork(kids, nextLine, manager);
                    }
                    else
                    {
                        // Created through FreeQueue below with nextLine set to false.
                        PdfField field = FreeQueue(node, false, manager);
                        nextLine.FreeQueue(field);
                    }
                }
            }
        }

        /// <summary>
        /// Turns a field whose /T holds a dotted full name into a chain of new parent dictionaries,
        /// one per leading segment. It returns the topmost node. For example, "a.b.c" leaves the
        /// field with /T "c" under a new "b", which sits under a new "a", and "a" is returned. A
        /// name without dots just returns the field itself.
        /// </summary>
        internal static PdfCosDictionary NavigateEditor(PdfCosDictionary activeCategory)
        {
            // An empty or missing /T splits into one empty segment, so the field's /T becomes ""
            // and no parents are created.
            string[] names = activeCategory.ExitReference("/T", "").Split('.');
            PdfCosDictionary child = activeCategory;
            activeCategory[PdfNames.T] = new PdfCosString(names[names.Length - 1]);

            // Works from the last parent segment towards the first, so each new node wraps the
            // chain built so far.
            for (int i = names.Length - 2; i >= 0; i--)
            {
                PdfCosDictionaryContainer parent = new PdfCosDictionaryContainer();
                parent[PdfNames.T] = new PdfCosString(names[i]);

                child[PdfNames.Parent] = parent;
                PdfCosArray kids = new PdfCosArray();
                kids.Add(child);
                parent[PdfNames.Kids] = kids;
                child = parent;
            }

            return child;
        }
            

        /// <summary>
        /// Creates the PdfField subclass that matches the field dictionary's /FT and /Ff. If those
        /// give no known type, it retries with the direct parent's /T, /FT and /Ff. A field that is
        /// still unnamed gets a GUID name. The dictionary and both flags are passed unchanged to
        /// the chosen constructor.
        /// </summary>
        internal static PdfField FreeQueue(PdfCosDictionary activeCategory, bool nextLine, bool manager)
        {
            string fieldName = activeCategory.ExitReference("/T", "");
            string fieldType = activeCategory.ExitReference("/FT", "");
            int fieldFlags = activeCategory.ReduceView("/Ff", 0);

            PdfFieldType type = JoinToolbox(fieldType, fieldFlags);
            if (type == PdfFieldType.Unknown)
            {
                // The fallback replaces the name too, so a nameless widget under a typed parent
                // takes the parent's /T.
                if (activeCategory[PdfNames.Parent] != null)
                {
                    PdfCosDictionary parent = activeCategory[PdfNames.Parent] as PdfCosDictionary;
                    if (parent != null)
                    {
                        fieldName = parent.ExitReference("/T", "");
                        fieldType = parent.ExitReference("/FT", "");
                        fieldFlags = parent.ReduceView("/Ff", 0);
                        type = JoinToolbox(fieldType, fieldFlags);
                    }
                }
            }
            fieldName = fieldName.Replace("\u00A0", "\u20AC"); //euro

            // generates a name for fields without name

            if (fieldName == "")
                fieldName = Guid.NewGuid().ToString();

            // Every PdfFieldType value handled by JoinToolbox has a case below, so result is
            // always set for its outputs.
            PdfField result = null;

            switch (type)
            {
                case PdfFieldType.TextBox:
                    result = new PdfTextBoxField(fieldName, activeCategory, nextLine, manager);
                    break;
                  
                case PdfFieldType.PushButton:
                    result = new PdfPushButtonField(fieldName, activeCategory, nextLine, manager);
                    break;

                case PdfFieldType.CheckBox:
                    result = new PdfCheckBoxField(fieldName, activeCategory, nextLine, manager);
                    break;

                case PdfFieldType.RadioButton:
                    result = new PdfRadioButtonField(fieldName, activeCategory, nextLine, manager);
                    break;

                case PdfFieldType.ComboBox:
                    result = new PdfComboBoxField(fieldName, activeCategory, nextLine, manager);
                    break;

                case PdfFieldType.ListBox:
                    result = new PdfListBoxField(fieldName, activeCategory, nextLine, manager);
                    break;

                case PdfFieldType.Signature:
                    result = new PdfSignatureField(fieldName, activeCategory, nextLine, manager);
                    break;

                // Fields whose type stays unknown still get a generic PdfField, so DeleteNetwork
                // adds them as well.
                case PdfFieldType.Unknown:
                    result = new PdfField(fieldName, activeCategory, nextLine, manager);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Maps a /FT name and an /Ff integer to a PdfFieldType. The tests exclude one another, so
        /// at most one of them matches. Any other /FT gives Unknown.
        /// </summary>
        private static PdfFieldType JoinToolbox(string activeCategory, int nextLine)
        {

            PdfFieldType type = PdfFieldType.Unknown;

            if (activeCategory == "/Tx")
            {
                type = PdfFieldType.TextBox;
            }
            // For /Btn, bit 65536 wins over bit 32768. For example, Ff 98304 (both set) gives
            // PushButton, 32768 alone gives RadioButton, and 0 gives CheckBox.
            if (activeCategory == "/Btn" && ((nextLine & 65536) == 65536))
            {
                type = PdfFieldType.PushButton;
            }
            if (activeCategory == "/Btn" && ((nextLine & 65536) != 65536) && ((nextLine & 32768) != 32768))
            {
                type = PdfFieldType.CheckBox;
            }
            if (activeCategory == "/Btn" && ((nextLine & 65536) != 65536) && ((nextLine & 32768) == 32768))
            {
                type = PdfFieldType.RadioButton;
            }
            // For /Ch, bit 131072 set gives ComboBox; anything else, including 0, gives ListBox.
            if (activeCategory == "/Ch" && ((nextLine & 131072) == 131072))
            {
                type = PdfFieldType.ComboBox;
            }
            if (activeCategory == "/Ch" && ((nextLine & 131072) != 131072))
            {
                type = PdfFieldType.ListBox;
            }
            if (activeCategory == "/Sig")
            {
                type = PdfFieldType.Signature;
            }

            return type;
        }

        /// <summary>
        /// Picks a replacement font for the text nextLine according to the style number returned by
        /// Editor.JoinTemplate. It returns activeCategory when the text is null or empty, when the
        /// style is not 1 to 4, or when no replacement can be made. manager is a caller-owned cache
        /// keyed "Font:&lt;name&gt;", so every later request with the same key gets back the same
        /// font instance.
        /// </summary>
        internal static PdfFont CopyImage(PdfFont activeCategory, string nextLine, Dictionary<string, Object> manager)
        {
            PdfFont newfont = activeCategory;
            if (!string.IsNullOrEmpty(nextLine))
            {
                // Only styles 1, 2, 3 and 4 are handled; any other value falls through and the
                // input font is returned.
                int style = Editor.JoinTemplate(nextLine);
                switch (style)
                {
                    case 1:
                        {
                            // Style 1 with a standard font: the standard face is mapped to a
                            // TrueType family name, which is then loaded or taken from the cache.
                            PdfStandardFont dst = activeCategory as PdfStandardFont;
                            if (dst != null)
                            {
                                // Faces other than the three listed keep this default, so they
                                // also load "Arial".
                                string name = "Arial";
                                switch (dst.FontFace)
                                {
                                    case PdfStandardFontFace.Helvetica:
                                        name = "Arial";
                                        break;

                                    case PdfStandardFontFace.Courier:
                                        name = "Courier New";
                                        break;

                                    case PdfStandardFontFace.TimesRoman:
                                        name = "Times New Roman";
                                        break;
                                }

                                // A cached font is returned with the size it had when it was
                                // created; the size of activeCategory is applied only on first
                                // creation.
                                if (manager.ContainsKey("Font:" + name))
                                {
                                    newfont = manager["Font:" + name] as PdfTrueTypeFont;
                                    break;
                                }

               

                                Stream stream = OtfParser.NavigateEditor(name, 0);
                                
                                // If the family cannot be opened, the original standard font is
                                // returned and nothing is cached, so the next call tries again.
                                if (stream == null)
                                    break;

                                // The new font takes the caller's size before being cached.
                                newfont = new PdfTrueTypeFont(stream, 0, 10.0, true, true, null);
                                newfont.Size = activeCategory.Size;
                                stream = null;
                                manager["Font:" + name] = newfont;
                                break;
                            }

                            // Style 1 with a TrueType font whose BuildActivator is set: the result
                            // of DisconnectIcon is cached under the font's ClearControl value. Any
                            // other TrueType font is returned unchanged.
                            PdfTrueTypeFont srt = activeCategory as PdfTrueTypeFont;
                            if (srt != null && srt.BuildActivator)
                            {
                                if (manager.ContainsKey("Font:" + srt.ClearControl))
                                {
                                    newfont = manager["Font:" + srt.ClearControl] as PdfTrueTypeFont;
                                    break;
                                }

                                newfont = srt.DisconnectIcon();
                                manager["Font:" + srt.ClearControl] = newfont;
                            }
                            break;
                        }
                    case 3:
                        {
                            // Styles 2, 3 and 4 leave a font whose SortAssembly is a
                            // DirectoryEventArgs unchanged and skip the cache.
                            if (activeCategory.SortAssembly != null)
                            {
                                if (activeCategory.SortAssembly is DirectoryEventArgs)
                                {
                                    newfont = activeCategory;
                                    break;
                                }
                            }

                            // One TeltanexType per style is shared through the cache; as in style
                            // 1, the size from the first creation is kept.
                            if (manager.ContainsKey("Font:SinoTypeSongLight"))
                            {
                                newfont = manager["Font:SinoTypeSongLight"] as TeltanexType;
                                break;
                            }

                            // Created at the caller's current size, then cached.
                            newfont = new TeltanexType(PaneToken.rootNames, activeCategory.Size);
                            manager["Font:SinoTypeSongLight"] = newfont;
                            break;
                        }
                    case 4:
                        {
                            if (activeCategory.SortAssembly != null)
                            {
                                if (activeCategory.SortAssembly is DirectoryEventArgs)
                                {
                                    newfont = activeCategory;
                                    break;
                                }
                            }

                            if (manager.ContainsKey("Font:KozMinProVIRegular"))
                            {
                                newfont = manager["Font:KozMinProVIRegular"] as TeltanexType;
                                break;
                            }

                            newfont = new TeltanexType(PaneToken.managerHandle, activeCategory.Size);
                            manager["Font:KozMinProVIRegular"] = newfont;
                            break;
                        }
                    case 2:
                        {
                            if (activeCategory.SortAssembly != null)
                            {
                                if (activeCategory.SortAssembly is DirectoryEventArgs)
                                {
                                    newfont = activeCategory;
                                    break;
                                }
                            }

                            if (manager.ContainsKey("Font:HanyangSystemsGothicMedium"))
                            {
                                newfont = manager["Font:HanyangSystemsGothicMedium"] as TeltanexType;
                                break;
                            }

                            newfont = new TeltanexType(PaneToken.captionLength, activeCategory.Size);
                            manager["Font:HanyangSystemsGothicMedium"] = newfont;
                            break;
                        }
                }
            }

            return newfont;
        }

        /// <summary>
        /// Returns the normal-appearance stream of the widget dictionary nextLine, or null. When
        /// /AP is missing and an annotation is given, that annotation's ReduceView(manager) is
        /// called first and /AP is read again. The returned stream is marked with /Subtype /Form so
        /// it can be drawn as a form XObject.
        /// </summary>
        internal static PdfCosStream CheckEmulator(PdfAnnotation activeCategory, PdfCosDictionary nextLine, bool manager)
        {
            PdfCosStream stream = null;
            PdfCosDictionary appearance = nextLine[PdfNames.AP] as PdfCosDictionary;
            // Without an annotation object a missing /AP simply yields null.
            if (appearance == null)
            {
                if (activeCategory != null)
                {
                    activeCategory.ReduceView(manager);
                    appearance = nextLine[PdfNames.AP] as PdfCosDictionary;
                }
            }

            if (appearance != null)
            {
                PdfCosDictionary n = appearance[PdfNames.N] as PdfCosDictionary;
                string ass = nextLine.GetKeyValueAsString(PdfNames.AS, "");

                // With an /AS state the /N dictionary is treated as a state map. For example, /AS
                // /Yes and /N << /Yes s1 /Off s2 >> selects s1.
                if (ass != "" && n != null)
                {
                    n = n[ass] as PdfCosDictionary;
                }
                stream = n as PdfCosStream;
            }

            if (stream != null)
            {
                // This writes into the stream dictionary itself, so the change persists in the
                // document.
                stream[PdfNames.Subtype] = PdfNames.Form;
            }

            return stream;
        }
        /// <summary>
        /// Appends drawing commands to the page content stream manager that paint the widget's
        /// normal appearance inside its /Rect, and registers that appearance as a named XObject in
        /// the page resources. userDataToken is not read here. The appearance is requested with
        /// true as the manager argument of CheckEmulator.
        /// </summary>
        internal static void ExtractSelection(PdfAnnotation activeCategory, PdfCosDictionary nextLine, Stream manager, bool idToken, bool userDataToken)
        {
            // With idToken set, a text field is skipped when it has no value and its /MK has
            // neither a /BG nor a /BC array, since there would be nothing visible to paint.
            if (idToken)
            {
                string ft = "";
                bool inParent = false;
                if (nextLine[PdfNames.FT] != null)
                {
                    ft = nextLine.GetKeyValueAsString(PdfNames.FT, "");
                }
                else
                {
                    // The type, and later the value, may come from the direct parent when the
                    // widget itself has no /FT.
                    PdfCosDictionary parent = nextLine[PdfNames.Parent] as PdfCosDictionary;
                    if (parent != null)
                    {
                        ft = parent.GetKeyValueAsString(PdfNames.FT, "");
                        inParent = true;
                    }
                }

                if (ft == "/Tx")
                {
                    string value = "";
                    // The widget's own /V takes precedence; the parent's /V is used when the
                    // widget's is empty or absent, but only if the type came from the parent.
                    if (nextLine[PdfNames.V] != null)
                    {
                        value = nextLine.GetKeyValueAsString(PdfNames.V, "");
                        if (value == "" && inParent)
                        {
                            value = (nextLine[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                        }
                    }
                    else if (inParent)
                    {
                        value = (nextLine[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                    }

                    if (value == "")
                    {
                        PdfCosDictionary mk = nextLine[PdfNames.MK] as PdfCosDictionary;
                        if (mk == null)
                            return;

                        PdfCosArray bg = mk[PdfNames.BG] as PdfCosArray;
                        PdfCosArray bc = mk[PdfNames.BC] as PdfCosArray;
                        if (bg == null && bc == null)
                            return;

                    }
                }
            }

            // Anything other than a four-number rectangle leaves the stream untouched.
            PdfCosArray rect = nextLine[PdfNames.Rect] as PdfCosArray;
            if (rect == null || rect.Length != 4)
                return;

            double x0 = rect.GetElementAsNumber(0);
            double y0 = rect.GetElementAsNumber(1);
            double x2 = rect.GetElementAsNumber(2);
            double y2 = rect.GetElementAsNumber(3);

            

            // Corners may come in any order. For example, [200 700 100 650] gives x 100, y 650,
            // width 100 and height 50.
            double x = Math.Min(x0, x2);
            double y = Math.Min(y0, y2);
            double width = Math.Abs(x2 - x0);
            double height = Math.Abs(y2 - y0);

            // A zero width or height, or a missing appearance, below means nothing is written.
            PdfCosStream icon = CheckEmulator(activeCategory, nextLine, true);



            if (icon != null && width > 0 && height > 0)
            {

                // Without a /P page dictionary the content is left untouched.
                PdfCosDictionary page = nextLine[PdfNames.P] as PdfCosDictionary;
                if (page == null)
                    return;
                // The page's own /Resources is used when present; otherwise the nearest ancestor
                // in the page tree that has one is used.
                PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;


                if (resources == null)
                {
                    PdfCosDictionary node = page;
                    PdfCosDictionary rnode = node[PdfNames.Resources] as PdfCosDictionary;

                    // Climbs /Parent until some node has /Resources or the chain ends.
                    while (rnode == null)
                    {
                        node = node[PdfNames.Parent] as PdfCosDictionary;
                        if (node == null)
                            break;
                        rnode = node[PdfNames.Resources] as PdfCosDictionary;
                    }

                    // With no resources anywhere, a new dictionary is put on the page itself. An
                    // inherited dictionary is modified in place, so every page that inherits it
                    // sees the new XObject.
                    if (rnode == null)
                    {
                        resources = new PdfCosDictionary();
                        page[PdfNames.Resources] = resources;
                    }
                    else
                    {
                        resources = rnode;
                    }
                }

                // The /XObject dictionary is created on demand so the name lookup below always has
                // a target.
                PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;
                if (xobjects == null)
                {
                    xobjects = new PdfCosDictionary();
                    resources[PdfNames.XObject] = xobjects;
                }

                double[] array = null;

                // An appearance without /Matrix is treated as having the default matrix from the
                // parameterless constructor.
                PdfMatrix matrix = new PdfMatrix();
                PdfCosArray array0 = icon[PdfNames.Matrix] as PdfCosArray;
                if (array0 != null)
                {
                    array = array0.ChangeIcon();
                    // A short /Matrix is padded with zeros to six entries and written back. For
                    // example, [1 0 0 1] becomes [1 0 0 1 0 0].
                    if (array.Length < 6)
                    {
                        double[] arrayn = new double[6];
                        Array.Copy(array, arrayn, array.Length);
                        array = arrayn;
                        icon[PdfNames.Matrix] = new PdfCosArray(array);
                    }
                    matrix = new PdfMatrix(array[0], array[1], array[2], array[3], array[4], array[5]);
                }


                // A missing /BBox defaults to the unit square, and that default is stored on the
                // stream.
                PdfCosArray array1 = icon[PdfNames.BBox] as PdfCosArray;
                if (array1 == null)
                {
                    array1 = new PdfCosArray(new double[] { 0, 0, 1, 1 });
                    icon[PdfNames.BBox] = array1;
                }

                double[] array2 = array1.ChangeIcon();

                // The bounding box is mapped through the form matrix, so the scale below fits the
                // box as it is drawn rather than the raw /BBox.
                array2 = matrix.TransformRectangle(array2[0], array2[1], array2[2], array2[3]);

                // The scale maps the transformed box onto the rectangle, and a zero-size box gives
                // scale 0. For example, box [10 5 60 25] into a 100 by 40 rectangle gives scalex 2
                // and scaley 2.
                double scalex = array2[2] == array2[0] ? 0 : width / (array2[2] - array2[0]);
                double scaley = array2[3] == array2[1] ? 0 : height / (array2[3] - array2[1]);

                // The offsets place the box's lower-left corner on the rectangle's corner.
                // Continuing the example with x 100 and y 650, atx = 100 - 10*2 = 80 and aty = 650
                // - 5*2 = 640.
                double atx = x - array2[0] * scalex;
                double aty = y - array2[1] * scaley;

                // Moves to the end of the stream so that the commands are appended after any
                // existing content.
                long pos = manager.Seek(0L, SeekOrigin.End);

                // The strings form PDF content operators: q saves the graphics state, cm applies
                // the six numbers, Do paints the named XObject, and Q restores the state.
                DeviceCollection.LoadDrive(manager, "q ");
                DeviceCollection.IncreaseFunction(manager, scalex, 0, 0, scaley, atx, aty);
                DeviceCollection.LoadDrive(manager, " cm ");
                // Tries /An1, /An2 and so on until a name not yet used in this /XObject dictionary
                // is found, so earlier registrations are never overwritten.
                int number = 1;
                string xobjname = "/An" + number.ToString();
                while (xobjects[xobjname] != null)
                {
                    number++;
                    xobjname = "/An" + number.ToString();
                }

                DeviceCollection.LoadDrive(manager, xobjname + " Do Q\n");
                // The name written in the content and the resource entry must match for Do to find
                // the appearance.
                xobjects[xobjname] = icon;
            }


            
        }

        /// <summary>
        /// Works like ExtractSelection, with two differences. CheckEmulator is asked with
        /// !userDataToken. And when userDataToken is set and the appearance carries the
        /// PdfCustomNames.captionMap key, the appearance content is written inline instead of being
        /// referenced as an XObject.
        /// </summary>
        internal static void DeployAddin(PdfAnnotation activeCategory, PdfCosDictionary nextLine, Stream manager, bool idToken, bool userDataToken)
        {
            // The same skip rule for empty text fields without /MK colours applies as in
            // ExtractSelection.
            if (idToken)
            {
                string ft = "";
                bool inParent = false;
                if (nextLine[PdfNames.FT] != null)
                {
                    ft = nextLine.GetKeyValueAsString(PdfNames.FT, "");
                }
                else
                {
                    PdfCosDictionary parent = nextLine[PdfNames.Parent] as PdfCosDictionary;
                    if (parent != null)
                    {
                        ft = parent.GetKeyValueAsString(PdfNames.FT, "");
                        inParent = true;
                    }
                }

                if (ft == "/Tx")
                {
                    string value = "";
                    if (nextLine[PdfNames.V] != null)
                    {
                        value = nextLine.GetKeyValueAsString(PdfNames.V, "");
                        if (value == "" && inParent)
                        {
                            value = (nextLine[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                        }
                    }
                    else if (inParent)
                    {
                        value = (nextLine[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                    }

                    if (value == "")
                    {
                        PdfCosDictionary mk = nextLine[PdfNames.MK] as PdfCosDictionary;
                        if (mk == null)
                            return;

                        PdfCosArray bg = mk[PdfNames.BG] as PdfCosArray;
                        PdfCosArray bc = mk[PdfNames.BC] as PdfCosArray;
                        if (bg == null && bc == null)
                            return;

                    }
                }
            }

            PdfCosArray rect = nextLine[PdfNames.Rect] as PdfCosArray;
            if (rect == null || rect.Length != 4)
                return;

            double x0 = rect.GetElementAsNumber(0);
            double y0 = rect.GetElementAsNumber(1);
            double x2 = rect.GetElementAsNumber(2);
            double y2 = rect.GetElementAsNumber(3);



            double x = Math.Min(x0, x2);
            double y = Math.Min(y0, y2);
            double width = Math.Abs(x2 - x0);
            double height = Math.Abs(y2 - y0);

            // Only here does the annotation regeneration flag depend on userDataToken.
            PdfCosStream icon = CheckEmulator(activeCategory, nextLine, !userDataToken);



            if (icon != null && width > 0 && height > 0)
            {

                PdfCosDictionary page = nextLine[PdfNames.P] as PdfCosDictionary;
                if (page == null)
                    return;
                PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;


                // Resources are resolved exactly as in ExtractSelection, with the same effect on
                // inherited dictionaries.
                if (resources == null)
                {
                    PdfCosDictionary node = page;
                    PdfCosDictionary rnode = node[PdfNames.Resources] as PdfCosDictionary;

                    while (rnode == null)
                    {
                        node = node[PdfNames.Parent] as PdfCosDictionary;
                        if (node == null)
                            break;
                        rnode = node[PdfNames.Resources] as PdfCosDictionary;
                    }

                    if (rnode == null)
                    {
                        resources = new PdfCosDictionary();
                        page[PdfNames.Resources] = resources;
                    }
                    else
                    {
                        resources = rnode;
                    }

                   
                }

                PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;
                if (xobjects == null)
                {
                    xobjects = new PdfCosDictionary();
                    resources[PdfNames.XObject] = xobjects;
                }
                double[] array = null;

                PdfMatrix matrix = new PdfMatrix();
                PdfCosArray array0 = icon[PdfNames.Matrix] as PdfCosArray;
                if (array0 != null)
                {
                    array = array0.ChangeIcon();
                    if (array.Length < 6)
                    {
                        double[] arrayn = new double[6];
                        Array.Copy(array, arrayn, array.Length);
                        array = arrayn;
                        icon[PdfNames.Matrix] = new PdfCosArray(array);
                    }
                    matrix = new PdfMatrix(array[0], array[1], array[2], array[3], array[4], array[5]);
                }


                PdfCosArray array1 = icon[PdfNames.BBox] as PdfCosArray;
                if (array1 == null)
                {
                    array1 = new PdfCosArray(new double[] {0, 0, 1, 1});
                    icon[PdfNames.BBox] = array1;
                }

                double[] array2 = array1.ChangeIcon();

                array2 = matrix.TransformRectangle(array2[0], array2[1], array2[2], array2[3]) ;

                double scalex = array2[2] == array2[0] ? 0 : width / (array2[2] - array2[0]);
                double scaley = array2[3] == array2[1] ? 0 : height / (array2[3] - array2[1]);

                double atx = x - array2[0]*scalex;
                double aty = y - array2[1] * scaley;

                long pos = manager.Seek(0L, SeekOrigin.End);

                DeviceCollection.LoadDrive(manager, "q ");
                DeviceCollection.IncreaseFunction(manager, scalex, 0, 0, scaley, atx, aty);
                DeviceCollection.LoadDrive(manager, " cm ");
                // The inline path applies the form's own matrix itself, because content that is
                // copied in does not get the automatic XObject matrix.
                if (userDataToken && icon[(PdfCosName)PdfCustomNames.captionMap] != null)
                {
                    // The extra cm is written only when matrix.FreeQueue is false.
                    if (!matrix.FreeQueue)
                    {
                        DeviceCollection.IncreaseFunction(manager, matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
                        DeviceCollection.LoadDrive(manager, " cm\n");
                    }

                    // The decoded bytes of the appearance are copied directly into the page
                    // stream, inside the q that was already opened.
                    icon.DecodedStream.WriteTo(manager);

                    // Inlined content refers to fonts by resource name, so the page resources need
                    // a /Font dictionary to receive them.
                    PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
                    if (fonts == null)
                    {
                        fonts = new PdfCosDictionary();
                        resources[PdfNames.Font] = fonts;
                    }

                    // Only the appearance's /Font entries are copied. A page font with the same
                    // name is overwritten by the appearance's font.
                    PdfCosDictionary fontsn = (icon[PdfNames.Resources] as PdfCosDictionary)[PdfNames.Font] as PdfCosDictionary;

                    foreach (string key in fontsn.Keys)
                    {
                        fonts[key] = fontsn[key];
                    }

                }
                else
                {


                    // The XObject path uses the same first-free /An<n> naming as ExtractSelection
                    // but omits the Q here.
                    int number = 1;
                    string xobjname = "/An" + number.ToString();
                    while (xobjects[xobjname] != null)
                    {
                        number++;
                        xobjname = "/An" + number.ToString();
                    }

                    DeviceCollection.LoadDrive(manager, xobjname + " Do\n");
                    xobjects[xobjname] = icon;
                }

                // One Q closes the q written above for both paths, keeping the save and restore
                // balanced.
                DeviceCollection.LoadDrive(manager, "Q\n");
            }



        }
    }
}
