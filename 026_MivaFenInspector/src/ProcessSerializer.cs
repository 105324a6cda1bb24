/*
 * Exposes a set of typed settings, each backed by one shared AspectStack that the class wraps.
 * Each getter asks the stack for a value by a looked-up key and supplies a looked-up fallback, so
 * nothing is cached here and every read reflects the stack's current contents. Each setter writes
 * a wrapper object (StubResolver, Component or DriveLoader) under a key taken from
 * SelectionLoader, or writes null to clear the entry. Replacing the stack through NavigateXmlFile
 * redirects every later read and write.
 */
namespace MivaFen.Inspector
{
    public class ProcessSerializer
    {
        /// <summary>
        /// The single backing store that every property reads and writes on each access.
        /// </summary>
        private AspectStack lineAvailable;

        /// <summary>
        /// Initializes new instance of the <see cref="ProcessSerializer"/> class.
        /// </summary>
        public ProcessSerializer()
            : this(new AspectStack())
        {
            // setup defaults
            this.lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.namesDisposed;
        }

        /// <summary>
        /// Initializes new instance of the <see cref="ProcessSerializer"/> class.
        /// </summary>
        /// <param name="options">The <see cref="AspectStack"/> that holds the options.</param>
        internal ProcessSerializer(AspectStack options)
        {
            // Keeps the reference it is given rather than building its own, so a caller holding
            // the same stack sees writes made through this object and the other way round.
            this.lineAvailable = options;
        }

        /// <summary>
        /// Swapping the stack here changes what every other property returns from then on, because
        /// they all read this field at call time.
        /// </summary>
        internal AspectStack NavigateXmlFile
        {
            get
            {
                return lineAvailable;
            }
            set
            {
                lineAvailable = value;
            }
        }

        /// <summary>
        /// Hands out the same backing stack typed as AddinHelper, so edits through it land in the
        /// store this class uses.
        /// </summary>
        public AddinHelper SaveLine
        {
            get
            {
                return lineAvailable;
            }
        }

        public bool RebuildAddin
        {
            get
            {
                // The fallback passed to SaveMemory is true when the looked-up number is non-zero
                // and false when it is zero.
                return lineAvailable.SaveMemory(IconConverterContextEditor.NavigateXmlFile(97488), PaneManagerContextEditor.SaveLine(1394274) != 0);
            }
            set
            {
                // A bool is stored wrapped in a StubResolver, not as a bare value.
                lineAvailable[SelectionLoader.urlMap] = new StubResolver(value);
            }
        }

        public bool ReplaceComponent
        {
            get
            {
                // Reads the same way as RebuildAddin, with its own key and fallback.
                return lineAvailable.SaveMemory(IconConverterContextEditor.NavigateXmlFile(97495), PaneManagerContextEditor.SaveLine(1394278) != 0);
            }
            set
            {
                lineAvailable[SelectionLoader.currentId] = new StubResolver(value);
            }
        }

        public int AttachDrive
        {
            get
            {
                // AttachConnection takes the looked-up number as the fallback for an int read.
                return lineAvailable.AttachConnection(IconConverterContextEditor.NavigateXmlFile(97502), PaneManagerContextEditor.SaveLine(1394282));
            }
            set
            {
                // The int is wrapped in a Component, the same wrapper the double setters use.
                lineAvailable[SelectionLoader.rootGenerator] = new Component(value);
            }
        }

        public global::MivaFen.Graphics.PdfBlendMode ToggleDatabase
        {
            get
            {
                // This starting mode is what the getter returns when the stored text matches none
                // of the comparisons below.
                global::MivaFen.Graphics.PdfBlendMode mode = (global::MivaFen.Graphics.PdfBlendMode)PaneManagerContextEditor.SaveLine(1394286);
                // The setting is read back as text, with a looked-up text as the fallback when the
                // stack has none.
                string data = lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(28157), IconConverterContextEditor.NavigateXmlFile(3441));
                // The chain checks sixteen texts in order and stops at the first match. The ==
                // comparison is ordinal and case-sensitive, so text that differs only in letter
                // case falls through to the starting mode.
                if (data == IconConverterContextEditor.NavigateXmlFile(28164))
                {
                    mode = (global::MivaFen.Graphics.PdfBlendMode)PaneManagerContextEditor.SaveLine(1394290);
                }
                else if (data == IconConverterContextEditor.NavigateXmlFile(97511))
                {
                    mode = (global::MivaFen.Graphics.PdfBlendMode)PaneManagerContextEditor.SaveLine(1394294);
                }
                else if (data == IconConverterContextEditor.NavigateXmlFile(97530))
                {
                    mode = (global::MivaFen.Graphics.PdfBlendMode)PaneManagerContextEditor.SaveLine(1394298);
                }
                else if (data == IconConverterContextEditor.NavigateXmlFile(97545))
                {
                    mode = (global::MivaFen.Graphics.PdfBlendMode)PaneManagerContextEditor.SaveLine(1394302);
                }
                else if (data == IconConverterContextEditor.NavigateXmlFile(97562))
                {
                    mode = (global::MivaFen.Graphics.PdfBlendMode)PaneManagerContextEditor.SaveLine(1394306);
                }
                else if (data == IconConverterContextEditor.NavigateXmlFile(97577))
                {
                    mode = (global::MivaFen.Graphics.PdfBlendMode)PaneManagerContextEditor.SaveLine(1394310);
                }
                else if (data == IconConverterContextEditor.NavigateXmlFile(97594))
                {
                    mode = (global::MivaFen.Graphics.PdfBlendMode)PaneManagerContextEditor.SaveLine(1394314);
                }
                else if (data == IconConverterContextEditor.NavigateXmlFile(97615))
                {
                    mode = (global::MivaFen.Graphics.PdfBlendMode)PaneManagerContextEditor.SaveLine(1394318);
                }
                else if (data == IconConverterContextEditor.NavigateXmlFile(97638))
                {
                    mode = (global::MivaFen.Graphics.PdfBlendMode)PaneManagerContextEditor.SaveLine(1394322);
                }
                else if (data == IconConverterContextEditor.NavigateXmlFile(97659))
                {
                    mode = (global::MivaFen.Graphics.PdfBlendMode)PaneManagerContextEditor.SaveLine(1394326);
                }
                else if (data == IconConverterContextEditor.NavigateXmlFile(97680))
                {
                    mode = (global::MivaFen.Graphics.PdfBlendMode)PaneManagerContextEditor.SaveLine(1394330);
                }
                else if (data == IconConverterContextEditor.NavigateXmlFile(97703))
                {
                    mode = (global::MivaFen.Graphics.PdfBlendMode)PaneManagerContextEditor.SaveLine(1394334);
                }
                else if (data == IconConverterContextEditor.NavigateXmlFile(97724))
                {
                    mode = (global::MivaFen.Graphics.PdfBlendMode)PaneManagerContextEditor.SaveLine(1394338);
                }
                else if (data == IconConverterContextEditor.NavigateXmlFile(26051))
                {
                    mode = (global::MivaFen.Graphics.PdfBlendMode)PaneManagerContextEditor.SaveLine(1394342);
                }
                else if (data == IconConverterContextEditor.NavigateXmlFile(97733))
                {
                    mode = (global::MivaFen.Graphics.PdfBlendMode)PaneManagerContextEditor.SaveLine(1394346);
                }
                else if (data == IconConverterContextEditor.NavigateXmlFile(34597))
                {
                    mode = (global::MivaFen.Graphics.PdfBlendMode)PaneManagerContextEditor.SaveLine(1394350);
                }
                // Each branch only reassigns mode, so the getter always returns either the
                // starting mode or one matched value.
                return mode;
            }
            set
            {
                // Compares the enum's underlying int with a looked-up number; on a match the entry
                // is cleared rather than written.
                if ((int)value == PaneManagerContextEditor.SaveLine(1394354))
                {
                    lineAvailable[SelectionLoader.wrapperHandle] = null;
                }
                else
                {
                    // Any other mode is stored as text: a looked-up prefix followed by
                    // value.ToString(), which gives the member name for a defined value and the
                    // number for an undefined one.
                    lineAvailable[SelectionLoader.wrapperHandle] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());
                }
            }
        }

        public double EditConfig
        {
            get
            {
                // UnregisterWindow reads a double under the looked-up key and returns the
                // looked-up number when the stack has no value.
                return lineAvailable.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(23355), PaneManagerContextEditor.AttachDrive(1394358));
            }
            set
            {
                // Exact equality with this looked-up number clears the entry instead of storing
                // it.
                if (value == PaneManagerContextEditor.AttachDrive(1394366))
                {
                    lineAvailable[SelectionLoader.logInitialized] = null;
                }
                else
                {
                    // The lower check runs first. A value below one looked-up number is replaced
                    // by another looked-up number, not by the number it was compared with. NaN
                    // fails both checks and passes through unchanged.
                    if (value < PaneManagerContextEditor.AttachDrive(1394374))
                    {
                        value = PaneManagerContextEditor.AttachDrive(1394382);
                    }

                    // The upper check runs second, so it sees any value set by the lower check.
                    if (value > PaneManagerContextEditor.AttachDrive(1394390))
                    {
                        value = PaneManagerContextEditor.AttachDrive(1394398);
                    }

                    // The clamped double is stored wrapped in a Component.
                    lineAvailable[SelectionLoader.logInitialized] = new Component(value);
                }
            }
        }

        public double RemoveProcess
        {
            get
            {
                // Reads like EditConfig but uses its own key and fallback.
                return lineAvailable.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(97746), PaneManagerContextEditor.AttachDrive(1394406));
            }
            set
            {
                // Follows the same order as EditConfig: first the equality test that clears the
                // entry, then the lower and upper replacements, each with its own looked-up
                // numbers.
                if (value == PaneManagerContextEditor.AttachDrive(1394414))
                {
                    lineAvailable[SelectionLoader.outputDisposed] = null;
                }
                else
                {
                    if (value < PaneManagerContextEditor.AttachDrive(1394422))
                    {
                        value = PaneManagerContextEditor.AttachDrive(1394430);
                    }

                    if (value > PaneManagerContextEditor.AttachDrive(1394438))
                    {
                        value = PaneManagerContextEditor.AttachDrive(1394446);
                    }

                    // The result is stored under a different SelectionLoader key from EditConfig,
                    // so the two settings do not overwrite each other.
                    lineAvailable[SelectionLoader.outputDisposed] = new Component(value);
                }
            }
        }
    }
}
