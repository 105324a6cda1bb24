/*
 * Maps form-field dictionaries to typed field objects and draws widget appearances into page
 * content. GetFieldType and FormatDomain pick the field class from /FT and /Ff. CleanAspect walks
 * a /Kids tree recursively and adds one field per terminal node. Other helpers split a field from
 * its widget (SaveAddin), rebuild or flatten a dotted name hierarchy (UnregisterNetwork,
 * DisconnectBitmap), and look up inherited /DA text and /DR fonts (OrderPane, CloseConfig).
 * AddPlugin picks a widget's normal appearance stream, which ExitDockingPane and CheckGroup then
 * place over the widget /Rect in a page content stream. AddMenu swaps a font for one that can
 * render the given text, caching the result in the caller's dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class DeploymentService
    {
        /// <summary>
        /// Single-bit masks tested against the /Ff integer in GetFieldType: 65536 is 1&lt;&lt;16,
        /// 32768 is 1&lt;&lt;15, 131072 is 1&lt;&lt;17. A /Btn field with the PushButtonFlag bit
        /// set is a push button whatever RadioFlag holds. ComboFlag separates combo boxes from list
        /// boxes among /Ch fields.
        /// </summary>
        private const int PushButtonFlag = 65536;
        private const int RadioFlag = 32768;
        private const int ComboFlag = 131072;

        /// <summary>
        /// Codes compared in AddMenu against the value returned by OutlineTree.SaveAddin for the
        /// text. Each nonzero code chooses a different replacement-font branch, and
        /// PathTypeNotExist leaves the font unchanged.
        /// </summary>
        private const int PathTypeNotExist = 0;
        private const int PathTypeOpenType = 1;
        private const int PathTypeHanYangSystems = 2;
        private const int PathTypeSinoType = 3;
        private const int PathTypeKozMinPro = 4;

        public DeploymentService()
        {

        }



        /// <summary>
        /// Returns the widget dictionary for a field. When the field has no /Kids, has /Subtype
        /// /Widget and has no /FT, it is a bare widget and is returned itself through an as-cast to
        /// PdfCosDictionaryContainer, which gives null for any other dictionary type. Any other
        /// input is split into two parts. A new widget (/Type /Annot, /Subtype /Widget, /Parent
        /// pointing back to the field) becomes the only entry of a fresh /Kids array, and the
        /// widget-level keys move from the field to it.
        /// </summary>
        internal static PdfCosDictionary SaveAddin(PdfCosDictionary field)
        {
            // Both values are read with an empty-string default, so an absent key compares equal
            // to "" in the test below.
            string subType = field.SavePage("/Subtype", "");
            string fieldType = field.SavePage("/FT", "");

            PdfCosDictionary container = null;
            PdfCosArray kidsArray = field[PdfNames.Kids] as PdfCosArray;
            if (kidsArray == null && subType == "/Widget" && fieldType == "")
            {
                container = field as PdfCosDictionaryContainer;
            }
            else
            {
                kidsArray = new PdfCosArray();

                field[PdfNames.Kids] = kidsArray;

                container = new PdfCosDictionaryContainer();
                container[PdfNames.Type] = PdfNames.Annot;

                container[PdfNames.Subtype] = PdfNames.Widget;

                container[PdfNames.Parent] = field;

                kidsArray.Add(container);

                // /Type and /Subtype were just set on the container. If the field carries either
                // key, MoveEntry overwrites the container's value with the field's and removes the
                // key from the field.
                MoveEntry("/Type", field, container);
                MoveEntry("/Subtype", field, container);

                // Moves the rectangle, appearance, actions, appearance state, flags, appearance
                // characteristics, border style and page reference. This leaves field-level data
                // such as /FT, /T and /V on the field and the visual and annotation data on the
                // widget.
                MoveEntry("/Rect", field, container);
                MoveEntry("/AP", field, container);
                MoveEntry("/A", field, container);
                MoveEntry("/AA", field, container);
                MoveEntry("/AS", field, container);
                MoveEntry("/F", field, container);
                MoveEntry("/MK", field, container);
                MoveEntry("/BS", field, container);
                MoveEntry("/P", field, container);

            }

            return container;
        }
        /// <summary>
        /// Moves an entry from source to target only when the source has it. An absent key leaves
        /// both dictionaries unchanged, so calling it for keys a field may lack is harmless.
        /// </summary>
        private static void MoveEntry(string key, PdfCosDictionary source, PdfCosDictionary target)
        {
            PdfCosObject obj = source[key];
            if (obj != null)
            {
                // The source entry is set to null before the target gets the object, so the object
                // ends up under the key in the target only.
                source[key] = null;
                target[key] = obj;
            }
        }

        /// <summary>
        /// Returns the default-appearance (/DA) string for a field, inheriting it from the nearest
        /// ancestor that has a non-empty one. It returns "" when no dictionary in the chain has
        /// one. For example, a widget with no /DA under a parent with /DA returns the parent's
        /// string.
        /// </summary>
        internal static string OrderPane(PdfCosDictionary field)
        {

            PdfCosDictionary parent = field[PdfNames.Parent] as PdfCosDictionary;
            string value = field.SavePage("/DA", "");

            // An empty /DA is treated the same as a missing one, so the walk continues past
            // ancestors whose /DA is "".
            while (value == "" && parent != null)
            {
                value = parent.SavePage("/DA", "");

                // Stops when a dictionary names itself as /Parent, which would otherwise repeat
                // the same lookup forever.
                if (parent == parent[PdfNames.Parent])
                    break;

                parent = parent[PdfNames.Parent] as PdfCosDictionary;
            }

            return value;

        }



        /// <summary>
        /// Finds the font dictionary for a resource name such as "/Helv". It looks first in the
        /// widget's /AP /N /Resources /Font. Next it walks the field and its ancestors' /DR /Font,
        /// trying fontName, then "/Helv", then "/Helvetica". As a last resort it builds a Type1
        /// dictionary for a few known names. A font found on an ancestor is also copied into the
        /// field's own /DR /Font under fontName, so later lookups find it directly. The result is
        /// null for unknown names with no resource.
        /// </summary>
        internal static PdfCosDictionary CloseConfig(PdfCosDictionary field, string fontName)
        {
            PdfCosDictionary pdfFont = null;

            PdfCosDictionary ap = field[PdfNames.AP] as PdfCosDictionary;
            if (ap != null)
            {
                PdfCosDictionary n = ap[PdfNames.N] as PdfCosDictionary;
                if (n != null)
                {
                    PdfCosDictionary resources = n[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
                        if (fonts != null)
                        {
                            pdfFont = fonts[fontName] as PdfCosDictionary;
                        }
                    }
                }
            }

            // Fallback names tried in order. The do-while visits each index once, so at most three
            // /DR searches run.
            string[] fontNames = { fontName, "/Helv", "/Helvetica" };


            int i = 0;

            // Becomes true once the search has moved from the field to any ancestor. It marks a
            // font found above the field, which is then copied down. It stays true for later
            // fallback names too.
            bool fontCreated = false;

            do
            {
                PdfCosDictionary current = field;

                if (pdfFont == null)
                {
                    // Tracks dictionaries already visited so a /Parent cycle ends the walk instead
                    // of looping.
                    HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();

                    while (current != null)
                    {
                        bool added = visited.Add(current);

                        PdfCosDictionary drResources = current[PdfNames.DR] as PdfCosDictionary;
                        if (drResources != null)
                        {
                            PdfCosDictionary fonts = drResources[PdfNames.Font] as PdfCosDictionary;
                            if (fonts != null)
                            {
                                // OrderDockingPane is called with the candidate name and a null
                                // second argument, and its result is cast-tested by the null check
                                // below.
                                pdfFont = fonts.OrderDockingPane(fontNames[i], null);
                            }
                        }


                        if (pdfFont != null)
                            break;



                        // Climbs to the parent after the current level failed. For example, with
                        // fontName "/F1" on a field whose parent's /DR has only "/Helv": index 0
                        // fails at both levels, index 1 finds "/Helv" at the parent, and the font
                        // is then stored on the field as "/F1".
                        current = current[PdfNames.Parent] as PdfCosDictionary;
                        fontCreated = true;


                        // When current is null, Contains returns false, and the while condition
                        // ends the loop on the next check.
                        if (visited.Contains(current))
                            break;
                    }
                }

                if (pdfFont != null)
                    break;

                i++;
            } while (i != fontNames.Length);


            // Nothing was found anywhere. Only Helvetica-like or Courier names get a newly built
            // dictionary, and that dictionary is returned without being added to any /DR.
            if (pdfFont == null)
            {
                // Arial names map to the standard Helvetica base font, with Type1 subtype and
                // WinAnsiEncoding.
                if (fontName == "/Arial" || fontName == "/ArialMT" || fontName == "/Helv" || fontName == "/Helvetica")
                {
                    pdfFont = new PdfCosDictionaryContainer();
                    pdfFont[PdfNames.Type] = PdfNames.Font;
                    pdfFont[PdfNames.Subtype] = PdfNames.Type1;
                    pdfFont[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;

                    pdfFont[PdfNames.BaseFont] = PdfNames.Helvetica;
                }
                else if (fontName == "/Cour" || fontName == "/Courier")
                {
                    pdfFont = new PdfCosDictionaryContainer();
                    pdfFont[PdfNames.Type] = PdfNames.Font;
                    pdfFont[PdfNames.Subtype] = PdfNames.Type1;
                    pdfFont[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;

                    pdfFont[PdfNames.BaseFont] = PdfNames.Courier;
                }
            }
            else if (fontCreated)
            {
                PdfCosDictionary drResources;

                // Creates /DR and /DR /Font on the field when absent, so the copied font has a
                // place to go.
                drResources = field[PdfNames.DR] as PdfCosDictionary;
                if (drResources == null)
                {
                    drResources = new PdfCosDictionary();

                    field[PdfNames.DR] = drResources;
                }

                PdfCosDictionary fonts = drResources[PdfNames.Font] as PdfCosDictionary;
                if (fonts == null)
                {
                    fonts = new PdfCosDictionary();

                    drResources[PdfNames.Font] = fonts;
                }

                // Stored under the requested name, not the fallback name it was found under, so
                // the field's /DA reference resolves locally.
                fonts[fontName] = pdfFont;

            }

            return pdfFont;
        }







        /// <summary>
        /// Builds a flattened copy of a field with inherited data merged in from its ancestors,
        /// stopping before root. The copy's /T becomes the fully qualified dotted name. For
        /// example, field "city" under "address" under "form" (none of them root) gives
        /// "form.address.city". Ancestor keys missing from the copy are added, and ancestor /AA
        /// actions are merged into the copy's /AA. The method returns null when neither the field
        /// nor any visited ancestor has /FT. A null field also returns null.
        /// </summary>
        internal static PdfCosDictionary DisconnectBitmap(PdfCosDictionary field, PdfCosDictionary root)
        {
            if (field == null)
                return null;

            // The copy is built with the PdfCosDictionaryContainer constructor, and its /Parent is
            // cleared at once, so the result stands apart from the tree.
            PdfCosDictionary clone = new PdfCosDictionaryContainer(field);

            clone[PdfNames.Parent] = null;

            string fieldName = field.SavePage("/T", "");

            string fType = field.SavePage("/FT", "");

            // The walk starts at the parent because the field's own /T and /FT were already read
            // above.
            PdfCosDictionary nextFeld = field[PdfNames.Parent] as PdfCosDictionary;


            // Guards against /Parent cycles. When the next parent was already visited the loop
            // ends.
            HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();


            while (nextFeld != null )
            {
                bool added = visited.Add(nextFeld);

                if (nextFeld == root)
                    break;

                // /FT comes from the closest ancestor that defines it, unless the field itself has
                // one.
                if (fType == "")
                {
                    fType = nextFeld.SavePage("/FT", "");
                }

                {
                    string nextFieldName = nextFeld.SavePage("/T", "");

                    // An unnamed ancestor gets a random GUID segment so the dotted name keeps one
                    // segment per level. The copy's /Parent is then set to a string holding that
                    // GUID.
                    if (nextFieldName == "")
                    {
                        nextFieldName = Guid.NewGuid().ToString();

                        clone[PdfNames.Parent] = new PdfCosString(nextFieldName);
                    }

                    // The ancestor name is prepended. When the name so far is empty, the ancestor
                    // name is used alone, which avoids a leading dot.
                    fieldName = fieldName != "" ? nextFieldName + '.' + fieldName : nextFieldName;

                    foreach (string attr in nextFeld.Keys)
                    {
                        string k = attr;
                        if (k == "/Kids" || k == "/Parent")
                            continue;

                        // Hierarchy keys were skipped above. Any other key the copy lacks is
                        // filled with the ancestor's object passed through NavigateAddin.
                        if (clone[k] == null)
                        {
                            clone[k] = nextFeld[k].NavigateAddin();
                        }
                        else
                        {
                            // For a key the copy already has, the ancestor's /AA entries are
                            // copied into the copy's /AA. An action name present in both ends up
                            // with the ancestor's entry. The merge runs whenever the ancestor has
                            // /AA, not only on the /AA key itself.
                            if (k == "/AA" || nextFeld[PdfNames.AA] != null)
                            {
                                PdfCosDictionary widgetAA = clone[PdfNames.AA] as PdfCosDictionary;
                                if (widgetAA == null)
                                    widgetAA = new PdfCosDictionary();

                                PdfCosDictionary oAa = nextFeld[PdfNames.AA] as PdfCosDictionary;
                                foreach (string aName in oAa.Keys)
                                {
                                    widgetAA[aName] = oAa[aName].NavigateAddin();
                                }

                                if (widgetAA.Count > 0)
                                    clone[PdfNames.AA] = widgetAA;
                            }
                        }

                    }
                }

                nextFeld = nextFeld[PdfNames.Parent] as PdfCosDictionary;
                if (visited.Contains(nextFeld))
                    nextFeld = null;
            }



            // A chain with no /FT is not treated as a form field, and null is returned instead of
            // the copy.
            if (fType != "")
            {
                clone[PdfNames.T] = (new PdfCosString(fieldName));
            }
            else
            {
                clone = null;
            }

            return clone;

        }


        /// <summary>
        /// Walks a /Kids array and adds a PdfField to fields for each terminal field. An entry
        /// recurses when its own /Kids holds further fields. When the first kid is a /Widget with
        /// no /T, or is not a dictionary, the entry is itself the terminal field. Only the first
        /// kid is inspected for this choice. Non-dictionary entries in kidsArray are skipped.
        /// </summary>
        internal static void CleanAspect(PdfCosArray kidsArray, PdfFieldCollection fields, bool resourcesOfAPStreamNotUsed)
        {
            int i = 0;

            while (i < kidsArray.Length)
            {
                PdfCosDictionary widget = kidsArray[i] as PdfCosDictionary;
                if (widget != null)
                {
                    bool hasChildrenWidgets = false;

                    // An empty or missing /Kids means the entry has no children and is handled as
                    // a terminal field.
                    PdfCosArray childrenWidgets = widget[PdfNames.Kids] as PdfCosArray;

                    if (childrenWidgets != null && childrenWidgets.Length > 0)
                        hasChildrenWidgets = true;

                    if (hasChildrenWidgets)
                    {
                        PdfCosDictionary w = childrenWidgets[0] as PdfCosDictionary;
                        if (w != null)
                        {
                            string subType = w.SavePage("/Subtype", "");

                            string w_t = w.SavePage("/T", "");
                            // A nameless widget kid means the kids are this field's widgets, not
                            // subfields, so no recursion happens at this level.
                            if (subType == "/Widget" && w_t.Length == 0)
                            {
                                hasChildrenWidgets = false;
                            }
                        }
                        else
                        {
                            hasChildrenWidgets = false;
                        }
                    }



                    // Recursion passes the same collection and flag down, so fields at every depth
                    // land in one collection.
                    if (hasChildrenWidgets)
                        CleanAspect(childrenWidgets, fields, resourcesOfAPStreamNotUsed);
                    else
                    {
                        // isNew is false because these dictionaries come from an existing tree.
                        PdfField field = FormatDomain(widget, false, resourcesOfAPStreamNotUsed);
                        fields.FormatDomain(field);
                    }
                }
                i++;
            }

            
        }

        /// <summary>
        /// Turns a dotted /T into a chain of parent nodes and returns the top one. For "a.b.c", the
        /// field's /T becomes "c", a new node "b" gets Kids [field], and a new node "a" gets Kids
        /// [b] and is returned. A name without dots returns the field itself, with /T rewritten to
        /// the same value.
        /// </summary>
        internal static PdfCosDictionary UnregisterNetwork(PdfCosDictionary field)
        {
            string[] fieldNames = field.SavePage("/T", "").Split('.');

            PdfCosDictionary child = field;
            // The last segment stays on the field. Split on an empty /T gives one empty segment,
            // so /T becomes "" and the loop does not run.
            field[PdfNames.T] = new PdfCosString(fieldNames[fieldNames.Length - 1]);

            // Runs from the second-to-last segment up to the first, creating each parent, linking
            // it both ways with the child, and moving up.
            for (int i = fieldNames.Length - 2; i >= 0; i--)
            {
                PdfCosDictionary parentNode = new PdfCosDictionaryContainer();
                parentNode[PdfNames.T] = new PdfCosString(fieldNames[i]);

                child[PdfNames.Parent] = parentNode;


                PdfCosArray kids = new PdfCosArray();
                kids.Add(child);


                parentNode[PdfNames.Kids] = kids;

                child = parentNode;
            }

            return child;
        }



        /// <summary>
        /// Creates the PdfField subclass that matches the dictionary's type. When the dictionary's
        /// own /FT and /Ff give Unknown, the immediate parent's /T, /FT and /Ff are used, which
        /// handles a widget kid that carries none of them. The parent's name then replaces the
        /// widget's name. Non-breaking spaces in the name become "€", and an empty name becomes a
        /// random GUID, so every returned field has a non-empty name.
        /// </summary>
        internal static PdfField FormatDomain(PdfCosDictionary fieldDictionary, bool isNew, bool resourcesOfAPStreamNotUsed)
        {
            string fieldName = fieldDictionary.SavePage("/T", "");
            string fType = fieldDictionary.SavePage("/FT", "");
            int fFlag = fieldDictionary.UncheckCondition("/Ff", 0);

            PdfFieldType fieldType = GetFieldType(fType, fFlag);


            // Only one level is consulted. A grandparent's type is not inherited here.
            if (fieldType == PdfFieldType.Unknown )
            {
                if(fieldDictionary[PdfNames.Parent]!=null)
                {
                    PdfCosDictionary parent = fieldDictionary[PdfNames.Parent] as PdfCosDictionary;
                    if (parent != null)
                    {
                        fieldName = parent.SavePage("/T", "");
                        fType = parent.SavePage("/FT", "");
                        fFlag = parent.UncheckCondition("/Ff", 0);

                        fieldType = GetFieldType(fType, fFlag);
                    }
                }
                
            }




            fieldName = fieldName.Replace("\u00A0", "€");

            if (fieldName == "")
            {
                fieldName = Guid.NewGuid().ToString();
            }


            PdfField field = null;
            // Unknown still produces a base PdfField, so null is returned only for an enum value
            // outside the listed cases.
            switch (fieldType)
            {
                case PdfFieldType.TextBox:
                    field = new PdfTextBoxField(fieldName, fieldDictionary, isNew, resourcesOfAPStreamNotUsed);
                    break;
                case PdfFieldType.PushButton:
                    field = new PdfPushButtonField(fieldName, fieldDictionary, isNew, resourcesOfAPStreamNotUsed);
                    break;
                case PdfFieldType.CheckBox:
                    field = new PdfCheckBoxField(fieldName, fieldDictionary, isNew, resourcesOfAPStreamNotUsed);
                    break;
                case PdfFieldType.RadioButton:
                    field = new PdfRadioButtonField(fieldName, fieldDictionary, isNew, resourcesOfAPStreamNotUsed);
                    break;
                case PdfFieldType.ComboBox:
                    field = new PdfComboBoxField(fieldName, fieldDictionary, isNew, resourcesOfAPStreamNotUsed);
                    break;
                case PdfFieldType.ListBox:
                    field = new PdfListBoxField(fieldName, fieldDictionary, isNew, resourcesOfAPStreamNotUsed);
                    break;
                case PdfFieldType.Signature:
                    field = new PdfSignatureField(fieldName, fieldDictionary, isNew, resourcesOfAPStreamNotUsed);
                    break;
                case PdfFieldType.Unknown:
                    field = new PdfField(fieldName, fieldDictionary, isNew, resourcesOfAPStreamNotUsed);
                    break;
                default:
                    break;
            }
            return field;
        }

        /// <summary>
        /// Classifies a field from its /FT and /Ff. The checks are separate ifs, but their
        /// conditions exclude each other, so at most one applies. Examples: /Btn with Ff 65536 is a
        /// push button, /Btn with 32768 is a radio button, /Btn with 98304 (both bits) is still a
        /// push button, /Btn with 0 is a check box, /Ch with 131072 is a combo box, /Ch with 0 is a
        /// list box. Any other /FT, including empty, is Unknown.
        /// </summary>
        private static PdfFieldType GetFieldType(string fType, int fFlag)
        {
            PdfFieldType fieldType = PdfFieldType.Unknown;

            if (fType == "/Tx")
            {
                fieldType = PdfFieldType.TextBox;
            }

            if (fType == "/Btn")
            {
                if ((fFlag & PushButtonFlag) == PushButtonFlag)
                    fieldType = PdfFieldType.PushButton;


            }

            // Check box is the /Btn case with neither push-button nor radio bit set.
            if (fType == "/Btn" && (fFlag & PushButtonFlag) != PushButtonFlag && (fFlag & RadioFlag) != RadioFlag)
            {
                fieldType = PdfFieldType.CheckBox;
            }

            if (fType == "/Btn" && (fFlag & PushButtonFlag) != PushButtonFlag && (fFlag & RadioFlag) == RadioFlag)
            {
                fieldType = PdfFieldType.RadioButton;
            }

            // For /Ch, only the combo bit decides between combo box and list box.
            if (fType == "/Ch" && (fFlag & ComboFlag) == ComboFlag)
            {
                fieldType = PdfFieldType.ComboBox;
            }

            if (fType == "/Ch" && (fFlag & ComboFlag) != ComboFlag)
            {
                fieldType = PdfFieldType.ListBox;
            }

            if (fType == "/Sig")
            {
                fieldType = PdfFieldType.Signature;
            }
            return fieldType;
        }

        /// <summary>
        /// Returns the font to use for text, replacing cachedFont when OutlineTree.SaveAddin
        /// reports that the text needs a different kind of font. Replacements are stored in
        /// resourceMgr under "Font:"-prefixed keys, so repeated calls with the same dictionary
        /// reuse one instance. Null or empty text, PathTypeNotExist, unknown codes and every branch
        /// that cannot load a replacement return cachedFont unchanged.
        /// </summary>
        internal static PdfFont AddMenu(PdfFont cachedFont, string text, Dictionary<string, object> resourceMgr)
        {
            PdfFont outputFont = cachedFont;

            if (!string.IsNullOrEmpty(text))
            {
                // The returned code selects one of the replacement strategies below.
                int pathType = OutlineTree.SaveAddin(text);

                switch (pathType)
                {
                    case PathTypeNotExist:
                        {
                            break;
                        }
                    case PathTypeOpenType:
                        {

                            // Standard fonts are replaced by a TrueType font loaded by name. The
                            // TrueType branch further down runs only when cachedFont is not a
                            // standard font.
                            PdfStandardFont stdFont = cachedFont as PdfStandardFont;
                            if (stdFont != null)
                            {
                                string  fontName = "Arial";

                                // Maps the standard face to a system font name. Faces not listed
                                // keep the default set just above.
                                switch (stdFont.FontFace)
                                {
                                    case PdfStandardFontFace.Helvetica:
                                        fontName = "Arial";
                                        break;
                                    case PdfStandardFontFace.Courier:
                                        fontName = "Courier New";
                                        break;
                                    case PdfStandardFontFace.TimesRoman:
                                        fontName = "Times New Roman";
                                        break;
                                    default:
                                        break;
                                }


                                // Reuses a font already loaded under this name. The cached
                                // instance is returned as stored.
                                if (resourceMgr.ContainsKey("Font:" + fontName))
                                {
                                    outputFont = resourceMgr["Font:" + fontName] as PdfTrueTypeFont;
                                    break;
                                }

                                // A null stream means the font could not be obtained. The break
                                // then leaves outputFont as cachedFont.
                                Stream stream = OtfParser.UnregisterNetwork(fontName, 0);
                                if (stream == null)
                                    break;

                                // The new font takes the size of the font it replaces before it is
                                // cached.
                                outputFont = new PdfTrueTypeFont(stream, 0, 10, true, true);
                                outputFont.Size = cachedFont.Size;

                                stream = null;

                                resourceMgr["Font:" + fontName] = outputFont;
                                break;
                            }



                            // A TrueType font is replaced only when its ReplaceEditor flag is set.
                            // Otherwise the original is kept.
                            PdfTrueTypeFont trueTypeFont = cachedFont as PdfTrueTypeFont;
                            if (trueTypeFont == null)
                                break;

                            if (!trueTypeFont.ReplaceEditor)
                                break;

                            // The cache key is the font's AllocateCommand value, so TrueType fonts
                            // with the same value share one replacement.
                            if (resourceMgr.ContainsKey("Font:" + trueTypeFont.AllocateCommand))
                            {
                                outputFont = resourceMgr["Font:" + trueTypeFont.AllocateCommand] as PdfTrueTypeFont;
                                break;
                            }

                            // The replacement is the result of NavigateAddin on the original and
                            // is cached before returning.
                            outputFont = trueTypeFont.NavigateAddin();

                            resourceMgr["Font:" + trueTypeFont.AllocateCommand] = outputFont;

                            break;
                        }
                    // The three remaining cases share one pattern. Keep cachedFont when its
                    // RemoveVector is a PaneManager. Otherwise return the TemplateToken cached
                    // under the case's fixed key, or create one from a PaneFactory field and
                    // cachedFont's size and cache it.
                    case PathTypeSinoType:
                        {
                            // The is-test alone already excludes null, so the extra null test does
                            // not change the result.
                            if(cachedFont.RemoveVector != null && cachedFont.RemoveVector is PaneManager)
                            {
                                outputFont = cachedFont;
                                break; 
                            }

                            if (resourceMgr.ContainsKey("Font:SinoTypeSongLight"))
                            {
                                outputFont = resourceMgr["Font:SinoTypeSongLight"] as TemplateToken;
                                break;
                            }

                            outputFont = new TemplateToken(PaneFactory.filterEnabled, cachedFont.Size);
                            resourceMgr["Font:SinoTypeSongLight"] = outputFont;

                            break;
                        }
                    case PathTypeKozMinPro:
                        {
                            if (cachedFont.RemoveVector != null && cachedFont.RemoveVector is PaneManager)
                            {
                                outputFont = cachedFont;
                                break;
                            }
                            if (resourceMgr.ContainsKey("Font:KozMinProVIRegular"))
                            {
                                outputFont = resourceMgr["Font:KozMinProVIRegular"] as TemplateToken;
                                break;
                            }

                            outputFont = new TemplateToken(PaneFactory.handlerSet, cachedFont.Size);
                            resourceMgr["Font:KozMinProVIRegular"] = outputFont;

                            break;
                        }
                    case PathTypeHanYangSystems:
                        {
                            if (cachedFont.RemoveVector != null && cachedFont.RemoveVector is PaneManager)
                            {
                                outputFont = cachedFont;
                                break;
                            }
                            if (resourceMgr.ContainsKey("Font:HanyangSystemsGothicMedium"))
                            {
                                outputFont = resourceMgr["Font:HanyangSystemsGothicMedium"] as TemplateToken;
                                break;
                            }

                            outputFont = new TemplateToken(PaneFactory.currentLog, cachedFont.Size);
                            resourceMgr["Font:HanyangSystemsGothicMedium"] = outputFont;

                            break;
                        }
                    
                    default:
                        break;
                }
            }


            return outputFont;
        }

        /// <summary>
        /// Returns a widget's normal appearance stream, or null. When /AP is missing and an
        /// annotation object is supplied, the annotation is asked to produce one through
        /// UncheckCondition, and /AP is read again. When /AS names a state, that entry of /N is
        /// used instead of /N itself. For example, /AS /Yes selects /N /Yes. The returned stream
        /// gets /Subtype /Form so it can be drawn as a form XObject.
        /// </summary>
        internal static PdfCosStream AddPlugin(PdfAnnotation annotation, PdfCosDictionary handle, bool resourcesOfAPStreamNotUsed)
        {
            PdfCosStream imageStream = null;
            PdfCosDictionary ap = handle[PdfNames.AP] as PdfCosDictionary;
            if (ap == null)
            {
                if (annotation != null)

                {
                    annotation.UncheckCondition(resourcesOfAPStreamNotUsed);
                    ap = handle[PdfNames.AP] as PdfCosDictionary;
                }
            }

            if (ap != null)
            {
                PdfCosDictionary n = ap[PdfNames.N] as PdfCosDictionary;

                string aS = handle.GetKeyValueAsString(PdfNames.AS, "");

                // An /AS naming a missing state makes n null, and the method returns null.
                if (aS != "" && n != null)
                {
                    n = n[aS] as PdfCosDictionary;
                }

                // /N or the selected state must itself be a stream. A dictionary that is not a
                // stream gives null.
                imageStream = n as PdfCosStream;
            }

            if (imageStream != null)
            {
                imageStream[PdfNames.Subtype] = PdfNames.Form;
            }
            return imageStream;
        }

        /// <summary>
        /// Draws a widget's appearance into pageContentStream by registering it as a page XObject
        /// and appending a "q … cm /AnN Do Q" sequence. The widget /Rect sets where it goes. The
        /// appearance's transformed /BBox is scaled onto that rectangle. Missing /Rect, a /Rect
        /// without exactly four entries, a missing /P page, no appearance stream, or zero width or
        /// height make it return without drawing.
        /// </summary>
        internal static void ExitDockingPane(PdfAnnotation annotation, PdfCosDictionary handle, Stream pageContentStream, bool resourcesOfAPStreamNotUsed, bool savingAnnotations)
        {
            // With this flag set, an empty text field is skipped unless its /MK has a background
            // (/BG) or border colour (/BC). Such a widget would draw nothing visible from its
            // value.
            if (resourcesOfAPStreamNotUsed)
            {
                string fieldType = "";

                bool widgetProperties = false;

                // /FT is read from the widget or, when absent, from its parent. In the second case
                // widgetProperties records that /V may also live on the parent.
                if (handle[PdfNames.FT] != null)
                {
                    fieldType = handle.GetKeyValueAsString(PdfNames.FT, "");
                }
                else
                {
                    PdfCosDictionary parent = handle[PdfNames.Parent] as PdfCosDictionary;
                    if (parent != null)
                    {
                        fieldType = parent.GetKeyValueAsString(PdfNames.FT, "");
                        widgetProperties = true;
                    }

                }


                if (fieldType == "/Tx")
                {
                    string textString = "";
                    
                    // An empty own /V falls back to the parent's /V when the widget inherits from
                    // a parent.
                    if(handle[PdfNames.V]!=null)
                    {
                        textString = handle.GetKeyValueAsString(PdfNames.V, "");

                        if (textString == "" & widgetProperties)
                        {
                            textString = (handle[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                        }
                    }
                    else if(widgetProperties)
                    {
                        textString = (handle[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                    }                                        

                    if (textString == "")
                    {
                        PdfCosDictionary mkTextWidget = handle[PdfNames.MK] as PdfCosDictionary;
                        if (mkTextWidget == null)
                            return;

                        PdfCosArray background = mkTextWidget[PdfNames.BG] as PdfCosArray;
                        PdfCosArray borderColor = mkTextWidget[PdfNames.BC] as PdfCosArray;

                        if (background == null && borderColor == null)
                            return;
                    }

                }

            }

            // /Rect must hold exactly four numbers, the two corners.
            PdfCosArray widgetRect = handle[PdfNames.Rect] as PdfCosArray;
            if (widgetRect == null)
                return;
            if (widgetRect.Length != 4)
                return;

            double x0, y0, x1, y1;

            x0 = widgetRect.GetElementAsNumber(0);
            y0 = widgetRect.GetElementAsNumber(1);
            x1 = widgetRect.GetElementAsNumber(2);
            y1 = widgetRect.GetElementAsNumber(3);



            // Normalises corners given in any order. Rect [300 250 100 200] gives origin (100,
            // 200), width 200 and height 50.
            double tx = Math.Min(x0, x1);
            double ty = Math.Min(y0, y1);

            double sx = Math.Abs(x1 - x0);
            double sy = Math.Abs(y1 - y0);

            // AddPlugin always receives true here, independent of the caller's
            // resourcesOfAPStreamNotUsed.
            PdfCosStream imageStream = AddPlugin(annotation, handle, true);
            if (imageStream != null && sx > 0 && sy > 0)
            {

                PdfCosDictionary page = handle[PdfNames.P] as PdfCosDictionary;
                if (page == null)
                    return;

                // Page resources may be inherited from the page tree. The nearest ancestor with
                // /Resources is used and extended in place. A new dictionary is put on the page
                // only when no level has one.
                PdfCosDictionary pageResources = page[PdfNames.Resources] as PdfCosDictionary;

                if (pageResources == null)
                {
                    PdfCosDictionary p = page;

                    PdfCosDictionary pr = p[PdfNames.Resources] as PdfCosDictionary;
                    while (pr == null)
                    {
                        p = p[PdfNames.Parent] as PdfCosDictionary;
                        if (p == null)
                            break;

                        pr = p[PdfNames.Resources] as PdfCosDictionary;
                    }

                    if (pr == null)
                    {
                        pageResources = new PdfCosDictionary();
                        page[PdfNames.Resources] = pageResources;
                    }
                    else
                        pageResources = pr;

                }

                PdfCosDictionary widgetResources;

                widgetResources = pageResources[PdfNames.XObject] as PdfCosDictionary;
                if (widgetResources == null)
                {
                    widgetResources = new PdfCosDictionary();
                    pageResources[PdfNames.XObject] = widgetResources;
                }




                double[] matrix = null;

                PdfMatrix m = new PdfMatrix();


                // A /Matrix shorter than six numbers is padded with zeros and written back, so the
                // six-element PdfMatrix constructor has enough values. Without /Matrix, the
                // default-constructed PdfMatrix is used.
                PdfCosArray imageMatrix = imageStream[PdfNames.Matrix] as PdfCosArray;
                if (imageMatrix != null)
                {
                    matrix = imageMatrix.CloseStore();

                    if (matrix.Length < 6)
                    {
                        double[] t = new double[6];

                        Array.Copy(matrix, t, matrix.Length);

                        matrix = t;

                        imageStream[PdfNames.Matrix] = new PdfCosArray(matrix);

                    }

                    m = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

                }

                // A missing /BBox is set to the unit square [0 0 1 1] and stored on the stream.
                PdfCosArray boundingBox = imageStream[PdfNames.BBox] as PdfCosArray;
                if (boundingBox == null)
                {
                    boundingBox = new PdfCosArray(new double[] { 0, 0, 1, 1 });
                    imageStream[PdfNames.BBox] = boundingBox;
                }

                // The box is mapped through the appearance matrix to get the region the appearance
                // actually covers.
                double[] r = boundingBox.CloseStore();

                r = m.TransformRectangle(r[0], r[1], r[2], r[3]);

                // Scale factors that stretch the transformed box onto the widget rectangle. A
                // zero-width or zero-height box gives a scale of 0 instead of dividing by zero.
                // For example, a transformed box [0 0 100 25] with the 200 by 50 rectangle at
                // (100, 200) gives px=2, py=2, dx=100, dy=200.
                double px = r[2] == r[0] ? 0 : sx / (r[2] - r[0]);
                double py = r[3] == r[1] ? 0 : sy / (r[3] - r[1]);

                // The translation moves the box's lower-left corner, after scaling, to the
                // rectangle's lower-left corner.
                double dx = tx - r[0] * px;
                double dy = ty - r[1] * py;

                // Seeking to the end makes the drawing commands append after the existing page
                // content.
                long pos = pageContentStream.Seek(0, SeekOrigin.End);

                // The written text forms "q px 0 0 py dx dy cm", saving graphics state and setting
                // the placement matrix.
                PageContext.JoinDeployment(pageContentStream, "q ");
                PageContext.OrderPane(pageContentStream, new double[] { px, 0, 0, py, dx, dy });

                PageContext.JoinDeployment(pageContentStream, " cm ");


                // Chooses the first unused XObject name /An1, /An2, …; if /An1 and /An2 exist,
                // /An3 is used. This keeps existing page resources from being overwritten.
                int ind = 1;
                string xObjTxt = "/An" + ind.ToString();
                while (widgetResources[xObjTxt] != null)
                {
                    ind++;
                    xObjTxt = "/An" + ind.ToString();
                }

                PageContext.JoinDeployment(pageContentStream, xObjTxt + " Do Q\n");

                // The stream is registered under the same name the Do operator referenced, so the
                // content and resources stay consistent.
                widgetResources[xObjTxt] = imageStream;
            }

        }

        /// <summary>
        /// Same placement as ExitDockingPane, with two differences. AddPlugin gets
        /// !savingAnnotations. When savingAnnotations is set and the appearance has a
        /// PdfCustomNames.nextAddress entry, the appearance's decoded content is copied straight
        /// into the page stream instead of being referenced as an XObject. Otherwise it registers
        /// the next free /AnN XObject and emits "Do" followed by "Q" on its own.
        /// </summary>
        internal static void CheckGroup(PdfAnnotation annotation, PdfCosDictionary handle, Stream pageContentStream, bool resourcesOfAPStreamNotUsed, bool savingAnnotations)
        {
            if (resourcesOfAPStreamNotUsed)
            {
                string fieldType = "";

                bool widgetProperties = false;

                if (handle[PdfNames.FT] != null)
                {
                    fieldType = handle.GetKeyValueAsString(PdfNames.FT, "");
                }
                else
                {
                    PdfCosDictionary parent = handle[PdfNames.Parent] as PdfCosDictionary;
                    if(parent!=null)
                    {
                        fieldType = parent.GetKeyValueAsString(PdfNames.FT, "");
                        widgetProperties = true;
                    }
                    
                }


                if (fieldType == "/Tx")
                {
                    string textString = "";

                    if (handle[PdfNames.V] != null)
                    {
                        textString = handle.GetKeyValueAsString(PdfNames.V, "");

                        if (textString == "" & widgetProperties)
                        {
                            textString = (handle[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                        }
                    }
                    else if (widgetProperties)
                    {
                        textString = (handle[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                    }

                    if (textString == "")
                    {
                        PdfCosDictionary mkTextWidget = handle[PdfNames.MK] as PdfCosDictionary;
                        if (mkTextWidget == null)
                            return;

                        PdfCosArray background = mkTextWidget[PdfNames.BG] as PdfCosArray;
                        PdfCosArray borderColor = mkTextWidget[PdfNames.BC] as PdfCosArray;

                        if (background == null && borderColor == null)
                            return;
                    }

                }

            }

            PdfCosArray widgetRect =  handle[PdfNames.Rect] as PdfCosArray;
            if (widgetRect == null)
                return;
            if (widgetRect.Length != 4)
                return;

            double x0, y0, x1, y1;

            x0 = widgetRect.GetElementAsNumber(0);
            y0 = widgetRect.GetElementAsNumber(1);
            x1 = widgetRect.GetElementAsNumber(2);
            y1 = widgetRect.GetElementAsNumber(3);

            double tx = Math.Min(x0, x1);
            double ty = Math.Min(y0, y1);

            double sx = Math.Abs(x1 - x0);
            double sy = Math.Abs(y1 - y0);

            // When annotations are being saved, an annotation asked to build a missing /AP
            // receives false, not true.
            PdfCosStream imageStream = AddPlugin(annotation, handle, !savingAnnotations);
            if (imageStream != null && sx > 0 && sy > 0)
            {

                // The page comes from the widget's /P entry, and its /Resources, or an inherited
                // one, receives the new entries.
                PdfCosDictionary page = handle[PdfNames.P] as PdfCosDictionary;

                PdfCosDictionary pageResources = page[PdfNames.Resources] as PdfCosDictionary;

                if (pageResources == null)
                {
                    PdfCosDictionary p = page;

                    PdfCosDictionary pr = p[PdfNames.Resources] as PdfCosDictionary;
                    while (pr == null)
                    {
                        p = p[PdfNames.Parent] as PdfCosDictionary;
                        if (p == null)
                            break;

                        pr = p[PdfNames.Resources] as PdfCosDictionary;
                    }

                    if (pr == null)
                    {
                        pageResources = new PdfCosDictionary();
                        page[PdfNames.Resources] = pageResources;
                    }
                    else
                        pageResources = pr;

                }

                PdfCosDictionary widgetResources;

                widgetResources = pageResources[PdfNames.XObject] as PdfCosDictionary;
                if (widgetResources == null)
                {
                    widgetResources = new PdfCosDictionary();
                    pageResources[PdfNames.XObject] = widgetResources;
                }




                double[] matrix = null;

                PdfMatrix m = new PdfMatrix();


                PdfCosArray imageMatrix = imageStream[PdfNames.Matrix] as PdfCosArray;
                if (imageMatrix != null)
                {
                    matrix = imageMatrix.CloseStore();

                    if (matrix.Length < 6)
                    {
                        double[] t = new double[6];

                        Array.Copy(matrix, t, matrix.Length);

                        matrix = t;

                        imageStream[PdfNames.Matrix] = new PdfCosArray(matrix);

                    }

                    m = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

                }

                PdfCosArray boundingBox = imageStream[PdfNames.BBox] as PdfCosArray;
                if (boundingBox == null)
                {
                    boundingBox = new PdfCosArray(new double[] { 0, 0, 1, 1 });
                    imageStream[PdfNames.BBox] = boundingBox;
                }

                double[] r = boundingBox.CloseStore();

                r = m.TransformRectangle(r[0], r[1], r[2], r[3]);

                double px = r[2] == r[0] ? 0 : sx / (r[2] - r[0]);
                double py = r[3] == r[1] ? 0 : sy / (r[3] - r[1]);

                double dx = tx - r[0] * px;
                double dy = ty - r[1] * py;


                long pos = pageContentStream.Seek(0, SeekOrigin.End);

                PageContext.JoinDeployment(pageContentStream, "q ");
                PageContext.OrderPane(pageContentStream, new double[] { px, 0, 0, py, dx, dy });

                PageContext.JoinDeployment(pageContentStream, " cm ");

                // Inline path: the appearance's content is written between the q/cm already
                // emitted and a closing Q, so no XObject is registered.
                if (savingAnnotations)
                {
                    if (imageStream[PdfCustomNames.nextAddress] != null)
                    {
                        // When m.FormatDomain is false, the appearance's own matrix is emitted as
                        // a second cm. This reproduces the transform that Do would apply for an
                        // XObject.
                        if (!m.FormatDomain)
                        {
                            PageContext.OrderPane(pageContentStream, new double[] { m.M11, m.M12, m.M21, m.M22, m.TX, m.TY });
                            PageContext.JoinDeployment(pageContentStream, " cm\n");
                        }


                        // The decoded bytes of the appearance stream are copied as-is into the
                        // page content.
                        imageStream.DecodedStream.WriteTo(pageContentStream);

                        // Font resources named by the inlined content must be found on the page.
                        // Each font in the appearance's /Resources /Font is copied into the page
                        // /Font, replacing any page font of the same name.
                        PdfCosDictionary fonts = pageResources[PdfNames.Font] as PdfCosDictionary;

                        if (fonts == null)
                        {
                            fonts = new PdfCosDictionary();
                            pageResources[PdfNames.Font] = fonts;
                        }

                        PdfCosDictionary imageResources = imageStream[PdfNames.Resources] as PdfCosDictionary;

                        PdfCosDictionary imageFonts = imageResources != null ? imageResources[PdfNames.Font] as PdfCosDictionary : null;

                        if (imageFonts != null)
                            foreach (string fName in imageFonts.Keys)
                            {
                                fonts[fName] = imageFonts[fName];
                            }

                        // Closes the q opened above and returns, skipping the XObject path.
                        pageContentStream.WriteByte((byte)'Q');
                        pageContentStream.WriteByte((byte)'\n');
                        return;
                    }
                }

                // XObject path: the first free /AnN name is chosen as in ExitDockingPane.
                int ind = 1;
                string xObjTxt = "/An" + ind.ToString();
                while (widgetResources[xObjTxt] != null)
                {
                    ind++;
                    xObjTxt = "/An" + ind.ToString();
                }

                // Here "Do" and the closing "Q" are written separately, and the stream is
                // registered under the chosen name in between.
                PageContext.JoinDeployment(pageContentStream, xObjTxt + " Do\n");

                widgetResources[xObjTxt] = imageStream;

                pageContentStream.WriteByte((byte)'Q');
                pageContentStream.WriteByte((byte)'\n');

            }

        }


    }
}
