/*
 * Derives and checks the keys of a password-based PDF encryption scheme. DisposeServer runs the
 * key steps in a fixed order: padding the passwords, then the owner entry, the document encryption
 * key, the user entry and the object key size. Each step stores its result in fields that the next
 * step, GetObjectEncryptionKey and the RC4 helpers read. TryAuthorize and TryAuthorizeOwner check
 * a password against the entries of a loaded encryption dictionary. They use a salted hash path
 * when KeySize is 256 and an RC4-based path otherwise. JoinQueue reads that dictionary and builds
 * an AES or RC4 subclass, and FindLine authorizes it before returning it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;

namespace MivaFen.Core.Security
{
    /*
      Standard handler provides two types of encryption & decryption - using user(general) and owner passwords.
      To provide encryption & decryption by just owner or user passwords without the second one empty string should be specified.
      
      Both owner and user passwords are used to obtain document encryption key. Document encryption key is then used to obtain objects encryption key, which is used for encryption/decryption.
      
      Encryption algorithm supports 40,128, 256 bits keys sizes.
    */

    /// <summary>
    /// Provides base class for solutions based on standard PDF security handler.
    /// </summary>
    public abstract class PdfStandardSecurityHandler : PdfSecurityHandler
    {
        /// <summary>
        /// RC4 permutation shared by SetupRC4 and EncryptRC4. Every SetupRC4 overwrites it, so each
        /// RC4 pass in this class is preceded by its own setup.
        /// </summary>
        protected byte[] stateRC4 = new byte[256];
        /// <summary>
        /// 32-byte owner entry, either computed by CalculateOwnerKey or copied from an existing
        /// entry, and written to the dictionary as O.
        /// </summary>
        protected byte[] ownerKey = new byte[32];
        
        /// <summary>
        /// Owner password cut or filled to exactly 32 bytes by InitPasswordPaddingString; it is the
        /// only input of the owner hash.
        /// </summary>
        byte[] paddedOwnerPassword = new byte[32];
        /// <summary>
        /// Fixed 32-byte table that fills short passwords, replaces missing ones and is the
        /// starting input of the user entry.
        /// </summary>
        byte[] userPasswordInternal = { 0x28, 0xBF, 0x4E, 0x5E, 0x4E, 0x75, 0x8A, 0x41, 0x64, 0x00, 0x4E, 0x56, 0xFF, 0xFA, 0x01, 0x08, 0x2E, 0x2E, 0x00, 0xB6, 0xD0, 0x68, 0x3E, 0x80, 0x2F, 0x0C, 0xA9, 0xFE, 0x64, 0x53, 0x69, 0x7A };
        /// <summary>
        /// User entry written as U. Outside the 40-bit revision-2 path only its first 16 bytes are
        /// derived and the last 16 are random.
        /// </summary>
        protected byte[] userKey = new byte[32];
        /// <summary>
        /// User password cut or filled to 32 bytes; it feeds both the owner entry and the document
        /// encryption key.
        /// </summary>
        byte[] paddedUserPassword = new byte[32];

        string userPassword;
        string ownerPassword;

        /// <summary>
        /// Key length in bits. 40, 128 and 256 select different derivation and checking paths
        /// throughout the class.
        /// </summary>
        int keySize;

        /// <summary>
        /// Permission flags. Their low 32 bits are mixed into the document encryption key, so
        /// changing them after DisposeServer leaves the derived keys out of step.
        /// </summary>
        long permissions;

        int revision;
        /// <summary>
        /// Read by key derivation: when false, CalculateEncryptionKey appends four 0xFF bytes to
        /// its input.
        /// </summary>
        bool encryptMetaData;
        /// <summary>
        /// Separate from encryptMetaData: only the internal EncryptMetaData property reads or
        /// writes it, and key derivation never looks at it.
        /// </summary>
        bool metaDataEncrypted;

        /// <summary>
        /// Password bytes that InitPasswordPaddingString actually pads. They come from the
        /// UserPassword setter, or are the 32 bytes recovered by TryAuthorizeOwner, and are null
        /// when there is no user password.
        /// </summary>
        byte[] userPasswordBytes;

        /// <summary>
        /// Byte length of the keys returned by GetObjectEncryptionKey; set at the end of
        /// DisposeServer.
        /// </summary>
        int objectEncryptionKeySize;

        /// <summary>
        /// Created anew by each DisposeServer and TryAuthorizeOwner call before any key step uses
        /// it.
        /// </summary>
        internal MivaFen.Xamarin.iOS.CommandSettings md5;

        public PdfStandardSecurityHandler()
        {
            // All low 32 bits set except bits 0 and 1, so every permission property below starts
            // out true.
            permissions = 0xFFFFFFFCL;
            userPassword = null;
            ownerPassword = null;
            keySize = 128;
            encryptMetaData = true;
        }

        /// <summary>
        /// Gets or sets value that indicates wether document metadata should be encrypted or not.
        /// Defautl value is true.
        /// </summary>
        public bool EncryptMetadata
        {
            get
            {
                return encryptMetaData;
            }
            set
            {
                encryptMetaData = value;

                // Turning metadata encryption on raises a size below 128 to 128; turning it off
                // leaves the size unchanged.
                if (encryptMetaData && keySize < 128)
                {
                    keySize = 128;
                }
            }
        }

        /// <summary>
        /// Gets or sets document user password.
        /// </summary>
        public string UserPassword
        {
            get
            {
                return userPassword;
            }
            set
            {
                userPassword = value;
                // The bytes are taken once here, and padding uses these bytes rather than the
                // string.
                userPasswordBytes = userPassword != null ? MivaFen.Xamarin.iOS.ImageInfo.ReduceOutline.ChangeResource(userPassword) : null;
            }
        }

        /// <summary>
        /// Gets or sets document owner password.
        /// </summary>
        public string OwnerPassword
        {
            get
            {
                return ownerPassword;
            }
            set
            {
                ownerPassword = value;
            }
        }

        public virtual int KeySize
        {
            get
            {
                return keySize;
            }
            set
            {
                keySize = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if document printing is allowed. 
        /// </summary>
        public bool EnablePrint
        {
            get
            {
                // Each permission property maps to one bit: 2 print, 3 change, 4 extraction, 5
                // annotations and fields, 8 form fill, 9 accessibility extraction, 10 assembly, 11
                // high-quality print.
                return (permissions & (1 << 2)) == (1 << 2);
            }
            set
            {
                if(value)
                {
                    permissions = permissions | (1 << 2);
                }
                else
                {
                    permissions = permissions & ~(1 << 2);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if document high quality printing is allowed. 
        /// </summary>
        public bool HighQualityPrint
        {
            get
            {
                return (permissions & (1 << 11)) == (1 << 11);
            }
            set
            {
                if (value)
                {
                    permissions = permissions | (1 << 11);
                }
                else
                {
                    permissions = permissions & ~(1 << 11);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if document modifications are allowed. 
        /// </summary>
        public bool EnableDocumentChange
        {
            get
            {
                return (permissions & (1 << 3)) == (1 << 3);
            }
            set
            {
                if (value)
                {
                    permissions = permissions | (1 << 3);
                }
                else
                {
                    permissions = permissions & ~(1 << 3);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if document annotation and field modifications are allowed. 
        /// </summary>
        public bool EnableAnnotationsAndFieldsEdit
        {
            get
            {
                return (permissions & (1 << 5)) == (1 << 5);
            }
            set
            {
                if (value)
                {
                    permissions = permissions | (1 << 5);
                }
                else
                {
                    permissions = permissions & ~(1 << 5);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if filling document form fields is allowed. 
        /// </summary>
        public bool EnableFormsFill
        {
            get
            {
                return (permissions & (1 << 8)) == (1 << 8);
            }
            set
            {
                if (value)
                {
                    permissions = permissions | (1 << 8);
                }
                else
                {
                    permissions = permissions & ~(1 << 8);
                }
            }
        }


        /// <summary>
        /// Gets or sets a value indicating if document assembly modifications are allowed. 
        /// </summary>
        public bool EnableDocumentAssembly
        {
            get
            {
                return (permissions & (1 << 10)) == (1 << 10);
            }
            set
            {
                if (value)
                {
                    permissions = permissions | (1 << 10);
                }
                else
                {
                    permissions = permissions & ~(1 << 10);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if document content extraction is allowed. 
        /// </summary>
        public bool EnableContentExtraction
        {
            get
            {
                return (permissions & (1 << 4)) == (1 << 4);
            }
            set
            {
                if (value)
                {
                    permissions = permissions | (1 << 4);
                }
                else
                {
                    permissions = permissions & ~(1 << 4);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if document content extraction for accessibility purposes is allowed. 
        /// </summary>
        public bool EnableContentExtractionForAccessibility
        {
            get
            {
                return (permissions & (1 << 9)) == (1 << 9);
            }
            set
            {
                if (value)
                {
                    permissions = permissions | (1 << 9);
                }
                else
                {
                    permissions = permissions & ~(1 << 9);
                }
            }
        }

        internal int Revision
        {
            get
            {
                return revision;
            }
            set
            {
                revision = value;
            }
        }

        internal bool EncryptMetaData
        {
            get
            {
                return metaDataEncrypted;
            }
            set
            {
                metaDataEncrypted = value;
            }
        }

        internal long Permissions
        {
            get
            {
                return permissions;
            }
            set
            {
                permissions = value;
            }
        }

        internal override void AttachIcon()
        {
            // Passing null makes CalculateOwnerKey compute the owner entry from the passwords
            // instead of copying one.
            DisposeServer(null);
        }

        /// <summary>
        /// Each step reads fields set by the one before it: padding feeds the owner entry, the
        /// owner entry and padded user password feed encryptionKey, and encryptionKey feeds the
        /// user entry. A non-null existingOwnerKey is copied instead of computed, so a loaded file
        /// reproduces the key that was stored with it.
        /// </summary>
        internal virtual void DisposeServer(byte[] existingOwnerKey)
        {
            md5 = new MivaFen.Xamarin.iOS.CommandSettings();

            InitPasswordPaddingString();

            CalculateOwnerKey(existingOwnerKey);

            CalculateEncryptionKey();

            CalculateUserKey();

            if (keySize == 128)
            {
                objectEncryptionKeySize = 16;
            }
            else
            {
                // Example: 40 bits gives Math.Min(5 + 5, 16) = 10 bytes, and 256 bits gives
                // Math.Min(32 + 5, 16) = 16.
                objectEncryptionKeySize = Math.Min(keySize /8 + 5, 16);
            }
        }

        /// <summary>
        /// Fills both 32-byte buffers. Up to 32 password bytes go first, and the rest is filled
        /// from the start of the fixed table. A null user password, or a null or empty owner
        /// password, takes the whole table.
        /// </summary>
        void InitPasswordPaddingString()
        {
            if (userPasswordBytes == null)
            {
                Array.Copy(userPasswordInternal, 0, paddedUserPassword, 0, 32);
            }
            else
            {
                Array.Copy(userPasswordBytes, 0, paddedUserPassword, 0, Math.Min(userPasswordBytes.Length, 32));
                if (userPasswordBytes.Length < 32)
                {
                    Array.Copy(userPasswordInternal, 0, paddedUserPassword, userPassword.Length, 32 - userPasswordBytes.Length);
                }
            }

            // An empty user password still gives a non-null array of length 0. No bytes are copied
            // and the table then fills the whole buffer, the same result as a missing one.
            byte[] ownerPasswordBytes = ownerPassword == null ? null : MivaFen.Xamarin.iOS.ImageInfo.ReduceOutline.ChangeResource(ownerPassword);

            if (ownerPasswordBytes == null || ownerPasswordBytes.Length == 0)
            {
                Array.Copy(userPasswordInternal, 0, paddedOwnerPassword, 0, 32);
            }
            else
            {
                Array.Copy(ownerPasswordBytes, 0, paddedOwnerPassword, 0, Math.Min(ownerPasswordBytes.Length, 32));
                if (ownerPassword.Length < 32)
                {
                    Array.Copy(userPasswordInternal, 0, paddedOwnerPassword, ownerPassword.Length,  32 - ownerPassword.Length);
                }
            }
        }

        /// <summary>
        /// Hashes the padded owner password and keys RC4 with the first keySize/8 bytes to encrypt
        /// the padded user password into ownerKey. On the stronger path it first rehashes 50 times,
        /// then adds 19 RC4 passes keyed with the hash XOR 1..19. TryAuthorizeOwner undoes these
        /// passes in reverse order.
        /// </summary>
        private void CalculateOwnerKey(byte[] existingOwnerKey)
        {
            if (existingOwnerKey == null)
            {
                byte[] ownerHash = md5.DeployEmulator(paddedOwnerPassword);

                // Only 40-bit keys at a revision other than 3 take the single-hash path; every
                // other case rehashes and adds the extra passes.
                if (keySize != 40 || revision == 3)
                {
                    for (int ii = 0; ii < 50; ii++)
                    {
                        ownerHash = md5.DeployEmulator(ownerHash);
                    }
                }

                byte[] rc4Key = new byte[keySize / 8];
                Array.Copy(ownerHash, 0, rc4Key, 0, rc4Key.Length);

                SetupRC4(rc4Key, 0, rc4Key.Length);
                // Encrypts 32 bytes of the padded user password into ownerKey under the key just
                // set up.
                EncryptRC4(paddedUserPassword, 0, ownerKey.Length, ownerKey);

                if (keySize != 40 || revision == 3)
                {
                    for (int i = 1; i < 20; i++)
                    {
                        for (int j = 0; j < rc4Key.Length; j++)
                        {
                            // Example: a hash byte of 0x5A in pass 3 becomes 0x59.
                            rc4Key[j] = (byte)(ownerHash[j] ^ i);
                        }

                        SetupRC4(rc4Key, 0, rc4Key.Length);
                        // In and out are the same array; EncryptRC4 reads each byte before writing
                        // it, so the pass works in place.
                        EncryptRC4(ownerKey, 0, ownerKey.Length, ownerKey);
                    }
                }
            }
            else
            {
                // At most 32 bytes are copied; a shorter stored entry leaves the tail of ownerKey
                // as it was.
                Array.Copy(existingOwnerKey, 0, ownerKey, 0, Math.Min(ownerKey.Length, existingOwnerKey.Length));
            }
        }

        byte[] encryptionKey;
        /// <summary>
        /// Hashes the concatenation of padded user password, ownerKey, the permissions, documentID
        /// and an optional metadata marker, and keeps keySize/8 bytes of the result as
        /// encryptionKey.
        /// </summary>
        private void CalculateEncryptionKey()
        {
            int stateRCSize = keySize / 8;
            encryptionKey = new byte[stateRCSize];

            
            MemoryStream mixedInput = new MemoryStream();
           
            mixedInput.Write(paddedUserPassword, 0, paddedUserPassword.Length);

            mixedInput.Write(ownerKey, 0, ownerKey.Length);

            var permissionsTemp = Permissions;
            byte[] pb = new byte[4];
            // Low 32 bits of the permissions, low byte first; e.g. 0xFFFFFFFC is written as FC FF
            // FF FF.
            pb[0] = (byte)permissionsTemp; pb[1] = (byte)(permissionsTemp >> 8); pb[2] = (byte)(permissionsTemp >> 16); pb[3] = (byte)(permissionsTemp >> 24);
            mixedInput.Write(pb, 0, 4);

            // documentID is inherited; when it is null it is simply left out of the mix.
            if(documentID != null)
            {
                mixedInput.Write(documentID, 0, documentID.Length);
            }

            // Present only when metadata stays unencrypted, so toggling EncryptMetadata changes
            // the resulting key.
            if(!encryptMetaData)
            {
                mixedInput.WriteByte(0xFF);
                mixedInput.WriteByte(0xFF);
                mixedInput.WriteByte(0xFF);
                mixedInput.WriteByte(0xFF);
            }

            var mixedInputBytes = mixedInput.ToArray();

            var mixedInputHash = md5.DeployEmulator(mixedInputBytes);


            if(keySize != 40 || revision == 3)
            {
                // Each of the 50 rounds hashes only the first stateRCSize bytes of the previous
                // result. The 40-bit revision-2 path keeps the single hash.
                for (int ii = 0; ii < 50; ii++)
                {
                    mixedInputHash = md5.DeployEmulator(mixedInputHash, 0, stateRCSize);
                    md5.ReplaceStub();
                }
            }

            // Gives 5 bytes at 40 bits and 16 at 128; encryptionKey is sized from keySize each
            // call.
            Array.Copy(mixedInputHash, 0, encryptionKey, 0, encryptionKey.Length);
        }


        /// <summary>
        /// Builds the U entry from encryptionKey. On the stronger path it hashes the fixed table
        /// with documentID and RC4-encrypts the first 16 bytes 20 times, then pads with 16 random
        /// bytes. On the 40-bit revision-2 path it RC4-encrypts the whole 32-byte table once.
        /// </summary>
        private void CalculateUserKey()
        {
            if (keySize != 40 || revision == 3)
            {
                MemoryStream mixedInput = new MemoryStream();

                mixedInput.Write(userPasswordInternal, 0, userPasswordInternal.Length);
                if(documentID != null)
                {
                    mixedInput.Write(documentID, 0, documentID.Length);
                }

                byte[] mixedInputBytes = mixedInput.ToArray();
                var inputHash = md5.DeployEmulator(mixedInputBytes);
                // Only 16 bytes of the hash become the derived part of the entry; bytes 16..31 are
                // set below.
                Array.Copy(inputHash, 0, userKey, 0, 16);

                SetupRC4(encryptionKey, 0, encryptionKey.Length);
                EncryptRC4(userKey, 0, userKey.Length, userKey);


                for (int i = 1; i < 20; i++)
                {
                    for (int j = 0; j < encryptionKey.Length; j++)
                    {
                        // inputHash is reused as the key buffer: encryptionKey XOR pass number,
                        // e.g. key byte 0x10 in pass 3 gives 0x13.
                        inputHash[j] = (byte)(encryptionKey[j] ^ i);
                    }

                    SetupRC4(inputHash, 0, encryptionKey.Length);
                    // Each pass re-encrypts only the first 16 bytes in place.
                    EncryptRC4(userKey, 0, 16, userKey);

                }

                byte[] randomPadding = new byte[16];
                using (RandomNumberGenerator random = RandomNumberGenerator.Create())
                {
                    random.GetBytes(randomPadding);
                }
                // Random tail, so U differs on every call; TryAuthorize therefore compares only
                // the first 16 bytes on this path.
                Array.Copy(randomPadding, 0, userKey, 16, 16);
            }
            else
            {
                //40 bit encryption
               SetupRC4(encryptionKey, 0, encryptionKey.Length);
               // Fully deterministic 32-byte result, which is why TryAuthorize compares all 32
               // bytes for this case.
               EncryptRC4(userPasswordInternal, 0, userPasswordInternal.Length, userKey);
            }
           
        }


        /// <summary>
        /// Hashes encryptionKey followed by 3 object-number bytes, 2 generation bytes and the
        /// optional salt, and returns the first objectEncryptionKeySize bytes. Example: object
        /// 0x012345 at generation 2 contributes 45 23 01 02 00. Higher bits are dropped.
        /// DisposeServer must run first so that encryptionKey, md5 and the size exist.
        /// </summary>
        protected byte[] GetObjectEncryptionKey(int objectID, int generationNumber, byte[] salt)
        {
            //mixed input = encryption key + 3 bytes object number + 2 bytes generation number
            byte[] generationInfo = new byte[5];

            generationInfo[0] = (byte)objectID;
            generationInfo[1] = (byte)(objectID >>8);
            generationInfo[2] = (byte)(objectID >> 16);

            generationInfo[3] = (byte)generationNumber;
            generationInfo[4] = (byte)(generationNumber >> 8);


            MemoryStream mixedKey = new MemoryStream();

            mixedKey.Write(encryptionKey, 0, encryptionKey.Length);
            mixedKey.Write(generationInfo, 0, generationInfo.Length);

            if(salt != null)
            {
                mixedKey.Write(salt, 0, salt.Length);
            }

            var mixedKeyBytes = mixedKey.ToArray();

            var hash = md5.DeployEmulator(mixedKeyBytes);

            byte[] objectEncryptionKey = new byte[objectEncryptionKeySize];

            Array.Copy(hash, 0, objectEncryptionKey, 0, objectEncryptionKeySize);

            return objectEncryptionKey;
        }


        /// <summary>
        /// Rc4 initialization.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="offset">Offset</param>
        /// <param name="length">Length</param>
        protected void SetupRC4(byte[] key, int offset, int length)
        {
            int keyIndex = 0;
            /* Clear the the rc array with given element */
            for (int i = 0; i < 256; i++)
            {
                // Starts from the identity permutation 0..255 before key mixing.
                stateRC4[i] = (byte)i;
            }

            int j = 0;
            for (int i = 0; i < 256; i++)
            {
                // Key bytes are taken cyclically from key[offset] for length bytes. A length of 0
                // makes the modulo below throw DivideByZeroException.
                j = ((key[keyIndex + offset] & 0xFF) + (stateRC4[i] & 0xFF) + j) & 0xFF;

                //swap arrays
                var temp = stateRC4[i];
                stateRC4[i] = stateRC4[j];
                stateRC4[j] = temp;

                keyIndex = (keyIndex + 1) % length;
            }
        }

        /// <summary>
        /// Perform rc4 encryption/decryption
        /// </summary>
        /// <param name="dataIn">Plain text array</param>
        /// <param name="offset">offset</param>
        /// <param name="length">Plaint tex length</param>
        /// <param name="dataOut">Result buffer</param>
        protected void EncryptRC4(byte[] dataIn, int offset, int length, byte[] dataOut)
        {
            // Turns length into an end index; output is still written from dataOut[0], whatever
            // offset is.
            length += offset;
            // The counters restart at zero on every call, so a call continues the keystream only
            // through the already permuted stateRC4; each caller here sets up RC4 right before.
            int i = 0, j = 0;
            for (int k = offset; k < length; k++)
            {
                i = (i + 1) & 0xFF;
                j = ((stateRC4[i] & 0xFF) + j) & 0xFF;
                //swap arrays
                byte t = stateRC4[i];
                stateRC4[i] = stateRC4[j];
                stateRC4[j] = t;
                // XOR with the keystream byte, so the same call both encrypts and decrypts.
                dataOut[k - offset] = (byte)(dataIn[k] ^ stateRC4[((stateRC4[i] & 0xFF) + (stateRC4[j] & 0xFF)) & 0xFF]);
            }
        }

        /// <summary>
        /// Returns true when UserPassword reproduces the stored U entry. The parameter userKey is
        /// the stored entry and this.userKey is the freshly computed one. Null input returns false.
        /// </summary>
        internal bool TryAuthorize(byte[] userKey, byte[] ownerKeyEntry)
        {
            bool result = true;
            if (userKey == null)
            {
                return false;
            }

            if (keySize == 256)
            {
                // The 256-bit U entry holds 32 bytes of hash followed by two 8-byte salts, so
                // anything shorter than 48 is rejected.
                if (userKey.Length < 48)
                {
                    return false;
                }

                byte[] vs = new byte[8], ks = new byte[8];

                // Bytes 32..39 are the salt hashed with the password below.
                Array.Copy(userKey, 32, vs, 0, 8);
                Array.Copy(userKey, 40, ks, 0, 8);

                // A null password is checked as the empty string.
                string abc = userPassword ?? "";

                string preparedPassword = MivaFen.Xamarin.iOS.DomainOptions.BatchBuildLine(abc);
                var valueInUTF8 = Encoding.UTF8.GetBytes(preparedPassword);
                // UTF-8 bytes are capped at 127; e.g. a 200-byte password uses only its first 127
                // bytes.
                int len = valueInUTF8.Length > 127 ? 127 : valueInUTF8.Length;

                byte[] mixedInput = new byte[len + 8];

                Array.Copy(valueInUTF8, 0, mixedInput, 0, len);
                Array.Copy(vs, 0, mixedInput, len, 8);


                var sha = new MivaFen.Xamarin.iOS.GroupManager();
                var hashKeyTemp = sha.ViewTreeNode(mixedInput);

                // Revision 6 runs the first hash through ComputeStrongHash with the same truncated
                // password and no user entry.
                if(revision == 6)
                {
                    if(len < valueInUTF8.Length)
                    {
                        byte[] resize = new byte[len];
                        Buffer.BlockCopy(valueInUTF8, 0, resize, 0, len);
                        valueInUTF8 = resize;
                    }
                    hashKeyTemp = ComputeStrongHash(valueInUTF8, hashKeyTemp, null);
                }

                // Only the first 32 bytes are compared; the salts after them are not.
                for (int i = 0; i < 32; i++)
                {
                    if (userKey[i] != hashKeyTemp[i])
                    {
                        result = false;
                        break;
                    }
                }
            }
            else
            {
                // Recomputes all keys from the password but copies the stored owner entry.
                // Afterwards encryptionKey and the other fields hold this password's keys, even
                // when the check fails.
                DisposeServer(ownerKeyEntry);
                // Example: 40-bit revision 2 compares 32 bytes; 128-bit compares 16, because the
                // rest of U is random.
                int referenceLen = keySize == 40 && revision != 3 ? 32 : 16;

                if (userKey.Length < referenceLen)
                {
                    return false;
                }

                for (int i = 0; i < referenceLen; i++)
                {
                    if (userKey[i] != this.userKey[i])
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Checks OwnerPassword. At 256 bits it compares a salted hash with the stored O entry.
        /// Otherwise it decrypts O with the owner password to recover the padded user password,
        /// then defers to TryAuthorize with it. Either stored entry being null returns false.
        /// </summary>
        internal bool TryAuthorizeOwner(byte[] userKey, byte[] ownerKeyEntry)
        {
            if (userKey == null || ownerKeyEntry == null)
            {
                return false;
            }

            if (keySize == 256)
            {
                if (ownerKeyEntry.Length < 48 || userKey.Length < 48)
                {
                    return false;
                }

                byte[] salt = new byte[8];
                byte[] keySalt = new byte[8];

                // Bytes 32..39 of the O entry are the salt hashed with the password; bytes 40..47
                // are read but not used in this check.
                Array.Copy(ownerKeyEntry, 32, salt, 0, 8);
                Array.Copy(ownerKeyEntry, 40, keySalt, 0, 8);

                string password = MivaFen.Xamarin.iOS.DomainOptions.BatchBuildLine(ownerPassword ?? "");

                var encodedPass = Encoding.UTF8.GetBytes(password);

                int len = encodedPass.Length > 127 ? 127 : encodedPass.Length;

                // Layout: up to 127 password bytes, the 8-byte salt, then the first 48 bytes of U.
                byte[] newinput = new byte[len + 8 + 48];

                Array.Copy(encodedPass, 0, newinput, 0, len);
                Array.Copy(salt, 0, newinput, len, 8);

                Array.Copy(userKey, 0, newinput, len + 8, 48);


                var sha = new MivaFen.Xamarin.iOS.GroupManager();

                var hashKeyTemp = sha.ViewTreeNode(newinput);

                if(revision == 6)
                {
                    // Revision 6 uses exactly 48 bytes of U as the extra input of
                    // ComputeStrongHash.
                    if(userKey.Length > 48)
                    {
                        byte[] resize = new byte[48];
                        Buffer.BlockCopy(userKey, 0, resize, 0, 48);
                        userKey = resize;
                    }

                    if (len < encodedPass.Length)
                    {
                        byte[] resize = new byte[len];
                        Buffer.BlockCopy(encodedPass, 0, resize, 0, len);
                        encodedPass = resize;
                    }

                    hashKeyTemp = ComputeStrongHash(encodedPass, hashKeyTemp, userKey);
                }

                bool flag = true;
                for (int i = 0; i < 32; i++)
                {
                    if (ownerKeyEntry[i] != hashKeyTemp[i])
                    {
                        flag = false;
                        break;
                    }
                }

                return flag;
            }

            // RC4 path: the key is derived exactly as in CalculateOwnerKey, so the stored O can be
            // decrypted with it.
            md5 = new MivaFen.Xamarin.iOS.CommandSettings();

            InitPasswordPaddingString();

            byte[] ownerHash = md5.DeployEmulator(paddedOwnerPassword);

            if (keySize != 40 || revision == 3)
            {
                for (int ii = 0; ii < 50; ii++)
                {
                    ownerHash = md5.DeployEmulator(ownerHash);
                }
            }

            byte[] key = new byte[keySize / 8];
            Array.Copy(ownerHash, 0, key, 0, key.Length);

            var decryptedKey = new byte[32];

            // 40-bit revision 2 undoes a single RC4 pass. Otherwise the passes run from 19 down to
            // 0, reversing CalculateOwnerKey; pass 0 keys with the unmodified hash, since XOR 0
            // leaves it unchanged.
            if (keySize == 40 && revision != 3)
            {
                SetupRC4(key, 0, key.Length);
                EncryptRC4(ownerKeyEntry, 0, ownerKeyEntry.Length, decryptedKey);

            }
            else
            {
                Array.Copy(ownerKeyEntry, 0, decryptedKey, 0, Math.Min(decryptedKey.Length, ownerKeyEntry.Length));

                for (int i = 19; i >= 0; i--)
                {
                    for (int j = 0; j < key.Length; j++)
                    {
                        key[j] = (byte)(ownerHash[j] ^ i);
                    }

                    SetupRC4(key, 0, key.Length);
                    EncryptRC4(decryptedKey, 0, decryptedKey.Length, decryptedKey);
                }
            }

            // The recovered 32 bytes become the user password bytes, so the padding step copies
            // them whole without table fill before TryAuthorize recomputes U.
            userPasswordBytes = decryptedKey;

            return TryAuthorize(userKey, ownerKeyEntry);
        }

        /// <summary>
        /// Repeats rounds. Each round concatenates 64 copies of password|k|u, encrypts them with an
        /// EditorResolver set up from k's first 16 bytes as key and next 16 as iv, and hashes the
        /// output with one of three blocks to get the next k. The final k is cut to 32 bytes. k
        /// must be at least 32 bytes long.
        /// </summary>
        protected byte[] ComputeStrongHash(byte[] password, byte[] k, byte[] u)
        {
            MivaFen.Xamarin.iOS.EditorStream[] blocks = new MivaFen.Xamarin.iOS.EditorStream[3];

            blocks[0] = new MivaFen.Xamarin.iOS.GroupManager();
            blocks[1] = new MivaFen.Xamarin.iOS.ConnectionInvoker(384);
            blocks[2] = new MivaFen.Xamarin.iOS.ConnectionInvoker(512);


            byte[] fullMixedInput = new byte[65536];

            byte[] key = new byte[16];
            byte[] iv = new byte[16];

            int inputLength = 0;

            int len = 1;

            byte[] tempE = new byte[65536];
            // Runs at least 64 rounds. After that, another round runs while the previous round's
            // last encrypted byte exceeds i - 32; e.g. at i = 64 a last byte of 32 or less ends
            // the loop.
            for (int i = 0;  i < 64 || (i - 32) < tempE[len - 1]; i++)
            {
                inputLength = 0;
                for (int j = 0; j < 64; j++)
                {
                    Buffer.BlockCopy(password, 0, fullMixedInput, inputLength, password.Length);

                    inputLength += password.Length;

                    Buffer.BlockCopy(k, 0, fullMixedInput, inputLength, k.Length);

                    inputLength += k.Length;
                    if (u != null)
                    {
                        Buffer.BlockCopy(u, 0, fullMixedInput, inputLength, u.Length);
                        inputLength += u.Length;
                    }
                }

                // len is 64 times the length of one copy, so it is always a multiple of 16 and the
                // 16-byte steps below cover it exactly.
                len = inputLength;

                Buffer.BlockCopy(k, 0, key, 0, 16);
                Buffer.BlockCopy(k, 16, iv, 0, 16);

                var cbs = new MivaFen.Xamarin.iOS.EditorResolver();

                cbs.SplitBookmark(true, iv, key);

                inputLength = 0;
                while (inputLength < len)
                {
                    cbs.UpdateOptions(fullMixedInput, inputLength, tempE, inputLength);
                    inputLength += 16;
                }

                
                var b = 0;

                // Picks the next hash from the sum of the first 16 encrypted bytes mod 3; e.g.
                // bytes 1, 2 and 4 with the rest zero give 7 mod 3 = 1, selecting blocks[1].
                for (int kk = 0; kk < 16; kk++)
                {
                    b %= 3;
                    b = b + (tempE[kk] % 3);
                    b %= 3;
                }

                k = blocks[b].ViewTreeNode(tempE, 0, len);
            }


            // Longer outputs are truncated to 32 bytes; shorter ones are returned as they are.
            if (k.Length > 32)
            {
                byte[] resize = new byte[32];
                Buffer.BlockCopy(k, 0, resize, 0, 32);
                k = resize;
            }

            return k;
        }

        /// <summary>
        /// Decrypt or encrypt passed bytes.
        /// </summary>
        /// <param name="buffer">Bytes to decrypt/encrypt</param>
        /// <param name="objectID">Object number to decrypt/encrypt</param>
        /// <param name="generationNumber">Object's generation number</param>
        /// <returns></returns>
        internal override byte[] HideTextFile(byte[] buffer, int objectID, int generationNumber)
        {
            return buffer;
        }

        internal override byte[] SortContext(byte[] buffer, int objectID, int generationNumber)
        {
            return buffer;
        }

        internal override Stream HideTextFile(Stream bufferStream, int objectID, int generationNumber)
        {
            return null;
        }

        internal override Stream SortContext(Stream bufferStream, int objectID, int generationNumber)
        {
            return null;
        }

        /// <summary>
        /// Creates new document encryption dictionary.
        /// </summary>
        /// <returns></returns>
        internal override PdfCosDictionaryContainer DetachActivator()
        {
            return new PdfCosDictionaryContainer()
            {
                [PdfNames.Filter] = PdfNames.Standard,
                [PdfNames.Length] = new PdfCosNumber(keySize),
                [PdfNames.O] = new PdfCosString(ownerKey),
                [PdfNames.U] = new PdfCosString(userKey),
                [PdfNames.P] = new PdfCosNumber((int)Permissions),
            };
        }

        /// <summary>
        /// A null dictionary yields a ClientOptions handler. Otherwise JoinQueue builds a handler,
        /// and the same password is tried first as user and then as owner password; if both fail,
        /// PdfInvalidPasswordException is thrown. For 256-bit keys the handler is then given the
        /// stored entries through JoinProject.
        /// </summary>
        internal static PdfSecurityHandler FindLine(PdfCosDictionary encrDictionary, byte[] firstId, string pwd)
        {
            if(encrDictionary == null)
            {
                return new MivaFen.Xamarin.iOS.ClientOptions();
            }

           
                byte[] userKey;
                byte[] ownerKey;
                byte[] userEncryptionKey;
                byte[] ownerEncryptionKey;
                byte[] encryptedPermissions;
                PdfStandardSecurityHandler sh = JoinQueue(encrDictionary, firstId, pwd, out userKey, out ownerKey, out userEncryptionKey, out ownerEncryptionKey, out encryptedPermissions);


                // true means the user password matched, which JoinProject is told so it can use
                // the matching stored entries.
                bool flag = sh.TryAuthorize(userKey, ownerKey);

                if (!flag)
                {
                    if(!sh.TryAuthorizeOwner(userKey, ownerKey))
                    {
                        throw new PdfInvalidPasswordException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(488050));
                    }
                }

                if (sh.KeySize == 256)
                {
                    (sh as PdfAesSecurityHandler).JoinProject(flag, userKey, userEncryptionKey, ownerKey, ownerEncryptionKey, encryptedPermissions);
                }



                return sh;
        }

        /// <summary>
        /// Validates the dictionary's filter and its version/revision pair, and reads the
        /// permissions and the stored key entries. It chooses the handler class and sets its
        /// permissions, revision, password, first ID and key size, without checking the password.
        /// </summary>
        internal static PdfStandardSecurityHandler JoinQueue(PdfCosDictionary encrDictionary, byte[] firstId, string pwd, out byte[] userKey, out byte[] ownerKey, out byte[] userEncryptionKey, out byte[] ownerEncryptionKey, out byte[] encryptedPermissions)
        {
            // The filter entry must match the expected name; a missing one reads as "" and is
            // rejected.
            if (encrDictionary.ReplaceContext(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(25741), "") != MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(457004))
            {
                throw new PdfEncryptionException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(488137));
            }

            int lenght = 0;

            int dictVersion = encrDictionary.ListActivator(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(26683), -1);
            int revision = encrDictionary.ListActivator(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(13133), -1);

            // Only these version/revision pairs are accepted; a missing entry reads as -1 and is
            // rejected too.
            if (!((dictVersion == 1 && revision == 2) ||
                  (dictVersion == 1 && revision == 3) ||
                  (dictVersion == 2 && revision == 3) ||
                  (dictVersion == 2 && revision == 2) ||
                  (dictVersion == 5 && revision == 5) ||
                  (dictVersion == 5 && revision == 6) ||
                  (dictVersion == 4 && revision == 4)
                ))
            {

                throw new PdfEncryptionException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(488190));
            }


            long permissions = (long)encrDictionary.UpdateAssistant(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(820), -1);


            PdfStandardSecurityHandler sh = null;

            userKey = encrDictionary.QuoteCondition(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(24195), null);

            // U is required here. The other entries may stay null; TryAuthorizeOwner returns false
            // when O is null.
            if(userKey == null)
            {
                throw new PdfEncryptionException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(488249));
            }

            ownerKey = encrDictionary.QuoteCondition(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(12787), null);
            userEncryptionKey = encrDictionary.QuoteCondition(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(487697), null);
            ownerEncryptionKey = encrDictionary.QuoteCondition(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(487690), null);
            encryptedPermissions = encrDictionary.QuoteCondition(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(455590), null);

            // For these versions the handler class depends on the crypt filter named by StmF
            // inside CF, and that filter's Length is used first.
            if ((dictVersion == 4 && revision == 4) || (dictVersion == 5 && revision == 6) || (dictVersion == 5 && revision == 5))
            {
                //4th version 
                string StmF = encrDictionary.GetKeyValueAsString(PdfNames.StmF, "");

                PdfCosDictionary cfDict = encrDictionary[PdfNames.CF] as PdfCosDictionary;

                if (cfDict != null)
                {
                    PdfCosDictionary stmF = cfDict[StmF] as PdfCosDictionary;

                    if (stmF != null)
                    {
                        lenght = stmF.ListActivator(PdfNames.Length, 0);

                        string CFM = stmF.GetKeyValueAsString(PdfNames.CFM, "");

                        // Either of the two CFM names selects the AES handler; any other value,
                        // including a missing one, selects RC4.
                        if (CFM == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(450998) || CFM == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(451011))
                        {
                            sh = new PdfAesSecurityHandler();
                            if(revision == 6)
                            {
                                (sh as PdfAesSecurityHandler).UseEnhancedPasswordValidation = true;
                            }
                        }
                        else
                        {
                            sh = new PdfRc4SecurityHandler();
                        }
                    }
                }

                // A missing CF dictionary or named filter leaves sh null and is rejected.
                if (sh == null)
                {
                    throw new PdfEncryptionException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(488190));
                }

                sh.EncryptMetadata = encrDictionary.GetKeyValueAsBool(PdfNames.EncryptMetadata, true);
            }
            else
            {
                sh = new PdfRc4SecurityHandler();
            }

            if (lenght == 0)
            {
                // The dictionary Length is the fallback, defaulting to 40 only for version 2 and
                // to 0 otherwise.
                lenght = encrDictionary.ListActivator(PdfNames.Length, dictVersion == 2 ? 40 : 0);
            }

            sh.Permissions = permissions;
            sh.Revision = revision;
            // One password is used for both roles; FindLine tries it as each in turn.
            sh.UserPassword = pwd;
            sh.OwnerPassword = pwd;

            sh.GenerateAspect = firstId;

            // Values up to 32 are taken as bytes and converted to bits, e.g. 16 becomes 128;
            // larger values such as 40 or 128 are already bits.
            if (lenght <= 32)
            {
                lenght *= 8;
            }

            if (dictVersion == 1)
            {
                //40 bit encryption
                sh.KeySize = 40;
            }
            else
            {
                sh.KeySize = lenght;
            }

            return sh;
        }
    }
}
