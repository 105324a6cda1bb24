/*
 * Reads a fixed header: a uint offset, two uints (the second a count), one skipped uint, two
 * GroupContext records, two ushorts and four bytes. It then seeks to the offset, counted from a
 * caller-supplied base, and reads count ViewTree entries placed 8 bytes apart. The count is
 * checked against the bytes left before the array is allocated. Only the two ushorts and the entry
 * array are exposed.
 */
using System.IO;

namespace MivaFen.Wpf
{
    internal class DomainManager : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        private uint lineCollection;

        /// <summary>
        /// Number of ViewTree entries. It is reset to 0 together with isValid when it cannot fit in
        /// the rest of the stream.
        /// </summary>
        private uint propStoreAvailable;

        private GroupContext fontHandle;

        private GroupContext nextVariable;

        private ushort rootManager;

        private ushort versionList;

        private byte namesPosition;

        private byte nextColor;

        private byte childNames;

        private byte nextKeywords;

        private ViewTree[] syncObjectHandle;

        internal DomainManager()
        {
        }

        internal ushort CleanStore => rootManager;

        internal ushort EditStub => versionList;

        internal ViewTree[] RebuildFile => syncObjectHandle;

        /// <summary>
        /// pathHeader is the absolute position that the entry-array offset counts from.
        /// </summary>
        internal static DomainManager UncheckOutline(Stream logPosition, uint managerInitialized, uint pathHeader)
        {
            long position = logPosition.Position;
            DomainManager domainManager = new DomainManager();
            if (managerInitialized > 0)
            {
                domainManager.IsValid = position + managerInitialized <= logPosition.Length;
            }
            // Offset of the entry array relative to pathHeader. It is kept only in this local and
            // not stored.
            uint num = MivaFen.Graphics.Fonts.Otf.OtfTable.UnregisterDialog(logPosition, ref domainManager.isValid);
            domainManager.lineCollection = MivaFen.Graphics.Fonts.Otf.OtfTable.UnregisterDialog(logPosition, ref domainManager.isValid);
            domainManager.propStoreAvailable = MivaFen.Graphics.Fonts.Otf.OtfTable.UnregisterDialog(logPosition, ref domainManager.isValid);
            // Read only to move past this field; the value is discarded.
            _ = MivaFen.Graphics.Fonts.Otf.OtfTable.UnregisterDialog(logPosition, ref domainManager.isValid);
            // Both GroupContext records are read in sequence with size 0, so neither makes an
            // up-front length check.
            domainManager.fontHandle = GroupContext.UncheckOutline(logPosition, 0u);
            domainManager.nextVariable = GroupContext.UncheckOutline(logPosition, 0u);
            domainManager.rootManager = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(logPosition, ref domainManager.isValid);
            domainManager.versionList = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(logPosition, ref domainManager.isValid);
            domainManager.namesPosition = MivaFen.Graphics.Fonts.Otf.OtfTable.ClearDatabase(logPosition, ref domainManager.isValid);
            domainManager.nextColor = MivaFen.Graphics.Fonts.Otf.OtfTable.ClearDatabase(logPosition, ref domainManager.isValid);
            domainManager.childNames = MivaFen.Graphics.Fonts.Otf.OtfTable.ClearDatabase(logPosition, ref domainManager.isValid);
            domainManager.nextKeywords = MivaFen.Graphics.Fonts.Otf.OtfTable.ClearDatabase(logPosition, ref domainManager.isValid);
            logPosition.Seek(pathHeader + num, SeekOrigin.Begin);
            // Each entry slot takes 8 bytes. For example, with 100 bytes left at most 12 entries
            // fit, so a count of 13 marks the table invalid and gives an empty array.
            if (domainManager.propStoreAvailable > (logPosition.Length - logPosition.Position) / 8)
            {
                domainManager.isValid = false;
                domainManager.propStoreAvailable = 0u;
            }
            domainManager.syncObjectHandle = new ViewTree[domainManager.propStoreAvailable];
            for (uint num2 = 0u; num2 < domainManager.propStoreAvailable; num2++)
            {
                // Re-seeking for every entry puts each parse at its own 8-byte slot, whatever
                // position the previous ViewTree parse left. For example, pathHeader 1000, offset
                // 16 and entry 2 seek to 1032. Each ViewTree also receives the array base as its
                // own base.
                logPosition.Seek(pathHeader + num + num2 * 8, SeekOrigin.Begin);
                domainManager.syncObjectHandle[num2] = ViewTree.UncheckOutline(logPosition, 0u, pathHeader + num);
            }
            return domainManager;
        }
    }
}
