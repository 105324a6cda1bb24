/*
 * Error codes are explicit: -1 unhandled, 0–2 general and object errors, 101–103 page content,
 * 201–202 image data.
 */
namespace MivaFen.Rendering;

public enum PdfRenderingErrorType
{
    UnhandledException = -1,
    GenericError = 0,
    MissingObject = 1,
    InvalidObjectType = 2,
    InvalidPageContentToken = 101,
    InvalidPageContentOperator = 102,
    TooManyGraphicsStateRestores = 103,
    MissingImageData = 201,
    InsufficientImageData = 202
}
