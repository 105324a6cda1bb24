/*
 * Encrypts and decrypts document data with RC4, deriving a key from each object's object and
 * generation numbers and setting up the cipher state again before each object. Whole byte arrays
 * and whole streams are handled in one call. OpenPath lets one object be handled in chunks once
 * ReduceOutline has set up the state and zeroed the two stored indices. Because RC4 XORs data with
 * a key stream, the encrypting and decrypting overrides run the same code. DetachActivator builds
 * the encryption dictionary, choosing version and revision from KeySize and EncryptMetadata.
 */
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Core.Security
{
    /// <summary>
    /// Represents security handler which uses RC4 encryption algorithm.
    /// </summary>
    public class PdfRc4SecurityHandler : PdfStandardSecurityHandler
    {
        /// <summary>
        /// Key-stream indices kept between OpenPath calls, so an object fed in chunks continues one
        /// key stream; ReduceOutline resets both to zero.
        /// </summary>
        private int rc4IndexI;
        private int rc4IndexJ;

        /// <summary>
        /// Initializes a new instance of the PdfRc4SecurityHandler class.
        /// </summary>
        public PdfRc4SecurityHandler() =>
            base.KeySize = 128; //using 128-bit key size by default

        /// <summary>
        /// Gets/Sets encryption key size. Key size is multiple of 8 and between 40 and 128.
        /// </summary>
        public override int KeySize
        {
            get => base.KeySize;
            set
            {
                // Accepts 40 to 128 in steps of 8: 64 passes, while 44 (not a multiple of 8) and
                // 136 (too large) throw.
                if (value < 40 || value > 128 || value % 8 != 0)
                {
                    throw new System.ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(487574), SelectionResolver.NavigateProcess(487704));
                }

                // With metadata left unencrypted, DetachActivator writes version 4, and a 40-bit
                // key is refused here; this check runs only when KeySize is assigned.
                if (!EncryptMetadata && value == 40)
                {
                    throw new System.ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(487574), SelectionResolver.NavigateProcess(487890));
                }

                base.KeySize = value;
            }
        }

        /// <summary>
        /// Runs the RC4 key-stream step once per input byte until ReadByte returns -1, XORing each
        /// byte with the next key byte. The indices are locals starting at 0, so every call starts
        /// the key stream from the current stateRC4; the swaps change stateRC4, which is why each
        /// caller runs SetupRC4 first.
        /// </summary>
        private void TransformStream(Stream input, Stream output)
        {
            byte temp;
            int i = 0;
            int j = 0;
            int value;
            while ((value = input.ReadByte()) != -1)
            {
                i = (i + 1) & 255;
                j = (stateRC4[i] + j) & 255;
                temp = stateRC4[i];
                stateRC4[i] = stateRC4[j];
                stateRC4[j] = temp;

                // The key byte is the entry at the sum of the two swapped entries, masked to
                // 0..255.
                value ^= stateRC4[(stateRC4[i] + stateRC4[j]) & 255];

                output.WriteByte((byte)value);
            }
        }

        /// <summary>
        /// Reads input to its end and returns the transformed bytes in a new PdfBlockStream.
        /// </summary>
        private PdfStream TransformStream(Stream input)
        {
            var stream = new PdfBlockStream();

            TransformStream(input, stream);

            return stream;
        }

        #region Override methods

        /// <inheritdoc />
        internal override byte[] HideTextFile(byte[] data, int objectNumber, int generationNumber)
        {
            byte[] key = GetObjectEncryptionKey(objectNumber, generationNumber, null);
            SetupRC4(key, 0, key.Length);

            // The result has the same length as data, since RC4 adds no padding; an empty array
            // gives an empty result.
            var buffer = new byte[data.Length];
            EncryptRC4(data, 0, data.Length, buffer);

            return buffer;
        }

        /// <inheritdoc />
        internal override byte[] SortContext(byte[] data, int objectNumber, int generationNumber)
        {

            // Same steps as HideTextFile: applying the same RC4 key stream a second time restores
            // the original bytes.
            byte[] key = GetObjectEncryptionKey(objectNumber, generationNumber, null);
            SetupRC4(key, 0, key.Length);

            var buffer = new byte[data.Length];
            EncryptRC4(data, 0, data.Length, buffer);

            return buffer;
        }

        /// <inheritdoc />
        internal override void ReduceOutline(int objectNumber, int generationNumber)
        {
            byte[] key = GetObjectEncryptionKey(objectNumber, generationNumber, null);
            SetupRC4(key, 0, key.Length);

            // Zeroes the stored indices so the first OpenPath call after this starts at the
            // beginning of the key stream.
            rc4IndexI = 0;
            rc4IndexJ = 0;

        }

        /// <inheritdoc />
        internal override void OpenPath(byte[] data, int offset, int count, Stream output)
        {
            byte temp;
            var buff = new byte[count];
            // Continues from the stored indices, so 10 bytes sent as chunks of 4 and 6 come out
            // the same as one 10-byte call; a count of 0 writes nothing.
            for (int i = 0; i < count; i++)
            {
                rc4IndexI = (rc4IndexI + 1) & 255;
                rc4IndexJ = (stateRC4[rc4IndexI] + rc4IndexJ) & 255;
                temp = stateRC4[rc4IndexI];
                stateRC4[rc4IndexI] = stateRC4[rc4IndexJ];
                stateRC4[rc4IndexJ] = temp;

                buff[i] = (byte)(data[offset + i] ^ stateRC4[(stateRC4[rc4IndexI] + stateRC4[rc4IndexJ]) & 255]);
            }
            output.Write(buff, 0, count);
        }

        /// <inheritdoc />
        internal override void RemoveCommand(Stream output)
        {
        }

        /// <inheritdoc />
        internal override void ReplaceStub(Stream input, Stream output, int objectNumber, int generationNumber)
        {
            // Sets up the state for this object, then copies input to output byte by byte through
            // the cipher.
            byte[] key = GetObjectEncryptionKey(objectNumber, generationNumber, null);
            SetupRC4(key, 0, key.Length);

            TransformStream(input, output);
        }

        /// <inheritdoc />
        internal override Stream HideTextFile(Stream input, int objectNumber, int generationNumber)
        {
            byte[] key = GetObjectEncryptionKey(objectNumber, generationNumber, null);
            SetupRC4(key, 0, key.Length);

            return TransformStream(input);
        }

        /// <inheritdoc />
        internal override Stream SortContext(Stream input, int objectNumber, int generationNumber)
        {
            byte[] key = GetObjectEncryptionKey(objectNumber, generationNumber, null);
            SetupRC4(key, 0, key.Length);

            return TransformStream(input);
        }

        /// <inheritdoc />
        internal override PdfCosDictionaryContainer DetachActivator()
        {
            int version, revision;

            // EncryptMetadata false gives version 4 and revision 4; otherwise KeySize 40 gives 1
            // and 2, and any other size, such as 128, gives 2 and 3.
            int keyLength = KeySize;
            if (!EncryptMetadata)
            {
                version = 4;
                revision = 4;
            }
            else
            {
                if (KeySize == 40)
                {
                    version = 1;
                    revision = 2;
                }
                else
                {
                    version = 2;
                    revision = 3;
                }
            }

            // Starts from the base dictionary, then adds the owner and user key strings, the
            // CheckToolbar number, version and revision.
            PdfCosDictionaryContainer cosDictionary = base.DetachActivator();

            cosDictionary[SelectionResolver.NavigateProcess(12787)] = new PdfCosString(ownerKey);
            cosDictionary[SelectionResolver.NavigateProcess(24195)] = new PdfCosString(userKey);
            cosDictionary[SelectionResolver.NavigateProcess(820)] = new PdfCosNumber(CheckToolbar);
            cosDictionary[SelectionResolver.NavigateProcess(26683)] = new PdfCosNumber(version);
            cosDictionary[SelectionResolver.NavigateProcess(13133)] = new PdfCosNumber(revision);

            // Version 4 also gets a crypt-filter dictionary with one named filter, whose entries
            // include the KeySize value, plus two entries that name that filter.
            if (version == 4 && revision == 4)
            {
                cosDictionary[SelectionResolver.NavigateProcess(457072)] = new PdfCosName(SelectionResolver.NavigateProcess(457059));
                cosDictionary[SelectionResolver.NavigateProcess(457083)] = new PdfCosName(SelectionResolver.NavigateProcess(457059));

                var cfmDict = new PdfCosDictionary();
                cfmDict[SelectionResolver.NavigateProcess(451757)] = new PdfCosName(SelectionResolver.NavigateProcess(457765));
                cfmDict[SelectionResolver.NavigateProcess(451230)] = new PdfCosName(SelectionResolver.NavigateProcess(452744));
                cfmDict[SelectionResolver.NavigateProcess(454410)] = new PdfCosNumber(keyLength);

                var cfDict = new PdfCosDictionary();
                cfDict[SelectionResolver.NavigateProcess(457059)] = cfmDict;

                cosDictionary[SelectionResolver.NavigateProcess(451750)] = cfDict;

                if (!EncryptMetadata)
                {
                    cosDictionary[SelectionResolver.NavigateProcess(453039)] = new PdfCosBoolean(false); // tell that metadata is not encrypted
                }
            }

            return cosDictionary;
        }
        #endregion
    }
}
