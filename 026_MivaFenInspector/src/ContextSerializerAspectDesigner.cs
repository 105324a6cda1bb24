/*
 * Checks whether the resource named by firstContainer passes a chain of byte tests and reports the
 * result as a bool. It opens the resource and requires its first byte to be one of two accepted
 * values. DetachControl must then succeed. Finally, two bytes read through SplitBookmark must each
 * equal a value that CommandProviderAspectDesigner.Publish derives from a size read earlier. The
 * using block disposes the opened resource on every return path.
 */
using BitMiracle.Jpeg2k;


namespace MivaFen.Inspector
{
    class ContextSerializerAspectDesigner : ToolbarSettingsAspectDesigner
    {
        #region Public Constructors

        public ContextSerializerAspectDesigner() { }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Returns true only if every check passes; the first failed check returns false at once,
        /// and later reads are skipped.
        /// </summary>
        public override bool AddProcess(string firstContainer)
        {
            using (DeploymentTreeAspectDesigner ncsBuffer = ToggleResource(firstContainer))
            {
                byte activeSwitch = ReplaceConnection(ncsBuffer);
                if (activeSwitch != PaneScopeAspectDesigner.HideSolution(2972493) && activeSwitch != PaneScopeAspectDesigner.HideSolution(2972497))
                    return false;

                if (!DetachControl(ncsBuffer))
                    return false;

                // nSize is read once here and feeds both Publish comparisons below, so it has to
                // come before them.
                long nSize = ncsBuffer.ToggleResource(PaneScopeAspectDesigner.HideSolution(2972509), PaneScopeAspectDesigner.HideSolution(2972513)).ListConfig();

                // ar_ is assigned before each SplitBookmark call, so each of the two reads follows
                // its own setting.
                ncsBuffer.ar_ = PaneScopeAspectDesigner.HideSolution(2972517);
                byte he = (byte)ncsBuffer.SplitBookmark(PaneScopeAspectDesigner.HideSolution(2972521));
                if (CommandProviderAspectDesigner.Publish(nSize, (byte)PaneScopeAspectDesigner.HideSolution(2972525), (byte)PaneScopeAspectDesigner.HideSolution(2972529), (byte)PaneScopeAspectDesigner.HideSolution(2972533)) != he)
                    return false;

                ncsBuffer.ar_ = PaneScopeAspectDesigner.HideSolution(2972541);
                byte ho = (byte)ncsBuffer.SplitBookmark(PaneScopeAspectDesigner.HideSolution(2972545));
                if (CommandProviderAspectDesigner.Publish(nSize, (byte)PaneScopeAspectDesigner.HideSolution(2972549), (byte)PaneScopeAspectDesigner.HideSolution(2972553), (byte)PaneScopeAspectDesigner.HideSolution(2972557)) != ho)
                    return false;


                return true;
            }
        }

        #endregion Public Methods
    }
}
