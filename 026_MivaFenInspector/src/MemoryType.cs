/*
 * Derives and checks password-based document encryption keys. Padded user and owner password
 * bytes, the owner entry, the permission flags and the inherited currentName are hashed into a
 * document key (concealedData), and the user entry and the per-object keys both follow from it.
 * Constants throughout come from PaneManagerContextEditor.SaveLine, called the table below.
 * ViewPane drives a check: ListControl builds the handler, BatchBuildNetwork tests the user
 * password, and on failure AddStub tests the owner password. FreeView runs AddAspect,
 * TestSelection, DeployNode and QuoteWindow in that order over shared buffers, and AttachBitmap
 * needs their outputs. PublishPane and ResolveImage share the idAvailable swap table and run as a
 * pair for each key.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
namespace MivaFen.Inspector
{
    public abstract partial class MemoryType : QueueDictionary
    {
        /// <summary>
        /// Backs SaveDevice. DeployNode compares its 0/1 value with a table value to decide whether
        /// four fixed bytes join the key hash input, and the SaveDevice setter may adjust
        /// encryptionLevel whenever this flag changes.
        /// </summary>
        private bool encryptMetadata;
        /// <summary>
        /// User password string, read by BatchBuildNetwork on the SHA-256 path; the ExtractStub
        /// setter keeps decodedPassword in step with it.
        /// </summary>
        private string password;
        /// <summary>
        /// Holds the owner password string, set through AttachCommand. AddAspect pads its bytes
        /// into salt, and AddStub prepares it for the SHA-256 owner check.
        /// </summary>
        private string length;
        /// <summary>
        /// Selects the derivation path and sizes the keys. One table value sends BatchBuildNetwork
        /// and AddStub down the SHA-256 path; elsewhere it is divided by a table divisor to give
        /// the byte length of concealedData and the round keys.
        /// </summary>
        private int encryptionLevel;
        /// <summary>
        /// Revision value, exposed as TestOutline. It switches on the extra hashing and keystream
        /// rounds and the DetachClient hardening.
        /// </summary>
        private int revisionNumber;
        private bool ownerValidationSalt;
        /// <summary>
        /// Permission bits. Each Boolean property below tests and changes one table-given mask in
        /// it. DeployNode folds its low bytes into the key hash, and DetachRegistry writes it out
        /// as an int.
        /// </summary>
        private long initializedFlag;
        /// <summary>
        /// Fixed padding bytes loaded in the constructor. AddAspect uses them to top up short
        /// passwords, and QuoteWindow hashes or encrypts them.
        /// </summary>
        private byte[] ivData;
        /// <summary>
        /// Swap table shared by two methods. PublishPane rebuilds it from a key, and ResolveImage
        /// keeps permuting it while producing keystream, so the two are called in that order for
        /// each key.
        /// </summary>
        protected byte[] idAvailable;
        /// <summary>
        /// Document key produced by DeployNode. QuoteWindow keys the user-entry encryption with it,
        /// and AttachBitmap extends it into per-object keys. It stays null until FreeView has run.
        /// </summary>
        private byte[] concealedData;
        /// <summary>
        /// Per-object key length, set at the end of FreeView; it stays zero until then.
        /// </summary>
        private int lenV2B;
        /// <summary>
        /// Hasher used by every derivation step. FreeView and the non-SHA branch of AddStub replace
        /// it with a fresh instance before use.
        /// </summary>
        internal Md5 md5;
        /// <summary>
        /// Bytes of the user password. The ExtractStub setter fills it from password. AddStub
        /// overwrites it with the bytes it recovers from the owner entry, so the next FreeView pads
        /// those bytes instead.
        /// </summary>
        private byte[] decodedPassword;
        /// <summary>
        /// Owner entry. TestSelection either computes it from the padded passwords or copies the
        /// caller's stored value in; DeployNode hashes it and DetachRegistry publishes it.
        /// </summary>
        protected byte[] reasonPosition;
        /// <summary>
        /// Padded owner-password buffer filled by AddAspect. TestSelection and AddStub hash it to
        /// get the owner-entry key.
        /// </summary>
        private byte[] salt;
        /// <summary>
        /// User entry computed by QuoteWindow. BatchBuildNetwork compares its leading bytes with
        /// the stored entry, and DetachRegistry publishes it.
        /// </summary>
        protected byte[] currentCategory;
        /// <summary>
        /// Padded user-password buffer filled by AddAspect. DeployNode hashes it first, and
        /// TestSelection encrypts it into the owner entry.
        /// </summary>
        private byte[] secretKey;

        #region Public

        /// <summary>
        /// Allocates every working buffer at its table-given size and sets the default level, flags
        /// and metadata choice. Both password strings start null, so AddAspect pads from ivData
        /// alone until they are set.
        /// </summary>
        public MemoryType()
        {
            // The padding array is filled by ToggleDatabase before it is stored as ivData.
            byte[] padding = new byte[PaneManagerContextEditor.SaveLine(1688132)];
            PaneManagerContextEditor.ToggleDatabase(padding, 1688136);
            this.ivData = padding;
            this.idAvailable = new byte[PaneManagerContextEditor.SaveLine(1688169)];
            this.reasonPosition = new byte[PaneManagerContextEditor.SaveLine(1688173)];
            this.salt = new byte[PaneManagerContextEditor.SaveLine(1688177)];
            this.currentCategory = new byte[PaneManagerContextEditor.SaveLine(1688181)];
            this.secretKey = new byte[PaneManagerContextEditor.SaveLine(1688185)];

            // Casting to uint before widening to long zero-extends the value. A table value of -4
            // becomes 4294967292 rather than -4, so the upper 32 bits of the flags start clear.
            this.initializedFlag = (uint)PaneManagerContextEditor.SaveLine(1688189);
            this.password = null;
            this.length = null;
            this.encryptionLevel = PaneManagerContextEditor.SaveLine(1688193);
            this.encryptMetadata = PaneManagerContextEditor.SaveLine(1688197) != 0;
        }

        public Boolean SaveDevice
        {
            get { return this.encryptMetadata; }
            set
            {
                this.encryptMetadata = value;

                // After the flag changes, encryptionLevel may be forced to a table value. When the
                // flag is set, this happens only if the current level is below a table threshold;
                // when it is cleared, only if a table switch is non-zero.
                if (!this.encryptMetadata ? PaneManagerContextEditor.SaveLine(1686732) != 0 : this.encryptionLevel < PaneManagerContextEditor.SaveLine(1686728))
                {
                    this.encryptionLevel = PaneManagerContextEditor.SaveLine(1686736);
                }
            }
        }

        public String ExtractStub
        {
            get { return this.password; }
            set
            {
                this.password = value;
                // DetachStore turns the string into the bytes that AddAspect copies. Assigning
                // null clears those bytes, so AddAspect falls back to pure padding.
                this.decodedPassword = this.password != null ? TreeNodeQueue.AddAssembly.DetachStore(this.password) : null;
            }
        }

        public String AttachCommand
        {
            get { return this.length; }
            set { this.length = value; }
        }

        public virtual int EditBuilder
        {
            get { return this.encryptionLevel; }
            set 
            {
                this.encryptionLevel = value;
            }
        }

        public Boolean FormatTeltanex
        {
            // A flag reads true when masking with one table value gives a second table value. The
            // setter ORs in one table mask and ANDs with another; the seven properties below
            // repeat this pattern with their own masks.
            get { return (this.initializedFlag & PaneManagerContextEditor.SaveLine(1686740)) == PaneManagerContextEditor.SaveLine(1686744); }
            set
            {
                if (value)
                {
                    this.initializedFlag |= PaneManagerContextEditor.SaveLine(1686748);
                }
                else
                {
                    this.initializedFlag &= PaneManagerContextEditor.SaveLine(1686752);
                }
            }
        }

        public Boolean LoadCommand
        {
            get { return (this.initializedFlag & PaneManagerContextEditor.SaveLine(1686756)) == PaneManagerContextEditor.SaveLine(1686760); }
            set
            {
                if (value)
                {
                    this.initializedFlag |= PaneManagerContextEditor.SaveLine(1686764);
                }
                else
                {
                    this.initializedFlag &= PaneManagerContextEditor.SaveLine(1686768);
                }
            }
        }

        public Boolean IncreaseDockingPane
        {
            get { return (this.initializedFlag & PaneManagerContextEditor.SaveLine(1686772)) == PaneManagerContextEditor.SaveLine(1686776); }
            set
            {
                if (value)
                {
                    this.initializedFlag |= PaneManagerContextEditor.SaveLine(1686780);
                }
                else
                {
                    this.initializedFlag &= PaneManagerContextEditor.SaveLine(1686784);
                }
            }
        }

        public Boolean CheckAddin
        {
            get { return (this.initializedFlag & PaneManagerContextEditor.SaveLine(1686788)) == PaneManagerContextEditor.SaveLine(1686792); }
            set
            {
                if (value)
                {
                    this.initializedFlag |= PaneManagerContextEditor.SaveLine(1686796);
                }
                else
                {
                    this.initializedFlag &= PaneManagerContextEditor.SaveLine(1686800);
                }
            }
        }

        public Boolean NavigateAssembly
        {
            get { return (this.initializedFlag & PaneManagerContextEditor.SaveLine(1686804)) == PaneManagerContextEditor.SaveLine(1686808); }
            set
            {
                if (value)
                {
                    this.initializedFlag |= PaneManagerContextEditor.SaveLine(1686812);
                }
                else
                {
                    this.initializedFlag &= PaneManagerContextEditor.SaveLine(1686816);
                }
            }
        }

        public Boolean FreeActivator
        {
            get { return (this.initializedFlag & PaneManagerContextEditor.SaveLine(1686820)) == PaneManagerContextEditor.SaveLine(1686824); }
            set
            {
                if (value)
                {
                    this.initializedFlag |= PaneManagerContextEditor.SaveLine(1686828);
                }
                else
                {
                    this.initializedFlag &= PaneManagerContextEditor.SaveLine(1686832);
                }
            }
        }

        public Boolean ExtractTemplate
        {
            get { return (this.initializedFlag & PaneManagerContextEditor.SaveLine(1686836)) == PaneManagerContextEditor.SaveLine(1686840); }
            set
            {
                if (value)
                {
                    this.initializedFlag |= PaneManagerContextEditor.SaveLine(1686844);
                }
                else
                {
                    this.initializedFlag &= PaneManagerContextEditor.SaveLine(1686848);
                }
            }
        }

        public Boolean OpenQueue
        {
            get { return (this.initializedFlag & PaneManagerContextEditor.SaveLine(1686852)) == PaneManagerContextEditor.SaveLine(1686856); }
            set
            {
                if (value)
                {
                    this.initializedFlag |= PaneManagerContextEditor.SaveLine(1686860);
                }
                else
                {
                    this.initializedFlag &= PaneManagerContextEditor.SaveLine(1686864);
                }
            }
        }

        #endregion


        #region Internal

        internal int TestOutline
        {
            get { return this.revisionNumber; }
            set { this.revisionNumber = value; }
        }

        internal bool ExtractOutline
        {
            get { return this.ownerValidationSalt; }
            set { this.ownerValidationSalt = value; }
        }

        /// <summary>
        /// Raw view of initializedFlag; DeployNode reads the flags through this property.
        /// </summary>
        internal long ExitImage
        {
            get { return this.initializedFlag; }
            set { this.initializedFlag = value; }
        }

        /// <summary>
        /// Derives every key from the stored passwords alone. A null owner entry makes
        /// TestSelection compute reasonPosition instead of copying one in.
        /// </summary>
        internal override void ResolveNetwork()
        {
            this.FreeView(null);
        }

        /// <summary>
        /// Order matters: AddAspect fills the padded password buffers, TestSelection fills
        /// reasonPosition, DeployNode hashes both into concealedData, and QuoteWindow derives
        /// currentCategory from concealedData. A new md5 is created first so no earlier hash
        /// state carries over.
        /// </summary>
        internal virtual void FreeView(byte[] ownerEntry)
        {
            this.md5 = new Md5();
            this.AddAspect();
            this.TestSelection(ownerEntry);
            this.DeployNode();
            this.QuoteWindow();
            // One level gets a fixed per-object key length from the table.
            if (this.encryptionLevel == PaneManagerContextEditor.SaveLine(1686868))
            {
                this.lenV2B = PaneManagerContextEditor.SaveLine(1686872);
            }
            else
            {
                // Otherwise the per-object key length grows with the level: the level divided by
                // one table value, plus another table value, capped by a third.
                this.lenV2B = System.Math.Min((this.encryptionLevel / PaneManagerContextEditor.SaveLine(1686876)) + PaneManagerContextEditor.SaveLine(1686880), PaneManagerContextEditor.SaveLine(1686884));
            }
        }

        /// <summary>
        /// Fills the two padded buffers, secretKey from the user password bytes and salt from the
        /// owner password bytes. Each takes at most a table-given number of password bytes and tops
        /// up the rest from the start of ivData.
        /// </summary>
        private void AddAspect()
        {
            if (this.decodedPassword == null)
            {
                // With no user password, secretKey is a straight copy of the table-given run of
                // ivData.
                Array.Copy(this.ivData, PaneManagerContextEditor.SaveLine(1686888), this.secretKey, PaneManagerContextEditor.SaveLine(1686892), PaneManagerContextEditor.SaveLine(1686896));
            }
            else
            {
                // Copies at most the table length of password bytes. Longer passwords are cut, and
                // shorter ones are topped up just below with leading ivData bytes.
                Array.Copy(this.decodedPassword, PaneManagerContextEditor.SaveLine(1686900), this.secretKey, PaneManagerContextEditor.SaveLine(1686904), System.Math.Min(this.decodedPassword.Length, PaneManagerContextEditor.SaveLine(1686908)));
                if (this.decodedPassword.Length < PaneManagerContextEditor.SaveLine(1686912))
                {
                    Array.Copy(this.ivData, PaneManagerContextEditor.SaveLine(1686916), this.secretKey, this.password.Length, PaneManagerContextEditor.SaveLine(1686920) - this.decodedPassword.Length);
                }
            }

            byte[] ownerPasswordBytes = this.length == null ? null : TreeNodeQueue.AddAssembly.DetachStore(this.length);
            // The padding-only branch is taken when the owner bytes have a table-given length or,
            // for a null owner string, when a table switch is set.
            if (ownerPasswordBytes == null ? PaneManagerContextEditor.SaveLine(1686928) != 0 : ownerPasswordBytes.Length == PaneManagerContextEditor.SaveLine(1686924))
            {
                Array.Copy(this.ivData, PaneManagerContextEditor.SaveLine(1686932), this.salt, PaneManagerContextEditor.SaveLine(1686936), PaneManagerContextEditor.SaveLine(1686940));
            }
            else
            {
                // Same truncate-and-pad scheme as for secretKey, here filling salt from the owner
                // bytes.
                Array.Copy(ownerPasswordBytes, PaneManagerContextEditor.SaveLine(1686944), this.salt, PaneManagerContextEditor.SaveLine(1686948), System.Math.Min(ownerPasswordBytes.Length, PaneManagerContextEditor.SaveLine(1686952)));
                if (this.length.Length < PaneManagerContextEditor.SaveLine(1686956))
                {
                    Array.Copy(this.ivData, PaneManagerContextEditor.SaveLine(1686960), this.salt, this.length.Length, PaneManagerContextEditor.SaveLine(1686964) - this.length.Length);
                }
            }
        }

        /// <summary>
        /// Builds the document key by hashing, in order, the padded user password, the owner entry,
        /// the flag bytes, currentName when present and an optional four-byte marker. Optional
        /// extra rounds follow, and the result is truncated to the level-derived length.
        /// </summary>
        private void DeployNode()
        {
            // The key length in bytes is the level divided by a table divisor. concealedData is
            // reallocated at that size on every call.
            int length = this.encryptionLevel / PaneManagerContextEditor.SaveLine(1686968);
            this.concealedData = new byte[length];

            MemoryStream stream = new MemoryStream();
            stream.Write(this.secretKey, PaneManagerContextEditor.SaveLine(1686972), this.secretKey.Length);
            stream.Write(this.reasonPosition, PaneManagerContextEditor.SaveLine(1686976), this.reasonPosition.Length);

            // Only the flag bytes picked out by the table indices and shifts reach the hash; any
            // higher bits of the flags do not.
            long l = this.ExitImage;
            byte[] permissionBytes = new byte[PaneManagerContextEditor.SaveLine(1686980)];
            permissionBytes[PaneManagerContextEditor.SaveLine(1686984)] = (byte)l;
            permissionBytes[PaneManagerContextEditor.SaveLine(1686988)] = (byte)(l >> PaneManagerContextEditor.SaveLine(1686992));
            permissionBytes[PaneManagerContextEditor.SaveLine(1686996)] = (byte)(l >> PaneManagerContextEditor.SaveLine(1687000));
            permissionBytes[PaneManagerContextEditor.SaveLine(1687004)] = (byte)(l >> PaneManagerContextEditor.SaveLine(1687008));

            stream.Write(permissionBytes, PaneManagerContextEditor.SaveLine(1687012), PaneManagerContextEditor.SaveLine(1687016));

            // currentName, inherited from QueueDictionary, joins the hash only when it is set.
            if (this.currentName != null)
            {
                stream.Write(this.currentName, PaneManagerContextEditor.SaveLine(1687020), this.currentName.Length);
            }

            // Four table-given bytes are appended when the metadata flag, taken as 0 or 1, equals
            // the table value. Changing SaveDevice therefore changes the derived document key.
            if ((this.encryptMetadata ? 1 : 0) == PaneManagerContextEditor.SaveLine(1687024))
            {
                stream.WriteByte((byte)PaneManagerContextEditor.SaveLine(1687028));
                stream.WriteByte((byte)PaneManagerContextEditor.SaveLine(1687032));
                stream.WriteByte((byte)PaneManagerContextEditor.SaveLine(1687036));
                stream.WriteByte((byte)PaneManagerContextEditor.SaveLine(1687040));
            }

            byte[] hash = this.md5.ComputeHash(stream.ToArray());

            // When the level differs from one table value, a table switch decides; otherwise the
            // revision must match. Only then do the extra rounds run.
            if (this.encryptionLevel != PaneManagerContextEditor.SaveLine(1687044) ? PaneManagerContextEditor.SaveLine(1687052) != 0 : this.revisionNumber == PaneManagerContextEditor.SaveLine(1687048))
            {
                for (int i = PaneManagerContextEditor.SaveLine(1687056); i < PaneManagerContextEditor.SaveLine(1687068); i += PaneManagerContextEditor.SaveLine(1687064))
                {
                    // Each round hashes only the first length bytes of the previous digest, so the
                    // rounds work on exactly the part that becomes the key.
                    hash = this.md5.ComputeHash(hash, PaneManagerContextEditor.SaveLine(1687060), length);
                    this.md5.Reset();
                }
            }

            // Truncates the digest to the key length. Array.Copy throws if the level asks for more
            // bytes than the digest holds.
            Array.Copy(hash, PaneManagerContextEditor.SaveLine(1687072), this.concealedData, PaneManagerContextEditor.SaveLine(1687076), this.concealedData.Length);
        }

        /// <summary>
        /// Sets reasonPosition. With no stored entry, it hashes the padded owner password,
        /// truncates the digest to a key and encrypts the padded user password with that key;
        /// optional XOR-keyed rounds then re-encrypt the result.
        /// </summary>
        private void TestSelection(byte[] ownerEntry)
        {
            if (ownerEntry == null)
            {
                byte[] dataVerify = this.md5.ComputeHash(this.salt);

                if (this.encryptionLevel != PaneManagerContextEditor.SaveLine(1687080) ? PaneManagerContextEditor.SaveLine(1687088) != 0 : this.revisionNumber == PaneManagerContextEditor.SaveLine(1687084))
                {
                    for (int i = PaneManagerContextEditor.SaveLine(1687092); i < PaneManagerContextEditor.SaveLine(1687100); i += PaneManagerContextEditor.SaveLine(1687096))
                    {
                        dataVerify = this.md5.ComputeHash(dataVerify);
                    }
                }

                // The round key is the first bytes of the owner digest, the level divided by a
                // table divisor of them. dataVerify must be at least that long.
                byte[] key = new byte[this.encryptionLevel / PaneManagerContextEditor.SaveLine(1687104)];

                Array.Copy(dataVerify, PaneManagerContextEditor.SaveLine(1687108), key, PaneManagerContextEditor.SaveLine(1687112), key.Length);

                this.PublishPane(key, PaneManagerContextEditor.SaveLine(1687116), key.Length);

                // Encrypts the padded user password into reasonPosition, reading
                // reasonPosition.Length bytes from the start of secretKey.
                this.ResolveImage(this.secretKey, PaneManagerContextEditor.SaveLine(1687120), this.reasonPosition.Length, this.reasonPosition);

                if (this.encryptionLevel != PaneManagerContextEditor.SaveLine(1687124) ? PaneManagerContextEditor.SaveLine(1687132) != 0 : this.revisionNumber == PaneManagerContextEditor.SaveLine(1687128))
                {
                    for (int i = PaneManagerContextEditor.SaveLine(1687136); i < PaneManagerContextEditor.SaveLine(1687160); i += PaneManagerContextEditor.SaveLine(1687156))
                    {
                        for (int j = PaneManagerContextEditor.SaveLine(1687140); j < key.Length; j += PaneManagerContextEditor.SaveLine(1687144))
                        {
                            // Each round key is rebuilt from the original digest XOR the round
                            // index, not from the previous round's key. Round k therefore uses
                            // digest ^ k.
                            key[j] = (byte)(dataVerify[j] ^ i);
                        }

                        this.PublishPane(key, PaneManagerContextEditor.SaveLine(1687148), key.Length);
                        // Input and output are the same array at offset 0. Each byte is read
                        // before it is overwritten, so the encryption works in place.
                        this.ResolveImage(this.reasonPosition, PaneManagerContextEditor.SaveLine(1687152), this.reasonPosition.Length, this.reasonPosition);
                    }
                }
            }
            else
            {
                // With a stored owner entry nothing is computed and its bytes are copied in. When
                // the entry is shorter than reasonPosition, the remaining bytes keep their earlier
                // values.
                Array.Copy(ownerEntry, PaneManagerContextEditor.SaveLine(1687164), this.reasonPosition, PaneManagerContextEditor.SaveLine(1687168), System.Math.Min(this.reasonPosition.Length, ownerEntry.Length));
            }
        }

        /// <summary>
        /// Produces the user entry in currentCategory, using one of two schemes. One hashes ivData
        /// with currentName, encrypts the result under the document key and applies XOR-keyed
        /// rounds before adding random bytes; the other encrypts ivData directly.
        /// </summary>
        private void QuoteWindow()
        {
            if (this.encryptionLevel != PaneManagerContextEditor.SaveLine(1687172) ? PaneManagerContextEditor.SaveLine(1687180) != 0 : this.revisionNumber == PaneManagerContextEditor.SaveLine(1687176))
            {
                MemoryStream stream = new MemoryStream();
                // Hashes the padding plus currentName when it is set. The first table-given digest
                // bytes seed currentCategory.
                stream.Write(this.ivData, PaneManagerContextEditor.SaveLine(1687184), this.ivData.Length);
                if (this.currentName != null)
                {
                    stream.Write(this.currentName, PaneManagerContextEditor.SaveLine(1687188), this.currentName.Length);
                }

                byte[] hash = this.md5.ComputeHash(stream.ToArray());
                Array.Copy(hash, PaneManagerContextEditor.SaveLine(1687192), this.currentCategory, PaneManagerContextEditor.SaveLine(1687196), PaneManagerContextEditor.SaveLine(1687200));
                
                // The document key schedules the swap table, and the seed is then encrypted in
                // place.
                this.PublishPane(this.concealedData, PaneManagerContextEditor.SaveLine(1687204), this.concealedData.Length);

                this.ResolveImage(this.currentCategory, PaneManagerContextEditor.SaveLine(1687208), this.currentCategory.Length, this.currentCategory);

                for (int i = PaneManagerContextEditor.SaveLine(1687212); i < PaneManagerContextEditor.SaveLine(1687240); i += PaneManagerContextEditor.SaveLine(1687236))
                {
                    for (int j = PaneManagerContextEditor.SaveLine(1687216); j < this.concealedData.Length; j += PaneManagerContextEditor.SaveLine(1687220))
                    {
                        // The digest array is reused as the round key buffer. Its first
                        // concealedData.Length bytes become the document key XOR the round index,
                        // so the digest must be at least that long.
                        hash[j] = (byte)(this.concealedData[j] ^ i);
                    }

                    this.PublishPane(hash, PaneManagerContextEditor.SaveLine(1687224), this.concealedData.Length);
                    // Each round re-encrypts only a table-given count of leading currentCategory
                    // bytes.
                    this.ResolveImage(this.currentCategory, PaneManagerContextEditor.SaveLine(1687228), PaneManagerContextEditor.SaveLine(1687232), this.currentCategory);
                }

                // A table-given index range of currentCategory is then overwritten with platform
                // random values. Two derivations with identical inputs therefore differ there.
                using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
                {
                    byte[] randomBytes = new byte[4];
                    for (int i = PaneManagerContextEditor.SaveLine(1687244); i < PaneManagerContextEditor.SaveLine(1687256); i += PaneManagerContextEditor.SaveLine(1687252))
                    {
                        generator.GetBytes(randomBytes);
                        // BitConverter reads the four random bytes in platform byte order. The
                        // remainder by a table value bounds each stored byte.
                        this.currentCategory[i] = (byte)(BitConverter.ToUInt32(randomBytes, 0) % (uint)PaneManagerContextEditor.SaveLine(1687248));
                    }
                }
            }
            else
            {
                // This path encrypts the whole padding block with the document key straight into
                // currentCategory, with no hashing and no randomness.
                this.PublishPane(this.concealedData, PaneManagerContextEditor.SaveLine(1687260), this.concealedData.Length);
                this.ResolveImage(this.ivData, PaneManagerContextEditor.SaveLine(1687264), this.ivData.Length, this.currentCategory);
            }
        }

        /// <summary>
        /// Builds a per-object key. It hashes the document key, the low bytes of the object and
        /// generation numbers and optional data, then keeps the first lenV2B bytes of the digest.
        /// </summary>
        protected byte[] AttachBitmap(int objectNumber, int generationNumber, byte[] data)
        {
            byte[] extra = new byte[PaneManagerContextEditor.SaveLine(1687268)];
            // Only the low bytes selected by the table indices and shifts are used; the byte casts
            // drop the higher bits.
            extra[PaneManagerContextEditor.SaveLine(1687272)] = (byte)objectNumber;
            extra[PaneManagerContextEditor.SaveLine(1687276)] = (byte)(objectNumber >> PaneManagerContextEditor.SaveLine(1687280));
            extra[PaneManagerContextEditor.SaveLine(1687284)] = (byte)(objectNumber >> PaneManagerContextEditor.SaveLine(1687288));
            extra[PaneManagerContextEditor.SaveLine(1687292)] = (byte)generationNumber;
            extra[PaneManagerContextEditor.SaveLine(1687296)] = (byte)(generationNumber >> PaneManagerContextEditor.SaveLine(1687300));

            MemoryStream stream = new MemoryStream();
            // concealedData must already exist, so FreeView has to run first; MemoryStream.Write
            // throws on a null array.
            stream.Write(this.concealedData, PaneManagerContextEditor.SaveLine(1687304), this.concealedData.Length);
            stream.Write(extra, PaneManagerContextEditor.SaveLine(1687308), extra.Length);

            if (data != null)
            {
                // Optional extra bytes follow; passing null adds nothing.
                stream.Write(data, PaneManagerContextEditor.SaveLine(1687312), data.Length);
            }

            byte[] data_out = this.md5.ComputeHash(stream.ToArray());
            byte[] key = new byte[this.lenV2B];

            Array.Copy(data_out, PaneManagerContextEditor.SaveLine(1687316), key, PaneManagerContextEditor.SaveLine(1687320), this.lenV2B);

            return key;
        }

        /// <summary>
        /// Rebuilds idAvailable from a key. It first writes the identity permutation, then makes
        /// one pass of swaps in which each position trades places with one chosen by the running
        /// sum of key byte, table entry and previous choice.
        /// </summary>
        protected void PublishPane(byte[] data, int offset, int num)
        {
            int counter = PaneManagerContextEditor.SaveLine(1687324);
            int i = PaneManagerContextEditor.SaveLine(1687328);

            for (int c = PaneManagerContextEditor.SaveLine(1687332); c < PaneManagerContextEditor.SaveLine(1687340); c += PaneManagerContextEditor.SaveLine(1687336))
            {
                this.idAvailable[c] = (byte)c;
            }

            for (int c = PaneManagerContextEditor.SaveLine(1687344); c < PaneManagerContextEditor.SaveLine(1687360); c += PaneManagerContextEditor.SaveLine(1687356))
            {
                // + binds tighter than &, so the whole sum is masked to a table index, not just i.
                // The key is read from offset and wraps through counter: with num = 2, the key
                // bytes used run 0, 1, 0, 1 and so on.
                i = data[counter + offset] + this.idAvailable[c] + i & PaneManagerContextEditor.SaveLine(1687348);
                
                byte swap = this.idAvailable[c];
                this.idAvailable[c] = this.idAvailable[i];
                this.idAvailable[i] = swap;
                // num must be positive, because a zero key length makes % throw
                // DivideByZeroException.
                counter = (counter + PaneManagerContextEditor.SaveLine(1687352)) % num;
            }
        }

        /// <summary>
        /// XORs num bytes of data, starting at offset, with keystream drawn from idAvailable,
        /// writing the results to lastPropStore from index 0. index and i restart from table values
        /// on every call, but the table stays permuted, so a second call without PublishPane yields
        /// a different stream.
        /// </summary>
        protected void ResolveImage(byte[] data, int offset, int num, byte[] lastPropStore)
        {
            // num becomes the end index, so data must hold offset + num bytes and lastPropStore at
            // least num bytes.
            num += offset;
            int index = PaneManagerContextEditor.SaveLine(1687364);

            int i = PaneManagerContextEditor.SaveLine(1687368);

            for (int c = offset; c < num; c += PaneManagerContextEditor.SaveLine(1687388))
            {
                // Advances index and wraps it with the mask; the second index then accumulates the
                // entry found at index.
                index = index + PaneManagerContextEditor.SaveLine(1687372) & PaneManagerContextEditor.SaveLine(1687376);
                i = this.idAvailable[index] + i & PaneManagerContextEditor.SaveLine(1687380);

                byte temp = this.idAvailable[index];
                this.idAvailable[index] = this.idAvailable[i];
                this.idAvailable[i] = temp;

                // The keystream byte is the table entry at the masked sum of the two swapped
                // entries. Because XOR is its own inverse, running the same key schedule over the
                // output restores the input.
                lastPropStore[c - offset] = (byte)(data[c] ^ this.idAvailable[this.idAvailable[index] + this.idAvailable[i] & PaneManagerContextEditor.SaveLine(1687384)]);
            }
        }

        /// <summary>
        /// Checks the user password against the stored user entry. On the SHA-256 level this is a
        /// salted digest comparison; otherwise the whole key derivation is rerun with the stored
        /// owner entry and the resulting user entry is compared.
        /// </summary>
        internal bool BatchBuildNetwork(byte[] userEntry, byte[] ownerEntry)
        {
            // result starts from a table value and is changed only at the first byte that meets
            // the stop test below.
            bool result = PaneManagerContextEditor.SaveLine(1687392) != 0;

            if (this.encryptionLevel == PaneManagerContextEditor.SaveLine(1687396))
            {
                // The validation salt is taken from a table-given slice of the stored user entry
                // and joined with the password for hashing.
                byte[] validationSalt = new byte[PaneManagerContextEditor.SaveLine(1687400)];
                byte[] keySalt = new byte[PaneManagerContextEditor.SaveLine(1687404)];

                Array.Copy(userEntry, PaneManagerContextEditor.SaveLine(1687408), validationSalt, PaneManagerContextEditor.SaveLine(1687412), PaneManagerContextEditor.SaveLine(1687416));
                Array.Copy(userEntry, PaneManagerContextEditor.SaveLine(1687420), keySalt, PaneManagerContextEditor.SaveLine(1687424), PaneManagerContextEditor.SaveLine(1687428));

                // A null user password is checked as the empty string. SaslPrep.Prepare then
                // prepares it before UTF-8 encoding.
                string userPassword = this.password ?? "";
                string preparedPassword = MivaFen.NetCore.SaslPrep.Prepare(userPassword);
                byte[] passwordBytes = System.Text.Encoding.UTF8.GetBytes(preparedPassword);

                // Passwords longer than the table cap contribute only their first m bytes; shorter
                // ones are used whole.
                int m = passwordBytes.Length > PaneManagerContextEditor.SaveLine(1687432) ? PaneManagerContextEditor.SaveLine(1687436) : passwordBytes.Length;

                byte[] input = new byte[m + PaneManagerContextEditor.SaveLine(1687440)];

                Array.Copy(passwordBytes, PaneManagerContextEditor.SaveLine(1687444), input, PaneManagerContextEditor.SaveLine(1687448), m);
                Array.Copy(validationSalt, PaneManagerContextEditor.SaveLine(1687452), input, m, PaneManagerContextEditor.SaveLine(1687456));

                MivaFen.NetCore.Sha256Digest sha = new MivaFen.NetCore.Sha256Digest();

                byte[] hash = sha.ComputeHash(input);

                // For the matching revision, DetachClient hardens the SHA-256 digest. The password
                // is trimmed to m bytes first because DetachClient copies the whole array.
                if (this.revisionNumber == PaneManagerContextEditor.SaveLine(1687460))
                {
                    if (m < passwordBytes.Length)
                    {
                        byte[] normalizedPassword = new byte[m];
                        System.Buffer.BlockCopy(passwordBytes, PaneManagerContextEditor.SaveLine(1687464), normalizedPassword, PaneManagerContextEditor.SaveLine(1687468), m);
                        passwordBytes = normalizedPassword;
                    }
                    hash = this.DetachClient(passwordBytes, hash, null);
                }

                // Compares a table-given count of leading bytes. The loop stops at the first byte
                // whose equality result equals the table value and records the other result.
                for (int i = PaneManagerContextEditor.SaveLine(1687472); i < PaneManagerContextEditor.SaveLine(1687488); i += PaneManagerContextEditor.SaveLine(1687484))
                {
                    if ((userEntry[i] == hash[i] ? 1 : 0) == PaneManagerContextEditor.SaveLine(1687476))
                    {
                        result = PaneManagerContextEditor.SaveLine(1687480) != 0;
                        break;
                    }
                }
            }
            else
            {
                // Rederives everything using the stored owner entry, so TestSelection just copies
                // it in and QuoteWindow produces the user entry this password implies. As a side
                // effect, concealedData and lenV2B now belong to this password and are ready for
                // AttachBitmap.
                this.FreeView(ownerEntry);
                // How many leading bytes are compared depends on the level and revision; one
                // combination uses a different count from the rest.
                int num = this.encryptionLevel == PaneManagerContextEditor.SaveLine(1687492) && this.revisionNumber != PaneManagerContextEditor.SaveLine(1687496) ? PaneManagerContextEditor.SaveLine(1687500) : PaneManagerContextEditor.SaveLine(1687504);

                for (int i = PaneManagerContextEditor.SaveLine(1687508); i < num; i += PaneManagerContextEditor.SaveLine(1687520))
                {
                    if ((userEntry[i] == this.currentCategory[i] ? 1 : 0) == PaneManagerContextEditor.SaveLine(1687512))
                    {
                        result = PaneManagerContextEditor.SaveLine(1687516) != 0;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Checks the owner password. On the SHA-256 level it hashes the password with salt and
        /// user-entry bytes and compares the result to the owner entry. Otherwise it recovers user
        /// password bytes from the owner entry and passes them to the user check.
        /// </summary>
        internal bool AddStub(byte[] userEntry, byte[] ownerEntry)
        {
            if (this.encryptionLevel == PaneManagerContextEditor.SaveLine(1687524))
            {
                byte[] validationSalt = new byte[PaneManagerContextEditor.SaveLine(1687528)];
                byte[] keySalt = new byte[PaneManagerContextEditor.SaveLine(1687532)];

                // Both salts come from table-given slices of the stored owner entry.
                Array.Copy(ownerEntry, PaneManagerContextEditor.SaveLine(1687536), validationSalt, PaneManagerContextEditor.SaveLine(1687540), PaneManagerContextEditor.SaveLine(1687544));
                Array.Copy(ownerEntry, PaneManagerContextEditor.SaveLine(1687548), keySalt, PaneManagerContextEditor.SaveLine(1687552), PaneManagerContextEditor.SaveLine(1687556));

                string ownerPassword = this.length ?? "";
                string preparedPassword = MivaFen.NetCore.SaslPrep.Prepare(ownerPassword);
                byte[] passwordBytes = System.Text.Encoding.UTF8.GetBytes(preparedPassword);

                int pack = passwordBytes.Length > PaneManagerContextEditor.SaveLine(1687560) ? PaneManagerContextEditor.SaveLine(1687564) : passwordBytes.Length;

                // The hash input is the owner password, the validation salt and a table-given
                // slice of the user entry, in that order.
                byte[] input = new byte[pack + PaneManagerContextEditor.SaveLine(1687568) + PaneManagerContextEditor.SaveLine(1687572)];

                Array.Copy(passwordBytes, PaneManagerContextEditor.SaveLine(1687576), input, PaneManagerContextEditor.SaveLine(1687580), pack);
                Array.Copy(validationSalt, PaneManagerContextEditor.SaveLine(1687584), input, pack, PaneManagerContextEditor.SaveLine(1687588));
                Array.Copy(userEntry, PaneManagerContextEditor.SaveLine(1687592), input, pack + PaneManagerContextEditor.SaveLine(1687596), PaneManagerContextEditor.SaveLine(1687600));

                MivaFen.NetCore.Sha256Digest sha = new MivaFen.NetCore.Sha256Digest();

                byte[] hash = sha.ComputeHash(input);
                byte[] restbuffer;
                byte[] buffer;

                if (this.revisionNumber == PaneManagerContextEditor.SaveLine(1687604))
                {
                    // A user entry longer than the table length is cut before DetachClient. The
                    // reassignment is local, so the caller's array is untouched.
                    if (userEntry.Length > PaneManagerContextEditor.SaveLine(1687608))
                    {
                        restbuffer = new byte[PaneManagerContextEditor.SaveLine(1687612)];
                        System.Buffer.BlockCopy(userEntry, PaneManagerContextEditor.SaveLine(1687616), restbuffer, PaneManagerContextEditor.SaveLine(1687620), PaneManagerContextEditor.SaveLine(1687624));
                        userEntry = restbuffer;
                    }

                    if (pack < passwordBytes.Length)
                    {
                        buffer = new byte[pack];
                        System.Buffer.BlockCopy(passwordBytes, PaneManagerContextEditor.SaveLine(1687628), buffer, PaneManagerContextEditor.SaveLine(1687632), pack);
                        passwordBytes = buffer;
                    }

                    // Unlike the user check, this one passes the user entry to DetachClient as
                    // extra data for each round.
                    hash = this.DetachClient(passwordBytes, hash, userEntry);
                }

                bool result = PaneManagerContextEditor.SaveLine(1687636) != 0;

                for (int i = PaneManagerContextEditor.SaveLine(1687640); i < PaneManagerContextEditor.SaveLine(1687656); i += PaneManagerContextEditor.SaveLine(1687652))
                {
                    if ((ownerEntry[i] == hash[i] ? 1 : 0) == PaneManagerContextEditor.SaveLine(1687644))
                    {
                        result = PaneManagerContextEditor.SaveLine(1687648) != 0;
                        break;
                    }
                }

                return result;
            }
            else
            {
                this.md5 = new Md5();
                this.AddAspect();

                // Derives the key from the padded owner password the same way TestSelection does.
                // The two rounds and truncations must stay in step, or recovery yields the wrong
                // bytes.
                byte[] hash = this.md5.ComputeHash(this.salt);

                if (this.encryptionLevel != PaneManagerContextEditor.SaveLine(1687660) ? PaneManagerContextEditor.SaveLine(1687668) != 0 : this.revisionNumber == PaneManagerContextEditor.SaveLine(1687664))
                {
                    for (int i = PaneManagerContextEditor.SaveLine(1687672); i < PaneManagerContextEditor.SaveLine(1687680); i += PaneManagerContextEditor.SaveLine(1687676))
                    {
                        hash = this.md5.ComputeHash(hash);
                    }
                }

                byte[] key = new byte[this.encryptionLevel / PaneManagerContextEditor.SaveLine(1687684)];

                Array.Copy(hash, PaneManagerContextEditor.SaveLine(1687688), key, PaneManagerContextEditor.SaveLine(1687692), key.Length);

                byte[] num = new byte[PaneManagerContextEditor.SaveLine(1687696)];

                if (this.encryptionLevel != PaneManagerContextEditor.SaveLine(1687700) ? PaneManagerContextEditor.SaveLine(1687712) != 0 : (this.revisionNumber == PaneManagerContextEditor.SaveLine(1687704) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1687708))
                {
                    this.PublishPane(key, PaneManagerContextEditor.SaveLine(1687716), key.Length);
                    // A single decryption of the whole owner entry into num; num must hold at
                    // least ownerEntry.Length bytes.
                    this.ResolveImage(ownerEntry, PaneManagerContextEditor.SaveLine(1687720), ownerEntry.Length, num);
                }
                else
                {
                    // Multi-round case: the entry is copied, with shorter entries leaving zeros in
                    // the tail, and then decrypted in place.
                    Array.Copy(ownerEntry, PaneManagerContextEditor.SaveLine(1687724), num, PaneManagerContextEditor.SaveLine(1687728), System.Math.Min(num.Length, ownerEntry.Length));

                    // i steps downward, so the round keys digest ^ i are applied in the opposite
                    // order to the upward loop in TestSelection, undoing the last encryption
                    // first.
                    for (int i = PaneManagerContextEditor.SaveLine(1687732); (i < PaneManagerContextEditor.SaveLine(1687756) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1687760); i -= PaneManagerContextEditor.SaveLine(1687752))
                    {
                        for (int j = PaneManagerContextEditor.SaveLine(1687736); j < key.Length; j += PaneManagerContextEditor.SaveLine(1687740))
                        {
                            key[j] = (byte)(hash[j] ^ i);
                        }

                        this.PublishPane(key, PaneManagerContextEditor.SaveLine(1687744), key.Length);
                        // Each pass rebuilds the swap table from the round key and XORs with the
                        // identical keystream, which cancels that round's encryption.
                        this.ResolveImage(num, PaneManagerContextEditor.SaveLine(1687748), num.Length, num);
                    }
                }

                // The recovered bytes replace decodedPassword, so the FreeView inside
                // BatchBuildNetwork pads them into secretKey. The password string itself is left
                // as it was.
                this.decodedPassword = num;

                // The owner password is accepted only if the recovered bytes pass the user check.
                return this.BatchBuildNetwork(userEntry, ownerEntry);
            }
        }

        /// <summary>
        /// Repeatedly transforms the hash. Each round concatenates the password, the current hash
        /// and optional data, encrypts them with AES-CBC keyed from the hash, and hashes the
        /// ciphertext with a digest chosen from its bytes; the final hash is trimmed to the table
        /// length.
        /// </summary>
        protected byte[] DetachClient(byte[] password, byte[] managerInitialized, byte[] data)
        {
            // Three digests are set up, and each round picks one of them by a modular sum of
            // encrypted bytes.
            MivaFen.NetCore.MessageDigest[] byteArrays = new MivaFen.NetCore.MessageDigest[PaneManagerContextEditor.SaveLine(1687764)];
            byteArrays[PaneManagerContextEditor.SaveLine(1687768)] = new MivaFen.NetCore.Sha256Digest();
            byteArrays[PaneManagerContextEditor.SaveLine(1687772)] = new MivaFen.NetCore.Sha512Digest(PaneManagerContextEditor.SaveLine(1687776));
            byteArrays[PaneManagerContextEditor.SaveLine(1687780)] = new MivaFen.NetCore.Sha512Digest(PaneManagerContextEditor.SaveLine(1687784));

            byte[] output1 = new byte[PaneManagerContextEditor.SaveLine(1687788)];
            byte[] buffer1 = new byte[PaneManagerContextEditor.SaveLine(1687792)];
            byte[] buffer2 = new byte[PaneManagerContextEditor.SaveLine(1687796)];

            int nBuffOffset = PaneManagerContextEditor.SaveLine(1687800);
            int nInBuffOffset = PaneManagerContextEditor.SaveLine(1687804);
            byte[] bKey = new byte[PaneManagerContextEditor.SaveLine(1687808)];

            int i = PaneManagerContextEditor.SaveLine(1687812);

            // Loop continuation: below a table round count, a table switch decides. After that,
            // the loop continues while the round counter minus a table value is below a byte of
            // bKey just before the end of the last encrypted run.
            while (i < PaneManagerContextEditor.SaveLine(1687916) ? PaneManagerContextEditor.SaveLine(1687928) != 0 : i - PaneManagerContextEditor.SaveLine(1687920) < bKey[nInBuffOffset - PaneManagerContextEditor.SaveLine(1687924)])
            {
                nBuffOffset = PaneManagerContextEditor.SaveLine(1687816);

                // Builds the round input by repeating password, current hash and optional data a
                // table-given number of times. output1 must be large enough for every repeat.
                for (int j = PaneManagerContextEditor.SaveLine(1687820); j < PaneManagerContextEditor.SaveLine(1687840); j += PaneManagerContextEditor.SaveLine(1687836))
                {
                    Buffer.BlockCopy(password, PaneManagerContextEditor.SaveLine(1687824), output1, nBuffOffset, password.Length);
                    nBuffOffset += password.Length;
                    Buffer.BlockCopy(managerInitialized, PaneManagerContextEditor.SaveLine(1687828), output1, nBuffOffset, managerInitialized.Length);
                    nBuffOffset += managerInitialized.Length;
                    if (data != null)
                    {
                        Buffer.BlockCopy(data, PaneManagerContextEditor.SaveLine(1687832), output1, nBuffOffset, data.Length);
                        nBuffOffset += data.Length;
                    }
                }
                
                // Records how many bytes were filled; only these bytes are encrypted and hashed.
                nInBuffOffset = nBuffOffset;

                // Two table-given slices of the current hash initialize the AES-CBC cipher, so
                // each round uses key material from the previous round's result.
                Buffer.BlockCopy(managerInitialized, PaneManagerContextEditor.SaveLine(1687844), buffer1, PaneManagerContextEditor.SaveLine(1687848), PaneManagerContextEditor.SaveLine(1687852));
                Buffer.BlockCopy(managerInitialized, PaneManagerContextEditor.SaveLine(1687856), buffer2, PaneManagerContextEditor.SaveLine(1687860), PaneManagerContextEditor.SaveLine(1687864));
                MivaFen.NetCore.AesCbcCipher aes = new MivaFen.NetCore.AesCbcCipher();
                aes.Initialize(PaneManagerContextEditor.SaveLine(1687868) != 0, buffer2, buffer1);
                nBuffOffset = PaneManagerContextEditor.SaveLine(1687872);

                // Encrypts the filled region into bKey, one table-sized step at a time from the
                // start.
                while (nBuffOffset < nInBuffOffset)
                {
                    aes.TransformBlock(output1, nBuffOffset, bKey, nBuffOffset);
                    nBuffOffset += PaneManagerContextEditor.SaveLine(1687876);
                }

                int intForNextHash = PaneManagerContextEditor.SaveLine(1687880);
                // Sums a table-given count of leading encrypted bytes, reducing by table moduli as
                // it goes, so intForNextHash stays a small index into byteArrays.
                for (int j = PaneManagerContextEditor.SaveLine(1687884); j < PaneManagerContextEditor.SaveLine(1687904); j += PaneManagerContextEditor.SaveLine(1687900))
                {
                    intForNextHash %= PaneManagerContextEditor.SaveLine(1687888);
                    intForNextHash += bKey[j] % PaneManagerContextEditor.SaveLine(1687892);
                    intForNextHash %= PaneManagerContextEditor.SaveLine(1687896);
                }

                // The chosen digest hashes exactly the nInBuffOffset encrypted bytes, and that
                // digest becomes the hash for the next round.
                managerInitialized = byteArrays[intForNextHash].ComputeHash(bKey, PaneManagerContextEditor.SaveLine(1687908), nInBuffOffset);
                i += PaneManagerContextEditor.SaveLine(1687912);
            }

            // Digests longer than the table length are cut to their leading bytes.
            if (managerInitialized.Length > PaneManagerContextEditor.SaveLine(1687932))
            {
                byte[] normalizedManagerInitialized = new byte[PaneManagerContextEditor.SaveLine(1687936)];
                Buffer.BlockCopy(managerInitialized, PaneManagerContextEditor.SaveLine(1687940), normalizedManagerInitialized, PaneManagerContextEditor.SaveLine(1687944), PaneManagerContextEditor.SaveLine(1687948));
                managerInitialized = normalizedManagerInitialized;
            }

            return managerInitialized;
        }

        /// <summary>
        /// The byte overloads hand back the same array unchanged and do not consult offset or
        /// length.
        /// </summary>
        internal override byte[] RemoveGroup(byte[] data, int offset, int length)
        {
            return data;
        }

        internal override byte[] ShowConnection(byte[] data, int offset, int length)
        {
            return data;
        }

        /// <summary>
        /// The stream overloads return null rather than a stream.
        /// </summary>
        internal override Stream RemoveGroup(Stream outStream, int lenAvailable, int initialized)
        {
            return null;
        }

        internal override Stream ShowConnection(Stream source, int lenAvailable, int initialized)
        {
            return null;
        }

        /// <summary>
        /// Collects the five values for the encryption dictionary: the filter name, level, owner
        /// entry, user entry and flags.
        /// </summary>
        internal override AspectStack DetachRegistry()
        {
            AspectStack pdfDictionary = new AspectStack();

            pdfDictionary[SelectionLoader.queryHandle] = SelectionLoader.uri;
            pdfDictionary[SelectionLoader.activeAddress] = new Component((double)this.encryptionLevel);
            pdfDictionary[SelectionLoader.previousPath] = new BuilderResolver(this.reasonPosition);
            pdfDictionary[SelectionLoader.pathMap] = new BuilderResolver(this.currentCategory);
            // The flags go through (int), so only the low 32 bits are kept and values above
            // int.MaxValue turn negative: 0xFFFFF0C0 is written as -3904.
            pdfDictionary[SelectionLoader.addressDisposed] = new Component((double)(int)this.initializedFlag);

            return pdfDictionary;
        }

        /// <summary>
        /// Builds the handler for the document's encryption dictionary and hands back its five
        /// entries. The entry key names and the filter, version and revision numbers it checks are
        /// read from the hidden table, so this stand-in throws.
        /// </summary>
        internal static MemoryType ListControl(AddinHelper document, byte[] documentAlloc, string password, out byte[] userEntry, out byte[] ownerEntry, out byte[] userKey, out byte[] ownerKey, out byte[] permissions)
        {
            throw HiddenTable.NotShipped();
        }

        /// <summary>
        /// Returns a handler for opening a document. It checks the supplied password first as a
        /// user password, then as an owner password, and throws if neither matches.
        /// </summary>
        internal static QueueDictionary ViewPane(AddinHelper document, byte[] documentAlloc, string ownerPassword)
        {
            if (document == null)
            {
                // Without a document, an OutlineProvider is returned instead of a password
                // handler.
                return new OutlineProvider();
            }
            else
            {
                byte[] userEntry;
                byte[] ownerEntry;
                byte[] documentAlloc1;
                byte[] ownerPassword1;

                byte[] permissions;

                // ListControl builds the handler and returns the stored entries; the supplied
                // string goes in as its password argument.
                MemoryType save = ListControl(document, documentAlloc, ownerPassword, out userEntry, out ownerEntry, out documentAlloc1, out ownerPassword1, out permissions);
                // The user check runs first, and only when its result equals the table value is
                // the owner check tried.
                bool compute = save.BatchBuildNetwork(userEntry, ownerEntry);

                if ((compute ? 1 : 0) == PaneManagerContextEditor.SaveLine(1687952))
                {
                    bool authenticatedOwnerPassword = save.AddStub(userEntry, ownerEntry);

                    if ((authenticatedOwnerPassword ? 1 : 0) == PaneManagerContextEditor.SaveLine(1687956))
                    {
                        // Both checks failed, so opening stops with GroupSettings carrying a
                        // resource message.
                        throw new GroupSettings(IconConverterContextEditor.NavigateXmlFile(534465));
                    }
                }

                // For one level the handler is also used as a ContextSet. The as cast yields null
                // for any other type, so this call requires save to be one.
                if (save.EditBuilder == PaneManagerContextEditor.SaveLine(1687960))
                {
                    (save as ContextSet).ClearResource(compute, userEntry, documentAlloc1, ownerEntry, ownerPassword1, permissions);
                }

                return save;
            }
        }
        #endregion
    }
}
