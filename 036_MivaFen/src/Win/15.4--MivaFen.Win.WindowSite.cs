/*
 * A COS name that emits nothing when saved, because DeployBuilder has an empty body.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class WindowSite : PdfCosName
    {
        internal WindowSite(string name) : base(name)
        {
        }

        internal override void DeployBuilder(ClientEditor saveContext, long objectNumber)
        {
        }
    }
}
