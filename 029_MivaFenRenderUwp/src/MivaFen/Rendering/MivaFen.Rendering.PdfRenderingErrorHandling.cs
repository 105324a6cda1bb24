/*
 * Rendering error policies, implicitly numbered 0 (ThrowException) through 5
 * (IgnoreAllErrorsAndContinue).
 */
namespace MivaFen.Rendering;

public enum PdfRenderingErrorHandling
{
    ThrowException,
    ThrowExceptionForAnyErrors,
    IgnorePageContentErrors,
    IgnoreAllErrors,
    IgnorePageContentErrorsAndContinue,
    IgnoreAllErrorsAndContinue
}
