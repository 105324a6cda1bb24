/*
 * Implements the PDF standard password security handler. For older revisions it uses MD5 and RC4
 * to derive the file key, the O and U entries and per-object keys. For 256-bit revisions it checks
 * passwords with SHA-256/384/512 and AES-CBC. Reading starts in CreateSecurityHandler, which
 * parses the encryption dictionary into an RC4 or AES subclass, tries the user password, then
 * falls back to the owner password. Key setup must run PadPasswords, ComputeOwnerKey,
 * ComputeEncryptionKey, ComputeUserKey in that order, because each step reads buffers the previous
 * one fills. All RC4 work shares the single stateRC4 permutation.
 */
using System;
using System.IO;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Core.Security
{
    public abstract class PdfStandardSecurityHandler : PdfSecurityHandler
    {
        /// <summary>
        /// Fixed 32-byte pad appended to short passwords and hashed or encrypted for the U entry;
        /// every path that pads reads it, so its bytes must stay unchanged.
        /// </summary>
        private readonly byte[] DEFAULT_PADDING = new byte[]
        {
            0x28, 0xBF, 0x4E, 0x5E, 0x4E, 0x75, 0x8A, 0x41, 0x64, 0x00, 0x4E, 0x56, 0xFF, 0xFA, 0x01, 0x08,
            0x2E, 0x2E, 0x00, 0xB6, 0xD0, 0x68, 0x3E, 0x80, 0x2F, 0x0C, 0xA9, 0xFE, 0x64, 0x53, 0x69, 0x7A
        };

        /// <summary>
        /// RC4 permutation shared by SetupRC4 and EncryptRC4; each SetupRC4 call overwrites
        /// whatever a previous key left here.
        /// </summary>
        protected byte[] stateRC4 = new byte[256];

        /// <summary>
        /// Holds the 32-byte O entry: either copied from the file or computed by ComputeOwnerKey,
        /// and written out by CreateEncryptDictionary.
        /// </summary>
        protected byte[] ownerKey = new byte[32];
        /// <summary>
        /// User or owner password truncated or padded to exactly 32 bytes by PadPasswords, with the
        /// padded user bytes substituted when there is no owner password.
        /// </summary>
        private byte[] encryptedOwnerKeyCommon = new byte[32];
        /// <summary>
        /// Holds the 32-byte U entry computed by ComputeUserKey and compared against the file's /U
        /// in CheckUserPassword.
        /// </summary>
        protected byte[] userKey = new byte[32];
        /// <summary>
        /// User password truncated or padded to 32 bytes by PadPasswords; it is the first MD5 input
        /// of ComputeEncryptionKey and the RC4 plaintext of ComputeOwnerKey.
        /// </summary>
        private byte[] encryptedUserKeyCommon = new byte[32];
        /// <summary>
        /// Backs EncryptMetadata; when false, ComputeEncryptionKey appends four 0xFF bytes to the
        /// hash input.
        /// </summary>
        private bool isFullRC4;
        private string userPassword;
        private string ownerPassword;
        private int keyLength;
        private int revision;
        private long permissions;
        /// <summary>
        /// Encoded user password bytes refreshed by the UserPassword setter; CheckOwnerPassword
        /// replaces them with the 32 bytes it recovers from the O entry.
        /// </summary>
        private byte[] userPasswordBytesR6;
        private bool anyoneAccess;
        /// <summary>
        /// Length in bytes of each per-object key returned by GetObjectEncryptionKey, set at the
        /// end of InitializeKeys.
        /// </summary>
        private int keyLen;
        internal Md5Digest hashProcessor;
        /// <summary>
        /// File key of KeySize / 8 bytes, produced by ComputeEncryptionKey and then used by
        /// ComputeUserKey and GetObjectEncryptionKey.
        /// </summary>
        private byte[] encryptionKey;

        public PdfStandardSecurityHandler()
        {
            // 0xFFFFFFFC has every bit set except the lowest two, so every permission property
            // below starts out true.
            this.permissions = 0xFFFFFFFC;
            this.userPassword = null;
            this.ownerPassword = null;
            this.keyLength = 128;
            this.isFullRC4 = true;
        }

        /// <summary>
        /// Setting this to true also raises a key size below 128 up to 128; it never lowers a
        /// larger size.
        /// </summary>
        public bool EncryptMetadata
        {
            get
            {
                return this.isFullRC4;
            }
            set
            {
                this.isFullRC4 = value;
                if (this.isFullRC4)
                {
                    if (this.keyLength < 128)
                    {
                        this.keyLength = 128;
                    }
                }
            }
        }

        public string UserPassword
        {
            get
            {
                return this.userPassword;
            }
            set
            {
                this.userPassword = value;
                // Encodes once here so PadPasswords can work on bytes; a null password leaves
                // null, which PadPasswords replaces with the full pad.
                this.userPasswordBytesR6 = (userPassword != null ? MivaFen.NetCore.WinAnsiEncoding.Instance.GetBytes(userPassword) : null);
            }
        }

        public string OwnerPassword
        {
            get
            {
                return this.ownerPassword;
            }
            set
            {
                this.ownerPassword = value;
            }
        }

        public virtual int KeySize
        {
            get
            {
                return this.keyLength;
            }
            set
            {
                this.keyLength = value;
            }
        }

        /// <summary>
        /// Each permission property below tests or toggles one bit of the permissions value, for
        /// example EnablePrint uses bit value 4; clearing uses the complement mask so other bits
        /// are untouched.
        /// </summary>
        public bool EnablePrint
        {
            get
            {
                return (this.permissions & 4) == 4;
            }
            set
            {
                if (value)
                {
                    this.permissions |= 4;
                }
                else
                {
                    this.permissions &= ~4;
                }
            }
        }

        public bool HighQualityPrint
        {
            get
            {
                return (this.permissions & 2048) == 2048;
            }
            set
            {
                if (value)
                {
                    this.permissions |= 2048;
                }
                else
                {
                    this.permissions &= ~2048;
                }
            }
        }

        public bool EnableDocumentChange
        {
            get
            {
                return (this.permissions & 8) == 8;
            }
            set
            {
                if (value)
                {
                    this.permissions |= 8;
                }
                else
                {
                    this.permissions &= ~8;
                }
            }
        }

        public bool EnableAnnotationsAndFieldsEdit
        {
            get
            {
                return (this.permissions & 32) == 32;
            }
            set
            {
                if (value)
                {
                    this.permissions |= 32;
                }
                else
                {
                    this.permissions &= ~32;
                }
            }
        }

        public bool EnableFormsFill
        {
            get
            {
                return (this.permissions & 256) == 256;
            }
            set
            {
                if (value)
                {
                    this.permissions |= 256;
                }
                else
                {
                    this.permissions &= ~256;
                }
            }
        }

        public bool EnableDocumentAssembly
        {
            get
            {
                return (this.permissions & 1024) == 1024;
            }
            set
            {
                if (value)
                {
                    this.permissions |= 1024;
                }
                else
                {
                    this.permissions &= ~1024;
                }
            }
        }

        public bool EnableContentExtraction
        {
            get
            {
                return (this.permissions & 16) == 16;
            }
            set
            {
                if (value)
                {
                    this.permissions |= 16;
                }
                else
                {
                    this.permissions &= ~16;
                }
            }
        }

        public bool EnableContentExtractionForAccessibility
        {
            get
            {
                return (this.permissions & 512) == 512;
            }
            set
            {
                if (value)
                {
                    this.permissions |= 512;
                }
                else
                {
                    this.permissions &= ~512;
                }
            }
        }

        internal int Revision
        {
            get
            {
                return this.revision;
            }
            set
            {
                this.revision = value;
            }
        }

        internal bool FindAssembly
        {
            get
            {
                return this.anyoneAccess;
            }
            set
            {
                this.anyoneAccess = value;
            }
        }

        internal long Permissions
        {
            get
            {
                return this.permissions;
            }
            set
            {
                this.permissions = value;
            }
        }

        /// <summary>
        /// Passing null makes ComputeOwnerKey compute a fresh O entry from the passwords instead of
        /// copying one from a file.
        /// </summary>
        internal override void CalculateObjectEncryptionKeyLength()
        {
            this.InitializeKeys(null);
        }

        /// <summary>
        /// Resets the MD5 processor and rebuilds all keys. Passing ownerKeyEntry reuses the file's
        /// O value, so only U and the file key are recomputed.
        /// </summary>
        internal virtual void InitializeKeys(byte[] ownerKeyEntry)
        {
            this.hashProcessor = new Md5Digest();
            this.PadPasswords();
            this.ComputeOwnerKey(ownerKeyEntry);
            this.ComputeEncryptionKey();
            this.ComputeUserKey();
            if (this.keyLength == 128)
            {
                this.keyLen = 16; //128 bit key.
            }
            else
            {
                // Per-object keys are the file key length plus 5 bytes, capped at 16. For 40 bits
                // that is 40/8+5 = 10 bytes; for 64 bits it is 13 bytes.
                this.keyLen = Math.Min(this.keyLength / 8 + 5, 16);
            }
        }

        private void PadPasswords()
        {
            // No user password means the padded user password is the pad itself, all 32 bytes.
            if (this.userPasswordBytesR6 == null)
            {
                Array.Copy(this.DEFAULT_PADDING, 0, this.encryptedUserKeyCommon, 0, 32);
            }
            else
            {
                Array.Copy(this.userPasswordBytesR6, 0, this.encryptedUserKeyCommon, 0, Math.Min(this.userPasswordBytesR6.Length, 32));
                if (this.userPasswordBytesR6.Length < 32)
                {
                    Array.Copy(this.DEFAULT_PADDING, 0, this.encryptedUserKeyCommon, this.userPassword.Length, 32 - this.userPasswordBytesR6.Length);
                }
            }

            byte[] ownerPasswordBytesR6 = ownerPassword == null ? null : MivaFen.NetCore.WinAnsiEncoding.Instance.GetBytes(ownerPassword);
            // An absent or empty owner password reuses the already padded user password, so the
            // owner key derives from the user password.
            if (ownerPasswordBytesR6 == null || ownerPasswordBytesR6.Length == 0)
            {
                Array.Copy(this.encryptedUserKeyCommon, 0, this.encryptedOwnerKeyCommon, 0, 32);
            }
            else
            {
                Array.Copy(ownerPasswordBytesR6, 0, this.encryptedOwnerKeyCommon, 0, Math.Min(ownerPasswordBytesR6.Length, 32));
                if (ownerPassword.Length < 32)
                {
                    Array.Copy(this.DEFAULT_PADDING, 0, this.encryptedOwnerKeyCommon, ownerPassword.Length, 32 - ownerPassword.Length);
                }
            }
        }

        private void ComputeEncryptionKey()
        {
            // Example: a 128-bit KeySize gives a 16-byte key; 40 bits gives 5 bytes.
            int keyLen = this.keyLength / 8;
            this.encryptionKey = new byte[keyLen];
            MemoryStream ms = new MemoryStream();
            ms.Write(this.encryptedUserKeyCommon, 0, this.encryptedUserKeyCommon.Length);
            ms.Write(this.ownerKey, 0, this.ownerKey.Length);
            // Permissions go in as four little-endian bytes, so 0xFFFFFFFC becomes FC FF FF FF.
            long permissions = this.Permissions;
            byte[] permBytes = new byte[]
            {
                (byte)(permissions >> 0),
                (byte)(permissions >> 8),
                (byte)(permissions >> 16),
                (byte)(permissions >> 24)
            };

            ms.Write(permBytes, 0, 4);
            if (documentID != null)
            {
                ms.Write(this.documentID, 0, this.documentID.Length);
            }
            // The 0xFF bytes are only added when metadata is not encrypted, so toggling
            // EncryptMetadata changes the derived key.
            if (!EncryptMetadata)
            {
                ms.WriteByte(0xFF);
                ms.WriteByte(0xFF);
                ms.WriteByte(0xFF);
                ms.WriteByte(0xFF);
            }

            byte[] result = this.hashProcessor.ComputeHash(ms.ToArray());

            // For any key size other than 40, or for revision 3, the digest is rehashed 50 times
            // before the key is taken from its first bytes.
            if (this.keyLength != 40 || this.revision == 3)
            {
                for (int i = 0; i < 50; i++)
                {
                    result = this.hashProcessor.ComputeHash(result, 0, keyLen);
                    this.hashProcessor.Initialize();
                }
            }
            Array.Copy(result, 0, this.encryptionKey, 0, encryptionKey.Length);
        }

        private void ComputeOwnerKey(byte[] ownerKeyEntry)
        {
            // When a file supplies its O entry it is taken as is; otherwise O is RC4-encrypted
            // from the padded user password using a key hashed from the padded owner password.
            if (ownerKeyEntry == null)
            {
                byte[] paddedOwnerPasswordKey = this.hashProcessor.ComputeHash(this.encryptedOwnerKeyCommon);

                if (this.keyLength != 40 || this.revision == 3) //128 bit encryption or newer
                {
                    for (int i = 0; i < 50; i++)
                    {
                        paddedOwnerPasswordKey = this.hashProcessor.ComputeHash(paddedOwnerPasswordKey);
                    }
                }
                // The RC4 key is the first KeySize / 8 bytes of the owner-password digest.
                byte[] key = new byte[keyLength / 8];

                Array.Copy(paddedOwnerPasswordKey, 0, key, 0, key.Length);
                this.SetupRC4(key, 0, key.Length);
                this.EncryptRC4(this.encryptedUserKeyCommon, 0, this.ownerKey.Length, this.ownerKey);

                // These 19 extra passes re-encrypt O in place, each with the digest bytes XORed by
                // the pass number 1 to 19. CheckOwnerPassword undoes them by running 19 down to 0.
                if (this.keyLength != 40 || this.revision == 3)
                {
                    for (int i = 1; i < 20; i++)
                    {
                        for (int j = 0; j < key.Length; j++)
                        {
                            key[j] = (byte)(paddedOwnerPasswordKey[j] ^ i);
                        }
                        SetupRC4(key, 0, key.Length);
                        EncryptRC4(this.ownerKey, 0, this.ownerKey.Length, this.ownerKey);
                    }
                }
            }
            else
            {
                Array.Copy(ownerKeyEntry, 0, this.ownerKey, 0, this.ownerKey.Length);
                return;
            }
        }

        private void ComputeUserKey()
        {
            // Revision 3 style: U starts as MD5 of the pad plus document ID, and only its first 16
            // bytes carry meaning. CheckUserPassword compares just those 16.
            if (this.keyLength != 40 || this.revision == 3)
            {
                MemoryStream ms = new MemoryStream();
                ms.Write(this.DEFAULT_PADDING, 0, DEFAULT_PADDING.Length);
                if (documentID != null)
                {
                    ms.Write(this.documentID, 0, this.documentID.Length);
                }
                byte[] hash = this.hashProcessor.ComputeHash(ms.ToArray());
                Array.Copy(hash, 0, this.userKey, 0, 16);
                this.SetupRC4(this.encryptionKey, 0, this.encryptionKey.Length);
                this.EncryptRC4(this.userKey, 0, userKey.Length, userKey);
                // Same 19-pass scheme as the owner key, but the XOR is applied to the file key,
                // reusing the hash array as scratch space.
                for (int i = 1; i < 20; i++)
                {
                    for (int j = 0; j < this.encryptionKey.Length; j++)
                    {
                        hash[j] = (byte)(this.encryptionKey[j] ^ i);
                    }
                    this.SetupRC4(hash, 0, this.encryptionKey.Length);
                    this.EncryptRC4(this.userKey, 0, 16, this.userKey);
                }
                Random rnd = new Random();
                for (int i = 16; i < 32; i++)
                {
                    userKey[i] = (byte)rnd.Next(256);
                }
            }
            else
            {
                // 40-bit revision 2 style: U is simply the pad RC4-encrypted with the file key,
                // and all 32 bytes are compared on check.
                this.SetupRC4(this.encryptionKey, 0, this.encryptionKey.Length);
                this.EncryptRC4(this.DEFAULT_PADDING, 0, this.DEFAULT_PADDING.Length, this.userKey);
            }
        }

        /// <summary>
        /// Per-object key: MD5 over the file key, the low 3 bytes of the object number and the low
        /// 2 bytes of the generation (both little-endian), then the optional salt, truncated to
        /// keyLen bytes. Example: object 0x010203, generation 0 appends 03 02 01 00 00.
        /// </summary>
        protected byte[] GetObjectEncryptionKey(int objectID, int generationNumber, byte[] salt)
        {
            byte[] keyExtra = new byte[]
            {
                (byte)objectID,
                (byte)(objectID >> 8),
                (byte)(objectID >> 16),
                (byte)generationNumber,
                (byte)(generationNumber >> 8)
            };

            MemoryStream ms = new MemoryStream();
            ms.Write(encryptionKey, 0, encryptionKey.Length);
            ms.Write(keyExtra, 0, keyExtra.Length);

            if (salt != null)
            {
                ms.Write(salt, 0, salt.Length);
            }

            byte[] key = this.hashProcessor.ComputeHash(ms.ToArray());
            byte[] result = new byte[this.keyLen];
            Array.Copy(key, 0, result, 0, this.keyLen);

            return result;
        }

        /// <summary>
        /// RC4 key schedule over key[offset .. offset+length), cycling through those bytes as the
        /// 256 entries are swapped; length must be nonzero or the modulo fails.
        /// </summary>
        protected void SetupRC4(byte[] key, int offset, int length)
        {
            int keyOffset = 0;
            int state2 = 0;

            for (int i = 0; i < 256; i++)
            {
                stateRC4[i] = (byte)i;
            }
            for (int i = 0; i < 256; i++)
            {
                state2 = (key[keyOffset + offset] + stateRC4[i] + state2) & 255;
                byte temp = stateRC4[i];
                stateRC4[i] = stateRC4[state2];
                stateRC4[state2] = temp;
                keyOffset = (keyOffset + 1) % length;
            }
        }

        /// <summary>
        /// RC4 keystream XOR. x and y restart at zero on every call, so each call needs a fresh
        /// SetupRC4 to produce the stream from its start. The routine both encrypts and decrypts.
        /// </summary>
        protected void EncryptRC4(byte[] dataIn, int offset, int length, byte[] dataOut)
        {
            length += offset;
            int x = 0;
            int y = 0;
            for (int k = offset; k < length; k++)
            {
                x = (x + 1) & 0xff;
                y = (stateRC4[x] + y) & 0xff;
                byte tmp = stateRC4[x];
                stateRC4[x] = stateRC4[y];
                stateRC4[y] = tmp;
                // Output is written from index 0 regardless of offset. With offset 0 each input
                // byte is read before its slot is written, so in-place use works.
                dataOut[k - offset] = (byte)(dataIn[k] ^ stateRC4[(stateRC4[x] + stateRC4[y]) & 0xff]);
            }
        }

        internal bool CheckUserPassword(byte[] userKeyEntry, byte[] ownerKeyEntry)
        {
            bool match = true;

            // 256-bit path: bytes 32-39 of the U entry are the validation salt. SHA-256 of the
            // password (capped at 127 UTF-8 bytes) plus that salt must equal the first bytes of U.
            if (this.keyLength == 256)
            {
                if (userKeyEntry.Length < 48)
                {
                    return false;
                }
                byte[] vs = new byte[8];
                byte[] ks = new byte[8];
                Array.Copy(userKeyEntry, 32, vs, 0, 8);
                Array.Copy(userKeyEntry, 40, ks, 0, 8);

                string passwordStr = this.userPassword == null ? "" : this.userPassword;

                passwordStr = SaslPrep.Prepare(passwordStr);
                byte[] passwordBytes = System.Text.Encoding.UTF8.GetBytes(passwordStr);
                int keyLen = passwordBytes.Length > 127 ? 127 : passwordBytes.Length;
                byte[] vecInput = new byte[keyLen + 8];
                Array.Copy(passwordBytes, 0, vecInput, 0, keyLen);
                Array.Copy(vs, 0, vecInput, keyLen, 8);
                Sha256Digest hvs = new Sha256Digest();
                byte[] vs256 = hvs.ComputeHash(vecInput);
                // Revision 6 runs the first digest through ComputeStrongHash, with no U data mixed
                // in for the user check.
                if (this.revision == 6)
                {
                    if (keyLen < passwordBytes.Length)
                    {
                        byte[] truncPassword = new byte[keyLen];
                        System.Buffer.BlockCopy(passwordBytes, 0, truncPassword, 0, keyLen);
                        passwordBytes = truncPassword;
                    }
                    vs256 = ComputeStrongHash(passwordBytes, vs256, null);
                }

                for (int i = 0; i < this.encryptedOwnerKeyCommon.Length; i++)
                {
                    if (userKeyEntry[i] != vs256[i])
                    {
                        match = false;
                        break;
                    }
                }
            }
            else
            {
                // Legacy path: rebuilds U from the current password and the file's O, then
                // compares. The comparison covers 16 bytes for revision 3 or keys other than 40
                // bits, and 32 bytes otherwise.
                if (userKeyEntry.Length < 32 || (ownerKeyEntry != null && ownerKeyEntry.Length < 32))
                {
                    return false;
                }
                this.InitializeKeys(ownerKeyEntry);
                int validationKeyLength = this.keyLength != 40 || this.revision == 3 ? 16 : 32;
                for (int i = 0; i < validationKeyLength; i++)
                {
                    if (userKeyEntry[i] != this.userKey[i])
                    {
                        match = false;
                        break;
                    }
                }
            }
            return match;
        }

        internal bool CheckOwnerPassword(byte[] userKeyEntry, byte[] ownerKeyEntry)
        {
            if (userKeyEntry == null || ownerKeyEntry == null)
            {
                return false;
            }
            // 256-bit owner check mirrors the user check, but takes the salt from O and also
            // hashes in the first 48 bytes of U.
            if (this.keyLength == 256)
            {
                if (userKeyEntry.Length < 48 || ownerKeyEntry.Length < 48)
                {
                    return false;
                }
                byte[] vs = new byte[8];
                byte[] ks = new byte[8];
                Array.Copy(ownerKeyEntry, 32, vs, 0, 8);
                Array.Copy(ownerKeyEntry, 40, ks, 0, 8);

                string passwordStr = this.ownerPassword ?? "";
                passwordStr = SaslPrep.Prepare(passwordStr);
                byte[] passwordBytes = System.Text.Encoding.UTF8.GetBytes(passwordStr);
                int keyLen = passwordBytes.Length > 127 ? 127 : passwordBytes.Length;
                byte[] vecInput = new byte[keyLen + 8 + 48];
                Array.Copy(passwordBytes, 0, vecInput, 0, keyLen);
                Array.Copy(vs, 0, vecInput, keyLen, 8);
                Array.Copy(userKeyEntry, 0, vecInput, keyLen + 8, 48);
                Sha256Digest hvs = new Sha256Digest();
                byte[] vs256 = hvs.ComputeHash(vecInput);

                if (this.revision == 6)
                {
                    // Revision 6 feeds exactly 48 bytes of U to ComputeStrongHash, so a longer
                    // entry is trimmed first.
                    if (userKeyEntry.Length > 48)
                    {
                        byte[] truncVerificationBytes = new byte[48];
                        System.Buffer.BlockCopy(userKeyEntry, 0, truncVerificationBytes, 0, 48);
                        userKeyEntry = truncVerificationBytes;
                    }

                    if (keyLen < passwordBytes.Length)
                    {
                        byte[] truncPassword = new byte[keyLen];
                        System.Buffer.BlockCopy(passwordBytes, 0, truncPassword, 0, keyLen);
                        passwordBytes = truncPassword;
                    }
                    vs256 = this.ComputeStrongHash(passwordBytes, vs256, userKeyEntry);
                }
                bool match = true;
                for (int i = 0; i < encryptedOwnerKeyCommon.Length; i++)
                {
                    if (ownerKeyEntry[i] != vs256[i])
                    {
                        match = false;
                        break;
                    }
                }
                return match;
            }

            if (ownerKeyEntry.Length < 32)
            {
                return false;
            }

            // Legacy owner check: derives the RC4 key from the padded owner password exactly as
            // ComputeOwnerKey does, then decrypts O to recover the padded user password.
            this.hashProcessor = new Md5Digest();
            this.PadPasswords();

            byte[] hash = this.hashProcessor.ComputeHash(this.encryptedOwnerKeyCommon);

            if (this.keyLength != 40 || this.revision == 3)
            {
                for (int i = 0; i < 50; i++)
                {
                    hash = this.hashProcessor.ComputeHash(hash);
                }
            }

            byte[] key = new byte[keyLength / 8];
            Array.Copy(hash, 0, key, 0, key.Length);

            byte[] tmp = new byte[32];
            // One RC4 pass suffices for 40-bit revision 2. Otherwise the 20 passes run with XOR
            // values 19 down to 0, reversing the order ComputeOwnerKey applied them.
            if (keyLength == 40 && revision != 3)
            {
                SetupRC4(key, 0, key.Length);
                EncryptRC4(ownerKeyEntry, 0, tmp.Length, tmp);
            }
            else
            {
                Array.Copy(ownerKeyEntry, 0, tmp, 0, tmp.Length);
                for (int i = 19; i >= 0; i--)
                {
                    for (int j = 0; j < key.Length; j++)
                    {
                        key[j] = (byte)(hash[j] ^ i);
                    }
                    SetupRC4(key, 0, key.Length);
                    EncryptRC4(tmp, 0, tmp.Length, tmp);
                }
            }
            // The recovered 32 bytes become the user password bytes, so the following
            // CheckUserPassword runs PadPasswords on them and succeeds if the owner password was
            // right.
            this.userPasswordBytesR6 = tmp;

            return CheckUserPassword(userKeyEntry, ownerKeyEntry);
        }

        /// <summary>
        /// Iterated hash for revision 6. Each round AES-CBC encrypts 64 repetitions of password,
        /// current hash and optional U, using the first 32 bytes of the hash as key material. It
        /// then picks SHA-256, SHA-384 or SHA-512 by the first 16 output bytes summed mod 3. Only
        /// the first 32 bytes are returned.
        /// </summary>
        protected byte[] ComputeStrongHash(byte[] password, byte[] k, byte[] u)
        {
            MessageDigest[] digests =
            {
                    new Sha256Digest(),
                    new Sha512Digest(384),
                    new Sha512Digest(512)
            };

            byte[] input = new byte[64 * 1024];
            byte[] K1 = new byte[16];
            byte[] E = new byte[16];
            int K1Len = 0;
            int EncryptedLen = 1;
            byte[] blockCBCAESOutput = new byte[64 * 1024];

            // Runs at least 64 rounds, then continues while the last encrypted byte exceeds i -
            // 32. For example, at i = 64 the loop ends once that byte is 32 or less.
            for (int i = 0; i < 64 || i - 32 < blockCBCAESOutput[EncryptedLen - 1]; i++)
            {
                K1Len = 0;
                for (int j = 0; j < 64; j++)
                {
                    System.Buffer.BlockCopy(password, 0, input, K1Len, password.Length);
                    K1Len += password.Length;

                    System.Buffer.BlockCopy(k, 0, input, K1Len, k.Length);
                    K1Len += k.Length;

                    if (u != null)
                    {
                        System.Buffer.BlockCopy(u, 0, input, K1Len, u.Length);
                        K1Len += u.Length;
                    }
                }

                // The encrypted length is 64 times the pieces' length, so it is always a multiple
                // of 16 and the block loop below covers whole AES blocks.
                EncryptedLen = K1Len;

                System.Buffer.BlockCopy(k, 0, K1, 0, 16);
                System.Buffer.BlockCopy(k, 16, E, 0, 16);

                AesCbcCipher aes128 = new AesCbcCipher();
                aes128.Initialize(true, E, K1);
                K1Len = 0;
                while (K1Len < EncryptedLen)
                {
                    aes128.TransformBlock(input, K1Len, blockCBCAESOutput, K1Len);
                    K1Len += 16;
                }

                int hashCalculatorIndex = 0;
                for (int j = 0; j < 16; j++)
                {
                    hashCalculatorIndex += blockCBCAESOutput[j];
                    hashCalculatorIndex %= 3;
                }

                k = digests[hashCalculatorIndex].ComputeHash(blockCBCAESOutput, 0, EncryptedLen);
            }

            if (k.Length > 32)
            {
                byte[] result = new byte[32];
                System.Buffer.BlockCopy(k, 0, result, 0, 32);
                k = result;
            }

            return k;
        }

        internal override byte[] EncryptData(byte[] data, int objectNumber, int generationNumber)
        {
            return data;
        }

        internal override byte[] DecryptData(byte[] data, int objectNumber, int generationNumber)
        {
            return data;
        }

        /// <summary>
        /// O and U must already be filled by InitializeKeys. P is cast to int, so the default
        /// 0xFFFFFFFC is written as -4.
        /// </summary>
        internal override PdfCosDictionaryContainer CreateEncryptDictionary()
        {
            PdfCosDictionaryContainer dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Filter] = PdfNames.Standard;
            dictionary[PdfNames.Length] = new PdfCosNumber(this.keyLength);
            dictionary[PdfNames.O] = new PdfCosString(this.ownerKey);
            dictionary[PdfNames.U] = new PdfCosString(this.userKey);
            dictionary[PdfNames.P] = new PdfCosNumber((int)Permissions);
            return dictionary;
        }

        /// <summary>
        /// A null dictionary yields a pass-through handler. Otherwise the supplied password is
        /// tried first as user, then as owner, and a failure of both throws
        /// PdfInvalidPasswordException.
        /// </summary>
        internal static PdfSecurityHandler CreateSecurityHandler(PdfCosDictionary encryptDictionary, byte[] documentId, string password)
        {
            if (encryptDictionary == null)
            {
                return new PassThroughSecurityHandler();
            }
            byte[] tmpOwnerKeyArray;
            byte[] tmpUserkeyArray;
            byte[] tmpUeArray;
            byte[] tmpOeArray;
            byte[] tmpPermsArray;
            PdfStandardSecurityHandler securityHandler = ReadEncryptDictionary(encryptDictionary, documentId, password, out tmpUserkeyArray, out tmpOwnerKeyArray, out tmpUeArray, out tmpOeArray, out tmpPermsArray);

            bool isPasswordMatch = securityHandler.CheckUserPassword(tmpUserkeyArray, tmpOwnerKeyArray);
            if (!isPasswordMatch)
            {
                //user password does not match, initialize with owner password
                bool isOwnerPasswordMatch = securityHandler.CheckOwnerPassword(tmpUserkeyArray, tmpOwnerKeyArray);
                if (!isOwnerPasswordMatch)
                {
                    throw new Exceptions.PdfInvalidPasswordException("Can not decrypt pdf file. Invalid password.");
                }
            }

            // A 256-bit key size means ReadEncryptDictionary produced the AES handler. It derives
            // its file key from UE or OE, depending on whether the user password matched.
            if (securityHandler.KeySize == 256)
            {
                PdfAesSecurityHandler aesSecurityHandler = securityHandler as PdfAesSecurityHandler;
                aesSecurityHandler.ComputeEncryptionKey(isPasswordMatch, tmpUserkeyArray, tmpUeArray, tmpOwnerKeyArray, tmpOeArray, tmpPermsArray);
            }

            return securityHandler;
        }

        internal static PdfStandardSecurityHandler ReadEncryptDictionary(PdfCosDictionary encryptDictionary, byte[] documentId, string password,
            out byte[] retUserKeyArray, out byte[] retOwnerKeyArray, out byte[] retUeArray, out byte[] retOeArray, out byte[] retPermsArray)
        {
            // Only the standard filter is accepted, and only the listed /V and /R pairs; anything
            // else throws before any key work.
            if (encryptDictionary.GetKeyValueAsString("/Filter", "") != "/Standard")
            {
                throw new Exceptions.PdfEncryptionException("Unknown encryption filter.");
            }

            int v = encryptDictionary.GetKeyValueAsInteger("/V", -1);
            int r = encryptDictionary.GetKeyValueAsInteger("/R", -1);

            if (!(v == 1 && r == 2) && !(v == 1 && r == 3)
                && !(v == 2 && r == 3) && !(v == 2 && r == 2)
                && !(v == 5 && r == 5) && !(v == 5 && r == 6)
                && !(v == 4 && r == 4))
            {
                throw new Exceptions.PdfEncryptionException("Unknown encryption algorithm.");
            }

            long permissions = (long)encryptDictionary.GetKeyValueAsNumber("/P", -1);
            // /Length defaults to 40 only when V is 2; V 1 ignores it and forces 40 below.
            int length = encryptDictionary.GetKeyValueAsInteger("/Length", v == 2 ? 40 : -1);
            retUserKeyArray = encryptDictionary.GetKeyValueAsBinaryString("/U", null);
            if (retUserKeyArray == null)
            {
                throw new Exceptions.PdfEncryptionException("/U key is mising.");
            }

            retOwnerKeyArray = encryptDictionary.GetKeyValueAsBinaryString("/O", null);
            retUeArray = encryptDictionary.GetKeyValueAsBinaryString("/UE", null);
            retOeArray = encryptDictionary.GetKeyValueAsBinaryString("/OE", null);
            retPermsArray = encryptDictionary.GetKeyValueAsBinaryString("/Perms", null);

            PdfStandardSecurityHandler securityHandler = null;
            // For V 4 and 5, the handler class follows the /CFM of the crypt filter that /StmF
            // names inside /CF: AESV2 or AESV3 selects AES, anything else RC4.
            if (v == 4 && r == 4 || v == 5 && r == 6 || v == 5 && r == 5)
            {
                string defaultCryptMethod = encryptDictionary.GetKeyValueAsString("/StmF", "");
                PdfCosDictionary encryptionDict = encryptDictionary[PdfNames.CF] as PdfCosDictionary;
                if (encryptionDict != null)
                {
                    PdfCosDictionary cryptMethodDict = encryptionDict[defaultCryptMethod] as PdfCosDictionary;
                    if (cryptMethodDict != null)
                    {
                        string cryptMethod = cryptMethodDict.GetKeyValueAsString("/CFM", "");
                        if (cryptMethod == "/AESV2" || cryptMethod == "/AESV3")
                        {
                            securityHandler = new PdfAesSecurityHandler();
                            if (r == 6)
                            {
                                (securityHandler as PdfAesSecurityHandler).UseEnhancedPasswordValidation = true;
                            }
                        }
                        else
                        {
                            securityHandler = new PdfRc4SecurityHandler();
                        }
                    }
                }
                // This setter may raise the key size to 128, but the KeySize assignment below runs
                // afterwards and sets the final value from /Length.
                securityHandler.EncryptMetadata = encryptDictionary.GetKeyValueAsBool("/EncryptMetadata", true);
            }
            else
            {
                securityHandler = new PdfRc4SecurityHandler();
            }

            securityHandler.Permissions = permissions;
            securityHandler.Revision = r;
            // The one supplied password is stored as both user and owner password, so either check
            // in CreateSecurityHandler can accept it.
            securityHandler.UserPassword = password;
            securityHandler.OwnerPassword = password;
            securityHandler.DocumentID = documentId;
            if (v == 1)
            {
                securityHandler.KeySize = 40;
            }
            else
            {
                securityHandler.KeySize = length;
            }
            return securityHandler;
        }
    }
}
