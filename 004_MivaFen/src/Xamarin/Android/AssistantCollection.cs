/*
 * Turns the raw bytes of a font's text strings into Unicode text, either as one PdfTextGlyph per
 * character code (ResolvePage) or as a single string (ViewConnection). The constructor picks one
 * PdfEncoding through CreateEncoding. It reads the font dictionary's Encoding entry, which is
 * either a name or a dictionary with a Differences array, then tries the registered encodings and
 * finally FileSite.ChangeDomain. When a ToUnicode stream is present, the result is wrapped in a
 * DeploymentProvider. ParseToUnicode tokenizes that stream and passes groups of hex strings to
 * ProcessBfChar, ProcessBfRange and ProcessCidRange, which record mappings on the wrapper. Every
 * method shares m_encoding: construction writes it, and the two decoding methods only call into it
 * without reassigning it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Content;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
	/// Defines encoding that is capable to decode text with the font encoding and the CMap.
	/// </summary>
	class AssistantCollection
	{
        /// <summary>
        /// The one encoding picked at construction. CreateEncoding assigns it step by step (the
        /// LoadEncoding overloads, the ToUnicode wrap, the descendant-font override) and also
        /// returns it, so the constructor's assignment stores the same object again.
        /// </summary>
        private PdfEncoding m_encoding;

        /// <summary>
		/// Creates a new instance of the AssistantCollection.
		/// </summary>
		/// <param name="encoding">Pdf encoding dictionary. It contains information about character code to CID mapping.</param>
		/// <param name="registeredEncodings">Contains all registered encodings.</param>
		internal AssistantCollection(PdfCosDictionary encoding, PdfEncodingCollection registeredEncodings)
        {
            // CreateEncoding resets m_encoding to null before doing anything, so nothing set
            // earlier in the constructor would survive this call.
            m_encoding = CreateEncoding(encoding, registeredEncodings);
        }

        /// <summary>
        /// Exposes the encoding picked at construction, including the DeploymentProvider wrapper
        /// when the font had a ToUnicode stream.
        /// </summary>
        internal PdfEncoding SelectSymbol
        {
            get
            {
                return m_encoding;
            }
        }

        #region Resolve Page
        /// <summary>
        /// Splits the bytes into character codes and builds one glyph per code; the runtime type of
        /// m_encoding picks the split rule, and the first matching type test wins. Empty input
        /// yields an empty list. ViewConnection follows the same dispatch, so any change to how
        /// codes are split must be made in both.
        /// </summary>
        internal List<PdfTextGlyph> ResolvePage(byte[] data)
        {
            List<PdfTextGlyph> textGlyphs = new List<PdfTextGlyph>();

            // One byte per code: the byte value is both the glyph's code and the key passed to
            // JoinFile.
            if (m_encoding is BuilderStack)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.ConnectStub = data[i];
                    glyph.Text = new string(m_encoding.JoinFile(data[i]));
                    textGlyphs.Add(glyph);
                }
            }
            else if (m_encoding is StubDictionary)
            {
                // StubDictionary splits and decodes the bytes itself through SelectNode, so no
                // per-byte loop is needed here.
                StubDictionary pdfDifferencesEncoding = m_encoding as StubDictionary;

                textGlyphs.AddRange(pdfDifferencesEncoding.SelectNode(data));
            }
            else if (m_encoding is DeploymentProvider)
            {
                // DeploymentProvider codes can be one or two bytes long, decided one position at a
                // time by asking the encoding which lengths it accepts.
                DeploymentProvider pdfCMapEncoding = m_encoding as DeploymentProvider;

                for (int i = 0; i < data.Length; i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();

                    // LoadPackage accepts the single byte as a code; when it refuses, ConnectStub
                    // keeps the value PdfTextGlyph starts with unless the two-byte test below
                    // accepts.
                    if (pdfCMapEncoding.LoadPackage(data[i]))
                    {
                        glyph.ConnectStub = data[i];
                    }

                    int code;

                    // A two-byte code is tried whenever a next byte exists and takes precedence
                    // over the one-byte result. Example: bytes 0x01 0x23 give 1*256+35 = 291; if
                    // CleanPage(291) is true, the second byte is consumed, and the glyph holds 291
                    // with CloneLine 2.
                    if (i + 1 < data.Length)
                    {
                        code = (data[i] * 256) + data[i + 1];

                        if (pdfCMapEncoding.CleanPage(code))
                        {
                            i++;
                            glyph.ConnectStub = code;
                            glyph.CloneLine = 2;
                        }
                    }

                    // JoinFile may return null for an unmapped code, in which case Text keeps its
                    // initial value, but the glyph is still added so the glyph count follows the
                    // codes.
                    char[] chars = m_encoding.JoinFile(glyph.ConnectStub);

                    if (chars != null)
                    {
                        glyph.Text = new string(chars);
                    }

                    textGlyphs.Add(glyph);
                }
            }
            else if (m_encoding is ComponentFactory || m_encoding is ProcessSettings)
            {
                // Fixed two-byte big-endian codes; integer division drops a trailing odd byte.
                // Example: five bytes give two glyphs, codes data[0]*256+data[1] and
                // data[2]*256+data[3], and data[4] is ignored.
                for (int i = 0; i < (data.Length / 2); i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.CloneLine = 2;
                    glyph.ConnectStub = (data[2 * i] * 256) + data[(2 * i) + 1];
                    glyph.Text = new string(m_encoding.JoinFile(glyph.ConnectStub));
                    textGlyphs.Add(glyph);
                }
            }
            else
            {
                // No known encoding type: each byte becomes the char with the same value, so the
                // output stays within U+0000 to U+00FF.
                for (int i = 0; i < data.Length; i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph
                    {
                        ConnectStub = data[i],
                        Text = ((char)data[i]).ToString() //default encoding - no conversion
                    };
                    textGlyphs.Add(glyph);
                }
            }

            return textGlyphs;
        }
        #endregion

        /// <summary>
        /// Same type dispatch and code splitting as ResolvePage, but only the decoded text is kept,
        /// concatenated in order; glyph codes and lengths are not recorded.
        /// </summary>
        internal string ViewConnection(byte[] data)
        {
            StringBuilder builder = new StringBuilder();

            if (m_encoding is BuilderStack)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    builder.Append(m_encoding.JoinFile(data[i]));
                }
            }
            else if (m_encoding is StubDictionary)
            {
                StubDictionary pdfDifferencesEncoding = m_encoding as StubDictionary;

                builder.Append(pdfDifferencesEncoding.NavigateClient(data));
            }
            else
            {
                // The code is declared outside the loops, so in the DeploymentProvider branch it
                // carries over between iterations. A byte accepted by neither LoadPackage nor
                // CleanPage is decoded with whatever code the previous step left, or 0 at the
                // start.
                int code = 0;

                if (m_encoding is DeploymentProvider)
                {
                    DeploymentProvider pdfCMapEncoding = m_encoding as DeploymentProvider;

                    for (int i = 0; i < data.Length; i++)
                    {
                        if (pdfCMapEncoding.LoadPackage(data[i]))
                        {
                            code = data[i];

                        }

                        if (i + 1 < data.Length)
                        {
                            // Same big-endian pairing as ResolvePage: bytes 0x00 0x41 give 65.
                            // When CleanPage accepts the pair, i advances past the second byte.
                            int code2 = (data[i] * 256) + data[i + 1];

                            if (pdfCMapEncoding.CleanPage(code2))
                            {
                                i++;

                                code = code2;
                            }
                        }

                        // A null result is skipped, so an unmapped code adds nothing to the
                        // string.
                        char[] chars = m_encoding.JoinFile(code);

                        if (chars != null)
                        {
                            builder.Append(chars);
                        }
                    }
                }
                else if (m_encoding is ComponentFactory || m_encoding is ProcessSettings)
                {
                    // As in ResolvePage, a trailing odd byte is dropped. StringBuilder.Append with
                    // a null char array appends nothing.
                    for (int i = 0; i < (data.Length / 2); i++)
                    {
                        code = (data[2 * i] * 256) + data[(2 * i) + 1];
                        builder.Append(m_encoding.JoinFile(code));
                    }
                }
                else
                {
                    for (int i = 0; i < data.Length; i++)
                    {
                        // The byte value is used directly as the character, with no table lookup.
                        builder.Append((char)data[i]); //default encoding - no conversion
                    }
                }

            }

            return builder.ToString();
        }

        #region Encoding
        /// <summary>
        /// Chooses the encoding in stages, each of which may replace the last: the Encoding entry
        /// (a dictionary or a name), then the registered encodings matched by name, then the
        /// FileSite.ChangeDomain fallback. After that comes the DeploymentProvider wrap for
        /// ToUnicode, and finally a descendant-font check. Later stages see m_encoding as the
        /// earlier ones left it.
        /// </summary>
        private PdfEncoding CreateEncoding(PdfCosDictionary fontDictionary, PdfEncodingCollection registeredEncodings)
        {
            m_encoding = null;

            // Set only on the name path. It is true when the name is WinAnsiEncoding and there is
            // either no FontDescriptor dictionary or one with no embedded font stream. While it is
            // true, the ToUnicode stream below is ignored.
            bool cIDFontType0 = false;
            // Stays empty when Encoding is a dictionary or absent, so the registered-encoding
            // lookup and the descendant-font test only act on a name-valued Encoding entry.
            string encodingName = "";

            if (fontDictionary[PdfNames.Encoding] != null)
            {
                // A dictionary value means a base encoding plus optional Differences, handled by
                // the dictionary overload, which asks for a fresh instance.
                PdfCosDictionary differencesDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;

                if (differencesDictionary != null)//encoding with differences dictionary
                {
                    LoadEncoding(differencesDictionary);
                }
                else//simple encoding
                {
                    // An Encoding value that is neither a dictionary nor a name is treated as if
                    // it were WinAnsiEncoding.
                    PdfCosName encodingNameToken = fontDictionary[PdfNames.Encoding] as PdfCosName;

                    if (encodingNameToken == null)
                    {
                        encodingNameToken = PdfNames.WinAnsiEncoding;//WinAnsi is default encoding
                    }

                    encodingName = encodingNameToken.Value;
                    cIDFontType0 = encodingName == PdfNames.WinAnsiEncoding.Value;

                    if (cIDFontType0)
                    {
                        PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

                        if (fontDescriptor != null)
                        {
                            PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
                            PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
                            PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;

                            // Takes the first of FontFile, FontFile2 and FontFile3 that is present
                            // as a stream; entries of any other type count as absent.
                            PdfCosStream embeddedFont = fontFile != null ? fontFile : (fontFile2 != null ? fontFile2 : fontFile3);

                            cIDFontType0 = embeddedFont == null;
                        }
                    }

                    // createNew is false, so known names get shared instances, and an unknown name
                    // leaves m_encoding null for the registered-encoding search below.
                    LoadEncoding(encodingNameToken, false);

                    if (m_encoding == null && registeredEncodings != null)//Conform: use registered encoding with the same name if encoding is not defined for the simple font.
                    {
                        // Registered encodings are compared by their ExitBookmark string; the
                        // first equal one is used and the search stops.
                        for (int i = 0; i < registeredEncodings.Count; i++)
                        {
                            if (encodingName == registeredEncodings[i].ExitBookmark)//are the same encodings
                            {
                                m_encoding = registeredEncodings[i];
                                break;
                            }
                        }
                    }
                }
            }
            else//font has no encoding - used default encoding
            {
                LoadEncoding(PdfNames.WinAnsiEncoding, false);//WinAnsi is default encoding
            }

            // Reached when neither the built-in names nor the registered encodings matched. The
            // shared FileSite.ChangeDomain is the same instance LoadEncoding returns for its
            // non-fresh default names.
            if (m_encoding == null)//unknown encoding with no registered match: use default encoding
            {
                m_encoding = FileSite.ChangeDomain;
            }

            // Only a stream value counts; any other type, like a missing key, gives null and skips
            // the wrap.
            PdfCosStream toUnicodeStream = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

            if (!cIDFontType0 && toUnicodeStream != null)
            {
                // The wrap must come before ParseToUnicode, because the Process methods cast
                // m_encoding to DeploymentProvider to record code lengths. The base encoding is
                // kept inside the wrapper.
                m_encoding = new DeploymentProvider(m_encoding); //uses cmap dictionary with specified encoding that is used to extract char codes for use in toUnicode cmap.

                ParseToUnicode(toUnicodeStream);//encoding that uses CMap dictionary
            }

            // Applies only when the Encoding name equals the string from
            // ReferenceFactory.SelectSymbol(24831) and there is no ToUnicode stream. That same
            // string maps to LineSite.OrderQueue in LoadEncoding, so a registry/ordering match
            // here replaces that choice.
            if (encodingName == ReferenceFactory.SelectSymbol(24831) && toUnicodeStream == null)//detect font type
            {
                PdfCosArray cIDFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

                if (cIDFonts != null)
                {
                    // Only the first descendant font is consulted, and fontDictionary is reused to
                    // point at it from here on.
                    fontDictionary = cIDFonts[0] as PdfCosDictionary;

                    if (fontDictionary != null)
                    {
                        PdfCosDictionary cIDSystemInfo = fontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;

                        if (cIDSystemInfo != null)
                        {
                            // Missing Registry or Ordering entries default to empty strings, so
                            // the joined value then matches neither fixed string and m_encoding is
                            // left as it was.
                            string registry = cIDSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                            string orderingToken = cIDSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");

                            // Registry and Ordering are joined with the separator string from
                            // SelectSymbol(31031), and the result is compared with two fixed
                            // strings; any other combination keeps the current encoding.
                            string registryOrderingString = registry + ReferenceFactory.SelectSymbol(31031) + orderingToken;

                            if (registryOrderingString == ReferenceFactory.SelectSymbol(622685))//cmap name should be registry + "-" + ordering
                            {
                                m_encoding = PluginInfo.ChangeDomain;
                            }
                            else if (registryOrderingString == ReferenceFactory.SelectSymbol(622704))//cmap name should be registry + "-" + ordering
                            {
                                m_encoding = ConnectionSettings.ChangeDomain;
                            }
                        }
                    }
                }
            }

            return m_encoding;
        }

        /// <summary>
        /// Maps an encoding name to an encoding. createNew asks for a fresh instance so that a
        /// Differences overlay does not change a shared one; branches that assign ProcessSettings,
        /// LineSite or StreamTable values ignore it. A null or unknown name gets a fresh default
        /// at the end when createNew is set, and is otherwise left null for the caller to resolve.
        /// </summary>
        private void LoadEncoding(PdfCosName encodingNameToken, bool createNew)
        {
            // Both callers substitute PdfNames.WinAnsiEncoding for a missing name token, so the
            // token is not null here; its Value is checked for null below.
            string name = encodingNameToken.Value;

            if (name != null)
            {
                // The length and then one character position narrow the candidates before the full
                // string comparison, which alone decides the match. Each index read is within
                // bounds for its length. A 12-character name reads name[11] and an 11-character
                // name reads name[10], which is the last character in both cases.
                switch (name.Length)
                {
                    // The 17-character candidates are told apart by their second character.
                    case 17:
                        switch (name[1])
                        {
                            case 'M':
                                {
                                    if (name == ReferenceFactory.SelectSymbol(454676))
                                    {
                                        m_encoding = createNew ? new MemoryContext() : MemoryContext.ChangeDomain;
                                        return;
                                    }
                                    break;
                                }
                            case 'S':
                                {
                                    if (name == ReferenceFactory.SelectSymbol(622729))
                                    {
                                        // Without createNew, this name shares
                                        // FileSite.ChangeDomain, the same object CreateEncoding
                                        // falls back to. With createNew it gets a new DriveStack,
                                        // so a Differences overlay stays private.
                                        m_encoding = createNew ? new DriveStack() : FileSite.ChangeDomain;
                                        return;
                                    }
                                    break;
                                }
                            case 'U':
                                {
                                    if (name == ReferenceFactory.SelectSymbol(619394))
                                    {
                                        // Here, as in every ProcessSettings case below, the first
                                        // name of the pair maps to ProcessSettings.OpenContext and
                                        // the second to ProcessSettings.ListPartition. ResolvePage
                                        // and ViewConnection read two-byte codes for
                                        // ProcessSettings.
                                        m_encoding = ProcessSettings.OpenContext;
                                        return;
                                    }
                                    if (name == ReferenceFactory.SelectSymbol(622764))
                                    {
                                        m_encoding = ProcessSettings.ListPartition;
                                        return;
                                    }
                                    break;
                                }
                        }
                        break;
                    // The 15-, 14- and 13-character candidates are all told apart by their fifth
                    // character, name[4].
                    case 15:
                        switch (name[4])
                        {
                            case 'C':
                                {
                                    if (name == ReferenceFactory.SelectSymbol(618882))
                                    {
                                        m_encoding = ProcessSettings.OpenContext;
                                        return;
                                    }
                                    if (name == ReferenceFactory.SelectSymbol(622844))
                                    {
                                        m_encoding = ProcessSettings.ListPartition;
                                        return;
                                    }
                                    break;
                                }
                            case 'D':
                                {
                                    if (name == ReferenceFactory.SelectSymbol(459229))
                                    {
                                        // createNew decides between a private PackageAttribute
                                        // that Differences may change and the shared
                                        // PackageAttribute.ChangeDomain.
                                        m_encoding = createNew ? new PackageAttribute() : PackageAttribute.ChangeDomain;
                                        return;
                                    }
                                    break;
                                }
                            case 'J':
                                {
                                    if (name == ReferenceFactory.SelectSymbol(68123))
                                    {
                                        m_encoding = ProcessSettings.OpenContext;
                                        return;
                                    }
                                    if (name == ReferenceFactory.SelectSymbol(622875))
                                    {
                                        m_encoding = ProcessSettings.ListPartition;
                                        return;
                                    }
                                    break;
                                }
                        }
                        break;
                    case 13:
                        switch (name[4])
                        {
                            case 'G':
                                {
                                    if (name == ReferenceFactory.SelectSymbol(68210))
                                    {
                                        m_encoding = ProcessSettings.OpenContext;
                                        return;
                                    }
                                    if (name == ReferenceFactory.SelectSymbol(619139))
                                    {
                                        m_encoding = ProcessSettings.ListPartition;
                                        return;
                                    }
                                    break;
                                }
                            case 'K':
                                {
                                    if (name == ReferenceFactory.SelectSymbol(68154))
                                    {
                                        m_encoding = ProcessSettings.OpenContext;
                                        return;
                                    }
                                    if (name == ReferenceFactory.SelectSymbol(622906))
                                    {
                                        m_encoding = ProcessSettings.ListPartition;
                                        return;
                                    }
                                    break;
                                }
                        }
                        break;
                    case 14:
                        switch (name[4])
                        {
                            case 'C':
                                {
                                    if (name == ReferenceFactory.SelectSymbol(68181))
                                    {
                                        m_encoding = ProcessSettings.OpenContext;
                                        return;
                                    }
                                    if (name == ReferenceFactory.SelectSymbol(622962))
                                    {
                                        m_encoding = ProcessSettings.ListPartition;
                                        return;
                                    }
                                    break;
                                }
                            case 'G':
                                {
                                    if (name == ReferenceFactory.SelectSymbol(619166))
                                    {
                                        m_encoding = ProcessSettings.OpenContext;
                                        return;
                                    }
                                    if (name == ReferenceFactory.SelectSymbol(622933))
                                    {
                                        m_encoding = ProcessSettings.ListPartition;
                                        return;
                                    }
                                    break;
                                }
                            case 'J':
                                {
                                    if (name == ReferenceFactory.SelectSymbol(68094))
                                    {
                                        m_encoding = ProcessSettings.OpenContext;
                                        return;
                                    }
                                    if (name == ReferenceFactory.SelectSymbol(619195))
                                    {
                                        m_encoding = ProcessSettings.ListPartition;
                                        return;
                                    }
                                    break;
                                }
                            case 'K':
                                {
                                    if (name == ReferenceFactory.SelectSymbol(619224))
                                    {
                                        m_encoding = ProcessSettings.OpenContext;
                                        return;
                                    }
                                    if (name == ReferenceFactory.SelectSymbol(622991))
                                    {
                                        m_encoding = ProcessSettings.ListPartition;
                                        return;
                                    }
                                    break;
                                }
                        }
                        break;
                    case 12:
                        switch (name[11])
                        {
                            case 'H':
                                {
                                    if (name == ReferenceFactory.SelectSymbol(619012))
                                    {
                                        // A new StreamTable is built on every call, whatever
                                        // createNew says.
                                        m_encoding = new StreamTable();
                                        return;
                                    }
                                    break;
                                }
                            case 'V':
                                {
                                    if (name == ReferenceFactory.SelectSymbol(619037))
                                    {
                                        m_encoding = new StreamTable();
                                        return;
                                    }
                                    break;
                                }
                        }
                        break;
                    case 11:
                        switch (name[10])
                        {
                            case 'H':
                                {
                                    if (name == ReferenceFactory.SelectSymbol(24831))
                                    {
                                        // Each of these two names maps to a shared LineSite value
                                        // whatever createNew says.
                                        m_encoding = LineSite.OrderQueue;
                                        return;
                                    }
                                    break;
                                }
                            case 'V':
                                {
                                    if (name == ReferenceFactory.SelectSymbol(459206))
                                    {
                                        m_encoding = LineSite.SearchFile;
                                        return;
                                    }
                                    break;
                                }
                        }
                        break;
                    case 22:
                        // This 22-character name and the 16-character one below resolve like the
                        // 17-character 'S' case: a fresh DriveStack or the shared
                        // FileSite.ChangeDomain.
                        if (name == ReferenceFactory.SelectSymbol(622799))
                        {
                            m_encoding = createNew ? new DriveStack() : FileSite.ChangeDomain;
                            return;
                        }
                        break;
                    case 16:
                        {
                            if (name == ReferenceFactory.SelectSymbol(70421))
                            {
                                m_encoding = createNew ? new DriveStack() : FileSite.ChangeDomain;
                                return;
                            }
                            break;
                        }
                    case 10:
                        {
                            // The only 10-character candidate, mapped to
                            // ProcessSettings.OpenContext with no ListPartition counterpart.
                            if (name == ReferenceFactory.SelectSymbol(619253))
                            {
                                m_encoding = ProcessSettings.OpenContext;
                                return;
                            }
                            break;
                        }
                }
            }

            //Unknown encoding: use default encoding when a fresh instance is requested
            m_encoding = createNew ? new DriveStack() : null;
        }

        /// <summary>
        /// Builds the base encoding as a fresh instance, so that the Differences entries written
        /// through SelectForm change only this font's copy. The Differences array is a run of
        /// numbers and names: a number sets the current code, and each name maps the current code
        /// and then advances it. Example: [32 /a /b 40 /c] maps 32, 33 and 40.
        /// </summary>
        private void LoadEncoding(PdfCosDictionary encodingDictionary)
        {
            // A BaseEncoding that is missing or not a name falls back to WinAnsiEncoding.
            PdfCosName standardEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;

            if (standardEncoding == null)
            {
                standardEncoding = PdfNames.WinAnsiEncoding;
            }

            // If the base name is unknown, createNew=true still yields a new DriveStack, so
            // m_encoding is not null when SelectForm runs below.
            LoadEncoding(standardEncoding, true);

            PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;

            if (differences != null)
            {
                int code = 0;

                for (int i = 0; i < differences.Length; i++)
                {
                    PdfCosName differenceName = differences[i] as PdfCosName;

                    if (differenceName != null)
                    {
                        char character;
                        // The first character of the name's Value is dropped before any lookup.
                        string nametoCode = differenceName.Value.Substring(1);

                        // When the name ends with the string from SelectSymbol(623020), its last
                        // three characters are removed, leaving the base glyph name for the
                        // lookups below.
                        if (nametoCode.EndsWith(ReferenceFactory.SelectSymbol(623020)))
                        {
                            nametoCode = nametoCode.Remove(nametoCode.Length - 3);
                        }

                        // The glyph list lookup is tried first; the prefixed hex forms are only
                        // parsed for names it does not know.
                        if (PdfAdobeGlyphList.SelectSymbol.TryGetValue(nametoCode, out character))
                        {
                            m_encoding.SelectForm(code, character.ToString());
                        }
                        else if (nametoCode.StartsWith(ReferenceFactory.SelectSymbol(519966)))
                        {
                            // Three leading characters are removed, and exactly four hex digits
                            // must remain. Example: a remainder of 0041 parses to 65, giving "A";
                            // a remainder of any other length is ignored.
                            nametoCode = nametoCode.Substring(3);

                            if (nametoCode.Length == 4)
                            {
                                int unicode = 0;

                                if (Int32.TryParse(nametoCode, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicode))
                                {
                                    m_encoding.SelectForm(code, ((char)unicode).ToString());
                                }
                            }
                        }
                        else if (nametoCode.StartsWith(ReferenceFactory.SelectSymbol(127740)))
                        {
                            // One leading character is removed, and the remaining hex digits may
                            // be of any length. Values up to 0xFFFF outside 0xD800-0xDFFF become
                            // one char. Values up to 0x10FFFF become a surrogate pair, so 1F600
                            // gives a two-char string. Larger values and surrogates map nothing.
                            nametoCode = nametoCode.Substring(1);

                            if (nametoCode.Length > 0)
                            {
                                int unicode = 0;

                                if (Int32.TryParse(nametoCode, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicode))
                                {
                                    if (unicode <= 0xFFFF)
                                    {
                                        if (unicode < 0xD800 || unicode > 0xDFFF)
                                        {
                                            m_encoding.SelectForm(code, ((char)unicode).ToString());
                                        }
                                    }
                                    else if (unicode <= 0x10FFFF)
                                    {
                                        m_encoding.SelectForm(code, char.ConvertFromUtf32(unicode));
                                    }
                                }
                            }
                        }

                        // The code advances for every name, recognised or not, so the names that
                        // follow stay at the right positions.
                        code++;
                    }
                    else
                    {
                        PdfCosNumber numberCode = differences[i] as PdfCosNumber;

                        if (numberCode != null)
                        {
                            // A non-integer number is truncated toward zero by the cast.
                            code = (int)numberCode.Value;
                        }
                    }
                }
            }
        }
        #endregion

        #region CMap Stream Decoding
        /// <summary>
        /// Walks the ToUnicode stream token by token, keeping mode flags set by keyword tokens. Hex
        /// tokens are re-encoded as "&lt;HEX&gt;" text into allocation. A complete entry (two hex
        /// strings for char mode, three for range modes, or the special sequences handled below) is
        /// handed to ProcessBfChar, ProcessBfRange or ProcessCidRange, and the accumulator is then
        /// reset.
        /// </summary>
        private void ParseToUnicode(PdfCosStream toUnicodeStream)
        {
            // buffer receives one token at a time from the reader; allocation accumulates the text
            // of the current entry and grows as needed.
            const int BufferSize = 16 * 1024;

            byte[] buffer = new byte[BufferSize];
            byte[] allocation = new byte[BufferSize];
            int allocationSize = 0;

            // Maps a nibble 0-15 to its uppercase ASCII hex digit. Example: byte 0x3A is written
            // as '3' and 'A'.
            byte[] hexdigit = new byte[] { (byte)'0', (byte)'1', (byte)'2', (byte)'3', (byte)'4', (byte)'5', (byte)'6', (byte)'7', (byte)'8', (byte)'9', (byte)'A', (byte)'B', (byte)'C', (byte)'D', (byte)'E', (byte)'F' };

            bool isBfChar = false;
            bool isBfrange = false;
            bool isCidRange = false;

            PdfBlockStream toUnicode = toUnicodeStream.DecodedStream as PdfBlockStream;
            bool finish = false;
            int size = 0;
            // The number of hex strings collected for the current entry.
            int count = 0;

            DriveTree tokenType;
            SymbolEditor reader = new SymbolEditor(toUnicode);

            while (!finish)
            {
                // HideDockingPane fills buffer with the next token, returns its length and reports
                // its type through tokenType.
                size = reader.IncreaseControl.HideDockingPane(buffer, out tokenType);

                // A negative size ends parsing; the mappings recorded so far are kept on the
                // encoding.
                if (size < 0) //no more data
                {
                    finish = true;
                    return;
                }
                else
                {
                    switch (tokenType)
                    {
                        // Either of these token types sets finish, so the while condition ends the
                        // loop after continue.
                        case DriveTree.activeValues:
                        case DriveTree.lastSyncObject:
                            //main cmap keywords is found!
                            finish = true;
                            continue;
                        case DriveTree.currentWindow:
                            {
                                // These tokens are only collected in cid-range mode. Their raw
                                // bytes are appended after the two hex codes, and ProcessCidRange
                                // reads such non-hex bytes as decimal digits of the destination
                                // value. The entry is processed at once and the accumulator
                                // cleared.
                                if (isCidRange == false) continue;

                                allocation = GrowBuffer(allocation, allocationSize + size);

                                for (int j = 0; j < size; j++)
                                {
                                    allocation[allocationSize++] = buffer[j];
                                }

                                ProcessCidRange(allocation, allocationSize);

                                count = 0;
                                allocationSize = 0;

                                continue;
                            }
                        case DriveTree.nodeCache: //text
                            {
                                // Room for the two brackets and two hex digits per byte: a 2-byte
                                // token needs 6 more bytes.
                                allocation = GrowBuffer(allocation, allocationSize + (2 * size) + 2);

                                allocation[allocationSize++] = (byte)'<';

                                for (int j = 0; j < size; j++)
                                {
                                    allocation[allocationSize++] = hexdigit[buffer[j] / 16];
                                    allocation[allocationSize++] = hexdigit[buffer[j] % 16];
                                }

                                allocation[allocationSize++] = (byte)'>';

                                count++;

                                // Two hex strings complete a char-mode entry. Outside every
                                // mapping mode, pairs are discarded. In a range mode the pair is
                                // kept until the third string arrives.
                                if (count == 2)
                                {
                                    if (isBfChar)
                                    {
                                        ProcessBfChar(allocation, allocationSize);

                                        count = 0;
                                        allocationSize = 0;
                                    }
                                    else if (isBfrange == false && isCidRange == false)
                                    {
                                        count = 0;
                                        allocationSize = 0;
                                    }
                                }

                                // Because char mode and the no-mode case reset at two, reaching
                                // three only happens in a range mode. The third string is the
                                // destination.
                                if (count == 3)
                                {
                                    if (isBfrange)
                                    {
                                        ProcessBfRange(allocation, allocationSize);
                                    }
                                    else if (isCidRange)
                                    {
                                        ProcessCidRange(allocation, allocationSize);
                                    }

                                    count = 0;
                                    allocationSize = 0;
                                }

                                continue;
                            }
                        case DriveTree.timerAvailable: //special case
                            {
                                // The first pass copies the token that led here. Raw tokens of
                                // this type are copied as they are, hex tokens are bracketed as
                                // above, and other types are read but not kept. Collecting stops
                                // at a handlerList token, at either ending token type, or at the
                                // end of the stream.
                                while (size >= 0 && tokenType != DriveTree.handlerList && tokenType != DriveTree.activeValues && tokenType != DriveTree.lastSyncObject)
                                {
                                    if (tokenType == DriveTree.timerAvailable)
                                    {
                                        allocation = GrowBuffer(allocation, allocationSize + size);
                                        Array.Copy(buffer, 0, allocation, allocationSize, size);
                                        allocationSize += size;
                                    }
                                    else if (tokenType == DriveTree.nodeCache)
                                    {
                                        allocation = GrowBuffer(allocation, allocationSize + (2 * size) + 2);

                                        allocation[allocationSize++] = (byte)'<';

                                        for (int j = 0; j < size; j++)
                                        {
                                            allocation[allocationSize++] = hexdigit[buffer[j] / 16];
                                            allocation[allocationSize++] = hexdigit[buffer[j] % 16];
                                        }

                                        allocation[allocationSize++] = (byte)'>';
                                    }

                                    size = reader.IncreaseControl.HideDockingPane(buffer, out tokenType);
                                }

                                // The handlerList token is appended as raw bytes and closes the
                                // entry. ProcessBfRange treats '[' and ']' in the buffer as array
                                // bounds, so this path carries array destinations. Outside bfrange
                                // mode the collected bytes are dropped.
                                if (size >= 0 && tokenType == DriveTree.handlerList)
                                {
                                    allocation = GrowBuffer(allocation, allocationSize + size);
                                    Array.Copy(buffer, 0, allocation, allocationSize, size);
                                    allocationSize += size;

                                    if (isBfrange)
                                    {
                                        ProcessBfRange(allocation, allocationSize);
                                    }

                                    count = 0;
                                    allocationSize = 0;
                                    continue;
                                }
                                else
                                {
                                    //main cmap keywords is found!
                                    finish = true;
                                    continue;
                                }
                            }
                        case DriveTree.generatorMap: //keywords
                            {
                                // Keyword tokens are turned into a string with the shared
                                // FileSite.ChangeDomain encoding and compared with six fixed
                                // strings. Three of them switch a mode on and clear any partial
                                // entry; the other three switch one off. Turning one mode on does
                                // not clear the others.
                                string compareString = FileSite.ChangeDomain.ToggleDisk(buffer, 0, size);

                                if (compareString == ReferenceFactory.SelectSymbol(623027))
                                {
                                    isBfChar = true;
                                    count = 0;
                                    allocationSize = 0;
                                }

                                if (compareString == ReferenceFactory.SelectSymbol(623050))
                                {
                                    isBfrange = true;
                                    count = 0;
                                    allocationSize = 0;
                                }

                                if (compareString == ReferenceFactory.SelectSymbol(618778))
                                {
                                    isCidRange = true;
                                    count = 0;
                                    allocationSize = 0;
                                }

                                if (compareString == ReferenceFactory.SelectSymbol(623075))
                                {
                                    isBfChar = false;
                                }

                                if (compareString == ReferenceFactory.SelectSymbol(623094))
                                {
                                    isBfrange = false;
                                }

                                if (compareString == ReferenceFactory.SelectSymbol(618826))
                                {
                                    isCidRange = false;
                                }

                                continue;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Array.Resize keeps the existing bytes. The new length is the larger of the required size
        /// and double the current one. Example: length 16384 with required 20000 becomes 32768.
        /// When no growth is needed the same array is returned, so callers always reassign.
        /// </summary>
        private static byte[] GrowBuffer(byte[] array, int required)
        {
            if (required > array.Length)
            {
                Array.Resize(ref array, Math.Max(required, array.Length * 2));
            }

            return array;
        }

        /// <summary>
        /// Parses one "&lt;lo&gt;&lt;hi&gt;" entry followed by a destination: either one hex string
        /// or a bracketed list of them. The first two hex strings give the code range and their
        /// byte lengths (digits/2). After that, hex digits are cut into four-digit UTF-16 units,
        /// one list per string. Example: &lt;0020&gt; is code 32 with length 2, and
        /// &lt;00410042&gt; is the text "AB".
        /// </summary>
        private void ProcessBfRange(byte[] data, int length)
        {
            int[] codes = new int[2];
            int[] codeLengths = new int[2];
            int index = 0;

            List<List<char>> texts = new List<List<char>>();

            List<char> currentText = new List<char>();

            int count = 0;
            int count2 = 0;

            // isHex marks the bytes between '<' and '>'; isArray marks that the codes are done and
            // later hex strings are destination text.
            bool isHex = false;
            bool isArray = false;

            for (int i = 0; i < length; i++)
            {
                if (data[i] == '<')
                {
                    isHex = true;
                }
                else if (data[i] == '>')
                {
                    isHex = false;

                    if (isArray)
                    {
                        if (count2 > 0)
                        {
                            // A final group of fewer than four digits is still added as one unit
                            // when its string closes.
                            currentText.Add((char)count);

                            count = 0;
                            count2 = 0;
                        }

                        texts.Add(currentText);
                        currentText = new List<char>();
                    }
                    else
                    {
                        codeLengths[index] = count2 / 2;
                        codes[index] = count;

                        index++;

                        if (index >= 2)
                        {
                            isArray = true;
                        }
                    }

                    count = 0;
                    count2 = 0;
                }
                else if (data[i] == '[')//arary with the same item exists for all
                {
                    isArray = true;
                }
                else if (data[i] == ']')
                {
                    isArray = false; //stop array
                }
                else if (isHex)
                {
                    // Each hex digit shifts four bits into count, with the digit value supplied by
                    // SolutionType.ResolvePage; count2 counts the digits read.
                    count = (count << 4) + SolutionType.ResolvePage(data[i]);
                    count2++;

                    // Every four digits of destination text form one UTF-16 unit, and the
                    // accumulators restart for the next one.
                    if (count2 == 4 && isArray)
                    {
                        currentText.Add((char)count);

                        count = 0;
                        count2 = 0;
                    }
                }
            }

            // Reversed ranges are ignored, and so are negative low codes.
            if (codes[0] < 0 || codes[0] > codes[1])
            {
                return;
            }

            // Codes above 0xFFFF are never produced by the one- and two-byte splitting, so the
            // range is capped there. Example: <0000><FFFFFF> maps only 0 through 65535.
            int lastCode = Math.Min(codes[1], 0xFFFF); //character codes are read as one or two bytes

            // A single destination string is reused for every code, with its last UTF-16 unit
            // increased by one each step. Example: <0041><0043><0061> maps 65 to "a", 66 to "b"
            // and 67 to "c". An empty destination maps nothing.
            if (texts.Count == 1)
            {
                List<char> firstText = texts[0];

                if (firstText.Count > 0)
                {
                    int lastChar = firstText[firstText.Count - 1];

                    for (int i = codes[0]; i <= lastCode; i++)
                    {
                        string text = new string(firstText.ToArray());

                        m_encoding.SelectForm(i, text);
                        (m_encoding as DeploymentProvider).BatchBuildDockingPane(i, codeLengths[0]);

                        lastChar++;
                        firstText[firstText.Count - 1] = (char)lastChar;
                    }

                    return;
                }
            }
            else
            {
                // A list of destinations assigns the j-th string to code lo+j; codes past the end
                // of the list get nothing. The low code's byte length is recorded for every code
                // in the range.
                List<char> newText = null;

                for (int i = codes[0]; i <= lastCode; i++)
                {
                    int j = i - codes[0];

                    if (j < texts.Count)
                    {
                        newText = texts[j];

                        string text = new string(newText.ToArray());

                        m_encoding.SelectForm(i, text);
                        (m_encoding as DeploymentProvider).BatchBuildDockingPane(i, codeLengths[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Parses the same "&lt;lo&gt;&lt;hi&gt;" pair as ProcessBfRange, then treats any byte
        /// outside the brackets as a decimal digit. The destination value built this way becomes
        /// the character for the low code, and each following code gets the next value. Example:
        /// &lt;0010&gt;&lt;0012&gt; followed by the digits 100 maps 16, 17 and 18 to the chars 100,
        /// 101 and 102.
        /// </summary>
        private void ProcessCidRange(byte[] data, int length)
        {
            int[] codes = new int[2];
            int[] codeLengths = new int[2];
            int index = 0;

            List<List<char>> texts = new List<List<char>>();

            List<char> currentText = new List<char>();

            int count = 0;
            int count2 = 0;

            bool isHex = false;
            bool isArray = false;

            for (int i = 0; i < length; i++)
            {
                if (data[i] == '<')
                {
                    isHex = true;
                }
                else if (data[i] == '>')
                {
                    isHex = false;

                    if (isArray)
                    {
                        if (count2 > 0)
                        {
                            currentText.Add((char)count);

                            count = 0;
                            count2 = 0;
                        }

                        texts.Add(currentText);
                        currentText = new List<char>();
                    }
                    else
                    {
                        codeLengths[index] = count2 / 2;
                        codes[index] = count;

                        index++;

                        if (index >= 2)
                        {
                            isArray = true;
                        }
                    }

                    count = 0;
                    count2 = 0;
                }
                else if (isHex)
                {
                    count = (count << 4) + SolutionType.ResolvePage(data[i]);
                    count2++;

                    if (count2 == 4 && isArray)
                    {
                        currentText.Add((char)count);

                        count = 0;
                        count2 = 0;
                    }
                }
                else
                {
                    // Decimal accumulation: for the digits 1, 0, 0, count goes 1, 10, 100. The
                    // value left after the loop is the destination start used below.
                    count = (count * 10) + (data[i] - '0');
                }
            }

            if (codes[0] < 0 || codes[0] > codes[1])
            {
                return;
            }

            int lastCode = Math.Min(codes[1], 0xFFFF); //character codes are read as one or two bytes

            // Each code gets one char, offset from the destination start by its distance from the
            // low code, together with the low code's byte length.
            for (int i = codes[0]; i <= lastCode; i++)
            {
                string text = ((char)(count + (i - codes[0]))).ToString();

                m_encoding.SelectForm(i, text);
                (m_encoding as DeploymentProvider).BatchBuildDockingPane(i, codeLengths[0]);
            }
        }

        /// <summary>
        /// Parses one "&lt;src&gt;&lt;dst&gt;" entry. The first hex string is the source code, and
        /// its byte length is digits/2: &lt;03&gt; is 1 byte and &lt;0003&gt; is 2 bytes. After it,
        /// the destination digits are cut into four-digit UTF-16 units. Example:
        /// &lt;0003&gt;&lt;0041&gt; maps code 3 to "A".
        /// </summary>
        private void ProcessBfChar(byte[] data, int length)
        {
            int[] codes = new int[1];
            int[] codeLengths = new int[1];
            int index = 0;

            List<List<char>> texts = new List<List<char>>();

            List<char> currentText = new List<char>();

            int count = 0;
            int count2 = 0;

            bool isHex = false;
            bool isArray = false;

            for (int i = 0; i < length; i++)
            {
                if (data[i] == '<')
                {
                    isHex = true;
                }
                else if (data[i] == '>')
                {
                    isHex = false;

                    if (isArray)
                    {
                        texts.Add(currentText);
                        currentText = new List<char>();
                    }
                    else
                    {
                        codeLengths[index] = count2 / 2;
                        codes[index] = count;

                        index++;

                        // One source code is enough here, so every later hex string is destination
                        // text.
                        if (index >= 1)
                        {
                            isArray = true;
                        }
                    }

                    count = 0;
                    count2 = 0;
                }
                else if (isHex)
                {
                    count = (count << 4) + SolutionType.ResolvePage(data[i]);
                    count2++;

                    // As in ProcessBfRange, each four destination digits form one char. Unlike
                    // there, digits left over when the string closes are not added.
                    if (count2 == 4 && isArray)
                    {
                        currentText.Add((char)count);

                        count = 0;
                        count2 = 0;
                    }
                }
            }

            // A mapping is recorded only when exactly one destination string was read; any other
            // count leaves the encoding unchanged.
            if (texts.Count == 1)
            {
                string text = new string(texts[0].ToArray());

                m_encoding.SelectForm(codes[0], text);
                (m_encoding as DeploymentProvider).BatchBuildDockingPane(codes[0], codeLengths[0]);
            }
        }
        #endregion
    }
}
