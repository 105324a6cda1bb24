/*
 * Parses the header and directory chain of a TIFF stream into a list of LineManager objects, one
 * per directory. FindCommand picks a reader from the byte-order mark, requires the value 42, then
 * follows each next-directory offset and reads that directory's entries through ProcessDrive into
 * ProjectSite records keyed by tag. Offsets are relative to imageBase, which FindCommand sets
 * before any entry is read so that ProcessDrive can seek to rational values. After the chain ends,
 * the collected directories go through SplitProcess and SortFile, then optionally IncreaseToolbox
 * and AllocateTreeNode, one whole pass at a time.
 */
using System.Collections.Generic;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Mono
{
    // internal use only, do not document
    internal class ConfigSite
    {
        /// <summary>
        /// Directories in the order they were found. The list is created once and never cleared, so
        /// a second FindCommand call appends to it and reruns the passes on the earlier entries
        /// too.
        /// </summary>
        private List<LineManager> rootPath;

        // Start of the TIFF within the stream for the parse in progress.
        private long imageBase;

        // internal use only, do not document
        internal ConfigSite()
        {
            this.rootPath = new List<LineManager>();
        }

        // internal use only, do not document
        internal List<LineManager> FindBuilder
        {
            // Returns the live list, so callers see and can change the parser's own collection.
            get { return this.rootPath; }
        }

        // internal use only, do not document
        internal void FindCommand(System.IO.Stream rootPath)
        {
            // Treats the stream as a TIFF starting at offset 0 and enables both optional passes.
            this.FindCommand(rootPath, 0, true, true);
        }
        
        // internal use only, do not document
        internal void FindCommand(System.IO.Stream rootPath, long captionCollection, bool addressHeader, bool lockHandle)
        {
            VectorFactory stream = null;
            // Must be set before any entry is read, because ProcessDrive seeks to imageBase plus
            // an entry's offset.
            this.imageBase = captionCollection;

            // The mark is read from the stream's current position, so the caller must already have
            // positioned the stream at captionCollection.
            int i1 = rootPath.ReadByte();
            int i2 = rootPath.ReadByte();

            if ((i1 == 0x49) && (i2 == 0x49))
            {
                stream = new ToolbarSettings(rootPath);
            }
            else if ((i1 == 0x4d) && (i2 == 0x4d))
            {
                stream = new DialogStack(rootPath);
            }
            else
            {
                // Any pair other than "II" or "MM" is rejected before anything else is read.
                throw new TiffDecodeException(ResourceList.FindBuilder(27257));
            }
            
            int i3 = stream.FindCommand();

            // 42 is the TIFF identification number; any other value is put into the error message.
            if (i3 != 42)
            {
                throw new TiffDecodeException(string.Format(ResourceList.FindBuilder(27336), i3));
            }

            uint captionnodeOffset;
            short stripCount;
            LineManager imageStripCollectionObj;
            // Absolute offsets already visited; a chain that points back to an earlier directory
            // ends here instead of looping forever.
            HashSet<long> visitedOffsets = new HashSet<long>();

            while(true)
            {
                // On the first pass this is the offset stored in the header; on later passes it is
                // the offset that follows the previous directory's entries.
                captionnodeOffset = stream.CheckTemplate();
    
                // A zero offset ends the chain, as does one that lands at or past the end. For
                // example, with base 0, offset 8 and a 1000-byte stream the loop continues; offset
                // 1000 stops it.
                if (!((captionnodeOffset > 0) && (captionCollection + captionnodeOffset < rootPath.Length)))
                {
                    break;
                }
                
                if (!visitedOffsets.Add(captionCollection + captionnodeOffset))
                {
                    break;
                }
                
                long i4 = rootPath.Seek((long)(captionCollection + captionnodeOffset), System.IO.SeekOrigin.Begin);

                stripCount = stream.FindCommand();
                
                if (stripCount < 0)
                {
                    break;
                }
                
                // The directory is added before its entries are read, so it is kept even if the
                // entry loop stops early.
                imageStripCollectionObj = new LineManager(stream, !addressHeader);
                this.rootPath.Add(imageStripCollectionObj);
                
                for(; stripCount > 0; stripCount--)
                {
                    ProjectSite imageStripObj = this.ProcessDrive(stream);
                    
                    // A tag of 0 stops this directory's entries, but the outer loop still reads a
                    // next offset from the current position.
                    if (imageStripObj == null)
                    {
                        break;
                    }
                    
                    imageStripCollectionObj.EnableDirectory[imageStripObj.CheckTemplate] = imageStripObj;
                }
            }

            // Each pass runs over every directory before the next pass starts.
            for (int rp = 0; rp < this.rootPath.Count; rp++)
            {
                this.rootPath[rp].SplitProcess();
            }

            for (int i = 0; i < this.rootPath.Count; i++ )
            {
                this.rootPath[i].SortFile();
            }

            if (addressHeader)
            {
                for (int i = 0; i < this.rootPath.Count; i++)
                {
                    this.rootPath[i].IncreaseToolbox();
                }
            }

            if (lockHandle)
            {
                for (int i = 0; i < this.rootPath.Count; i++)
                {
                    this.rootPath[i].AllocateTreeNode();
                }
            }
        }
        // internal use only, do not document
        private ProjectSite ProcessDrive(VectorFactory rootPath)
        {
            ushort datafile = rootPath.ProcessDrive();
            
            // The tag is unsigned, so this test only matches 0.
            if (datafile <= 0)
            {
                return null;
            }
            
            NodeType compression = (NodeType)rootPath.FindCommand();
            int numCaptionCollection = rootPath.DisposeDomain();

            uint offset = 0;
            
            // A single value of type NodeType.captionCollection is read as 16 bits plus a further
            // short, spanning the same width as the 32-bit read below.
            if ((compression == NodeType.captionCollection) && (numCaptionCollection == 1))
            {
                offset = rootPath.ProcessDrive();
                short z = rootPath.FindCommand();
            }
            else
            {
                offset = rootPath.CheckTemplate();
            }

            ProjectSite result = new ProjectSite();

            result.CheckTemplate = (VectorSettings)datafile;
            result.CloneView = compression;
            result.NavigateImage = offset;
            result.AllocateProject = numCaptionCollection;
            
            // For NodeType.lockHandle the field is an offset to two 32-bit values, the numerator
            // and the denominator.
            if (compression == NodeType.lockHandle)
            {
                // The position is saved and restored so the caller's next entry read continues
                // right after this entry.
                long position = rootPath.NavigateImage.Position;
                
                rootPath.NavigateImage.Seek(this.imageBase + (long)offset, System.IO.SeekOrigin.Begin);
                
                uint num = rootPath.CheckTemplate();
                uint den = rootPath.CheckTemplate();
                
                rootPath.NavigateImage.Position = position;
                
                // With a zero denominator SearchBitmap stays 0; for example 300/1 gives 300.0,
                // while 72/0 leaves 0.
                if (den != 0)
                {
                    result.SearchBitmap = (double)num / (double)den;
                }
            }

            return result;
        }
    }
    
    // internal use only, do not document
    internal class ProjectSite
    {
        /// <summary>
        /// Filled by ConfigSite.ProcessDrive: rootPath holds the tag, captionCollection the type,
        /// addressHeader the inline value or offset, nextWrapper the count, and lockHandle the
        /// ratio for NodeType.lockHandle entries, which stays 0 otherwise.
        /// </summary>
        private VectorSettings rootPath;
        private NodeType captionCollection;
        private uint addressHeader;
        private double lockHandle;
        private int nextWrapper;

        // internal use only, do not document
        internal ProjectSite()
        {
        }

        // internal use only, do not document
        internal VectorSettings CheckTemplate
        {
            get
            {
                return this.rootPath;
            }
            set
            {
                this.rootPath = value;
            }
        }
        
        // internal use only, do not document
        internal NodeType CloneView
        {
            get { return this.captionCollection; }
            set { this.captionCollection = value; }
        }
        
        // internal use only, do not document
        internal uint NavigateImage
        {
            get { return this.addressHeader; }
            set { this.addressHeader = value; }
        }
        
        // internal use only, do not document
        internal double SearchBitmap
        {
            get { return this.lockHandle; }
            set { this.lockHandle = value; }
        }
        
        // internal use only, do not document
        internal int AllocateProject
        {
            get { return this.nextWrapper; }
            set { this.nextWrapper = value; }
        }
    }
}
