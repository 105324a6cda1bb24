/*
 * A COS number whose DeployBuilder has an empty body, so saving it adds nothing.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class IconResolver : PdfCosNumber
    {
        internal IconResolver(double number) : base(number)
        {
        }

        internal override void DeployBuilder(ClientEditor saveContext, long objectNumber)
        {
        }
    }
}
