/*
 * Derives and stores the keys for an AES-based encryption context, then applies them to byte
 * arrays and streams. When FreeView sets a key, it makes a random file key. QuoteComponent and
 * ChangeDomain each hash a password with random bytes through SHA-256 and wrap that key with
 * AES-CBC, and CleanComponent seals a block of flags with AES-ECB. DetachRegistry then writes
 * these results into a dictionary. ClearResource rebuilds the file key from one password and
 * stored wrapped values, and LoadReference takes a known key directly. SelectProcess must run
 * before DetachVector and BuildBitmap, because they share the streaming cipher it creates.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Provides data for streaming encryption.
    /// </summary>
    public class ContextSet : MemoryType
    {
        /// <summary>
        /// One generator shared by every instance. All random bytes in this class come from it
        /// through NextRandom.
        /// </summary>
        private static readonly RandomNumberGenerator secureRandom = RandomNumberGenerator.Create();
        /// <summary>
        /// When true, each SHA-256 result in QuoteComponent and ChangeDomain is passed through
        /// DetachClient before it is used. DetachRegistry also reads it to pick one of its numeric
        /// entries.
        /// </summary>
        private bool saveReference;
        /// <summary>
        /// Reusable AES-CBC cipher. QuoteComponent and ChangeDomain each re-initialize it with
        /// their own hash before wrapping the file key, so the order of those calls decides which
        /// state it holds.
        /// </summary>
        private MivaFen.NetCore.AesCbcCipher beginForce;
        /// <summary>
        /// The file key. FreeView fills it with random bytes, LoadReference sets it as given, and
        /// ClearResource rebuilds it. Every encrypt and decrypt path uses it unless the mode
        /// selects a key from AttachBitmap.
        /// </summary>
        private byte[] typeBitmap;
        /// <summary>
        /// Filled once by the constructor. In the mode that derives a key per object, it is passed
        /// to AttachBitmap together with the position and count arguments.
        /// </summary>
        private byte[] addressVariable;
        /// <summary>
        /// The file key as wrapped by QuoteComponent under the first password's hash. It stays null
        /// until FreeView runs that path, so DetachRegistry writes its entry only after that.
        /// </summary>
        private byte[] iconView;
        /// <summary>
        /// The file key as wrapped by ChangeDomain under the second password's hash. It is null
        /// until FreeView runs.
        /// </summary>
        private byte[] connectionSearch;
        /// <summary>
        /// The ECB-encrypted flag block made by CleanComponent. It is null until FreeView runs.
        /// </summary>
        private byte[] manageManager;
        /// <summary>
        /// Streaming cipher created by SelectProcess and then fed by DetachVector and BuildBitmap.
        /// Calling either of those first dereferences null.
        /// </summary>
        private AesCbcStreamCipher allowDialog;
        /// <summary>
        /// Initializes a new instance of the <see cref="ContextSet"/> class.
        /// </summary>
        public ContextSet()
        {
            // The buffer's size and contents come from the lookup helpers. It is kept in
            // addressVariable for AttachBitmap.
            byte[] objectApplication = new byte[PaneManagerContextEditor.SaveLine(1686499)];
            PaneManagerContextEditor.ToggleDatabase(objectApplication, 1686503);
            this.addressVariable = objectApplication;
            // Assigning through base sets the starting mode without passing the range check in
            // this class's override.
            base.EditBuilder = PaneManagerContextEditor.SaveLine(1686508);
            this.beginForce = new MivaFen.NetCore.AesCbcCipher();
        }

        /// <summary>
        /// Gets or sets the operation mode.
        /// </summary>
        public override int EditBuilder
        {
            get
            {
                return base.EditBuilder;
            }

            set
            {
                // When value equals the first constant, a fixed constant decides the result.
                // Otherwise the test of whether value equals the second constant is compared with
                // a third constant. A nonzero outcome rejects the value before it is stored.
                if ((value == PaneManagerContextEditor.SaveLine(1685195) ? PaneManagerContextEditor.SaveLine(1685207) : ((value == PaneManagerContextEditor.SaveLine(1685199) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1685203) ? 1 : 0)) != 0)
                {
                    throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(533989), IconConverterContextEditor.NavigateXmlFile(534004));
                }

                base.EditBuilder = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the computed password hashes are processed further.
        /// </summary>
        public bool ViewVector
        {
            get
            {
                return this.saveReference;
            }

            set
            {
                this.saveReference = value;
            }
        }

        /// <summary>
        /// Takes a file key that is already known, with no password work. md5 is reset so
        /// that new vectors start over.
        /// </summary>
        internal void LoadReference(byte[] pathSkin)
        {
            this.typeBitmap = pathSkin;
            this.md5 = new Md5();
        }

        internal override void FreeView(byte[] pathSkin)
        {
            // For the mode that equals this constant, all key setup is left to the base class.
            // None of the wrapped values below are made, so DetachRegistry adds none of their
            // entries.
            if (base.EditBuilder == PaneManagerContextEditor.SaveLine(1685211))
            {
                base.FreeView(pathSkin);
            }
            else
            {
                // md5 is replaced each time a key is set, so vectors made afterwards start
                // from a new state.
                this.md5 = new Md5();

                // The new file key is random. Every byte index the loop visits gets a value below
                // the bound passed to NextRandom.
                this.typeBitmap = new byte[PaneManagerContextEditor.SaveLine(1685215)];
                for (int index = PaneManagerContextEditor.SaveLine(1685219); index < this.typeBitmap.Length; index += PaneManagerContextEditor.SaveLine(1685227))
                {
                    this.typeBitmap[index] = (byte)NextRandom(PaneManagerContextEditor.SaveLine(1685223));
                }

                // The order matters. QuoteComponent sets currentCategory, which ChangeDomain reads
                // into its hash input, and CleanComponent only needs typeBitmap.
                this.QuoteComponent(this.typeBitmap);
                this.ChangeDomain(this.typeBitmap);
                this.CleanComponent(this.typeBitmap);
            }
        }

        /// <summary>
        /// Returns a value from 0 up to maxValue minus one, and 0 for any bound of zero or less.
        /// For example, a bound of 256 and four random bytes that read as 0x12345678 give 0x78,
        /// which is 120.
        /// </summary>
        private static int NextRandom(int maxValue)
        {
            if (maxValue <= 0)
            {
                return 0;
            }

            byte[] randomBytes = new byte[4];
            secureRandom.GetBytes(randomBytes);
            // The four bytes are read as an unsigned 32-bit integer, so the remainder can never be
            // negative.
            return (int)(BitConverter.ToUInt32(randomBytes, 0) % (uint)maxValue);
        }

        private void QuoteComponent(byte[] pathSkin)
        {
            // A null password is treated as an empty string before it is passed to CommandStack.ReducePage
            // and encoded as UTF-8.
            string saltValue = MivaFen.NetCore.SaslPrep.Prepare(this.ExtractStub ?? "");
            byte[] passwordBytes = Encoding.UTF8.GetBytes(saltValue);
            // Once the UTF-8 length passes the threshold, textLength becomes a fixed count. The
            // bytes are cut to that count only when it is shorter than the encoded password.
            int textLength = passwordBytes.Length > PaneManagerContextEditor.SaveLine(1685231) ? PaneManagerContextEditor.SaveLine(1685235) : passwordBytes.Length;
            if (textLength < passwordBytes.Length)
            {
                byte[] buffer = new byte[textLength];
                Buffer.BlockCopy(passwordBytes, PaneManagerContextEditor.SaveLine(1685239), buffer, PaneManagerContextEditor.SaveLine(1685243), textLength);
                passwordBytes = buffer;
            }

            // These random bytes are salt. One slice goes into the first hash, another into the
            // second, and all of them are stored after the first hash in currentCategory.
            byte[] junkBytes = new byte[PaneManagerContextEditor.SaveLine(1685251)];
            int junkLength = PaneManagerContextEditor.SaveLine(1685255);
            for (; junkLength < junkBytes.Length; junkLength += PaneManagerContextEditor.SaveLine(1685263))
            {
                junkBytes[junkLength] = (byte)NextRandom(PaneManagerContextEditor.SaveLine(1685259));
            }

            // The input is the password bytes followed by a slice of the random bytes. The slice's
            // offset and length come from the lookup.
            byte[] inputBuffer = new byte[textLength + PaneManagerContextEditor.SaveLine(1685267)];
            System.Array.Copy(passwordBytes, PaneManagerContextEditor.SaveLine(1685271), inputBuffer, PaneManagerContextEditor.SaveLine(1685275), textLength);
            System.Array.Copy(junkBytes, PaneManagerContextEditor.SaveLine(1685279), inputBuffer, textLength, PaneManagerContextEditor.SaveLine(1685283));

            MivaFen.NetCore.Sha256Digest algorithmTable = new MivaFen.NetCore.Sha256Digest();
            byte[] targetBuffer = algorithmTable.ComputeHash(inputBuffer);
            if (this.saveReference)
            {
                targetBuffer = this.DetachClient(passwordBytes, targetBuffer, null);
            }

            // currentCategory holds the first hash followed by every random byte, so a reader can
            // repeat the hash. ChangeDomain later appends this whole array to its own hash input.
            this.currentCategory = new byte[PaneManagerContextEditor.SaveLine(1685287)];
            System.Array.Copy(targetBuffer, PaneManagerContextEditor.SaveLine(1685291), this.currentCategory, PaneManagerContextEditor.SaveLine(1685295), targetBuffer.Length);
            System.Array.Copy(junkBytes, PaneManagerContextEditor.SaveLine(1685299), this.currentCategory, targetBuffer.Length, junkBytes.Length);

            // The second hash uses the same password with another slice of the random bytes. Its
            // result does not go into currentCategory; it initializes the CBC cipher that wraps
            // the key.
            inputBuffer = new byte[textLength + PaneManagerContextEditor.SaveLine(1685303)];
            System.Array.Copy(passwordBytes, PaneManagerContextEditor.SaveLine(1685307), inputBuffer, PaneManagerContextEditor.SaveLine(1685311), textLength);
            System.Array.Copy(junkBytes, PaneManagerContextEditor.SaveLine(1685315), inputBuffer, textLength, PaneManagerContextEditor.SaveLine(1685319));
            targetBuffer = algorithmTable.ComputeHash(inputBuffer);

            if (this.saveReference)
            {
                targetBuffer = this.DetachClient(passwordBytes, targetBuffer, null);
            }

            byte[] passphraseBytes = new byte[PaneManagerContextEditor.SaveLine(1685323)];
            // Re-initializing beginForce here discards any state left from an earlier call. That
            // lets FreeView be called again for a new key.
            this.beginForce.Initialize(PaneManagerContextEditor.SaveLine(1685327) != 0, passphraseBytes, targetBuffer);
            this.iconView = new byte[PaneManagerContextEditor.SaveLine(1685331)];
            // Two TransformBlock calls wrap the file key into iconView. The source and destination
            // offsets for each come from the lookup.
            this.beginForce.TransformBlock(pathSkin, PaneManagerContextEditor.SaveLine(1685335), this.iconView, PaneManagerContextEditor.SaveLine(1685339));
            this.beginForce.TransformBlock(pathSkin, PaneManagerContextEditor.SaveLine(1685343), this.iconView, PaneManagerContextEditor.SaveLine(1685347));
        }

        /// <summary>
        /// Follows the same steps as QuoteComponent, with the second password (AttachCommand). It
        /// also appends the whole currentCategory to both hash inputs, so it must run after
        /// QuoteComponent. Its results go to reasonPosition and connectionSearch.
        /// </summary>
        private void ChangeDomain(byte[] pathSkin)
        {
            string saltValue = MivaFen.NetCore.SaslPrep.Prepare(this.AttachCommand ?? "");
            byte[] passwordBytes = Encoding.UTF8.GetBytes(saltValue);
            int textLength = passwordBytes.Length > PaneManagerContextEditor.SaveLine(1685351) ? PaneManagerContextEditor.SaveLine(1685355) : passwordBytes.Length;
            if (textLength < passwordBytes.Length)
            {
                byte[] buffer = new byte[textLength];
                Buffer.BlockCopy(passwordBytes, PaneManagerContextEditor.SaveLine(1685359), buffer, PaneManagerContextEditor.SaveLine(1685363), textLength);
                passwordBytes = buffer;
            }

            byte[] junkBytes = new byte[PaneManagerContextEditor.SaveLine(1685371)];
            int junkLength = PaneManagerContextEditor.SaveLine(1685375);
            for (; junkLength < junkBytes.Length; junkLength += PaneManagerContextEditor.SaveLine(1685383))
            {
                junkBytes[junkLength] = (byte)NextRandom(PaneManagerContextEditor.SaveLine(1685379));
            }

            // The hash input is the password bytes, then a slice of the random bytes, then all of
            // currentCategory.
            byte[] inputBuffer = new byte[textLength + PaneManagerContextEditor.SaveLine(1685387) + this.currentCategory.Length];
            System.Array.Copy(passwordBytes, PaneManagerContextEditor.SaveLine(1685391), inputBuffer, PaneManagerContextEditor.SaveLine(1685395), textLength);
            System.Array.Copy(junkBytes, PaneManagerContextEditor.SaveLine(1685399), inputBuffer, textLength, PaneManagerContextEditor.SaveLine(1685403));
            System.Array.Copy(this.currentCategory, PaneManagerContextEditor.SaveLine(1685407), inputBuffer, textLength + PaneManagerContextEditor.SaveLine(1685411), this.currentCategory.Length);

            MivaFen.NetCore.Sha256Digest algorithmTable = new MivaFen.NetCore.Sha256Digest();
            byte[] targetBuffer = algorithmTable.ComputeHash(inputBuffer);
            if (this.saveReference)
            {
                // Unlike QuoteComponent, this passes currentCategory as the third argument to
                // DetachClient, so the extra rounds also depend on the first password's stored
                // result.
                targetBuffer = this.DetachClient(passwordBytes, targetBuffer, this.currentCategory);
            }

            // reasonPosition is laid out like currentCategory: the first hash followed by every
            // random byte.
            this.reasonPosition = new byte[PaneManagerContextEditor.SaveLine(1685415)];
            System.Array.Copy(targetBuffer, PaneManagerContextEditor.SaveLine(1685419), this.reasonPosition, PaneManagerContextEditor.SaveLine(1685423), targetBuffer.Length);
            System.Array.Copy(junkBytes, PaneManagerContextEditor.SaveLine(1685427), this.reasonPosition, targetBuffer.Length, junkBytes.Length);

            inputBuffer = new byte[textLength + PaneManagerContextEditor.SaveLine(1685431) + this.currentCategory.Length];
            System.Array.Copy(passwordBytes, PaneManagerContextEditor.SaveLine(1685435), inputBuffer, PaneManagerContextEditor.SaveLine(1685439), textLength);
            System.Array.Copy(junkBytes, PaneManagerContextEditor.SaveLine(1685443), inputBuffer, textLength, PaneManagerContextEditor.SaveLine(1685447));
            System.Array.Copy(this.currentCategory, PaneManagerContextEditor.SaveLine(1685451), inputBuffer, textLength + PaneManagerContextEditor.SaveLine(1685455), this.currentCategory.Length);
            targetBuffer = algorithmTable.ComputeHash(inputBuffer);

            if (this.saveReference)
            {
                targetBuffer = this.DetachClient(passwordBytes, targetBuffer, this.currentCategory);
            }

            byte[] passphraseBytes = new byte[PaneManagerContextEditor.SaveLine(1685459)];
            this.beginForce.Initialize(PaneManagerContextEditor.SaveLine(1685463) != 0, passphraseBytes, targetBuffer);
            this.connectionSearch = new byte[PaneManagerContextEditor.SaveLine(1685467)];
            this.beginForce.TransformBlock(pathSkin, PaneManagerContextEditor.SaveLine(1685471), this.connectionSearch, PaneManagerContextEditor.SaveLine(1685475));
            this.beginForce.TransformBlock(pathSkin, PaneManagerContextEditor.SaveLine(1685479), this.connectionSearch, PaneManagerContextEditor.SaveLine(1685483));
        }

        private void CleanComponent(byte[] pathSkin)
        {
            // Builds a block that carries the ExitImage value, a SaveDevice flag, three fixed
            // bytes and random padding. It is then encrypted with the key passed in, the file key
            // when called from FreeView.
            byte[] input = new byte[PaneManagerContextEditor.SaveLine(1685487)];
            long checkTime = this.ExitImage;

            int index1 = PaneManagerContextEditor.SaveLine(1685491);
            for (; index1 < PaneManagerContextEditor.SaveLine(1685511); index1 += PaneManagerContextEditor.SaveLine(1685507))
            {
                // Byte i takes the bits of checkTime that start at shift (step times i, masked),
                // then keeps only the masked low bits. So the earlier bytes hold the lower parts
                // of the 64-bit value.
                input[index1] = (byte)((checkTime >> (PaneManagerContextEditor.SaveLine(1685495) * index1 & PaneManagerContextEditor.SaveLine(1685499))) & PaneManagerContextEditor.SaveLine(1685503));
            }

            // One byte records SaveDevice as one of two constants. DetachRegistry uses the same
            // property to decide whether to add its StubResolver entry.
            input[PaneManagerContextEditor.SaveLine(1685515)] = (byte)(this.SaveDevice ? PaneManagerContextEditor.SaveLine(1685523) : PaneManagerContextEditor.SaveLine(1685519));
            input[PaneManagerContextEditor.SaveLine(1685527)] = (byte)PaneManagerContextEditor.SaveLine(1685531);
            input[PaneManagerContextEditor.SaveLine(1685535)] = (byte)PaneManagerContextEditor.SaveLine(1685539);
            input[PaneManagerContextEditor.SaveLine(1685543)] = (byte)PaneManagerContextEditor.SaveLine(1685547);

            // The loop starts after the fixed positions and fills the rest of the block with
            // random bytes.
            int junkLength = PaneManagerContextEditor.SaveLine(1685555);
            for (; junkLength < input.Length; junkLength += PaneManagerContextEditor.SaveLine(1685563))
            {
                input[junkLength] = (byte)NextRandom(PaneManagerContextEditor.SaveLine(1685559));
            }

            this.manageManager = new byte[PaneManagerContextEditor.SaveLine(1685567)];

            // A single ECB block transform under pathSkin fills manageManager. No vector is
            // involved, unlike the two CBC wraps.
            MivaFen.NetCore.AesEcbCipher util = new MivaFen.NetCore.AesEcbCipher();
            util.Initialize(PaneManagerContextEditor.SaveLine(1685571) != 0, pathSkin);
            util.TransformBlock(input, PaneManagerContextEditor.SaveLine(1685575), this.manageManager, PaneManagerContextEditor.SaveLine(1685579));
        }

        /// <summary>
        /// Encrypts a whole buffer. A fresh vector is built from the current GC memory figure and
        /// the time, then passed through md5, before it is used.
        /// </summary>
        internal override byte[] RemoveGroup(byte[] pathSkin, int cryptoPosition, int cryptoCount)
        {
            // Eight bytes of the managed-memory figure and eight bytes of the sum of clock ticks
            // and Environment.TickCount fill the input. Hashing it with md5 gives the vector for
            // this call.
            long fileMemory = GC.GetTotalMemory(PaneManagerContextEditor.SaveLine(1685583) != 0);
            long checkTime = DateTime.Now.Ticks + Environment.TickCount;

            byte[] input = new byte[PaneManagerContextEditor.SaveLine(1685587)];
            input[PaneManagerContextEditor.SaveLine(1685591)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1685595) & PaneManagerContextEditor.SaveLine(1685599));
            input[PaneManagerContextEditor.SaveLine(1685603)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1685607) & PaneManagerContextEditor.SaveLine(1685611));
            input[PaneManagerContextEditor.SaveLine(1685615)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1685619) & PaneManagerContextEditor.SaveLine(1685623));
            input[PaneManagerContextEditor.SaveLine(1685627)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1685631) & PaneManagerContextEditor.SaveLine(1685635));
            input[PaneManagerContextEditor.SaveLine(1685639)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1685643) & PaneManagerContextEditor.SaveLine(1685647));
            input[PaneManagerContextEditor.SaveLine(1685651)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1685655) & PaneManagerContextEditor.SaveLine(1685659));
            input[PaneManagerContextEditor.SaveLine(1685663)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1685667) & PaneManagerContextEditor.SaveLine(1685671));
            input[PaneManagerContextEditor.SaveLine(1685675)] = (byte)(fileMemory & PaneManagerContextEditor.SaveLine(1685679));

            input[PaneManagerContextEditor.SaveLine(1685683)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1685687) & PaneManagerContextEditor.SaveLine(1685691));
            input[PaneManagerContextEditor.SaveLine(1685695)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1685699) & PaneManagerContextEditor.SaveLine(1685703));
            input[PaneManagerContextEditor.SaveLine(1685707)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1685711) & PaneManagerContextEditor.SaveLine(1685715));
            input[PaneManagerContextEditor.SaveLine(1685719)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1685723) & PaneManagerContextEditor.SaveLine(1685727));
            input[PaneManagerContextEditor.SaveLine(1685731)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1685735) & PaneManagerContextEditor.SaveLine(1685739));
            input[PaneManagerContextEditor.SaveLine(1685743)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1685747) & PaneManagerContextEditor.SaveLine(1685751));
            input[PaneManagerContextEditor.SaveLine(1685755)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1685759) & PaneManagerContextEditor.SaveLine(1685763));
            input[PaneManagerContextEditor.SaveLine(1685767)] = (byte)(checkTime & PaneManagerContextEditor.SaveLine(1685771));

            // md5 is the instance replaced by LoadReference and FreeView. Vectors made after a new
            // key therefore come from a fresh digest object.
            input = this.md5.ComputeHash(input);

            // In the mode that equals this constant, the key comes from AttachBitmap using this
            // object's position and count with addressVariable. In every other mode, the single
            // file key is used.
            byte[] passphraseBytes = base.EditBuilder == PaneManagerContextEditor.SaveLine(1685775) ? this.AttachBitmap(cryptoPosition, cryptoCount, this.addressVariable) : this.typeBitmap;
            // The md5 result is passed as the cipher's third argument. Whether the vector ends up
            // in the output depends on AesCbcStreamCipher.Transform.
            AesCbcStreamCipher transform = new AesCbcStreamCipher(PaneManagerContextEditor.SaveLine(1685779) != 0, passphraseBytes, input);
            byte[] outputBuffer = transform.Transform(pathSkin);
            return outputBuffer;
        }

        internal override byte[] ShowConnection(byte[] pathSkin, int cryptoPosition, int cryptoCount)
        {
            byte[] outputBuffer = null;
            // Input no longer than the threshold gives null without any cipher work.
            if (pathSkin.Length > PaneManagerContextEditor.SaveLine(1685783))
            {
                // The leading bytes of the input are taken as the vector, and only the bytes after
                // them go through the cipher.
                byte[] ivBytes = new byte[PaneManagerContextEditor.SaveLine(1685787)];
                System.Array.Copy(pathSkin, PaneManagerContextEditor.SaveLine(1685791), ivBytes, PaneManagerContextEditor.SaveLine(1685795), ivBytes.Length);

                byte[] inputBuffer = new byte[pathSkin.Length - ivBytes.Length];
                System.Array.Copy(pathSkin, ivBytes.Length, inputBuffer, PaneManagerContextEditor.SaveLine(1685799), inputBuffer.Length);

                byte[] passphraseBytes = base.EditBuilder == PaneManagerContextEditor.SaveLine(1685803) ? this.AttachBitmap(cryptoPosition, cryptoCount, this.addressVariable) : this.typeBitmap;
                AesCbcStreamCipher transform = new AesCbcStreamCipher(PaneManagerContextEditor.SaveLine(1685807) != 0, passphraseBytes, ivBytes);
                // Any exception from the transform is swallowed and outputBuffer stays null.
                // Callers cannot tell a failed transform from input that was too short.
                try
                {
                    outputBuffer = transform.Transform(inputBuffer);
                }
                catch
                {
                }
            }

            return outputBuffer;
        }

        /// <summary>
        /// Starts a streamed operation. It builds the vector the same way as RemoveGroup, but keeps
        /// the cipher in allowDialog instead of using it at once. Here the first parameter is an
        /// int and is passed to AttachBitmap as the position.
        /// </summary>
        internal override void SelectProcess(int pathSkin, int cryptoPosition)
        {
            long fileMemory = GC.GetTotalMemory(PaneManagerContextEditor.SaveLine(1685811) != 0);
            long checkTime = DateTime.Now.Ticks + Environment.TickCount;

            byte[] input = new byte[PaneManagerContextEditor.SaveLine(1685815)];
            input[PaneManagerContextEditor.SaveLine(1685819)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1685823) & PaneManagerContextEditor.SaveLine(1685827));
            input[PaneManagerContextEditor.SaveLine(1685831)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1685835) & PaneManagerContextEditor.SaveLine(1685839));
            input[PaneManagerContextEditor.SaveLine(1685843)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1685847) & PaneManagerContextEditor.SaveLine(1685851));
            input[PaneManagerContextEditor.SaveLine(1685855)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1685859) & PaneManagerContextEditor.SaveLine(1685863));
            input[PaneManagerContextEditor.SaveLine(1685867)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1685871) & PaneManagerContextEditor.SaveLine(1685875));
            input[PaneManagerContextEditor.SaveLine(1685879)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1685883) & PaneManagerContextEditor.SaveLine(1685887));
            input[PaneManagerContextEditor.SaveLine(1685891)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1685895) & PaneManagerContextEditor.SaveLine(1685899));
            input[PaneManagerContextEditor.SaveLine(1685903)] = (byte)(fileMemory & PaneManagerContextEditor.SaveLine(1685907));

            input[PaneManagerContextEditor.SaveLine(1685911)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1685915) & PaneManagerContextEditor.SaveLine(1685919));
            input[PaneManagerContextEditor.SaveLine(1685923)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1685927) & PaneManagerContextEditor.SaveLine(1685931));
            input[PaneManagerContextEditor.SaveLine(1685935)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1685939) & PaneManagerContextEditor.SaveLine(1685943));
            input[PaneManagerContextEditor.SaveLine(1685947)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1685951) & PaneManagerContextEditor.SaveLine(1685955));
            input[PaneManagerContextEditor.SaveLine(1685959)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1685963) & PaneManagerContextEditor.SaveLine(1685967));
            input[PaneManagerContextEditor.SaveLine(1685971)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1685975) & PaneManagerContextEditor.SaveLine(1685979));
            input[PaneManagerContextEditor.SaveLine(1685983)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1685987) & PaneManagerContextEditor.SaveLine(1685991));
            input[PaneManagerContextEditor.SaveLine(1685995)] = (byte)(checkTime & PaneManagerContextEditor.SaveLine(1685999));

            input = this.md5.ComputeHash(input);

            byte[] passphraseBytes = base.EditBuilder == PaneManagerContextEditor.SaveLine(1686003) ? this.AttachBitmap(pathSkin, cryptoPosition, this.addressVariable) : this.typeBitmap;
            this.allowDialog = new AesCbcStreamCipher(PaneManagerContextEditor.SaveLine(1686007) != 0, passphraseBytes, input);
        }

        internal override void DetachVector(byte[] pathSkin, int cryptoPosition, int cryptoCount, Stream fileImageCodec)
        {
            // Update may return null when it holds data back. Only the bytes it returns are
            // written, so output can lag input until BuildBitmap.
            byte[] webStore = this.allowDialog.Update(pathSkin, cryptoPosition, cryptoCount);
            if (webStore != null)
            {
                fileImageCodec.Write(webStore, PaneManagerContextEditor.SaveLine(1686011), webStore.Length);
            }
        }

        internal override void BuildBitmap(Stream pathSkin)
        {
            // DoFinal flushes what Update held back. It should be called once, after the last
            // DetachVector for this SelectProcess.
            byte[] webStore = this.allowDialog.DoFinal();
            if (webStore != null)
            {
                pathSkin.Write(webStore, PaneManagerContextEditor.SaveLine(1686015), webStore.Length);
            }
        }

        /// <summary>
        /// Reads pathSkin in chunks and writes the cipher output to cryptoStream. A new vector is
        /// built per call, as in RemoveGroup.
        /// </summary>
        internal override void CloneMenuItem(Stream pathSkin, Stream cryptoStream, int cryptoPosition, int cryptoCount)
        {
            long fileMemory = GC.GetTotalMemory(PaneManagerContextEditor.SaveLine(1686019) != 0);
            long checkTime = DateTime.Now.Ticks + Environment.TickCount;

            byte[] input = new byte[PaneManagerContextEditor.SaveLine(1686023)];
            input[PaneManagerContextEditor.SaveLine(1686027)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1686031) & PaneManagerContextEditor.SaveLine(1686035));
            input[PaneManagerContextEditor.SaveLine(1686039)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1686043) & PaneManagerContextEditor.SaveLine(1686047));
            input[PaneManagerContextEditor.SaveLine(1686051)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1686055) & PaneManagerContextEditor.SaveLine(1686059));
            input[PaneManagerContextEditor.SaveLine(1686063)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1686067) & PaneManagerContextEditor.SaveLine(1686071));
            input[PaneManagerContextEditor.SaveLine(1686075)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1686079) & PaneManagerContextEditor.SaveLine(1686083));
            input[PaneManagerContextEditor.SaveLine(1686087)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1686091) & PaneManagerContextEditor.SaveLine(1686095));
            input[PaneManagerContextEditor.SaveLine(1686099)] = (byte)(fileMemory >> PaneManagerContextEditor.SaveLine(1686103) & PaneManagerContextEditor.SaveLine(1686107));
            input[PaneManagerContextEditor.SaveLine(1686111)] = (byte)(fileMemory & PaneManagerContextEditor.SaveLine(1686115));

            input[PaneManagerContextEditor.SaveLine(1686119)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1686123) & PaneManagerContextEditor.SaveLine(1686127));
            input[PaneManagerContextEditor.SaveLine(1686131)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1686135) & PaneManagerContextEditor.SaveLine(1686139));
            input[PaneManagerContextEditor.SaveLine(1686143)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1686147) & PaneManagerContextEditor.SaveLine(1686151));
            input[PaneManagerContextEditor.SaveLine(1686155)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1686159) & PaneManagerContextEditor.SaveLine(1686163));
            input[PaneManagerContextEditor.SaveLine(1686167)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1686171) & PaneManagerContextEditor.SaveLine(1686175));
            input[PaneManagerContextEditor.SaveLine(1686179)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1686183) & PaneManagerContextEditor.SaveLine(1686187));
            input[PaneManagerContextEditor.SaveLine(1686191)] = (byte)(checkTime >> PaneManagerContextEditor.SaveLine(1686195) & PaneManagerContextEditor.SaveLine(1686199));
            input[PaneManagerContextEditor.SaveLine(1686203)] = (byte)(checkTime & PaneManagerContextEditor.SaveLine(1686207));

            input = this.md5.ComputeHash(input);
            byte[] passphraseBytes = base.EditBuilder == PaneManagerContextEditor.SaveLine(1686211) ? this.AttachBitmap(cryptoPosition, cryptoCount, this.addressVariable) : this.typeBitmap;
            AesCbcStreamCipher transform = new AesCbcStreamCipher(PaneManagerContextEditor.SaveLine(1686215) != 0, passphraseBytes, input);

            // The chunk size comes from the lookup. Each read fills at most one chunk, and the
            // cipher gets only the bytes actually read.
            byte[] inputBuffer = new byte[PaneManagerContextEditor.SaveLine(1686219)];
            for (; ;)
            {
                int readSize = pathSkin.Read(inputBuffer, PaneManagerContextEditor.SaveLine(1686223), inputBuffer.Length);
                // Only reads above the threshold are sent to Update.
                if (readSize > PaneManagerContextEditor.SaveLine(1686227))
                {
                    byte[] webStore = transform.Update(inputBuffer, PaneManagerContextEditor.SaveLine(1686231), readSize);
                    if (webStore != null)
                    {
                        cryptoStream.Write(webStore, PaneManagerContextEditor.SaveLine(1686235), webStore.Length);
                    }
                }

                // Only a read of zero bytes is taken as the end of the stream. A short or full
                // read goes round again.
                if (readSize <= 0)
                {
                    break;
                }
            }

            // Runs after the loop ends, so any bytes that Update held back are written once at the
            // end.
            byte[] lastBlock = transform.DoFinal();
            if (lastBlock != null)
            {
                cryptoStream.Write(lastBlock, PaneManagerContextEditor.SaveLine(1686243), lastBlock.Length);
            }
        }

        /// <summary>
        /// Returns a new DirectoryContext that holds everything CloneMenuItem wrote.
        /// </summary>
        internal override Stream RemoveGroup(Stream pathSkin, int cryptoPosition, int cryptoCount)
        {
            DirectoryContext cryptoStream = new DirectoryContext();
            this.CloneMenuItem(pathSkin, cryptoStream, cryptoPosition, cryptoCount);
            return cryptoStream;
        }

        internal override Stream ShowConnection(Stream pathSkin, int cryptoPosition, int cryptoCount)
        {
            DirectoryContext bufferStream = new DirectoryContext();
            // Reading Length and setting Position need a seekable stream. Input no longer than the
            // threshold returns the empty DirectoryContext.
            if (pathSkin.Length > PaneManagerContextEditor.SaveLine(1686247))
            {
                pathSkin.Position = PaneManagerContextEditor.SaveLine(1686251);
                // Reads the vector from the start of the stream. The loop below then continues
                // from where this read stopped.
                byte[] ivBytes = new byte[PaneManagerContextEditor.SaveLine(1686255)];
                int ivRead = pathSkin.Read(ivBytes, PaneManagerContextEditor.SaveLine(1686259), ivBytes.Length);

                byte[] passphraseBytes = base.EditBuilder == PaneManagerContextEditor.SaveLine(1686263) ? this.AttachBitmap(cryptoPosition, cryptoCount, this.addressVariable) : this.typeBitmap;
                // The vector read from the stream is passed to the cipher. Mode and key are chosen
                // as in RemoveGroup.
                AesCbcStreamCipher transform = new AesCbcStreamCipher(PaneManagerContextEditor.SaveLine(1686267) != 0, passphraseBytes, ivBytes);

                byte[] inputBuffer = new byte[PaneManagerContextEditor.SaveLine(1686271)];
                for (; ;)
                {
                    int readSize = pathSkin.Read(inputBuffer, PaneManagerContextEditor.SaveLine(1686275), inputBuffer.Length);
                    if (readSize > PaneManagerContextEditor.SaveLine(1686279))
                    {
                        byte[] webStore = transform.Update(inputBuffer, PaneManagerContextEditor.SaveLine(1686283), readSize);
                        if (webStore != null)
                        {
                            bufferStream.Write(webStore, PaneManagerContextEditor.SaveLine(1686287), webStore.Length);
                        }
                    }

                    if (readSize <= 0)
                    {
                        break;
                    }
                }

                byte[] lastBlock = transform.DoFinal();
                if (lastBlock != null)
                {
                    bufferStream.Write(lastBlock, PaneManagerContextEditor.SaveLine(1686295), lastBlock.Length);
                }
            }

            return bufferStream;
        }

        /// <summary>
        /// Rebuilds typeBitmap from a password and stored values. apiDefine picks the first
        /// password (ExtractStub) with liveDomain as the wrapped key, or the second password
        /// (AttachCommand) with eventKey. The hash input is built like the one QuoteComponent or
        /// ChangeDomain made.
        /// </summary>
        internal void ClearResource(bool apiDefine, byte[] saltSkin, byte[] liveDomain, byte[] storageKey, byte[] eventKey, byte[] facadeValidator)
        {
            byte[] cipherIv = new byte[PaneManagerContextEditor.SaveLine(1686299)];
            byte[] textBuffer = new byte[PaneManagerContextEditor.SaveLine(1686303)];
            byte[] cipherBytes = null;
            byte[] evalCounter = null;

            string encryptionScheme = (apiDefine ? this.ExtractStub : this.AttachCommand) ?? "";
            string saltValue = MivaFen.NetCore.SaslPrep.Prepare(encryptionScheme);
            byte[] passwordBytes = Encoding.UTF8.GetBytes(saltValue);
            int textLength = passwordBytes.Length > PaneManagerContextEditor.SaveLine(1686307) ? PaneManagerContextEditor.SaveLine(1686311) : passwordBytes.Length;

            // A saltSkin longer than the threshold is cut to a fixed leading count before any
            // slice is taken from it.
            if (saltSkin.Length > PaneManagerContextEditor.SaveLine(1686315))
            {
                byte[] buffer = new byte[PaneManagerContextEditor.SaveLine(1686319)];
                Buffer.BlockCopy(saltSkin, PaneManagerContextEditor.SaveLine(1686323), buffer, PaneManagerContextEditor.SaveLine(1686327), PaneManagerContextEditor.SaveLine(1686331));
                saltSkin = buffer;
            }

            if (textLength < passwordBytes.Length)
            {
                byte[] buffer = new byte[textLength];
                Buffer.BlockCopy(passwordBytes, PaneManagerContextEditor.SaveLine(1686335), buffer, PaneManagerContextEditor.SaveLine(1686339), textLength);
                passwordBytes = buffer;
            }

            if (apiDefine)
            {
                evalCounter = liveDomain;

                // For the first password, the salt slice comes from saltSkin, and the hash input
                // is the password bytes followed by that slice.
                System.Array.Copy(saltSkin, PaneManagerContextEditor.SaveLine(1686343), cipherIv, PaneManagerContextEditor.SaveLine(1686347), PaneManagerContextEditor.SaveLine(1686351));

                cipherBytes = new byte[textLength + PaneManagerContextEditor.SaveLine(1686355)];
                System.Array.Copy(passwordBytes, PaneManagerContextEditor.SaveLine(1686359), cipherBytes, PaneManagerContextEditor.SaveLine(1686363), textLength);
                System.Array.Copy(cipherIv, PaneManagerContextEditor.SaveLine(1686367), cipherBytes, textLength, PaneManagerContextEditor.SaveLine(1686371));
            }
            else
            {
                evalCounter = eventKey;

                // For the second password, the salt slice comes from storageKey, and saltSkin is
                // appended after it. This follows the way ChangeDomain appends currentCategory.
                System.Array.Copy(storageKey, PaneManagerContextEditor.SaveLine(1686375), cipherIv, PaneManagerContextEditor.SaveLine(1686379), PaneManagerContextEditor.SaveLine(1686383));

                cipherBytes = new byte[textLength + PaneManagerContextEditor.SaveLine(1686387) + PaneManagerContextEditor.SaveLine(1686391)];
                System.Array.Copy(passwordBytes, PaneManagerContextEditor.SaveLine(1686395), cipherBytes, PaneManagerContextEditor.SaveLine(1686399), textLength);
                System.Array.Copy(cipherIv, PaneManagerContextEditor.SaveLine(1686403), cipherBytes, textLength, PaneManagerContextEditor.SaveLine(1686407));
                System.Array.Copy(saltSkin, PaneManagerContextEditor.SaveLine(1686411), cipherBytes, textLength + PaneManagerContextEditor.SaveLine(1686415), PaneManagerContextEditor.SaveLine(1686419));
            }

            MivaFen.NetCore.Sha256Digest algorithmTable = new MivaFen.NetCore.Sha256Digest();
            byte[] targetBuffer = algorithmTable.ComputeHash(cipherBytes);

            // The extra DetachClient rounds depend on TestOutline here, not on saveReference. The
            // second password again passes saltSkin as its third argument.
            if (this.TestOutline == PaneManagerContextEditor.SaveLine(1686423))
            {
                if (apiDefine)
                {
                    targetBuffer = this.DetachClient(passwordBytes, targetBuffer, null);
                }
                else
                {
                    targetBuffer = this.DetachClient(passwordBytes, targetBuffer, saltSkin);
                }
            }

            byte[] passphraseBytes = new byte[PaneManagerContextEditor.SaveLine(1686427)];

            // A new CBC cipher is used instead of beginForce, so any state a FreeView left in
            // beginForce is not changed.
            MivaFen.NetCore.AesCbcCipher keyObject = new MivaFen.NetCore.AesCbcCipher();
            keyObject.Initialize(PaneManagerContextEditor.SaveLine(1686431) != 0, passphraseBytes, targetBuffer);

            this.typeBitmap = new byte[PaneManagerContextEditor.SaveLine(1686435)];
            // Two TransformBlock calls over evalCounter fill the new typeBitmap. The offsets for
            // each call come from the lookup.
            keyObject.TransformBlock(evalCounter, PaneManagerContextEditor.SaveLine(1686439), this.typeBitmap, PaneManagerContextEditor.SaveLine(1686443));
            keyObject.TransformBlock(evalCounter, PaneManagerContextEditor.SaveLine(1686447), this.typeBitmap, PaneManagerContextEditor.SaveLine(1686451));

            // An ECB cipher of the type CleanComponent uses is set up with the rebuilt typeBitmap
            // and applied to facadeValidator.
            MivaFen.NetCore.AesEcbCipher util = new MivaFen.NetCore.AesEcbCipher();
            util.Initialize(PaneManagerContextEditor.SaveLine(1686455) != 0, this.typeBitmap);
            util.TransformBlock(facadeValidator, PaneManagerContextEditor.SaveLine(1686459), textBuffer, PaneManagerContextEditor.SaveLine(1686463));
        }

        /// <summary>
        /// Starts from the base class's dictionary and adds this context's entries. Two numbers
        /// depend on the mode and, in one mode, on saveReference. A nested dictionary carries
        /// destSuffix and the current mode.
        /// </summary>
        internal override AspectStack DetachRegistry()
        {
            int actionChange;
            int levelChange;
            string destSuffix;
            if (base.EditBuilder == PaneManagerContextEditor.SaveLine(1686467))
            {
                actionChange = PaneManagerContextEditor.SaveLine(1686471);
                // In this mode, the second numeric entry is one of two constants depending on
                // saveReference.
                levelChange = this.saveReference ? PaneManagerContextEditor.SaveLine(1686479) : PaneManagerContextEditor.SaveLine(1686475);

                destSuffix = IconConverterContextEditor.NavigateXmlFile(498798);
            }
            else
            {
                actionChange = PaneManagerContextEditor.SaveLine(1686483);
                levelChange = PaneManagerContextEditor.SaveLine(1686487);

                destSuffix = IconConverterContextEditor.NavigateXmlFile(498785);
            }

            AspectStack crypto = base.DetachRegistry();
            // Each wrapped value is written only when it is non-null. After LoadReference or
            // ClearResource alone, without FreeView, these entries are absent.
            if (this.connectionSearch != null)
            {
                crypto[IconConverterContextEditor.NavigateXmlFile(534105)] = (OptionsConverter)new BuilderResolver(this.connectionSearch);
            }

            if (this.iconView != null)
            {
                crypto[IconConverterContextEditor.NavigateXmlFile(534112)] = (OptionsConverter)new BuilderResolver(this.iconView);
            }

            if (this.manageManager != null)
            {
                crypto[IconConverterContextEditor.NavigateXmlFile(503079)] = (OptionsConverter)new BuilderResolver(this.manageManager);
            }

            crypto[IconConverterContextEditor.NavigateXmlFile(49149)] = (OptionsConverter)new Component((double)actionChange);
            crypto[IconConverterContextEditor.NavigateXmlFile(14981)] = (OptionsConverter)new Component((double)levelChange);

            crypto[IconConverterContextEditor.NavigateXmlFile(504529)] = (OptionsConverter)new DriveLoader(IconConverterContextEditor.NavigateXmlFile(504516));
            crypto[IconConverterContextEditor.NavigateXmlFile(504540)] = (OptionsConverter)new DriveLoader(IconConverterContextEditor.NavigateXmlFile(504516));

            // Inner dictionary carrying the selected name (destSuffix), a fixed string and the
            // current mode as a number. It is placed under cryptoDictionary, which is then stored
            // in crypto.
            AddinHelper cipherDictionary = new AddinHelper();
            cipherDictionary[IconConverterContextEditor.NavigateXmlFile(499544)] = (OptionsConverter)new DriveLoader(destSuffix);
            cipherDictionary[IconConverterContextEditor.NavigateXmlFile(499017)] = (OptionsConverter)new DriveLoader(IconConverterContextEditor.NavigateXmlFile(500499));
            cipherDictionary[IconConverterContextEditor.NavigateXmlFile(496465)] = (OptionsConverter)new Component((double)base.EditBuilder);

            AddinHelper cryptoDictionary = new AddinHelper();
            cryptoDictionary[IconConverterContextEditor.NavigateXmlFile(504516)] = (OptionsConverter)cipherDictionary;
            crypto[IconConverterContextEditor.NavigateXmlFile(499537)] = (OptionsConverter)cryptoDictionary;

            // The entry is added only when SaveDevice, read as 0 or 1, equals the constant.
            if ((this.SaveDevice ? 1 : 0) == PaneManagerContextEditor.SaveLine(1686491))
            {
                crypto[IconConverterContextEditor.NavigateXmlFile(500748)] = (OptionsConverter)new StubResolver(PaneManagerContextEditor.SaveLine(1686495) != 0);
            }

            return crypto;
        }
    }
}
