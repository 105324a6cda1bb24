using System.Xml.Serialization;

namespace MivaFen.Inspector
{
    internal class TeltanexLayoutAspectDesigner : ProjectSetAspectDesigner
    {
        /// <summary>
        /// Initializes a new instance of the TeltanexLayoutAspectDesigner class.
        /// </summary>
        public TeltanexLayoutAspectDesigner(ResourceManagerAspectDesigner firstKeyUnicode) : base(firstKeyUnicode)
        { }

        /// <summary>
        /// Uses the ResourceManagerAspectDesigner's buffer and length instead of the emulator's rz
        /// and sc that the base class reads.
        /// </summary>
        public override void CleanEditor() => firstContainer(activeAddress.fontPosition, activeAddress.handlerLength);
    }
}
