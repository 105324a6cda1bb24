/*
 * Holds four settings derived from a FormAttribute: the attribute itself, plus an int array and a
 * flag taken from it when it is a FormLayout, plus a flag set from a
 * PaneManagerContextEditor.SaveLine lookup made in the constructor. After construction, every
 * value can be replaced through its property.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Inspector
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ActivitySet
    {
        private FormAttribute lineAvailable;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ActivitySet(FormAttribute lineAvailable)
        {
            this.lineAvailable = lineAvailable;

            // A null argument, or one of another type, makes this null, so AttachDrive stays null
            // and ToggleDatabase stays false.
            FormLayout layout = lineAvailable as FormLayout;

            if (layout != null)
            {
                activeMessage = layout.AddAspect;

                managerInitialized = layout.ExitImage.CloneMenuItem;
            }

            // Any nonzero result from SaveLine turns EditConfig on, and zero leaves it off.
            lastPropStore = PaneManagerContextEditor.SaveLine(54726) != 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public FormAttribute ReplaceComponent
        {
            get { return lineAvailable; }

            // Only the setter refuses null. The exception's message text comes from
            // IconConverterContextEditor.NavigateXmlFile.
            set { if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(34620));
                }

                lineAvailable = value;
            }
        }

        private int[] managerInitialized;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int[] AttachDrive
        {
            get { return managerInitialized; }

            set { managerInitialized = value; }
        }

        private bool activeMessage;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ToggleDatabase
        {
            get { return activeMessage; }

            set { activeMessage = value; }
        }

        private bool lastPropStore;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool EditConfig
        {
            get { return lastPropStore; }

            set { lastPropStore = value; }
        }
    }
}
