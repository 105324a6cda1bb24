/*
 * Builds and reshapes PDF form field dictionaries and draws widget appearances into page content.
 * SortPane moves widget entries from a field into a new child, and ClearBitmap turns a dotted name
 * into a chain of parents. FormatActivity flattens a field and its ancestors into one dictionary.
 * SearchTemplate walks a Kids tree and calls FindContext on each terminal field, and FindContext
 * uses EnablePath to pick the field class from a type value and flag bits. OpenPackage resolves a
 * font dictionary, and UpdateTreeNode swaps fonts through a cache that the caller owns.
 * ListOutline and RemoveFunction get an appearance stream through LoadPath, append drawing
 * operators to the end of a content stream and register the stream as a page XObject.
 */
namespace MivaFen.Mono {
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Forms;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Annotations;
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Every member except the empty constructor is static, so nothing is stored between calls;
    /// shared data lives only in the dictionaries and streams passed in.
    /// </summary>
    internal class SolutionSite {
        #region Constructors

        public SolutionSite() {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Gives back the dictionary that should act as the widget for a field. A new widget child
        /// is built when the field already has Kids, when the entry read by EditComponent(439)
        /// differs from EditComponent(12772), or when the EditComponent(23751) entry is non-empty.
        /// Otherwise the field dictionary itself is returned, cast to a container.
        /// </summary>
        internal static PdfCosDictionary SortPane(PdfCosDictionary activeUserData) {
            string name = activeUserData.ReplaceSolution(EmulatorEventArgs.EditComponent(439), "");
            string value = activeUserData.ReplaceSolution(EmulatorEventArgs.EditComponent(23751), "");
            PdfCosDictionaryContainer fieldDict = null;
            PdfCosArray kidsArray = activeUserData[PdfNames.Kids] as PdfCosArray;
            // A Kids array is created only when the field has none, so earlier kids stay in it.
            if (kidsArray != null || name != EmulatorEventArgs.EditComponent(12772) || value != "") {
                if (kidsArray == null) {
                    kidsArray = new PdfCosArray();
                    activeUserData[PdfNames.Kids] = kidsArray;
                }
                // The new widget is typed as a Widget annotation and linked to the field through
                // Parent, so the field and its widget can find each other in both directions.
                fieldDict = new PdfCosDictionaryContainer();
                fieldDict[PdfNames.Type] = PdfNames.Annot;
                fieldDict[PdfNames.Subtype] = PdfNames.Widget;
                fieldDict[PdfNames.Parent] = activeUserData;
                kidsArray.Add(fieldDict);
                // Each call below moves one entry, if present, from the field onto the new widget,
                // so the two dictionaries never both hold it; entries that are absent are skipped.
                EditComponent(EmulatorEventArgs.EditComponent(24321), activeUserData, fieldDict);
                EditComponent(EmulatorEventArgs.EditComponent(439), activeUserData, fieldDict);
                EditComponent(EmulatorEventArgs.EditComponent(24332), activeUserData, fieldDict);
                EditComponent(EmulatorEventArgs.EditComponent(24343), activeUserData, fieldDict);
                EditComponent(EmulatorEventArgs.EditComponent(13138), activeUserData, fieldDict);
                EditComponent(EmulatorEventArgs.EditComponent(24350), activeUserData, fieldDict);
                EditComponent(EmulatorEventArgs.EditComponent(24357), activeUserData, fieldDict);
                EditComponent(EmulatorEventArgs.EditComponent(463), activeUserData, fieldDict);
                EditComponent(EmulatorEventArgs.EditComponent(24364), activeUserData, fieldDict);
                EditComponent(EmulatorEventArgs.EditComponent(24371), activeUserData, fieldDict);
                EditComponent(EmulatorEventArgs.EditComponent(820), activeUserData, fieldDict);
            } else {
                fieldDict = activeUserData as PdfCosDictionaryContainer;
            }
            return fieldDict as PdfCosDictionary;
        }

        /// <summary>
        /// Moves the value under key activeUserData from generatorHandle to filterList. The source
        /// entry is set to null before the copy, and nothing happens when the key is missing, so a
        /// missing key never writes a null into filterList.
        /// </summary>
        private static void EditComponent(string activeUserData, PdfCosDictionary generatorHandle, PdfCosDictionary filterList) {
            PdfCosObject o = generatorHandle[activeUserData];
            if (o != null) {
                generatorHandle[activeUserData] = null;
                filterList[activeUserData] = o;
            }
        }

        /// <summary>
        /// Returns the field's EditComponent(24378) entry; when that is empty, searches up the
        /// Parent chain and returns the first non-empty value found, or an empty string if no
        /// ancestor has one.
        /// </summary>
        internal static string ClearPlugin(PdfCosDictionary activeUserData) {
            PdfCosDictionary parentDict = activeUserData[PdfNames.Parent] as PdfCosDictionary;
            string fieldName = activeUserData.ReplaceSolution(EmulatorEventArgs.EditComponent(24378), "");
            while (fieldName == "" && parentDict != null) {
                fieldName = parentDict.ReplaceSolution(EmulatorEventArgs.EditComponent(24378), "");

                // Stops at a dictionary that names itself as its own Parent, which would otherwise
                // loop forever; longer Parent cycles are not detected here.
                if (parentDict == parentDict[PdfNames.Parent])
                    break;

                parentDict = parentDict[PdfNames.Parent] as PdfCosDictionary;
            }
            return fieldName;
        }

        /// <summary>
        /// Finds the font dictionary for resource name generatorHandle. The first place searched is
        /// the Font resources of the field's normal appearance (AP, then N).
        /// </summary>
        internal static PdfCosDictionary OpenPackage(PdfCosDictionary activeUserData, string generatorHandle) {
            PdfCosDictionary fontDict = null;
            PdfCosDictionary apDict = activeUserData[PdfNames.AP] as PdfCosDictionary;
            if (apDict != null) {
                PdfCosDictionary n = apDict[PdfNames.N] as PdfCosDictionary;
                if (n != null) {
                    PdfCosDictionary resourcesDict = n[PdfNames.Resources] as PdfCosDictionary;
                    if (resourcesDict != null) {
                        PdfCosDictionary fonts = resourcesDict[PdfNames.Font] as PdfCosDictionary;
                        if (fonts != null) {
                            fontDict = fonts[generatorHandle] as PdfCosDictionary;
                        }
                    }
                }
            }

            // If the appearance has no match, each name in this list is tried in turn against the
            // DR font dictionaries up the Parent chain. The requested name comes first, then two
            // fixed fallbacks, so a more specific match always wins.
            string[] fontNames = new string[] { generatorHandle, EmulatorEventArgs.EditComponent(24385), EmulatorEventArgs.EditComponent(24396) };
            int fontIndex = 0;
            bool fontExternalCS_assigned = false;

            do {
                PdfCosDictionary parentDict = activeUserData;
                if (fontDict == null) {
                    // Each dictionary visited is recorded so that a Parent cycle ends the climb
                    // instead of looping.
                    HashSet<PdfCosDictionary> fieldsProcessed = new HashSet<PdfCosDictionary>();
                    while (parentDict != null) {
                        bool added = fieldsProcessed.Add(parentDict);
                        PdfCosDictionary drDict = parentDict[PdfNames.DR] as PdfCosDictionary;
                        if (drDict != null) {
                            PdfCosDictionary fonts = drDict[PdfNames.Font] as PdfCosDictionary;
                            if (fonts != null) {
                                fontDict = fonts.ConnectMemory(fontNames[fontIndex], null);
                            }
                        }

                        if (fontDict != null)
                            break;

                        parentDict = parentDict[PdfNames.Parent] as PdfCosDictionary;
                        // Marks that the search went above the field itself. A font found on an
                        // ancestor is later copied into the field's own DR, but a font found on
                        // the field or in its appearance is not.
                        fontExternalCS_assigned = true;

                        if (fieldsProcessed.Contains(parentDict))
                            break;
                    }
                }

                // Once any name matches, the remaining fallback names are not tried. A font found
                // in the appearance also skips the whole loop on the first pass.
                if (fontDict != null)
                    break;

                fontIndex++;
            } while (fontIndex != fontNames.Length);

            // When nothing matched anywhere, only a few specific names get a newly built Type1
            // font with WinAnsiEncoding. Any other name leaves the result null.
            if (fontDict == null) {
                if (generatorHandle == EmulatorEventArgs.EditComponent(24417) ||
                    generatorHandle == EmulatorEventArgs.EditComponent(24430) ||
                    generatorHandle == EmulatorEventArgs.EditComponent(24385) ||
                    generatorHandle == EmulatorEventArgs.EditComponent(24396)) {
                    fontDict = new PdfCosDictionaryContainer();
                    fontDict[PdfNames.Type] = PdfNames.Font;
                    fontDict[PdfNames.Subtype] = PdfNames.Type1;
                    fontDict[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    fontDict[PdfNames.BaseFont] = PdfNames.Helvetica;
                } else if (generatorHandle == EmulatorEventArgs.EditComponent(24447) || generatorHandle == EmulatorEventArgs.EditComponent(24458)) {
                    fontDict = new PdfCosDictionaryContainer();
                    fontDict[PdfNames.Type] = PdfNames.Font;
                    fontDict[PdfNames.Subtype] = PdfNames.Type1;
                    fontDict[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    fontDict[PdfNames.BaseFont] = PdfNames.Courier;
                }
            } else if (fontExternalCS_assigned) {
                PdfCosDictionary drDict = activeUserData[PdfNames.DR] as PdfCosDictionary;
                if (drDict == null) {
                    drDict = new PdfCosDictionary();
                    activeUserData[PdfNames.DR] = drDict;
                }

                PdfCosDictionary fontDict2 = drDict[PdfNames.Font] as PdfCosDictionary;
                if (fontDict2 == null) {
                    fontDict2 = new PdfCosDictionary();
                    drDict[PdfNames.Font] = fontDict2;
                }

                fontDict2[generatorHandle] = fontDict;
            }

            return fontDict;
        }

        /// <summary>
        /// Builds one dictionary that holds a field's own entries plus those inherited from its
        /// ancestors, stopping at the ancestor generatorHandle. It returns null when activeUserData
        /// is null or when no EditComponent(23751) value is found on the field or any ancestor
        /// visited.
        /// </summary>
        internal static PdfCosDictionary FormatActivity(PdfCosDictionary activeUserData, PdfCosDictionary generatorHandle) {
            if (activeUserData == null)
                return null;

            PdfCosDictionaryContainer fieldDict = new PdfCosDictionaryContainer(activeUserData);
            // Parent is cleared so that the result is not tied to the original tree. It is set
            // again below only as a placeholder string for an unnamed ancestor.
            fieldDict[PdfNames.Parent] = null;
            string name = activeUserData.ReplaceSolution(EmulatorEventArgs.EditComponent(24086), "");
            string value = activeUserData.ReplaceSolution(EmulatorEventArgs.EditComponent(23751), "");

            PdfCosDictionary parentDict = activeUserData[PdfNames.Parent] as PdfCosDictionary;
            HashSet<PdfCosDictionary> fieldsProcessed = new HashSet<PdfCosDictionary>();
            while (parentDict != null) {
                bool added = fieldsProcessed.Add(parentDict);

                if (parentDict == generatorHandle)
                    break;

                // The first non-empty value found while climbing is kept; values on higher
                // ancestors cannot replace it.
                if (value == "")
                    value = parentDict.ReplaceSolution(EmulatorEventArgs.EditComponent(23751), "");

                string parentName = parentDict.ReplaceSolution(EmulatorEventArgs.EditComponent(24086), "");
                // An ancestor without a name gets a fresh GUID, so the joined name still has a
                // segment for it. Every unnamed ancestor overwrites Parent, so the last one
                // reached wins.
                if (parentName == "") {
                    parentName = Guid.NewGuid().ToString();
                    fieldDict[PdfNames.Parent] = new PdfCosString(parentName);
                }

                // Builds a qualified name from the root down. For example, a field named c under b
                // under a gives b, then a, joined with the EditComponent(24475) separator: a,
                // separator, b, separator, c.
                name = name != "" ? parentName + EmulatorEventArgs.EditComponent(24475) + name : parentName;
                foreach (string key in parentDict.Keys) {
                    if (key == EmulatorEventArgs.EditComponent(24478) || key == EmulatorEventArgs.EditComponent(24489))
                        continue;

                    // Keys the field lacks are taken from the ancestor. Because lower levels are
                    // processed first, the nearest ancestor's value wins.
                    if (fieldDict[key] == null) {
                        fieldDict[key] = parentDict[key].ReplaceStream();
                    } else if (key == EmulatorEventArgs.EditComponent(24350) || parentDict[PdfNames.AA] != null) {
                        PdfCosDictionary AAdict = fieldDict[PdfNames.AA] as PdfCosDictionary;
                        if (AAdict == null)
                            AAdict = new PdfCosDictionary();

                        PdfCosDictionary parentAAdict = parentDict[PdfNames.AA] as PdfCosDictionary;
                        foreach (string key2 in parentAAdict.Keys) {
                            AAdict[key2] = parentAAdict[key2].ReplaceStream();
                        }

                        if (AAdict.Count > 0)
                            fieldDict[PdfNames.AA] = AAdict;
                    }
                }

                parentDict = parentDict[PdfNames.Parent] as PdfCosDictionary;

                // A Parent that was already visited ends the walk, which protects against cycles
                // in the Parent chain.
                if (fieldsProcessed.Contains(parentDict))
                    parentDict = null;
            }

            if (value != "") {
                fieldDict[PdfNames.T] = new PdfCosString(name);
            } else {
                fieldDict = null;
            }

            return fieldDict;
        }

        /// <summary>
        /// Walks a Kids array depth-first. Each dictionary either has its own Kids searched or is
        /// turned into a PdfField that is added to generatorHandle. Entries that are not
        /// dictionaries are skipped.
        /// </summary>
        internal static void SearchTemplate(PdfCosArray activeUserData, PdfFieldCollection generatorHandle, bool filterList) {
            for (int i = 0; i < activeUserData.Length; i++) {
                PdfCosDictionary fieldDict = activeUserData[i] as PdfCosDictionary;
                if (fieldDict != null) {
                    PdfCosArray kids = fieldDict[PdfNames.Kids] as PdfCosArray;
                    bool hasKids = kids != null && kids.Length > 0;
                    if (hasKids) {
                        // Only the first kid is checked. If it is not a dictionary, or if its
                        // EditComponent(439) entry equals EditComponent(12772) with an empty
                        // EditComponent(24086) entry, the kids count as widgets of this field
                        // rather than child fields.
                        PdfCosDictionary kidsDict = kids[0] as PdfCosDictionary;
                        if (kidsDict != null) {
                            string kidsDictName = kidsDict.ReplaceSolution(EmulatorEventArgs.EditComponent(439), "");
                            string kidsDictNameFT = kidsDict.ReplaceSolution(EmulatorEventArgs.EditComponent(24086), "");
                            if (kidsDictName == EmulatorEventArgs.EditComponent(12772)) {
                                if (kidsDictNameFT.Length == 0)
                                    hasKids = false;
                            }
                        } else {
                            hasKids = false;
                        }
                    }

                    if (hasKids)
                        SearchTemplate(kids, generatorHandle, filterList);
                    else {
                        PdfField field = FindContext(fieldDict, false, filterList);
                        generatorHandle.FindContext(field);
                    }
                }
            }
        }

        /// <summary>
        /// Turns a dotted name on a field into a chain of new parent dictionaries and returns the
        /// top one. For example, a.b.c sets the field's T to c, creates b with Kids [field], then a
        /// with Kids [b], and returns a.
        /// </summary>
        internal static PdfCosDictionary ClearBitmap(PdfCosDictionary activeUserData) {
            string[] fieldNames = activeUserData.ReplaceSolution(EmulatorEventArgs.EditComponent(24086), "").Split('.');
            PdfCosDictionary lastDict = activeUserData;
            activeUserData[PdfNames.T] = new PdfCosString(fieldNames[fieldNames.Length - 1]);
            // With a name that has no dot, or an empty name, Split returns a single element. The
            // loop does not run, and the field itself is returned with that element as its T.
            for (int i = fieldNames.Length - 2; i >= 0; i--) {
                PdfCosDictionaryContainer parentDict = new PdfCosDictionaryContainer();
                parentDict[PdfNames.T] = new PdfCosString(fieldNames[i]);
                lastDict[PdfNames.Parent] = parentDict;
                PdfCosArray kidsArray = new PdfCosArray();
                kidsArray.Add(lastDict);
                parentDict[PdfNames.Kids] = kidsArray;
                lastDict = parentDict;
            }
            return lastDict;
        }

        /// <summary>
        /// Creates the PdfField subclass that matches the field's type. generatorHandle and
        /// filterList are passed through unchanged to the constructor that is chosen.
        /// </summary>
        internal static PdfField FindContext(PdfCosDictionary activeUserData, bool generatorHandle, bool filterList) {
            string fieldName = activeUserData.ReplaceSolution(EmulatorEventArgs.EditComponent(24086), "");
            string fieldValue = activeUserData.ReplaceSolution(EmulatorEventArgs.EditComponent(23751), "");
            int fieldFlags = activeUserData.FreeDisk(EmulatorEventArgs.EditComponent(24504), 0);
            PdfFieldType fieldType = EnablePath(fieldValue, fieldFlags);
            // A widget that carries no type information of its own is classified by its parent's
            // name, value and flags. The parent's name is also used for the field.
            if (fieldType == PdfFieldType.Unknown) {
                if (activeUserData[PdfNames.Parent] != null) {
                    PdfCosDictionary parentDict = activeUserData[PdfNames.Parent] as PdfCosDictionary;
                    if (parentDict != null) {
                        fieldName = parentDict.ReplaceSolution(EmulatorEventArgs.EditComponent(24086), "");
                        fieldValue = parentDict.ReplaceSolution(EmulatorEventArgs.EditComponent(23751), "");
                        fieldFlags = parentDict.FreeDisk(EmulatorEventArgs.EditComponent(24504), 0);
                        fieldType = EnablePath(fieldValue, fieldFlags);
                    }
                }
            }

            fieldName = fieldName.Replace(EmulatorEventArgs.EditComponent(24511), EmulatorEventArgs.EditComponent(24514));
            // An empty name is replaced by a new GUID, so every field gets a non-empty name.
            if(fieldName == "")
                fieldName = Guid.NewGuid().ToString();

            PdfField field = null;
            switch (fieldType) {
                case PdfFieldType.TextBox:
                    field = new PdfTextBoxField(fieldName, activeUserData, generatorHandle, filterList);
                    break;
                case PdfFieldType.PushButton:
                    field = new PdfPushButtonField(fieldName, activeUserData, generatorHandle, filterList);
                    break;
                case PdfFieldType.CheckBox:
                    field = new PdfCheckBoxField(fieldName, activeUserData, generatorHandle, filterList);
                    break;
                case PdfFieldType.RadioButton:
                    field = new PdfRadioButtonField(fieldName, activeUserData, generatorHandle, filterList);
                    break;
                case PdfFieldType.ComboBox:
                    field = new PdfComboBoxField(fieldName, activeUserData, generatorHandle, filterList);
                    break;
                case PdfFieldType.ListBox:
                    field = new PdfListBoxField(fieldName, activeUserData, generatorHandle, filterList);
                    break;
                case PdfFieldType.Signature:
                    field = new PdfSignatureField(fieldName, activeUserData, generatorHandle, filterList);
                    break;
                case PdfFieldType.Unknown:
                    field = new PdfField(fieldName, activeUserData, generatorHandle, filterList);
                    break;
            }

            return field;
        }

        /// <summary>
        /// Maps a type value and a flag word to a field type. With the EditComponent(24524) value,
        /// bit 16 (65536) means PushButton, and with bit 16 clear, bit 15 (32768) picks RadioButton
        /// over CheckBox. For example, flags 98304 have both bits set and give PushButton, because
        /// the two later checks need bit 16 clear.
        /// </summary>
        private static PdfFieldType EnablePath(string activeUserData, int generatorHandle) {
            PdfFieldType type = PdfFieldType.Unknown;
            if (activeUserData == EmulatorEventArgs.EditComponent(24517)) {
                type = PdfFieldType.TextBox;
            }
            if (activeUserData == EmulatorEventArgs.EditComponent(24524)) {
                if ((generatorHandle & (1 << 16)) == (1 << 16)) {
                    type = PdfFieldType.PushButton; // push button
                }
            }
            if (activeUserData == EmulatorEventArgs.EditComponent(24524) && (generatorHandle & (1 << 16)) != (1 << 16) && (generatorHandle & (1 << 15)) != (1 << 15)) {
                type = PdfFieldType.CheckBox; // check box
            }
            if (activeUserData == EmulatorEventArgs.EditComponent(24524) && (generatorHandle & (1 << 16)) != (1 << 16) && (generatorHandle & (1 << 15)) == (1 << 15)) {
                type = PdfFieldType.RadioButton; // radio button
            }
            // For the EditComponent(24533) value, bit 17 (131072) decides between ComboBox and
            // ListBox. Any value that matches none of the checks stays Unknown.
            if (activeUserData == EmulatorEventArgs.EditComponent(24533) && (generatorHandle & (1 << 17)) == (1 << 17)) {
                type = PdfFieldType.ComboBox; // combo box
            }
            if (activeUserData == EmulatorEventArgs.EditComponent(24533) && (generatorHandle & (1 << 17)) != (1 << 17)) {
                type = PdfFieldType.ListBox; // list box
            }
            if (activeUserData == EmulatorEventArgs.EditComponent(24540)) {
                type = PdfFieldType.Signature;
            }

            return type;
        }

        /// <summary>
        /// Returns a replacement font chosen by the code that PluginLayout.SortPane returns for
        /// generatorHandle. For a null or empty handle, or any unhandled code, the input font is
        /// returned unchanged. Replacements are cached in filterList under prefixed keys, so
        /// repeated calls with the same cache reuse one font object.
        /// </summary>
        internal static PdfFont UpdateTreeNode(PdfFont activeUserData, string generatorHandle, Dictionary<string, object> filterList) {
            PdfFont result = activeUserData;
            if (!string.IsNullOrEmpty(generatorHandle)) {
                int flag = PluginLayout.SortPane(generatorHandle);

                switch (flag) {
                    case 1: {
                            // A standard font is replaced by a TrueType font loaded by name, with
                            // Helvetica as the default face. If OtfParser.LoadPath returns null,
                            // the original font is kept.
                            var font = activeUserData as PdfStandardFont;
                            if (font != null) {
                                string name = EmulatorEventArgs.EditComponent(24549);
                                switch (font.FontFace) {
                                    case PdfStandardFontFace.Helvetica:
                                        name = EmulatorEventArgs.EditComponent(24549);
                                        break;
                                    case PdfStandardFontFace.Courier:
                                        name = EmulatorEventArgs.EditComponent(24560);
                                        break;
                                    case PdfStandardFontFace.TimesRoman:
                                        name = EmulatorEventArgs.EditComponent(24583);
                                        break;
                                }

                                if (filterList.ContainsKey(EmulatorEventArgs.EditComponent(24614) + name)) {
                                    result = filterList[EmulatorEventArgs.EditComponent(24614) + name] as PdfTrueTypeFont;
                                    break;
                                }

                                var sourceStream = OtfParser.LoadPath(name, 0);
                                if (sourceStream == null)
                                    break;

                                result = new PdfTrueTypeFont(sourceStream, 0, 10, true, true, null);
                                // Only the first load copies the size from the input font. A later
                                // call that hits the cache gets the stored font with the size it
                                // was given at that time.
                                result.Size = activeUserData.Size;

                                sourceStream = null;
                                filterList[EmulatorEventArgs.EditComponent(24614) + name] = result;
                                break;
                            }

                            var trueTypeFont = activeUserData as PdfTrueTypeFont;
                            // A TrueType font is replaced only when its ReduceEditor flag is set;
                            // the copy from CopyPath is cached under its CopyCommand key.
                            if (trueTypeFont == null || !trueTypeFont.ReduceEditor)
                                break;

                            if (filterList.ContainsKey(EmulatorEventArgs.EditComponent(24614) + trueTypeFont.CopyCommand)) {
                                result = filterList[EmulatorEventArgs.EditComponent(24614) + trueTypeFont.CopyCommand] as PdfTrueTypeFont;
                                break;
                            }

                            result = trueTypeFont.CopyPath();
                            filterList[EmulatorEventArgs.EditComponent(24614) + trueTypeFont.CopyCommand] = result;
                            break;
                        }
                    case 3:
                        // Each of cases 2, 3 and 4 keeps the input font when its UncheckFile is an
                        // ActionAttribute. Otherwise it shares one cached AssemblyType built from
                        // a DeviceTree field and the first caller's font size.
                        if (activeUserData.UncheckFile != null && activeUserData.UncheckFile is ActionAttribute) {
                            result = activeUserData;
                        } else if (filterList.ContainsKey(EmulatorEventArgs.EditComponent(24625))) {
                            result = filterList[EmulatorEventArgs.EditComponent(24625)] as AssemblyType;
                        } else {
                            result = new AssemblyType(DeviceTree.nextFilter, activeUserData.Size);
                            filterList[EmulatorEventArgs.EditComponent(24625)] = result;
                        }

                        break;
                    case 4:
                        if (activeUserData.UncheckFile != null && activeUserData.UncheckFile is ActionAttribute) {
                            result = activeUserData;
                        } else if (filterList.ContainsKey(EmulatorEventArgs.EditComponent(24670))) {
                            result = filterList[EmulatorEventArgs.EditComponent(24670)] as AssemblyType;
                        } else {
                            result = new AssemblyType(DeviceTree.lastVariable, activeUserData.Size);
                            filterList[EmulatorEventArgs.EditComponent(24670)] = result;
                        }

                        break;
                    case 2: {
                            if (activeUserData.UncheckFile != null && activeUserData.UncheckFile is ActionAttribute) {
                                result = activeUserData;
                            } else if (filterList.ContainsKey(EmulatorEventArgs.EditComponent(24717))) {
                                result = filterList[EmulatorEventArgs.EditComponent(24717)] as AssemblyType;
                            } else {
                                result = new AssemblyType(DeviceTree.handlerSet, activeUserData.Size);
                                filterList[EmulatorEventArgs.EditComponent(24717)] = result;
                            }

                            break;
                        }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the normal appearance stream for an annotation dictionary and marks it with
        /// Subtype Form, or returns null when no stream can be found.
        /// </summary>
        internal static PdfCosStream LoadPath(PdfAnnotation activeUserData, PdfCosDictionary generatorHandle, bool filterList) {
            PdfCosStream stream = null;
            PdfCosDictionary apDict = generatorHandle[PdfNames.AP] as PdfCosDictionary;
            if (apDict == null) {
                // create appearance state stream
                if (activeUserData != null) {
                    // With no AP entry, the annotation is asked to generate its appearance, and AP
                    // is read again. A null annotation leaves the result null.
                    activeUserData.InsertIcon(filterList);
                    apDict = generatorHandle[PdfNames.AP] as PdfCosDictionary;
                }
            }

            if (apDict != null) {
                PdfCosDictionary n = apDict[PdfNames.N] as PdfCosDictionary;
                string asStr = generatorHandle.GetKeyValueAsString(PdfNames.AS, "");
                // When an AS state is set, the matching entry inside N is selected; a state with
                // no entry gives null.
                if (asStr != "" && n != null) {
                    n = n[asStr] as PdfCosDictionary;
                }

                stream = n as PdfCosStream;
            }

            if (stream != null) {
                stream[PdfNames.Subtype] = PdfNames.Form;
            }

            return stream;
        }

        /// <summary>
        /// Draws a widget's appearance onto a page by appending operators to the end of content
        /// stream filterList and registering the appearance as a new XObject in the page's
        /// resources. uriMap is not read here.
        /// </summary>
        internal static void ListOutline(PdfAnnotation activeUserData, PdfCosDictionary generatorHandle, Stream filterList, bool optionsToken, bool uriMap) {
            // When optionsToken is set, an empty field of the EditComponent(24517) type is skipped
            // unless its MK entry has a BG or BC array. The type and value may come from the
            // direct parent.
            if (optionsToken) {
                string FT = "";
                bool isInheritedFT = false;
                if (generatorHandle[PdfNames.FT] != null) {
                   FT = generatorHandle.GetKeyValueAsString(PdfNames.FT, "");
                } else {
                    PdfCosDictionary parentDict = generatorHandle[PdfNames.Parent] as PdfCosDictionary;
                    if (parentDict != null) {
                        FT = parentDict.GetKeyValueAsString(PdfNames.FT, "");
                        isInheritedFT = true;
                    }
                }

                if (FT == EmulatorEventArgs.EditComponent(24517)) {
                    string V = "";
                    if (generatorHandle[PdfNames.V] != null) {
                        V = generatorHandle.GetKeyValueAsString(PdfNames.V, "");
                        if (V == "" & isInheritedFT)
                            V = (generatorHandle[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                    } else if (isInheritedFT) {
                        V = (generatorHandle[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                    }

                    if (V == "") {
                        PdfCosDictionary mkDict = generatorHandle[PdfNames.MK] as PdfCosDictionary;
                        if (mkDict == null)
                            return;

                        PdfCosArray bgArray = mkDict[PdfNames.BG] as PdfCosArray;
                        PdfCosArray bcArray = mkDict[PdfNames.BC] as PdfCosArray;
                        if (bgArray == null && bcArray == null)
                            return;
                    }
                }
            }

            PdfCosArray array = generatorHandle[PdfNames.Rect] as PdfCosArray;
            // Rect must have exactly four numbers; otherwise nothing is written.
            if (array == null || array.Length != 4)
                return;

            double llx = array.GetElementAsNumber(0);
            double lly = array.GetElementAsNumber(1);
            double urx = array.GetElementAsNumber(2);
            double ury = array.GetElementAsNumber(3);

            // Normalizes the rectangle whatever order the corners are in. For example, Rect [100
            // 200 50 260] gives x 50, y 200, width 50 and height 60.
            double x = Math.Min(llx, urx);
            double y = Math.Min(lly, ury);
            double width = Math.Abs(urx - llx);
            double height = Math.Abs(ury - lly);

            PdfCosStream templateStream = LoadPath(activeUserData, generatorHandle, true);

            // A missing appearance or an empty rectangle writes nothing, but LoadPath may already
            // have generated an appearance on the annotation.
            if (templateStream == null || width <= 0 || height <= 0)
                return;

            PdfCosDictionary pageDict = generatorHandle[PdfNames.P] as PdfCosDictionary;
            PdfCosDictionary resourcesDict = pageDict[PdfNames.Resources] as PdfCosDictionary;
            // Uses the first Resources dictionary found on the page or up its Parent chain. If
            // none is found, a new one is attached to the page itself.
            if (resourcesDict == null) {
                PdfCosDictionary request = pageDict;
                PdfCosDictionary foundInElement = request[PdfNames.Resources] as PdfCosDictionary;
                while (foundInElement == null) {
                    request = request[PdfNames.Parent] as PdfCosDictionary;
                    if (request == null)
                        break;

                    foundInElement = request[PdfNames.Resources] as PdfCosDictionary;
                }

                if (foundInElement == null) {
                    resourcesDict = new PdfCosDictionary();
                    pageDict[PdfNames.Resources] = resourcesDict;
                } else {
                    resourcesDict = foundInElement;
                }
            }

            PdfCosDictionary xObjectDict = resourcesDict[PdfNames.XObject] as PdfCosDictionary;
            if (xObjectDict == null) {
                xObjectDict = new PdfCosDictionary();
                resourcesDict[PdfNames.XObject] = xObjectDict;
            }


            double[] m = null;
            PdfMatrix matrix = new PdfMatrix();
            PdfCosArray mArray = templateStream[PdfNames.Matrix] as PdfCosArray;
            if (mArray != null) {
                m = mArray.FormatPlugin();

                // A Matrix with fewer than six numbers is padded with zeros and written back. This
                // keeps the stream's stored Matrix in line with the matrix used here.
                if (m.Length < 6) {
                    double[] m1 = new double[6];
                    Array.Copy(m, m1, m.Length);
                    m = m1;
                    templateStream[PdfNames.Matrix] = new PdfCosArray(m);
                }

                matrix = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
            }

            PdfCosArray bboxArray = templateStream[PdfNames.BBox] as PdfCosArray;
            if (bboxArray == null) {
                // A missing BBox defaults to the unit square [0 0 1 1] and is stored on the
                // stream.
                bboxArray = new PdfCosArray(new double[] { 0, 0, 1, 1 });
                templateStream[PdfNames.BBox] = bboxArray;
            }

            double[] bbox = bboxArray.FormatPlugin();
            bbox = matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

            // Scales the transformed BBox onto the rectangle. For example, BBox [0 0 50 60] with
            // an identity Matrix on Rect x 50, y 200, width 50, height 60 gives scales 1 and 1 and
            // translation 50, 200. A BBox with zero width or height gives a scale of 0 on that
            // axis.
            double _x = (bbox[2] == bbox[0]) ? 0 : width / (bbox[2] - bbox[0]);
            double _y = (bbox[3] == bbox[1]) ? 0 : height / (bbox[3] - bbox[1]);
            double tx = x - bbox[0] * _x;
            double ty = y - bbox[1] * _y;

            filterList.Seek(0, SeekOrigin.End);
            TemplateToken.EditComponent(filterList, EmulatorEventArgs.EditComponent(24780));
            TemplateToken.ClearPlugin(filterList, new double[] { _x, 0, 0, _y, tx, ty });
            TemplateToken.EditComponent(filterList, EmulatorEventArgs.EditComponent(24785));

            // Picks the first free XObject name by counting up from 1, so an existing appearance
            // is never overwritten.
            int i = 1;
            string name = EmulatorEventArgs.EditComponent(24794) + i.ToString();
            while (xObjectDict[name] != null) {
                i++;
                name = EmulatorEventArgs.EditComponent(24794) + i.ToString();
            }

            TemplateToken.EditComponent(filterList, name + EmulatorEventArgs.EditComponent(24801));

            xObjectDict[name] = templateStream;
        }

        /// <summary>
        /// Works like ListOutline, but when uriMap is set and the appearance has a syncObjectCount
        /// entry, it writes the appearance's decoded content straight into filterList instead of
        /// referencing it. uriMap also turns off the flag passed to LoadPath.
        /// </summary>
        internal static void RemoveFunction(PdfAnnotation activeUserData, PdfCosDictionary generatorHandle, Stream filterList, bool optionsToken, bool uriMap) {
            if (optionsToken) {
                string FT = "";
                bool isInheritedFT = false;
                if (generatorHandle[PdfNames.FT] != null) {
                    FT = generatorHandle.GetKeyValueAsString(PdfNames.FT, "");
                } else {
                    PdfCosDictionary parentDict = generatorHandle[PdfNames.Parent] as PdfCosDictionary;
                    if (parentDict != null) {
                        FT = parentDict.GetKeyValueAsString(PdfNames.FT, "");
                        isInheritedFT = true;
                    }
                }

                if (FT == EmulatorEventArgs.EditComponent(24517)) {
                    string V = "";
                    if (generatorHandle[PdfNames.V] != null) {
                        V = generatorHandle.GetKeyValueAsString(PdfNames.V, "");
                        if (V == "" & isInheritedFT)
                            V = (generatorHandle[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                    } else if (isInheritedFT) {
                        V = (generatorHandle[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
                    }

                    if (V == "") {
                        PdfCosDictionary mkDict = generatorHandle[PdfNames.MK] as PdfCosDictionary;
                        if (mkDict == null)
                            return;

                        PdfCosArray bgArray = mkDict[PdfNames.BG] as PdfCosArray;
                        PdfCosArray bcArray = mkDict[PdfNames.BC] as PdfCosArray;
                        if (bgArray == null && bcArray == null)
                            return;
                    }
                }
            }

            PdfCosArray array = generatorHandle[PdfNames.Rect] as PdfCosArray;
            if (array == null || array.Length != 4)
                return;

            double llx = array.GetElementAsNumber(0);
            double lly = array.GetElementAsNumber(1);
            double urx = array.GetElementAsNumber(2);
            double ury = array.GetElementAsNumber(3);

            double x = Math.Min(llx, urx);
            double y = Math.Min(lly, ury);
            double width = Math.Abs(urx - llx);
            double height = Math.Abs(ury - lly);

            PdfCosStream templateStream = LoadPath(activeUserData, generatorHandle, !uriMap);

            if (templateStream == null || width <= 0 || height <= 0)
                return;

            PdfCosDictionary pageDict = generatorHandle[PdfNames.P] as PdfCosDictionary;
            PdfCosDictionary resourcesDict = pageDict[PdfNames.Resources] as PdfCosDictionary;
            if (resourcesDict == null) {
                PdfCosDictionary request = pageDict;
                PdfCosDictionary foundInElement = request[PdfNames.Resources] as PdfCosDictionary;
                while (foundInElement == null) {
                    request = request[PdfNames.Parent] as PdfCosDictionary;
                    if (request == null)
                        break;

                    foundInElement = request[PdfNames.Resources] as PdfCosDictionary;
                }

                if (foundInElement == null) {
                    resourcesDict = new PdfCosDictionary();
                    pageDict[PdfNames.Resources] = resourcesDict;
                } else {
                    resourcesDict = foundInElement;
                }
            }

            PdfCosDictionary xObjectDict = resourcesDict[PdfNames.XObject] as PdfCosDictionary;
            if (xObjectDict == null) {
                xObjectDict = new PdfCosDictionary();
                resourcesDict[PdfNames.XObject] = xObjectDict;
            }

            double[] m = null;
            PdfMatrix matrix = new PdfMatrix();
            PdfCosArray mArray = templateStream[PdfNames.Matrix] as PdfCosArray;
            if (mArray != null) {
                m = mArray.FormatPlugin();

                if (m.Length < 6) {
                    double[] m1 = new double[6];
                    Array.Copy(m, m1, m.Length);
                    m = m1;
                    templateStream[PdfNames.Matrix] = new PdfCosArray(m);
                }

                matrix = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
            }

            PdfCosArray bboxArray = templateStream[PdfNames.BBox] as PdfCosArray;
            if (bboxArray == null) {
                bboxArray = new PdfCosArray(new double[] { 0, 0, 1, 1 });
                templateStream[PdfNames.BBox] = bboxArray;
            }

            double[] bbox = bboxArray.FormatPlugin();
            bbox = matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

            double _x = (bbox[2] == bbox[0]) ? 0 : width / (bbox[2] - bbox[0]);
            double _y = (bbox[3] == bbox[1]) ? 0 : height / (bbox[3] - bbox[1]);
            double tx = x - bbox[0] * _x;
            double ty = y - bbox[1] * _y;

            long fieldBoundsPos = filterList.Seek(0, SeekOrigin.End);
            TemplateToken.EditComponent(filterList, EmulatorEventArgs.EditComponent(24780));
            TemplateToken.ClearPlugin(filterList, new double[] { _x, 0, 0, _y, tx, ty });
            TemplateToken.EditComponent(filterList, EmulatorEventArgs.EditComponent(24785));

            // Inline path: the appearance Matrix is written first unless matrix.FindContext is
            // true. The template's fonts are then copied into the page Font resources so the
            // inlined operators can resolve their font names. A page font with the same key is
            // replaced.
            if (uriMap && templateStream[(PdfCosName)PdfCustomNames.syncObjectCount] != null) {
                if (!matrix.FindContext) {
                    TemplateToken.ClearPlugin(filterList, new double[] { matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX,
                                            matrix.TY });
                    TemplateToken.EditComponent(filterList, EmulatorEventArgs.EditComponent(24814));
                }

                templateStream.DecodedStream.WriteTo(filterList);

                PdfCosDictionary fonts = resourcesDict[PdfNames.Font] as PdfCosDictionary;
                if (fonts == null) {
                    fonts = new PdfCosDictionary();
                    resourcesDict[PdfNames.Font] = fonts;
                }

                PdfCosDictionary templateResources = templateStream[PdfNames.Resources] as PdfCosDictionary;
                PdfCosDictionary templateFonts =
                    templateResources != null ? templateResources[PdfNames.Font] as PdfCosDictionary : null;
                if (templateFonts != null) {
                    foreach (string key in templateFonts.Keys) {
                        fonts[key] = templateFonts[key];
                    }
                }
            } else {
                // XObject path: the appearance is registered under the first free numbered name
                // and drawn by that name.
                int i = 1;
                string name = EmulatorEventArgs.EditComponent(24794) + i.ToString();
                while (xObjectDict[name] != null) {
                    i++;
                    name = EmulatorEventArgs.EditComponent(24794) + i.ToString();
                }

                TemplateToken.EditComponent(filterList, name + EmulatorEventArgs.EditComponent(24823));

                xObjectDict[name] = templateStream;
            }

            // Written on both paths, after either the inlined content or the XObject reference.
            TemplateToken.EditComponent(filterList, EmulatorEventArgs.EditComponent(24832));
        }

        #endregion Methods
    }
}
