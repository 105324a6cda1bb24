/*
 * Reads a small header holding a kind value and an offset, then follows the offset to a StoreSite
 * record. Afterwards it restores the stream position, so the caller goes on reading right after
 * the header. StoreSite holds two ushorts and a counted ushort list. Both readers can check that a
 * stated size fits in the stream before parsing.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Mono
{
    internal class StubAttribute : OtfTable
    {
        private QueueList currentLog;
        private ushort parentCaption;

        private StoreSite logMap;

        internal StubAttribute()
        { }

        internal QueueList ProcessProject
        {
            get
            {
                return this.currentLog;
            }
            set
            {
                this.currentLog = value;
            }
        }

        internal ushort SaveOutline
        {
            get
            {
                return this.parentCaption;
            }
            set
            {
                this.parentCaption = value;
            }
        }

        internal StoreSite DisposeResource
        {
            get
            {
                return this.logMap;
            }
            set
            {
                this.logMap = value;
            }
        }

        internal static StubAttribute RegisterStore(Stream rootPath, int captionCollection, long addressHeader)
        {
            StubAttribute rootLogLast = new StubAttribute();
            // The size check runs only for a positive size; zero or below leaves isValid as it
            // was.
            if (captionCollection > 0)
            {
                rootLogLast.IsValid = rootPath.Position + captionCollection <= rootPath.Length;
            }

            // The SearchNetwork result is converted through int to QueueList.
            rootLogLast.currentLog = (QueueList)(int)SearchNetwork(rootPath, ref rootLogLast.isValid);
            rootLogLast.parentCaption = ExtractProcess(rootPath, ref rootLogLast.isValid);

            long tabsEntry = rootPath.Position;

            // The offset counts from the base the caller passes, not from this header; base 200
            // and offset 12 seek to 212.
            rootPath.Seek(addressHeader + rootLogLast.parentCaption, SeekOrigin.Begin);

            // Passing 0 skips the size check in StoreSite.
            rootLogLast.logMap = StoreSite.RegisterStore(rootPath, 0);

            // Restoring the position keeps the caller's reading in step with the header it was on.
            rootPath.Position = tabsEntry;

            return rootLogLast;
        }
    }

    internal class StoreSite : OtfTable
    {
        private ushort colorHeader;
        private ushort lastPropStore;

        private ushort[] manager;

        internal StoreSite()
        {
            // 0xffff applies only to instances built directly; RegisterStore always overwrites it.
            this.lastPropStore = 0xffff;
        }

        internal ushort EditMenu
        {
            get
            {
                return this.colorHeader;
            }
            set
            {
                this.colorHeader = value;
            }
        }

        internal ushort ReduceOutline
        {
            get
            {
                return this.lastPropStore;
            }
            set
            {
                this.lastPropStore = value;
            }
        }

        internal ushort[] OrderConfig
        {
            get
            {
                return this.manager;
            }
            set
            {
                this.manager = value;
            }
        }

        internal static StoreSite RegisterStore(Stream rootPath, int captionCollection)
        {
            long rootHash = rootPath.Position;

            StoreSite rootLogLast = new StoreSite();

            if (captionCollection > 0)
            {
                // The size is checked against the position on entry, before anything is read.
                rootLogLast.IsValid = rootHash + captionCollection <= rootPath.Length;
            }

            rootLogLast.colorHeader = ExtractProcess(rootPath, ref rootLogLast.isValid);
            rootLogLast.lastPropStore = ExtractProcess(rootPath, ref rootLogLast.isValid);

            ushort managerFile = ExtractProcess(rootPath, ref rootLogLast.isValid);

            // The count read just before decides how many ushorts follow.
            rootLogLast.manager = new ushort[(int)managerFile];
            EnableForm(rootPath, rootLogLast.manager, ref rootLogLast.isValid);

            return rootLogLast;
        }
    }
}
