/*
 * A COS name whose DeployBuilder passes its Value, with the save context's ReplaceEmulator, to
 * MenuSettings.JoinLine.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class VectorQueue : PdfCosName
    {
        public VectorQueue(string name) : base(name)
        {
        }

        internal override void DeployBuilder(ClientEditor saveContext, long objectNumber)
        {
            MenuSettings.JoinLine(saveContext.ReplaceEmulator, Value);
        }
    }
}
