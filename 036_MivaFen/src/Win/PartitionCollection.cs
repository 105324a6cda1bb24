/*
 * Works out the text encoding of one PDF font dictionary when the object is built, then turns byte
 * strings shown with that font into glyph lists or plain strings. LoadEncoding picks a base
 * encoding from the Encoding entry, which is either a name or a dictionary with Differences. It
 * may then wrap that encoding in an ActionAttribute filled from the ToUnicode CMap, or swap it for
 * another one chosen by a descendant font's CIDSystemInfo. ReplaceReference and CopyEmulator share
 * one dispatch on the runtime type of fontEncoding, which decides whether codes are one byte, two
 * bytes or mixed. The ToUnicode parser tokenizes the stream, rebuilds each complete entry as text
 * in a buffer, and passes it to the three Process methods, which write mappings through
 * ToggleRegistry and SearchDisk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

namespace MivaFen.Win
{
    /// <summary>
    /// fontEncoding is assigned only during construction, so one instance can decode any number of
    /// strings shown with the same font.
    /// </summary>
    internal class PartitionCollection
    {
        /// <summary>
        /// Set only while LoadEncoding and its helpers run; ReplaceReference and CopyEmulator
        /// choose their decoding loop from the runtime type of this object.
        /// </summary>
        private Core.Encodings.PdfEncoding fontEncoding;

        #region ctor
        /// <summary>
        /// encodings may be null; LoadEncoding then skips its search by name and relies on the
        /// fallback in ApplyBaseEncoding.
        /// </summary>
        internal PartitionCollection(Core.Cos.PdfCosDictionary fontDictionary, Core.Encodings.PdfEncodingCollection encodings)
        {
            // LoadEncoding already stores its result in the field as it goes, so assigning the
            // return value here writes the same reference again.
            this.fontEncoding = LoadEncoding(fontDictionary, encodings);
        }
        #endregion

        #region public functions
        /// <summary>
        /// Exposes the encoding chosen at construction, including any ActionAttribute wrapper
        /// created for a ToUnicode stream.
        /// </summary>
        internal Core.Encodings.PdfEncoding RebuildEmulator
        {
            get
            {
                return this.fontEncoding;
            }
        }

        /// <summary>
        /// Decodes a shown byte string into one PdfTextGlyph per character code, storing the code
        /// in RebuildXmlFile and the mapped text in Text. The order of the type tests matters,
        /// because the first one that matches decides how the bytes are grouped into codes.
        /// </summary>
        internal List<Content.PdfTextGlyph> ReplaceReference(byte[] codes)
        {
            List<Content.PdfTextGlyph> listeGlyphs = new List<Content.PdfTextGlyph>();

            // Single-byte path: every byte is one code, and its text comes straight from
            // IncreaseSymbol.
            if (this.fontEncoding is CommandHelper)
            {
                for (int i = 0; i < codes.Length; i++)
                {
                    Content.PdfTextGlyph glyph = new Content.PdfTextGlyph();
                    glyph.RebuildXmlFile = codes[i];
                    glyph.Text = new string(this.fontEncoding.IncreaseSymbol(codes[i]));
                    listeGlyphs.Add(glyph);
                }
            }
            else if (this.fontEncoding is StreamContext)
            {
                // StreamContext does its own grouping, so the whole byte array is passed to it and
                // the glyphs it returns are appended unchanged.
                StreamContext encoding = this.fontEncoding as StreamContext;
                listeGlyphs.AddRange(encoding.ViewVector(codes));
            }
            else if (this.fontEncoding is ActionAttribute)
            {
                // Mixed-width path for the ToUnicode wrapper: each position is first taken as a
                // one-byte code. The two-byte code formed with the next byte replaces it when
                // OpenBuilder accepts that code.
                ActionAttribute encoding = this.fontEncoding as ActionAttribute;
                for (int i = 0; i < codes.Length; i++)
                {
                    Content.PdfTextGlyph glyph = new Content.PdfTextGlyph();

                    // A byte that BatchBuildDialog accepts becomes the glyph's one-byte code.
                    if (encoding.BatchBuildDialog(codes[i]))
                    {
                        glyph.RebuildXmlFile = codes[i];
                    }

                    // Example: the bytes 0x81 0x40 give sjisCode 0x81*256+0x40 = 33088. If
                    // OpenBuilder(33088) is true, the loop skips the second byte and
                    // BuildSelection 2 marks the glyph as two bytes wide.
                    if (i + 1 < codes.Length)
                    {
                        int sjisCode = codes[i] * 256 + codes[i + 1];
                        if (encoding.OpenBuilder(sjisCode))
                        {
                            i++;
                            glyph.RebuildXmlFile = sjisCode;

                            glyph.BuildSelection = 2;
                        }
                    }

                    // The lookup uses whichever code the glyph ended up with, and Text is assigned
                    // only when IncreaseSymbol returns characters.
                    char[] newCharacter = this.fontEncoding.IncreaseSymbol(glyph.RebuildXmlFile);
                    if (newCharacter != null)
                    {
                        glyph.Text = new string(newCharacter);
                    }

                    listeGlyphs.Add(glyph);
                }
            }
            else if (this.fontEncoding is TeltanexFactory | this.fontEncoding is ToolboxHelper)
            {
                for (int i = 0; i < (codes.Length / 2); i++)
                {
                    Content.PdfTextGlyph glyph = new Content.PdfTextGlyph();
                    // BuildSelection 2 marks every glyph on this path as two bytes wide, matching
                    // the mixed path's two-byte case.
                    glyph.BuildSelection = 2;
                    glyph.RebuildXmlFile = codes[2 * i] * 256 + codes[2 * i + 1];

                    glyph.Text = new string(this.fontEncoding.IncreaseSymbol(glyph.RebuildXmlFile));

                    listeGlyphs.Add(glyph);
                }

            }
            else
            {
                // Fallback when the encoding is none of the types above: each byte becomes the
                // char with the same value, for example 0xE9 becomes U+00E9, and the encoding is
                // not consulted.
                for (int i = 0; i < codes.Length; i++)
                {
                    Content.PdfTextGlyph glyph = new Content.PdfTextGlyph();
                    glyph.RebuildXmlFile = codes[i];
                    glyph.Text = ((char)codes[i]).ToString();
                    listeGlyphs.Add(glyph);
                }
            }

            return listeGlyphs;
        }

        /// <summary>
        /// Uses the same type dispatch as ReplaceReference but joins only the text into one string.
        /// Its grouping rules mirror ReplaceReference, so a change to how codes are formed in one
        /// method changes the result only there.
        /// </summary>
        internal string CopyEmulator(byte[] codes)
        {
            StringBuilder builder = new StringBuilder();

            if (this.fontEncoding is CommandHelper)
            {
                for (int i = 0; i < codes.Length; i++)
                {
                    // Each byte's characters are appended directly; no per-code record is kept.
                    builder.Append(this.fontEncoding.IncreaseSymbol(codes[i]));
                }
            }
            else if (this.fontEncoding is StreamContext)
            {
                StreamContext encoding = this.fontEncoding as StreamContext;
                // StreamContext converts the whole array itself through UnregisterEmulator.
                builder.Append(encoding.UnregisterEmulator(codes));
            }
            else if (this.fontEncoding is ActionAttribute)
            {
                int sjisCode = 0;
                ActionAttribute encoding = this.fontEncoding as ActionAttribute;
                for (int i = 0; i < codes.Length; i++)
                {

                    // A byte that BatchBuildDialog accepts is used as the code unless the two-byte
                    // check below takes over.
                    if (encoding.BatchBuildDialog(codes[i]))
                    {
                        sjisCode = codes[i];
                    }

                    // A two-byte code that OpenBuilder accepts takes priority over the single byte
                    // and uses up the next byte as well.
                    if (i + 1 < codes.Length)
                    {
                        int previousCode = codes[i] * 256 + codes[i + 1];
                        if (encoding.OpenBuilder(previousCode))
                        {
                            i++;
                            sjisCode = previousCode;
                        }
                    }

                    char[] ch = this.fontEncoding.IncreaseSymbol(sjisCode);

                    // Positions whose code maps to nothing add no text, so the string can be
                    // shorter than the number of codes.
                    if (ch != null)
                    {
                        builder.Append(ch);
                    }
                }
            }
            else if (this.fontEncoding is TeltanexFactory | this.fontEncoding is ToolboxHelper)
            {
                // Bytes are paired high byte first, as in ReplaceReference; an odd trailing byte
                // adds nothing.
                for (int i = 0; i < (codes.Length / 2); i++)
                {
                    int code = codes[2 * i] * 256 + codes[2 * i + 1];
                    builder.Append(this.fontEncoding.IncreaseSymbol(code));
                }
            }
            else
            {
                // Each byte is appended as the char with the same value.
                for (int i = 0; i < codes.Length; i++)
                {
                    builder.Append((char)codes[i]);
                }
            }

            return builder.ToString();

        }
        #endregion

        #region private functions
        /// <summary>
        /// Resolves the encoding in three stages, and each may overwrite fontEncoding. The first
        /// uses the Encoding entry, or WinAnsiEncoding when it is absent. The second adds a
        /// ToUnicode wrapper, and the third is an override from CIDSystemInfo for descendant fonts.
        /// The final value is returned to the constructor.
        /// </summary>
        Core.Encodings.PdfEncoding LoadEncoding(Core.Cos.PdfCosDictionary fontDictionary, Core.Encodings.PdfEncodingCollection encodings)
        {
            // Starting from null lets the later search of encodings by name tell whether a base
            // encoding has been set.
            this.fontEncoding = null;
            bool isStandardEncodingScheme = false;
            string encodingName = "";

            // A dictionary (a base plus Differences) and a name are handled; any other object
            // under Encoding falls back to the WinAnsiEncoding name.
            if (fontDictionary[Core.PdfNames.Encoding] != null)
            {
                Core.Cos.PdfCosDictionary encodingDictionary = fontDictionary[Core.PdfNames.Encoding] as Core.Cos.PdfCosDictionary;

                if (encodingDictionary != null)
                {
                    ApplyEncodingDictionary(encodingDictionary);
                }
                else
                {
                    Core.Cos.PdfCosName encodingNameObject = fontDictionary[Core.PdfNames.Encoding] as Core.Cos.PdfCosName;

                    if (encodingNameObject == null)
                    {
                        encodingNameObject = Core.PdfNames.WinAnsiEncoding;
                    }

                    encodingName = encodingNameObject.Value;
                    // isStandardEncodingScheme later stops ToUnicode parsing. It is true only for
                    // WinAnsiEncoding, and it is cleared again below when a FontDescriptor exists
                    // and points to an embedded font file.
                    isStandardEncodingScheme = encodingName == Core.PdfNames.WinAnsiEncoding.Value;

                    if (isStandardEncodingScheme)
                    {
                        //well known standard encodings can be accessed without embedded fonts, but that's not the case with symbolic fonts
                        Core.Cos.PdfCosDictionary fontDescriptor = fontDictionary[Core.PdfNames.FontDescriptor] as Core.Cos.PdfCosDictionary;

                        if (fontDescriptor != null)
                        {
                            Core.Cos.PdfCosStream fontFile = fontDescriptor[Core.PdfNames.FontFile] as Core.Cos.PdfCosStream;
                            Core.Cos.PdfCosStream fontFile2 = fontDescriptor[Core.PdfNames.FontFile2] as Core.Cos.PdfCosStream;
                            Core.Cos.PdfCosStream fontFile3 = fontDescriptor[Core.PdfNames.FontFile3] as Core.Cos.PdfCosStream;

                            // The ?? chain yields the first stream that is not null, so the scheme
                            // stays standard only when none of FontFile, FontFile2 or FontFile3 is
                            // a stream.
                            isStandardEncodingScheme = (fontFile ?? fontFile2 ?? fontFile3) == null;
                        }
                    }

                    // Passing false selects the static instances rather than new objects;
                    // Differences, which call ToggleRegistry, are applied only on the dictionary
                    // path.
                    ApplyBaseEncoding(encodingNameObject, false);

                    // The & operator evaluates both operands. The search runs only when no base
                    // encoding was set and a collection was supplied, and it takes the first entry
                    // whose OrderBitmap equals the name.
                    if ((this.fontEncoding == null) & (encodings != null))
                    {
                        //built-in encoding
                        for (int i = 0; i < encodings.Count; i++)
                        {
                            if (encodingName == encodings[i].OrderBitmap)
                            {
                                this.fontEncoding = encodings[i];
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // A font with no Encoding entry at all behaves as if it named WinAnsiEncoding,
                // again with the static instances.
                ApplyBaseEncoding(Core.PdfNames.WinAnsiEncoding, false);
            }

            // A ToUnicode entry that is not a stream is ignored.
            Core.Cos.PdfCosStream toUnicodeStream = fontDictionary[Core.PdfNames.ToUnicode] as Core.Cos.PdfCosStream;

            // Order matters here: the wrapper must be in place before ParseToUnicode runs, because
            // the Process methods cast fontEncoding to ActionAttribute to call SearchDisk. The
            // encoding chosen so far is passed to the wrapper's constructor.
            if (!isStandardEncodingScheme && (toUnicodeStream != null))
            {
                this.fontEncoding = new ActionAttribute(this.fontEncoding);
                ParseToUnicode(toUnicodeStream);
            }

            // Runs only when the encoding name is the one ApplyBaseEncoding maps to
            // ConditionSerializer.TestPage (the same lookup id) and there is no ToUnicode stream.
            // The first descendant font's CIDSystemInfo may then replace the encoding.
            if ((encodingName == TreeNodeStream.RebuildEmulator(26322)) & (toUnicodeStream == null))
            {
                Core.Cos.PdfCosArray descendantFonts = fontDictionary[Core.PdfNames.DescendantFonts] as Core.Cos.PdfCosArray;

                if (descendantFonts != null)
                {
                    // This reassigns only the local parameter; the caller's dictionary reference
                    // is unchanged.
                    fontDictionary = descendantFonts[0] as Core.Cos.PdfCosDictionary;

                    if (fontDictionary != null)
                    {
                        Core.Cos.PdfCosDictionary colorInfo = fontDictionary[Core.PdfNames.CIDSystemInfo] as Core.Cos.PdfCosDictionary;

                        if (colorInfo != null)
                        {
                            string registryNameObj = colorInfo.GetKeyValueAsString(Core.PdfNames.Registry, "");
                            string instanceTuple = colorInfo.GetKeyValueAsString(Core.PdfNames.Ordering, "");

                            // The Registry and Ordering values are joined with a separator and
                            // compared with two fixed strings; any other combination keeps the
                            // encoding chosen above.
                            string supplement = registryNameObj + TreeNodeStream.RebuildEmulator(34299) + instanceTuple;

                            if (supplement == TreeNodeStream.RebuildEmulator(644800))
                            {
                                this.fontEncoding = AspectEventArgs.ClearToolbox;
                            }
                            else if (supplement == TreeNodeStream.RebuildEmulator(644819))
                            {
                                this.fontEncoding = OptionsSerializer.ClearToolbox;
                            }
                        }
                    }
                }
            }

            return this.fontEncoding;
        }

        /// <summary>
        /// Maps a base encoding name to an encoding object. An outer switch on the name's length
        /// and an inner switch on one character narrow the candidates before any full string
        /// comparison. For example, a 12-character name is compared only when its last character
        /// (index 11) is 'H' or 'V'. Every match returns at once, and a null or unmatched name
        /// falls through to the default at the end.
        /// </summary>
        void ApplyBaseEncoding(Core.Cos.PdfCosName encodingNameObject, bool createInstance)
        {
            string name = encodingNameObject.Value;

            if (name != null)
            {
                int nameLength = name.Length;

                switch (nameLength)
                {
                    case 17:
                        switch (name[1])
                        {
                            case 'M':
                                if (name == TreeNodeStream.RebuildEmulator(489125))
                                {
                                    // When createInstance is true this yields a new object that
                                    // ApplyEncodingDictionary can change with Differences; when
                                    // false it yields the static ClearToolbox. DeploymentType and
                                    // TeltanexAttribute/NodeStack below make the same choice.
                                    this.fontEncoding = createInstance ? new ClientTable() : ClientTable.ClearToolbox;
                                    return;
                                }
                                break;
                            case 'S':
                                if (name == TreeNodeStream.RebuildEmulator(644844))
                                {
                                    this.fontEncoding = createInstance ? (Core.Encodings.PdfEncoding)new TeltanexAttribute() : NodeStack.ClearToolbox;
                                    return;
                                }
                                break;
                            case 'U':
                                // These names select ToolboxHelper.ExitContext or
                                // ToolboxHelper.HideMethod whatever createInstance says, so any
                                // Differences applied afterwards act on that static object.
                                if (name == TreeNodeStream.RebuildEmulator(542432))
                                {
                                    this.fontEncoding = ToolboxHelper.ExitContext;
                                    return;
                                }
                                else if (name == TreeNodeStream.RebuildEmulator(644879))
                                {
                                    this.fontEncoding = ToolboxHelper.HideMethod;
                                    return;
                                }
                                break;
                        }
                        break;
                    case 15:
                        // For 15-character names, the character at index 4 picks the candidate
                        // names.
                        switch (name[4])
                        {
                            case 'C':
                                if (name == TreeNodeStream.RebuildEmulator(541920))
                                {
                                    this.fontEncoding = ToolboxHelper.ExitContext;
                                    return;
                                }
                                else if (name == TreeNodeStream.RebuildEmulator(644959))
                                {
                                    this.fontEncoding = ToolboxHelper.HideMethod;
                                    return;
                                }
                                break;
                            case 'D':
                                if (name == TreeNodeStream.RebuildEmulator(493372))
                                {
                                    this.fontEncoding = createInstance ? new DeploymentType() : DeploymentType.ClearToolbox;
                                    return;
                                }
                                break;
                            case 'J':
                                if (name == TreeNodeStream.RebuildEmulator(71187))
                                {
                                    this.fontEncoding = ToolboxHelper.ExitContext;
                                    return;
                                }
                                else if (name == TreeNodeStream.RebuildEmulator(644990))
                                {
                                    this.fontEncoding = ToolboxHelper.HideMethod;
                                    return;
                                }
                                break;
                        }
                        break;
                    // Names of 13 and 14 characters are also split on index 4; each letter leads
                    // to one name for ExitContext and one for HideMethod.
                    case 13:
                        switch (name[4])
                        {
                            case 'G':
                                if (name == TreeNodeStream.RebuildEmulator(71274))
                                {
                                    this.fontEncoding = ToolboxHelper.ExitContext;
                                    return;
                                }
                                else if (name == TreeNodeStream.RebuildEmulator(542177))
                                {
                                    this.fontEncoding = ToolboxHelper.HideMethod;
                                    return;
                                }
                                break;
                            case 'K':
                                if (name == TreeNodeStream.RebuildEmulator(71218))
                                {
                                    this.fontEncoding = ToolboxHelper.ExitContext;
                                    return;
                                }
                                else if (name == TreeNodeStream.RebuildEmulator(645021))
                                {
                                    this.fontEncoding = ToolboxHelper.HideMethod;
                                    return;
                                }
                                break;
                        }
                        break;
                    case 14:
                        switch (name[4])
                        {
                            case 'C':
                                if (name == TreeNodeStream.RebuildEmulator(71245))
                                {
                                    this.fontEncoding = ToolboxHelper.ExitContext;
                                    return;
                                }
                                else if (name == TreeNodeStream.RebuildEmulator(645077))
                                {
                                    this.fontEncoding = ToolboxHelper.HideMethod;
                                    return;
                                }
                                break;
                            case 'G':
                                if (name == TreeNodeStream.RebuildEmulator(542204))
                                {
                                    this.fontEncoding = ToolboxHelper.ExitContext;
                                    return;
                                }
                                else if (name == TreeNodeStream.RebuildEmulator(645048))
                                {
                                    this.fontEncoding = ToolboxHelper.HideMethod;
                                    return;
                                }
                                break;
                            case 'J':
                                if (name == TreeNodeStream.RebuildEmulator(71158))
                                {
                                    this.fontEncoding = ToolboxHelper.ExitContext;
                                    return;
                                }
                                else if (name == TreeNodeStream.RebuildEmulator(542233))
                                {
                                    this.fontEncoding = ToolboxHelper.HideMethod;
                                    return;
                                }
                                break;
                            case 'K':
                                if (name == TreeNodeStream.RebuildEmulator(542262))
                                {
                                    this.fontEncoding = ToolboxHelper.ExitContext;
                                    return;
                                }
                                else if (name == TreeNodeStream.RebuildEmulator(645106))
                                {
                                    this.fontEncoding = ToolboxHelper.HideMethod;
                                    return;
                                }
                                break;
                        }
                        break;
                    case 12:
                        switch (name[11])
                        {
                            case 'H':
                                if (name == TreeNodeStream.RebuildEmulator(542050))
                                {
                                    // A new PaneQueue is created on every call for both
                                    // 12-character names, whatever createInstance says.
                                    this.fontEncoding = new PaneQueue();
                                    return;
                                }
                                break;
                            case 'V':
                                if (name == TreeNodeStream.RebuildEmulator(542075))
                                {
                                    this.fontEncoding = new PaneQueue();
                                    return;
                                }
                                break;
                        }
                        break;
                    case 11:
                        switch (name[10])
                        {
                            case 'H':
                                if (name == TreeNodeStream.RebuildEmulator(26322))
                                {
                                    // The 11-character names choose between two
                                    // ConditionSerializer instances by their final character. The
                                    // 'H' match uses lookup id 26322, the same name LoadEncoding
                                    // tests before its CIDSystemInfo override.
                                    this.fontEncoding = ConditionSerializer.TestPage;
                                    return;
                                }
                                break;
                            case 'V':
                                if (name == TreeNodeStream.RebuildEmulator(493349))
                                {
                                    this.fontEncoding = ConditionSerializer.DisposeMethod;
                                    return;
                                }
                                break;
                        }
                        break;
                    case 22:
                        // The 22- and 16-character matches give the same result as the default
                        // below.
                        if (name == TreeNodeStream.RebuildEmulator(644914))
                        {
                            this.fontEncoding = createInstance ? (Core.Encodings.PdfEncoding)new TeltanexAttribute() : NodeStack.ClearToolbox;
                            return;
                        }
                        break;
                    case 16:
                        if (name == TreeNodeStream.RebuildEmulator(73458))
                        {
                            this.fontEncoding = createInstance ? (Core.Encodings.PdfEncoding)new TeltanexAttribute() : NodeStack.ClearToolbox;
                            return;
                        }
                        break;

                    case 10:
                        if (name == TreeNodeStream.RebuildEmulator(542291))
                        {
                            this.fontEncoding = ToolboxHelper.ExitContext;
                            return;
                        }
                        break;
                }
            }

            // This default covers null, unknown and unmatched names, so every call to this method
            // assigns fontEncoding.
            this.fontEncoding = createInstance ? (Core.Encodings.PdfEncoding)new TeltanexAttribute() : NodeStack.ClearToolbox;
        }

        /// <summary>
        /// Applies an Encoding dictionary: it sets a base encoding that can be changed, then
        /// overlays the Differences array onto it code by code through ToggleRegistry.
        /// </summary>
        void ApplyEncodingDictionary(Core.Cos.PdfCosDictionary encodingDictionary)
        {
            Core.Cos.PdfCosName baseEncodingName = encodingDictionary[Core.PdfNames.BaseEncoding] as Core.Cos.PdfCosName;

            if (baseEncodingName == null)
            {
                //If this entry is absent, the Differences entry describes differences from an implicit base encoding.
                //For a nonsymbolic TrueType font, this implicit base encoding is WinAnsiEncoding
                baseEncodingName = Core.PdfNames.WinAnsiEncoding;
            }

            // true asks for new objects from the name groups that support it, so the
            // ToggleRegistry calls below do not reach the static ClearToolbox instances.
            ApplyBaseEncoding(baseEncodingName, true);

            Core.Cos.PdfCosArray differences = encodingDictionary[Core.PdfNames.Differences] as Core.Cos.PdfCosArray;

            if (differences != null)
            {
                // Differences is a flat list: a number sets the current code, and each name after
                // it fills that code and moves it on by one. Example: [32 n1 n2 40 n3] assigns the
                // codes 32, 33 and 40.
                int code = 0;

                for (int i = 0; i < differences.Length; i++)
                {
                    Core.Cos.PdfCosName differencesCharacterNameObject = differences[i] as Core.Cos.PdfCosName;

                    if (differencesCharacterNameObject != null)
                    {
                        // Drops the first character of the name's Value, and removes the last
                        // three characters when the name ends with the lookup string for id
                        // 645135, before any lookup.
                        string differencesCharacterName = differencesCharacterNameObject.Value.Substring(1);

                        if (differencesCharacterName.EndsWith(TreeNodeStream.RebuildEmulator(645135)))
                        {
                            differencesCharacterName = differencesCharacterName.Remove(differencesCharacterName.Length - 3);
                        }

                        char val;

                        // Lookups run in this order. The glyph list dictionary comes first. Next
                        // is a prefixed form that must leave exactly four hex digits once three
                        // characters are dropped. Last is a one-character prefix followed by any
                        // number of hex digits. Example for the second form: the remaining "0041"
                        // parses to 65, so the code maps to 'A'.
                        if (Core.Encodings.PdfAdobeGlyphList.RebuildEmulator.TryGetValue(differencesCharacterName, out val))
                        {
                            this.fontEncoding.ToggleRegistry(code, val.ToString());
                        }
                        else
                            //http://partners.adobe.com/public/developer/opentype/index_recommend.html
                            if (differencesCharacterName.StartsWith(TreeNodeStream.RebuildEmulator(543160)))
                            {
                                differencesCharacterName = differencesCharacterName.Substring(3);

                                // Any other length maps nothing, but the code slot is still used
                                // up.
                                if (differencesCharacterName.Length == 4)
                                {
                                    int hexCode = 0;

                                    if (int.TryParse(differencesCharacterName, System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out hexCode))
                                    {
                                        this.fontEncoding.ToggleRegistry(code, ((char)hexCode).ToString());
                                    }
                                }
                            }
                            else
                                if (differencesCharacterName.StartsWith(TreeNodeStream.RebuildEmulator(160623)))
                                {
                                    differencesCharacterName = differencesCharacterName.Substring(1);

                                    if (differencesCharacterName.Length > 0)
                                    {
                                        int hexCode = 0;

                                        // Values up to 0xFFFF become one char unless they fall in
                                        // the surrogate block. Values from 0x10000 to 0x10FFFF
                                        // become a surrogate pair through ConvertFromUtf32; for
                                        // example, 1F600 (128512) yields two chars. Larger values
                                        // and text that does not parse map nothing.
                                        if (int.TryParse(differencesCharacterName, System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out hexCode))
                                        {
                                            //Unicode Scalar Value 
                                            //has the range of values 0000 to D7FF and E000 to 10FFFF, excluding UTF-16 surrogate code points
                                            if (hexCode <= 65535)
                                            {
                                                if (hexCode < 0xD800 || hexCode > 0xDFFF)
                                                {
                                                    this.fontEncoding.ToggleRegistry(code, ((char)hexCode).ToString());
                                                }
                                            }
                                            else if (hexCode <= 1114111)
                                            {
                                                this.fontEncoding.ToggleRegistry(code, char.ConvertFromUtf32(hexCode));
                                            }
                                        }
                                    }
                                }

                        // The code moves on for every name, including names that resolved to
                        // nothing, so later names keep their positions.
                        code++;
                    }
                    else
                    {
                        // Entries that are neither names nor numbers are skipped and leave the
                        // current code unchanged.
                        Core.Cos.PdfCosNumber codeObject = differences[i] as Core.Cos.PdfCosNumber;

                        if (codeObject != null)
                        {
                            code = (int)codeObject.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans a ToUnicode CMap token by token. Operator tokens switch three collecting modes on
        /// and off. Operand tokens are rewritten into resultsBuffer, with each hex token as '&lt;',
        /// two bytes per input byte, then '&gt;'. Once an entry is complete, the buffer goes to
        /// ProcessUnicodeMapBF or one of the range methods and is then cleared.
        /// </summary>
        void ParseToUnicode(Core.Cos.PdfCosStream toUnicodeStream)
        {
            // buffer holds the current token, while resultsBuffer collects the current entry and
            // grows through EnsureCapacity; that is why every write below is preceded by a
            // capacity check.
            byte[] buffer = new byte[1024 * 16];
            byte[] resultsBuffer = new byte[1024 * 16];

            int resultsBufferFillLevel = 0;

            // This table is indexed by the high four bits and the low four bits of a byte, so each
            // byte of a hex token becomes two bytes in resultsBuffer.
            byte[] conversionArray = { 0x30, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x41, 0x42, 0x43, 0x44, 0x45, 0x46 };
            bool collectingsbfrange = false;
            bool collectingsbfcrange = false;
            bool collectingsbfchar = false;

            Core.PdfBlockStream cMapStream = toUnicodeStream.DecodedStream as Core.PdfBlockStream;

            bool cMapScanComplete = false;

            int length = 0;
            // Counts the hex operands in the current entry: two complete a char entry, and three
            // complete a range entry.
            int consecutiveArraysInRangeCollected = 0;

            WindowToken tokenizer = new WindowToken(cMapStream);

            while (!cMapScanComplete)
            {
                ConnectionResolver tokenType;

                // A negative length from UncheckConfig means there are no more tokens.
                length = tokenizer.FormatReference.UncheckConfig(buffer, out tokenType);

                if (length < 0)
                {
                    cMapScanComplete = true;
                    break;
                }

                switch (tokenType)
                {
                    // Either of these token types ends the whole scan.
                    case ConnectionResolver.activeSession:
                    case ConnectionResolver.lastReason:
                        cMapScanComplete = true;
                        break;
                    // An array operand: its tokens are copied into resultsBuffer until the
                    // pathHeader token that closes it. Raw tokens are copied as they are, and hex
                    // tokens are encoded as in the idHeader case.
                    case ConnectionResolver.fontDisposed:
                        while (tokenType != ConnectionResolver.pathHeader && tokenType != ConnectionResolver.activeSession && tokenType != ConnectionResolver.lastReason)
                        {
                            if (tokenType == ConnectionResolver.fontDisposed)
                            {
                                resultsBuffer = EnsureCapacity(resultsBuffer, resultsBufferFillLevel + length);
                                Array.Copy(buffer, 0, resultsBuffer, resultsBufferFillLevel, length);
                                resultsBufferFillLevel += length;
                            }
                            else if (tokenType == ConnectionResolver.idHeader)
                            {
                                resultsBuffer = EnsureCapacity(resultsBuffer, resultsBufferFillLevel + 2 * length + 2);
                                resultsBuffer[resultsBufferFillLevel++] = (byte)'<';
                                for (int k = 0; k < length; k++)
                                {
                                    resultsBuffer[resultsBufferFillLevel++] = conversionArray[buffer[k] >> 4];
                                    resultsBuffer[resultsBufferFillLevel++] = conversionArray[buffer[k] % 16];
                                }
                                resultsBuffer[resultsBufferFillLevel++] = (byte)'>';
                            }

                            length = tokenizer.FormatReference.UncheckConfig(buffer, out tokenType);
                        }

                        // The closing token is copied as well, and the entry goes to
                        // ProcessRangeMapBFCR only in collectingsbfrange mode; in every case the
                        // entry is then cleared. If the stream ended before the closing token, the
                        // scan stops.
                        if (tokenType == ConnectionResolver.pathHeader)
                        {
                            resultsBuffer = EnsureCapacity(resultsBuffer, resultsBufferFillLevel + length);
                            Array.Copy(buffer, 0, resultsBuffer, resultsBufferFillLevel, length);
                            resultsBufferFillLevel += length;

                            if (collectingsbfrange)
                            {
                                ProcessRangeMapBFCR(resultsBuffer, resultsBufferFillLevel);
                            }

                            consecutiveArraysInRangeCollected = 0;
                            resultsBufferFillLevel = 0;
                        }
                        else
                        {
                            cMapScanComplete = true;
                        }

                        break;
                    // In collectingsbfcrange mode this token completes the entry after its two hex
                    // operands. Its bytes are copied without encoding, so ProcessRangeMapBFR reads
                    // them as decimal digits.
                    case ConnectionResolver.previousMessage:
                        if (collectingsbfcrange)
                        {
                            resultsBuffer = EnsureCapacity(resultsBuffer, resultsBufferFillLevel + length);
                            for (int k = 0; k < length; k++)
                            {
                                resultsBuffer[resultsBufferFillLevel++] = buffer[k];
                            }

                            ProcessRangeMapBFR(resultsBuffer, resultsBufferFillLevel);

                            consecutiveArraysInRangeCollected = 0;
                            resultsBufferFillLevel = 0;
                        }

                        break;
                    case ConnectionResolver.idHeader:
                        resultsBuffer = EnsureCapacity(resultsBuffer, resultsBufferFillLevel + 2 * length + 2);
                        resultsBuffer[resultsBufferFillLevel++] = (byte)'<';
                        for (int k = 0; k < length; k++)
                        {
                            resultsBuffer[resultsBufferFillLevel++] = conversionArray[buffer[k] >> 4];
                            resultsBuffer[resultsBufferFillLevel++] = conversionArray[buffer[k] % 16];
                        }
                        resultsBuffer[resultsBufferFillLevel++] = (byte)'>';
                        consecutiveArraysInRangeCollected++;

                        // Two operands complete a char entry. Outside every mode the operands are
                        // discarded, so stray hex strings do not build up in the buffer.
                        if (consecutiveArraysInRangeCollected == 2)
                        {
                            if (collectingsbfchar)
                            {
                                ProcessUnicodeMapBF(resultsBuffer, resultsBufferFillLevel);
                                consecutiveArraysInRangeCollected = 0;
                                resultsBufferFillLevel = 0;
                            }
                            else
                            {
                                if (!(collectingsbfrange | collectingsbfcrange))
                                {
                                    consecutiveArraysInRangeCollected = 0;
                                    resultsBufferFillLevel = 0;
                                }
                            }
                        }

                        // A third hex operand completes a range entry in either range mode.
                        if (consecutiveArraysInRangeCollected == 3)
                        {

                            if (collectingsbfrange)
                            {
                                ProcessRangeMapBFCR(resultsBuffer, resultsBufferFillLevel);
                            }
                            else if (collectingsbfcrange)
                            {
                                ProcessRangeMapBFR(resultsBuffer, resultsBufferFillLevel);
                            }

                            consecutiveArraysInRangeCollected = 0;
                            resultsBufferFillLevel = 0;
                        }


                        break;

                    // The operator name is decoded from the token bytes and compared with six
                    // fixed strings: three start a mode and clear the pending entry, and three end
                    // a mode.
                    case ConnectionResolver.nextSyncObject:

                        string operatorString = NodeStack.ClearToolbox.EditDialog(buffer, 0, length);

                        if (operatorString == TreeNodeStream.RebuildEmulator(645142))
                        {
                            collectingsbfchar = true;
                            consecutiveArraysInRangeCollected = 0;
                            resultsBufferFillLevel = 0;
                        }

                        if (operatorString == TreeNodeStream.RebuildEmulator(645165))
                        {
                            collectingsbfrange = true;
                            consecutiveArraysInRangeCollected = 0;
                            resultsBufferFillLevel = 0;
                        }


                        if (operatorString == TreeNodeStream.RebuildEmulator(541816))
                        {
                            collectingsbfcrange = true;
                            consecutiveArraysInRangeCollected = 0;
                            resultsBufferFillLevel = 0;
                        }
                        if (operatorString == TreeNodeStream.RebuildEmulator(645190))
                        {
                            collectingsbfchar = false;
                        }
                        if (operatorString == TreeNodeStream.RebuildEmulator(645209))
                        {
                            collectingsbfrange = false;
                        }

                        if (operatorString == TreeNodeStream.RebuildEmulator(541864))
                        {
                            collectingsbfcrange = false;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Returns the same array when it is already big enough; otherwise it returns a larger copy
        /// at least twice the old length. Example: a length of 16384 with 16400 required gives
        /// 32768. Callers must keep the returned reference, because the old array is not grown in
        /// place.
        /// </summary>
        private static byte[] EnsureCapacity(byte[] array, int required)
        {
            if (required > array.Length)
            {
                Array.Resize(ref array, Math.Max(required, array.Length * 2));
            }

            return array;
        }

        /// <summary>
        /// Parses one range entry from resultsBuffer. The first two hex strings are the low and
        /// high source codes, and length_s[0] records the low code's byte count (its digits divided
        /// by 2). Each destination hex string after that is split into chars of four digits, and a
        /// trailing group with fewer digits still becomes a char.
        /// </summary>
        void ProcessRangeMapBFCR(byte[] buffer, int length)
        {
            int[] startCodes = new int[2];
            int[] length_s = new int[2];
            int arrayCounter = 0;

            List<List<char>> charactersToAdd = new List<List<char>>();
            List<char> currentCharacterToToAdd = new List<char>();

            int runningWaount = 0;
            int runningNumBytes = 0;

            bool collectHex = false;

            bool extendedMap = false;


            // Each hex digit shifts the running value left by four bits and adds
            // FileLayout.ReplaceReference of the byte, so "<0041>" builds 0x41 = 65.
            for (int i = 0; i < length; i++)
            {
                if (buffer[i] == '<') //hex value start
                {
                    collectHex = true;
                }
                else if (buffer[i] == '>') //end
                {
                    collectHex = false;

                    if (extendedMap)
                    {
                        if (runningNumBytes > 0)
                        {
                            currentCharacterToToAdd.Add((char)runningWaount);
                            runningWaount = 0;
                            runningNumBytes = 0;
                        }

                        charactersToAdd.Add(currentCharacterToToAdd);
                        currentCharacterToToAdd = new List<char>();
                    }
                    else
                    {
                        length_s[arrayCounter] = runningNumBytes / 2;
                        startCodes[arrayCounter++] = runningWaount;

                        if (arrayCounter >= 2)
                        {
                            extendedMap = true;
                        }
                    }

                    runningWaount = 0;
                    runningNumBytes = 0;
                }
                else if (buffer[i] == '[')
                {
                    // Brackets enclose an array of destinations; each string inside becomes its
                    // own entry in charactersToAdd.
                    extendedMap = true;
                }
                else if (buffer[i] == ']')
                {
                    extendedMap = false;
                }
                else if (collectHex)
                {
                    runningWaount = runningWaount << 4;
                    runningWaount += FileLayout.ReplaceReference(buffer[i]);
                    runningNumBytes++;

                    if ((runningNumBytes == 4) && extendedMap)
                    {
                        currentCharacterToToAdd.Add((char)runningWaount);
                        runningWaount = 0;
                        runningNumBytes = 0;
                    }
                }
            }

            // With one destination, every code in the range gets it, and its last char goes up by
            // one for each code. Example: <0010> <0012> <0041> maps 16, 17 and 18 to "A", "B" and
            // "C", each with SearchDisk(code, 2).
            if (charactersToAdd.Count == 1)
            {
                //Occurs with TrueType font
                List<char> charsForFirst = charactersToAdd[0];

                if (charsForFirst.Count > 0)
                {
                    int tailChar = charsForFirst[charsForFirst.Count - 1];

                    for (int i = startCodes[0]; i <= startCodes[1]; i++)
                    {
                        string unicode = new string(charsForFirst.ToArray());

                        this.fontEncoding.ToggleRegistry(i, unicode);

                        (this.fontEncoding as ActionAttribute).SearchDisk(i, length_s[0]);

                        tailChar++;
                        charsForFirst[charsForFirst.Count - 1] = (char)tailChar;
                    }
                }
            }
            else
            {
                // With several destinations, the code at start+k takes the k-th string, and codes
                // past the end of the list get nothing.
                for (int i = startCodes[0]; i <= startCodes[1]; i++)
                {
                    int charsInListIndex = i - startCodes[0];

                    if (charsInListIndex < charactersToAdd.Count)
                    {
                        string unicode = new string(charactersToAdd[charsInListIndex].ToArray());

                        this.fontEncoding.ToggleRegistry(i, unicode);

                        (this.fontEncoding as ActionAttribute).SearchDisk(i, length_s[0]);
                    }

                }
            }
        }

        /// <summary>
        /// Parses a range entry whose destination is a number. After the low and high hex codes,
        /// bytes outside angle brackets are read as decimal digits into a base value. Each code
        /// then maps to that base plus its offset from the low code.
        /// </summary>
        void ProcessRangeMapBFR(byte[] buffer, int length)
        {
            int[] startCodes = new int[2];
            int[] length_s = new int[2];
            int arrayCounter = 0;

            int runningWaount = 0;
            int runningNumBytes = 0;

            bool collectHex = false;

            bool extendedMap = false;


            for (int i = 0; i < length; i++)
            {
                if (buffer[i] == '<') //hex value start
                {
                    collectHex = true;
                }
                else if (buffer[i] == '>') //end
                {
                    collectHex = false;

                    if (!extendedMap)
                    {
                        length_s[arrayCounter] = runningNumBytes / 2;
                        startCodes[arrayCounter++] = runningWaount;

                        if (arrayCounter >= 2)
                        {
                            extendedMap = true;
                        }
                    }

                    runningWaount = 0;
                    runningNumBytes = 0;
                }
                else if (collectHex)
                {
                    runningWaount = runningWaount << 4;
                    runningWaount += FileLayout.ReplaceReference(buffer[i]);
                    runningNumBytes++;

                    // After the two source codes, hex digits are thrown away every four digits and
                    // reset at '>', so only the decimal digits that follow remain in
                    // runningWaount.
                    if ((runningNumBytes == 4) && extendedMap)
                    {
                        runningWaount = 0;
                        runningNumBytes = 0;
                    }
                }
                else //collecting numbers
                {
                    // Subtracting 48 turns each digit byte into its value, so the bytes for "65"
                    // build 6 and then 65.
                    runningWaount = runningWaount * 10 + buffer[i] - 48;
                }
            }

            // Example: <0020> <0022> followed by 65 maps 32, 33 and 34 to 'A', 'B' and 'C'.
            for (int i = startCodes[0]; i <= startCodes[1]; i++)
            {
                char znak = (char)(runningWaount + i - startCodes[0]);

                string unicode = znak.ToString();

                this.fontEncoding.ToggleRegistry(i, unicode);

                (this.fontEncoding as ActionAttribute).SearchDisk(i, length_s[0]);
            }


        }

        /// <summary>
        /// Parses one char entry: the first hex string is the source code, and the second is split
        /// into chars of four digits. A mapping is registered only when exactly one destination was
        /// found, and SearchDisk is given the source code's byte count.
        /// </summary>
        void ProcessUnicodeMapBF(byte[] buffer, int length)
        {
            int[] startCodes = new int[1];
            int[] length_s = new int[1];
            int arrayCounter = 0;

            List<List<char>> charactersToAdd = new List<List<char>>();
            List<char> currentCharacterToToAdd = new List<char>();

            int runningWaount = 0;
            int runningNumBytes = 0;

            bool collectHex = false;

            bool extendedMap = false;


            for (int i = 0; i < length; i++)
            {
                if (buffer[i] == '<') //hex value start
                {
                    collectHex = true;
                }
                else if (buffer[i] == '>') //end
                {
                    collectHex = false;

                    if (extendedMap)
                    {
                        charactersToAdd.Add(currentCharacterToToAdd);
                        currentCharacterToToAdd = new List<char>();
                    }
                    else
                    {
                        length_s[arrayCounter] = runningNumBytes / 2;
                        startCodes[arrayCounter++] = runningWaount;

                        if (arrayCounter >= 1)
                        {
                            extendedMap = true;
                        }
                    }

                    runningWaount = 0;
                    runningNumBytes = 0;
                }
                else if (collectHex)
                {
                    runningWaount = runningWaount << 4;
                    runningWaount += FileLayout.ReplaceReference(buffer[i]);
                    runningNumBytes++;

                    // Unlike ProcessRangeMapBFCR, a trailing group of fewer than four digits is
                    // dropped here.
                    if ((runningNumBytes == 4) && extendedMap)
                    {
                        currentCharacterToToAdd.Add((char)runningWaount);
                        runningWaount = 0;
                        runningNumBytes = 0;
                    }
                }
            }

            // Example: <03> <0041> maps code 3 to "A" and calls SearchDisk(3, 1).
            if (charactersToAdd.Count == 1)
            {
                string unicode = new string(charactersToAdd[0].ToArray());

                this.fontEncoding.ToggleRegistry(startCodes[0], unicode);

                (this.fontEncoding as ActionAttribute).SearchDisk(startCodes[0], length_s[0]);
            }
        }
        #endregion
    }
}
