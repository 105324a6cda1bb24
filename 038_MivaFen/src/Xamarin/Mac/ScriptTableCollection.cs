/*
 * A list of PageService entries; the constructor ignores its argument.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
    internal sealed class ScriptTableCollection: List<PageService>
    {
        internal ScriptTableCollection(PDFMergeTable xfaFormats)
        {
        }
    }
}
