/*
 * Splits the box content into four-byte records, keeping each as its own byte array in
 * pathInstance. The records are read in order once, during construction. Each accessor decodes one
 * field of a chosen record: a 16-bit value via UncheckOptions at offset 0, or the raw bytes at
 * offsets 2 and 3 as 0–255.
 */
namespace MivaFen.Uwp
{
    using System.Collections.Generic;

    /// <summary>
    /// An implementation of the <code>Box</code> interface.
    /// </summary>
    /// <remarks><para>A component is a section of an image that conceptually consists of all samples from a single colour channel.
    /// This box specifies the meaning of each component of the image, and also details the component mapping on the decompressed image.</para>
    /// <para>In ISO-15444-1: Ammendment 3:, this box permits multiple component mappings to be specified for a single codestream.
    /// To indicate which component mapping space that the rendering intent (as described in ICC.1) applies to, only one ComponentMappingBox with any particular PaletteType value
    /// is permitted.</para></remarks>
    sealed class PathAttribute : StubQueue
    {
        int firstOptions;

        /// <summary>
        /// Writes this type's code into the uriInstance shared by all StubQueue subclasses.
        /// </summary>
        static PathAttribute() {
            uriInstance = 1668112752;
        }

        /// <summary>
        /// The list of component mapping entries.
        /// </summary>
        /// <remarks>Contains <code>byte[]</code> components mapping data for each palette.</remarks>
        readonly List<object> pathInstance = new List<object>(10);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <summary>
        /// Constructs <code>ComponentMappingBox</code> instance.
        /// </summary>
        /// <param name="memberManager">The jP2 application instance.</param>
        internal PathAttribute(ToolboxStack memberManager, int fileList) : base(memberManager, fileList) { SplitAssistant();}

        /// <summary>
        /// Gets the Number of components mapping configurations.
        /// </summary>
        /// <remarks>These configurations count, same as number of palettes.</remarks>
        internal int SearchDrive {
            get {
                return firstOptions;
            }
            private set {
                firstOptions = value;
            }
        }

        /// <summary>
        /// Gets the component index numbering.
        /// </summary>
        /// <param name="memberManager">pallete number indicator defines the configuration for.</param>
        internal int CheckIcon(int memberManager) {return MenuResolver.UncheckOptions((byte[])pathInstance[memberManager], 0) & 65535;}

        /// <summary>
        /// Gets the mapping type.
        /// </summary>
        /// <param name="memberManager">pallete number indicator defines the configuration for.</param>
        internal short AddTextFile(int memberManager) {return (short)(((byte[])pathInstance[memberManager])[2] & 255);}

        /// <summary>
        /// Gets the palette column. 
        /// </summary>
        /// <param name="memberManager">pallete number indicator defines the configuration for.</param>
        internal short ChangeComponent(int memberManager) {return (short)(((byte[])pathInstance[memberManager])[3] & 255);}

        /// <summary>
        /// Class methods
        /// </summary>
        /// <summary>
        /// Reads data for ComponentMappingBox.
        /// </summary>
        internal void SplitAssistant() {
            // The count is the content length divided by four, rounded down: content from 8 to 20
            // gives 3.
            SearchDrive = (handlerCollection - syncObjectInitialized)/4;
            linePosition.ChangeComponent(syncObjectInitialized);

            // Reads one record per four-byte step from the content start to the box end,
            // sequentially after the seek.
            for (var k = syncObjectInitialized; k < handlerCollection; k += 4)
            {
                var lastData = new byte[4];
                linePosition.DisablePane(lastData, 0, 4);
                pathInstance.Add(lastData);
            }
        }
    }
}
