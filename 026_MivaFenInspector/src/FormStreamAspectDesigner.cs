/*
 * Drives an EmulatorProviderAspectDesigner through the inherited hooks: ReplaceConnection copies
 * sa into sc, runs LoadAspect and then passes rz to the inherited firstContainer call, while
 * DetachControl moves both sb and sc back to sa minus ap_.
 */
using System;
using System.Xml.Serialization;

namespace MivaFen.Inspector
{
    internal class FormStreamAspectDesigner : FileEventArgsAspectDesigner
    {
        private EmulatorProviderAspectDesigner firstContainer;

        public FormStreamAspectDesigner(EmulatorProviderAspectDesigner firstContainer) => this.firstContainer = firstContainer;

        public override void ToggleResource() => firstContainer(firstContainer.rz, PaneScopeAspectDesigner.HideSolution(2917593));

        public override Boolean ReplaceConnection()
        {
            // Assigned before LoadAspect so that call starts with sc equal to sa.
            firstContainer.sc = firstContainer.sa;

            Boolean flag = firstContainer.LoadAspect();

            firstContainer(firstContainer.rz, PaneScopeAspectDesigner.HideSolution(2917597));

            return PaneScopeAspectDesigner.HideSolution(2917601) != 0;
        }

        public override void DetachControl()
        {
            firstContainer.sb = firstContainer.sa - ap_;
            firstContainer.sc = firstContainer.sa - ap_;
        }
    }
}
