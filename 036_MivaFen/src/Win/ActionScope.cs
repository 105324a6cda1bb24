/*
 * A COS name whose ProcessBuilder override is empty, so writing it emits nothing of its own.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class ActionScope : PdfCosName
    {
        internal ActionScope(string name) : base(name)
        {
        }

        internal override void ProcessBuilder(ReferenceService writer, long objectNumber)
        {
        }
    }
}
