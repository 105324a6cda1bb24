/*
 * Implements the AES variant of the standard PDF security handler. It has two modes: 128-bit,
 * where each object is encrypted with a key the base class derives from the object and generation
 * numbers, and 256-bit, where every object uses one random 32-byte file key. For 256 bits,
 * InitializeKeys creates the file key and stores it three ways: wrapped under the user password (U
 * and UE), under the owner password plus U (O and OE), and as the key of the Perms block.
 * ComputeEncryptionKey follows the reverse path to recover the file key when a document is opened.
 * Every encryption path draws a fresh random 16-byte IV and runs AES-CBC, and decryption reads the
 * IV from the first 16 bytes.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Core.Security
{
    /// <summary>
    /// Specifies the security handler that encapsulates AES (Advanced Encryption Standard) implementation.
    /// </summary>
    public class PdfAesSecurityHandler : PdfStandardSecurityHandler
    {
        #region Local Variables

        /// <summary>
        /// Switches password hashing to ComputeStrongHash and makes CreateEncryptDictionary write
        /// revision 6 instead of 5. It must be set before InitializeKeys, because the hashes are
        /// computed there.
        /// </summary>
        private bool useEnhancedPasswordValidation = false;
        /// <summary>
        /// Shared by SetValidationSalt and SetKeySalt; each one re-initializes it with its own hash
        /// as the key before wrapping the file key.
        /// </summary>
        private AesCbcCipher blockCipher;
        /// <summary>
        /// The 32-byte file key used directly for every object in 256-bit mode. It is set by
        /// InitializeKeys when writing, by ComputeEncryptionKey when opening, or through
        /// SetEncryptionKey.
        /// </summary>
        private byte[] encryptionKey;
        /// <summary>
        /// Wrapped file keys and the encrypted permissions block. They stay null unless
        /// InitializeKeys ran with a 256-bit key, and CreateEncryptDictionary writes them only when
        /// they are set.
        /// </summary>
        private byte[] oe;
        private byte[] ue;
        private byte[] perms;
        private AesCbcStreamCipher streamCipher;
        /// <summary>
        /// Salt passed to GetObjectEncryptionKey when deriving per-object keys in 128-bit mode; the
        /// 256-bit paths never use it.
        /// </summary>
        private byte[] objectEncryptionKeySalt = new byte[] { 0x73, 0x41, 0x6C, 0x54 };

        #endregion Local Variables

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="PdfAesSecurityHandler"/> class.
        /// </summary>
        public PdfAesSecurityHandler()
        {
            // Goes through the base property, so the 128/256 check in the override below does not
            // run for this default.
            base.KeySize = 128;
            this.blockCipher = new AesCbcCipher();
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating key size to be used to encrypt document or selected object contents. Valid values are 128 and 256.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">If value does not match supported values.</exception>
        public override int KeySize
        {
            get { return base.KeySize; }
            set
            {
                // Any other size, for example 192, throws and leaves the current size as it was.
                switch (value)
                {
                    case 128:
                    case 256:
                        base.KeySize = value;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("KeySize", "Valid values for KeySize property are 128 and 256.");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if enhanced password validation should be performed.
        /// </summary>
        /// <remarks>
        /// You have to use Adobe Reader XI or higher to be able to validate passwords when this property is <b>true</b>.
        /// </remarks>
        public bool UseEnhancedPasswordValidation
        {
            get { return useEnhancedPasswordValidation; }
            set { useEnhancedPasswordValidation = value; }
        }

        #endregion Public Properties

        #region Security Settings

        /// <summary>
        /// Installs an already known file key instead of deriving one, and replaces hashProcessor
        /// with a fresh MD5 digest.
        /// </summary>
        internal void SetEncryptionKey(byte[] value)
        {
            encryptionKey = value;
            hashProcessor = new Md5Digest();
        }

        /// <summary>
        /// A 128-bit key is handled entirely by the base class; otherwise (only 256 passes the
        /// KeySize check) a random 32-byte file key is made. The three calls must stay in this
        /// order: SetKeySalt hashes the userKey that SetValidationSalt produces, and all three wrap
        /// the same encryptionKey.
        /// </summary>
        internal override void InitializeKeys(byte[] opwd)
        {
            if (base.KeySize != 128)
            {
                hashProcessor = new Md5Digest();
                encryptionKey = new byte[32];
                FillRandomBytes(encryptionKey, 0, encryptionKey.Length);

                SetValidationSalt(encryptionKey); // validation salt
                SetKeySalt(encryptionKey); // key salt
                SetPermsFieldValue(encryptionKey);
            }
            else
                base.InitializeKeys(opwd);
        }

        /// <summary>
        /// Writes count random bytes into buffer starting at offset. It goes through a temporary
        /// array so that only the requested range is overwritten.
        /// </summary>
        private static void FillRandomBytes(byte[] buffer, int offset, int count)
        {
            byte[] randomBytes = new byte[count];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(randomBytes);
            Array.Copy(randomBytes, 0, buffer, offset, count);
        }

        /// <summary>
        /// Produces the 48-byte U value and the 32-byte UE value from the user password. U is
        /// hash(password + validation salt) followed by both 8-byte salts. UE is the file key
        /// encrypted with AES-CBC, using a zero IV and hash(password + key salt) as the key.
        /// </summary>
        private void SetValidationSalt(byte[] hashEncryptionKey)
        {
            // A null user password is hashed exactly as the empty string.
            string pwd = UserPassword;
            if (pwd == null)
                pwd = "";

            // The password is SASLprep-normalized, UTF-8 encoded and cut to at most 127 bytes. A
            // 200-byte password keeps its first 127 bytes, which makes a 135-byte hash input
            // below.
            string normalizedPassword = SaslPrep.Prepare(pwd);
            byte[] pwdBytes = Encoding.UTF8.GetBytes(normalizedPassword);
            int length = pwdBytes.Length > 127 ? 127 : pwdBytes.Length;
            if (length < pwdBytes.Length)
            {
                byte[] buf = new byte[length];
                Buffer.BlockCopy(pwdBytes, 0, buf, 0, length);
                pwdBytes = buf;
            }

            // validation salt followed by key salt
            byte[] salt = new byte[16];
            FillRandomBytes(salt, 0, salt.Length);

            byte[] dataToHash = new byte[length + 8];
            Array.Copy(pwdBytes, 0, dataToHash, 0, length);
            // Only the first 8 salt bytes, the validation salt, go into this hash.
            Array.Copy(salt, 0, dataToHash, length, 8);

            Sha256Digest hasher = new Sha256Digest();
            byte[] hash = hasher.ComputeHash(dataToHash);
            if (useEnhancedPasswordValidation)
                hash = ComputeStrongHash(pwdBytes, hash, null);

            // The layout assumes a 32-byte hash: bytes 0-31 are the hash, 32-39 the validation
            // salt and 40-47 the key salt. ComputeEncryptionKey reads the key salt back from
            // offset 40.
            userKey = new byte[48];
            Array.Copy(hash, 0, userKey, 0, hash.Length);

            Array.Copy(salt, 0, userKey, hash.Length, salt.Length);

            dataToHash = new byte[length + 8];
            Array.Copy(pwdBytes, 0, dataToHash, 0, length);
            // The second hash uses the key salt (salt bytes 8-15) in place of the validation salt.
            Array.Copy(salt, 8, dataToHash, length, 8);

            hash = hasher.ComputeHash(dataToHash);
            if (useEnhancedPasswordValidation)
                hash = ComputeStrongHash(pwdBytes, hash, null);

            byte[] iv = new byte[16];
            // The hash from the key salt becomes the AES key with an all-zero IV. The file key is
            // wrapped as two 16-byte blocks.
            blockCipher.Initialize(true, iv, hash);

            ue = new byte[32];
            blockCipher.TransformBlock(hashEncryptionKey, 0, ue, 0);
            blockCipher.TransformBlock(hashEncryptionKey, 16, ue, 16);
        }

        /// <summary>
        /// Does the same as SetValidationSalt but for OwnerPassword, producing ownerKey (O) and oe.
        /// Every hash input also ends with the 48-byte userKey, so userKey must already be set.
        /// </summary>
        private void SetKeySalt(byte[] hashEncryptionKey)
        {
            string user = OwnerPassword;
            if (user == null)
                user = "";

            string normalizedUser = SaslPrep.Prepare(user);
            byte[] userBytes = Encoding.UTF8.GetBytes(normalizedUser);
            int length = userBytes.Length > 127 ? 127 : userBytes.Length;
            if (length < userBytes.Length)
            {
                byte[] buf = new byte[length];
                Buffer.BlockCopy(userBytes, 0, buf, 0, length);
                userBytes = buf;
            }

            // validation salt followed by key salt
            byte[] keySalt = new byte[16];
            FillRandomBytes(keySalt, 0, keySalt.Length);

            // The hash input is the password (at most 127 bytes), then 8 salt bytes, then the 48
            // userKey bytes; a 10-byte password gives a 66-byte input.
            byte[] dataToHash = new byte[length + 8 + userKey.Length];
            Array.Copy(userBytes, 0, dataToHash, 0, length);
            Array.Copy(keySalt, 0, dataToHash, length, 8);
            Array.Copy(userKey, 0, dataToHash, length + 8, userKey.Length);

            Sha256Digest hasher = new Sha256Digest();
            byte[] hash = hasher.ComputeHash(dataToHash);
            if (useEnhancedPasswordValidation)
                hash = ComputeStrongHash(userBytes, hash, userKey);

            ownerKey = new byte[48];
            Array.Copy(hash, 0, ownerKey, 0, hash.Length);
            Array.Copy(keySalt, 0, ownerKey, hash.Length, keySalt.Length);

            dataToHash = new byte[length + 8 + userKey.Length];
            Array.Copy(userBytes, 0, dataToHash, 0, length);
            Array.Copy(keySalt, 8, dataToHash, length, 8);
            Array.Copy(userKey, 0, dataToHash, length + 8, userKey.Length);

            hash = hasher.ComputeHash(dataToHash);
            if (useEnhancedPasswordValidation)
                hash = ComputeStrongHash(userBytes, hash, userKey);

            byte[] iv = new byte[16];
            // As for UE, a zero IV and this hash as the key wrap the 32-byte file key into oe.
            blockCipher.Initialize(true, iv, hash);

            oe = new byte[32];
            blockCipher.TransformBlock(hashEncryptionKey, 0, oe, 0);
            blockCipher.TransformBlock(hashEncryptionKey, 16, oe, 16);
        }

        /// <summary>
        /// Builds the 16-byte Perms plaintext and encrypts it as a single AES-ECB block with the
        /// file key. Bytes 0-7 hold the permissions, byte 8 is 'T' or 'F' for EncryptMetadata,
        /// bytes 9-11 are fixed characters and bytes 12-15 are random.
        /// </summary>
        private void SetPermsFieldValue(byte[] hashEncryptionKey)
        {
            byte[] permsBlock = new byte[16];
            // Casting to int and then widening to long sign-extends the value, so a negative
            // permissions value fills bytes 4-7 with 0xFF. For example, -4 is stored low byte
            // first as FC FF FF FF FF FF FF FF.
            long number = (int)Permissions;
            int i;
            for (i = 0; i < 8; i++)
            {
                permsBlock[i] = (byte)((number >> (i * 8)) & 0xffL);
            }

            permsBlock[8] = EncryptMetadata ? (byte)'T' : (byte)'F';
            permsBlock[9] = (byte)'a';
            permsBlock[10] = (byte)'d';
            permsBlock[11] = (byte)'b';

            FillRandomBytes(permsBlock, 12, permsBlock.Length - 12);

            perms = new byte[16];
            AesEcbCipher permsCipher = new AesEcbCipher();
            permsCipher.Initialize(true, hashEncryptionKey);
            permsCipher.TransformBlock(permsBlock, 0, perms, 0);
        }

        /// <summary>
        /// Recovers the 32-byte file key of a 256-bit document from its U, UE, O, OE and Perms
        /// values. It hashes UserPassword or OwnerPassword depending on isUserPassword, reversing
        /// what SetValidationSalt and SetKeySalt did.
        /// </summary>
        internal void ComputeEncryptionKey(bool isUserPassword, byte[] uValue, byte[] ueValue, byte[] oValue, byte[] oeValue, byte[] permsValue)
        {
            byte[] salt = new byte[8];
            byte[] decryptedPerms = new byte[16];
            byte[] dataToHash = null;
            byte[] encryptedKey = null;

            string pwd = isUserPassword ? UserPassword : OwnerPassword;
            if (pwd == null)
                pwd = "";

            string normalizedPassword = SaslPrep.Prepare(pwd);
            byte[] pwdBytes = Encoding.UTF8.GetBytes(normalizedPassword);
            int length = pwdBytes.Length > 127 ? 127 : pwdBytes.Length;
            // A U value longer than 48 bytes is cut to 48, so the owner hash appends exactly the
            // 48 bytes that SetKeySalt hashed.
            if (uValue.Length > 48)
            {
                byte[] buf = new byte[48];
                Buffer.BlockCopy(uValue, 0, buf, 0, 48);
                uValue = buf;
            }
            if (length < pwdBytes.Length)
            {
                byte[] buf = new byte[length];
                Buffer.BlockCopy(pwdBytes, 0, buf, 0, length);
                pwdBytes = buf;
            }

            if (isUserPassword)
            {
                encryptedKey = ueValue;
                // Offset 40 is where the key salt sits in a 48-byte U or O value, so this rebuilds
                // the hash input that originally wrapped the key.
                Array.Copy(uValue, 40, salt, 0, 8);
                dataToHash = new byte[length + 8];
                Array.Copy(pwdBytes, 0, dataToHash, 0, length);
                Array.Copy(salt, 0, dataToHash, length, 8);
            }
            else
            {
                encryptedKey = oeValue;
                Array.Copy(oValue, 40, salt, 0, 8);
                dataToHash = new byte[length + 8 + 48];
                Array.Copy(pwdBytes, 0, dataToHash, 0, length);
                Array.Copy(salt, 0, dataToHash, length, 8);
                Array.Copy(uValue, 0, dataToHash, length + 8, 48);
            }

            Sha256Digest hasher = new Sha256Digest();
            byte[] hash = hasher.ComputeHash(dataToHash);
            // Revision 6 is what CreateEncryptDictionary writes when enhanced validation is on, so
            // this repeats the ComputeStrongHash step used while writing. For the owner, the
            // trimmed U value is the extra input.
            if (Revision == 6)
            {
                if (isUserPassword)
                    hash = ComputeStrongHash(pwdBytes, hash, null);
                else
                    hash = ComputeStrongHash(pwdBytes, hash, uValue);
            }

            byte[] iv = new byte[16];
            AesCbcCipher keyCipher = new AesCbcCipher();
            // Decrypts UE or OE with a zero IV and the hash as the key, which yields the file key
            // in two 16-byte blocks.
            keyCipher.Initialize(false, iv, hash);
            encryptionKey = new byte[32];
            keyCipher.TransformBlock(encryptedKey, 0, encryptionKey, 0);
            keyCipher.TransformBlock(encryptedKey, 16, encryptionKey, 16);

            // Decrypts the 16-byte Perms block in ECB mode with the recovered key, into a local
            // buffer.
            AesEcbCipher permsCipher = new AesEcbCipher();
            permsCipher.Initialize(false, encryptionKey);
            permsCipher.TransformBlock(permsValue, 0, decryptedPerms, 0);
        }

        #endregion Security Settings

        #region Data Encryption

        /// <summary>
        /// Returns 16 fresh random bytes on each call, so encrypting the same object twice gives
        /// different output.
        /// </summary>
        private byte[] CreateInitializationVector()
        {
            byte[] iv = new byte[16];
            FillRandomBytes(iv, 0, iv.Length);
            return iv;
        }

        /// <summary>
        /// Encrypts a whole array in one call. 128-bit mode derives a per-object key from the
        /// object and generation numbers; 256-bit mode uses the file key directly.
        /// </summary>
        internal override byte[] EncryptData(byte[] data, int objectNumber, int generationNumber)
        {
            byte[] iv = CreateInitializationVector();
            byte[] key;
            if (base.KeySize == 128)
                key = GetObjectEncryptionKey(objectNumber, generationNumber, objectEncryptionKeySalt);
            else
                key = encryptionKey;

            AesCbcStreamCipher cipher = new AesCbcStreamCipher(true, key, iv);
            return cipher.Transform(data);
        }

        /// <summary>
        /// Treats the first 16 bytes as the IV and the rest as ciphertext; for a 48-byte input,
        /// bytes 16-47 are decrypted. Input of 16 bytes or fewer returns null, and any exception
        /// from the cipher is caught, so a failed decryption also returns null.
        /// </summary>
        internal override byte[] DecryptData(byte[] data, int objectNumber, int generationNumber)
        {
            byte[] result = null;
            if (data.Length > 16)
            {
                byte[] iv = new byte[16];
                Array.Copy(data, 0, iv, 0, iv.Length);
                byte[] content = new byte[data.Length - iv.Length];
                Array.Copy(data, iv.Length, content, 0, content.Length);

                byte[] key;
                if (base.KeySize == 128)
                    key = GetObjectEncryptionKey(objectNumber, generationNumber, objectEncryptionKeySalt);
                else
                    key = encryptionKey;

                AesCbcStreamCipher cipher = new AesCbcStreamCipher(false, key, iv);
                try
                {
                    result = cipher.Transform(content);
                }
                catch
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Starts an incremental encryption that EncryptPart feeds and FinishEncrypt closes;
        /// streamCipher holds the state between calls.
        /// </summary>
        internal override void InitEncrypt(int objectNumber, int generationNumber)
        {
            byte[] iv = CreateInitializationVector();
            byte[] key;
            if (base.KeySize == 128)
                key = GetObjectEncryptionKey(objectNumber, generationNumber, objectEncryptionKeySalt);
            else
                key = encryptionKey;

            streamCipher = new AesCbcStreamCipher(true, key, iv);
        }

        /// <summary>
        /// Update can hold back bytes until a full block is ready and then returns null, in which
        /// case nothing is written yet. Calling this before InitEncrypt throws, because
        /// streamCipher is still null.
        /// </summary>
        internal override void EncryptPart(byte[] data, int offset, int count, Stream stream)
        {
            byte[] result = streamCipher.Update(data, offset, count);
            if (result != null)
                stream.Write(result, 0, result.Length);
        }

        internal override void FinishEncrypt(Stream stream)
        {
            // DoFinal returns what the cipher still holds; without this call those buffered bytes
            // are never written.
            byte[] result = streamCipher.DoFinal();
            if (result != null)
                stream.Write(result, 0, result.Length);
        }

        #endregion Data Encryption

        #region Stream Encryption

        /// <summary>
        /// Reads the source in 1024-byte chunks until Read returns 0, then flushes the cipher with
        /// DoFinal. The key and IV are chosen as in EncryptData.
        /// </summary>
        internal override void EncryptStream(Stream sourceStream, Stream destinationStream, int objectNumber, int generationNumber)
        {
            byte[] iv = CreateInitializationVector();

            byte[] key;
            if (base.KeySize == 128)
                key = GetObjectEncryptionKey(objectNumber, generationNumber, objectEncryptionKeySalt);
            else
                key = encryptionKey;

            AesCbcStreamCipher cipher = new AesCbcStreamCipher(true, key, iv);

            byte[] buffer = new byte[1024];
            int len;
            byte[] result;

            do
            {
                len = sourceStream.Read(buffer, 0, buffer.Length);
                if (len > 0)
                {
                    result = cipher.Update(buffer, 0, len);
                    if (result != null)
                        destinationStream.Write(result, 0, result.Length);
                }
            }
            while (len > 0);

            // final block
            byte[] finalResult = cipher.DoFinal();
            if (finalResult != null)
                destinationStream.Write(finalResult, 0, finalResult.Length);
        }

        /// <summary>
        /// Encrypts the whole input into an in-memory PdfBlockStream and returns that stream, not
        /// the source.
        /// </summary>
        internal override Stream EncryptData(Stream stream, int objectNumber, int generationNumber)
        {
            PdfBlockStream bufferStream = new PdfBlockStream();
            EncryptStream(stream, bufferStream, objectNumber, generationNumber);
            return bufferStream;
        }

        /// <summary>
        /// Input of 16 bytes or fewer returns an empty PdfBlockStream. Otherwise the stream is
        /// rewound to position 0, its first 16 bytes become the IV, and the rest is decrypted in
        /// 1024-byte chunks. Exceptions from the cipher are not caught here, unlike in the
        /// byte-array overload.
        /// </summary>
        internal override Stream DecryptData(Stream stream, int objectNumber, int generationNumber)
        {
            PdfBlockStream bufferStream = new PdfBlockStream();
            if (stream.Length > 16)
            {
                stream.Position = 0;
                byte[] iv = new byte[16];
                stream.Read(iv, 0, iv.Length);

                byte[] key;
                if (base.KeySize == 128)
                    key = GetObjectEncryptionKey(objectNumber, generationNumber, objectEncryptionKeySalt);
                else
                    key = encryptionKey;

                AesCbcStreamCipher cipher = new AesCbcStreamCipher(false, key, iv);
                byte[] buffer = new byte[1024];
                int len;
                byte[] result;

                do
                {
                    len = stream.Read(buffer, 0, buffer.Length);
                    if (len > 0)
                    {
                        result = cipher.Update(buffer, 0, len);
                        if (result != null)
                            bufferStream.Write(result, 0, result.Length);
                    }
                }
                while (len > 0);

                // final block
                byte[] finalResult = cipher.DoFinal();
                if (finalResult != null)
                    bufferStream.Write(finalResult, 0, finalResult.Length);
            }

            return bufferStream;
        }

        #endregion Stream Encryption

        #region BaseEncryptionDictionary Outline

        /// <summary>
        /// A 256-bit key gives /V 5, /AESV3 and /R 6 or 5 depending on enhanced validation; a
        /// 128-bit key gives /V 4, /R 4 and /AESV2. Strings and streams both use the single /StdCF
        /// crypt filter, whose /Length is the key size in bits.
        /// </summary>
        internal override PdfCosDictionaryContainer CreateEncryptDictionary()
        {
            int revision;
            int version;
            string cfmValue; // decryption method

            if (base.KeySize == 256)
            {
                version = 5;
                revision = useEnhancedPasswordValidation ? 6 : 5;
                cfmValue = "/AESV3";
            }
            else
            {
                revision = 4;
                version = 4;
                cfmValue = "/AESV2";
            }

            PdfCosDictionaryContainer encryptionDictionary = base.CreateEncryptDictionary();
            // These entries exist only after a 256-bit InitializeKeys; without them only the base
            // dictionary entries are written.
            if (oe != null)
                encryptionDictionary["/OE"] = new PdfCosString(oe);

            if (ue != null)
                encryptionDictionary["/UE"] = new PdfCosString(ue);

            if (perms != null)
                encryptionDictionary["/Perms"] = new PdfCosString(perms);

            encryptionDictionary["/V"] = new PdfCosNumber((double)version);
            encryptionDictionary["/R"] = new PdfCosNumber((double)revision);
            encryptionDictionary["/StmF"] = new PdfCosName("/StdCF");
            encryptionDictionary["/StrF"] = new PdfCosName("/StdCF");

            PdfCosDictionary cryptFilterDictionary = new PdfCosDictionary();
            cryptFilterDictionary["/CFM"] = new PdfCosName(cfmValue);
            cryptFilterDictionary["/AuthEvent"] = new PdfCosName("/DocOpen");
            cryptFilterDictionary["/Length"] = new PdfCosNumber((double)base.KeySize);

            PdfCosDictionary cryptFiltersDictionary = new PdfCosDictionary();
            cryptFiltersDictionary["/StdCF"] = cryptFilterDictionary;
            encryptionDictionary["/CF"] = cryptFiltersDictionary;

            // The entry is written only when metadata stays unencrypted.
            if (!EncryptMetadata)
                encryptionDictionary["/EncryptMetadata"] = new PdfCosBoolean(false);

            return encryptionDictionary;
        }

        #endregion BaseEncryptionDictionary Outline
    }
}
