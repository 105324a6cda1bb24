/*
 * Presets entries for an element and draws it through the StoreOptions passed in. The constructor
 * fills ViewOptions with preset values, a border array and a nested QueueType chain, then sets
 * four inherited members. ToggleAspect and ProcessMemory both wrap a resolver and pass it to
 * firstContainer.CloneMethod. In both, the value of OpenControl chooses between GenerateForm and
 * DeployProject. ProcessMemory also returns an array whose four assigned slots either keep their
 * initial values or all equal the sampling value when drawing took place.
 */
using System;

namespace MivaFen.Inspector
{
    public class MemoryAttribute : DockingPaneSite
    {
        public MemoryAttribute()
            : base()
        {
            // Each preset value comes from a SolutionEventArgs field and is stored under a key
            // that is another SolutionEventArgs field.
            this.ViewOptions[SolutionEventArgs.childContainer] = (SolutionEventArgs.uriLength);
            this.ViewOptions[SolutionEventArgs.pathID] = (SolutionEventArgs.userDataCache);
            this.ViewOptions[SolutionEventArgs.containerPosition] = (SolutionEventArgs.lockHeader);
            this.ViewOptions[SolutionEventArgs.sessionLength] = (SolutionEventArgs.propStoreInitialized);

            // Two slots of this array are filled, and the array is wrapped in a QueueOptions
            // stored under timerHandle. Any further slots the length allows stay 0.
            Double[] borderValues = new Double[PaneScopeAspectDesigner.HideSolution(1639247)];
            borderValues[PaneScopeAspectDesigner.HideSolution(1639251)] = PaneScopeAspectDesigner.ReduceAspect(1639255);
            borderValues[PaneScopeAspectDesigner.HideSolution(1639263)] = PaneScopeAspectDesigner.ReduceAspect(1639267);
            this.ViewOptions[SolutionEventArgs.timerHandle] = new QueueOptions(borderValues);
            this.ViewOptions[SolutionEventArgs.uri] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1639275));

            // Builds a two-level chain. The inner QueueType holds CommandStack.ViewDeployment
            // under generatorToken, and the outer one holds the inner one under firstVariable. The
            // outer one is then stored under urlCollection.
            QueueType filterTransform = new QueueType();
            filterTransform[SolutionEventArgs.generatorToken] = CommandStack.ViewDeployment;

            QueueType conversionOp = new QueueType();
            conversionOp[SolutionEventArgs.firstVariable] = filterTransform;

            this.ViewOptions[SolutionEventArgs.urlCollection] = conversionOp;

            // These four inherited members are assigned directly rather than through ViewOptions
            // keys. ViewDeployment and EnableDisk each get a StoreOptions built from two values.
            FormatDisk = new ProcessStream((DeviceInvoker)PaneScopeAspectDesigner.HideSolution(1639283), PaneScopeAspectDesigner.ReduceAspect(1639287));
            DeployDockingPane = new OptionsOptions((Byte)PaneScopeAspectDesigner.HideSolution(1639295), (Byte)PaneScopeAspectDesigner.HideSolution(1639299), (Byte)PaneScopeAspectDesigner.HideSolution(1639303));
            ViewDeployment = new StoreOptions(PaneScopeAspectDesigner.ReduceAspect(1639307), PaneScopeAspectDesigner.ReduceAspect(1639315));
            EnableDisk = new StoreOptions(PaneScopeAspectDesigner.ReduceAspect(1639323), PaneScopeAspectDesigner.ReduceAspect(1639331));
        }

        internal MemoryAttribute(QueueType firstContainer, Boolean activeAddress)
            : base(firstContainer, activeAddress) { }

        /// <summary>
        /// Does nothing when UpdateControl is null. Otherwise the resolver is wrapped in a
        /// CommandTable and drawn with fixed position arguments over firstContainer's ListConfig
        /// and UpdateIcon.
        /// </summary>
        internal override void ToggleAspect(StoreOptions firstContainer)
        {
            PluginResolver nextHost = UpdateControl;

            if (nextHost != null)
            {
                CommandTable threadContext = new CommandTable(nextHost);

                // OpenControl selects which drawing call runs, and the return keeps the
                // DeployProject call below from also running.
                if ((Int32)OpenControl == PaneScopeAspectDesigner.HideSolution(1639079))
                {
                    firstContainer.CloneMethod.GenerateForm(threadContext,
                                                            PaneScopeAspectDesigner.ReduceAspect(1639083),
                                                            PaneScopeAspectDesigner.ReduceAspect(1639091),
                                                            firstContainer.ListConfig,
                                                            firstContainer.UpdateIcon);
                    return;
                }

                firstContainer.CloneMethod.DeployProject(threadContext,
                                                          PaneScopeAspectDesigner.ReduceAspect(1639099),
                                                          PaneScopeAspectDesigner.ReduceAspect(1639107),
                                                          firstContainer.ListConfig,
                                                          firstContainer.UpdateIcon);
            }
        }

        /// <summary>
        /// Resolves a pane and a sampling value, and may fall back to a new OptionsOptions pane.
        /// When a pane exists, it draws an inset area and returns the insets it used.
        /// </summary>
        internal override Double[] ProcessMemory(StoreOptions firstContainer, Boolean activeAddress)
        {
            PluginResolver activePane = IncreaseTemplate;
            Double samplingRate = EditSelection;

            // When EditSelection differs from the compared value, the test result is a fixed
            // constant; otherwise it depends on whether IncreaseTemplate is null. A nonzero result
            // replaces the sampling value.
            if ((samplingRate != PaneScopeAspectDesigner.ReduceAspect(1639115)
                    ? PaneScopeAspectDesigner.HideSolution(1639123)
                    : (activePane != null ? 1 : 0)) != 0)
            {
                samplingRate = PaneScopeAspectDesigner.ReduceAspect(1639127);
            }

            // The same pattern decides whether a new OptionsOptions replaces the pane, so a null
            // IncreaseTemplate can still lead to drawing.
            if ((samplingRate == PaneScopeAspectDesigner.ReduceAspect(1639135)
                    ? PaneScopeAspectDesigner.HideSolution(1639143)
                    : (activePane == null ? 1 : 0)) != 0)
            {
                activePane = new OptionsOptions((Byte)PaneScopeAspectDesigner.HideSolution(1639147),
                                                    (Byte)PaneScopeAspectDesigner.HideSolution(1639151),
                                                    (Byte)PaneScopeAspectDesigner.HideSolution(1639155));
            }

            // These initial values are returned unchanged when no pane is available to draw.
            Double xOffset = PaneScopeAspectDesigner.ReduceAspect(1639159);
            Double yOffset = PaneScopeAspectDesigner.ReduceAspect(1639167);
            Double widthRatio = PaneScopeAspectDesigner.ReduceAspect(1639175);
            Double heightRatio = PaneScopeAspectDesigner.ReduceAspect(1639183);

            if (activePane != null)
            {
                // Position arguments are samplingRate divided by a constant, and both sizes shrink
                // by samplingRate. For example, with samplingRate 2 and ListConfig 100, the third
                // argument becomes 98.
                ToolboxService surfaceMapping = new ToolboxService(activePane, samplingRate);

                if ((Int32)OpenControl == PaneScopeAspectDesigner.HideSolution(1639191))
                {
                    firstContainer.CloneMethod.GenerateForm(surfaceMapping,
                                                            samplingRate / PaneScopeAspectDesigner.ReduceAspect(1639195),
                                                            samplingRate / PaneScopeAspectDesigner.ReduceAspect(1639203),
                                                            firstContainer.ListConfig - samplingRate,
                                                            firstContainer.UpdateIcon - samplingRate);
                }
                else
                {
                    firstContainer.CloneMethod.DeployProject(surfaceMapping,
                                                              samplingRate / PaneScopeAspectDesigner.ReduceAspect(1639211),
                                                              samplingRate / PaneScopeAspectDesigner.ReduceAspect(1639219),
                                                              firstContainer.ListConfig - samplingRate,
                                                              firstContainer.UpdateIcon - samplingRate);
                }

                // After drawing, every returned slot equals samplingRate, replacing the initial
                // values.
                xOffset = yOffset = widthRatio = heightRatio = samplingRate;
            }

            // The array length comes from HideSolution; only the four slots below are assigned.
            Double[] margins = new Double[PaneScopeAspectDesigner.HideSolution(1639227)];
            margins[PaneScopeAspectDesigner.HideSolution(1639231)] = xOffset;
            margins[PaneScopeAspectDesigner.HideSolution(1639235)] = yOffset;
            margins[PaneScopeAspectDesigner.HideSolution(1639239)] = widthRatio;
            margins[PaneScopeAspectDesigner.HideSolution(1639243)] = heightRatio;
            return margins;
        }
    }
}
