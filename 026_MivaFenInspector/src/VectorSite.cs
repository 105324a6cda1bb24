/*
 * Implements an RC4-style stream cipher over the byte table colorMap and describes its settings as
 * a PDF-style encryption dictionary. Each entry point first builds key bytes with SortConfig from
 * two ints and passes them to FindQueue, then XORs data with keystream bytes drawn from colorMap.
 * The Stream overloads start the indices at 0 on every call. After PublishServer, repeated
 * GenerateResource calls keep the indices in fields, so successive blocks continue one keystream.
 */
using System;
using System.IO;
// ReSharper disable once CheckNamespace

namespace MivaFen.Inspector
{
    public class VectorSite : CommandDictionary
    {
        /// <summary>
        /// Keystream indices for block mode; the &amp; 0xFF masks keep both in 0..255, and
        /// PublishServer resets them.
        /// </summary>
        private int managerInstance = 0;
        private int previousContainer = 0;

        public VectorSite()
        {
            // Writing to base skips the override's checks; 40 bits is the smallest length the
            // setter accepts.
            base.ChangeNetwork = 40;
        }

        public override int ChangeNetwork
        {
            get { return base.ChangeNetwork; }
            set
            {
                // Accepts 40, 48, …, 128; for example, 44 fails the % 8 test and 136 the upper
                // bound.
                if (value < 40 || value > 128 || value % 8 != 0)
                {
                    throw new ArgumentOutOfRangeException(
                        "value", "valid key length is from 40 to 128 bit in increments of 8 bit.");
                }

                // With DeployRegistry set, 128 is the only length accepted.
                if (DeployRegistry && value != 128)
                {
                    throw new ArgumentOutOfRangeException(
                        "value", "for 128 bit AES encryption key length must be 128.");
                }

                base.ChangeNetwork = value;
            }
        }

        /// <summary>
        /// Reads until ReadByte returns -1, so the whole remaining input is processed. XOR with the
        /// keystream makes the same call encrypt or decrypt. colorMap stays permuted after the
        /// call.
        /// </summary>
        private void SaveActivator(Stream firstContainer, Stream activeAddress)
        {
            int h = 0, m = 0, outputContainer;

            while ((outputContainer = firstContainer.ReadByte()) != -1)
            {
                h = (h + 1) & 0xFF;
                // Both indices wrap at 256, e.g. 200 + 100 gives 44.
                m = (colorMap[h] + m) & 0xFF;

                byte k = colorMap[h];
                colorMap[h] = colorMap[m];
                colorMap[m] = k;

                // The output byte is picked only after the swap, from the sum of the two swapped
                // entries.
                outputContainer ^= colorMap[(colorMap[h] + colorMap[m]) & 0xFF];

                activeAddress.WriteByte((byte)outputContainer);
            }
        }

        /// <summary>
        /// The result collects the output by being written to as a Stream and is returned as a
        /// MemoryTree.
        /// </summary>
        private MemoryTree SaveActivator(Stream firstContainer)
        {
            DeploymentOptions outputContainer = new DeploymentOptions();

            SaveActivator(firstContainer, outputContainer);

            return outputContainer;
        }

        internal override byte[] InsertProject(byte[] firstContainer,
            int activeAddress, int userDataDisposed)
        {
            // The key is applied through FindQueue before any data byte is processed, so every
            // call starts from fresh key state.
            byte[] closeRoute = SortConfig(activeAddress, userDataDisposed, null);
            FindQueue(closeRoute, 0, closeRoute.Length);

            var outputContainer = new byte[firstContainer.Length];
            SaveActivator(firstContainer, 0,
                firstContainer.Length, outputContainer);

            return outputContainer;
        }

        /// <summary>
        /// Same steps as the byte-array InsertProject, because the XOR cipher is symmetric.
        /// </summary>
        internal override byte[] FindBuilder(byte[] firstContainer,
            int activeAddress, int userDataDisposed)
        {
            byte[] closeRoute = SortConfig(activeAddress, userDataDisposed, null);
            FindQueue(closeRoute, 0, closeRoute.Length);

            var outputContainer = new byte[firstContainer.Length];
            SaveActivator(firstContainer,
                0, firstContainer.Length, outputContainer);

            return outputContainer;
        }

        /// <summary>
        /// Prepares block mode: applies the key, then zeroes both indices so the first
        /// GenerateResource call starts a new keystream.
        /// </summary>
        internal override void PublishServer(int firstContainer, int activeAddress)
        {
            byte[] closeRoute = SortConfig(firstContainer, activeAddress, null);
            FindQueue(closeRoute, 0, closeRoute.Length);

            // initialize session state.
            managerInstance = 0;
            previousContainer = 0;
        }

        // encrypt or decrypt block of data.
        internal override void GenerateResource(byte[] firstContainer,
            int activeAddress, int userDataDisposed, Stream currentNode)
        {
            // Each call continues from the stored indices. Splitting data into blocks of 3 and 5
            // bytes gives the same output as one 8-byte block.
            byte[] outputContainer = new byte[userDataDisposed];
            for (int p = 0; p < userDataDisposed; p++)
            {
                managerInstance = (managerInstance + 1) & 0xFF;
                previousContainer = (colorMap[managerInstance] + previousContainer) & 0xFF;

                byte w = colorMap[managerInstance];
                colorMap[managerInstance] = colorMap[previousContainer];
                colorMap[previousContainer] = w;

                outputContainer[p] = (byte)
                    (firstContainer[activeAddress + p] ^ colorMap[(colorMap[managerInstance] + colorMap[previousContainer]) & 0xFF]);
            }

            currentNode.Write(outputContainer, 0, userDataDisposed);
        }

        // finalize encryption or decryption.
        internal override void SearchAction(Stream firstContainer) { }

        // apply key to be used on encryption or decryption for current content.
        internal override void QuoteView(Stream firstContainer, Stream activeAddress,
            int userDataDisposed, int currentNode)
        {
            byte[] closeRoute = SortConfig(userDataDisposed, currentNode, null);

            FindQueue(closeRoute, 0, closeRoute.Length);

            // Output is written straight to activeAddress as the input is read.
            SaveActivator(firstContainer, activeAddress);
        }

        // apply key to be used on encryption or decryption for current content.
        internal override Stream InsertProject(Stream firstContainer,
            int activeAddress, int userDataDisposed)
        {
            byte[] closeRoute = SortConfig(activeAddress, userDataDisposed, null);

            FindQueue(closeRoute, 0, closeRoute.Length);

            return SaveActivator(firstContainer);
        }

        // apply key to be used on encryption or decryption for current content.
        internal override Stream FindBuilder(Stream firstContainer,
            int activeAddress, int userDataDisposed)
        {
            byte[] closeRoute = SortConfig(activeAddress, userDataDisposed, null);

            FindQueue(closeRoute, 0, closeRoute.Length);

            return SaveActivator(firstContainer);
        }

        /// <summary>
        /// Builds the dictionary entries from the key length and the DeployRegistry flag.
        /// </summary>
        internal override ActivityAttribute DisposeActivator()
        {
            int w = ChangeNetwork;
            int validatorInstance, collectionControlNetwork;

            if (DeployRegistry)
            {
                validatorInstance = 16;
                collectionControlNetwork = 5;
            }
            else if (ChangeNetwork == 128)
            {
                validatorInstance = 16;
                collectionControlNetwork = 2;
            }
            else
            {
                // Every length below 128 yields V 1 and "Length" 40. The CF dictionary's "Length"
                // still holds ChangeNetwork itself, e.g. 48.
                validatorInstance = 5;
                collectionControlNetwork = 1;
            }

            ActivityAttribute stamp = base.DisposeActivator();

            stamp["U"] = new ControlConverter(versionToken);
            stamp["O"] = new ControlConverter(userDataCount);
            stamp["P"] = new ConnectionLayout((int)BatchBuildDeployment);
            // Key bytes times 8: 16 gives 128, 5 gives 40.
            stamp["Length"] = new ConnectionLayout(validatorInstance * 8);
            stamp["V"] = new ConnectionLayout(collectionControlNetwork);
            // Every branch above sets 16 or 5 and a nonzero V, so this block always runs.
            if (validatorInstance != 8 && collectionControlNetwork != 0)
            {
                stamp["StdCF"] = new ImageList("StdCF");
                stamp["StmF"] = new ImageList("StdCF");

                // Crypt filter named StdCF, referenced by both StmF and StrF entries.
                var ccfDictionary = new QueueType();
                ccfDictionary["AuthEvent"] = new ImageList("DocOpen");
                ccfDictionary["CFM"] = new ImageList("AESV2");
                ccfDictionary["Length"] = new ConnectionLayout(w);

                var publicationRepository = new QueueType();
                publicationRepository["StdCF"] = ccfDictionary;

                stamp["CF"] = publicationRepository;

                if (DeployRegistry)
                {
                    // Written only in the DeployRegistry case.
                    stamp["EncryptMetadata"] = new OptionsInvoker(true);
                }
            }

            return stamp;
        }
    }
}
