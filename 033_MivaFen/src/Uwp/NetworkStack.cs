/*
 * Reads a fixed 14-byte header from the box content once, at construction. Height and width come
 * from offsets 0 and 4 via AllocateReference, and the component count from offset 8 via
 * UncheckOptions. Four single bytes follow: bit depth, compression type and two flags.
 */
namespace MivaFen.Uwp
{
    /// <summary>
    /// An implementation of the <code>Box</code> interface that holds the image header.
    /// </summary>
    sealed class NetworkStack : StubQueue
    {
        /// <summary>
        /// Gets the Bits per component.
        /// </summary>
        /// <remarks> This field specifies the bit depth of the components in the codestream.</remarks>
        internal short userDataAvailable;

        /// <summary>
        /// Gets the Compression type.
        /// </summary>
        /// <remarks> This parameter specifies the compression algorithm used to compress the image data. To be conforming to Rec. ITU-T
        /// 253, a file must specify a compression type that is allowed by Rec. ITU-T 253.</remarks>
        internal short childContainer;

        /// <summary>
        /// Gets the Image height.
        /// </summary>
        /// <remarks> This field specifies the height of the image area in canvas grid, HIconend. The value of this field shall not be 0xFFFFFFFF.</remarks>
        internal long variable;

        /// <summary>
        /// Gets the Intellectual property.
        /// </summary>
        /// <remarks> This field specifies if the file contains intellectual property information about the image (1) or not (0).If this field
        /// is set to 0, then no IPR boxes shall be found in the file.</remarks>
        internal bool addressInitialized;

        /// <summary>
        /// Gets the Number of components.
        /// </summary>
        /// <remarks> This field specifies the number of components in the codestream, as described in Rec. ITU-T 253.</remarks>
        internal int categoryCollection;

        /// <summary>
        /// Gets whether the Colorspace is known.
        /// </summary>
        /// <remarks> This field is true when the actual colourspace of the image data in the codestream is known.</remarks>
        internal bool nextVersion;

        /// <summary>
        /// Gets the Image width.
        /// </summary>
        /// <remarks> This field specifies the width of the image area in canvas grid, WIconend. The value of this field shall not be 0xFFFFFFFF.</remarks>
        internal long childUri;

        /// <summary>
        /// Writes this type's code into the uriInstance shared by all StubQueue subclasses,
        /// replacing any earlier value.
        /// </summary>
        static NetworkStack() {
            uriInstance = 69686472;
        }

        internal NetworkStack(ToolboxStack memberManager, int fileList) : base(memberManager, fileList) { SplitAssistant();}

        /// <summary>
        /// Class methods
        /// </summary>
        /// <summary>
        /// Reads data for ImageHeaderBox.
        /// </summary>
        internal void SplitAssistant() {
            // Sized to exactly the header length read below.
            var lastData = new byte[14];

            linePosition.ChangeComponent(syncObjectInitialized);
            linePosition.DisablePane(lastData, 0, 14);

            // variable holds the height and childUri the width, each widened to long.
            variable = MenuResolver.AllocateReference(lastData, 0);
            childUri = MenuResolver.AllocateReference(lastData, 4);
            categoryCollection = MenuResolver.UncheckOptions(lastData, 8);
            // Both bytes are stored as read, 0–255, with no adjustment to the bit-depth value.
            userDataAvailable = (short)(lastData[10] & 255);
            childContainer = (short)(lastData[11] & 255);
            // True only when byte 12 is zero; any other value gives false.
            nextVersion = lastData[12] == 0;
            // True only for exactly 1; 0, 2 or any other value gives false.
            addressInitialized = lastData[13] == 1;
        }
    }
}
