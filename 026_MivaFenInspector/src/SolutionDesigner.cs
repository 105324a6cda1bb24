/*
 * Exposes typed settings that all read and write one AddinHelper store, keyed by fields of
 * SelectionLoader. Boolean properties read through SaveMemory, passing a default, and write by
 * wrapping the value in a StubResolver. The enum-typed properties read a string through
 * CleanPackage and map it to a value through a chain of string comparisons, falling back to a
 * looked-up value. They write back a DriveLoader holding a fixed prefix followed by the value's
 * ToString text. AttachNetwork stores an int array inside a SolutionList, and ReduceDialog reads
 * through AttachConnection and writes a Component.
 */
using System;

namespace MivaFen.Inspector
{
    public class SolutionDesigner
    {
        /// <summary>
        /// The only backing store for every property; NavigateXmlFile returns this same instance,
        /// so changes made through it show up here too.
        /// </summary>
        private AddinHelper lineAvailable;

        /// <summary>
        /// Starts with a new, unshared store; the internal constructor lets a caller pass an
        /// existing one instead.
        /// </summary>
        public SolutionDesigner()
            : this(new AddinHelper())
        {
        }

        /// <summary>
        /// The argument is not checked, so a null store makes every property access throw a
        /// NullReferenceException.
        /// </summary>
        internal SolutionDesigner(AddinHelper lineAvailable)
        {
            this.lineAvailable = lineAvailable;
        }

        public AddinHelper NavigateXmlFile
        {
            get { return lineAvailable; }
        }

        /// <summary>
        /// The default passed to SaveMemory is true exactly when the looked-up number is nonzero;
        /// the sibling bool properties follow the same pattern with their own key and lookup.
        /// </summary>
        public bool SaveLine
        {
            get { return lineAvailable.SaveMemory(SelectionLoader.windowInitialized, PaneManagerContextEditor.SaveLine(3728) != 0); }
            set { lineAvailable[SelectionLoader.windowInitialized] = new StubResolver(value); }
        }

        public bool RebuildAddin
        {
            get { return lineAvailable.SaveMemory(SelectionLoader.reasonDisposed, PaneManagerContextEditor.SaveLine(3732) != 0); }
            set { lineAvailable[SelectionLoader.reasonDisposed] = new StubResolver(value); }
        }

        public bool ReplaceComponent
        {
            get { return lineAvailable.SaveMemory(SelectionLoader.captionToken, PaneManagerContextEditor.SaveLine(3736) != 0); }
            set { lineAvailable[SelectionLoader.captionToken] = new StubResolver(value); }
        }

        public bool AttachDrive
        {
            get { return lineAvailable.SaveMemory(SelectionLoader.propStoreCollection, PaneManagerContextEditor.SaveLine(3740) != 0); }
            set { lineAvailable[SelectionLoader.propStoreCollection] = new StubResolver(value); }
        }

        public bool ToggleDatabase
        {
            get { return lineAvailable.SaveMemory(SelectionLoader.outputInstance, PaneManagerContextEditor.SaveLine(3744) != 0); }
            set { lineAvailable[SelectionLoader.outputInstance] = new StubResolver(value); }
        }

        public bool EditConfig
        {
            get { return lineAvailable.SaveMemory(SelectionLoader.timerCollection, PaneManagerContextEditor.SaveLine(3748) != 0); }
            set { lineAvailable[SelectionLoader.timerCollection] = new StubResolver(value); }
        }

        /// <summary>
        /// Begins from a fallback value that is returned whenever the stored text matches none of
        /// the compared strings.
        /// </summary>
        public FormManager RemoveProcess
        {
            get
            {
                FormManager result = (FormManager)PaneManagerContextEditor.SaveLine(3752);
                // The default passed to CleanPackage is the same string the first branch compares
                // against, so getting that default back selects the first branch rather than the
                // fallback.
                string text = lineAvailable.CleanPackage(SelectionLoader.handlerSet, IconConverterContextEditor.NavigateXmlFile(3288));

                if (text == IconConverterContextEditor.NavigateXmlFile(3288))
                {
                    result = (FormManager)PaneManagerContextEditor.SaveLine(3756);
                }
                else if (text == IconConverterContextEditor.NavigateXmlFile(3305))
                {
                    result = (FormManager)PaneManagerContextEditor.SaveLine(3760);
                }
                else if (text == IconConverterContextEditor.NavigateXmlFile(3330))
                {
                    result = (FormManager)PaneManagerContextEditor.SaveLine(3764);
                }
                else if (text == IconConverterContextEditor.NavigateXmlFile(3351))
                {
                    result = (FormManager)PaneManagerContextEditor.SaveLine(3768);
                }
                else if (text == IconConverterContextEditor.NavigateXmlFile(3374))
                {
                    result = (FormManager)PaneManagerContextEditor.SaveLine(3772);
                }
                else if (text == IconConverterContextEditor.NavigateXmlFile(3387))
                {
                    result = (FormManager)PaneManagerContextEditor.SaveLine(3776);
                }

                return result;
            }
            set
            {
                // Reading RemoveProcess here runs the whole getter; its equality result, turned
                // into 1 or 0, must equal a looked-up number before anything is written.
                if ((RemoveProcess == value ? 1 : 0) == PaneManagerContextEditor.SaveLine(3780))
                {
                    // The stored text is a fixed prefix joined to the enum's ToString name, so
                    // renaming enum members changes what gets stored.
                    lineAvailable[SelectionLoader.handlerSet] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());
                }
            }
        }

        public LineQueue DisposeMethod
        {
            get
            {
                LineQueue result = (LineQueue)PaneManagerContextEditor.SaveLine(3784);
                // As with RemoveProcess, the default passed in equals the string checked by the
                // first branch, and only two strings are recognised.
                string text = lineAvailable.CleanPackage(SelectionLoader.userDataInstance, IconConverterContextEditor.NavigateXmlFile(3418));

                if (text == IconConverterContextEditor.NavigateXmlFile(3418))
                {
                    result = (LineQueue)PaneManagerContextEditor.SaveLine(3788);
                }
                else if (text == IconConverterContextEditor.NavigateXmlFile(3441))
                {
                    result = (LineQueue)PaneManagerContextEditor.SaveLine(3792);
                }

                return result;
            }
            set
            {
                // Writes only when the current-value comparison, as 1 or 0, equals the looked-up
                // number, the same guard used by RemoveProcess.
                if ((DisposeMethod == value ? 1 : 0) == PaneManagerContextEditor.SaveLine(3796))
                {
                    lineAvailable[SelectionLoader.userDataInstance] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());
                }
            }
        }

        public PackageQueue ExitAssistant
        {
            get
            {
                PackageQueue result = (PackageQueue)PaneManagerContextEditor.SaveLine(3800);
                // Its default is the same string that DisposeMethod checks in its second branch,
                // and here it selects the first of four branches.
                string text = lineAvailable.CleanPackage(SelectionLoader.previousData, IconConverterContextEditor.NavigateXmlFile(3441));

                if (text == IconConverterContextEditor.NavigateXmlFile(3441))
                {
                    result = (PackageQueue)PaneManagerContextEditor.SaveLine(3804);
                }
                else if (text == IconConverterContextEditor.NavigateXmlFile(3452))
                {
                    result = (PackageQueue)PaneManagerContextEditor.SaveLine(3808);
                }
                else if (text == IconConverterContextEditor.NavigateXmlFile(3469))
                {
                    result = (PackageQueue)PaneManagerContextEditor.SaveLine(3812);
                }
                else if (text == IconConverterContextEditor.NavigateXmlFile(3508))
                {
                    result = (PackageQueue)PaneManagerContextEditor.SaveLine(3816);
                }

                return result;
            }
            set
            {
                // Uses the same current-value guard as the other enum setters.
                if ((ExitAssistant == value ? 1 : 0) == PaneManagerContextEditor.SaveLine(3820))
                {
                    // One particular integer value of the enum clears the entry instead of storing
                    // text for it.
                    if ((int)value == PaneManagerContextEditor.SaveLine(3824))
                    {
                        lineAvailable[SelectionLoader.previousData] = null;
                    }
                    else
                    {
                        lineAvailable[SelectionLoader.previousData] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());
                    }
                }
            }
        }

        public bool EditSymbol
        {
            get { return lineAvailable.SaveMemory(SelectionLoader.firstManager, PaneManagerContextEditor.SaveLine(3828) != 0); }
            set { lineAvailable[SelectionLoader.firstManager] = new StubResolver(value); }
        }

        public int[] AttachNetwork
        {
            get
            {
                int[] result = null;
                // The as cast yields null when the entry is missing or holds some other type, so
                // callers can get null back as well as an array.
                SolutionList addIn = lineAvailable[SelectionLoader.currentManager] as SolutionList;

                if (addIn != null)
                {
                    result = addIn.ExtractSelection();
                }

                return result;
            }
            set
            {
                if (value == null)
                {
                    // A null array removes the entry rather than storing an empty list.
                    lineAvailable[SelectionLoader.currentManager] = null;
                }
                else
                {
                    // Arrays whose length leaves the looked-up remainder when divided by the
                    // looked-up divisor are rejected before anything is stored, so the existing
                    // entry is kept.
                    if (value.Length % PaneManagerContextEditor.SaveLine(3832) == PaneManagerContextEditor.SaveLine(3836))
                    {
                        throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(3549));
                    }

                    lineAvailable[SelectionLoader.currentManager] = new SolutionList(value);
                }
            }
        }

        public int ReduceDialog
        {
            // The getter looks up a string key with a numeric default through AttachConnection,
            // while the setter writes a Component under SelectionLoader.generatorList.
            get { return lineAvailable.AttachConnection(IconConverterContextEditor.NavigateXmlFile(3666), PaneManagerContextEditor.SaveLine(3840)); }
            set { lineAvailable[SelectionLoader.generatorList] = new Component(value); }
        }
    }
}
