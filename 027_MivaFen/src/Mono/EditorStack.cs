/*
 * Parses a list of records, each pairing a 32-bit value with a 16-bit offset, into PathConverter
 * objects. Each PathConverter holds the value cast to DomainToken and a RegistryConverter loaded
 * at the record's offset. Offsets are relative to where parsing starts. An optional length lets
 * the table flag itself invalid when it would run past the stream's end.
 */
using System.IO;

using MivaFen.Mono;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class EditorStack : OtfTable
    {
        private PathConverter[] keywordsSet;

        internal EditorStack()
        {
        }

        internal PathConverter[] SaveMenu
        {
            get { return this.keywordsSet; }
            set { this.keywordsSet = value; }
        }

        internal static EditorStack LoadGroup(Stream activeUserData, int generatorHandle, PdfTrueTypeFontFeatures filterList)
        {
            long startPosition = activeUserData.Position;
            EditorStack hStyle = new EditorStack();

            // For example, start 500 with length 200 needs a stream of at least 700 bytes. A
            // length of zero skips the check.
            if (generatorHandle > 0)
            {
                hStyle.IsValid = startPosition + generatorHandle <= activeUserData.Length;
            }

            int repositoryStamp = ExitBitmap(activeUserData, ref hStyle.isValid);
            int[] serverToken = new int[repositoryStamp];
            int[] entryToken = new int[repositoryStamp];

            // The first pass collects all tokens and offsets, so the second pass can seek freely
            // without losing its place in the record list.
            for (int i = 0; i < repositoryStamp; ++i)
            {
                serverToken[i] = (int)CloneVector(activeUserData, ref hStyle.isValid);
                entryToken[i] = ExitBitmap(activeUserData, ref hStyle.isValid);
            }

            hStyle.keywordsSet = new PathConverter[repositoryStamp];
            for (int i = 0; i < repositoryStamp; ++i)
            {
                // Every record is loaded here; unlike the other parsers, zero offsets are not
                // skipped.
                long outputRegistry = activeUserData.Seek(startPosition + entryToken[i], SeekOrigin.Begin);
                hStyle.keywordsSet[i] = new PathConverter();
                hStyle.keywordsSet[i].AddClient = (DomainToken)serverToken[i];
                hStyle.keywordsSet[i].LoadAssembly = RegistryConverter.LoadGroup(activeUserData, 0);
            }
            return hStyle;
        }
    }
}
