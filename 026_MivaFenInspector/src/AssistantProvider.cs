/*
 * Wraps a FormSet for a screen annotation action and exposes a fit mode and a list of names stored
 * in that set. The public constructor creates a new PackageLoader and seeds two entries with
 * constants. The internal constructor adopts a set as given. ReplaceFile turns stored text into a
 * ControlDesigner value and back. UnregisterDirectory converts between a string array and a
 * WindowInfo of IconInvoker entries under wrapperList.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents screen annotation action.
    /// </summary>
    public class AssistantProvider
    {
        FormSet logID;

        /// <summary>
        /// Chaining to the internal constructor assigns logID before the body seeds the two entries
        /// into it.
        /// </summary>
        public AssistantProvider()
            : this(new PackageLoader())
        {
            this.logID[TextFileConverter.messageCollection] = TextFileConverter.generatorCache;
            this.logID[TextFileConverter.filterPosition] = TextFileConverter.urlAvailable;
        }

        internal AssistantProvider(FormSet logID)
        {
            this.logID = logID;
        }

        internal FormSet CloneDialog
        {
            get { return logID; }
        }

        public ControlDesigner ReplaceFile
        {
            get
            {
                ControlDesigner rotation = ControlDesigner.FitToWindow;

                // Comparison is exact and case-sensitive. Any text other than "Width", "Height" or
                // "VisibleWidth", such as "width", falls back to FitToWindow.
                string fit = logID.EditStub("PageFitMode", "Width");
                if (fit == "Width")
                {
                    rotation = ControlDesigner.FitWidth;
                }
                else if (fit == "Height")
                {
                    rotation = ControlDesigner.FitHeight;
                }
                else if (fit == "VisibleWidth")
                {
                    rotation = ControlDesigner.FitVisibleWidth;
                }
                return rotation;
            }
            // Writes the enum name without its "Fit" prefix, e.g. FitWidth becomes "Width".
            set { logID[TextFileConverter.filterPosition] = new ImageLayout(value.ToString().Replace("Fit", "")); }
        }

        public string[] UnregisterDirectory
        {
            get
            {
                List<string> nameList = new List<string>();
                // A missing or non-WindowInfo entry yields an empty array, never null.
                WindowInfo names = logID[TextFileConverter.wrapperList] as WindowInfo;
                if (names != null)
                {
                    for (int i = 0; i < names.FormatEditor; i++)
                    {
                        // ShowContext reads entry i as text, so the array keeps the stored order.
                        nameList.Add(names.ShowContext(i));
                    }
                }

                return nameList.ToArray();
            }
            set
            {
                if (value == null)
                {
                    // Null removes the list by storing null. An empty array instead stores an
                    // empty WindowInfo.
                    logID[TextFileConverter.wrapperList] = null;
                    return;
                }

                WindowInfo names = new WindowInfo();

                for (int i = 0; i < value.Length; i++)
                {
                    // Each string is wrapped in its own IconInvoker, in the array's order.
                    names.ConnectDirectory(new IconInvoker(value[i]));
                }

                logID[TextFileConverter.wrapperList] = names;
            }
        }
    }
}
