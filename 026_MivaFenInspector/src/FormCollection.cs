/*
 * Maps a value taken from an input array to an output array by blending, per element, between a
 * start array and an end array. The clamped input raised to a stored exponent is the blend weight,
 * and results are optionally clamped to stored per-element bounds. FormCollection keeps these
 * parameters as entries in the inherited store: start and end arrays under their own keys, the
 * exponent under another. The input bounds and output bounds are the ReduceDialog and JoinEmulator
 * arrays inherited from ResourceSerializer. AttachDrive supplies the element count that
 * ToggleDatabase uses to size its output.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public class FormCollection : ResourceSerializer
    {
        internal FormCollection(AddinHelper lineAvailable) : base(lineAvailable)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormCollection"/> class.
        /// </summary>
        public FormCollection()
        {
            // Writes a Component holding a looked-up value under currentLog into the new store
            // made by the base constructor.
            EditSymbol[SelectionLoader.currentLog] = (OptionsConverter)new Component(PaneManagerContextEditor.AttachDrive(1631507));
        }

        internal FormCollection(bool lineAvailable) : this()
        {
            // Default input bounds: a new array with one element set from a looked-up value and
            // the rest left at zero.
            double[] lowerLimits = new double[PaneManagerContextEditor.SaveLine(1631515)];
            lowerLimits[PaneManagerContextEditor.SaveLine(1631519)] = PaneManagerContextEditor.AttachDrive(1631523);
            ReduceDialog = lowerLimits;
            double[] ranges = new double[PaneManagerContextEditor.SaveLine(1631531)];
            // The output bounds array is filled in place by a helper from a looked-up table before
            // it is stored.
            PaneManagerContextEditor.ToggleDatabase(ranges, 1631535);
            JoinEmulator = ranges;

            ExitAssistant = PaneManagerContextEditor.AttachDrive(1631600);
            RemoveProcess = new double[PaneManagerContextEditor.SaveLine(1631608)];

            // Overwrites the currentLog entry written by the chained default constructor.
            EditSymbol[SelectionLoader.currentLog] = (OptionsConverter)new Component(PaneManagerContextEditor.AttachDrive(1631612));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormCollection"/> class.
        /// </summary>
        public FormCollection(double[] lineAvailable, double[] managerInitialized, int activeMessage)
        {
            // The implicit base constructor has already created a new store for these setters.
            // ReduceDialog is not set here and must be assigned before ToggleDatabase, which reads
            // it without a null check.
            RemoveProcess = lineAvailable;
            DisposeMethod = managerInitialized;
            ExitAssistant = activeMessage;

            EditSymbol[SelectionLoader.currentLog] = (OptionsConverter)new Component(PaneManagerContextEditor.AttachDrive(1631620));
        }

        public double[] RemoveProcess
        {
            get
            {
                double[] returnValue = null;

                SolutionList dataTypeMember = EditSymbol[SelectionLoader.addressMap] as SolutionList;
                if (dataTypeMember != null)
                {
                    returnValue = dataTypeMember.SavePage();
                }

                return returnValue;
            }

            set 
            {
                if (value != null)
                {
                    // Null removes the entry, so the getter then returns null and ToggleDatabase
                    // substitutes zeros.
                    EditSymbol[SelectionLoader.addressMap] = (OptionsConverter)new SolutionList(value);
                }
                else
                {
                    EditSymbol[SelectionLoader.addressMap] = null;
                }
            }
        }

        public double[] DisposeMethod
        {
            get
            {
                double[] returnValue = null;

                SolutionList dataTypeMember = EditSymbol[SelectionLoader.idLength] as SolutionList;
                if (dataTypeMember != null)
                {
                    returnValue = dataTypeMember.SavePage();
                }

                return returnValue;
            }

            set
            {
                if (value != null)
                {
                    EditSymbol[SelectionLoader.idLength] = (OptionsConverter)new SolutionList(value);
                }
                else
                {
                    EditSymbol[SelectionLoader.idLength] = null;
                }
            }
        }

        public double ExitAssistant
        {
            get
            {
                // Reads by name through UnregisterWindow with a looked-up fallback value, whereas
                // the setter writes under the parentSyncObject key.
                return EditSymbol.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(22737), PaneManagerContextEditor.AttachDrive(1631423));
            }

            set
            {
                EditSymbol[SelectionLoader.parentSyncObject] = (OptionsConverter)new Component(value);
            }
        }

        internal override int AttachDrive
        {
            get
            {
                int lastFeed = base.AttachDrive;
                // When the base count, derived from JoinEmulator, equals a looked-up value, the
                // count comes from the first non-null of RemoveProcess and DisposeMethod, else
                // from a second looked-up value.
                if (lastFeed == PaneManagerContextEditor.SaveLine(1631431))
                {
                    double[] ex = RemoveProcess;
                    if (ex != null)
                    {
                        lastFeed = ex.Length;
                    }
                    else
                    {
                        double[] settingsScope = DisposeMethod;
                        if (settingsScope != null)
                        {
                            lastFeed = settingsScope.Length;
                        }
                        else
                        {
                            lastFeed = PaneManagerContextEditor.SaveLine(1631435);
                        }
                    }
                }

                return lastFeed;
            }
        }

        /// <summary>
        /// Interpolates by the specified x.
        /// </summary>
        /// <param name="lineAvailable">The x.</param>
        /// <returns>System.Double.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double[] ToggleDatabase(double[] lineAvailable)
        {
            // The element count fixes the output length, and a missing start or end array becomes
            // a zero array of that length. With no start array, each output is the weight times
            // the end value.
            int companyInfo = AttachDrive;
            double[] activeClient = RemoveProcess;
            if (activeClient == null)
            {
                activeClient = new double[companyInfo];
            }

            double[] numberFormatInfo = DisposeMethod;
            if (numberFormatInfo == null)
            {
                numberFormatInfo = new double[companyInfo];
            }

            double[] formScope = JoinEmulator;
            double[] defaultGenerator = ReduceDialog;
            double creatorClass = ExitAssistant;

            // The input value is clamped between two ReduceDialog elements before use, so
            // ReduceDialog must be set and long enough.
            double advanceChar = lineAvailable[PaneManagerContextEditor.SaveLine(1631439)] > defaultGenerator[PaneManagerContextEditor.SaveLine(1631443)] ? defaultGenerator[PaneManagerContextEditor.SaveLine(1631463)] : lineAvailable[PaneManagerContextEditor.SaveLine(1631447)] < defaultGenerator[PaneManagerContextEditor.SaveLine(1631451)] ? defaultGenerator[PaneManagerContextEditor.SaveLine(1631459)] : lineAvailable[PaneManagerContextEditor.SaveLine(1631455)];
            // Blend weight: the clamped input raised to ExitAssistant; Math.Pow gives NaN for a
            // negative base with a fractional exponent.
            double history = Math.Pow(advanceChar, creatorClass);

            double[] impactLevel = new double[companyInfo];
            for (int saveExecutor = PaneManagerContextEditor.SaveLine(1631467); saveExecutor < companyInfo; saveExecutor += PaneManagerContextEditor.SaveLine(1631471))
            {
                // Linear blend from start to end by the weight; for example, start 2, end 10 and
                // weight 0.25 give 2 + 0.25 × 8 = 4.
                impactLevel[saveExecutor] = activeClient[saveExecutor] + history * (numberFormatInfo[saveExecutor] - activeClient[saveExecutor]);
            }

            if (formScope != null)
            {
                for (int symbolScope = PaneManagerContextEditor.SaveLine(1631475); symbolScope < companyInfo; symbolScope += PaneManagerContextEditor.SaveLine(1631503))
                {
                    // Each output is clamped between two JoinEmulator values whose indices are
                    // computed from the element index, so JoinEmulator must reach the highest such
                    // index.
                    impactLevel[symbolScope] = impactLevel[symbolScope] > formScope[PaneManagerContextEditor.SaveLine(1631479) * symbolScope + PaneManagerContextEditor.SaveLine(1631483)] ? formScope[PaneManagerContextEditor.SaveLine(1631495) * symbolScope + PaneManagerContextEditor.SaveLine(1631499)] : impactLevel[symbolScope] < formScope[PaneManagerContextEditor.SaveLine(1631487) * symbolScope] ? formScope[PaneManagerContextEditor.SaveLine(1631491) * symbolScope] : impactLevel[symbolScope];
                }
            }

            return impactLevel;
        }
    }
}
