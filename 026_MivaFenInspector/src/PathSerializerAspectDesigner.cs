/*
 * Reports a message through the emulator reached from a ResourceManagerAspectDesigner. Both
 * overrides take the text from ReplaceConnection and pass it, with the emulator's sd state and two
 * strings from ImageOptionsAspectDesigner.BuildDomain, to a static emulator method. SplitBookmark
 * hands them to BatchBuildSymbol, calls colorAvailable.addressSet and then throws, while Join
 * hands them to ExitActivator and returns normally.
 */
using System;
using System.Xml.Serialization;

namespace MivaFen.Inspector
{
    internal class PathSerializerAspectDesigner : SolutionSerializerAspectDesigner
    {
        private ResourceManagerAspectDesigner firstContainer;

        /// <summary>
        /// Initializes a new instance of the PathSerializerAspectDesigner class.
        /// </summary>
        public PathSerializerAspectDesigner(ResourceManagerAspectDesigner firstKeyUnicode) => this.firstContainer = firstKeyUnicode;

        public override void SplitBookmark()
        {
            String colIttrAspectDesigner = ReplaceConnection();
            EmulatorProviderAspectDesigner emulator = firstContainer.userDataDisposed();
            Object state = firstContainer.userDataDisposed().sd;
            String category = ImageOptionsAspectDesigner.BuildDomain(769501);
            String format = ImageOptionsAspectDesigner.BuildDomain(21116);
            Object[] values = new Object[PaneScopeAspectDesigner.HideSolution(2917577)];
            values[PaneScopeAspectDesigner.HideSolution(2917581)] = colIttrAspectDesigner;
            EmulatorProviderAspectDesigner.BatchBuildSymbol(emulator, state, category, format, values);
            firstContainer.colorAvailable.addressSet();
            // The exception carries the same text that was just passed to BatchBuildSymbol and is
            // raised only after addressSet has run, so callers must expect SplitBookmark never to
            // return normally.
            throw new Exception(colIttrAspectDesigner);
        }

        public override void Join()
        {
            String colIttrAspectDesigner = ReplaceConnection();
            EmulatorProviderAspectDesigner emulator = firstContainer.userDataDisposed();
            Object state = firstContainer.userDataDisposed().sd;
            String category = ImageOptionsAspectDesigner.BuildDomain(769501);
            String format = ImageOptionsAspectDesigner.BuildDomain(21116);
            Object[] values = new Object[PaneScopeAspectDesigner.HideSolution(2917585)];
            values[PaneScopeAspectDesigner.HideSolution(2917589)] = colIttrAspectDesigner;
            EmulatorProviderAspectDesigner.ExitActivator(emulator, state, category, format, values);
        }
    }
}
