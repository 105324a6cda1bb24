/*
 * Implements the RC4 variant of the standard PDF security handler. Each object gets a key derived
 * by the base class from its object and generation numbers, SetupRC4 turns that key into the
 * shared stateRC4 permutation, and the data bytes are XORed with the RC4 keystream. Because XOR
 * with the same keystream undoes itself, decryption runs the same code as encryption. Incremental
 * encryption keeps the RC4 indexes in fields between calls, and CreateEncryptDictionary picks the
 * version and revision from the key size and EncryptMetadata.
 */
using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Core.Security
{
    /// <summary>
    /// Represents the security handler that uses RC4 encryption algorithm and MD5 hash algorithm Encryption.
    /// </summary>
    public class PdfRc4SecurityHandler : PdfStandardSecurityHandler
    {
        #region Local Variables

        /// <summary>
        /// The RC4 i and j indexes for incremental encryption. They are reset by InitEncrypt and
        /// carried across EncryptPart calls.
        /// </summary>
        private int keyIndex;
        private int valueIndex;

        #endregion Local Variables

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="PdfRc4SecurityHandler"/> class.
        /// </summary>
        public PdfRc4SecurityHandler()
        {
            // Goes through the base property, so the range checks in the override below do not run
            // for this default.
            base.KeySize = 128;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating key size to be used to encrypt document or selected object contents. Valid values are 40, 48, 56, 64, 72, 80, 88, 96, 104, 112, 120 and 128.
        /// If <see cref="PdfStandardSecurityHandler.EncryptMetadata"/> is false value 128 is the only valid value that could be used.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">If value does not match supported values.</exception>
        public override int KeySize
        {
            get { return base.KeySize; }
            set
            {
                // Accepts multiples of 8 from 40 to 128: 44 fails the multiple-of-8 test and 136
                // is too large. When EncryptMetadata is false only 40 is rejected, so 64 still
                // passes.
                if (value < 40 || value > 128 || value % 8 != 0)
                    throw new ArgumentOutOfRangeException("KeySize", "Valid values for KeySize property are 40, 48, 56, 64, 72, 80, 88, 96, 104, 112, 120 and 128.");
                else if (!this.EncryptMetadata && value == 40)
                    throw new ArgumentOutOfRangeException("KeySize", "When EncryptMetadata is false the only valid value for KeySize property is 128.");
                base.KeySize = value;
            }
        }

        #endregion Public Properties

        #region RC4 Stream Cipher

        /// <summary>
        /// Runs the RC4 keystream from indexes 0, 0 over the current stateRC4, so SetupRC4 must
        /// have run for this object first. It changes stateRC4 as it goes, so each setup serves
        /// exactly one pass.
        /// </summary>
        private void EncryptRC4(Stream sourceStream, Stream destinationStream)
        {
            int x = 0;
            int y = 0;
            int b;
            while ((b = sourceStream.ReadByte()) != -1)
            {
                x = (x + 1) & 0xff;
                y = (stateRC4[x] + y) & 0xff;

                byte temp = stateRC4[x];
                stateRC4[x] = stateRC4[y];
                stateRC4[y] = temp;

                b = b ^ stateRC4[(stateRC4[x] + stateRC4[y]) & 0xff];
                destinationStream.WriteByte((byte)b);
            }
        }

        /// <summary>
        /// Collects the output in an in-memory PdfBlockStream and returns it.
        /// </summary>
        private PdfStream EncryptRC4(Stream sourceStream)
        {
            PdfBlockStream encryptedStream = new PdfBlockStream();
            EncryptRC4(sourceStream, encryptedStream);
            return encryptedStream;
        }

        #endregion RC4 Stream Cipher

        #region Data Encryption

        /// <summary>
        /// Derives the per-object key without a salt, resets the RC4 state with it, and XORs the
        /// whole array into a new array of the same length.
        /// </summary>
        internal override byte[] EncryptData(byte[] data, int objectNumber, int generationNumber)
        {
            byte[] S = GetObjectEncryptionKey(objectNumber, generationNumber, null);
            SetupRC4(S, 0, S.Length);
            byte[] d = new byte[data.Length];
            EncryptRC4(data, 0, data.Length, d);
            return d;
        }

        /// <summary>
        /// Identical to EncryptData, because RC4 decryption is the same XOR.
        /// </summary>
        internal override byte[] DecryptData(byte[] data, int objectNumber, int generationNumber)
        {
            byte[] S = GetObjectEncryptionKey(objectNumber, generationNumber, null);
            SetupRC4(S, 0, S.Length);
            byte[] d = new byte[data.Length];
            EncryptRC4(data, 0, data.Length, d);
            return d;
        }

        /// <summary>
        /// Resets both the permutation and the indexes, so a new object never continues another
        /// object's keystream.
        /// </summary>
        internal override void InitEncrypt(int objectNumber, int generationNumber)
        {
            byte[] S = GetObjectEncryptionKey(objectNumber, generationNumber, null);
            SetupRC4(S, 0, S.Length);
            keyIndex = 0;
            valueIndex = 0;
        }

        /// <summary>
        /// Continues the keystream from the stored indexes, so splitting data across several calls
        /// gives the same bytes as a single call. Each call writes its count bytes at once.
        /// </summary>
        internal override void EncryptPart(byte[] data, int offset, int count, Stream stream)
        {
            byte[] buffer = new byte[count];
            for (int i = 0; i < count; i++)
            {
                keyIndex = (keyIndex + 1) & 0xff;
                valueIndex = (stateRC4[keyIndex] + valueIndex) & 0xff;

                byte temp = stateRC4[keyIndex];
                stateRC4[keyIndex] = stateRC4[valueIndex];
                stateRC4[valueIndex] = temp;

                buffer[i] = (byte)(data[offset + i] ^ (stateRC4[(stateRC4[keyIndex] + stateRC4[valueIndex]) & 0xff]));
            }
            stream.Write(buffer, 0, count);
        }

        /// <summary>
        /// Nothing to flush, because every byte is written as soon as it is processed.
        /// </summary>
        internal override void FinishEncrypt(Stream stream)
        {
        }

        #endregion Data Encryption

        #region Stream Encryption

        internal override void EncryptStream(Stream sourceStream, Stream destinationStream, int objectNumber, int generationNumber)
        {
            byte[] S = GetObjectEncryptionKey(objectNumber, generationNumber, null);
            SetupRC4(S, 0, S.Length);
            EncryptRC4(sourceStream, destinationStream);
        }

        internal override Stream EncryptData(Stream stream, int objectNumber, int generationNumber)
        {
            byte[] S = GetObjectEncryptionKey(objectNumber, generationNumber, null);
            SetupRC4(S, 0, S.Length);
            return EncryptRC4(stream);
        }

        /// <summary>
        /// Follows the same path as encryption and returns a new stream, not the input.
        /// </summary>
        internal override Stream DecryptData(Stream stream, int objectNumber, int generationNumber)
        {
            byte[] S = GetObjectEncryptionKey(objectNumber, generationNumber, null);
            SetupRC4(S, 0, S.Length);
            return EncryptRC4(stream);
        }

        #endregion Stream Encryption

        #region BaseEncryptionDictionary Outline

        /// <summary>
        /// Unencrypted metadata forces /V 4 and /R 4 with a /StdCF crypt filter using /V2.
        /// Otherwise a 40-bit key gives /V 1 and /R 2, and any longer key gives /V 2 and /R 3 with
        /// no crypt filters; for example, 128 bits with EncryptMetadata true gives /V 2, /R 3.
        /// </summary>
        internal override PdfCosDictionaryContainer CreateEncryptDictionary()
        {
            int keyLength = base.KeySize;
            int revision;
            int version;
            bool algorithmApplied = false;

            if (!EncryptMetadata)
            {
                version = 4;
                revision = 4;
            }
            else if (base.KeySize == 40)
            {
                version = 1;
                revision = 2;
            }
            else
            {
                version = 2;
                revision = 3;
            }

            if (version == 4 && revision == 4)
                algorithmApplied = true;

            PdfCosDictionaryContainer encryptionDictionary = base.CreateEncryptDictionary();
            encryptionDictionary["/O"] = new PdfCosString(ownerKey);
            encryptionDictionary["/U"] = new PdfCosString(userKey);
            // Permissions is written as its signed int value.
            encryptionDictionary["/P"] = new PdfCosNumber((double)((int)Permissions));
            encryptionDictionary["/V"] = new PdfCosNumber((double)version);
            encryptionDictionary["/R"] = new PdfCosNumber((double)revision);

            if (algorithmApplied)
            {
                encryptionDictionary["/StmF"] = new PdfCosName("/StdCF");
                encryptionDictionary["/StrF"] = new PdfCosName("/StdCF");

                PdfCosDictionary cryptFilterDictionary = new PdfCosDictionary();
                cryptFilterDictionary["/CFM"] = new PdfCosName("/V2");
                cryptFilterDictionary["/AuthEvent"] = new PdfCosName("/DocOpen");
                cryptFilterDictionary["/Length"] = new PdfCosNumber((double)keyLength);

                PdfCosDictionary cryptFiltersDictionary = new PdfCosDictionary();
                cryptFiltersDictionary["/StdCF"] = cryptFilterDictionary;
                encryptionDictionary["/CF"] = cryptFiltersDictionary;

                // EncryptMetadata is always false in this branch, so this entry is always written
                // here.
                if (!EncryptMetadata)
                    encryptionDictionary["/EncryptMetadata"] = new PdfCosBoolean(false);
            }

            return encryptionDictionary;
        }

        #endregion BaseEncryptionDictionary Outline
    }
}
