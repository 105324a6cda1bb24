/*
 * Shaping plan for an OpenType font. LoadAspect builds the plan's map from the font and
 * properties, and UpdatePage runs a fixed sequence of ToolboxConverter passes over a buffer using
 * that map, with one optional stage from the map part way through.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    class StoreLayout
    {
        #region Inner Types
        /// <summary>
        /// Callback taking a plan, a font and a buffer, the same three values UpdatePage works on.
        /// </summary>
        internal delegate void EmulatorScope(StoreLayout shapingPlan, OtfFont font, EmulatorLayout shapingBuffer);
        #endregion

        #region Fields and properties
        DomainEventArgs map;
        ControlSet mapBuilder;
        #endregion

        #region Constructors and destructors
        internal StoreLayout()
        {
            mapBuilder = new ControlSet();
            map = new DomainEventArgs();
        }
        #endregion

        internal static StoreLayout LoadAspect(OtfFont font, NodeEventArgs properties)
        {
            StoreLayout retVal = new StoreLayout();

            // With lockList 0, the plan keeps its freshly constructed, unfilled builder and map.
            if (properties.lockList != 0)
            {
                // The map is built only if the builder succeeds. If either step fails, the plan is
                // replaced with a new empty one, discarding any partial state.
                if (!retVal.mapBuilder.ExitSolution(font, properties) || !retVal.map.FormatView(font, retVal.mapBuilder))
                {
                    retVal = new StoreLayout();
                }
            }

            return retVal;
        }

        internal void UpdatePage(OtfFont font, EmulatorLayout buffer)
        {
            RegistryType shapingContext = new RegistryType(this.map, font, buffer);

            ToolboxConverter.QuotePackage(shapingContext);

            ToolboxConverter.OpenNode(buffer);
            ToolboxConverter.LoadAspect(buffer, font);
            ToolboxConverter.UpdatePage(buffer);
            ToolboxConverter.ExitSolution(buffer);

            // This stage runs only when the map enables it, between the buffer passes and the
            // remaining context passes.
            if (this.map.RemoveIcon.PublishOptions)
            {
                this.map.RemoveIcon.OpenView(this.map, buffer, font);
            }

            ToolboxConverter.ResolveConfig(shapingContext);
            ToolboxConverter.RegisterStream(shapingContext);
            ToolboxConverter.ConnectStore(shapingContext);
            ToolboxConverter.DisableTextFile(buffer);

            // After all passes, copies the context's GenerateConfig value into the lockList
            // reached through the context.
            shapingContext.DeploySelection.SplitNode.lockList = shapingContext.GenerateConfig;
        }
    }
}
