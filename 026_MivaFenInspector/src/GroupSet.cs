/*
 * Holds a DriveLoader for the SetFillColorSpace operator type plus an optional SolutionOptions.
 * ProcessControl writes the DriveLoader's AddMethod value and a space, then runs the base class.
 * After that, if the SolutionOptions was changed through FindProcess, it records the
 * SolutionOptions in a two-level AddinHelper table reached through SelectMenu, keyed by the
 * DriveLoader. Nothing is written or recorded when the DriveLoader is null.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class GroupSet : PartitionInfo
    {
        private DriveLoader variableCollection;
        private bool fontInitialized;
        private SolutionOptions currentLine;

        public GroupSet()
            : base(PdfContentStreamOperatorType.SetFillColorSpace)
        {
        }

        public GroupSet(DriveLoader lineAvailable)
            : base(PdfContentStreamOperatorType.SetFillColorSpace)
        {
            this.variableCollection = lineAvailable;
        }

        internal GroupSet(DriveLoader lineAvailable, SolutionOptions managerInitialized)
            : this(lineAvailable)
        {
            // Assigning the field directly leaves fontInitialized false, so a value given here is
            // not recorded by ProcessControl unless FindProcess is later set to a different value.
            this.currentLine = managerInitialized;
        }

        public DriveLoader ProcessImage
        {
            get
            {
                return this.variableCollection;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Name");
                }

                this.variableCollection = value;
            }
        }

        public SolutionOptions FindProcess
        {
            get
            {
                return this.currentLine;
            }
            set
            {
                // The flag is computed before the overwrite. Reassigning the current value sets it
                // back to false, even if an earlier change had set it true.
                this.fontInitialized = value != this.currentLine;
                this.currentLine = value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            if (variableCollection != null)
            {
                BookmarkLoader.NavigateXmlFile(lineAvailable, variableCollection.AddMethod);
                lineAvailable.WriteByte(32);
                base.ProcessControl(lineAvailable);

                // The flag is not cleared afterwards, so every later call repeats this
                // registration until FindProcess is reassigned.
                if (fontInitialized && currentLine != null && SelectMenu != null)
                {
                    // An entry that is missing, or is not an AddinHelper, is replaced with a new
                    // empty AddinHelper, so the nested indexing below never dereferences null.
                    if (SelectMenu.ClearResource[SelectionLoader.previousKeywords] as AddinHelper == null)
                    {
                        SelectMenu.ClearResource[SelectionLoader.previousKeywords] = new AddinHelper();
                    }

                    if ((SelectMenu.ClearResource[SelectionLoader.previousKeywords] as AddinHelper)[SelectionLoader.firstMessage] as AddinHelper
                       == null)
                    {
                        (SelectMenu.ClearResource[SelectionLoader.previousKeywords] as AddinHelper)[SelectionLoader.firstMessage] = new AddinHelper();
                    }

                    ((SelectMenu.ClearResource[SelectionLoader.previousKeywords] as AddinHelper)[SelectionLoader.firstMessage] as
                      AddinHelper)[variableCollection] = currentLine.CloneMenuItem;
                }
            }
        }
    }
}
