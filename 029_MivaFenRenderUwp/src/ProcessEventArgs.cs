/*
 * Holds a version string, a ReferenceService and a blend mode that starts as Normal; the copy
 * constructor wraps the given instance's lastData in a new ReferenceService and copies its blend
 * mode.
 */
using System.Diagnostics.CodeAnalysis;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    internal class ProcessEventArgs
    {

        internal string versionID;
        internal ReferenceService lastData;
        internal PdfBlendMode colorInitialized;

        internal ProcessEventArgs()
        {
            colorInitialized = PdfBlendMode.Normal;
        }

        internal ProcessEventArgs(ProcessEventArgs versionID)
        {
            lastData = new ReferenceService(versionID.lastData);
            colorInitialized = versionID.colorInitialized;
        }
    }
}
