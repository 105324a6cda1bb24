/*
 * Defines a fixed set of ImageHelper instances, each pairing a numeric mode value, a name and an
 * optional three-entry table of bit counts. BatchBuildWindow maps a mode value back to its
 * instance. ClearStub picks one table entry according to the version number that a ResourceSite
 * supplies.
 */
using System;
using MivaFen;
namespace MivaFen.Win
{
    internal sealed class ImageHelper
    {
        private int[] characterCountBits;
        private int modeBits;
        private string modeName;

        /// <summary>
        /// The constructor is private, so only the static instances below exist and a reference
        /// comparison identifies a mode.
        /// </summary>
        private ImageHelper( int[] countBits, int bits, string name )
        {
            this.characterCountBits = countBits;
            this.modeBits = bits;
            this.modeName = name;
        }

        internal static readonly ImageHelper previousMessage = new ImageHelper( new int[ 3 ], 0, TreeNodeStream.RebuildEmulator( 31796 ) );
        internal static readonly ImageHelper wrapperInitialized = new ImageHelper( new int[] { 10, 12, 14 }, 1, TreeNodeStream.RebuildEmulator( 31817 ) );
        internal static readonly ImageHelper fontCollection = new ImageHelper( new int[] { 9, 11, 13 }, 2, TreeNodeStream.RebuildEmulator( 31832 ) );
        internal static readonly ImageHelper handlerDisposed = new ImageHelper( new int[ 3 ], 3, TreeNodeStream.RebuildEmulator( 31857 ) );
        internal static readonly ImageHelper windowCollection = new ImageHelper( new int[] { 8, 16, 16 }, 4, TreeNodeStream.RebuildEmulator( 31892 ) );
        /// <summary>
        /// Instances built with a null table make ClearStub throw.
        /// </summary>
        internal static readonly ImageHelper uriLength = new ImageHelper( null, 7, TreeNodeStream.RebuildEmulator( 31901 ) );
        internal static readonly ImageHelper captionEnabled = new ImageHelper( new int[] { 8, 10, 12 }, 8, TreeNodeStream.RebuildEmulator( 31908 ) );
        internal static readonly ImageHelper dataInitialized = new ImageHelper( null, 5, TreeNodeStream.RebuildEmulator( 31919 ) );
        internal static readonly ImageHelper namesMap = new ImageHelper( null, 9, TreeNodeStream.RebuildEmulator( 31958 ) );

        /// <summary>
        /// Reverses InsertDisk: values 0 to 5, 7, 8 and 9 map to their instance, and 6 or any other
        /// value throws ArgumentException.
        /// </summary>
        internal static ImageHelper BatchBuildWindow( int bits )
        {
            switch ( bits )
            {
                case 0:
                    return previousMessage;

                case 1:
                    return wrapperInitialized;

                case 2:
                    return fontCollection;

                case 3:
                    return handlerDisposed;

                case 4:
                    return windowCollection;

                case 5:
                    return dataInitialized;

                case 7:
                    return uriLength;

                case 8:
                    return captionEnabled;

                case 9:
                    return namesMap;

                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Chooses the table slot from the version number: up to 9 uses slot 0, 10 through 26 uses
        /// slot 1, and above 26 uses slot 2. Example: version 15 on the {10, 12, 14} instance
        /// returns 12, and version 30 returns 14. Values of zero or below also take slot 0.
        /// </summary>
        internal int ClearStub( ResourceSite version )
        {
            if ( characterCountBits == null )
            {
                throw new ArgumentException( TreeNodeStream.RebuildEmulator( 31717 ) );
            }

            int versionNumber = version.RebuildXmlFile();

            int offset;
            if ( versionNumber <= 9 )
            {
                offset = 0;
            }
            else if ( versionNumber <= 26 )
            {
                offset = 1;
            }
            else
            {
                offset = 2;
            }

            return characterCountBits[ offset ];
        }

        internal int InsertDisk()
        {
            return modeBits;
        }

        internal string ListMethod()
        {
            return modeName;
        }

        /// <summary>
        /// Returns the same text as ListMethod, so an instance prints as its name.
        /// </summary>
        public override string ToString()
        {
            return modeName;
        }
    }
}
