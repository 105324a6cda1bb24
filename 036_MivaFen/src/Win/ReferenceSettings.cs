/*
 * Writes a COS name by passing the writer's DisconnectControl and the stored name to
 * PackageInvoker.GenerateActivity.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	/// <summary>
	/// Represents a COS name.
	/// </summary>
	internal class ReferenceSettings : PdfCosName
    {
        public ReferenceSettings(string name)
            : base(name)
        { }

        internal override void ReplaceResource(ServerInvoker writer, long objectNumber)
        {
            PackageInvoker.GenerateActivity(writer.DisconnectControl, base.value);
        }
    }
}
