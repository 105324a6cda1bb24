/*
 * Defines the base type for encodings that convert between codes and characters, and the factories
 * that build one. An encoding can be read from a file or stream of code/character records, chosen
 * by name against a fixed set of strings, or built from a PDF name or dictionary with an optional
 * base encoding and a Differences array. The virtual members default to "no mapping" answers:
 * adding does nothing, lookups return -1 or null, and encoding writes nothing. Derived tables
 * override them, and each factory adds its mappings afterwards through CloneReference. The
 * name-based factories fall back to a fresh DatabaseSerializer, so an unknown or absent input
 * still yields a usable table.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Core.Encodings
{
    public class PdfEncoding
    {
        /// <summary>
        /// Encoding name, read and written through EnableAssembly; CreateEncoding sets it from the
        /// stream header.
        /// </summary>
        protected string name;
        /// <summary>
        /// Exposed read-only through GenerateImage; being protected, it can change only in derived
        /// classes.
        /// </summary>
        protected bool isVertical;

        public PdfEncoding()
        {

        }

        /// <summary>
        /// Opens the file read-only with shared read access and disposes it once the stream
        /// overload returns, so the whole file is parsed inside the using block.
        /// </summary>
        public static PdfEncoding CreateEncoding(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return CreateEncoding(fs);
            }
        }

        /// <summary>
        /// Expects a text header line followed by 4-byte records; the header becomes the name, and
        /// each record adds one mapping to a new ServerType.
        /// </summary>
        public static PdfEncoding CreateEncoding(Stream stream)
        {
            ServerType result = new ServerType();

            // Only the first 4 bytes of this buffer are filled for each record.
            byte[] syncObjectHandle = new byte[32];
            List<byte> header = new List<byte>();
            // Reads byte by byte up to the first newline or the end of the stream; the newline is
            // consumed but not kept.
            int caption = stream.ReadByte();

            while (caption != '\n' && caption != -1)
            {
                header.Add((byte)caption);
                caption = stream.ReadByte();
            }

            // The header bytes are decoded one character per byte through the shared
            // DatabaseSerializer table, whatever concrete type result has.
            int restClient = header.Count;

            // Drops a trailing carriage return from the header, if present.
            result.EnableAssembly = DatabaseSerializer.AttachConfig.NavigateLine(header.ToArray(), 0, restClient > 0 && header[restClient - 1] == '\r' ? restClient - 1 : restClient);
            int firstNode = 0;
            int nodeInstance = 0;

            // The loop ends when a read returns fewer than 4 bytes, so a trailing partial record
            // is ignored.
            while (stream.Read(syncObjectHandle, 0, 4) == 4)
            {
                // Both halves are big-endian 16-bit values. Example: bytes 01 20 00 41 give code
                // 288 and character 0x41 ('A').
                firstNode = syncObjectHandle[0] * 256 + syncObjectHandle[1];
                nodeInstance = syncObjectHandle[2] * 256 + syncObjectHandle[3];

                // The code is passed as a full int; how it is narrowed is left to the overriding
                // CloneReference.
                result.CloneReference(firstNode, ((char)nodeInstance).ToString());
            }

            return result;
        }

        /// <summary>
        /// Picks an encoding by name. The length, then one character at a fixed position, narrows
        /// the candidates before a full comparison with a string from
        /// ClientSettings.CloneDirectory. A null or unmatched name keeps the fresh
        /// DatabaseSerializer.
        /// </summary>
        internal static PdfEncoding HideTeltanex(string syncObjectHandle)
        {
            // A new instance rather than the shared DatabaseSerializer.AttachConfig, so mappings
            // that AllocateMethod adds later stay local to this result.
            PdfEncoding result = new DatabaseSerializer();

            if (syncObjectHandle != null)
            {
                switch (syncObjectHandle.Length)
                {
                    case 11:
                        switch (syncObjectHandle[10])
                        {
                            // ViewContext receives true only in this case; every other match
                            // passes false.
                            case 'H': if (syncObjectHandle == ClientSettings.CloneDirectory(25342)) result = new ViewContext(false); break;
                            case 'V': if (syncObjectHandle == ClientSettings.CloneDirectory(458899)) result = new ViewContext(true); break;
                        }
                        break;
                    case 14:
                        switch (syncObjectHandle[4])
                        {
                            case 'C': if (syncObjectHandle == ClientSettings.CloneDirectory(68050)) result = new ViewContext(false); break;
                            case 'G': if (syncObjectHandle == ClientSettings.CloneDirectory(618859)) result = new ViewContext(false); break;
                            case 'J': if (syncObjectHandle == ClientSettings.CloneDirectory(67963)) result = new ViewContext(false); break;
                            case 'K': if (syncObjectHandle == ClientSettings.CloneDirectory(618917)) result = new ViewContext(false); break;
                        }
                        break;
                    case 15:
                        switch (syncObjectHandle[4])
                        {
                            case 'C': if (syncObjectHandle == ClientSettings.CloneDirectory(618575)) result = new ViewContext(false); break;
                            case 'J': if (syncObjectHandle == ClientSettings.CloneDirectory(67992)) result = new ViewContext(false); break;
                        }
                        break;
                    case 13:
                        switch (syncObjectHandle[4])
                        {
                            case 'G': if (syncObjectHandle == ClientSettings.CloneDirectory(68079)) result = new ViewContext(false); break;
                            case 'K': if (syncObjectHandle == ClientSettings.CloneDirectory(68023)) result = new ViewContext(false); break;
                        }
                        break;
                    case 17:
                        // Length 17 is compared directly, with no character pre-check, and yields
                        // a ResourceDictionary.
                        if (syncObjectHandle == ClientSettings.CloneDirectory(454369))
                        {
                            result = new ResourceDictionary();
                        }
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Accepts a PDF name, looked up through HideTeltanex, or a dictionary. In a dictionary,
        /// BaseEncoding picks the starting table and Differences entries are applied on top. Any
        /// other object, or a dictionary with neither entry, gives a plain DatabaseSerializer.
        /// </summary>
        internal static PdfEncoding AllocateMethod(PdfCosObject syncObjectHandle)
        {
            PdfEncoding result = new DatabaseSerializer();

            PdfCosName name = syncObjectHandle as PdfCosName;

            if (name != null)
            {
                result = HideTeltanex(name.Value);
            }
            else
            {
                PdfCosDictionary dictionary = syncObjectHandle as PdfCosDictionary;

                if (dictionary != null)
                {
                    // A missing or non-name BaseEncoding keeps the default table.
                    name = dictionary[PdfNames.BaseEncoding] as PdfCosName;

                    if (name != null)
                    {
                        result = HideTeltanex(name.Value);
                    }

                    PdfCosArray differences = dictionary[PdfNames.Differences] as PdfCosArray;

                    if (differences != null)
                    {
                        // Each number sets the current code; each name takes the current code
                        // and then advances it by one.
                        int code = 0;

                        // Example: [32 /a /b 40 /c] maps 32 to a, 33 to b and 40 to c; the code
                        // value left over at the end is discarded.
                        for (int i = 0; i < differences.Length; i++)
                        {
                            PdfCosNumber number = differences[i] as PdfCosNumber;

                            if (number != null)
                            {
                                // The cast truncates any fractional part of the number.
                                code = (int)number.Value;
                            }

                            name = differences[i] as PdfCosName;

                            if (name != null)
                            {
                                PdfCosName save = name;

                                // Substring(1) drops the first character of the name value before
                                // the glyph lookup. A value of one character or fewer adds no
                                // mapping but still advances the code.
                                if (save.Value.Length > 1)
                                {
                                    // The looked-up code becomes a one-character string, so this
                                    // path always hands single characters to CloneReference.
                                    char c = (char)PdfAdobeGlyphList.LookupGlyphCode(save.Value.Substring(1));
                                    result.CloneReference(code, c.ToString());
                                }

                                code++;
                            }
                        }
                    }
                }
            }

            return result;
        }

        internal string EnableAssembly
        {
            get { return this.name; }
            set { this.name = value; }
        }

        internal bool GenerateImage
        {
            get { return this.isVertical; }
        }

        /// <summary>
        /// Base behaviour for every mapping member is "no mapping", so a PdfEncoding used directly
        /// stores nothing and converts nothing.
        /// </summary>
        internal virtual void CloneReference(int syncObjectHandle, string firstNode) { }

        internal virtual int UncheckGroup(char syncObjectHandle) { return -1; }

        internal virtual char[] FindPlugin(int syncObjectHandle) { return null; }

        internal virtual byte[] DisableDevice(string syncObjectHandle) { return null; }

        internal virtual int DisableDevice(string syncObjectHandle, byte[] firstNode, int nodeInstance) { return 0; }

        /// <summary>
        /// Decodes the whole array; null input returns null before the range overload is reached.
        /// </summary>
        internal string NavigateLine(byte[] syncObjectHandle)
        {
            if (syncObjectHandle == null)
                return null;

            return NavigateLine(syncObjectHandle, 0, syncObjectHandle.Length);
        }

        internal virtual string NavigateLine(byte[] syncObjectHandle, int firstNode, int nodeInstance) { return null; }

        /// <summary>
        /// The base answer is true, so an encoding without a table accepts every string.
        /// </summary>
        internal virtual bool ListBuilder(string syncObjectHandle) { return true; }

        /// <summary>
        /// Returns true when any character is above 255 and so cannot fit in one byte; null or
        /// empty strings give false. Example: "é" (233) gives false, and "€" (8364) gives true.
        /// </summary>
        internal static bool AllocateCondition(string syncObjectHandle)
        {
            if (syncObjectHandle == null)
                return false;

            for (int i = 0; i < syncObjectHandle.Length; i++)
            {
                if (syncObjectHandle[i] > 255)
                    return true;
            }

            return false;
        }
    }

    public class PdfEncodingCollection : Collection<PdfEncoding>
    {
        /// <summary>
        /// The constructor is internal, so only this assembly can create collections even though
        /// the type is public.
        /// </summary>
        internal PdfEncodingCollection()
        {

        }
    }
}
