using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    /// <summary>
    /// Win cross platform compilation helper class.
    /// </summary>
    internal class OutlineSerializer : DeviceTree
    {
        /// <summary>
        /// Initializes a new instance of the  OutlineSerializer class.
        /// </summary>
        internal OutlineSerializer(PdfCosDictionary dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// Both flags are auto-properties that start as false until set.
        /// </summary>
        internal bool RebuildNetwork { get; set; }

        internal bool EnableProject { get; set; }
    }

}
