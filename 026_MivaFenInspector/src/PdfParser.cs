/*
 * Reads a signature-style dictionary and the byte stream it describes. SelectionDictionary pulls
 * start and length entries from one dictionary key, copies or joins those stretches of a source
 * stream, and parses the bytes from PrintNetwork into MemoryContext objects. From those objects it
 * lazily finds a signer certificate and a DomainSettings value. DialogStack presents the same
 * stretches as one forward-only stream for hashing and copying. VectorContext keeps three optional
 * FormSite entries in step with their dictionary keys, and the MemoryContext subclasses build
 * their encoded form in addressSet as a type byte, length bytes and content.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    public class SelectionDictionary : ServerSet
    {
        internal SelectionDictionary(QueueType dictionary)
        {
            // The FormStack wrapper is created once and shared by QuoteReference and every key
            // lookup below, so a caller holding QuoteReference sees the same object these methods
            // read.
            ToggleResource = new FormStack(dictionary);
            ToggleResource.ShowBookmark = PaneScopeAspectDesigner.HideSolution(1641179) != 0;
        }
        public QueueType QuoteReference => ToggleResource;
        /// <summary>
        /// Computed on first read and cached in activeAddress. A null result from FreeCommand
        /// leaves the cache empty, so a dictionary with no matching certificate is parsed again on
        /// every read.
        /// </summary>
        public override System.Security.Cryptography.X509Certificates.X509Certificate2 Publish
        {
            get
            {
                if (activeAddress == null)
                {
                    MemoryContext[] objects = ClearDomain();
                    activeAddress = FreeCommand(objects);
                }
                return activeAddress;
            }
        }
        /// <summary>
        /// userDataDisposed holds a sentinel value until the first computed read, and while it
        /// still equals that sentinel the contents are parsed again. This parse is separate from
        /// the one Publish makes.
        /// </summary>
        public override DomainSettings ReduceAspect
        {
            get
            {
                if ((int)userDataDisposed == PaneScopeAspectDesigner.HideSolution(1640827))
                {
                    MemoryContext[] objects = ClearDomain();
                    userDataDisposed = ChangeNetwork(objects);
                }
                return userDataDisposed;
            }
        }
        /// <summary>
        /// Returns the string stored under wrapperCount when that entry is an XmlFileTree,
        /// otherwise null. CopyConfig writes this string between the first and second copied
        /// stretches.
        /// </summary>
        public string EnablePage()
        {
            string contents = null;
            if (ToggleResource[SolutionEventArgs.wrapperCount] is XmlFileTree entry)
            {
                contents = entry.DisconnectToolbar;
            }
            return contents;
        }
        /// <summary>
        /// Copies the stretches of source named by the range entries into destination, reusing one
        /// buffer throughout. source must allow setting Position, because each stretch begins with
        /// a seek. NavigateDevice throws InvalidOperationException before anything is written when
        /// the range entry is missing or malformed.
        /// </summary>
        public void CopyConfig(System.IO.Stream source, System.IO.Stream destination)
        {
            long[] ranges = NavigateDevice();
            byte[] buffer = new byte[PaneScopeAspectDesigner.HideSolution(1640871)];
            // When the entry count matches a fixed layout, the output is the first stretch, then
            // the EnablePage string (if any) written through CommandSettings.BuildDomain, then the
            // second stretch. The content string is therefore placed back between the two copied
            // parts.
            if (ranges.Length == PaneScopeAspectDesigner.HideSolution(1640875))
            {
                SearchConnection(source, ranges[PaneScopeAspectDesigner.HideSolution(1640879)], ranges[PaneScopeAspectDesigner.HideSolution(1640883)], destination, buffer);
                string contents = EnablePage();
                if (contents != null)
                {
                    CommandSettings.BuildDomain(destination, contents);
                }
                SearchConnection(source, ranges[PaneScopeAspectDesigner.HideSolution(1640887)], ranges[PaneScopeAspectDesigner.HideSolution(1640891)], destination, buffer);
            }
            else
            {
                // Any other count copies the stretches in order, stepping through the entries and
                // reading start and length from neighbouring slots, and writes no content string.
                for (int i = PaneScopeAspectDesigner.HideSolution(1640895); i < ranges.Length; i += PaneScopeAspectDesigner.HideSolution(1640903))
                {
                    SearchConnection(source, ranges[i], ranges[i + PaneScopeAspectDesigner.HideSolution(1640899)], destination, buffer);
                }
            }
        }
        /// <summary>
        /// Builds a DialogStack over source from the validated range entries and returns the array
        /// its Publish assembles from two blocks of source.
        /// </summary>
        public byte[] RemoveEmulator(System.IO.Stream source)
        {
            long[] ranges = NavigateDevice();
            DialogStack signedStream = new DialogStack(source, ranges);
            return signedStream.Publish();
        }
        /// <summary>
        /// Turns the bytes from PrintNetwork into a flat array of MemoryContext objects.
        /// RegistryEventArgs.AddProcess splits the data into ConnectionSettings items, and
        /// OrderPackage converts them into objects. When PrintNetwork yields null the result is
        /// null, which FreeCommand and ChangeNetwork both treat as nothing found.
        /// </summary>
        public MemoryContext[] ClearDomain()
        {
            MemoryContext[] result = null;
            byte[] data = PrintNetwork();
            if (data != null)
            {
                System.Collections.Generic.List<ConnectionSettings> items = RegistryEventArgs.AddProcess(data, PaneScopeAspectDesigner.HideSolution(1640907));
                System.Collections.Generic.List<MemoryContext> objects = new List<MemoryContext>();
                RegistryEventArgs.OrderPackage(items, objects);
                result = objects.ToArray();
            }
            return result;
        }
        /// <summary>
        /// Feeds a DialogStack through hashAlgorithm chunk by chunk and returns its Hash. The
        /// running total decides the call: the chunk that brings the total exactly to stream.Length
        /// goes through TransformFinalBlock, and earlier chunks go through TransformBlock. A chunk
        /// may span two stretches, because DialogStack can switch stretches inside one Read, and
        /// this does not change the logic.
        /// </summary>
        private byte[] Allocate(DialogStack stream, System.Security.Cryptography.HashAlgorithm hashAlgorithm)
        {
            byte[] hash = null;
            byte[] buffer = new byte[PaneScopeAspectDesigner.HideSolution(1640911)];
            int total = PaneScopeAspectDesigner.HideSolution(1640915);
            int read;
            while ((read = stream.Read(buffer, PaneScopeAspectDesigner.HideSolution(1640931), buffer.Length)) > PaneScopeAspectDesigner.HideSolution(1640935))
            {
                total += read;
                if (total == stream.Length)
                {
                    hashAlgorithm.TransformFinalBlock(buffer, PaneScopeAspectDesigner.HideSolution(1640919), read);
                }
                else
                {
                    hashAlgorithm.TransformBlock(buffer, PaneScopeAspectDesigner.HideSolution(1640923), read, buffer, PaneScopeAspectDesigner.HideSolution(1640927));
                }
            }
            hash = hashAlgorithm.Hash;
            return hash;
        }
        /// <summary>
        /// Reads the QueueOptions under firstName and converts its integer values into longs. It
        /// throws InvalidOperationException when the entry is absent or not a QueueOptions, when
        /// the value count equals a forbidden count, and when the count fails a fixed modulus test.
        /// CopyConfig and DialogStack then index start and length entries from the returned array.
        /// </summary>
        private long[] NavigateDevice()
        {
            if (!(ToggleResource[SolutionEventArgs.firstName] is QueueOptions byteRange))
            {
                throw new System.InvalidOperationException(ImageOptionsAspectDesigner.BuildDomain(187179));
            }
            int[] values = byteRange.HidePartition();
            if (values.Length == PaneScopeAspectDesigner.HideSolution(1640939))
            {
                throw new System.InvalidOperationException(ImageOptionsAspectDesigner.BuildDomain(187292));
            }
            if (values.Length % PaneScopeAspectDesigner.HideSolution(1640943) == PaneScopeAspectDesigner.HideSolution(1640947))
            {
                throw new System.InvalidOperationException(ImageOptionsAspectDesigner.BuildDomain(187341));
            }
            // The long copy keeps the same length and order as the integers from HidePartition.
            long[] ranges = new long[values.Length];
            for (int i = PaneScopeAspectDesigner.HideSolution(1640951); i < ranges.Length; i += PaneScopeAspectDesigner.HideSolution(1640955))
            {
                ranges[i] = values[i];
            }
            return ranges;
        }
        /// <summary>
        /// Copies one stretch. It seeks source to offset, reads at most the smaller of the
        /// remaining length and the buffer size, writes what was read and subtracts it from length.
        /// For example, a 10000-byte stretch through a 4096-byte buffer is copied as 4096, 4096 and
        /// 1808 bytes. After that, each further request asks for zero bytes. A source that ends
        /// early stops the copy sooner. length is cast to int for each request.
        /// </summary>
        private void SearchConnection(System.IO.Stream source, long offset, long length, System.IO.Stream destination, byte[] buffer)
        {
            source.Position = offset;
            for (int read = source.Read(buffer, PaneScopeAspectDesigner.HideSolution(1640959), System.Math.Min((int)length, buffer.Length)); read > PaneScopeAspectDesigner.HideSolution(1640971); read = source.Read(buffer, PaneScopeAspectDesigner.HideSolution(1640967), System.Math.Min((int)length, buffer.Length)))
            {
                destination.Write(buffer, PaneScopeAspectDesigner.HideSolution(1640963), read);
                length -= read;
            }
        }
        /// <summary>
        /// Returns null when objects is null or its length equals the guard value. Otherwise a
        /// fixed element, taken as a DeploymentInvoker, is handed to SortActivator. An element of
        /// another type becomes null there, and AllocatePane then returns null.
        /// </summary>
        private System.Security.Cryptography.X509Certificates.X509Certificate2 FreeCommand(MemoryContext[] objects)
        {
            if (objects == null || objects.Length == PaneScopeAspectDesigner.HideSolution(1640975))
            {
                return null;
            }
            System.Security.Cryptography.X509Certificates.X509Certificate2 certificate = SortActivator(objects[PaneScopeAspectDesigner.HideSolution(1640983)] as DeploymentInvoker);
            return certificate;
        }
        /// <summary>
        /// Walks the nested structure and returns the signer entry, or null at the first step that
        /// does not match. The outer entry must carry an AssemblyLayout whose FormatPackage equals
        /// an expected identifier, then an ActivityTable within a CleanEditor limit. That table
        /// holds a DeploymentInvoker with enough elements, and counting from its end gives an
        /// AddinType holding a signer entry whose count is within fixed bounds. signedData is set
        /// as soon as it is found, so it can be non-null even when null is returned.
        /// </summary>
        private DeploymentInvoker AllocatePane(DeploymentInvoker contentInfo, out DeploymentInvoker signedData)
        {
            signedData = null;
            if (contentInfo == null || contentInfo.Count == PaneScopeAspectDesigner.HideSolution(1640987))
            {
                return null;
            }
            if (!(contentInfo[PaneScopeAspectDesigner.HideSolution(1640995)] is AssemblyLayout contentType))
            {
                return null;
            }
            if (contentType.FormatPackage != ImageOptionsAspectDesigner.BuildDomain(187440))
            {
                return null;
            }
            if (!(contentInfo[PaneScopeAspectDesigner.HideSolution(1640999)] is ActivityTable content) || content.CleanEditor > PaneScopeAspectDesigner.HideSolution(1641003))
            {
                return null;
            }
            signedData = content[PaneScopeAspectDesigner.HideSolution(1641011)] as DeploymentInvoker;
            if (signedData == null || signedData.Count < PaneScopeAspectDesigner.HideSolution(1641015))
            {
                return null;
            }
            // Indexing from Count ties this lookup to the end of signedData whatever its length.
            AddinType signerInfos = signedData[signedData.Count - PaneScopeAspectDesigner.HideSolution(1641023)] as AddinType;
            if (signerInfos == null || signerInfos.Count == PaneScopeAspectDesigner.HideSolution(1641027))
            {
                return null;
            }
            DeploymentInvoker signerInfo = signerInfos[PaneScopeAspectDesigner.HideSolution(1641039)] as DeploymentInvoker;
            if (signerInfo == null || signerInfo.Count < PaneScopeAspectDesigner.HideSolution(1641043) || signerInfo.Count > PaneScopeAspectDesigner.HideSolution(1641047))
            {
                return null;
            }
            return signerInfo;
        }
        /// <summary>
        /// Finds the certificate that belongs to the signer entry from AllocatePane. When the
        /// signer's identifier element is an ActivityTable, certificate is never assigned, so the
        /// method returns null whether or not the CleanEditor check passes. Otherwise the serial
        /// number from the issuer-and-serial element is compared, with ResourceSite.Equals, against
        /// the matching field inside the candidates visited in signedData's certificate list.
        /// </summary>
        private System.Security.Cryptography.X509Certificates.X509Certificate2 SortActivator(DeploymentInvoker contentInfo)
        {
            System.Security.Cryptography.X509Certificates.X509Certificate2 certificate = null;
            DeploymentInvoker signerInfo = AllocatePane(contentInfo, out DeploymentInvoker signedData);
            if (signerInfo == null)
            {
                return null;
            }
            if (signerInfo[PaneScopeAspectDesigner.HideSolution(1641055)] is ActivityTable signerIdentifier)
            {
                if (signerIdentifier.CleanEditor > PaneScopeAspectDesigner.HideSolution(1641059))
                {
                    return null;
                }
            }
            else
            {
                DeploymentInvoker issuerAndSerial = signerInfo[PaneScopeAspectDesigner.HideSolution(1641063)] as DeploymentInvoker;
                if (issuerAndSerial == null || issuerAndSerial.Count == PaneScopeAspectDesigner.HideSolution(1641067))
                {
                    return null;
                }
                if (!(issuerAndSerial[PaneScopeAspectDesigner.HideSolution(1641079)] is ResourceSite serialNumber))
                {
                    return null;
                }
                // The certificate list comes from signedData, the out value of AllocatePane, and
                // must be an ActivityTable whose CleanEditor is within a limit.
                if (!(signedData[PaneScopeAspectDesigner.HideSolution(1641083)] is ActivityTable certificates) || certificates.CleanEditor > PaneScopeAspectDesigner.HideSolution(1641087))
                {
                    return null;
                }
                for (int i = PaneScopeAspectDesigner.HideSolution(1641095); i < certificates.Count; i += PaneScopeAspectDesigner.HideSolution(1641115))
                {
                    // The first candidate whose serial equals the signer's wins, and the break
                    // stops the search. When no candidate matches, certificate stays null.
                    if (certificates[i] is DeploymentInvoker candidate && candidate.Count > PaneScopeAspectDesigner.HideSolution(1641099)
                        && candidate[PaneScopeAspectDesigner.HideSolution(1641107)] is DeploymentInvoker toBeSigned
                        && toBeSigned[PaneScopeAspectDesigner.HideSolution(1641111)] is ResourceSite candidateSerial
                        && serialNumber.Equals(candidateSerial))
                    {
                        byte[] data = candidate.InsertBookmark();
                        // X509Certificate2 throws CryptographicException if the bytes from
                        // InsertBookmark do not decode as a certificate.
                        certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(data);
                        break;
                    }
                }
            }
            return certificate;
        }
        /// <summary>
        /// Returns the default DomainSettings value when objects is null or its length equals the
        /// guard value. Otherwise a fixed element is taken as a DeploymentInvoker, and
        /// DisconnectXmlFile reads its digest algorithm.
        /// </summary>
        private DomainSettings ChangeNetwork(MemoryContext[] objects)
        {
            if (objects == null || objects.Length == PaneScopeAspectDesigner.HideSolution(1641119))
            {
                return (DomainSettings)PaneScopeAspectDesigner.HideSolution(1641127);
            }
            DomainSettings digestAlgorithm = DisconnectXmlFile(objects[PaneScopeAspectDesigner.HideSolution(1641131)] as DeploymentInvoker);
            return digestAlgorithm;
        }
        /// <summary>
        /// Maps the algorithm identifier string inside the signer entry to a DomainSettings value.
        /// Every failed lookup returns the default assigned at the start. An identifier matching
        /// none of the known strings also keeps that default, so callers cannot tell a missing
        /// entry from an unknown algorithm.
        /// </summary>
        private DomainSettings DisconnectXmlFile(DeploymentInvoker contentInfo)
        {
            DomainSettings digestAlgorithm = (DomainSettings)PaneScopeAspectDesigner.HideSolution(1641139);
            DeploymentInvoker signedData;
            DeploymentInvoker signerInfo = AllocatePane(contentInfo, out signedData);
            if (signerInfo == null)
            {
                return digestAlgorithm;
            }
            DeploymentInvoker algorithmIdentifier = signerInfo[PaneScopeAspectDesigner.HideSolution(1641143)] as DeploymentInvoker;
            if (algorithmIdentifier == null || algorithmIdentifier.Count == PaneScopeAspectDesigner.HideSolution(1641147))
            {
                return digestAlgorithm;
            }
            if (!(algorithmIdentifier[PaneScopeAspectDesigner.HideSolution(1641159)] is AssemblyLayout algorithm))
            {
                return digestAlgorithm;
            }
            string oid = algorithm.FormatPackage;
            // The == comparison is an exact ordinal string match, so any difference in form from
            // the expected identifiers falls through to the default.
            if (oid == ImageOptionsAspectDesigner.BuildDomain(187481))
            {
                digestAlgorithm = (DomainSettings)PaneScopeAspectDesigner.HideSolution(1641163);
            }
            else if (oid == ImageOptionsAspectDesigner.BuildDomain(187508))
            {
                digestAlgorithm = (DomainSettings)PaneScopeAspectDesigner.HideSolution(1641167);
            }
            else if (oid == ImageOptionsAspectDesigner.BuildDomain(187553))
            {
                digestAlgorithm = (DomainSettings)PaneScopeAspectDesigner.HideSolution(1641171);
            }
            else if (oid == ImageOptionsAspectDesigner.BuildDomain(187598))
            {
                digestAlgorithm = (DomainSettings)PaneScopeAspectDesigner.HideSolution(1641175);
            }
            return digestAlgorithm;
        }
    }
    /// <summary>
    /// Holds a dictionary plus three optional FormSite wrappers, each bound to its own key:
    /// activeReason, syncObject and colorToken. Each setter writes the new wrapper's BuildDomain
    /// value, or null, back to the same key, so the field and the dictionary stay in step.
    /// </summary>
    public class VectorContext
    {
        private QueueType dictionary;
        private FormSite firstEntry;
        private FormSite secondEntry;
        private FormSite thirdEntry;
        /// <summary>
        /// The new dictionary is an ActivityAttribute with childContainer set to currentManager,
        /// and all three entries start null.
        /// </summary>
        public VectorContext()
        {
            dictionary = new ActivityAttribute();
            dictionary[SolutionEventArgs.childContainer] = SolutionEventArgs.currentManager;
        }
        /// <summary>
        /// Keeps a reference to the given dictionary rather than copying it. A wrapper is created
        /// only for a key that holds a QueueOptions, and any other value there leaves the field
        /// null.
        /// </summary>
        public VectorContext(QueueType dictionary)
        {
            this.dictionary = dictionary;
            if (dictionary[SolutionEventArgs.activeReason] is QueueOptions first)
            {
                firstEntry = new FormSite(first);
            }
            if (dictionary[SolutionEventArgs.syncObject] is QueueOptions second)
            {
                secondEntry = new FormSite(second);
            }
            if (dictionary[SolutionEventArgs.colorToken] is QueueOptions third)
            {
                thirdEntry = new FormSite(third);
            }
        }
        /// <summary>
        /// This is the same dictionary the setters write into, so changes made through the
        /// properties are visible here.
        /// </summary>
        internal QueueType Publish => dictionary;
        public FormSite ReduceAspect
        {
            get => firstEntry;
            // The dictionary stores the wrapper's BuildDomain value, not the wrapper itself, so an
            // assignment must go through this setter to reach the dictionary.
            set
            {
                firstEntry = value;
                if (firstEntry == null)
                {
                    dictionary[SolutionEventArgs.activeReason] = null;
                }
                else
                {
                    dictionary[SolutionEventArgs.activeReason] = firstEntry.BuildDomain;
                }
            }
        }
        public FormSite SplitBookmark
        {
            get => secondEntry;
            set
            {
                secondEntry = value;
                if (secondEntry == null)
                {
                    dictionary[SolutionEventArgs.syncObject] = null;
                }
                else
                {
                    dictionary[SolutionEventArgs.syncObject] = secondEntry.BuildDomain;
                }
            }
        }
        public FormSite Join
        {
            get => thirdEntry;
            set
            {
                thirdEntry = value;
                if (thirdEntry == null)
                {
                    dictionary[SolutionEventArgs.colorToken] = null;
                }
                else
                {
                    dictionary[SolutionEventArgs.colorToken] = thirdEntry.BuildDomain;
                }
            }
        }
    }
    public class ConnectionSerializer
    {
        private ImageCollection streamObject;
        /// <summary>
        /// Throws ArgumentNullException for null data. The bytes are written into a fresh
        /// DeploymentOptions, and then the result of ToolbarLayout.ReplaceConnection replaces that
        /// partition, so later reads see the replaced object rather than the raw one. The
        /// uriAvailable key is set to currentMessage last.
        /// </summary>
        public ConnectionSerializer(byte[] data)
        {
            if (data == null)
            {
                throw new System.ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(1364));
            }
            streamObject = new ImageCollection();
            streamObject.ChangePartition = new DeploymentOptions();
            streamObject.ChangePartition.Write(data, PaneScopeAspectDesigner.HideSolution(1641187), data.Length);
            streamObject.ChangePartition = ToolbarLayout.ReplaceConnection(streamObject.ChangePartition);
            streamObject[SolutionEventArgs.uriAvailable] = SolutionEventArgs.currentMessage;
        }
        internal ConnectionSerializer(ImageCollection streamObject)
        {
            this.streamObject = streamObject;
        }
        internal ImageCollection BuildDomain => streamObject;
        public System.IO.Stream HideSolution => streamObject.SearchMemory;
    }
    /// <summary>
    /// Presents the stretches named by ranges as one readable stream over baseStream. It keeps no
    /// position of its own: the current stretch is rangeIndex, and the place within it is
    /// baseStream.Position. Nothing else may move baseStream while it is being read. Position,
    /// Seek, SetLength, Write and Flush return fixed values or do nothing.
    /// </summary>
    internal class DialogStack : System.IO.Stream
    {
        private System.IO.Stream baseStream;
        private long[] ranges;
        private int rangeIndex;
        /// <summary>
        /// Throws ArgumentNullException for null ranges and ArgumentOutOfRangeException when the
        /// count equals a guard value. It then seeks baseStream to the first stretch's start, so
        /// baseStream must be seekable.
        /// </summary>
        internal DialogStack(System.IO.Stream baseStream, long[] ranges)
        {
            if (ranges == null)
            {
                throw new System.ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(187643));
            }
            if (ranges.Length == PaneScopeAspectDesigner.HideSolution(1641327))
            {
                throw new System.ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(187702));
            }
            this.baseStream = baseStream;
            this.ranges = ranges;
            rangeIndex = PaneScopeAspectDesigner.HideSolution(1641335);
            baseStream.Position = ranges[rangeIndex];
        }
        /// <summary>
        /// Rewinds to the first stretch, so the same ranges can be read again from the start.
        /// </summary>
        internal void OrderPackage()
        {
            rangeIndex = PaneScopeAspectDesigner.HideSolution(1641207);
            baseStream.Position = ranges[rangeIndex];
        }
        /// <summary>
        /// Length is the sum of two fixed range entries rather than a total over the stretches, and
        /// Allocate relies on it to spot the final chunk.
        /// </summary>
        public override long Length => ranges[PaneScopeAspectDesigner.HideSolution(1641211)] + ranges[PaneScopeAspectDesigner.HideSolution(1641215)];
        public override bool CanRead => PaneScopeAspectDesigner.HideSolution(1641219) != 0;
        public override bool CanSeek => PaneScopeAspectDesigner.HideSolution(1641223) != 0;
        public override bool CanWrite => PaneScopeAspectDesigner.HideSolution(1641227) != 0;
        /// <summary>
        /// Reading Position always gives a fixed value, and writes to it are ignored. The real
        /// cursor is baseStream.Position.
        /// </summary>
        public override long Position
        {
            get => PaneScopeAspectDesigner.HideSolution(1641231);
            set
            {
            }
        }
        /// <summary>
        /// Reads from the current stretch up to its end, which is computed as start plus length.
        /// Example: a stretch starting at 0 with length 100 and a request of 100 returns 100
        /// without switching stretches. The next call finds zero bytes left and reads nothing.
        /// Because that 0 equals the computed length and is below the request, it moves to the next
        /// stretch and serves the request there.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // Once rangeIndex passes the last stretch, each call returns the fixed end value
            // without touching baseStream.
            if (rangeIndex >= ranges.Length / PaneScopeAspectDesigner.HideSolution(1641235))
            {
                return PaneScopeAspectDesigner.HideSolution(1641243);
            }
            long end = ranges[PaneScopeAspectDesigner.HideSolution(1641247) * rangeIndex] + ranges[PaneScopeAspectDesigner.HideSolution(1641251) * rangeIndex + PaneScopeAspectDesigner.HideSolution(1641255)];
            int length = (int)System.Math.Min(end - baseStream.Position, count);
            // The total counts only the bytes the underlying Read actually returned.
            int read = baseStream.Read(buffer, offset, length);
            offset += read;
            int total = read;
            // When the current range is used up before the request is filled, the rest of the
            // request is served from the next range. Only one range switch happens per call, so a request
            // longer than the remainder plus a whole next range returns fewer bytes than asked
            // for.
            if (read == length && length < count)
            {
                rangeIndex += PaneScopeAspectDesigner.HideSolution(1641259);
                if (rangeIndex < ranges.Length / PaneScopeAspectDesigner.HideSolution(1641263))
                {
                    baseStream.Position = ranges[PaneScopeAspectDesigner.HideSolution(1641267) * rangeIndex];
                    end = ranges[PaneScopeAspectDesigner.HideSolution(1641271) * rangeIndex] + ranges[PaneScopeAspectDesigner.HideSolution(1641275) * rangeIndex + PaneScopeAspectDesigner.HideSolution(1641279)];
                    length = (int)System.Math.Min(end - baseStream.Position, count - length);
                    length = baseStream.Read(buffer, offset, length);
                    total += length;
                }
            }
            return total;
        }
        /// <summary>
        /// Builds one array sized as the sum of two fixed range entries and fills it with two
        /// blocks of baseStream. The first block is read into the start of the array after a Seek.
        /// The second is read at an offset equal to a range entry after another Seek. The counts
        /// returned by Read are discarded, so a short read leaves the unread tail of a block as
        /// zero bytes. rangeIndex is not used.
        /// </summary>
        internal byte[] Publish()
        {
            byte[] data = new byte[ranges[PaneScopeAspectDesigner.HideSolution(1641283)] + ranges[PaneScopeAspectDesigner.HideSolution(1641287)]];
            baseStream.Seek(PaneScopeAspectDesigner.HideSolution(1641291), (System.IO.SeekOrigin)PaneScopeAspectDesigner.HideSolution(1641295));
            _ = baseStream.Read(data, PaneScopeAspectDesigner.HideSolution(1641299), (int)ranges[PaneScopeAspectDesigner.HideSolution(1641303)]);
            baseStream.Seek(ranges[PaneScopeAspectDesigner.HideSolution(1641307)], (System.IO.SeekOrigin)PaneScopeAspectDesigner.HideSolution(1641311));
            _ = baseStream.Read(data, (int)ranges[PaneScopeAspectDesigner.HideSolution(1641315)], (int)ranges[PaneScopeAspectDesigner.HideSolution(1641319)]);
            return data;
        }
        public override void Flush()
        {
        }
        /// <summary>
        /// Seek moves nothing and returns a fixed value; Publish seeks baseStream directly instead.
        /// </summary>
        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            return PaneScopeAspectDesigner.HideSolution(1641323);
        }
        public override void SetLength(long value)
        {
        }
        public override void Write(byte[] buffer, int offset, int count)
        {
        }
    }
    /// <summary>
    /// Encodes a bit string as a MemoryContext. bytes keeps the packed content, and addressSet
    /// holds the full encoded form: type byte, length bytes, one byte holding the leftover shift,
    /// then the packed bytes.
    /// </summary>
    public class ConditionToken : MemoryContext
    {
        private byte[] bytes;
        /// <summary>
        /// Throws ArgumentNullException for null bits. Each character moves shift down, and a
        /// character equal to the set-bit value turns on the bit at the masked shift. When shift
        /// reaches its reset point, the finished byte is stored and a new one is started. A partly
        /// filled byte left after the loop is still added.
        /// </summary>
        internal ConditionToken(string bits)
        {
            if (bits == null)
            {
                throw new System.ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(187799));
            }
            currentNode = (PluginConverter)PaneScopeAspectDesigner.HideSolution(1641371);
            List<byte> values = new List<byte>();
            byte current = (byte)PaneScopeAspectDesigner.HideSolution(1641375);
            int shift = PaneScopeAspectDesigner.HideSolution(1641379);
            for (int i = PaneScopeAspectDesigner.HideSolution(1641383); i < bits.Length; i += PaneScopeAspectDesigner.HideSolution(1641415))
            {
                shift -= PaneScopeAspectDesigner.HideSolution(1641387);
                if (bits[i] == PaneScopeAspectDesigner.HideSolution(1641391))
                {
                    current |= (byte)(PaneScopeAspectDesigner.HideSolution(1641395) << (shift & PaneScopeAspectDesigner.HideSolution(1641399)));
                }
                if (shift == PaneScopeAspectDesigner.HideSolution(1641403))
                {
                    values.Add(current);
                    current = (byte)PaneScopeAspectDesigner.HideSolution(1641407);
                    shift = PaneScopeAspectDesigner.HideSolution(1641411);
                }
            }
            if (shift > PaneScopeAspectDesigner.HideSolution(1641419))
            {
                values.Add(current);
            }
            bytes = values.ToArray();
            // BuildFile receives the packed length plus a fixed extra. Its output length is added
            // to size, because the number of length bytes depends on that value.
            int size = PaneScopeAspectDesigner.HideSolution(1641423) + bytes.Length + PaneScopeAspectDesigner.HideSolution(1641427);
            byte[] lengthBytes = BuildFile(bytes.Length + PaneScopeAspectDesigner.HideSolution(1641431));
            size += lengthBytes.Length;
            addressSet = new byte[size];
            addressSet[PaneScopeAspectDesigner.HideSolution(1641435)] = (byte)currentNode;
            System.Array.Copy(lengthBytes, PaneScopeAspectDesigner.HideSolution(1641439), addressSet, PaneScopeAspectDesigner.HideSolution(1641443), lengthBytes.Length);
            addressSet[PaneScopeAspectDesigner.HideSolution(1641447) + lengthBytes.Length] = (byte)shift;
            System.Array.Copy(bytes, PaneScopeAspectDesigner.HideSolution(1641451), addressSet, PaneScopeAspectDesigner.HideSolution(1641455) + lengthBytes.Length + PaneScopeAspectDesigner.HideSolution(1641459), bytes.Length);
            userDataDisposed = PaneScopeAspectDesigner.HideSolution(1641463) != 0;
        }
        /// <summary>
        /// Wraps already packed bytes, encoded as type byte, BuildFile length bytes and the bytes
        /// themselves, with no leftover-shift byte. Null input fails at bytes.Length. The array
        /// reference is kept as is, so later changes to the caller's array show in FormatPackage
        /// but not in addressSet, which holds a copy.
        /// </summary>
        internal ConditionToken(byte[] bytes)
        {
            currentNode = (PluginConverter)PaneScopeAspectDesigner.HideSolution(1641467);
            int size = PaneScopeAspectDesigner.HideSolution(1641471) + bytes.Length;
            byte[] lengthBytes = BuildFile(bytes.Length);
            size += lengthBytes.Length;
            addressSet = new byte[size];
            addressSet[PaneScopeAspectDesigner.HideSolution(1641475)] = (byte)currentNode;
            System.Array.Copy(lengthBytes, PaneScopeAspectDesigner.HideSolution(1641479), addressSet, PaneScopeAspectDesigner.HideSolution(1641483), lengthBytes.Length);
            System.Array.Copy(bytes, PaneScopeAspectDesigner.HideSolution(1641487), addressSet, PaneScopeAspectDesigner.HideSolution(1641491) + lengthBytes.Length, bytes.Length);
            userDataDisposed = PaneScopeAspectDesigner.HideSolution(1641495) != 0;
            this.bytes = bytes;
        }
        public byte[] FormatPackage => bytes;
        /// <summary>
        /// Reports the full encoded size, including the type and length bytes.
        /// </summary>
        internal override int Join()
        {
            return addressSet.Length;
        }
        /// <summary>
        /// Writes each byte of bytes as a run of digits, working from a starting bit position
        /// downward and appending the shifted and masked value at each position. It reads only
        /// bytes, so the leftover-shift byte in addressSet does not affect the text.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            for (int i = PaneScopeAspectDesigner.HideSolution(1641339); i < bytes.Length; i += PaneScopeAspectDesigner.HideSolution(1641367))
            {
                byte value = bytes[i];
                for (int bit = PaneScopeAspectDesigner.HideSolution(1641343); (bit < PaneScopeAspectDesigner.HideSolution(1641359)) == (PaneScopeAspectDesigner.HideSolution(1641363) != 0); bit -= PaneScopeAspectDesigner.HideSolution(1641355))
                {
                    _ = text.Append(value >> (bit & PaneScopeAspectDesigner.HideSolution(1641347)) & PaneScopeAspectDesigner.HideSolution(1641351));
                }
            }
            return text.ToString();
        }
    }
    /// <summary>
    /// A boolean MemoryContext with a fixed-size encoding: type byte, a fixed second byte, and a
    /// flag byte chosen by value.
    /// </summary>
    internal class EditorCollection : MemoryContext
    {
        private bool value;
        internal EditorCollection(bool value)
        {
            currentNode = (PluginConverter)PaneScopeAspectDesigner.HideSolution(1641503);
            this.value = value;
            byte[] data = new byte[PaneScopeAspectDesigner.HideSolution(1641507)];
            data[PaneScopeAspectDesigner.HideSolution(1641511)] = (byte)currentNode;
            data[PaneScopeAspectDesigner.HideSolution(1641515)] = (byte)PaneScopeAspectDesigner.HideSolution(1641519);
            int index = PaneScopeAspectDesigner.HideSolution(1641523);
            int flag;
            if (value)
            {
                flag = PaneScopeAspectDesigner.HideSolution(1641531);
            }
            else
            {
                flag = PaneScopeAspectDesigner.HideSolution(1641527);
            }
            data[index] = (byte)flag;
            addressSet = data;
            userDataDisposed = PaneScopeAspectDesigner.HideSolution(1641535) != 0;
        }
        /// <summary>
        /// Reads the value by comparing one byte of source with a fixed value, then rebuilds the
        /// same layout as the bool constructor instead of copying source. Every other byte of
        /// source is dropped, and any flag byte other than the compared value encodes as false.
        /// </summary>
        internal EditorCollection(byte[] source)
        {
            currentNode = (PluginConverter)PaneScopeAspectDesigner.HideSolution(1641539);
            value = source[PaneScopeAspectDesigner.HideSolution(1641543)] == PaneScopeAspectDesigner.HideSolution(1641547);
            byte[] data = new byte[PaneScopeAspectDesigner.HideSolution(1641551)];
            data[PaneScopeAspectDesigner.HideSolution(1641555)] = (byte)currentNode;
            data[PaneScopeAspectDesigner.HideSolution(1641559)] = (byte)PaneScopeAspectDesigner.HideSolution(1641563);
            data[PaneScopeAspectDesigner.HideSolution(1641567)] = (byte)(value ? PaneScopeAspectDesigner.HideSolution(1641575) : PaneScopeAspectDesigner.HideSolution(1641571));
            addressSet = data;
            userDataDisposed = PaneScopeAspectDesigner.HideSolution(1641579) != 0;
        }
        public bool FormatPackage => value;
        /// <summary>
        /// Returns a fixed size rather than measuring addressSet.
        /// </summary>
        internal override int Join()
        {
            return PaneScopeAspectDesigner.HideSolution(1641499);
        }
        public override string ToString()
        {
            return value.ToString();
        }
    }
    /// <summary>
    /// A DeploymentInvoker whose node type comes from a tag. With contextSpecific, a fixed base is
    /// added to tag; otherwise tag is used as given. The parameterless constructor passes a fixed
    /// tag and flag. CleanEditor masks DeployProject with a fixed mask, and AllocatePane and
    /// SortActivator compare that result against limits to accept or reject an entry.
    /// </summary>
    public class ActivityTable : DeploymentInvoker
    {
        internal ActivityTable(int tag, bool contextSpecific = true)
        {
            int type;
            if (contextSpecific)
            {
                type = PaneScopeAspectDesigner.HideSolution(1641587) + tag;
            }
            else
            {
                type = tag;
            }
            currentNode = (PluginConverter)type;
        }
        internal ActivityTable() : this(PaneScopeAspectDesigner.HideSolution(1641591), PaneScopeAspectDesigner.HideSolution(1641595) != 0)
        {
        }
        internal int CleanEditor => (int)DeployProject & PaneScopeAspectDesigner.HideSolution(1641583);
    }
    /// <summary>
    /// A MemoryContext with no content, whose encoding is a fixed-size array starting with its type
    /// byte. Join returns a fixed size, and ToString returns a fixed text.
    /// </summary>
    public class ConditionContext : MemoryContext
    {
        internal ConditionContext()
        {
            currentNode = (PluginConverter)PaneScopeAspectDesigner.HideSolution(1641971);
            byte[] data = new byte[PaneScopeAspectDesigner.HideSolution(1641975)];
            data[PaneScopeAspectDesigner.HideSolution(1641979)] = (byte)currentNode;
            addressSet = data;
            userDataDisposed = PaneScopeAspectDesigner.HideSolution(1641983) != 0;
        }
        internal override int Join()
        {
            return PaneScopeAspectDesigner.HideSolution(1641967);
        }
        public override string ToString()
        {
            return ImageOptionsAspectDesigner.BuildDomain(187842);
        }
    }
}
