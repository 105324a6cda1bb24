/*
 * Holds one block of state and converts two float arrays to and from typed byte payloads.
 * queryHeader encodes the ge-by-ge matrix in userDataCount and the ge handler values from pu into
 * two new childId slots, then appends a rootUserData entry that records both slot indexes under an
 * id. addressSet looks up an entry by that id, checks its payload sizes against ge and decodes the
 * payloads back into userDataCount and pu. In both directions one type code selects the element
 * size and the reader or writer delegate, so elementSizes and the three delegate tables built in
 * the static constructor must stay index-aligned. Separately, currentNode merges the chunk list in
 * pn into one buffer, activeAddress mirrors another instance, and managerInstance writes a
 * formatted dump to a stream.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Growable lists are each kept as an array plus a used count and a capacity: childId uses
    /// variableInstance and log, and rootUserData uses timerID and lockDisposed. New slots are
    /// taken at the used count, and the array is grown when the count reaches the capacity.
    /// </summary>
    internal class ImageEventArgsAspectDesigner
    {
        public uint pe;

        public DatabaseAttributeAspectDesigner pf;

        public uint pg;

        public uint ph;

        public uint pi;

        /// <summary>
        /// Allocated once in the constructor; activeAddress copies a fixed byte count into this
        /// existing array instead of replacing it, so its byte size (four bytes per float) must
        /// cover that count.
        /// </summary>
        public float[] pj;

        public uint pk;

        /// <summary>
        /// Bytes per element for each payload type code, filled once by the static constructor.
        /// queryHeader and addressSet multiply it by an element count to get a payload size in
        /// bytes.
        /// </summary>
        private static uint[] elementSizes;

        /// <summary>
        /// Created at a fixed length and filled with fresh objects in the constructor;
        /// activeAddress copies into these objects one by one rather than swapping the array.
        /// </summary>
        public RegistryHelperAspectDesigner[] pl;

        /// <summary>
        /// Number of chunks at the front of pn that currentNode merges; it is reset once the merge
        /// is done.
        /// </summary>
        public uint pm;

        /// <summary>
        /// Chunk list: each chunk's firstContainer holds its bytes and activeAddress holds its
        /// length. currentNode sets the list to null after merging it.
        /// </summary>
        public StoreFactoryAspectDesigner[] pn;

        public byte[] po;

        public int pp;

        /// <summary>
        /// Merged buffer built by currentNode. Once it is non-null, further currentNode calls only
        /// report and return, and po, ps and pr describe the same bytes.
        /// </summary>
        public byte[] pq;

        public uint pr;

        public uint ps;

        public float[] pt;

        /// <summary>
        /// Items whose handler values queryHeader encodes and addressSet restores, and which
        /// managerInstance prints. No method here allocates it; it must be assigned from outside or
        /// copied in by activeAddress, with at least ge entries.
        /// </summary>
        public FormTableAspectDesigner[] pu;

        public int colorSet;

        public uint queryMap;

        public byte[] lastTimer;

        public uint versionToken;

        public double[] reasonInstance;

        /// <summary>
        /// Matrix of ge*ge values. queryHeader encodes it only when it is non-null, and addressSet
        /// replaces it with a fresh array on every matrix read.
        /// </summary>
        public float[] userDataCount;

        public float[] reasonHeader;

        /// <summary>
        /// Payload slots. Entries from variableInstance up to log are already created but unused,
        /// and userDataDisposed grows the array when they run out.
        /// </summary>
        public ToolbarManagerAspectDesigner[] childId;

        /// <summary>
        /// Number of childId slots in use, which is also the index of the next slot to fill.
        /// </summary>
        public uint variableInstance;

        /// <summary>
        /// Capacity of childId, raised by userDataDisposed along with the array.
        /// </summary>
        public uint log;

        /// <summary>
        /// Lookup entries appended by queryHeader and searched by id in addressSet; only the first
        /// timerID entries are in use.
        /// </summary>
        public DeploymentDictionaryAspectDesigner[] rootUserData;

        /// <summary>
        /// Number of rootUserData entries in use and the index where queryHeader writes the next
        /// one.
        /// </summary>
        public uint timerID;

        /// <summary>
        /// Capacity of rootUserData, raised by queryHeader when timerID reaches it.
        /// </summary>
        public uint lockDisposed;

        public uint generatorCollection;

        /// <summary>
        /// When zero, currentNode merges nothing.
        /// </summary>
        public uint containerHandle;

        public uint currentLog;

        public const uint cancelCache = 10u;

        public const uint currentFont = 10u;

        /// <summary>
        /// Byte-to-float decoders for matrix payloads, indexed by the type code stored in the
        /// payload slot.
        /// </summary>
        private static BookmarkStackAspectDesigner[] matrixReaders;

        /// <summary>
        /// Byte-to-float decoders for vector payloads, indexed by the same type codes as
        /// matrixReaders.
        /// </summary>
        private static BookmarkStackAspectDesigner[] vectorReaders;

        /// <summary>
        /// Float-to-byte encoders used by queryHeader for both payloads, indexed by the type code
        /// that is written into the slot.
        /// </summary>
        private static TemplateConverterAspectDesigner[] writers;

        /// <summary>
        /// Only pf, pj, pl and pt are set up here, and every other array field starts null. childId
        /// and rootUserData can grow from null, because their grow steps copy zero old entries
        /// while the counts are still zero.
        /// </summary>
        public ImageEventArgsAspectDesigner() {
            pf = (DatabaseAttributeAspectDesigner)PaneScopeAspectDesigner.HideSolution(2727670);
            pj = new float[PaneScopeAspectDesigner.HideSolution(2727674)];
            pl = new RegistryHelperAspectDesigner[PaneScopeAspectDesigner.HideSolution(2727682)];
            // Each slot gets its own object so activeAddress can copy into it in place.
            for (int i = PaneScopeAspectDesigner.HideSolution(2727686); i < pl.Length; i += PaneScopeAspectDesigner.HideSolution(2727690)) pl[i] = new RegistryHelperAspectDesigner();
            pt = new float[PaneScopeAspectDesigner.HideSolution(2727678)];
        }

        /// <summary>
        /// Runs once, before the type is first used. The matrix and vector reader tables call the
        /// same four ResourceEditorAspectDesigner decoders in the same order, each with its own
        /// offset step, so a type code means the same element encoding for both payloads.
        /// </summary>
        static ImageEventArgsAspectDesigner() {
            uint[] sizes = new uint[PaneScopeAspectDesigner.HideSolution(2727694)];
            // The size table is filled in place by SplitBookmark from a numeric key instead of
            // being listed here.
            PaneScopeAspectDesigner.SplitBookmark(sizes, 2727698);
            elementSizes = sizes;
            BookmarkStackAspectDesigner[] matrix = new BookmarkStackAspectDesigner[PaneScopeAspectDesigner.HideSolution(2727715)];
            matrix[PaneScopeAspectDesigner.HideSolution(2727719)] = new BookmarkStackAspectDesigner(previousContainer);
            matrix[PaneScopeAspectDesigner.HideSolution(2727723)] = new BookmarkStackAspectDesigner(generatorCache);
            matrix[PaneScopeAspectDesigner.HideSolution(2727727)] = new BookmarkStackAspectDesigner(userDataID);
            matrix[PaneScopeAspectDesigner.HideSolution(2727731)] = new BookmarkStackAspectDesigner(handler);
            matrixReaders = matrix;
            BookmarkStackAspectDesigner[] vector = new BookmarkStackAspectDesigner[PaneScopeAspectDesigner.HideSolution(2727735)];
            vector[PaneScopeAspectDesigner.HideSolution(2727739)] = new BookmarkStackAspectDesigner(lockAvailable);
            vector[PaneScopeAspectDesigner.HideSolution(2727743)] = new BookmarkStackAspectDesigner(lastColor);
            vector[PaneScopeAspectDesigner.HideSolution(2727747)] = new BookmarkStackAspectDesigner(managerLength);
            vector[PaneScopeAspectDesigner.HideSolution(2727751)] = new BookmarkStackAspectDesigner(valuesPosition);
            vectorReaders = vector;
            TemplateConverterAspectDesigner[] output = new TemplateConverterAspectDesigner[PaneScopeAspectDesigner.HideSolution(2727755)];
            output[PaneScopeAspectDesigner.HideSolution(2727759)] = new TemplateConverterAspectDesigner(nameSet);
            output[PaneScopeAspectDesigner.HideSolution(2727763)] = new TemplateConverterAspectDesigner(outputLength);
            output[PaneScopeAspectDesigner.HideSolution(2727767)] = new TemplateConverterAspectDesigner(colorMap);
            output[PaneScopeAspectDesigner.HideSolution(2727771)] = new TemplateConverterAspectDesigner(parentFont);
            writers = output;
        }

        /// <summary>
        /// Clears lastTimer and resets versionToken to a fixed value; no other field is touched.
        /// </summary>
        public void firstContainer() {
            lastTimer = null;
            versionToken = (uint)PaneScopeAspectDesigner.HideSolution(2727006);
        }

        /// <summary>
        /// Makes this instance mirror the given one. Scalars are copied by value, and pj and pt
        /// receive a fixed byte count into this instance's own arrays. Each pl element copies from
        /// its counterpart through its own firstContainer method. All other array fields are
        /// assigned by reference, so both instances then share those arrays, and a later change
        /// made through either one is seen by the other.
        /// </summary>
        public void activeAddress(ImageEventArgsAspectDesigner firstContainer) {
            pe = firstContainer.pe;
            pf = firstContainer.pf;
            pg = firstContainer.pg;
            ph = firstContainer.ph;
            pi = firstContainer.pi;
            Buffer.BlockCopy(firstContainer.pj, PaneScopeAspectDesigner.HideSolution(2727010), pj, PaneScopeAspectDesigner.HideSolution(2727014), PaneScopeAspectDesigner.HideSolution(2727018));
            pk = firstContainer.pk;
            // The bound is a fixed count rather than pl.Length, so the pl arrays of both instances
            // must be at least that long.
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2727022); i < (uint)PaneScopeAspectDesigner.HideSolution(2727030); i += (uint)PaneScopeAspectDesigner.HideSolution(2727026)) pl[(int)i].firstContainer(firstContainer.pl[(int)i]);
            pm = firstContainer.pm;
            pn = firstContainer.pn;
            po = firstContainer.po;
            pp = firstContainer.pp;
            pq = firstContainer.pq;
            pr = firstContainer.pr;
            ps = firstContainer.ps;
            Buffer.BlockCopy(firstContainer.pt, PaneScopeAspectDesigner.HideSolution(2727034), pt, PaneScopeAspectDesigner.HideSolution(2727038), PaneScopeAspectDesigner.HideSolution(2727042));
            pu = firstContainer.pu;
            queryMap = firstContainer.queryMap;
            lastTimer = firstContainer.lastTimer;
            versionToken = firstContainer.versionToken;
            reasonInstance = firstContainer.reasonInstance;
            userDataCount = firstContainer.userDataCount;
            reasonHeader = firstContainer.reasonHeader;
            childId = firstContainer.childId;
            variableInstance = firstContainer.variableInstance;
            log = firstContainer.log;
            rootUserData = firstContainer.rootUserData;
            timerID = firstContainer.timerID;
            lockDisposed = firstContainer.lockDisposed;
            generatorCollection = firstContainer.generatorCollection;
            containerHandle = firstContainer.containerHandle;
            currentLog = firstContainer.currentLog;
        }

        /// <summary>
        /// Grows childId by a fixed step. The first variableInstance slots are carried over by
        /// reference and the new tail gets fresh objects; slots between variableInstance and the
        /// old log are not carried over. For instance, with variableInstance and log both 4 and a
        /// step of 4, log becomes 8, slots 0 to 3 are kept and slots 4 to 7 are new.
        /// </summary>
        public void userDataDisposed() {
            log += (uint)PaneScopeAspectDesigner.HideSolution(2727046);
            ToolbarManagerAspectDesigner[] items = new ToolbarManagerAspectDesigner[log];
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2727050); i < variableInstance; i += (uint)PaneScopeAspectDesigner.HideSolution(2727054)) items[(int)i] = childId[(int)i];
            for (uint j = variableInstance; j < log; j += (uint)PaneScopeAspectDesigner.HideSolution(2727058)) items[(int)j] = new ToolbarManagerAspectDesigner();
            childId = items;
        }

        /// <summary>
        /// Concatenates the first pm chunks of pn into pq, then points po and pr at the result. The
        /// first pass sums every chunk length. The second pass copies only chunks with non-null
        /// bytes, at a running offset, and empties each one after copying. With chunk lengths 3, 5
        /// and 2 and both totals starting at zero, pq is 10 bytes and holds the chunks at offsets
        /// 0, 3 and 8.
        /// </summary>
        public void currentNode(ProcessContextAspectDesigner firstContainer) {
            // Merging twice is refused: the context is given a message, and the existing buffer
            // and chunk list are left unchanged.
            if (pq != null) {
                firstContainer.currentNode(ImageOptionsAspectDesigner.BuildDomain(740980), new object[PaneScopeAspectDesigner.HideSolution(2727062)]);
                return;
            }
            // Nothing to merge, so pq stays null and the chunk list is kept.
            if (containerHandle == 0u) return;
            uint length = (uint)PaneScopeAspectDesigner.HideSolution(2727066);
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2727070); i < pm; i += (uint)PaneScopeAspectDesigner.HideSolution(2727074)) length += pn[(int)i].activeAddress;
            pq = new byte[length];
            ps = length;
            length = (uint)PaneScopeAspectDesigner.HideSolution(2727078);
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2727082); i < pm; i += (uint)PaneScopeAspectDesigner.HideSolution(2727094)) if (pn[(int)i].firstContainer != null) {
                    Buffer.BlockCopy(pn[(int)i].firstContainer, PaneScopeAspectDesigner.HideSolution(2727086), pq, (int)length, (int)pn[(int)i].activeAddress);
                    length += pn[(int)i].activeAddress;
                    pn[(int)i].firstContainer = null;
                    pn[(int)i].activeAddress = (uint)PaneScopeAspectDesigner.HideSolution(2727090);
                }
            // After the merge the chunk list is gone, so pn must be rebuilt before anything
            // indexes it again.
            pm = (uint)PaneScopeAspectDesigner.HideSolution(2727098);
            pn = null;
            po = pq;
            pp = PaneScopeAspectDesigner.HideSolution(2727102);
            pr = ps;
        }

        /// <summary>
        /// Restores userDataCount and the pu handler values from the first entry whose nl equals
        /// the given id. If no entry matches, or the entry's nm differs from ge, the method returns
        /// a fixed result before changing any state. Each payload's byte size is checked before
        /// decoding: with ge = 3 and an element size of 4, the matrix must be 36 bytes (9 values)
        /// and the vector 12 bytes (3 values).
        /// </summary>
        public bool addressSet(StubManagerAspectDesigner firstContainer, uint activeAddress) {
            // entry is taken once before the loop, and the loop reassigns it on every pass. Each
            // test in the loop therefore checks the entry at the current index.
            DeploymentDictionaryAspectDesigner entry = rootUserData[PaneScopeAspectDesigner.HideSolution(2727106)];
            uint index = (uint)PaneScopeAspectDesigner.HideSolution(2727110);
            for (; index < timerID; index += (uint)PaneScopeAspectDesigner.HideSolution(2727114)) {
                entry = rootUserData[(int)index];
                if (entry.nl == activeAddress) {
                    break;
                }
                continue;
            }
            // The index reaches timerID only when the search found no match.
            if (index == timerID) return (byte)PaneScopeAspectDesigner.HideSolution(2727118) != 0;
            if (entry.nm != firstContainer.ge) return (byte)PaneScopeAspectDesigner.HideSolution(2727122) != 0;
            // The matrix payload is optional; when it is null the method goes straight to the
            // vector.
            ToolbarManagerAspectDesigner matrix = entry.firstContainer();
            if (matrix != null) {
                uint expected = elementSizes[(int)matrix.firstContainer] * firstContainer.ge * firstContainer.ge;
                if (matrix.addressSet != expected) return (byte)PaneScopeAspectDesigner.HideSolution(2727126) != 0;
                uint count = firstContainer.ge * firstContainer.ge;
                // userDataCount is replaced before the vector check below, so a later vector size
                // mismatch returns with the new matrix values already stored.
                userDataCount = new float[count];
                matrixReaders[(int)matrix.firstContainer](matrix.currentNode, userDataCount, count);
            }
            ToolbarManagerAspectDesigner vector = entry.activeAddress();
            if (vector != null) {
                uint expected = elementSizes[(int)vector.firstContainer] * firstContainer.ge;
                if (vector.addressSet != expected) return (byte)PaneScopeAspectDesigner.HideSolution(2727130) != 0;
                uint count = firstContainer.ge;
                float[] values = new float[count];
                vectorReaders[(int)vector.firstContainer](vector.currentNode, values, count);
                index = (uint)PaneScopeAspectDesigner.HideSolution(2727134);
                // The decoded floats are truncated to int, and pu must have at least ge entries.
                for (; index < firstContainer.ge; index += (uint)PaneScopeAspectDesigner.HideSolution(2727138)) pu[(int)index].handler = (int)values[(int)index];
            }
            return (byte)PaneScopeAspectDesigner.HideSolution(2727142) != 0;
        }

        /// <summary>
        /// Encodes the current state into two new childId slots and appends a rootUserData entry
        /// that ties them together. The method does nothing unless pi has one fixed value. nextId
        /// is a local counter that restarts on every call, so each call hands out the same id
        /// sequence to the two slots and to entry.nl.
        /// </summary>
        public void queryHeader(StubManagerAspectDesigner firstContainer) {
            if (pi != (uint)PaneScopeAspectDesigner.HideSolution(2727146)) return;
            uint nextId = (uint)PaneScopeAspectDesigner.HideSolution(2727150);
            int matrixIndex = PaneScopeAspectDesigner.HideSolution(2727154);
            if (userDataCount != null) {
                // Grows the array first so that the slot at variableInstance exists before it is
                // filled.
                if (variableInstance == log) userDataDisposed();
                matrixIndex = (int)variableInstance;
                childId[matrixIndex].currentNode = null;
                uint next;
                next = nextId + (uint)PaneScopeAspectDesigner.HideSolution(2727158);
                childId[matrixIndex].userDataDisposed = nextId;
                nextId = next;
                // The encoding and type code are fixed values, and the type code picks both the
                // element size and the writer. For example, ge = 3 with an element size of 4 gives
                // 9 values in 36 bytes.
                childId[matrixIndex].activeAddress = (BookmarkSettingsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2727162);
                childId[matrixIndex].firstContainer = (PathServiceAspectDesigner)PaneScopeAspectDesigner.HideSolution(2727166);
                uint count = firstContainer.ge * firstContainer.ge;
                uint size = count * elementSizes[(int)childId[matrixIndex].firstContainer];
                childId[matrixIndex].currentNode = new byte[size];
                writers[(int)childId[matrixIndex].firstContainer](userDataCount, childId[matrixIndex].currentNode, count);
                childId[matrixIndex].addressSet = size;
                variableInstance += (uint)PaneScopeAspectDesigner.HideSolution(2727170);
            }
            // If there is no matrix, matrixIndex keeps its initial value, and entry.currentNode
            // records that value.
            int vectorIndex = PaneScopeAspectDesigner.HideSolution(2727174);
            // The array is grown before the vector slot is taken; vectorIndex is assigned again
            // just below in every case.
            if (variableInstance == log) {
                userDataDisposed();
                vectorIndex = (int)variableInstance;
                if (matrixIndex >= PaneScopeAspectDesigner.HideSolution(2727178)) matrixIndex = vectorIndex - PaneScopeAspectDesigner.HideSolution(2727182);
            }
            vectorIndex = (int)variableInstance;
            childId[vectorIndex].currentNode = null;
            uint afterVector;
            afterVector = nextId + (uint)PaneScopeAspectDesigner.HideSolution(2727186);
            childId[vectorIndex].userDataDisposed = nextId;
            nextId = afterVector;
            childId[vectorIndex].activeAddress = (BookmarkSettingsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2727190);
            childId[vectorIndex].firstContainer = (PathServiceAspectDesigner)PaneScopeAspectDesigner.HideSolution(2727194);
            uint valueCount = firstContainer.ge;
            uint valueSize = valueCount * elementSizes[(int)childId[vectorIndex].firstContainer];
            childId[vectorIndex].currentNode = new byte[valueSize];
            // Values are read from pu by index, so pu must hold at least ge items; the int
            // handlers become floats before they are encoded.
            float[] values = new float[valueCount];
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2727198); i < valueCount; i += (uint)PaneScopeAspectDesigner.HideSolution(2727202)) {
                FormTableAspectDesigner item = pu[(int)i];
                values[(int)i] = item.handler;
            }
            // The writer receives an element count, not a byte count, and fills exactly valueSize
            // bytes.
            writers[(int)childId[vectorIndex].firstContainer](values, childId[vectorIndex].currentNode, valueCount);
            childId[vectorIndex].addressSet = valueSize;
            variableInstance += (uint)PaneScopeAspectDesigner.HideSolution(2727206);
            // Grows rootUserData by a fixed step once every allocated entry is in use. Old entries
            // are kept by reference and the new ones are fresh objects.
            if (timerID == lockDisposed) {
                uint oldLength = lockDisposed;
                lockDisposed += (uint)PaneScopeAspectDesigner.HideSolution(2727210);
                DeploymentDictionaryAspectDesigner[] entries = new DeploymentDictionaryAspectDesigner[lockDisposed];
                for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2727214); i < oldLength; i += (uint)PaneScopeAspectDesigner.HideSolution(2727218)) entries[(int)i] = rootUserData[(int)i];
                for (uint j = oldLength; j < lockDisposed; j += (uint)PaneScopeAspectDesigner.HideSolution(2727222)) entries[(int)j] = new DeploymentDictionaryAspectDesigner();
                rootUserData = entries;
            }
            // The entry links back to this instance twice and stores both slot indexes, ge in nm
            // and the next id in nl. addressSet later matches on nl and nm.
            DeploymentDictionaryAspectDesigner entry = rootUserData[timerID];
            entry.userDataDisposed = this;
            entry.currentNode = matrixIndex;
            entry.addressMap = (uint)PaneScopeAspectDesigner.HideSolution(2727226);
            entry.nm = firstContainer.ge;
            uint afterEntry;
            afterEntry = nextId + (uint)PaneScopeAspectDesigner.HideSolution(2727230);
            entry.nl = nextId;
            nextId = afterEntry;
            entry.addressSet = this;
            entry.queryHeader = vectorIndex;
            // timerID is advanced last, so it counts only entries that are fully filled.
            timerID += (uint)PaneScopeAspectDesigner.HideSolution(2727234);
        }

        /// <summary>
        /// Subtracts a fixed offset from queryMap as an int, scales the result and returns it as a
        /// float through a uint cast. If queryMap is below the offset, the negative product wraps
        /// to a large unsigned value under the default unchecked conversion.
        /// </summary>
        public static float addressMap(ImageEventArgsAspectDesigner firstContainer) {
			return (uint)(((int)firstContainer.queryMap - PaneScopeAspectDesigner.HideSolution(2727238)) * PaneScopeAspectDesigner.HideSolution(2727242));
        }

        /// <summary>
        /// Returns a fixed value from Publish; the argument is not read.
        /// </summary>
        public static float timer(ImageEventArgsAspectDesigner firstContainer) {
            return PaneScopeAspectDesigner.Publish(2727246);
        }

        /// <summary>
        /// Writes a formatted dump of this instance to the stream: a header, then pe, pf, pg and
        /// pi, then one block for each of the first n entries of pu, and closing text. n is the
        /// first argument, so pu needs at least that many items. Every write goes through
        /// FileManagerAspectDesigner.BuildDomain with a format looked up by numeric id and an
        /// argument array.
        /// </summary>
        public void managerInstance(int firstContainer, Stream activeAddress) {
            string format;
            object[] values;
            FileManagerAspectDesigner.BuildDomain(activeAddress, ImageOptionsAspectDesigner.BuildDomain(741069), new object[PaneScopeAspectDesigner.HideSolution(2727250)]);
            format = ImageOptionsAspectDesigner.BuildDomain(741106);
            values = new object[PaneScopeAspectDesigner.HideSolution(2727254)];
            // One shared marker string is passed before a value only when the value is non-zero,
            // and an empty string is passed otherwise. pe, pf, nv and addressSet follow this
            // pattern.
            values[PaneScopeAspectDesigner.HideSolution(2727258)] = (pe != 0u) ? ImageOptionsAspectDesigner.BuildDomain(717674) : "";
            values[PaneScopeAspectDesigner.HideSolution(2727262)] = pe;
            FileManagerAspectDesigner.BuildDomain(activeAddress, format, values);
            format = ImageOptionsAspectDesigner.BuildDomain(741141);
            values = new object[PaneScopeAspectDesigner.HideSolution(2727266)];
            values[PaneScopeAspectDesigner.HideSolution(2727270)] = ((int)pf == 0) ? "" : ImageOptionsAspectDesigner.BuildDomain(717674);
            values[PaneScopeAspectDesigner.HideSolution(2727274)] = (int)pf;
            FileManagerAspectDesigner.BuildDomain(activeAddress, format, values);
            format = ImageOptionsAspectDesigner.BuildDomain(741174);
            values = new object[PaneScopeAspectDesigner.HideSolution(2727278)];
            values[PaneScopeAspectDesigner.HideSolution(2727282)] = pg;
            FileManagerAspectDesigner.BuildDomain(activeAddress, format, values);
            format = ImageOptionsAspectDesigner.BuildDomain(741209);
            values = new object[PaneScopeAspectDesigner.HideSolution(2727286)];
            values[PaneScopeAspectDesigner.HideSolution(2727290)] = pi;
            FileManagerAspectDesigner.BuildDomain(activeAddress, format, values);
            // Each block prints the item's index, its scalar fields, two pair lists and
            // previousContainer, then a per-item trailer.
            for (int i = PaneScopeAspectDesigner.HideSolution(2727294); i < firstContainer; i += PaneScopeAspectDesigner.HideSolution(2727462)) {
                FormTableAspectDesigner item = pu[i];
                format = ImageOptionsAspectDesigner.BuildDomain(741236);
                values = new object[PaneScopeAspectDesigner.HideSolution(2727298)];
                values[PaneScopeAspectDesigner.HideSolution(2727302)] = i;
                FileManagerAspectDesigner.BuildDomain(activeAddress, format, values);
                format = ImageOptionsAspectDesigner.BuildDomain(741267);
                values = new object[PaneScopeAspectDesigner.HideSolution(2727306)];
                values[PaneScopeAspectDesigner.HideSolution(2727310)] = (item.nv == 0u) ? "" : ImageOptionsAspectDesigner.BuildDomain(717674);
                values[PaneScopeAspectDesigner.HideSolution(2727314)] = item.nv;
                FileManagerAspectDesigner.BuildDomain(activeAddress, format, values);
                format = ImageOptionsAspectDesigner.BuildDomain(741304);
                values = new object[PaneScopeAspectDesigner.HideSolution(2727318)];
                values[PaneScopeAspectDesigner.HideSolution(2727322)] = item.activeAddress;
                FileManagerAspectDesigner.BuildDomain(activeAddress, format, values);
                format = ImageOptionsAspectDesigner.BuildDomain(741351);
                values = new object[PaneScopeAspectDesigner.HideSolution(2727326)];
                values[PaneScopeAspectDesigner.HideSolution(2727330)] = item.userDataDisposed;
                FileManagerAspectDesigner.BuildDomain(activeAddress, format, values);
                format = ImageOptionsAspectDesigner.BuildDomain(741384);
                values = new object[PaneScopeAspectDesigner.HideSolution(2727334)];
                values[PaneScopeAspectDesigner.HideSolution(2727338)] = item.currentNode;
                FileManagerAspectDesigner.BuildDomain(activeAddress, format, values);
                format = ImageOptionsAspectDesigner.BuildDomain(741417);
                values = new object[PaneScopeAspectDesigner.HideSolution(2727342)];
                values[PaneScopeAspectDesigner.HideSolution(2727346)] = (item.addressSet == 0u) ? "" : ImageOptionsAspectDesigner.BuildDomain(717674);
                values[PaneScopeAspectDesigner.HideSolution(2727350)] = item.addressSet;
                FileManagerAspectDesigner.BuildDomain(activeAddress, format, values);
                format = ImageOptionsAspectDesigner.BuildDomain(741460);
                values = new object[PaneScopeAspectDesigner.HideSolution(2727354)];
                values[PaneScopeAspectDesigner.HideSolution(2727358)] = item.queryHeader;
                FileManagerAspectDesigner.BuildDomain(activeAddress, format, values);
                FileManagerAspectDesigner.BuildDomain(activeAddress, ImageOptionsAspectDesigner.BuildDomain(741491), new object[PaneScopeAspectDesigner.HideSolution(2727362)]);
                uint j;
                // Prints item.activeAddress pairs taken from generatorCache and userDataID at the
                // same index, so both arrays need at least that many entries.
                for (j = (uint)PaneScopeAspectDesigner.HideSolution(2727366); j < item.activeAddress; j += (uint)PaneScopeAspectDesigner.HideSolution(2727382)) {
                    format = ImageOptionsAspectDesigner.BuildDomain(741538);
                    values = new object[PaneScopeAspectDesigner.HideSolution(2727370)];
                    values[PaneScopeAspectDesigner.HideSolution(2727374)] = item.generatorCache[(int)j];
                    values[PaneScopeAspectDesigner.HideSolution(2727378)] = item.userDataID[(int)j];
                    FileManagerAspectDesigner.BuildDomain(activeAddress, format, values);
                }
                // The same closing format ends both pair lists.
                FileManagerAspectDesigner.BuildDomain(activeAddress, ImageOptionsAspectDesigner.BuildDomain(31011), new object[PaneScopeAspectDesigner.HideSolution(2727386)]);
                format = ImageOptionsAspectDesigner.BuildDomain(741559);
                values = new object[PaneScopeAspectDesigner.HideSolution(2727390)];
                values[PaneScopeAspectDesigner.HideSolution(2727394)] = item.addressMap;
                FileManagerAspectDesigner.BuildDomain(activeAddress, format, values);
                format = ImageOptionsAspectDesigner.BuildDomain(741590);
                values = new object[PaneScopeAspectDesigner.HideSolution(2727398)];
                values[PaneScopeAspectDesigner.HideSolution(2727402)] = item.managerInstance;
                FileManagerAspectDesigner.BuildDomain(activeAddress, format, values);
                FileManagerAspectDesigner.BuildDomain(activeAddress, ImageOptionsAspectDesigner.BuildDomain(741625), new object[PaneScopeAspectDesigner.HideSolution(2727406)]);
                // The number of timer pairs depends on addressMap. It is one fixed count when
                // addressMap equals a given value, and otherwise a count derived linearly from
                // activeAddress, so item.timer must be at least that long.
                int count = ((int)item.addressMap == PaneScopeAspectDesigner.HideSolution(2727410)) ? PaneScopeAspectDesigner.HideSolution(2727422) : (int)(item.activeAddress * PaneScopeAspectDesigner.HideSolution(2727414)) - PaneScopeAspectDesigner.HideSolution(2727418);
                for (int k = PaneScopeAspectDesigner.HideSolution(2727426); k < count; k += PaneScopeAspectDesigner.HideSolution(2727442)) {
                    format = ImageOptionsAspectDesigner.BuildDomain(741538);
                    values = new object[PaneScopeAspectDesigner.HideSolution(2727430)];
                    values[PaneScopeAspectDesigner.HideSolution(2727434)] = item.timer[k].activeAddress;
                    values[PaneScopeAspectDesigner.HideSolution(2727438)] = item.timer[k].firstContainer;
                    FileManagerAspectDesigner.BuildDomain(activeAddress, format, values);
                }
                FileManagerAspectDesigner.BuildDomain(activeAddress, ImageOptionsAspectDesigner.BuildDomain(31011), new object[PaneScopeAspectDesigner.HideSolution(2727446)]);
                format = ImageOptionsAspectDesigner.BuildDomain(741666);
                values = new object[PaneScopeAspectDesigner.HideSolution(2727450)];
                values[PaneScopeAspectDesigner.HideSolution(2727454)] = item.previousContainer;
                FileManagerAspectDesigner.BuildDomain(activeAddress, format, values);
                FileManagerAspectDesigner.BuildDomain(activeAddress, ImageOptionsAspectDesigner.BuildDomain(741701), new object[PaneScopeAspectDesigner.HideSolution(2727458)]);
            }
            FileManagerAspectDesigner.BuildDomain(activeAddress, ImageOptionsAspectDesigner.BuildDomain(732129), new object[PaneScopeAspectDesigner.HideSolution(2727466)]);
        }

        /// <summary>
        /// Matrix reader. It decodes count unsigned values with
        /// ResourceEditorAspectDesigner.addressSet, advancing the byte offset by a fixed width each
        /// time, and stores each value as a float. Values above 2^24 may be rounded. The third
        /// argument is an element count, so callers size the bytes as count times the element size.
        /// </summary>
        private static void previousContainer(byte[] firstContainer, float[] activeAddress, uint userDataDisposed) {
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2727470), offset = (uint)PaneScopeAspectDesigner.HideSolution(2727474); i < userDataDisposed; i += (uint)PaneScopeAspectDesigner.HideSolution(2727482)) {
                uint value;
                value = ResourceEditorAspectDesigner.addressSet(firstContainer, (int)offset);
                offset += (uint)PaneScopeAspectDesigner.HideSolution(2727478);
                activeAddress[(int)i] = value;
            }
        }

        /// <summary>
        /// Follows the same pattern as the previous reader, but decodes each element with
        /// ResourceEditorAspectDesigner.currentNode.
        /// </summary>
        private static void generatorCache(byte[] firstContainer, float[] activeAddress, uint userDataDisposed) {
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2727486), offset = (uint)PaneScopeAspectDesigner.HideSolution(2727490); i < userDataDisposed; i += (uint)PaneScopeAspectDesigner.HideSolution(2727498)) {
                uint value;
                value = ResourceEditorAspectDesigner.currentNode(firstContainer, (int)offset);
                offset += (uint)PaneScopeAspectDesigner.HideSolution(2727494);
                activeAddress[(int)i] = value;
            }
        }

        /// <summary>
        /// Decodes floats directly through the out parameter of ResourceEditorAspectDesigner.timer,
        /// so the values need no conversion.
        /// </summary>
        private static void userDataID(byte[] firstContainer, float[] activeAddress, uint userDataDisposed) {
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2727502), offset = (uint)PaneScopeAspectDesigner.HideSolution(2727506); i < userDataDisposed; i += (uint)PaneScopeAspectDesigner.HideSolution(2727514)) {
                float value;
                ResourceEditorAspectDesigner.timer(firstContainer, (int)offset, out value);
                offset += (uint)PaneScopeAspectDesigner.HideSolution(2727510);
                activeAddress[(int)i] = value;
            }
        }

        /// <summary>
        /// Decodes doubles and narrows each one to float, so any precision beyond float is lost.
        /// </summary>
        private static void handler(byte[] firstContainer, float[] activeAddress, uint userDataDisposed) {
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2727518), offset = (uint)PaneScopeAspectDesigner.HideSolution(2727522); i < userDataDisposed; i += (uint)PaneScopeAspectDesigner.HideSolution(2727530)) {
                double value;
                ResourceEditorAspectDesigner.addressMap(firstContainer, (int)offset, out value);
                offset += (uint)PaneScopeAspectDesigner.HideSolution(2727526);
                activeAddress[(int)i] = (float)value;
            }
        }

        /// <summary>
        /// Vector counterpart of previousContainer: it uses the same decoding call with its own
        /// offset step.
        /// </summary>
        private static void lockAvailable(byte[] firstContainer, float[] activeAddress, uint userDataDisposed) {
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2727534), offset = (uint)PaneScopeAspectDesigner.HideSolution(2727538); i < userDataDisposed; i += (uint)PaneScopeAspectDesigner.HideSolution(2727546)) {
                uint value;
                value = ResourceEditorAspectDesigner.addressSet(firstContainer, (int)offset);
                offset += (uint)PaneScopeAspectDesigner.HideSolution(2727542);
                activeAddress[(int)i] = value;
            }
        }

        /// <summary>
        /// Vector counterpart of generatorCache: it uses the same decoding call with its own offset
        /// step.
        /// </summary>
        private static void lastColor(byte[] firstContainer, float[] activeAddress, uint userDataDisposed) {
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2727550), offset = (uint)PaneScopeAspectDesigner.HideSolution(2727554); i < userDataDisposed; i += (uint)PaneScopeAspectDesigner.HideSolution(2727562)) {
                uint value;
                value = ResourceEditorAspectDesigner.currentNode(firstContainer, (int)offset);
                offset += (uint)PaneScopeAspectDesigner.HideSolution(2727558);
                activeAddress[(int)i] = value;
            }
        }

        /// <summary>
        /// Vector counterpart of userDataID: it uses the same decoding call with its own offset
        /// step.
        /// </summary>
        private static void managerLength(byte[] firstContainer, float[] activeAddress, uint userDataDisposed) {
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2727566), offset = (uint)PaneScopeAspectDesigner.HideSolution(2727570); i < userDataDisposed; i += (uint)PaneScopeAspectDesigner.HideSolution(2727578)) {
                float value;
                ResourceEditorAspectDesigner.timer(firstContainer, (int)offset, out value);
                offset += (uint)PaneScopeAspectDesigner.HideSolution(2727574);
                activeAddress[(int)i] = value;
            }
        }

        /// <summary>
        /// Vector counterpart of handler: it narrows each decoded double to float in the same way.
        /// </summary>
        private static void valuesPosition(byte[] firstContainer, float[] activeAddress, uint userDataDisposed) {
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2727582), offset = (uint)PaneScopeAspectDesigner.HideSolution(2727586); i < userDataDisposed; i += (uint)PaneScopeAspectDesigner.HideSolution(2727594)) {
                double value;
                ResourceEditorAspectDesigner.addressMap(firstContainer, (int)offset, out value);
                offset += (uint)PaneScopeAspectDesigner.HideSolution(2727590);
                activeAddress[(int)i] = (float)value;
            }
        }

        /// <summary>
        /// Writer. It truncates each float to uint (3.7 becomes 3) and encodes it with a fixed
        /// width argument, advancing the offset by a fixed step. The destination must hold count
        /// times that step.
        /// </summary>
        private static void nameSet(float[] firstContainer, byte[] activeAddress, uint userDataDisposed) {
            int offset = PaneScopeAspectDesigner.HideSolution(2727598);
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2727602); i < userDataDisposed; i += (uint)PaneScopeAspectDesigner.HideSolution(2727614)) {
                uint value = (uint)firstContainer[(int)i];
                ResourceEditorAspectDesigner.activeAddress(activeAddress, offset, value, (uint)PaneScopeAspectDesigner.HideSolution(2727606));
                offset += PaneScopeAspectDesigner.HideSolution(2727610);
            }
        }

        /// <summary>
        /// Same truncate-and-encode pattern as nameSet, with its own width and step values.
        /// </summary>
        private static void outputLength(float[] firstContainer, byte[] activeAddress, uint userDataDisposed) {
            int offset = PaneScopeAspectDesigner.HideSolution(2727618);
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2727622); i < userDataDisposed; i += (uint)PaneScopeAspectDesigner.HideSolution(2727634)) {
                uint value = (uint)firstContainer[(int)i];
                ResourceEditorAspectDesigner.activeAddress(activeAddress, offset, value, (uint)PaneScopeAspectDesigner.HideSolution(2727626));
                offset += PaneScopeAspectDesigner.HideSolution(2727630);
            }
        }

        /// <summary>
        /// Writes each float unchanged through ResourceEditorAspectDesigner.managerInstance.
        /// </summary>
        private static void colorMap(float[] firstContainer, byte[] activeAddress, uint userDataDisposed) {
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2727638), offset = (uint)PaneScopeAspectDesigner.HideSolution(2727642); i < userDataDisposed; i += (uint)PaneScopeAspectDesigner.HideSolution(2727650)) {
                float value = firstContainer[(int)i];
                ResourceEditorAspectDesigner.managerInstance(activeAddress, (int)offset, value);
                offset += (uint)PaneScopeAspectDesigner.HideSolution(2727646);
            }
        }

        /// <summary>
        /// Widens each float to double, which is exact, before writing it through
        /// ResourceEditorAspectDesigner.queryHeader.
        /// </summary>
        private static void parentFont(float[] firstContainer, byte[] activeAddress, uint userDataDisposed) {
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2727654), offset = (uint)PaneScopeAspectDesigner.HideSolution(2727658); i < userDataDisposed; i += (uint)PaneScopeAspectDesigner.HideSolution(2727666)) {
                double value = firstContainer[(int)i];
                ResourceEditorAspectDesigner.queryHeader(activeAddress, (int)offset, value);
                offset += (uint)PaneScopeAspectDesigner.HideSolution(2727662);
            }
        }

        /// <summary>
        /// Reader signature: source bytes, destination floats, number of elements.
        /// </summary>
        private delegate void BookmarkStackAspectDesigner(byte[] p0, float[] p1, uint p2);

        /// <summary>
        /// Writer signature: source floats, destination bytes, number of elements.
        /// </summary>
        private delegate void TemplateConverterAspectDesigner(float[] p0, byte[] p1, uint p2);
    }
}
