using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;

namespace MivaFen.Core
{
    /// <summary>
    /// Consists of static fields which contain commonly used in PDF file names.
    /// </summary>
    public class PdfCustomNames
    {
        /// <summary>
        /// View state name.
        /// </summary>
        public static PdfCosName ViewState = new FileCollection(FunctionResolver.OpenNode(449385));

        /// <summary>
        /// Custom name.
        /// </summary>
        internal static PdfCosName Stream = new FileCollection(FunctionResolver.OpenNode(449420));

        /// <summary>
        /// Custom name.
        /// </summary>
        internal static PdfCosName BlockCipherA = new FileCollection(FunctionResolver.OpenNode(449471));

        /// <summary>
        /// Custom name.
        /// </summary>
        internal static PdfCosName EVP_DigestFinal = new EmulatorStream(FunctionResolver.OpenNode(449496));

        /// <summary>
        /// Custom name.
        /// </summary>
        internal static PdfCosName DecodeBlock = new EmulatorStream(FunctionResolver.OpenNode(449541));

        /// <summary>
        /// Custom name.
        /// </summary>
        internal static PdfCosName EVP_BytesToKey = new FileCollection(FunctionResolver.OpenNode(449576));

        /// <summary>
        /// Custom name.
        /// </summary>
        internal static PdfCosName DecodeBlockA = new FileCollection(FunctionResolver.OpenNode(449611));

        /// <summary>
        /// Custom name.
        /// </summary>
        internal static EmulatorStream FinalizeBlocks = new EmulatorStream(FunctionResolver.OpenNode(449644));

        /// <summary>
        /// Custom name.
        /// </summary>
        internal static EmulatorStream FinalizeBlocksA = new EmulatorStream(FunctionResolver.OpenNode(449699));
    }
}
