/*
 * Derives and checks key material for password-protected content from two password strings, a
 * fixed 32-byte padding block and a flag word, using configMap as the hash and an RC4-style cipher
 * built from FindQueue and SaveActivator. DisconnectDirectory is the entry point: it builds an
 * instance through ReplaceServer, tries the first password with IncreaseDevice, falls back to
 * DisableAspect, and throws if both fail. The key length in bits (changeNetwork) and the variant
 * number (addService) choose between a single-pass scheme, an iterated scheme, and a salted-hash
 * scheme used when the length is 256. FindQueue and SaveActivator share the sortIcon permutation,
 * so each SaveActivator call continues from the state set up by the FindQueue call before it.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.IO;
    using System.Text;
    public abstract partial class CommandDictionary : DiskList
    {
        /// <summary>
        /// Permutation state for the stream cipher: FindQueue resets and keys it, and SaveActivator
        /// keeps advancing it across calls.
        /// </summary>
        protected byte[] sortIcon = new byte[0x100];
        private bool userDataError;
        private string attachNet;
        private string bookmarkNet;
        /// <summary>
        /// Key length in bits; the derived key is changeNetwork / 8 bytes, so the default 0x28 (40)
        /// gives 5 bytes and 0x80 gives 16.
        /// </summary>
        private int changeNetwork;
        /// <summary>
        /// Variant number: 3 forces the iterated scheme even at 40 bits, and 6 enables ChangeVector
        /// on the 256-bit path.
        /// </summary>
        private int addService;
        private bool addSet;
        /// <summary>
        /// Flag word read by the boolean properties below; its low 32 bits feed the key hash in
        /// DeployPartition.
        /// </summary>
        private long disableToolbar;
        /// <summary>
        /// Fixed 32-byte padding block, filled once in the constructor and never changed
        /// afterwards.
        /// </summary>
        private byte[] generatorMask;
        /// <summary>
        /// Derived key of changeNetwork / 8 bytes, set by DeployPartition and used by JoinForm and
        /// SortConfig.
        /// </summary>
        private byte[] splitSet;
        /// <summary>
        /// Length of each key that SortConfig returns, set at the end of DisconnectXmlFile.
        /// </summary>
        private int showAttribute;
        internal OptionsType configMap;
        /// <summary>
        /// Encoded first password, set by the CleanPage setter or replaced by the value that
        /// DisableAspect recovers.
        /// </summary>
        private byte[] suspendPartition;
        /// <summary>
        /// Computed 32-byte check value that IncreaseDevice compares against the stored entry.
        /// </summary>
        protected byte[] disableFramework;
        /// <summary>
        /// The 32-byte padded forms of the first password (removeWatch) and the second password
        /// (mergeQueue), with clearController holding the second stored entry.
        /// </summary>
        private byte[] removeWatch;
        protected byte[] clearController;
        private byte[] mergeQueue;

        public CommandDictionary()
        {
            byte[] padding = new byte[0x20];
            PaneScopeAspectDesigner.SplitBookmark(padding, 1687667);
            this.generatorMask = padding;
            this.disableFramework = new byte[0x20];
            this.clearController = new byte[0x20];
            this.removeWatch = new byte[0x20];
            this.mergeQueue = new byte[0x20];
            // 0xFFFFFFFC sets every bit from 2 to 31 and clears bits 0 and 1, so every flag
            // property below starts out true.
            this.disableToolbar = 0xFFFFFFFCL;
            this.attachNet = null;
            this.bookmarkNet = null;
            this.changeNetwork = 0x28;
            // While this stays true, DeployPartition appends no 0xFF marker bytes.
            this.userDataError = true;
        }

        public bool DeployRegistry
        {
            get
            {
                return this.userDataError;
            }
            set
            {
                this.userDataError = value;
                // Assigning false, or assigning any value while the key length is below 128 bits,
                // raises changeNetwork to 128. For example, at 40 bits, setting true also gives
                // 128, while at 256 bits, setting true leaves 256.
                if (!this.userDataError || (this.changeNetwork < 0x80))
                {
                    this.changeNetwork = 0x80;
                }
            }
        }

        public string CleanPage
        {
            get
            {
                return this.attachNet;
            }
            set
            {
                this.attachNet = value;
                // Caching the encoded bytes here lets DeleteProject pad them later; null clears
                // the cache, so the padding block is used alone.
                this.suspendPartition = (this.attachNet != null) ? VectorResolver.Allocate.EnablePage(this.attachNet) : null;
            }
        }

        public string ExitReference
        {
            get
            {
                return this.bookmarkNet;
            }
            set
            {
                this.bookmarkNet = value;
            }
        }

        public virtual int ChangeNetwork
        {
            get
            {
                return this.changeNetwork;
            }
            set
            {
                this.changeNetwork = value;
            }
        }

        /// <summary>
        /// Each flag property tests and sets a single bit of disableToolbar (4, 8, 16, 32, 256,
        /// 512, 1024, 2048) and clears it with the complement mask, e.g. -5 is ~4.
        /// </summary>
        public bool DisablePane
        {
            get
            {
                return ((this.disableToolbar & 4L) == 4L);
            }
            set
            {
                if (value)
                {
                    this.disableToolbar |= 4L;
                }
                else
                {
                    this.disableToolbar &= -5L;
                }
            }
        }

        public bool CopyAddin
        {
            get
            {
                return ((this.disableToolbar & 8L) == 8L);
            }
            set
            {
                if (value)
                {
                    this.disableToolbar |= 8L;
                }
                else
                {
                    this.disableToolbar &= -9L;
                }
            }
        }

        public bool OpenDeployment
        {
            get
            {
                return ((this.disableToolbar & 0x10L) == 0x10L);
            }
            set
            {
                if (value)
                {
                    this.disableToolbar |= 0x10L;
                }
                else
                {
                    this.disableToolbar &= -17L;
                }
            }
        }

        public bool DisposeDirectory
        {
            get
            {
                return ((this.disableToolbar & 0x20L) == 0x20L);
            }
            set
            {
                if (value)
                {
                    this.disableToolbar |= 0x20L;
                }
                else
                {
                    this.disableToolbar &= -33L;
                }
            }
        }

        public bool CheckDisk
        {
            get
            {
                return ((this.disableToolbar & 0x100L) == 0x100L);
            }
            set
            {
                if (value)
                {
                    this.disableToolbar |= 0x100L;
                }
                else
                {
                    this.disableToolbar &= -257L;
                }
            }
        }

        public bool ShowBookmark
        {
            get
            {
                return ((this.disableToolbar & 0x200L) == 0x200L);
            }
            set
            {
                if (value)
                {
                    this.disableToolbar |= 0x200L;
                }
                else
                {
                    this.disableToolbar &= -513L;
                }
            }
        }

        public bool BuildDialog
        {
            get
            {
                return ((this.disableToolbar & 0x400L) == 0x400L);
            }
            set
            {
                if (value)
                {
                    this.disableToolbar |= 0x400L;
                }
                else
                {
                    this.disableToolbar &= -1025L;
                }
            }
        }

        public bool AttachAspect
        {
            get
            {
                return ((this.disableToolbar & 0x800L) == 0x800L);
            }
            set
            {
                if (value)
                {
                    this.disableToolbar |= 0x800L;
                }
                else
                {
                    this.disableToolbar &= -2049L;
                }
            }
        }

        internal int RemoveToolbar
        {
            get
            {
                return this.addService;
            }
            set
            {
                this.addService = value;
            }
        }

        internal bool DisposeOutline
        {
            get
            {
                return this.addSet;
            }
            set
            {
                this.addSet = value;
            }
        }

        /// <summary>
        /// Raw flag word; DeployPartition and DisposeActivator use only its low 32 bits.
        /// </summary>
        internal long BatchBuildDeployment
        {
            get
            {
                return this.disableToolbar;
            }
            set
            {
                this.disableToolbar = value;
            }
        }

        internal override void SortDisk()
        {
            // Passing null makes ReplaceTemplate compute the second stored entry instead of
            // copying one.
            this.DisconnectXmlFile(null);
        }

        internal virtual void DisconnectXmlFile(byte[] firstContainer)
        {
            // The order is required: DeleteProject pads both passwords, ReplaceTemplate needs both
            // padded forms to fill clearController, DeployPartition hashes removeWatch and
            // clearController into splitSet, and JoinForm encrypts with splitSet.
            this.configMap = new OptionsType();
            this.DeleteProject();
            this.ReplaceTemplate(firstContainer);
            this.DeployPartition();
            this.JoinForm();
            // Per-object key length: 256 bits gives 32 bytes; otherwise it is n/8 + 5 capped at
            // 16, so 40 bits gives 10 and 128 bits gives 16 (21 capped).
            if (this.changeNetwork == 0x100)
            {
                this.showAttribute = 0x20;
            }
            else
            {
                this.showAttribute = Math.Min((this.changeNetwork / 8) + 5, 0x10);
            }
        }

        /// <summary>
        /// Pads each password to 32 bytes, with the password bytes first and the remainder taken
        /// from the start of generatorMask.
        /// </summary>
        private void DeleteProject()
        {
            // With no first password, the whole padding block is used.
            if (this.suspendPartition == null)
            {
                Array.Copy(this.generatorMask, 0, this.removeWatch, 0, 0x20);
            }
            else
            {
                Array.Copy(this.suspendPartition, 0, this.removeWatch, 0, Math.Min(this.suspendPartition.Length, 0x20));
                if (this.suspendPartition.Length < 0x20)
                {
                    Array.Copy(this.generatorMask, 0, this.removeWatch, this.attachNet.Length, 0x20 - this.suspendPartition.Length);
                }
            }
            byte[] bytes = (this.bookmarkNet == null) ? null : VectorResolver.Allocate.EnablePage(this.bookmarkNet);
            // A null or empty second password likewise falls back to the bare padding block.
            if ((bytes == null) || (bytes.Length == 0))
            {
                Array.Copy(this.generatorMask, 0, this.mergeQueue, 0, 0x20);
            }
            else
            {
                Array.Copy(bytes, 0, this.mergeQueue, 0, Math.Min(bytes.Length, 0x20));
                if (this.bookmarkNet.Length < 0x20)
                {
                    Array.Copy(this.generatorMask, 0, this.mergeQueue, this.bookmarkNet.Length, 0x20 - this.bookmarkNet.Length);
                }
            }
        }

        /// <summary>
        /// Builds the hash input in a fixed order: padded first password (32 bytes), second stored
        /// entry (32 bytes), the low 4 flag bytes, generatorCache if set, and four 0xFF bytes when
        /// DeployRegistry is false.
        /// </summary>
        private void DeployPartition()
        {
            int keyLength = this.changeNetwork / 8;
            this.splitSet = new byte[keyLength];
            MemoryStream stream = new MemoryStream();
            stream.Write(this.removeWatch, 0, this.removeWatch.Length);
            stream.Write(this.clearController, 0, this.clearController.Length);
            long batchBuildDeployment = this.BatchBuildDeployment;
            // Little-endian low 32 bits, so the default 0xFFFFFFFC is written as FC FF FF FF.
            byte[] permissions = new byte[] { ((byte) batchBuildDeployment), ((byte) (batchBuildDeployment >> 8)), ((byte) (batchBuildDeployment >> 0x10)), ((byte) (batchBuildDeployment >> 0x18)) };
            stream.Write(permissions, 0, 4);
            if (this.generatorCache != null)
            {
                stream.Write(this.generatorCache, 0, this.generatorCache.Length);
            }
            if (!this.userDataError)
            {
                stream.WriteByte(0xff);
                stream.WriteByte(0xff);
                stream.WriteByte(0xff);
                stream.WriteByte(0xff);
            }
            byte[] hash = this.configMap.SaveActivator(stream.ToArray());
            // Every length except 40, and variant 3 at 40, rehashes the first keyLength bytes 50
            // more times.
            if ((this.changeNetwork != 0x28) || (this.addService == 3))
            {
                for (int i = 0; i < 50; i++)
                {
                    hash = this.configMap.SaveActivator(hash, 0, keyLength);
                    this.configMap.InsertProject();
                }
            }
            // Only the first keyLength bytes are kept, e.g. 16 bytes at 128 bits.
            Array.Copy(hash, 0, this.splitSet, 0, this.splitSet.Length);
        }

        /// <summary>
        /// With null, this computes the second stored entry from the two passwords; otherwise it
        /// takes the supplied entry as given.
        /// </summary>
        private void ReplaceTemplate(byte[] firstContainer)
        {
            if (firstContainer == null)
            {
                // The key comes from the hash of the padded second password, rehashed 50 more
                // times in the iterated scheme and cut to changeNetwork / 8 bytes.
                byte[] hash = this.configMap.SaveActivator(this.mergeQueue);
                if ((this.changeNetwork != 0x28) || (this.addService == 3))
                {
                    for (int j = 0; j < 50; j++)
                    {
                        hash = this.configMap.SaveActivator(hash);
                    }
                }
                byte[] key = new byte[this.changeNetwork / 8];
                Array.Copy(hash, 0, key, 0, key.Length);
                this.FindQueue(key, 0, key.Length);
                // Encrypts the 32-byte padded first password into clearController.
                this.SaveActivator(this.removeWatch, 0, this.clearController.Length, this.clearController);
                if ((this.changeNetwork != 0x28) || (this.addService == 3))
                {
                    // Iterated scheme: 19 more in-place passes, each keyed with the hash bytes XOR
                    // the pass number 1..19. DisableAspect undoes these passes in reverse order.
                    for (int i = 1; i < 20; i++)
                    {
                        for (int j = 0; j < key.Length; j++)
                        {
                            key[j] = (byte) (hash[j] ^ i);
                        }
                        this.FindQueue(key, 0, key.Length);
                        this.SaveActivator(this.clearController, 0, this.clearController.Length, this.clearController);
                    }
                }
            }
            else
            {
                // Copies at most 32 bytes, so a longer entry is cut.
                Array.Copy(firstContainer, 0, this.clearController, 0, Math.Min(this.clearController.Length, firstContainer.Length));
            }
        }

        /// <summary>
        /// Fills disableFramework, the value that IncreaseDevice compares against the stored entry.
        /// </summary>
        private void JoinForm()
        {
            if ((this.changeNetwork != 0x28) || (this.addService == 3))
            {
                MemoryStream stream = new MemoryStream();
                stream.Write(this.generatorMask, 0, this.generatorMask.Length);
                if (this.generatorCache != null)
                {
                    stream.Write(this.generatorCache, 0, this.generatorCache.Length);
                }
                // The iterated scheme hashes the padding block plus generatorCache, keeps 16
                // bytes, and encrypts them with splitSet, then 19 more passes with splitSet XOR
                // 1..19.
                byte[] hash = this.configMap.SaveActivator(stream.ToArray());
                Array.Copy(hash, 0, this.disableFramework, 0, 0x10);
                this.FindQueue(this.splitSet, 0, this.splitSet.Length);
                this.SaveActivator(this.disableFramework, 0, this.disableFramework.Length, this.disableFramework);
                for (int j = 1; j < 20; j++)
                {
                    for (int i = 0; i < this.splitSet.Length; i++)
                    {
                        // The hash array is reused here as scratch space for the altered key.
                        hash[i] = (byte) (this.splitSet[i] ^ j);
                    }
                    this.FindQueue(hash, 0, this.splitSet.Length);
                    this.SaveActivator(this.disableFramework, 0, 0x10, this.disableFramework);
                }
                // Bytes 16 to 31 are random, which is why IncreaseDevice compares only 16 bytes in
                // this scheme.
                Random random = new Random();
                for (int k = 0x10; k < 0x20; k++)
                {
                    this.disableFramework[k] = (byte) random.Next(0xff);
                }
            }
            else
            {
                // Single-pass scheme: the 32-byte padding block is encrypted with splitSet, and
                // all 32 bytes are compared later.
                this.FindQueue(this.splitSet, 0, this.splitSet.Length);
                this.SaveActivator(this.generatorMask, 0, this.generatorMask.Length, this.disableFramework);
            }
        }

        /// <summary>
        /// Derives a per-object key from splitSet, the low 3 bytes of the first number, the low 2
        /// bytes of the second and optional extra bytes, hashed and cut to showAttribute bytes.
        /// Example: 0x123456 and 7 give 56 34 12 07 00. DisconnectXmlFile must have run first so
        /// that splitSet and showAttribute are set.
        /// </summary>
        protected byte[] SortConfig(int firstContainer, int activeAddress, byte[] userDataDisposed)
        {
            byte[] objectId = new byte[] { ((byte) firstContainer), ((byte) (firstContainer >> 8)), ((byte) (firstContainer >> 0x10)), ((byte) activeAddress), ((byte) (activeAddress >> 8)) };
            MemoryStream stream = new MemoryStream();
            stream.Write(this.splitSet, 0, this.splitSet.Length);
            stream.Write(objectId, 0, objectId.Length);
            if (userDataDisposed != null)
            {
                stream.Write(userDataDisposed, 0, userDataDisposed.Length);
            }
            byte[] hash = this.configMap.SaveActivator(stream.ToArray());
            byte[] objectKey = new byte[this.showAttribute];
            Array.Copy(hash, 0, objectKey, 0, this.showAttribute);
            return objectKey;
        }

        /// <summary>
        /// RC4-style key schedule: resets sortIcon to the identity permutation, then swaps its
        /// entries driven by key bytes read from offset activeAddress. The key cycles over
        /// userDataDisposed bytes, and because keyIndex is taken modulo that count, the count must
        /// be positive.
        /// </summary>
        protected void FindQueue(byte[] firstContainer, int activeAddress, int userDataDisposed)
        {
            int keyIndex = 0;
            int swapIndex = 0;
            for (int i = 0; i < 0x100; i++)
            {
                this.sortIcon[i] = (byte) i;
            }
            for (int j = 0; j < 0x100; j++)
            {
                int current = this.sortIcon[j];
                swapIndex = (((firstContainer[keyIndex + activeAddress] + current) + swapIndex) & 0xff);
                byte swap = this.sortIcon[j];
                this.sortIcon[j] = this.sortIcon[swapIndex];
                this.sortIcon[swapIndex] = swap;
                keyIndex = (keyIndex + 1) % userDataDisposed;
            }
        }

        /// <summary>
        /// RC4-style keystream: XORs userDataDisposed bytes of firstContainer, starting at
        /// activeAddress, into currentNode starting at 0. The counters restart at 0 on every call,
        /// but sortIcon carries over, so a call without a fresh FindQueue continues the keystream.
        /// Encrypting in place at offset 0 works because each byte is read before it is written.
        /// </summary>
        protected void SaveActivator(byte[] firstContainer, int activeAddress, int userDataDisposed, byte[] currentNode)
        {
            userDataDisposed += activeAddress;
            int index = 0;
            int swapIndex = 0;
            for (int i = activeAddress; i < userDataDisposed; i++)
            {
                index = (index + 1) & 0xff;
                swapIndex = (this.sortIcon[index] + swapIndex) & 0xff;
                byte swap = this.sortIcon[index];
                this.sortIcon[index] = this.sortIcon[swapIndex];
                this.sortIcon[swapIndex] = swap;
                currentNode[i - activeAddress] = (byte) (firstContainer[i] ^ this.sortIcon[(this.sortIcon[index] + this.sortIcon[swapIndex]) & 0xff]);
            }
        }

        /// <summary>
        /// Checks the first password against the stored entry in firstContainer. On the non-256
        /// paths it reruns the full derivation, with activeAddress as the second stored entry, and
        /// compares 32 bytes in the single-pass scheme or 16 bytes in the iterated one.
        /// </summary>
        internal bool IncreaseDevice(byte[] firstContainer, byte[] activeAddress)
        {
            bool valid = true;
            if (this.changeNetwork != 0x100)
            {
                this.DisconnectXmlFile(activeAddress);
                int count = ((this.changeNetwork == 0x28) && (this.addService != 3)) ? 0x20 : 0x10;
                for (int i = 0; i < count; i++)
                {
                    if (firstContainer[i] != this.disableFramework[i])
                    {
                        valid = false;
                        break;
                    }
                }
                return valid;
            }
            byte[] validationSalt = new byte[8];
            byte[] keySalt = new byte[8];
            // On the 256-bit path, bytes 32-39 of the entry hold the salt used in the hash and
            // bytes 40-47 hold the key salt; the entry must be at least 48 bytes long.
            Array.Copy(firstContainer, 0x20, validationSalt, 0, 8);
            Array.Copy(firstContainer, 0x28, keySalt, 0, 8);
            string password = this.attachNet ?? "";
            string prepared = NodeProvider.AddProcess(password);
            byte[] bytes = Encoding.UTF8.GetBytes(prepared);
            // The prepared UTF-8 password is cut to 127 bytes before the 8 salt bytes are
            // appended.
            int length = (bytes.Length > 0x7f) ? 0x7f : bytes.Length;
            byte[] input = new byte[length + 8];
            Array.Copy(bytes, 0, input, 0, length);
            Array.Copy(validationSalt, 0, input, length, 8);
            DirectorySerializer serializer = new DirectorySerializer();
            byte[] hash = serializer.Allocate(input);
            if (this.addService == 6)
            {
                if (length < bytes.Length)
                {
                    byte[] truncated = new byte[length];
                    Buffer.BlockCopy(bytes, 0, truncated, 0, length);
                    bytes = truncated;
                }
                // Variant 6 feeds the cut password and the first hash into ChangeVector with no
                // extra data.
                hash = this.ChangeVector(bytes, hash, null);
            }
            // Only the first 32 bytes are compared.
            for (int j = 0; j < 0x20; j++)
            {
                if (firstContainer[j] != hash[j])
                {
                    valid = false;
                    break;
                }
            }
            return valid;
        }

        /// <summary>
        /// Checks the second password against its stored entry in activeAddress.
        /// </summary>
        internal bool DisableAspect(byte[] firstContainer, byte[] activeAddress)
        {
            if (this.changeNetwork == 0x100)
            {
                byte[] validationSalt = new byte[8];
                byte[] keySalt = new byte[8];
                Array.Copy(activeAddress, 0x20, validationSalt, 0, 8);
                Array.Copy(activeAddress, 0x28, keySalt, 0, 8);
                string password = this.bookmarkNet ?? "";
                string prepared = NodeProvider.AddProcess(password);
                byte[] bytes = Encoding.UTF8.GetBytes(prepared);
                int length = (bytes.Length > 0x7f) ? 0x7f : bytes.Length;
                // On the 256-bit path the hash input is the cut password, the salt and then the
                // first 48 bytes of the first stored entry, so that entry must hold at least 48
                // bytes.
                byte[] input = new byte[(length + 8) + 0x30];
                Array.Copy(bytes, 0, input, 0, length);
                Array.Copy(validationSalt, 0, input, length, 8);
                Array.Copy(firstContainer, 0, input, length + 8, 0x30);
                DirectorySerializer serializer = new DirectorySerializer();
                byte[] hash = serializer.Allocate(input);
                if (this.addService == 6)
                {
                    // ChangeVector receives exactly 48 bytes of extra data, matching what went
                    // into the first hash.
                    if (firstContainer.Length > 0x30)
                    {
                        byte[] userEntry = new byte[0x30];
                        Buffer.BlockCopy(firstContainer, 0, userEntry, 0, 0x30);
                        firstContainer = userEntry;
                    }
                    if (length < bytes.Length)
                    {
                        byte[] truncated = new byte[length];
                        Buffer.BlockCopy(bytes, 0, truncated, 0, length);
                        bytes = truncated;
                    }
                    hash = this.ChangeVector(bytes, hash, firstContainer);
                }
                bool valid = true;
                for (int i = 0; i < 0x20; i++)
                {
                    if (activeAddress[i] != hash[i])
                    {
                        valid = false;
                        break;
                    }
                }
                return valid;
            }
            // The other paths recover a first password: they derive the key from the padded second
            // password as ReplaceTemplate does, then decrypt the stored entry activeAddress.
            this.configMap = new OptionsType();
            this.DeleteProject();
            byte[] ownerHash = this.configMap.SaveActivator(this.mergeQueue);
            if ((this.changeNetwork != 0x28) || (this.addService == 3))
            {
                for (int j = 0; j < 50; j++)
                {
                    ownerHash = this.configMap.SaveActivator(ownerHash);
                }
            }
            byte[] ownerKey = new byte[this.changeNetwork / 8];
            Array.Copy(ownerHash, 0, ownerKey, 0, ownerKey.Length);
            byte[] userPassword = new byte[0x20];
            if ((this.changeNetwork == 0x28) && (this.addService != 3))
            {
                // Single-pass scheme: one decryption with the plain key.
                this.FindQueue(ownerKey, 0, ownerKey.Length);
                this.SaveActivator(activeAddress, 0, activeAddress.Length, userPassword);
            }
            else
            {
                Array.Copy(activeAddress, 0, userPassword, 0, Math.Min(userPassword.Length, activeAddress.Length));
                // Iterated scheme: the passes run with XOR values 19 down to 0, the reverse of
                // ReplaceTemplate; pass 0 uses the unaltered key.
                for (int k = 0x13; k >= 0; k--)
                {
                    for (int m = 0; m < ownerKey.Length; m++)
                    {
                        ownerKey[m] = (byte) (ownerHash[m] ^ k);
                    }
                    this.FindQueue(ownerKey, 0, ownerKey.Length);
                    this.SaveActivator(userPassword, 0, userPassword.Length, userPassword);
                }
            }
            // Storing the result here makes the DisconnectXmlFile run inside IncreaseDevice pad
            // these bytes instead of the CleanPage bytes, so the second password succeeds only if
            // it yields a valid first password.
            this.suspendPartition = userPassword;
            return this.IncreaseDevice(firstContainer, activeAddress);
        }

        /// <summary>
        /// Iterative hash. Each round repeats password, current hash and optional extra bytes 64
        /// times, encrypts them with a cipher keyed by bytes 0-15 of the current hash with bytes
        /// 16-31 as IV, and hashes the result with one of three hash objects.
        /// </summary>
        protected byte[] ChangeVector(byte[] firstContainer, byte[] activeAddress, byte[] userDataDisposed)
        {
            DatabaseService[] hashes = new DatabaseService[3];
            hashes[0] = new DirectorySerializer();
            hashes[1] = new TemplateFactory(384);
            hashes[2] = new TemplateFactory(512);
            // 0x3bc0 is 15296 = 64 × 239, where 239 is the largest repeat: 127 password bytes, a
            // 64-byte hash and 48 extra bytes.
            byte[] buffer = new byte[0x3bc0];
            byte[] aesKey = new byte[0x10];
            byte[] iv = new byte[0x10];
            int offset = 0;
            int length = 0;
            byte[] encrypted = new byte[0x3bc0];
            int round = 0;
            // At least 64 rounds run. After that, the loop continues while the last encrypted byte
            // exceeds round - 32; at round 64, for example, a last byte of 32 or less stops it.
            while ((round < 0x40) || ((round - 0x20) < encrypted[length - 1]))
            {
                offset = 0;
                int repeat = 0;
                while (repeat < 0x40)
                {
                    Buffer.BlockCopy(firstContainer, 0, buffer, offset, firstContainer.Length);
                    offset += firstContainer.Length;
                    Buffer.BlockCopy(activeAddress, 0, buffer, offset, activeAddress.Length);
                    offset += activeAddress.Length;
                    if (userDataDisposed != null)
                    {
                        Buffer.BlockCopy(userDataDisposed, 0, buffer, offset, userDataDisposed.Length);
                        offset += userDataDisposed.Length;
                    }
                    repeat++;
                }
                length = offset;
                Buffer.BlockCopy(activeAddress, 0, aesKey, 0, 0x10);
                Buffer.BlockCopy(activeAddress, 0x10, iv, 0, 0x10);
                ToolbarQueue cipher = new ToolbarQueue();
                cipher.Join(true, iv, aesKey);
                offset = 0;
                // The length is 64 times the repeat size, so it is a multiple of 16 and the
                // 16-byte block loop ends exactly at the end.
                while (offset < length)
                {
                    cipher.DetachControl(buffer, offset, encrypted, offset);
                    offset += 0x10;
                }
                // The selector is the sum of the first 16 encrypted bytes mod 3; a sum of 100, for
                // example, picks hashes[1].
                int selector = 0;
                for (int i = 0; i < 0x10; i++)
                {
                    selector %= 3;
                    selector += encrypted[i] % 3;
                    selector %= 3;
                }
                activeAddress = hashes[selector].Allocate(encrypted, 0, length);
                round++;
            }
            // Longer outputs are cut to 32 bytes for the final result.
            if (activeAddress.Length > 0x20)
            {
                byte[] truncated = new byte[0x20];
                Buffer.BlockCopy(activeAddress, 0, truncated, 0, 0x20);
                activeAddress = truncated;
            }
            return activeAddress;
        }

        /// <summary>
        /// Byte data passes through unchanged in both directions; the stream overloads return null.
        /// </summary>
        internal override byte[] InsertProject(byte[] firstContainer, int activeAddress, int userDataDisposed)
        {
            return firstContainer;
        }

        internal override byte[] FindBuilder(byte[] firstContainer, int activeAddress, int userDataDisposed)
        {
            return firstContainer;
        }

        internal override Stream InsertProject(Stream firstContainer, int activeAddress, int userDataDisposed)
        {
            return null;
        }

        internal override Stream FindBuilder(Stream firstContainer, int activeAddress, int userDataDisposed)
        {
            return null;
        }

        /// <summary>
        /// Describes the settings as a dictionary: key length, both 32-byte entries and the flag
        /// word as a signed 32-bit number, e.g. 0xFFFFFFFC becomes -4.
        /// </summary>
        internal override ActivityAttribute DisposeActivator()
        {
            ActivityAttribute attribute = new ActivityAttribute();
            attribute[SolutionEventArgs.uriAvailable] = SolutionEventArgs.urlCache;
            attribute[SolutionEventArgs.rootLock] = new ConnectionLayout((double) this.changeNetwork);
            attribute[SolutionEventArgs.messageEnabled] = new ControlConverter(this.clearController);
            attribute[SolutionEventArgs.userDataAvailable] = new ControlConverter(this.disableFramework);
            attribute[SolutionEventArgs.windowDisposed] = new ConnectionLayout((double) ((int) this.BatchBuildDeployment));
            return attribute;
        }

        internal static DiskList DisconnectDirectory(QueueType firstContainer, byte[] activeAddress, string userDataDisposed)
        {
            byte[] userEntry;
            byte[] ownerEntry;
            byte[] firstExtra;
            byte[] secondExtra;
            byte[] thirdExtra;
            // With no description at all, a PathScope is returned instead.
            if (firstContainer == null)
            {
                return new PathScope();
            }
            CommandDictionary dictionary = ReplaceServer(firstContainer, activeAddress, userDataDisposed, out userEntry, out ownerEntry, out firstExtra, out secondExtra, out thirdExtra);
            // The first password is tried first; the second is tried only if that fails, and an
            // exception is thrown if neither matches.
            bool userValid = dictionary.IncreaseDevice(userEntry, ownerEntry);
            if (!userValid && !dictionary.DisableAspect(userEntry, ownerEntry))
            {
                throw new ActivityFactory(ImageOptionsAspectDesigner.BuildDomain(534184));
            }
            // On the 256-bit path, BitmapHelper receives which check passed, together with both
            // entries and the three extra values.
            if (dictionary.ChangeNetwork == 0x100)
            {
                (dictionary as BitmapHelper).JoinFile(userValid, userEntry, firstExtra, ownerEntry, secondExtra, thirdExtra);
            }
            return dictionary;
        }
    }
}
