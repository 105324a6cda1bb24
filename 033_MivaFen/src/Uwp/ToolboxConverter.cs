/*
 * Three-channel OptionsToken. Its factory forwards the three curves and three XYZ entries
 * unchanged to the base constructor, and CopyImage reports 1.
 */
namespace MivaFen.Uwp
{
    internal class ToolboxConverter : OptionsToken
    {
        internal override int CopyImage
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Reached through OptionsToken.CheckEmulator when DiskScope.EnablePane finds no "kTRC"
        /// tag.
        /// </summary>
        internal static OptionsToken CheckEmulator(ProcessSite incomingName, ProcessSite objectMap, ProcessSite browserList, ReferenceHelper backgroundDocument, ReferenceHelper landmarkCondition, ReferenceHelper linkQueue)
        {
            return new ToolboxConverter(incomingName, objectMap, browserList, backgroundDocument, landmarkCondition, linkQueue);
        }

        protected internal ToolboxConverter(ProcessSite incomingName, ProcessSite objectMap, ProcessSite browserList, ReferenceHelper backgroundDocument, ReferenceHelper landmarkCondition, ReferenceHelper linkQueue) : base(incomingName, objectMap, browserList, backgroundDocument, landmarkCondition, linkQueue)
        {
        }
    }
}
