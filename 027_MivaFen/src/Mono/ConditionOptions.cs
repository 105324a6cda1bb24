/*
 * Reads and writes a table of contents in a byte layout: an entry count at PaneSet.urlInitialized,
 * then entries of three integers (type ID, offset, length), then the data blocks. The constructor
 * decodes each entry, builds an element from it with TextFileAttribute.SelectDrive and stores the
 * element keyed by its nodeID. DisposeDomain writes the count and entry table back to a seekable
 * stream, with each element's bytes packed one after another behind the table.
 */
using System.Collections.Generic;
using System.Collections;

namespace MivaFen.Mono
{
    internal class ConditionOptions : Dictionary<object, object>
    {
        /// <summary>
        /// Offset of the entry count; the entry table starts four bytes later, in
        /// captionCollection.
        /// </summary>
        static readonly int rootPath;
        static readonly int captionCollection;
        readonly int addressHeader;
        static ConditionOptions()
        {
            rootPath = PaneSet.urlInitialized;
            captionCollection = rootPath + sizeof(int);
        }


        /// <summary>
        /// Decoded entries in buffer order; DisposeDomain walks this list, so it fixes the output
        /// order.
        /// </summary>
        readonly List<object> lockHandle = new List<object>(10);

        protected internal ConditionOptions(byte[] rootPath)
        {
            this.addressHeader = ControlToken.UpdateStub(rootPath, ConditionOptions.rootPath);

            // Rejects a negative count or a table that would run past the buffer; the long casts
            // keep a large count from overflowing. Example: two entries need 24 table bytes, so
            // the buffer must be at least captionCollection + 24 long.
            if (addressHeader < 0 ||
                (long)captionCollection + (long)addressHeader * ClientEventArgs.rootPath > rootPath.Length)
                throw new System.IndexOutOfRangeException();

            var posInformation = captionCollection;

            for (var i = 0; i < addressHeader; i++)
            {
                var nodeID = ControlToken.UpdateStub(rootPath, posInformation);
                var anotherOffset = ControlToken.UpdateStub(rootPath, posInformation + sizeof(int));
                var anotherLength = ControlToken.UpdateStub(rootPath, posInformation + sizeof(int) + sizeof(int));

                // Arguments go in as type ID, offset, length, matching the stored byte order.
                lockHandle.Add(new ClientEventArgs(nodeID, anotherOffset, anotherLength));
                posInformation += ClientEventArgs.rootPath;
            }

            IEnumerator enumerator = lockHandle.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var obj = (ClientEventArgs)enumerator.Current;
                var actObj = TextFileAttribute.SelectDrive(obj.lockHandle, rootPath, obj.addressHeader, obj.captionCollection);
                // The indexer replaces silently, so a repeated nodeID keeps only the last element
                // read.
                this[actObj.nodeID] = actObj;
            }
        }

        internal static ConditionOptions CheckTemplate(byte[] rootPath)
        {
            return new ConditionOptions(rootPath);
        }

        internal virtual void DisposeDomain(System.IO.Stream rootPath)
        {
            var length = lockHandle.Count;

            // Example with two entries and count offset P: count at P, table at P + 4, data
            // starting at P + 4 + 24 = P + 28.
            var posInformation = PaneSet.urlInitialized;
            var posUTF16 = posInformation + sizeof(int);
            var posUTF8 = posUTF16 + 3 * length * sizeof(int);

            // count (or length)
            rootPath.Seek(posInformation, System.IO.SeekOrigin.Begin);
            var bw = new System.IO.BinaryWriter(rootPath);
            bw.Write(length);


            var counter = posUTF16;
            var posUTF16Next = posUTF8;

            IEnumerator enumerator = lockHandle.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var obj = (ClientEventArgs)enumerator.Current;

                var element = (TextFileAttribute)this[obj.lockHandle];

                // typeID, offset, length
                rootPath.Seek(counter, System.IO.SeekOrigin.Begin);
                var bw1 = new System.IO.BinaryWriter(rootPath);
                // Each entry is written as nodeID, data offset, then byte length, the same three
                // integers the constructor reads back.
                bw1.Write(element.nodeID);

                var bw2 = new System.IO.BinaryWriter(rootPath);
                bw2.Write(posUTF16Next);

                var bw3 = new System.IO.BinaryWriter(rootPath);
                bw3.Write(element.rootOptions);

                // Moves to the next 12-byte table slot.
                counter += ClientEventArgs.rootPath;

                // seek to current position
                var pos = rootPath.Seek(posUTF16Next, System.IO.SeekOrigin.Begin);
                // Copies rootOptions bytes of lastCategory, starting at fontHeader, into the data
                // area.
                rootPath.Write(element.lastCategory, element.fontHeader, element.rootOptions);

                // Advances the data offset so the next element's bytes follow with no gap.
                posUTF16Next += element.rootOptions;
            }
        }



        /// <summary>
        /// One decoded table entry; the static rootPath is the entry size, three 4-byte integers.
        /// </summary>
        class ClientEventArgs
        {
            internal static readonly int rootPath;
            internal readonly int captionCollection;
            internal readonly int addressHeader;
            internal readonly int lockHandle;        //typeID
            static ClientEventArgs()
            {
                rootPath = 3 * sizeof(int);
            }
            internal ClientEventArgs(int rootPath, int captionCollection, int addressHeader)
            {
                this.lockHandle = rootPath;
                this.addressHeader = captionCollection;
                this.captionCollection = addressHeader;
            }

        }
    }


}
