/*
 * Turns PDF form-field dictionaries into PdfField objects and paints widget appearances into page
 * content streams. CheckProcess walks a Kids tree and hands every terminal dictionary to
 * ChangeDialog, which classifies it with DetermineFieldType and builds the matching PdfField
 * subclass. Other helpers reshape field dictionaries: they split a field from its widget, build a
 * parent chain from a dotted name, flatten inherited keys into a copy, and resolve fonts from AP
 * and DR resources. GenerateRegistry and RemoveTreeNode get a widget's normal appearance through
 * JoinGroup, scale its BBox onto the widget Rect, and append a cm transform followed by either a
 * Do call or the inlined stream.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Media;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;

using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Forms;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Holds only static helpers that work on raw COS dictionaries. All of them share the same
    /// lookups: string values are read through ClearDialog with an empty-string default, and parent
    /// chains are followed through Parent until a null, a non-dictionary or a self-reference.
    /// </summary>
    class ControlProvider
    {
        public ControlProvider()
        {


        }

        

        /// <summary>
        /// Returns the widget annotation for a field dictionary. A field with no Kids, whose FT
        /// value is "Btn" and whose Ff value is empty, is its own widget; the cast gives null if
        /// that dictionary is not a PdfCosDictionaryContainer. Every other field gets a fresh
        /// widget child, and the listed keys move from the field to that widget.
        /// </summary>
        internal static PdfCosDictionary ReduceResource(PdfCosDictionary fieldDict)
        {
            string fName = fieldDict.ClearDialog("FT", "");
            string fTypeName = fieldDict.ClearDialog("Ff", "");
            PdfCosDictionaryContainer widget = null;
            PdfCosArray dKids = fieldDict[PdfNames.Kids] as PdfCosArray;
            if (dKids == null && fName == "Btn" && fTypeName == "")
            {
                widget = fieldDict as PdfCosDictionaryContainer;
            }
            else
            {
                // A new Kids array is always created here, so any Kids array the field already had
                // is replaced and its old children are no longer listed.
                dKids = new PdfCosArray();
                fieldDict[PdfNames.Kids] = dKids;

                widget = new PdfCosDictionaryContainer();
                widget[PdfNames.Type] = PdfNames.Annot;
                widget[PdfNames.Subtype] = PdfNames.Widget;
                // Parent links the widget back to the field, which is what the Parent walks in
                // HideAddin, NavigateServer and ChangeDialog follow.
                widget[PdfNames.Parent] = fieldDict;
                dKids.Add(widget);


                // Each MoveKey call only acts when the key is present, so missing keys leave both
                // dictionaries untouched. The order of the calls does not matter, because every
                // key is distinct.
                MoveKey("FF", fieldDict, widget);
                MoveKey("FT", fieldDict, widget);
                MoveKey("V", fieldDict, widget);
                MoveKey("DV", fieldDict, widget);
                MoveKey("Opt", fieldDict, widget);
                MoveKey("DA", fieldDict, widget);
                MoveKey("Q", fieldDict, widget);
                MoveKey("BS", fieldDict, widget);
                MoveKey("DR", fieldDict, widget);
                MoveKey("MaxLen", fieldDict, widget);
                MoveKey("I", fieldDict, widget);

            }
            return widget;
        }

        /// <summary>
        /// Moves one entry from source to target by clearing it in source and then assigning it in
        /// target. When source has no entry for the key, nothing changes.
        /// </summary>
        private static void MoveKey(string key, PdfCosDictionary source, PdfCosDictionary target)
        {
            PdfCosObject itemData = source[key];
            if (itemData != null)
            {
                source[key] = null;
                target[key] = itemData;

            }
        }


        /// <summary>
        /// Returns the first non-empty Ff value, checking the field itself and then each ancestor
        /// in turn, or "" if none is found. Example: a field with empty Ff whose parent has Ff "Tx"
        /// returns "Tx".
        /// </summary>
        internal static string HideAddin(PdfCosDictionary fieldDict)
        {
            PdfCosDictionary gParent = fieldDict[PdfNames.Parent] as PdfCosDictionary;
            string fTypeName = fieldDict.ClearDialog("Ff", "");
            while (fTypeName == "" && gParent != null)
            {
                fTypeName = gParent.ClearDialog("Ff", "");
                // A dictionary whose Parent is itself would loop forever, so the walk stops there
                // after reading that dictionary's value.
                if (ReferenceEquals(gParent, gParent[PdfNames.Parent]))
                {
                    break;
                }
                gParent = gParent[PdfNames.Parent] as PdfCosDictionary;
            }
            return fTypeName;
        }

        /// <summary>
        /// Resolves the font dictionary for a field. It first looks in the field's own AP N
        /// Resources Font entry under fontName. Next it searches the DR Font entries of the field
        /// and its ancestors for fontName, then "Helv", then "ZaDb". Last, it builds a standard
        /// Type1 dictionary for a few known names. Returns null when all of these fail.
        /// </summary>
        internal static PdfCosDictionary PublishStub(PdfCosDictionary fieldDict, string fontName)
        {
            PdfCosDictionary font = null;

            #region Determine Default font >>

            PdfCosDictionary mkDict = fieldDict[PdfNames.AP] as PdfCosDictionary;
            if (mkDict != null)
            {
                PdfCosDictionary bcDict = mkDict[PdfNames.N] as PdfCosDictionary;
                if (bcDict != null)
                {
                    PdfCosDictionary resourcesDict = bcDict[PdfNames.Resources] as PdfCosDictionary;
                    if (resourcesDict != null)
                    {
                        PdfCosDictionary fontsDict = resourcesDict[PdfNames.Font] as PdfCosDictionary;
                        if (fontsDict != null)
                        {
                            font = fontsDict[fontName] as PdfCosDictionary;


                        }

                    }
                }
            }

            // Candidate names are tried in this order. For each name the DR search restarts at
            // fieldDict, so an ancestor's match for fontName wins over the field's own "Helv".
            string[] defaultName = new string[] { fontName, "Helv", "ZaDb" };
            int nameIndex = 0;
            bool foundInParent = false;
            while (true)
            {
                // The walk below runs only while no font has been found. A font already taken from
                // AP ends the outer loop straight away, and foundInParent then stays false.
                PdfCosDictionary currentDict = fieldDict;
                if (font == null)
                {

                    while (currentDict != null)
                    {
                        PdfCosDictionary drDict = currentDict[PdfNames.DR] as PdfCosDictionary;
                        if (drDict != null)
                        {
                            PdfCosDictionary fontsDict = drDict[PdfNames.Font] as PdfCosDictionary;
                            if (fontsDict != null)
                            {
                                // Disable is given a null default, so a missing name leaves font
                                // null and the walk moves up one level.
                                font = fontsDict.Disable(defaultName[nameIndex], null);
                            }

                        }

                        if (font != null)
                        {
                            break;
                        }

                        if (ReferenceEquals(currentDict[PdfNames.Parent], currentDict))
                        {
                            break;
                        }
                        currentDict = currentDict[PdfNames.Parent] as PdfCosDictionary;

                        // The flag is set on every step to a parent. It is only read once a font
                        // has been found, so it then means the match came from an ancestor's DR
                        // rather than the field's own.
                        foundInParent = true;
                    }


                }

                if (font != null)
                {
                    break;
                }

                nameIndex++;
                // When all three candidate names have been tried, the outer loop ends with font
                // still null and the fallback below takes over.
                if (nameIndex == defaultName.Length)
                {
                    break;
                }

            }


            if (font == null)
            {
                // These four names all get a WinAnsi Type1 Helvetica dictionary, and "TiBo" or
                // "CoBo" get Courier. Any other unresolved name returns null.
                if (fontName == "TiRo"
                    || fontName == "Cour"
                    || fontName == "Helv"
                    || fontName == "ZaDb")
                {

                    font = new PdfCosDictionaryContainer();
                    font[PdfNames.Type] = PdfNames.Font;
                    font[PdfNames.Subtype] = PdfNames.Type1;
                    font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    font[PdfNames.BaseFont] = PdfNames.Helvetica;

                }

                else if (fontName == "TiBo"
                    || fontName == "CoBo"

                    )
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
                // A font inherited from an ancestor DR is copied into the field's own DR Font
                // dictionary under fontName, creating DR and Font if they are missing. Example:
                // fontName "F1" not found anywhere and "Helv" found in the parent's DR gives the
                // field a DR /Font /F1 entry holding the Helv dictionary.
                if (foundInParent)
                {
                    PdfCosDictionary drDict = fieldDict[PdfNames.DR] as PdfCosDictionary;
                    if (drDict == null)
                    {
                        drDict = new PdfCosDictionary();
                        fieldDict[PdfNames.DR] = drDict;
                    }

                    PdfCosDictionary drFonts = drDict[PdfNames.Font] as PdfCosDictionary;
                    if (drFonts == null)
                    {
                        drFonts = new PdfCosDictionary();
                        drDict[PdfNames.Font] = drFonts;
                    }

                    drFonts[fontName] = font;

                }
            }

            #endregion Determine Default font


            return font;
        }

     

        /// <summary>
        /// Builds a flattened copy of fieldDict that inherits keys from every ancestor below
        /// stopParent and carries a dotted full name in T. Returns null when fieldDict is null or
        /// when no Ff value is found on the field or its ancestors.
        /// </summary>
        internal static PdfCosDictionary NavigateServer(PdfCosDictionary fieldDict, PdfCosDictionary stopParent)
        {
            if (fieldDict == null)
            {
                return null;
            }

            PdfCosDictionaryContainer fieldInfo = new PdfCosDictionaryContainer(fieldDict);

            // The copy starts detached from the tree. Parent is set again below only when an
            // ancestor has an empty FT value.
            fieldInfo[PdfNames.Parent] = null;


            // The FT values are joined into the name from the outside in. Example: a field "c"
            // under parent "b" under parent "a" gives "a.b.c"; with an empty field value the first
            // ancestor's value alone starts the name.
            string fullName = fieldDict.ClearDialog("FT", "");

            string typeName = fieldDict.ClearDialog("Ff", "");



            {
                PdfCosDictionary gParent = fieldDict[PdfNames.Parent] as PdfCosDictionary;
                while (gParent != null)
                {
                    // Reaching stopParent ends the walk, so neither its keys nor its name, nor
                    // those of anything above it, reach the copy.
                    if (ReferenceEquals(gParent, stopParent))
                    {
                        break;
                    }

                    if (typeName == "")
                    {

                        typeName = gParent.ClearDialog("Ff", "");

                    }


                    string partName = gParent.ClearDialog("FT", "");
                    if (partName == "")
                    {
                        // An ancestor with an empty FT value gets a random GUID as its name part.
                        // That same string is also stored in the copy's Parent entry, and a later
                        // unnamed ancestor overwrites it.
                        Guid gd = Guid.NewGuid();
                        partName = gd.ToString();
                        fieldInfo[PdfNames.Parent] = new PdfCosString(partName);
                    }

                    fullName = fullName != "" ? partName + "." + fullName : partName;



                    // Kids and Parent are never inherited. Every other key is taken from the
                    // nearest ancestor that has it, so a key already on the copy is kept.
                    foreach (PdfCosName eId in gParent.Keys)
                    {
                        if (eId == "Kids" || eId == PdfNames.Parent)
                            continue;
                        if (fieldInfo[eId] == null)
                        {
                            fieldInfo[eId] = gParent[eId].LoadResource();
                        }
                        else
                        {
                            // When the ancestor has an AA dictionary, its action entries are
                            // merged into the copy's AA on every such collision, and they
                            // overwrite same-named actions. An empty merge result is not stored.
                            if (eId == PdfNames.AA || gParent[PdfNames.AA] != null)
                            {

                                PdfCosDictionary destActions = fieldInfo[PdfNames.AA] as PdfCosDictionary;
                                if (destActions == null)
                                {
                                    destActions = new PdfCosDictionary();
                                }

                                PdfCosDictionary srcActions = gParent[PdfNames.AA] as PdfCosDictionary;

                                foreach (PdfCosName fnam in srcActions.Keys)
                                {
                                    destActions[fnam] = srcActions[fnam].LoadResource();
                                }

                                if (destActions.Count > 0)
                                {
                                    fieldInfo[PdfNames.AA] = destActions;
                                }

                            }

                        }
                    }

                    PdfCosDictionary nextParent = gParent[PdfNames.Parent] as PdfCosDictionary;
                    // A self-referencing Parent ends the walk instead of looping.
                    gParent = ReferenceEquals(gParent, nextParent) ? null : nextParent;
                }
            }

            if (typeName != "")
            {
                fieldInfo[PdfNames.T] = new PdfCosString(fullName);

            }
            else
            {
                fieldInfo = null;
            }

            return fieldInfo;
        }


        /// <summary>
        /// Walks a Kids array recursively and adds one PdfField to fields for each dictionary that
        /// is treated as a terminal field. Entries that are not dictionaries are skipped.
        /// </summary>
        internal static void CheckProcess(PdfCosArray kids, PdfFieldCollection fields, bool option)
        {
            for (int mk = 0; mk < kids.Length; mk++)
            {

                PdfCosDictionary kDict = kids[mk] as PdfCosDictionary;
                if (kDict != null)
                {
                    PdfCosArray lkookindict = kDict[PdfNames.Kids] as PdfCosArray;
                    // A kid counts as a parent node only if it has a non-empty Kids array whose
                    // first entry is a dictionary. Only that first child is inspected.
                    bool isParentType = lkookindict != null && lkookindict.Length > 0;
                    if (isParentType)
                    {
                        PdfCosDictionary gParent = lkookindict[0] as PdfCosDictionary;
                        if (gParent != null)
                        {
                            string lFT = gParent.ClearDialog("FT", "");
                            string lT = gParent.ClearDialog("Ff", "");
                            // When the first child has FT "Btn" and an empty Ff value, the kid is
                            // built as a single field instead of being descended into. This keeps
                            // a button whose children are its widgets as one field.
                            if (lFT == "Btn")
                            {
                                if (lT.Length == 0)
                                {
                                    isParentType = false;
                                }
                            }
                        }
                        else
                        {
                            isParentType = false;
                        }


                    }

                    if (isParentType)
                    {
                        CheckProcess(lkookindict, fields, option);
                    }
                    else
                    {


                        // Existing dictionaries are wrapped with isNew false, and option is passed
                        // through to the field constructor.
                        PdfField mgField = ((ControlProvider.ChangeDialog(kDict, false, option)));
                        fields.ChangeDialog(mgField);
                    }
                }
            }

        }


            /// <summary>
            /// Turns a dotted name read from Ff into a chain of new parent dictionaries above
            /// fieldDict and returns the topmost one. Example: "a.b.c" sets fieldDict T to "c",
            /// creates a parent "b" whose Kids holds fieldDict, then a parent "a" whose Kids holds
            /// "b", and returns "a".
            /// </summary>
            internal static PdfCosDictionary NavigateDialog(PdfCosDictionary fieldDict)
        {

            #region Setup Name and Parent >>

            string[] arNames = fieldDict.ClearDialog("Ff", "").Split(new char[] { '.' });
            PdfCosDictionary rootDict = fieldDict;

            // With no dots, or an empty value, Split gives one element, the loop does nothing, and
            // fieldDict itself is returned with only its T set.
            fieldDict[PdfNames.T] = new PdfCosString(arNames[arNames.Length - 1]);

            for (int mk = arNames.Length - 2; mk >= 0; mk--)
            {

                PdfCosDictionaryContainer nDict = new PdfCosDictionaryContainer();
                nDict[PdfNames.T] = new PdfCosString(arNames[mk]);

                // Any Parent fieldDict already had is replaced by the innermost new dictionary.
                rootDict[PdfNames.Parent] = nDict;
                PdfCosArray kookin = new PdfCosArray();
                kookin.Add(rootDict);
                nDict[PdfNames.Kids] = kookin;

                rootDict = nDict;
            }
            #endregion

            return rootDict;

        }

        /// <summary>
        /// Builds the PdfField subclass for a field dictionary. The name comes from FT, while the
        /// type name and the integer flags both come from Ff through ClearDialog and SortRegistry.
        /// A dictionary that classifies as Unknown is classified again using its direct Parent,
        /// which covers widgets whose field keys sit on the parent.
        /// </summary>
        internal static PdfField ChangeDialog(PdfCosDictionary fieldDict, bool isNew, bool option)
        {
            string fName = fieldDict.ClearDialog("FT", "");

            string fTypeName = fieldDict.ClearDialog("Ff", "");

            int fFlags = fieldDict.SortRegistry("Ff", 0);

            PdfFieldType fieldType = DetermineFieldType(fTypeName, fFlags);

            if (fieldType == PdfFieldType.Unknown)
            {
                // Only the direct parent is tried, once. If it is still Unknown, or the parent is
                // not a dictionary, a plain PdfField is built.
                if (fieldDict[PdfNames.Parent] != null)
                {
                    PdfCosDictionary wParent = fieldDict[PdfNames.Parent] as PdfCosDictionary;
                    if (wParent != null)
                    {
                        fName = wParent.ClearDialog("FT", "");

                        fTypeName = wParent.ClearDialog("Ff", "");

                        fFlags = wParent.SortRegistry("Ff", 0);

                        fieldType = DetermineFieldType(fTypeName, fFlags);
                    }
                }
            }

            // The name has "%2E" turned back into a literal dot, and an empty name gets a random
            // GUID so that the field is never nameless.
            fName = fName.Replace("%2E", ".");

            if (fName == "")
            {
                Guid gd = Guid.NewGuid();
                fName = gd.ToString();
            }

            PdfField field = null;
            switch (fieldType)
            {
                case PdfFieldType.TextBox:
                    field = new PdfTextBoxField(fName, fieldDict, isNew, option);
                    break;

                case PdfFieldType.PushButton:
                    field = new PdfPushButtonField(fName, fieldDict, isNew, option);
                    break;

                case PdfFieldType.CheckBox:
                    field = new PdfCheckBoxField(fName, fieldDict, isNew, option);
                    break;

                case PdfFieldType.RadioButton:
                    field = new PdfRadioButtonField(fName, fieldDict, isNew, option);
                    break;

                case PdfFieldType.ComboBox:
                    field = new PdfComboBoxField(fName, fieldDict, isNew, option);
                    break;

                case PdfFieldType.ListBox:
                    field = new PdfListBoxField(fName, fieldDict, isNew, option);
                    break;

                case PdfFieldType.Signature:
                    field = new PdfSignatureField(fName, fieldDict, isNew, option);
                    break;

                case PdfFieldType.Unknown:
                    field = new PdfField(fName, fieldDict, isNew, option);
                    break;
            }

            return field;
        }

        /// <summary>
        /// Maps the type name and flag bits to a field type. The checks are mutually exclusive, so
        /// at most one assignment happens, and unmatched input stays Unknown.
        /// </summary>
        private static PdfFieldType DetermineFieldType(string typeName, int flags)
        {
            PdfFieldType fieldType = PdfFieldType.Unknown;
            if (typeName == "Tx")
            {
                fieldType = PdfFieldType.TextBox;
            }

            // For "Btn", bit 16 (value 65536) means push button regardless of bit 15. Otherwise
            // bit 15 (value 32768) chooses radio button over check box. Example: flags 98304 has
            // both bits and gives PushButton; flags 32768 gives RadioButton.
            if (typeName == "Btn" && (flags & (1 << 16)) == (1 << 16))
            {
                fieldType = PdfFieldType.PushButton;
            }
            if (typeName == "Btn" && (flags & (1 << 16)) != (1 << 16) && (flags & (1 << 15)) != (1 << 15))
            {
                fieldType = PdfFieldType.CheckBox;
            }
            if (typeName == "Btn" && (flags & (1 << 16)) != (1 << 16) && (flags & (1 << 15)) == (1 << 15))
            {
                fieldType = PdfFieldType.RadioButton;
            }
            // For "Ch", bit 17 (value 131072) chooses combo box; without it the field is a list
            // box.
            if (typeName == "Ch" && (flags & (1 << 17)) == (1 << 17))
            {
                fieldType = PdfFieldType.ComboBox;
            }
            if (typeName == "Ch" && (flags & (1 << 17)) != (1 << 17))
            {
                fieldType = PdfFieldType.ListBox;
            }

            if (typeName == "Sig")
            {
                fieldType = PdfFieldType.Signature;
            }
            return fieldType;
        }

        #region Connect Font >>

        /// <summary>
        /// Chooses the font used to draw text, based on how ActivityService.ReduceResource
        /// classifies the text. Null or empty text, the Occurrence case and any unlisted case
        /// return the font unchanged. Substitute fonts are stored in fontCache, so later calls with
        /// the same cache reuse one instance.
        /// </summary>
        internal static PdfFont NavigateSelection(PdfFont font, string text, Dictionary<string, object> fontCache)
        {
            #region Handle Font >>

            
            PdfFont vFont = font;
            
            if (!String.IsNullOrEmpty(text))
            {
                switch (ActivityService.ReduceResource(text))
                {
                    case DictionaryService.InHandler.Occurrence:
                        break;

                    case DictionaryService.InHandler.Manage:
                        {
                            // A standard font is swapped for a TrueType face chosen by its family,
                            // with ArialMT for any face not listed. The result is cached under
                            // "[wpf]" plus that name.
                            PdfStandardFont sFont = font as PdfStandardFont;
                            if (sFont != null)
                            {
                                string fontName = "ArialMT";
                                switch (sFont.FontFace)
                                {
                                    case PdfStandardFontFace.Helvetica:
                                        fontName = "ArialMT";
                                        break;

                                    case PdfStandardFontFace.Courier:
                                        fontName = "CourierNewPSMT";
                                        break;

                                    case PdfStandardFontFace.TimesRoman:
                                        fontName = "TimesNewRomanPSMT";
                                        break;
                                }


                                // A cached font is returned as it is, so it keeps the Size it was
                                // created with and not the size of the current font.
                                if (fontCache.ContainsKey("[wpf]" + fontName))
                                {
                                    vFont = fontCache["[wpf]" + fontName] as PdfTrueTypeFont;
                                    break;
                                }

                                Stream fontData = MivaFen.Graphics.Fonts.Otf.OtfParser.NavigateDialog(fontName, 0);
                                // When OtfParser finds no data for the name, nothing is cached and
                                // the original standard font is returned.
                                if (fontData != null)
                                {
                                    vFont = new PdfTrueTypeFont(fontData, 0, 10, true, true, null);
                                    vFont.Size = font.Size;
                                    fontData = null;
                                    fontCache["[wpf]" + fontName] = vFont;

                                }
                            }
                            else
                            {
                                PdfTrueTypeFont ttFont = font as PdfTrueTypeFont;
                                // Only a TrueType font whose SplitResource is true is replaced, by
                                // the result of OrderClient, cached per BatchBuildSymbol. Other
                                // fonts pass through unchanged.
                                if (ttFont != null && ttFont.SplitResource)
                                {
                                    if (fontCache.ContainsKey("[wpf]" + ttFont.BatchBuildSymbol))
                                    {
                                        vFont = fontCache["[wpf]" + ttFont.BatchBuildSymbol] as PdfTrueTypeFont;
                                    }
                                    else
                                    {
                                        vFont = ttFont.OrderClient();
                                        fontCache["[wpf]" + ttFont.BatchBuildSymbol] = vFont;
                                    }

                                }

                            }
                        }
                        break;

                    case DictionaryService.InHandler.Initialize:
                        {
                            // These three cases share one pattern. A font whose AttachSymbol is an
                            // AssistantToken is kept; otherwise a DiskDictionary built from a
                            // ConnectionQueue field is used and cached under a fixed key,
                            // "Arabic", "Hebrew" or "General".
                            if (font.AttachSymbol != null 
                                && font.AttachSymbol is AssistantToken)
                            {
                                vFont = font;
                            }
                            else
                            {
                                if (fontCache.ContainsKey("Arabic"))
                                {
                                    vFont = fontCache["Arabic"] as DiskDictionary;
                                }
                                else
                                {
                                    vFont = new DiskDictionary(ConnectionQueue.currentContainer, font.Size);
                                    fontCache["Arabic"] = vFont;
                                }
                            }
                        }
                        break;

                    case DictionaryService.InHandler.Undefined:
                        {
                            if (font.AttachSymbol != null
                                && font.AttachSymbol is AssistantToken)
                            {
                                vFont = font;
                            }
                            else
                            {
                                if (fontCache.ContainsKey("Hebrew"))
                                {
                                    vFont = fontCache["Hebrew"] as DiskDictionary;
                                }
                                else
                                {
                                    vFont = new DiskDictionary(ConnectionQueue.cancelToken, font.Size);
                                    fontCache["Hebrew"] = vFont;
                                }
                            }

                        }
                        break;

                    case DictionaryService.InHandler.Heap:
                        {
                            if (font.AttachSymbol != null
                                && font.AttachSymbol is AssistantToken)
                            {
                                vFont = font;
                            }
                            else
                            {
                                if (fontCache.ContainsKey("General"))
                                {
                                    vFont = fontCache["General"] as DiskDictionary;
                                }
                                else
                                {
                                    vFont = new DiskDictionary(ConnectionQueue.variableID, font.Size);
                                    fontCache["General"] = vFont;
                                }
                            }
                        }
                        break;
                }

            }
            #endregion Handle Font

            return vFont;
        }

        #endregion Connect Font

        #region Embedded ARP >>

        /// <summary>
        /// Returns the normal appearance stream of an annotation, or null. When AP is missing and
        /// an annotation object is given, RemoveContext(refresh) is called first and AP is read
        /// again.
        /// </summary>
        internal static PdfCosStream JoinGroup(PdfAnnotation annotation, PdfCosDictionary annotDict, bool refresh)
        {
            PdfCosStream kStream = null;


            PdfCosDictionary apDict = annotDict[PdfNames.AP] as PdfCosDictionary;

            #region Get ARP Incase NULL >>
            if (apDict == null)
            {
                if (annotation != null)
                {
                    annotation.RemoveContext(refresh);
                    apDict = annotDict[PdfNames.AP] as PdfCosDictionary;
                }

            }
            #endregion Get ARP Incase NULL

            if (apDict != null)
            {
                PdfCosDictionary bcDict = apDict[PdfNames.N] as PdfCosDictionary;

                #region Get Appearance State for Checkbox/Radio Button >>

                string appearanceState = annotDict.GetKeyValueAsString(PdfNames.AS, "");
                // For buttons, N is a dictionary of states, and AS picks one of them. Example: AS
                // "On" selects N's "On" entry. With no AS, N itself must be the stream.
                if (appearanceState != "" && bcDict != null)
                {
                    bcDict = bcDict[appearanceState] as PdfCosDictionary;
                }

                kStream = bcDict as PdfCosStream;
                #endregion Get Appearance State for Checkbox/Radio Button

            }

            if (kStream != null)
            {
                // The returned stream is marked as a Form XObject so that it can be drawn with Do.
                kStream[PdfNames.Subtype] = PdfNames.Form;
            }

            return kStream;
        }


        /// <summary>
        /// Appends operators to content that draw an annotation's normal appearance as an XObject
        /// fitted to its Rect. The XObject is registered in the page resources under the first free
        /// name X1, X2 and so on. It returns early, writing nothing, when the checks below fail.
        /// </summary>
        internal static void GenerateRegistry(PdfAnnotation annotation, PdfCosDictionary annotDict, Stream content, bool checkEmptyButton, bool inlineTemplate)
        {
            #region Test For Radio or Checkbox

            #region Try Revalidate Details >>

            // With checkEmptyButton set, a button (FT read from the annotation, or from its parent
            // when the annotation has none) that has no V value is drawn only when MK has a BG or
            // a BC array. V falls back to the parent's only when FT came from the parent.
            if (checkEmptyButton)
            {
                string fName = "";

                bool sParent = false;
                if (annotDict[PdfNames.FT] != null)
                {
                    fName = annotDict.GetKeyValueAsString(PdfNames.FT, "");
                }
                else
                {
                    PdfCosDictionary gParent = annotDict[PdfNames.Parent] as PdfCosDictionary;
                    if (gParent != null)
                    {
                        fName = gParent.GetKeyValueAsString(PdfNames.FT, "");
                        sParent = true;
                    }
                }

                if (fName == "Btn")
                {
                    string fTypeName = "";
                    if (annotDict[PdfNames.V] != null)
                    {
                        fTypeName = annotDict.GetKeyValueAsString(PdfNames.V, "");

                        if (fTypeName == "" && sParent)
                        {
                            fTypeName = (annotDict[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                        }
                    }

                    else if (sParent)
                    {
                        fTypeName = (annotDict[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                    }

                    if (fTypeName == "")
                    {


                        PdfCosDictionary mkDict = annotDict[PdfNames.MK] as PdfCosDictionary;
                        if (mkDict == null)
                        {
                            return;
                        }


                        PdfCosArray bkg = mkDict[PdfNames.BG] as PdfCosArray;
                        PdfCosArray bcg = mkDict[PdfNames.BC] as PdfCosArray;
                        if (bkg == null && bcg == null)
                        {
                            return;
                        }

                    }
                }

            }
            #endregion Try Revalidate Details

            PdfCosArray rect = annotDict[PdfNames.Rect] as PdfCosArray;
            // Rect must have exactly four numbers. The corners may come in any order, so the
            // lower-left corner and the size are taken with Min and Abs. Example: Rect [100 200 50
            // 260] gives left 50, bottom 200, width 50, height 60.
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
            double availWidth = Math.Abs(x2 - x1);
            double availHeight = Math.Abs(y2 - y1);

            #endregion Test For Radio or Checkbox

            // Here refresh is always true when the appearance has to be regenerated. A zero-width
            // or zero-height Rect draws nothing.
            PdfCosStream kStream = JoinGroup(annotation, annotDict, true);
            if (kStream != null && availWidth > 0 && availHeight > 0)
            {
                PdfCosDictionary padDict = (annotDict[PdfNames.P] as PdfCosDictionary);
                PdfCosDictionary resDict = padDict[PdfNames.Resources] as PdfCosDictionary;
                // Without Resources on the page, the page's Parent chain is searched for inherited
                // Resources. The XObject is then added to the nearest inherited dictionary, and a
                // new Resources dictionary is put on the page only if no ancestor has one.
                if (resDict == null)
                {
                    PdfCosDictionary ttDict = padDict;
                    PdfCosDictionary parentResources = ttDict[PdfNames.Resources] as PdfCosDictionary;
                    while (parentResources == null)
                    {
                        ttDict = ttDict[PdfNames.Parent] as PdfCosDictionary;
                        if (ttDict == null)
                        {
                            break;
                        }
                        parentResources = ttDict[PdfNames.Resources] as PdfCosDictionary;
                    }

                    if (parentResources == null)
                    {

                        resDict = new PdfCosDictionary();
                        padDict[PdfNames.Resources] = resDict;
                    }
                    else
                    {
                        resDict = parentResources;
                    }
                }

                PdfCosDictionary xobjDict = resDict[PdfNames.XObject] as PdfCosDictionary;
                if (xobjDict == null)
                {
                    xobjDict = new PdfCosDictionary();
                    resDict[PdfNames.XObject] = xobjDict;
                }



                #region Connect Matrix >>}

                double[] mMatrix = null;
                PdfMatrix matrix = new PdfMatrix();

                PdfCosArray pMatrix = kStream[PdfNames.Matrix] as PdfCosArray;
                if (pMatrix != null)
                {
                    mMatrix = pMatrix.DetachConnection();
                    // A Matrix with fewer than six numbers is padded with zeros and written back
                    // to the stream, so that the six-element constructor below can read it.
                    if (mMatrix.Length < 6)
                    {

                        double[] daa = new double[6];
                        Array.Copy(mMatrix, daa, mMatrix.Length);
                        mMatrix = daa;

                        kStream[PdfNames.Matrix] = new PdfCosArray(mMatrix);
                    }


                    matrix = new PdfMatrix(mMatrix[0], mMatrix[1], mMatrix[2], mMatrix[3], mMatrix[4], mMatrix[5]);

                }
                #endregion

                PdfCosArray pBBox = kStream[PdfNames.BBox] as PdfCosArray;
                // A missing BBox defaults to the unit square and is stored on the stream.
                if (pBBox == null)
                {
                    pBBox = new PdfCosArray(new double[] { 0, 0, 1, 1 });
                    kStream[PdfNames.BBox] = pBBox;
                }
                double[] rMatrix = pBBox.DetachConnection();
                // The BBox goes through the form Matrix, and the scale maps that transformed box
                // onto the Rect. An empty extent gives scale 0 instead of dividing by zero.
                // Example: BBox [0 0 10 20], Matrix [1 0 0 1 0 0], Rect as above gives xScale 5,
                // yScale 3, xOffset 50, yOffset 200.
                rMatrix = matrix.TransformRectangle(rMatrix[0], rMatrix[1], rMatrix[2], rMatrix[3]);
                double xScale = rMatrix[2] == rMatrix[0] ? 0 : (availWidth / (rMatrix[2] - rMatrix[0]));
                double yScale = rMatrix[3] == rMatrix[1] ? 0 : (availHeight / (rMatrix[3] - rMatrix[1]));
                double xOffset = left - (rMatrix[0] * xScale);
                double yOffset = bottom - (rMatrix[1] * yScale);

                long endPosition = content.Seek(0, SeekOrigin.End);

                // The operators are written in this order: a line break, the six cm numbers, then
                // the Do line. The XObject name is chosen before it is registered, so the Do
                // operand and the resource key always match.
                TemplateAttribute.DisconnectOutline(content, "\r");
                TemplateAttribute.HideAddin(content, new double[] { xScale, 0, 0, yScale, xOffset, yOffset });
                TemplateAttribute.DisconnectOutline(content, " cm\r");

                int csb = 1;
                string xobjName = "X" + csb.ToString();
                // The counter goes up until it finds a name not yet used in the XObject
                // dictionary, so existing entries are never overwritten.
                while (xobjDict[xobjName] != null)
                {
                    csb++;
                    xobjName = "X" + csb.ToString();
                }

                TemplateAttribute.DisconnectOutline(content, xobjName + " Do\r");

                xobjDict[xobjName] = kStream;
            }

        }

        /// <summary>
        /// Works like GenerateRegistry, with the same early returns, resource lookup and cm
        /// scaling. The differences are that refresh is the inverse of inlineTemplate, that a
        /// marked template can be written inline instead of through Do, and that both paths end
        /// with a "Q" line.
        /// </summary>
        internal static void RemoveTreeNode(PdfAnnotation annotation, PdfCosDictionary annotDict, Stream content, bool checkEmptyButton, bool inlineTemplate)
        {
            #region Test For Radio or Checkbox

            #region Try Revalidate Details >>

            if (checkEmptyButton)
            {
                string fName = "";

                bool sParent = false;
                if (annotDict[PdfNames.FT] != null)
                {
                    fName = annotDict.GetKeyValueAsString(PdfNames.FT, "");
                }
                else
                {
                    PdfCosDictionary gParent = annotDict[PdfNames.Parent] as PdfCosDictionary;
                    if (gParent != null)
                    {
                        fName = gParent.GetKeyValueAsString(PdfNames.FT, "");
                        sParent = true;
                    }
                }

                if (fName == "Btn")
                {
                    string fTypeName = "";
                    if (annotDict[PdfNames.V] != null)
                    {
                        fTypeName = annotDict.GetKeyValueAsString(PdfNames.V, "");

                        if (fTypeName == "" && sParent)
                        {
                            fTypeName = (annotDict[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                        }
                    }

                    else if (sParent)
                    {
                        fTypeName = (annotDict[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                    }

                    if (fTypeName == "")
                    {


                        PdfCosDictionary mkDict = annotDict[PdfNames.MK] as PdfCosDictionary;
                        if (mkDict == null)
                        {
                            return;
                        }


                        PdfCosArray bkg = mkDict[PdfNames.BG] as PdfCosArray;
                        PdfCosArray bcg = mkDict[PdfNames.BC] as PdfCosArray;
                        if (bkg == null && bcg == null)
                        {
                            return;
                        }

                    }
                }

            }
            #endregion Try Revalidate Details

            PdfCosArray rect = annotDict[PdfNames.Rect] as PdfCosArray;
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
            double availWidth = Math.Abs(x2 - x1);
            double availHeight = Math.Abs(y2 - y1);

            #endregion Test For Radio or Checkbox

            // When inlining is requested, the appearance is not regenerated even if AP is missing.
            PdfCosStream kStream = JoinGroup(annotation, annotDict, !inlineTemplate);
            if (kStream != null && availWidth > 0 && availHeight > 0)
            {
                PdfCosDictionary padDict = (annotDict[PdfNames.P] as PdfCosDictionary);
                PdfCosDictionary resDict = padDict[PdfNames.Resources] as PdfCosDictionary;
                if (resDict == null)
                {
                    PdfCosDictionary ttDict = padDict;
                    PdfCosDictionary parentResources = ttDict[PdfNames.Resources] as PdfCosDictionary;
                    while (parentResources == null)
                    {
                        ttDict = ttDict[PdfNames.Parent] as PdfCosDictionary;
                        if (ttDict == null)
                        {
                            break;
                        }
                        parentResources = ttDict[PdfNames.Resources] as PdfCosDictionary;
                    }

                    if (parentResources == null)
                    {

                        resDict = new PdfCosDictionary();
                        padDict[PdfNames.Resources] = resDict;
                    }
                    else
                    {
                        resDict = parentResources;
                    }
                }

                PdfCosDictionary xobjDict = resDict[PdfNames.XObject] as PdfCosDictionary;
                if (xobjDict == null)
                {
                    xobjDict = new PdfCosDictionary();
                    resDict[PdfNames.XObject] = xobjDict;
                }



                #region Connect Matrix >>}

                double[] mMatrix = null;
                PdfMatrix matrix = new PdfMatrix();

                PdfCosArray pMatrix = kStream[PdfNames.Matrix] as PdfCosArray;
                if (pMatrix != null)
                {
                    mMatrix = pMatrix.DetachConnection();
                    if (mMatrix.Length < 6)
                    {

                        double[] daa = new double[6];
                        Array.Copy(mMatrix, daa, mMatrix.Length);
                        mMatrix = daa;

                        kStream[PdfNames.Matrix] = new PdfCosArray(mMatrix);
                    }


                    matrix = new PdfMatrix(mMatrix[0], mMatrix[1], mMatrix[2], mMatrix[3], mMatrix[4], mMatrix[5]);

                }
                #endregion

                PdfCosArray pBBox = kStream[PdfNames.BBox] as PdfCosArray;
                if (pBBox == null)
                {
                    pBBox = new PdfCosArray(new double[] { 0, 0, 1, 1 });
                    kStream[PdfNames.BBox] = pBBox;
                }
                double[] rMatrix = pBBox.DetachConnection();
                rMatrix = matrix.TransformRectangle(rMatrix[0], rMatrix[1], rMatrix[2], rMatrix[3]);
                double xScale = rMatrix[2] == rMatrix[0] ? 0 : (availWidth / (rMatrix[2] - rMatrix[0]));
                double yScale = rMatrix[3] == rMatrix[1] ? 0 : (availHeight / (rMatrix[3] - rMatrix[1]));
                double xOffset = left - (rMatrix[0] * xScale);
                double yOffset = bottom - (rMatrix[1] * yScale);

                long endPosition = content.Seek(0, SeekOrigin.End);

                TemplateAttribute.DisconnectOutline(content, "\r");
                TemplateAttribute.HideAddin(content, new double[] { xScale, 0, 0, yScale, xOffset, yOffset });
                TemplateAttribute.DisconnectOutline(content, " cm\r");

                bool templateWritten = false;
                if (inlineTemplate)
                {
                    // Inlining happens only for a stream carrying the namesDisposed custom entry.
                    // Any other stream falls through to the Do path even with inlineTemplate set.
                    if (kStream[PdfCustomNames.namesDisposed] != null)
                    {
                        // The form's own Matrix is written as a second cm only when
                        // matrix.ChangeDialog is false, and then the decoded operators are copied
                        // straight into the content.
                        if (!matrix.ChangeDialog)
                        {
                            TemplateAttribute.HideAddin(content, new double[] { matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY });
                            TemplateAttribute.DisconnectOutline(content, " cm\r");
                        }
                        kStream.DecodedStream.WriteTo(content);


                        PdfCosDictionary pageFonts = resDict[PdfNames.Font] as PdfCosDictionary;
                        if (pageFonts == null)
                        {
                            pageFonts = new PdfCosDictionary();
                            resDict[PdfNames.Font] = pageFonts;
                        }

                        PdfCosDictionary tplRes = kStream[PdfNames.Resources] as PdfCosDictionary;
                        PdfCosDictionary tplFonts = tplRes == null ? null : tplRes[PdfNames.Font] as PdfCosDictionary;
                        // Inlined operators refer to the template's font names, so those fonts are
                        // copied into the page font dictionary; a same-named page font is
                        // replaced. A template without Resources or a Font dictionary copies nothing.
                        if (tplFonts != null)
                        foreach (PdfCosName fName in tplFonts.Keys)
                        {
                            pageFonts[fName] = tplFonts[fName];
                        }

                        templateWritten = true;

                    }


                }
                // The Do path uses names "PdfTemplate1", "PdfTemplate2" and so on, so its names
                // never clash with the "X" names that GenerateRegistry uses.
                if (!templateWritten)
                {
                    int csb = 1;
                    string xobjName = "PdfTemplate" + csb.ToString();
                    while (xobjDict[xobjName] != null)
                    {
                        csb++;
                        xobjName = "PdfTemplate" + csb.ToString();
                    }

                    TemplateAttribute.DisconnectOutline(content, xobjName + " Do\r");

                    xobjDict[xobjName] = kStream;
                }
                TemplateAttribute.DisconnectOutline(content, "Q\r");
            }
        }

        #endregion Embedded ARP


    }
}
