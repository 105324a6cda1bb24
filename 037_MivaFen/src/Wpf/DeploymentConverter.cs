/*
 * Holds an arbitrary object, reachable through UpdateProject, as a PDF COS object; its DisposeForm
 * override writes nothing, and ToString returns a fixed string from AssemblyDesigner.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class DeploymentConverter : PdfCosObject
    {
        object optionsLength;

        internal DeploymentConverter()
        {

        }

		internal DeploymentConverter(object valuesEnabled)
        {
            optionsLength = valuesEnabled;
		}

        internal object UpdateProject { get { return optionsLength; } set { optionsLength = value; } }

        public override string ToString()
        {
			return AssemblyDesigner.ViewDomain(609963);
        }

        internal override void DisposeForm(MethodSet valuesEnabled, long optionsCollection)
		{
		}
	}
}
