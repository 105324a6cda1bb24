/*
 * Parses a TIFF stream into a list of PageEditor objects, one per image directory. ClearPlugin
 * checks the byte-order pair and the magic value and picks a matching DeviceResolver. It then
 * follows the chain of directory offsets and reads each directory's entries through OpenPackage
 * into that directory's PageEditor. After all directories are read, it runs passes over the whole
 * list in a fixed order, and two of these passes are switched by flags.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Mono
{
    internal class XmlFileCollection
    {
        /// <summary>
        /// Holds pages in the order their directories were reached; each parse appends, so reusing
        /// an instance keeps the earlier pages.
        /// </summary>
        private List<PageEditor> activeUserData;

        /// <summary>
        /// Base position that every directory and value offset is added to; it is set at the start
        /// of each parse so OpenPackage can use it.
        /// </summary>
        private long baseOffset;

        internal List<PageEditor> EditComponent
        {
            get
            {
                return activeUserData;
            }
        }

        internal XmlFileCollection()
        {
            activeUserData = new List<PageEditor>();
        }

        internal void ClearPlugin(Stream activeUserData)
        {
            // Parses from base 0 with both optional passes enabled.
            ClearPlugin(activeUserData, 0L, true, true);
        }

        internal void ClearPlugin(Stream activeUserData, long generatorHandle, bool filterList, bool optionsToken)
        {
            DeviceResolver deviceResolver = null;
            baseOffset = generatorHandle;
            int firstByte = activeUserData.ReadByte();
            int headerValue = activeUserData.ReadByte();
            // Two bytes of 73 select ServerInvoker and two of 77 select SolutionManager; any other
            // pair, including end of stream (-1), throws.
            if (firstByte == 73 && headerValue == 73)
            {
                deviceResolver = new ServerInvoker(activeUserData);
            }
            else
            {
                if (firstByte != 77 || headerValue != 77)
                {
                    throw new TiffDecodeException(EmulatorEventArgs.EditComponent(27257));
                }
                deviceResolver = new SolutionManager(activeUserData);
            }
            // The next value read through the chosen resolver must be 42, or decoding fails with
            // that value in the message.
            headerValue = deviceResolver.ClearPlugin();
            if (headerValue != 42)
            {
                throw new TiffDecodeException(string.Format(EmulatorEventArgs.EditComponent(27336), headerValue));
            }
            uint directoryOffset;
            HashSet<long> visitedDirectories = new HashSet<long>();
            while (true)
            {
                directoryOffset = deviceResolver.SearchTemplate();
                // The offset is unsigned, so this stops on a zero offset or on one that, added to
                // the base, reaches or passes the stream length.
                if (directoryOffset <= 0 || generatorHandle + directoryOffset >= activeUserData.Length)
                {
                    break;
                }
                // An offset already visited ends the walk, so a chain that loops back stops
                // instead of running forever.
                if (!visitedDirectories.Add(generatorHandle + (long)directoryOffset))
                {
                    break;
                }
                long position = activeUserData.Seek(generatorHandle + (long)directoryOffset, SeekOrigin.Begin);
                short entryCount = deviceResolver.ClearPlugin();
                if (entryCount < 0)
                {
                    break;
                }
                // The page is added before its entries are read, so a directory whose entries end
                // early is still kept.
                PageEditor pageEditor = new PageEditor(deviceResolver, !filterList);
                this.activeUserData.Add(pageEditor);
                while (entryCount > 0)
                {
                    entryCount--;
                    ViewScope viewScope = OpenPackage(deviceResolver);
                    if (viewScope == null)
                    {
                        // A zero tag ends this directory's entries, and the outer loop then reads
                        // the next directory offset.
                        break;
                    }
                    pageEditor.ExtractTemplate[viewScope.SearchTemplate] = viewScope;
                }
            }
            // Each pass finishes over every page before the next begins: ClearAssistant, then
            // ReplaceTextFile, then SortDomain if filterList is set, then FormatAssembly if
            // optionsToken is set.
            for (int i = 0; i < this.activeUserData.Count; i++)
            {
                this.activeUserData[i].ClearAssistant();
            }
            for (int j = 0; j < this.activeUserData.Count; j++)
            {
                this.activeUserData[j].ReplaceTextFile();
            }
            if (filterList)
            {
                for (int k = 0; k < this.activeUserData.Count; k++)
                {
                    this.activeUserData[k].SortDomain();
                }
            }
            if (!optionsToken)
            {
                return;
            }
            for (int l = 0; l < this.activeUserData.Count; l++)
            {
                this.activeUserData[l].FormatAssembly();
            }
        }

        private ViewScope OpenPackage(DeviceResolver activeUserData)
        {
            ushort tag = activeUserData.OpenPackage();
            // A ushort cannot be negative, so only a zero tag returns null, which the caller
            // treats as the end of the directory.
            if (tag <= 0)
            {
                return null;
            }
            TextFileAttribute textFileAttribute = (TextFileAttribute)activeUserData.ClearPlugin();
            int count = activeUserData.FormatActivity();
            uint valueOffset = 0u;
            // For the generatorHandle type with a count of one, the value comes from the unsigned
            // 16-bit read and the next short is discarded; every other case reads a 32-bit
            // unsigned value.
            if (textFileAttribute == TextFileAttribute.generatorHandle && count == 1)
            {
                valueOffset = activeUserData.OpenPackage();
                activeUserData.ClearPlugin();
            }
            else
            {
                valueOffset = activeUserData.SearchTemplate();
            }
            ViewScope viewScope = new ViewScope
            {
                SearchTemplate = ((TeltanexQueue)tag),
                ClearBitmap = textFileAttribute,
                FindContext = valueOffset,
                UpdateTreeNode = count
            };
            // For the optionsToken type the value is an offset to two unsigned numbers. The reader
            // seeks there from baseOffset, reads both numbers and restores its position, so the
            // next entry is read in place.
            if (textFileAttribute == TextFileAttribute.optionsToken)
            {
                long savedPosition = activeUserData.FindContext.Position;
                activeUserData.FindContext.Seek(baseOffset + (long)valueOffset, SeekOrigin.Begin);
                uint numerator = activeUserData.SearchTemplate();
                uint denominator = activeUserData.SearchTemplate();
                activeUserData.FindContext.Position = savedPosition;
                // A zero denominator leaves EnablePath unset; otherwise, for example, 300 and 2
                // give 150.0.
                if (denominator != 0)
                {
                    viewScope.EnablePath = (double)numerator / (double)denominator;
                }
            }
            return viewScope;
        }
    }
}
