/*
 * A PDF name whose DisposeForm passes its value, with the save context's Build output, to
 * MethodQueue.ViewDomain.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class TreeNodeType : PdfCosName
    {
        public TreeNodeType(string valuesEnabled)
            : base(valuesEnabled)
        {

        }

		internal override void DisposeForm(MethodSet valuesEnabled, long optionsCollection)
		{
            MethodQueue.ViewDomain(valuesEnabled.Build, value);
		}
	}
}
