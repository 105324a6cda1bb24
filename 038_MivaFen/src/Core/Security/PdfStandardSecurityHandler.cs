/*
 * Implements password-based PDF encryption setup and password checking, sharing key-derivation
 * state across its methods. ReduceMenu runs the fixed pipeline: pad both passwords, derive or copy
 * the owner entry (O), derive the file encryption key from it, then derive the user entry (U).
 * ResolveControl and FormatConfig check a supplied password against the O and U values read from a
 * document, and the 256-bit path runs the iterated hash in ComputeStrongHash instead. LoadToolbox
 * and ShowAspect read an encryption dictionary, choose an RC4 or AES handler, fill in its
 * settings, and accept the document only when one of the two password checks succeeds.
 */
using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Core.Security
{
    /// <summary>
    /// Standard security handler.
    /// </summary>
    public abstract class PdfStandardSecurityHandler : PdfSecurityHandler
    {
        private bool encryptMetadata;
        private string userPassword;

        /// <summary>
        /// Fixed 32-byte table used to pad short passwords to exactly 32 bytes, to stand in for a
        /// missing password, and as the plaintext hashed or encrypted when building the user entry.
        /// </summary>
        byte[] passwordPadding = new byte[]
        {
            0x28, 0xBF, 0x4E, 0x5E, 0x4E, 0x75, 0x8A, 0x41, 0x64, 0x00, 0x4E, 0x56, 0xFF, 0xFA, 0x01, 0x08,
            0x2E, 0x2E, 0x00, 0xB6, 0xD0, 0x68, 0x3E, 0x80, 0x2F, 0x0C, 0xA9, 0xFE, 0x64, 0x53, 0x69, 0x7A
        };

        private string ownerPassword;
        /// <summary>
        /// Shared RC4 permutation: SetupRC4 resets it and every EncryptRC4 call advances it, so
        /// each encryption needs its own SetupRC4 call first.
        /// </summary>
        protected byte[] stateRC4 = new byte[256];
        /// <summary>
        /// Permission bit field, whose low 32 bits are written into the key derivation and the P
        /// entry; the Enable properties below each set or clear one bit of it.
        /// </summary>
        private long permissionFlags;
        /// <summary>
        /// Owner entry (O), either derived from the passwords or copied from a loaded document; it
        /// feeds into the encryption key.
        /// </summary>
        protected byte[] ownerKey = new byte[32];
        byte[] paddedOwnerPassword = new byte[32];
        /// <summary>
        /// User entry (U); for derivations other than 40-bit revision 2, only its first 16 bytes
        /// are meaningful and the rest are random.
        /// </summary>
        protected byte[] userKey = new byte[32];
        private int keySize;
        /// <summary>
        /// File encryption key, keySize / 8 bytes long, built by ComputeEncryptionKey and used as
        /// the base of every per-object key.
        /// </summary>
        byte[] encryptionKey;
        int revision;
        private bool hasIdentifier;
        /// <summary>
        /// Length in bytes of per-object keys; set by ReduceMenu, so GetObjectEncryptionKey is only
        /// usable after ReduceMenu has run.
        /// </summary>
        int objectKeyLength;
        /// <summary>
        /// Hash object used by the key derivation; ReduceMenu and FormatConfig replace it with a
        /// fresh instance each time they run.
        /// </summary>
        internal IconCollection windowLength;
        byte[] paddedUserPassword = new byte[32];

        /// <summary>
        /// Byte form of the user password; FormatConfig overwrites it with the 32 bytes it recovers
        /// from the owner entry.
        /// </summary>
        byte[] passvordUser;


        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStandardSecurityHandler"/> class.
        /// </summary>
        public PdfStandardSecurityHandler()
        {
            // 4294967292 is 0xFFFFFFFC: every bit in the low 32 is set except bits 0 and 1, so
            // each permission property below starts out true.
            permissionFlags = unchecked((long)4294967292L);
            userPassword = null;
            ownerPassword = null;
            keySize = 128;
            encryptMetadata = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to encrypt the document metadata.
        /// </summary>
        public bool EncryptMetadata
        {
            get { return encryptMetadata; }
            set
            {
                encryptMetadata = value;
                // Keeping metadata encrypted raises any key size below 128 up to 128; turning it
                // off leaves the size unchanged.
                if (encryptMetadata == true && keySize < 128)
                {
                    keySize = 128;
                }
            }
        }

        /// <summary>
        /// Specifies the user password.
        /// </summary>
        public string UserPassword
        {
            get { return userPassword; }
            set
            {
                userPassword = value;
                // Keeps a byte form of the password next to the string, because PadPasswords reads
                // the bytes rather than the string.
                passvordUser = userPassword != null ? MenuResolver.CheckDatabase.AllocateReference(userPassword) : null;
            }
        }

        /// <summary>
        /// Specifies the owner password.
        /// </summary>
        public string OwnerPassword
        {
            get { return ownerPassword; }
            set { ownerPassword = value; }
        }

        /// <summary>
        /// Specifies the key size, in bits.
        /// </summary>
        public virtual int KeySize
        {
            get { return keySize; }
            set { keySize = value; }
        }


        /// <summary>
        /// Determines whether to enable document printing.
        /// </summary>
        public bool EnablePrint
        {
            // Each permission property tests one bit of permissionFlags; for example, printing is
            // the value 4 (bit 2), and clearing it turns 0xFFFFFFFC into 0xFFFFFFF8.
            get { return ((permissionFlags & 4) == 4); }
            set
            {
                if (value == true)
                {
                    permissionFlags = (permissionFlags | 4);
                }
                else
                {
                    permissionFlags = (permissionFlags & (~4));
                }
            }
        }

        /// <summary>
        /// Determines whether to enable high-resolution printing.
        /// </summary>
        public bool HighQualityPrint
        {
            get { return ((permissionFlags & 2048) == 2048); }
            set
            {
                if (value == true)
                {
                    permissionFlags = (permissionFlags | 2048);
                }
                else
                {
                    permissionFlags = (permissionFlags & (~2048));
                }
            }
        }


        /// <summary>
        /// Determines whether to enable additional changes of the document content, such as content insertion or deletion.
        /// </summary>
        public bool EnableDocumentChange
        {
            get { return ((permissionFlags & 8) == 8); }
            set
            {
                if (value == true)
                {
                    permissionFlags = (permissionFlags | 8);
                }
                else
                {
                    permissionFlags = (permissionFlags & (~8));
                }
            }
        }

        /// <summary>
        /// Determines whether to enable annotations and form fields modifications.
        /// </summary>
        public bool EnableAnnotationsAndFieldsEdit
        {
            get { return ((permissionFlags & 32) == 32); }
            set
            {
                if (value == true)
                {
                    permissionFlags = (permissionFlags | 32);
                }
                else
                {
                    permissionFlags = (permissionFlags & (~32));
                }
            }
        }

        /// <summary>
        /// Determines whether to enable filling in form fields.
        /// </summary>
        public bool EnableFormsFill
        {
            get { return ((permissionFlags & 256) == 256); }
            set
            {
                if (value == true)
                {
                    permissionFlags = (permissionFlags | 256);
                }
                else
                {
                    permissionFlags = (permissionFlags & (~256));
                }
            }
        }

        /// <summary>
        /// Determines whether to enable pages manipulation.
        /// </summary>
        public bool EnableDocumentAssembly
        {
            get { return ((permissionFlags & 1024) == 1024); }
            set
            {
                if (value == true)
                {
                    permissionFlags = (permissionFlags | 1024);
                }
                else
                {
                    permissionFlags = (permissionFlags & (~1024));
                }
            }
        }

        /// <summary>
        /// Determines whether to enable content extraction.
        /// </summary>
        public bool EnableContentExtraction
        {
            get { return ((permissionFlags & 16) == 16); }
            set
            {
                if (value == true)
                {
                    permissionFlags = (permissionFlags | 16);
                }
                else
                {
                    permissionFlags = (permissionFlags & (~16));
                }
            }
        }


        /// <summary>
        /// Determines whether to enable content extraction for accessibility.
        /// </summary>
        public bool EnableContentExtractionForAccessibility
        {
            get { return ((permissionFlags & 512) == 512); }
            set
            {
                if (value == true)
                {
                    permissionFlags = (permissionFlags | 512);
                }
                else
                {
                    permissionFlags = (permissionFlags & (~512));
                }
            }
        }

        /// <summary>
        /// These internal accessors expose the revision, the identifier flag and the raw permission
        /// bits to ShowAspect and to the key derivation.
        /// </summary>
        internal int ViewMemory { get => revision; set => revision = value; }
        internal bool DisposeXmlFile { get => hasIdentifier; set => hasIdentifier = value; }
        internal long UpdateDisk { get => permissionFlags; set => permissionFlags = value; }

        internal override void ToggleXmlFile()
        {
            // A null owner value makes ReduceMenu derive the O entry from the passwords instead of
            // copying it.
            ReduceMenu(null);
        }

        /// <summary>
        /// The order of the steps matters: the owner key needs both padded passwords, the
        /// encryption key hashes the owner key, and the user key is encrypted with the encryption
        /// key.
        /// </summary>
        internal virtual void ReduceMenu(byte[] ownerValue)
        {
            windowLength = new IconCollection();
            PadPasswords();
            ComputeOwnerKey(ownerValue);

            ComputeEncryptionKey();
            ComputeUserKey();

            if (keySize == 128)
            {
                objectKeyLength = 16;
            }
            else
            {
                // Per-object key length is the key bytes plus 5, capped at 16; for example, 40
                // bits gives 5 + 5 = 10 and 64 bits gives 8 + 5 = 13.
                objectKeyLength = (int)Math.Min(keySize / 8 + 5, 16);
            }
        }

        void PadPasswords()
        {
            // With no user password, the padding table alone becomes the padded password.
            if (passvordUser == null)
            {
                Array.Copy(passwordPadding, 0, paddedUserPassword, 0, 32);
            }
            else
            {
                // Passwords longer than 32 bytes are cut to 32; shorter ones are filled out with
                // the start of the padding table.
                Array.Copy(passvordUser, 0, paddedUserPassword, 0, Math.Min(passvordUser.Length, 32));
                if (passvordUser.Length < 32)
                {
                    Array.Copy(passwordPadding, 0, paddedUserPassword, userPassword.Length, 32 - passvordUser.Length);
                }
            }

            // An empty owner password is treated like a missing one, so the owner side is padded
            // entirely from the table.
            byte[] passwordOwner = ownerPassword == null ? null : MenuResolver.CheckDatabase.AllocateReference(ownerPassword);
            if (passwordOwner == null || passwordOwner.Length == 0)
            {
                Array.Copy(passwordPadding, 0, paddedOwnerPassword, 0, 32);
            }
            else
            {
                Array.Copy(passwordOwner, 0, paddedOwnerPassword, 0, Math.Min(passwordOwner.Length, 32));
                if (ownerPassword.Length < 32)
                {
                    Array.Copy(passwordPadding, 0, paddedOwnerPassword, ownerPassword.Length, 32 - ownerPassword.Length);
                }
            }
        }

        /// <summary>
        /// Hashes, in order, the padded user password, the owner key, the 4 low permission bytes,
        /// the document ID if present and, when metadata is left unencrypted, four 0xFF bytes; the
        /// first keySize / 8 bytes of the result become the key.
        /// </summary>
        void ComputeEncryptionKey()
        {
            int lengthKey = keySize / 8;
            encryptionKey = new byte[lengthKey];

            MemoryStream buffer = new MemoryStream();
            buffer.Write(paddedUserPassword, 0, paddedUserPassword.Length);
            buffer.Write(ownerKey, 0, ownerKey.Length);
            // The permission value is written little-endian; for example, 0xFFFFFFFC becomes the
            // bytes FC FF FF FF.
            long permission2 = UpdateDisk;
            byte[] memUser = new byte[4];
            memUser[0] = (byte)(permission2);
            memUser[1] = (byte)(permission2 >> 8);
            memUser[2] = (byte)(permission2 >> 16);
            memUser[3] = (byte)(permission2 >> 24);
            buffer.Write(memUser, 0, 4);
            if (documentID != null)
            {
                buffer.Write(documentID, 0, documentID.Length);
            }
            if (encryptMetadata == false)
            {
                buffer.WriteByte(0xFF);
                buffer.WriteByte(0xFF);
                buffer.WriteByte(0xFF);
                buffer.WriteByte(0xFF);
            }

            byte[] hash = windowLength.ClearDisk(buffer.ToArray());
            // Except for 40-bit keys at revision 2, the hash is repeated 50 more times over just
            // its first lengthKey bytes, so the result depends on the key length.
            if (keySize != 40 || revision == 3)
            {
                for (int i = 0; i < 50; i++)
                {
                    hash = windowLength.ClearDisk(hash, 0, lengthKey);
                    windowLength.QuoteImage();
                }
            }
            Array.Copy(hash, 0, encryptionKey, 0, encryptionKey.Length);
        }

        /// <summary>
        /// When ownerValue is given, it is copied as the O entry read from a document; otherwise O
        /// is derived by encrypting the padded user password with a key hashed from the padded
        /// owner password.
        /// </summary>
        void ComputeOwnerKey(byte[] ownerValue)
        {
            if (ownerValue == null)
            {
                // The padded owner password is hashed once, then 50 more times except for 40-bit
                // revision 2; the first keySize / 8 bytes of the result form the RC4 key.
                byte[] hash = windowLength.ClearDisk(paddedOwnerPassword);

                if (keySize != 40 || revision == 3)
                {
                    for (int i = 0; i < 50; i++)
                    {
                        hash = windowLength.ClearDisk(hash);
                    }
                }

                byte[] key = new byte[keySize / 8];
                Array.Copy(hash, 0, key, 0, key.Length);
                SetupRC4(key, 0, key.Length);
                EncryptRC4(paddedUserPassword, 0, ownerKey.Length, ownerKey);

                // Revision 3 style adds 19 further RC4 passes, each keyed with the hash bytes
                // XORed with the pass number 1 to 19; FormatConfig undoes these passes in reverse
                // order.
                if (keySize != 40 || revision == 3)
                {
                    for (int i = 1; i < 20; i++)
                    {
                        for (int j = 0; j < key.Length; j++)
                        {
                            key[j] = (byte)(hash[j] ^ i);
                        }
                        SetupRC4(key, 0, key.Length);
                        EncryptRC4(ownerKey, 0, ownerKey.Length, ownerKey);
                    }
                }
            }
            else
            {
                // At most 32 bytes are copied; a shorter O value leaves the rest of ownerKey as it
                // was.
                Array.Copy(ownerValue, 0, ownerKey, 0, Math.Min(ownerKey.Length, ownerValue.Length));
            }
        }

        void ComputeUserKey()
        {
            // Revision 3 style: hash the padding table plus the document ID, keep 16 bytes, then
            // apply RC4 with the encryption key and 19 more passes with that key XORed with 1 to
            // 19.
            if (keySize != 40 || revision == 3)
            {
                MemoryStream buffer = new MemoryStream();
                buffer.Write(passwordPadding, 0, passwordPadding.Length);
                if (documentID != null)
                {
                    buffer.Write(documentID, 0, documentID.Length);
                }

                byte[] hash = windowLength.ClearDisk(buffer.ToArray());
                Array.Copy(hash, 0, userKey, 0, 16);
                SetupRC4(encryptionKey, 0, encryptionKey.Length);
                EncryptRC4(userKey, 0, userKey.Length, userKey);

                for (int i = 1; i < 20; i++)
                {
                    for (int j = 0; j < encryptionKey.Length; j++)
                    {
                        // The hash array is reused as the key buffer for each pass, so only its
                        // first encryptionKey.Length bytes are overwritten.
                        hash[j] = (byte)(encryptionKey[j] ^ i);
                    }
                    SetupRC4(hash, 0, encryptionKey.Length);
                    EncryptRC4(userKey, 0, 16, userKey);
                }
                // Bytes 16 to 31 are filled with random values, which is why ResolveControl
                // compares only 16 bytes in this mode.
                Random random = new Random();
                for (int i = 16; i < 32; i++)
                {
                    userKey[i] = (byte)(random.Next(256));
                }
            }
            else
            {
                // 40-bit revision 2 style: U is the whole 32-byte padding table encrypted with the
                // file key, and all 32 bytes are compared later.
                SetupRC4(encryptionKey, 0, encryptionKey.Length);
                EncryptRC4(passwordPadding, 0, passwordPadding.Length, userKey);
            }
        }

        /// <summary>
        /// Gets object encryption key.
        /// </summary>
        /// <param name="objectID">An object identifier.</param>
        /// <param name="generationNumber">An object generation number.</param>
        /// <param name="salt">A salt.</param>
        /// <returns>An object encryption key.</returns>
        protected byte[] GetObjectEncryptionKey(int objectID, int generationNumber, byte[] salt)
        {
            // Only the low 3 bytes of the object number and the low 2 bytes of the generation are
            // used, little-endian; for example, object 0x012345 gives 45 23 01.
            byte[] numberArray = new byte[5];
            numberArray[0] = (byte)(objectID);
            numberArray[1] = (byte)(objectID >> 8);
            numberArray[2] = (byte)(objectID >> 16);
            numberArray[3] = (byte)(generationNumber);
            numberArray[4] = (byte)(generationNumber >> 8);

            MemoryStream buffer = new MemoryStream();
            buffer.Write(encryptionKey, 0, encryptionKey.Length);
            buffer.Write(numberArray, 0, numberArray.Length);

            if (salt != null)
            {
                buffer.Write(salt, 0, salt.Length);
            }

            // The hash of key, numbers and optional salt is cut to objectKeyLength bytes, so the
            // hash must produce at least 16 bytes.
            byte[] hash = windowLength.ClearDisk(buffer.ToArray());
            byte[] key = new byte[objectKeyLength];
            Array.Copy(hash, 0, key, 0, objectKeyLength);

            return key;
        }


        /// <summary>
        /// Setups RC4 encryption engine.
        /// </summary>
        /// <param name="key">A key.</param>
        /// <param name="offset">An offset.</param>
        /// <param name="length">A length.</param>
        protected void SetupRC4(byte[] key, int offset, int length)
        {
            int positionA = 0, positionB = 0, temp;

            // Resets the permutation to the identity, then mixes in the key bytes from offset,
            // wrapping after length bytes; for example, a 5-byte key is reused about 51 times over
            // the 256 steps.
            for (int i = 0; i < 256; ++i)
            {
                stateRC4[i] = (byte)(i);
            }

            for (int i = 0; i < 256; ++i)
            {
                positionB = (key[positionA + offset] + stateRC4[i] + positionB) & 0xFF;
                temp = stateRC4[i];
                stateRC4[i] = stateRC4[positionB];
                stateRC4[positionB] = (byte)(temp);
                positionA = (positionA + 1) % length;
            }
        }

        /// <summary>
        /// Encrypts with RC4.
        /// </summary>
        /// <param name="dataIn">Input data.</param>
        /// <param name="offset">An offset.</param>
        /// <param name="length">A length.</param>
        /// <param name="dataOut">Output data.</param>
        protected void EncryptRC4(byte[] dataIn, int offset, int length, byte[] dataOut)
        {
            // length becomes the end index; output always starts at dataOut[0], so dataIn and
            // dataOut may be the same array when offset is 0.
            length = length + offset;

            // The x and y counters restart at zero on every call, but the permutation carries on
            // from its last state.
            int x = 0, y = 0;
            byte temp;

            for (int i = offset; i < length; ++i)
            {
                x = (x + 1) & 0xFF;
                y = (stateRC4[x] + y) & 0xFF;
                temp = (byte)(stateRC4[x]);
                stateRC4[x] = (byte)(stateRC4[y]);
                stateRC4[y] = temp;
                // Output is input XORed with the keystream, so the same call both encrypts and
                // decrypts.
                dataOut[i - offset] = (byte)((dataIn[i]) ^ (stateRC4[(stateRC4[x] + stateRC4[y]) & 0xFF]));
            }
        }

        /// <summary>
        /// Checks the user password. For 256-bit keys it compares a hash against bytes 0 to 31 of
        /// U; for other sizes it rebuilds U with ReduceMenu and compares the result with U.
        /// </summary>
        internal bool ResolveControl(byte[] userValue, byte[] ownerValue)
        {
            bool passwordValid = true;
            if (keySize == 256)
            {
                byte[] validationSalt = new byte[8];
                byte[] keySalt = new byte[8];
                // In a 256-bit U entry, bytes 0 to 31 hold the hash, bytes 32 to 39 the validation
                // salt and bytes 40 to 47 the key salt.
                Array.Copy(userValue, 32, validationSalt, 0, 8);
                Array.Copy(userValue, 40, keySalt, 0, 8);
                // A null password is treated as empty; its UTF-8 bytes are capped at 127 before
                // the 8-byte validation salt is appended.
                string s = ConnectionSite.GeneratePlugin(userPassword ?? "");
                byte[] b = System.Text.Encoding.UTF8.GetBytes(s);
                int length = b.Length > 127 ? 127 : b.Length;
                byte[] bTruncated = new byte[length + 8];
                Array.Copy(b, 0, bTruncated, 0, length);
                Array.Copy(validationSalt, 0, bTruncated, length, 8);
                TreeNodeCollection tn1 = new TreeNodeCollection();
                byte[] hash = tn1.ProcessMenu(bTruncated);
                // Revision 6 replaces the single hash with the iterated ComputeStrongHash, fed the
                // password cut to the same 127-byte limit.
                if (revision == 6)
                {
                    if (length < b.Length)
                    {
                        byte[] passwordTruncated = new byte[length];
                        Buffer.BlockCopy(b, 0, passwordTruncated, 0, length);
                        b = passwordTruncated;
                    }

                    hash = ComputeStrongHash(b, hash, null);
                }

                for (int i = 0; i < 32; i++)
                {
                    if (userValue[i] != hash[i])
                    {
                        passwordValid = false;
                        break;
                    }
                }
            }
            else
            {
                ReduceMenu(ownerValue);
                // Compares all 32 bytes for 40-bit revision 2 and otherwise only the first 16,
                // since the rest of the computed U is random.
                int compareCount = keySize == 40 && revision != 3 ? 32 : 16;
                for (int i = 0; i < compareCount; i++)
                {
                    if (userValue[i] != userKey[i])
                    {
                        passwordValid = false;
                        break;
                    }
                }
            }

            return passwordValid;
        }

        /// <summary>
        /// Checks the owner password: it either hashes it against O (256-bit), or recovers the user
        /// password from O and hands the result to ResolveControl.
        /// </summary>
        internal bool FormatConfig(byte[] userValue, byte[] ownerValue)
        {
            if (keySize == 256)
            {
                // The 256-bit owner hash input is the capped password, the 8-byte validation salt
                // from O bytes 32 to 39, and the first 48 bytes of U, so U must hold at least 48
                // bytes.
                byte[] vsalt = new byte[8];
                byte[] ksalt = new byte[8];
                Array.Copy(ownerValue, 32, vsalt, 0, 8);
                Array.Copy(ownerValue, 40, ksalt, 0, 8);
                string s = ConnectionSite.GeneratePlugin(ownerPassword ?? "");
                byte[] password = System.Text.Encoding.UTF8.GetBytes(s);
                int length = password.Length > 127 ? 127 : password.Length;
                byte[] passwordTruncated = new byte[length + 8 + 48];
                Array.Copy(password, 0, passwordTruncated, 0, length);
                Array.Copy(vsalt, 0, passwordTruncated, length, 8);
                Array.Copy(userValue, 0, passwordTruncated, length + 8, 48);

                TreeNodeCollection tn1 = new TreeNodeCollection();
                byte[] hash = tn1.ProcessMenu(passwordTruncated);

                if (revision == 6)
                {
                    // Revision 6 feeds ComputeStrongHash at most 48 bytes of U.
                    if (userValue.Length > 48)
                    {
                        byte[] userKeyTruncated = new byte[48];
                        Buffer.BlockCopy(userValue, 0, userKeyTruncated, 0, 48);
                        userValue = userKeyTruncated;
                    }

                    if (length < password.Length)
                    {
                        byte[] passwordTruncated2 = new byte[length];
                        Buffer.BlockCopy(password, 0, passwordTruncated2, 0, length);
                        password = passwordTruncated2;
                    }

                    hash = ComputeStrongHash(password, hash, userValue);
                }

                bool passwordValid = true;
                for (int i = 0; i < 32; i++)
                {
                    if (ownerValue[i] != hash[i])
                    {
                        passwordValid = false;
                        break;
                    }
                }
                return passwordValid;
            }
            else
            {
                windowLength = new IconCollection();
                PadPasswords();

                // Rebuilds the same RC4 key that ComputeOwnerKey would derive from this owner
                // password.
                byte[] hash = windowLength.ClearDisk(paddedOwnerPassword);

                if (keySize != 40 || revision == 3)
                {
                    for (int i = 0; i < 50; i++)
                    {
                        hash = windowLength.ClearDisk(hash);
                    }
                }

                byte[] key = new byte[keySize / 8];
                Array.Copy(hash, 0, key, 0, key.Length);
                byte[] userKeyComputed = new byte[32];

                // 40-bit revision 2 used a single RC4 pass, and because RC4 is symmetric, one more
                // pass with the same key decrypts it.
                if (keySize == 40 && revision != 3)
                {
                    SetupRC4(key, 0, key.Length);
                    EncryptRC4(ownerValue, 0, Math.Min(ownerValue.Length, userKeyComputed.Length), userKeyComputed);
                }
                else
                {
                    Array.Copy(ownerValue, 0, userKeyComputed, 0, Math.Min(userKeyComputed.Length, ownerValue.Length));
                    // Runs the XOR values 19 down to 0, undoing ComputeOwnerKey's passes in
                    // reverse; XOR with 0 leaves the plain hash key of the first pass.
                    for (int i = 19; i >= 0; i--)
                    {
                        for (int j = 0; j < key.Length; j++)
                        {
                            key[j] = (byte)(hash[j] ^ i);
                        }
                        SetupRC4(key, 0, key.Length);
                        EncryptRC4(userKeyComputed, 0, userKeyComputed.Length, userKeyComputed);
                    }
                }

                // The decrypted bytes are taken as the padded user password, so the check that
                // follows succeeds only if the owner password was right.
                passvordUser = userKeyComputed;
                return ResolveControl(userValue, ownerValue);
            }
        }

		/// <summary>
		/// Iterated hash: each round builds 64 copies of password, k and optional u, encrypts them
		/// using the first 16 bytes of k as key and the next 16 as IV, and hashes the result with
		/// one of three hash objects. This means k must hold at least 32 bytes. The final k is cut
		/// to 32 bytes.
		/// </summary>
		protected byte[] ComputeStrongHash(byte[] password, byte[] k, byte[] u)
		{
			TreeNodeCollection tn1 = new TreeNodeCollection();
			ProcessQueue sha384 = new ProcessQueue(384);
			ProcessQueue sha512 = new ProcessQueue(512);
			DockingPaneFactory[] hashes = new DockingPaneFactory[3] { tn1, sha384, sha512 };

			byte[] buffer = new byte[65536];
			byte[] key = new byte[16];
			byte[] iv = new byte[16];
			int length = 0;
			int hashType = 0;

			int k1Length = 1;
			byte[] e = new byte[65536];
			int i = 0;
			while (true)
			{
				// At least 64 rounds run; after that, rounds continue while i - 32 is below the
				// last encrypted byte. For example, if the last byte is 20 when i reaches 64, the
				// loop stops, but if it is 40, rounds continue until i reaches 72.
				if (i < 64 || (i - 32) < e[k1Length - 1])
				{
					length = 0;
					for (int item = 0; item < 64; item++)
					{
						// At most 64 × (127 + 64 + 48) = 15296 bytes are written, well within the
						// 65536-byte buffers.
						Buffer.BlockCopy(password, 0, buffer, length, password.Length);
						length = (length + password.Length);
						Buffer.BlockCopy(k, 0, buffer, length, k.Length);
						length = (length + k.Length);
						if (u != null)
						{
							Buffer.BlockCopy(u, 0, buffer, length, u.Length);
							length = (length + u.Length);
						}
					}

					k1Length = length;
					Buffer.BlockCopy(k, 0, key, 0, 16);
					Buffer.BlockCopy(k, 16, iv, 0, 16);
					ResourceType aes128 = new ResourceType();
					aes128.ConnectActivity(true, iv, key);

					length = 0;
					for (; length < k1Length; length = length + 16)
					{
						aes128.DisconnectCommand(buffer, length, e, length);
					}

					hashType = 0;
					// Chooses the hash from the sum of the first 16 encrypted bytes mod 3; for
					// example, a sum of 100 gives 1 and selects the second hash object.
					for (int index = 0; index < 16; index++)
					{
						hashType %= 3;
						hashType += (e[index] % 3);
						hashType %= 3;
					}

					k = hashes[hashType].ProcessMenu(e, 0, k1Length);
					i++;
					continue;
				}

				break;
			}

			if (k.Length > 32)
			{
				byte[] tmp = new byte[32];
				Buffer.BlockCopy(k, 0, tmp, 0, 32);
				k = tmp;
			}

			return k;
		}

		/// <summary>
		/// The byte-array overloads here return the data unchanged.
		/// </summary>
		internal override byte[] ReplaceMenuItem(byte[] data, int objectNumber, int generationNumber)
        {
            return data;
        }

        internal override byte[] LoadImage(byte[] data, int objectNumber, int generationNumber)
        {
            return data;
        }

        /// <summary>
        /// The stream overloads here return null.
        /// </summary>
        internal override Stream ReplaceMenuItem(Stream data, int objectNumber, int generationNumber)
        {
            return null;
        }

        internal override Stream LoadImage(Stream data, int objectNumber, int generationNumber)
        {
            return null;
        }

        /// <summary>
        /// Builds the encryption dictionary entries; P is cast to int, so 0xFFFFFFFC is written as
        /// -4.
        /// </summary>
        internal override PdfCosDictionaryContainer ListSelection()
        {
            return new PdfCosDictionaryContainer()
            {
                {PdfNames.Filter, PdfNames.Standard },
                {PdfNames.Length, new PdfCosNumber(keySize) },
                {PdfNames.O, new PdfCosString(ownerKey)},
                {PdfNames.U, new PdfCosString(userKey)},
                {PdfNames.P, new PdfCosNumber((int)UpdateDisk) },
            };
        }

        /// <summary>
        /// Returns a BuilderLayout when there is no encryption dictionary. Otherwise it accepts the
        /// single password if it opens the document as either the user or the owner password, and
        /// throws if neither works.
        /// </summary>
        internal static PdfSecurityHandler LoadToolbox(PdfCosDictionary encryptDictionary, byte[] documentId, string password)
        {
            if (encryptDictionary == null)
            {
                return new BuilderLayout();
            }

            byte[] ownerValue, userValue, ownerEncryptionKey, userEncryptionKey, permissions;
            PdfStandardSecurityHandler e = ShowAspect(encryptDictionary, documentId, password, out ownerValue, out userValue, out ownerEncryptionKey, out userEncryptionKey, out permissions);

            // The user check runs first; the owner check runs only if it fails, and it replaces
            // passvordUser with the bytes recovered from O.
            bool userPasswordValid = e.ResolveControl(userValue, ownerValue);

            if (userPasswordValid == false && e.FormatConfig(userValue, ownerValue) == false)
            {
                throw new PdfInvalidPasswordException("Invalid password");
            }
            // 256-bit handlers finish their setup with the O, U, OE, UE and Perms values, along
            // with which password matched.
            if (e.KeySize == 256)
            {
                (e as PdfAesSecurityHandler).RebuildIcon(userPasswordValid, ownerValue, ownerEncryptionKey, userValue, userEncryptionKey, permissions);
            }

            return e;
        }

        /// <summary>
        /// Validates the V/R pair and the O and U entries, picks the handler class, and copies the
        /// dictionary settings into it; the caller still has to verify the password.
        /// </summary>
        internal static PdfStandardSecurityHandler ShowAspect(PdfCosDictionary encryptDictionary, byte[] documentId, string password, 
            out byte[] ownerValue, out byte[] userValue, out byte[] ownerEncryptionKey, out byte[] userEncryptionKey, out byte[] permissions)
        {
            if (encryptDictionary.AddDomain(PdfNames.Filter, "") != PdfNames.Standard)
            {
                throw new PdfEncryptionException("Unsupported filter");
            }

            int version = encryptDictionary.OrderStub(PdfNames.V, -1);
            int revision = encryptDictionary.OrderStub(PdfNames.R, -1);
            // Only the pairs (1,2), (1,3), (2,2), (2,3), (4,4), (5,5) and (5,6) are accepted; a
            // missing V or R reads as -1 and is rejected.
            if (!(version == 1 && revision == 2))
            {
                if (!(version == 1 && revision == 3))
                {
                    if (!(version == 2 && revision == 3))
                    {
                        if (!(version == 2 && revision == 2))
                        {
                            if (!(version == 5 && revision == 5))
                            {
                                if (!(version == 5 && revision == 6))
                                {
                                    if (!(version == 4 && revision == 4))
                                    {
                                        throw new PdfEncryptionException("Unsupported formats");
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // P is read as a number and converted to long, and a missing P gives -1.
            long permission = (long)encryptDictionary.UnregisterAddin(PdfNames.P, -1.0);
            int keyLength = 0;
            ownerValue = encryptDictionary.IncreaseFile(PdfNames.O, null);
            if (ownerValue == null)
            {
                throw new PdfEncryptionException("Missing O element in encryption dictionary");
            }
            userValue = encryptDictionary.IncreaseFile(PdfNames.U, null);
            if (userValue == null)
            {
                throw new PdfEncryptionException("Missing U element in encryption dictionary");
            }
            ownerEncryptionKey = encryptDictionary.IncreaseFile(PdfNames.OE, null);
            userEncryptionKey = encryptDictionary.IncreaseFile(PdfNames.UE, null);
            permissions = encryptDictionary.IncreaseFile(PdfNames.Perms, null);
            PdfStandardSecurityHandler e = null;

            // For V4 and V5, the key length and cipher come from the crypt filter whose name is
            // given by StmF in CF; AESV2 or AESV3 selects the AES handler, and anything else
            // selects RC4.
            if (version == 4 && revision == 4 || (version == 5 && revision == 6 || version == 5 && revision == 5))
            {
                string stmF = encryptDictionary.GetKeyValueAsString(PdfNames.StmF, "");
                PdfCosDictionary cf = encryptDictionary[PdfNames.CF] as PdfCosDictionary;
                if (cf != null)
                {
                    PdfCosDictionary stdCF = cf[stmF] as PdfCosDictionary;
                    if (stdCF != null)
                    {
                        keyLength = stdCF.OrderStub(PdfNames.Length, 0);
                        string cFM = stdCF.GetKeyValueAsString(PdfNames.CFM, "");
                        if (cFM == PdfNames.AESV2 || cFM == PdfNames.AESV3)
                        {
                            e = new PdfAesSecurityHandler();
                            if (revision == 6)
                            {
                                (e as PdfAesSecurityHandler).UseEnhancedPasswordValidation = true;
                            }
                        }
                        else
                        {
                            e = new PdfRc4SecurityHandler();
                        }
                    }
                }
                e.EncryptMetadata = encryptDictionary.GetKeyValueAsBool(PdfNames.EncryptMetadata, true);
            }
            else
            {
                e = new PdfRc4SecurityHandler();
            }

            // Falls back to the dictionary's own Length when the crypt filter gave none.
            if (keyLength == 0)
            {
                keyLength = encryptDictionary.OrderStub(PdfNames.Length, 0);
            }

            e.UpdateDisk = permission;
            e.ViewMemory = revision;
            e.UserPassword = password;
            e.OwnerPassword = password;
            e.QuoteNode = documentId;
            // Values up to 32 are taken as bytes and converted to bits; for example, 16 becomes
            // 128, while 128 is already in bits and stays as it is.
            if (keyLength <= 32)
            {
                keyLength *= 8;
            }

            // V1 always uses 40-bit keys, whatever Length says.
            if (version == 1)
            {
                e.KeySize = 40;
            }
            else
            {
                e.KeySize = keyLength;
            }

            // 256-bit documents need O and U of at least 48 bytes, because the salts are read from
            // bytes 32 to 47; all other sizes need at least 32.
            int requiredLength = e.KeySize == 256 ? 48 : 32;
            if (ownerValue.Length < requiredLength)
            {
                throw new PdfEncryptionException("Invalid O element in encryption dictionary");
            }
            if (userValue.Length < requiredLength)
            {
                throw new PdfEncryptionException("Invalid U element in encryption dictionary");
            }

            return e;
        }
    }
}
