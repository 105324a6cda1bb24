using System;

namespace MivaFen.Rendering
{
    /// <summary>
    /// Specifies rendering error type.
    /// </summary>
    public enum PdfRenderingErrorType
    {
        /// <summary>
        /// Unhandled Exception.
        /// </summary>
        UnhandledException = -1,

        /// <summary>
        /// Generic error.
        /// </summary>
        GenericError = 0,

        /// <summary>
        /// Missing object.
        /// </summary>
        MissingObject = 1,

        /// <summary>
        /// Invalid object type.
        /// </summary>
        InvalidObjectType = 2,

        /// <summary>
        /// Invalid page content token.
        /// </summary>
        InvalidPageContentToken = 101,

        /// <summary>
        /// Invalid page content operator token.
        /// </summary>
        InvalidPageContentOperator = 102,

        /// <summary>
        /// Too many graphics state restores encountered.
        /// </summary>
        TooManyGraphicsStateRestores = 103,

        /// <summary>
        /// Missing image data.
        /// </summary>
        MissingImageData = 201,

        /// <summary>
        /// Insufficient image data.
        /// </summary>
        InsufficientImageData = 202
    }
}
