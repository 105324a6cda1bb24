/*
 * Extends MethodHelper so that CloneMethod sends selected operator types to their own handlers,
 * each given the state on top of fontMap, and passes all other types to the base implementation.
 * DetachDisk reads the kind stored in a PaneDesigner state and, depending on it, builds the
 * ChangeNetwork and SortActivator objects of a GroupEditor page from that state's fields. Both
 * constructors only forward their arguments to MethodHelper.
 */
namespace MivaFen.Inspector
{
    using System.Collections.Generic;
    using MivaFen.Graphics.Operators;

    internal class DatabaseDesigner : MethodHelper
    {
        public DatabaseDesigner(byte[] data)
            : base(data)
        {

        }

        internal DatabaseDesigner(LineProvider parent, PaneDesigner state, int index, byte[] data)
            : base(parent, state, index, data)
        {

        }

        public override void CloneMethod(MivaFen.Graphics.Operators.PdfContentStreamOperatorType operatorType, double[] arguments, List<WindowLoader> operands)
        {
            // BuildPlugin runs first for every operator. Its result, as 0 or 1, is compared with a
            // constant, and a match ends the call before any dispatch.
            if ((this.BuildPlugin(operatorType, arguments, operands) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2635252))
            {
                return;
            }

            AssemblyToken contentStreamOperator = previousReason as AssemblyToken;
            // The state at the top of fontMap is read with Peek and handed to whichever handler
            // runs.
            PaneDesigner state = fontMap.Peek();
            int type = (int)operatorType;

            // The first two branches take the Join of the AssemblyToken cast from previousReason,
            // plus one operand at a fixed index cast to ImageList (null when that operand has
            // another type). The remaining branches take only the numeric arguments.
            if (type == PaneScopeAspectDesigner.HideSolution(2635256))
            {
                this.JoinRegistry(state, contentStreamOperator.Join, operands[PaneScopeAspectDesigner.HideSolution(2635260)] as ImageList);
            }
            else if (type == PaneScopeAspectDesigner.HideSolution(2635264))
            {
                this.ReduceDockingPane(state, contentStreamOperator.Join, operands[PaneScopeAspectDesigner.HideSolution(2635268)] as ImageList);
            }
            else if (type == PaneScopeAspectDesigner.HideSolution(2635272) ? PaneScopeAspectDesigner.HideSolution(2635280) != 0 : type == PaneScopeAspectDesigner.HideSolution(2635276))
            {
                this.FreeDirectory(state, arguments);
            }
            else if (type == PaneScopeAspectDesigner.HideSolution(2635284) ? PaneScopeAspectDesigner.HideSolution(2635292) != 0 : type == PaneScopeAspectDesigner.HideSolution(2635288))
            {
                this.RegisterStore(state, arguments);
            }
            else if (type == PaneScopeAspectDesigner.HideSolution(2635296))
            {
                this.DisableResource(state, arguments);
            }
            else if (type == PaneScopeAspectDesigner.HideSolution(2635300))
            {
                this.UncheckContext(state, arguments);
            }
            else if (type == PaneScopeAspectDesigner.HideSolution(2635304))
            {
                this.DisposePartition(state, arguments);
            }
            else if (type == PaneScopeAspectDesigner.HideSolution(2635308))
            {
                this.ShowPane(state, arguments);
            }
            else if (type == PaneScopeAspectDesigner.HideSolution(2635312))
            {
                this.TestStream(state, arguments);
            }
            else if (type == PaneScopeAspectDesigner.HideSolution(2635316))
            {
                this.UncheckSelection(state, arguments);
            }
            else if (type == PaneScopeAspectDesigner.HideSolution(2635320))
            {
                this.DisableDrive(state, arguments);
            }
            else if (type == PaneScopeAspectDesigner.HideSolution(2635324))
            {
                this.DisconnectMenuItem(state, arguments);
            }
            else if (type == PaneScopeAspectDesigner.HideSolution(2635328))
            {
                this.DeployReference(state, arguments);
            }
            else if (type == PaneScopeAspectDesigner.HideSolution(2635332))
            {
                this.HideStub(state, arguments);
            }
            else
            {
                // Operator types with no branch here keep MethodHelper's behaviour.
                base.CloneMethod(operatorType, arguments, operands);
            }
        }

        /// <summary>
        /// Two independent checks on the same kind value decide whether ChangeNetwork is set and
        /// whether SortActivator is set. Either, both or neither may be assigned, and a page
        /// property whose check fails is left untouched.
        /// </summary>
        protected override void DetachDisk(GroupEditor page, PaneDesigner state)
        {
            int kind = (int)state.ProcessImage;

            bool fillSelected;
            // For kind 0 and two other constants, the result comes from a fixed constant. Any
            // other kind sets fillSelected only when it equals a third constant.
            if (kind != 0 && kind != PaneScopeAspectDesigner.HideSolution(2635336) && kind != PaneScopeAspectDesigner.HideSolution(2635340))
            {
                fillSelected = kind == PaneScopeAspectDesigner.HideSolution(2635344);
            }
            else
            {
                fillSelected = PaneScopeAspectDesigner.HideSolution(2635348) != 0;
            }

            if (fillSelected)
            {
                // When DisconnectDirectory is null, a constant decides the outcome. Otherwise
                // OpenDeployment must be non-null before SearchConnection is called with it.
                if (state.DisconnectDirectory == null ? PaneScopeAspectDesigner.HideSolution(2635352) != 0 : state.OpenDeployment != null)
                {
                    // The SortDisk value of DisconnectDirectory chooses the wrapper. One value
                    // gets a DriveSite built from the result cast to OptionsResolver; any other
                    // value gets a CommandTable built from the raw result.
                    if ((int)state.DisconnectDirectory.SortDisk == PaneScopeAspectDesigner.HideSolution(2635356))
                    {
                        page.ChangeNetwork = new DriveSite(state.DisconnectDirectory.SearchConnection(state.OpenDeployment) as OptionsResolver);
                    }
                    else
                    {
                        page.ChangeNetwork = new CommandTable(state.DisconnectDirectory.SearchConnection(state.OpenDeployment));
                    }
                }
            }

            bool strokeSelected;
            // This follows the same pattern as fillSelected but with its own constants, so which
            // kinds select this part is decided separately from the check above.
            if (kind != PaneScopeAspectDesigner.HideSolution(2635360) && kind != PaneScopeAspectDesigner.HideSolution(2635364) && kind != PaneScopeAspectDesigner.HideSolution(2635368))
            {
                strokeSelected = kind == PaneScopeAspectDesigner.HideSolution(2635372);
            }
            else
            {
                strokeSelected = PaneScopeAspectDesigner.HideSolution(2635376) != 0;
            }

            if (strokeSelected)
            {
                if (state.IncreaseDevice == null ? PaneScopeAspectDesigner.HideSolution(2635380) != 0 : state.CopyAddin != null)
                {
                    if ((int)state.IncreaseDevice.SortDisk == PaneScopeAspectDesigner.HideSolution(2635384))
                    {
                        page.SortActivator = new ProcessEditor(state.IncreaseDevice.SearchConnection(state.CopyAddin) as OptionsResolver, state.UpdatePage);
                    }
                    else
                    {
                        page.SortActivator = new ToolboxService(state.IncreaseDevice.SearchConnection(state.CopyAddin), state.UpdatePage);
                    }

                    // These two assignments run after either wrapper is created, so both
                    // SortActivator variants carry FormatPackage and DetachControl taken from the
                    // state.
                    page.SortActivator.FormatPackage = state.ReplaceActivity;
                    page.SortActivator.DetachControl = state.CopyDomain;
                }
            }
        }
    }
}
