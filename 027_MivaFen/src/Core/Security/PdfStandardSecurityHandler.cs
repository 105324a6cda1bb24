/*
 * Implements the password-based standard scheme: from the user and owner passwords, the document
 * ID, the permission bits and the key size, it derives the owner entry, the file key and the user
 * entry, and it checks stored entries against passwords when a document is opened. CleanSolution
 * must run before GetObjectEncryptionKey, because it fills logCount, propStoreCollection and
 * activeNode, which per-object keys read. SaveMenu and IncreasePackage parse an encryption
 * dictionary, choose PdfAesSecurityHandler or PdfRc4SecurityHandler, and try one password first as
 * user and then as owner. SetupRC4 and EncryptRC4 share stateRC4, so each encryption follows its
 * own key setup.
 */
using System;
using System.IO;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Mono;

namespace MivaFen.Core.Security
{
    public abstract class PdfStandardSecurityHandler : PdfSecurityHandler
    {
        /// <summary>
        /// Fixed 32-byte table: it pads short passwords, fills all 32 bytes when a password is
        /// absent, and is the input from which the user entry is built.
        /// </summary>
        private byte[] firstLine = { 0x28, 0xBF, 0x4E, 0x5E, 0x4E, 0x75, 0x8A, 0x41, 0x64, 0x00, 0x4E, 0x56, 0xFF, 0xFA, 0x01, 0x08, 0x2E, 0x2E, 0x00, 0xB6, 0xD0, 0x68, 0x3E, 0x80, 0x2F, 0x0C, 0xA9, 0xFE, 0x64, 0x53, 0x69, 0x7A };
        /// <summary>
        /// True when metadata is encrypted; when false, ResolveDisk appends four 0xFF bytes to the
        /// key input.
        /// </summary>
        private bool colorCount;
        /// <summary>
        /// User password text; the UserPassword setter caches its converted bytes in valuesSet.
        /// </summary>
        private string filterHeader;
        /// <summary>
        /// Owner password text, converted to bytes only when HideGroup runs.
        /// </summary>
        private string rootTimer;
        /// <summary>
        /// Key length in bits; this value divided by 8 is the file key length in bytes.
        /// </summary>
        private int variableCollection;
        /// <summary>
        /// Revision number; revision 3 switches on the extended hashing and RC4 passes, and
        /// revision 6 switches on ComputeStrongHash.
        /// </summary>
        private int childWrapper;
        private bool urlInstance;
        /// <summary>
        /// Permission flags; only the low 32 bits reach the key input and the dictionary.
        /// </summary>
        private long activeColor;
        /// <summary>
        /// File key of variableCollection / 8 bytes, derived by ResolveDisk.
        /// </summary>
        private byte[] propStoreCollection;
        /// <summary>
        /// Length in bytes of each per-object key, at most 16.
        /// </summary>
        private int activeNode;
        /// <summary>
        /// Password bytes that HideGroup pads: the converted user password, or, after
        /// EnableToolbox, the 32 bytes recovered from the owner entry.
        /// </summary>
        private byte[] valuesSet;
        /// <summary>
        /// Owner password padded to 32 bytes.
        /// </summary>
        private byte[] containerLength = new byte[32];
        /// <summary>
        /// User password padded to 32 bytes.
        /// </summary>
        private byte[] nextGenerator = new byte[32];
        /// <summary>
        /// RC4 permutation shared by SetupRC4 and EncryptRC4.
        /// </summary>
        protected byte[] stateRC4 = new byte[256];
        /// <summary>
        /// User entry; unless the key is 40 bits with a revision other than 3, only the first 16
        /// bytes are computed and the rest are random filler.
        /// </summary>
        protected byte[] userKey = new byte[32];
        /// <summary>
        /// Owner entry, either computed by AddWindow or copied from the dictionary.
        /// </summary>
        protected byte[] ownerKey = new byte[32];
        /// <summary>
        /// Digest helper, recreated by CleanSolution and by EnableToolbox before each derivation.
        /// </summary>
        internal VectorCollection logCount;

        public PdfStandardSecurityHandler()
        {
            // Every permission bit is set except the two lowest, so every Enable property reads
            // true by default; held as a long, the value stays positive (4294967292).
            activeColor = 0xFFFFFFFC;
            filterHeader = null;
            rootTimer = null;
            variableCollection = 128;
            colorCount = true;
        }

        public bool EncryptMetadata
        {
            get => colorCount;
            set
            {
                colorCount = value;

                // Turning metadata encryption on raises a smaller key size to 128, so 40 becomes
                // 128; turning it off leaves the size unchanged.
                if (colorCount && variableCollection < 128)
                    variableCollection = 128;
            }
        }

        public string UserPassword
        {
            get => filterHeader;
            set
            {
                filterHeader = value;
                // Keeps the converted bytes so HideGroup can pad them; null clears them, and the
                // fixed table is then used.
                valuesSet = filterHeader != null ? DatabaseSerializer.AttachConfig.DisableDevice(filterHeader) : null;
            }
        }

        public string OwnerPassword
        {
            get => rootTimer;
            set => rootTimer = value;
        }

        public virtual int KeySize
        {
            get => variableCollection;
            set => variableCollection = value;
        }

        public bool EnablePrint
        {
            // Each permission property tests or flips one bit of activeColor; this one uses the
            // bit with value 4.
            get => (activeColor & 0x0000000000000004) == 0x0000000000000004;
            set
            {
                if (value)
                {
                    activeColor |= 0x0000000000000004;
                }
                else
                {
                    // Complementing the int constant sign-extends into a long with every other bit
                    // set, so only this one bit is cleared.
                    activeColor &= ~0x0000000000000004;
                }
            }
        }

        public bool HighQualityPrint
        {
            get => (activeColor & 0x0000000000000800) == 0x0000000000000800;
            set
            {
                if (value)
                {
                    activeColor |= 0x0000000000000800;
                }
                else
                {
                    activeColor &= ~0x0000000000000800;
                }
            }
        }

        public bool EnableDocumentChange
        {
            get => (activeColor & 0x0000000000000008) == 0x0000000000000008;
            set
            {
                if (value)
                {
                    activeColor |= 0x0000000000000008;
                }
                else
                {
                    activeColor &= ~0x0000000000000008;
                }
            }
        }

        public bool EnableAnnotationsAndFieldsEdit
        {
            get => (activeColor & 0x0000000000000020) == 0x0000000000000020;
            set
            {
                if (value)
                {
                    activeColor |= 0x0000000000000020;
                }
                else
                {
                    activeColor &= ~0x0000000000000020;
                }
            }
        }

        public bool EnableFormsFill
        {
            get => (activeColor & 0x0000000000000100) == 0x0000000000000100;
            set
            {
                if (value)
                {
                    activeColor |= 0x0000000000000100;
                }
                else
                {
                    activeColor &= ~0x0000000000000100;
                }
            }
        }

        public bool EnableDocumentAssembly
        {
            get => (activeColor & 0x0000000000000400) == 0x0000000000000400;
            set
            {
                if (value)
                {
                    activeColor |= 0x0000000000000400;
                }
                else
                {
                    activeColor &= ~0x0000000000000400;
                }
            }
        }

        public bool EnableContentExtraction
        {
            get => (activeColor & 0x0000000000000010) == 0x0000000000000010;
            set
            {
                if (value)
                {
                    activeColor |= 0x0000000000000010;
                }
                else
                {
                    activeColor &= ~0x0000000000000010;
                }
            }
        }

        public bool EnableContentExtractionForAccessibility
        {
            get => (activeColor & 0x0000000000000200) == 0x0000000000000200;
            set
            {
                if (value)
                {
                    activeColor |= 0x0000000000000200;
                }
                else
                {
                    activeColor &= ~0x0000000000000200;
                }
            }
        }

        /// <summary>
        /// Revision number, which IncreasePackage sets from the dictionary.
        /// </summary>
        internal int ConnectSymbol
        {
            get => childWrapper;
            set => childWrapper = value;
        }

        internal bool ConnectIcon
        {
            get => urlInstance;
            set => urlInstance = value;
        }

        /// <summary>
        /// Raw permission value; IncreasePackage stores the dictionary's value here.
        /// </summary>
        internal long OpenMenuItem
        {
            get => activeColor;
            set => activeColor = value;
        }

        internal override void HideTeltanex()
        {
            // Null means the owner entry is computed from the owner password instead of being
            // copied.
            CleanSolution(null);
        }

        /// <summary>
        /// Derives every key from the current passwords, and the order matters. HideGroup pads both
        /// passwords, AddWindow produces ownerKey, ResolveDisk hashes the padded user password with
        /// ownerKey into the file key, and FreeServer encrypts with that file key to get userKey.
        /// Swapping any two steps would read stale arrays. A non-null argument is taken as the
        /// owner entry rather than computed.
        /// </summary>
        internal virtual void CleanSolution(byte[] syncObjectHandle)
        {
            logCount = new VectorCollection();

            HideGroup();
            AddWindow(syncObjectHandle);
            ResolveDisk();
            FreeServer();

            // The per-object key is the file key length plus 5 bytes, capped at 16: 40 bits gives
            // 10, 64 gives 13, and 96 gives 17, capped to 16; 128 bits is set to 16 directly.
            if (variableCollection == 128)
                activeNode = 16;
            else
                activeNode = Math.Min(variableCollection / 8 + 5, 16);
        }

        /// <summary>
        /// Fills nextGenerator and containerLength with exactly 32 bytes each: the password bytes,
        /// cut at 32, followed by the start of firstLine for the remainder.
        /// </summary>
        private void HideGroup()
        {
            // With no user password, the padded value is firstLine itself.
            if (valuesSet == null)
            {
                Array.Copy(firstLine, 0, nextGenerator, 0, 32);
            }
            else
            {
                Array.Copy(valuesSet, 0, nextGenerator, 0, Math.Min(valuesSet.Length, 32));

                if (valuesSet.Length < 32)
                {
                    Array.Copy(firstLine, 0, nextGenerator, filterHeader.Length, 32 - valuesSet.Length);
                }
            }

            byte[] paddedOwnerPassword = rootTimer == null ? null : DatabaseSerializer.AttachConfig.DisableDevice(rootTimer);

            // A missing or empty owner password makes the owner value equal the fixed table, so
            // the owner RC4 key is derived from that table.
            if (paddedOwnerPassword == null || paddedOwnerPassword.Length == 0)
            {
                Array.Copy(firstLine, 0, containerLength, 0, 32);
            }
            else
            {
                Array.Copy(paddedOwnerPassword, 0, containerLength, 0, Math.Min(paddedOwnerPassword.Length, 32));

                if (rootTimer.Length < 32)
                {
                    Array.Copy(firstLine, 0, containerLength, rootTimer.Length, 32 - rootTimer.Length);
                }
            }
        }

        /// <summary>
        /// Builds the hash input in this order: padded user password (32 bytes), ownerKey (32), the
        /// permissions as 4 little-endian bytes, the document ID, and four 0xFF bytes when metadata
        /// is not encrypted.
        /// </summary>
        private void ResolveDisk()
        {
            int encryptionKeyLength = variableCollection / 8;
            propStoreCollection = new byte[encryptionKeyLength];
            MemoryStream s = new MemoryStream();
            s.Write(nextGenerator, 0, nextGenerator.Length);
            s.Write(ownerKey, 0, ownerKey.Length);
            long permission = OpenMenuItem;
            byte[] permissionBytes = new byte[4];
            // Only the low 32 bits are written, low byte first, so 0xFFFFFFFC becomes FC FF FF FF.
            permissionBytes[0] = (byte)permission;
            permissionBytes[1] = (byte)(permission >> 8);
            permissionBytes[2] = (byte)(permission >> 16);
            permissionBytes[3] = (byte)(permission >> 24);
            s.Write(permissionBytes, 0, 4);
            if (documentID != null)
            {
                s.Write(documentID, 0, documentID.Length);
            }

            if (!colorCount)
            {
                s.WriteByte(0xFF);
                s.WriteByte(0xFF);
                s.WriteByte(0xFF);
                s.WriteByte(0xFF);
            }

            byte[] fkey = logCount.ResolveDisk(s.ToArray());

            // Extra rounds run unless the key is 40 bits with a revision other than 3. So 40 bits
            // with revision 2 skips them, while 40 bits with revision 3, or any 128-bit key, does
            // 50 rounds, each rehashing only the first key-length bytes.
            if (variableCollection != 40 || childWrapper == 3)
            {
                for (int i = 0; i < 50; ++i)
                {
                    fkey = logCount.ResolveDisk(fkey, 0, encryptionKeyLength);
                    logCount.ResolveAspect();
                }
            }

            // The file key is the first variableCollection / 8 bytes of the last digest.
            Array.Copy(fkey, 0, propStoreCollection, 0, propStoreCollection.Length);
        }

        /// <summary>
        /// Produces ownerKey. With no entry given, it hashes the padded owner password, uses the
        /// first key-length bytes as an RC4 key, and encrypts the padded user password into
        /// ownerKey. With an entry given, it copies up to 32 bytes of it.
        /// </summary>
        private void AddWindow(byte[] syncObjectHandle)
        {
            if (syncObjectHandle == null)
            {
                byte[] tmp = logCount.ResolveDisk(containerLength);


                // Same 50-round rule as in ResolveDisk, except that here the whole digest is
                // rehashed each time.
                if (variableCollection != 40 || childWrapper == 3)
                {
                    for (int i = 0; i < 50; ++i)
                    {
                        tmp = logCount.ResolveDisk(tmp);
                    }
                }

                byte[] outputKey = new byte[variableCollection / 8];

                Array.Copy(tmp, 0, outputKey, 0, outputKey.Length);

                SetupRC4(outputKey, 0, outputKey.Length);
                // Encrypts all 32 bytes of nextGenerator, the padded user password, into ownerKey.
                EncryptRC4(nextGenerator, 0, ownerKey.Length, ownerKey);

                // Nineteen more passes re-encrypt ownerKey in place, each with the key bytes XORed
                // with the pass number 1 to 19; EnableToolbox undoes them in reverse order.
                if (variableCollection != 40 || childWrapper == 3)
                {
                    for (int i = 1; i < 20; ++i)
                    {
                        for (int j = 0; j < outputKey.Length; ++j)
                        {
                            outputKey[j] = (byte)(tmp[j] ^ i);
                        }

                        SetupRC4(outputKey, 0, outputKey.Length);
                        EncryptRC4(ownerKey, 0, ownerKey.Length, ownerKey);
                    }
                }
            }
            else
            {
                Array.Copy(syncObjectHandle, 0, ownerKey, 0, Math.Min(ownerKey.Length, syncObjectHandle.Length));
            }
        }

        /// <summary>
        /// Produces userKey using the file key. The extended form hashes firstLine together with
        /// the document ID, keeps 16 bytes, and runs 20 RC4 passes over them (the plain key, then
        /// the key XORed with 1 to 19). The simple form RC4-encrypts all 32 bytes of firstLine.
        /// </summary>
        private void FreeServer()
        {
            if (variableCollection != 40 || childWrapper == 3)
            {
                MemoryStream s = new MemoryStream();
                s.Write(firstLine, 0, firstLine.Length);

                if (documentID != null)
                {
                    s.Write(documentID, 0, documentID.Length);
                }

                byte[] md5 = logCount.ResolveDisk(s.ToArray());
                // Only the first 16 bytes carry the check value, and CopyTreeNode compares only
                // those.
                Array.Copy(md5, 0, userKey, 0, 16);

                SetupRC4(propStoreCollection, 0, propStoreCollection.Length);
                EncryptRC4(userKey, 0, userKey.Length, userKey);

                for (int i = 1; i < 20; ++i)
                {
                    for (int j = 0; j < propStoreCollection.Length; ++j)
                    {
                        // md5 is reused as the key buffer; only its first file-key-length bytes
                        // are overwritten and passed to SetupRC4.
                        md5[j] = (byte)(propStoreCollection[j] ^ i);
                    }

                    SetupRC4(md5, 0, propStoreCollection.Length);
                    EncryptRC4(userKey, 0, 16, userKey);
                }

                // Bytes 16 to 31 are filler from Random and take no part in the password check.
                Random r = new Random();

                for (int i = 16; i < 32; ++i)
                {
                    userKey[i] = (byte)r.Next(256);
                }
            }
            else
            {
                SetupRC4(propStoreCollection, 0, propStoreCollection.Length);
                EncryptRC4(firstLine, 0, firstLine.Length, userKey);
            }
        }

        /// <summary>
        /// Per-object key: the hash of the file key, the low 3 bytes of objectID and the low 2
        /// bytes of generationNumber (each low byte first), then salt if given; the first
        /// activeNode bytes are returned. For object 0x012345, generation 0, the five extra bytes
        /// are 45 23 01 00 00. CleanSolution must have run first, because it sets
        /// propStoreCollection, logCount and activeNode.
        /// </summary>
        protected byte[] GetObjectEncryptionKey(int objectID, int generationNumber, byte[] salt)
        {
            byte[] extra = new byte[5];
            extra[0] = (byte)objectID;
            extra[1] = (byte)(objectID >> 8);
            extra[2] = (byte)(objectID >> 16);
            extra[3] = (byte)generationNumber;
            extra[4] = (byte)(generationNumber >> 8);

            MemoryStream s = new MemoryStream();
            s.Write(propStoreCollection, 0, propStoreCollection.Length);
            s.Write(extra, 0, extra.Length);

            if (salt != null)
                s.Write(salt, 0, salt.Length);

            byte[] k = logCount.ResolveDisk(s.ToArray());

            byte[] result = new byte[activeNode];
            Array.Copy(k, 0, result, 0, activeNode);
            return result;
        }

        /// <summary>
        /// RC4 key schedule: resets stateRC4 to the identity permutation, then swaps each entry
        /// with one picked by a running sum of key bytes. It cycles through
        /// key[offset..offset+length) with i modulo length, so length must be positive.
        /// </summary>
        protected void SetupRC4(byte[] key, int offset, int length)
        {
            int i = 0, j = 0;

            for (int k = 0; k < 256; ++k)
            {
                stateRC4[k] = (byte)k;
            }

            for (int k = 0; k < 256; ++k)
            {
                j = (key[i + offset] + stateRC4[k] + j) & 0xFF;

                byte tmp = stateRC4[k];
                stateRC4[k] = stateRC4[j];
                stateRC4[j] = tmp;

                i = (i + 1) % length;
            }
        }

        /// <summary>
        /// RC4 keystream: XORs dataIn[offset..offset+length) into dataOut, starting at index 0. x
        /// and y restart at 0 on every call, so every call here follows a fresh SetupRC4. dataIn
        /// and dataOut may be the same array when offset is 0, because each byte is read before it
        /// is written.
        /// </summary>
        protected void EncryptRC4(byte[] dataIn, int offset, int length, byte[] dataOut)
        {
            length += offset;

            int x = 0, y = 0;

            for (int i = offset; i < length; ++i)
            {
                x = (x + 1) & 0xFF;
                y = (stateRC4[x] + y) & 0xFF;

                byte tmp = stateRC4[x];
                stateRC4[x] = stateRC4[y];
                stateRC4[y] = tmp;

                dataOut[i - offset] = (byte)(dataIn[i] ^ stateRC4[(stateRC4[x] + stateRC4[y]) & 0xFF]);
            }
        }

        /// <summary>
        /// Checks the stored user entry (first argument) against the user password; the second
        /// argument is the owner entry and is used only on the RC4 path. Returns true on a match.
        /// </summary>
        internal bool CopyTreeNode(byte[] syncObjectHandle, byte[] firstNode)
        {
            bool result = true;

            // 256-bit: bytes 32 to 39 of the entry are the validation salt; the hash of the
            // converted password plus that salt must equal the entry's first 32 bytes.
            if (variableCollection == 256/*AES-256*/)
            {
                byte[] validationSalt = new byte[8];
                byte[] key = new byte[8];

                Array.Copy(syncObjectHandle, 32, validationSalt, 0, 8);
                Array.Copy(syncObjectHandle, 40, key, 0, 8);

                // A null user password is treated as empty text before
                // SelectionEditor.BatchBuildTeltanex converts it.
                string passStr = SelectionEditor.BatchBuildTeltanex(filterHeader ?? "");

                byte[] passBytes = Encoding.UTF8.GetBytes(passStr);
                // Passwords longer than 127 UTF-8 bytes are cut to 127; the same cut length feeds
                // the hash and, in revision 6, ComputeStrongHash.
                int length = passBytes.Length > 127 ? 127 : passBytes.Length;
                byte[] k = new byte[length + 8];

                Array.Copy(passBytes, 0, k, 0, length);
                Array.Copy(validationSalt, 0, k, length, 8);

                DiskAttribute sha256 = new DiskAttribute();
                byte[] hash = sha256.ListBuilder(k);

                // Revision 6 passes the first hash through ComputeStrongHash with no third input.
                if (childWrapper == 6)
                {
                    if (length < passBytes.Length)
                    {
                        byte[] truncedPassBytes = new byte[length];
                        Buffer.BlockCopy(passBytes, 0, truncedPassBytes, 0, length);
                        passBytes = truncedPassBytes;
                    }

                    hash = ComputeStrongHash(passBytes, hash, null);
                }

                for (int i = 0; i < 32; i++)
                {
                    if (syncObjectHandle[i] != hash[i])
                    {
                        result = false;
                        break;
                    }
                }
            }
            else
            {
                // RC4 path: rebuilds every value from the current passwords using the given owner
                // entry, then compares the result with the stored user entry.
                CleanSolution(firstNode);

                // Only 16 bytes are compared in the extended form, because FreeServer fills bytes
                // 16 to 31 with filler; the simple form compares all 32.
                int lenght = variableCollection != 40 || childWrapper == 3 ? 16 : 32;

                for (int k = 0; k < lenght; ++k)
                {
                    if (syncObjectHandle[k] != userKey[k])
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Checks an owner password and, on the RC4 path, recovers the user password from the owner
        /// entry. Arguments come in the same order as for CopyTreeNode: the user entry first, then
        /// the owner entry.
        /// </summary>
        internal bool EnableToolbox(byte[] syncObjectHandle, byte[] firstNode)
        {
            // 256-bit: bytes 32 to 39 of the owner entry are the salt; the hash covers the
            // password, that salt and the first 48 bytes of the user entry, and must equal the
            // owner entry's first 32 bytes.
            if (variableCollection == 256/*AES-256*/)
            {
                byte[] validationSalt = new byte[8];
                byte[] keySalt = new byte[8];
                Array.Copy(firstNode, 32, validationSalt, 0, 8);
                Array.Copy(firstNode, 40, keySalt, 0, 8);
                string passStr = SelectionEditor.BatchBuildTeltanex(rootTimer ?? "");
                byte[] passBytes = Encoding.UTF8.GetBytes(passStr);
                int length = passBytes.Length > 127 ? 127 : passBytes.Length;
                byte[] k = new byte[length + 8 + 48];
                Array.Copy(passBytes, 0, k, 0, length);
                Array.Copy(validationSalt, 0, k, length, 8);
                Array.Copy(syncObjectHandle, 0, k, length + 8, 48);
                DiskAttribute sha256 = new DiskAttribute();
                byte[] hashU = sha256.ListBuilder(k);

                if (childWrapper == 6)
                {
                    // A longer user entry is cut to 48 bytes, so ComputeStrongHash appends exactly
                    // the bytes the first hash covered.
                    if (syncObjectHandle.Length > 48)
                    {
                        byte[] newU = new byte[48];
                        Buffer.BlockCopy(syncObjectHandle, 0, newU, 0, 48);
                        syncObjectHandle = newU;
                    }

                    if (length < passBytes.Length)
                    {
                        byte[] truncedPassBytes = new byte[length];
                        Buffer.BlockCopy(passBytes, 0, truncedPassBytes, 0, length);
                        passBytes = truncedPassBytes;
                    }

                    hashU = ComputeStrongHash(passBytes, hashU, syncObjectHandle);
                }

                bool result = true;

                for (int i = 0; i < 32; i++)
                {
                    if (firstNode[i] != hashU[i])
                    {
                        result = false;
                        break;
                    }
                }

                return result;
            }
            else
            {
                // RC4 path: derives the RC4 key from the owner password exactly as AddWindow does.
                logCount = new VectorCollection();

                HideGroup();

                byte[] tmp = logCount.ResolveDisk(containerLength);

                if (variableCollection != 40 || childWrapper == 3)
                {
                    for (int i = 0; i < 50; ++i)
                    {
                        tmp = logCount.ResolveDisk(tmp);
                    }
                }

                byte[] rc4FKey = new byte[variableCollection / 8];
                Array.Copy(tmp, 0, rc4FKey, 0, rc4FKey.Length);

                byte[] key = new byte[32];

                // A 40-bit key outside revision 3 needs one decryption. Otherwise the 20 passes of
                // AddWindow are undone from 19 down to 0, where 0 is the plain key because tmp XOR
                // 0 equals tmp.
                if (variableCollection == 40 && childWrapper != 3)
                {
                    SetupRC4(rc4FKey, 0, rc4FKey.Length);
                    EncryptRC4(firstNode, 0, Math.Min(key.Length, firstNode.Length), key);
                }
                else
                {
                    Array.Copy(firstNode, 0, key, 0, Math.Min(key.Length, firstNode.Length));

                    for (int i = 19; i >= 0; --i)
                    {
                        for (int j = 0; j < rc4FKey.Length; ++j)
                        {
                            rc4FKey[j] = (byte)(tmp[j] ^ i);
                        }

                        SetupRC4(rc4FKey, 0, rc4FKey.Length);
                        EncryptRC4(key, 0, key.Length, key);
                    }
                }

                // The decrypted bytes become the user password bytes, which HideGroup copies in
                // full without padding; CopyTreeNode then confirms them against the user entry.
                // filterHeader keeps its old text.
                valuesSet = key;
                return CopyTreeNode(syncObjectHandle, firstNode);
            }
        }

        /// <summary>
        /// Iterated hash for revision 6. Each round builds 64 copies of password, k and the
        /// optional u, then encrypts them with Addin, keyed by bytes 16 to 31 of k with bytes 0 to
        /// 15 of k as iv. The sum of the first 16 output bytes mod 3 picks the next digest: 0 uses
        /// DiskAttribute, 1 FileDictionary(384), 2 FileDictionary(512). The result is cut to 32
        /// bytes.
        /// </summary>
        protected byte[] ComputeStrongHash(byte[] password, byte[] k, byte[] u)
        {
            var sha256 = new DiskAttribute();
            var sha384 = new FileDictionary(384);
            var sha512 = new FileDictionary(512);
            byte[] e = new byte[65536];
            byte[] iv = new byte[16];
            byte[] key = new byte[16];
            int n = 0;
            int bytesEncrypted = 1;
            byte[] block = new byte[65536];

            // Runs at least 64 rounds, then continues while the last encrypted byte exceeds i -
            // 32; at i = 64, a last byte of 40 asks for another round. Before the first round
            // bytesEncrypted is 1 and block is all zero, so the test reads block[0].
            for (int i = 0; i < 64 || i - 32 < block[bytesEncrypted - 1]; ++i)
            {
                // Step 1
                n = 0;

                for (int j = 0; j < 64; ++j)
                {
                    Buffer.BlockCopy(password, 0, e, n, password.Length); n += password.Length;
                    Buffer.BlockCopy(k, 0, e, n, k.Length); n += k.Length;

                    if (u != null)
                    {
                        Buffer.BlockCopy(u, 0, e, n, u.Length); n += u.Length;
                    }
                }

                // Repeating 64 times makes n a multiple of 16 for any input lengths, so the
                // 16-byte steps cover e exactly; at 127 + 64 + 48 bytes per copy, n is 15296, well
                // inside 65536.
                bytesEncrypted = n;

                // Step 2
                Buffer.BlockCopy(k, 0, iv, 0, 16);
                // k may be 32, 48 or 64 bytes long; only its first 32 bytes feed the iv and key.
                Buffer.BlockCopy(k, 16, key, 0, 16);

                Addin algorithm = new Addin();

                algorithm.DisposeMethod(true, key, iv);
                n = 0;

                while (n < bytesEncrypted)
                {
                    algorithm.DeleteNode(e, n, block, n);
                    n += 16;
                }

                // Step 3
                int mod = 0;

                for (int j = 0; j < 16; ++j)
                {
                    mod += block[j];
                }

                // For example, first 16 bytes summing to 1000 give 1000 mod 3 = 1, so
                // FileDictionary(384) makes the next k.
                mod %= 3;

                if (mod == 0)
                {
                    k = sha256.ListBuilder(block, 0, bytesEncrypted);
                }
                else if (mod == 1)
                {
                    k = sha384.ListBuilder(block, 0, bytesEncrypted);
                }
                else
                {
                    k = sha512.ListBuilder(block, 0, bytesEncrypted);
                }
            }

            // Only the last digest can be 48 or 64 bytes; the callers compare 32 bytes.
            if (k.Length > 32)
            {
                byte[] newk = new byte[32];
                Buffer.BlockCopy(k, 0, newk, 0, 32);
                k = newk;
            }

            return k;
        }

        /// <summary>
        /// Returns the data unchanged; the stream forms below return null.
        /// </summary>
        internal override byte[] SortBuilder(byte[] syncObjectHandle, int firstNode, int nodeInstance)
        {
            return syncObjectHandle;
        }

        internal override byte[] ClearServer(byte[] syncObjectHandle, int firstNode, int nodeInstance)
        {
            return syncObjectHandle;
        }

        internal override Stream SortBuilder(Stream syncObjectHandle, int firstNode, int nodeInstance)
        {
            return null;
        }

        internal override Stream ClearServer(Stream syncObjectHandle, int firstNode, int nodeInstance)
        {
            return null;
        }

        /// <summary>
        /// Writes the standard entries: the key size in bits as Length, the O and U bytes, and the
        /// permission value cast to int, so the default 0xFFFFFFFC is written as -4.
        /// </summary>
        internal override PdfCosDictionaryContainer CloseDockingPane()
        {
            return new PdfCosDictionaryContainer
            {
                [PdfNames.Filter] = PdfNames.Standard,
                [PdfNames.Length] = new PdfCosNumber(variableCollection),
                [PdfNames.O] = new PdfCosString(ownerKey),
                [PdfNames.U] = new PdfCosString(userKey),
                [PdfNames.P] = new PdfCosNumber((int)OpenMenuItem)
            };
        }

        /// <summary>
        /// Opens an encrypted document with one password. A null dictionary gives a ConfigEventArgs
        /// handler. Otherwise the password is tried first as the user password and then as the
        /// owner password, and PdfInvalidPasswordException is thrown if both fail.
        /// </summary>
        internal static PdfSecurityHandler SaveMenu(PdfCosDictionary syncObjectHandle, byte[] firstNode, string nodeInstance)
        {
            if (syncObjectHandle == null)
                return new ConfigEventArgs();

            byte[] ownerString, userString, fileID, indicatorRect, indicatorSubject;
            PdfStandardSecurityHandler result = IncreasePackage(syncObjectHandle, firstNode, nodeInstance, out ownerString, out userString, out fileID, out indicatorRect, out indicatorSubject);
            bool match = result.CopyTreeNode(ownerString, userString);

            if (!match)
            {
                if (!result.EnableToolbox(ownerString, userString))
                    throw new PdfInvalidPasswordException(ClientSettings.CloneDirectory(487743));
            }

            // IncreasePackage rejects 256-bit keys that lack PdfAesSecurityHandler, so this cast
            // cannot be null; match tells CleanDockingPane whether the user check succeeded.
            if (result.KeySize == 256)
            {
                (result as PdfAesSecurityHandler).CleanDockingPane(match, ownerString, fileID, userString, indicatorRect, indicatorSubject);
            }

            return result;
        }

        /// <summary>
        /// Validates the dictionary and builds the matching handler. The accepted version and
        /// revision pairs are (1,2), (1,3), (2,2), (2,3), (4,4), (5,5) and (5,6); anything else
        /// throws. The first byte entry is required, and the last three out values may be null.
        /// </summary>
        internal static PdfStandardSecurityHandler IncreasePackage(PdfCosDictionary syncObjectHandle, byte[] firstNode, string nodeInstance, out byte[] handlerID, out byte[] nodeID, out byte[] lastCaption, out byte[] optionsLength, out byte[] outputList)
        {
            if (syncObjectHandle.ViewCommand(ClientSettings.CloneDirectory(25610), "") != ClientSettings.CloneDirectory(456697))
                throw new PdfEncryptionException(ClientSettings.CloneDirectory(487830));

            int version = syncObjectHandle.ChangeConnection(ClientSettings.CloneDirectory(26552), -1);
            int revision = syncObjectHandle.ChangeConnection(ClientSettings.CloneDirectory(13133), -1);
            if (!((version == 1 && revision == 2) || (version == 1 && revision == 3) || (version == 2 && revision == 3) || (version == 2 && revision == 2) || (version == 5 && revision == 5) || (version == 5 && revision == 6) || (version == 4 && revision == 4)))
                throw new PdfEncryptionException(ClientSettings.CloneDirectory(487883));

            long cos_p = (long)syncObjectHandle.ToggleAssembly(ClientSettings.CloneDirectory(820), -1);
            int length = 0;

            handlerID = syncObjectHandle.DeleteMethod(ClientSettings.CloneDirectory(24053), null);
            if (handlerID == null) throw new PdfEncryptionException(ClientSettings.CloneDirectory(487942));
            nodeID = syncObjectHandle.DeleteMethod(ClientSettings.CloneDirectory(12787), null);
            lastCaption = syncObjectHandle.DeleteMethod(ClientSettings.CloneDirectory(487390), null);
            optionsLength = syncObjectHandle.DeleteMethod(ClientSettings.CloneDirectory(487383), null);
            outputList = syncObjectHandle.DeleteMethod(ClientSettings.CloneDirectory(455283), null);

            PdfStandardSecurityHandler result = null;

            // Versions 4 and 5 name a crypt filter through StmF, and its entry in CF supplies the
            // key length and method. Two method names select PdfAesSecurityHandler and any other
            // selects PdfRc4SecurityHandler; a missing filter throws.
            if ((version == 4 && revision == 4) || (version == 5 && revision == 6) || (version == 5 && revision == 5))
            {
                string streamFilterName = syncObjectHandle.GetKeyValueAsString(PdfNames.StmF, "");
                PdfCosDictionary encodingTable = syncObjectHandle[PdfNames.CF] as PdfCosDictionary;

                if (encodingTable != null)
                {
                    PdfCosDictionary item = encodingTable[streamFilterName] as PdfCosDictionary;

                    if (item != null)
                    {
                        length = item.ChangeConnection(PdfNames.Length, 0);
                        string dictMethod = item.GetKeyValueAsString(PdfNames.CFM, "");

                        if (dictMethod == ClientSettings.CloneDirectory(450691) || dictMethod == ClientSettings.CloneDirectory(450704))
                        {

                            result = new PdfAesSecurityHandler();

                            if (revision == 6)
                            {
                                (result as PdfAesSecurityHandler).UseEnhancedPasswordValidation = true;
                            }
                        }
                        else
                            result = new PdfRc4SecurityHandler();
                    }
                }

                if (result == null)
                    throw new PdfEncryptionException(ClientSettings.CloneDirectory(487883));

                // EncryptMetadata is read only for versions 4 and 5; older versions keep the
                // constructor's true.
                result.EncryptMetadata = syncObjectHandle.GetKeyValueAsBool(PdfNames.EncryptMetadata, true);
            }
            else
                result = new PdfRc4SecurityHandler();

            // Without a crypt-filter length, the top-level Length is used.
            if (length == 0)
                length = syncObjectHandle.ChangeConnection(PdfNames.Length, 0);

            result.OpenMenuItem = cos_p;
            result.ConnectSymbol = revision;
            // The single password text becomes both the user and the owner password, so SaveMenu
            // can try it either way.
            result.UserPassword = nodeInstance;
            result.OwnerPassword = nodeInstance;
            result.SortTemplate = firstNode;

            // Values up to 32 are taken as bytes and turned into bits: 16 becomes 128 and 5
            // becomes 40, while 40 and 128 stay as they are.
            if (length <= 32)
                length *= 8;

            // Version 1 always uses 40 bits, whatever Length says.
            if (version == 1)
            {
                result.KeySize = 40;
            }
            else
                result.KeySize = length;

            if (result.KeySize == 256 && !(result is PdfAesSecurityHandler))
                throw new PdfEncryptionException(ClientSettings.CloneDirectory(487883));

            // 256-bit entries must be at least 48 bytes and others at least 32; the first entry is
            // always checked, and the second must exist and, for 256 bits, also be long enough.
            int requiredLength = result.KeySize == 256 ? 48 : 32;

            if (handlerID.Length < requiredLength || nodeID == null || (result.KeySize == 256 && nodeID.Length < requiredLength))
                throw new PdfEncryptionException(ClientSettings.CloneDirectory(487942));

            return result;
        }
    }
}
