using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents a collection of objects offering a dictionary-like interface that can be written as a numbered object to the output stream.
    /// </summary>
    public class AspectStack : AddinHelper, StubSerializer
    {
        /// <summary>
        /// Object number given in the numbering pass; ClearResource, SaveComponent and written
        /// references all read it.
        /// </summary>
        private long assignedNumber;
        private long assistantValue;
        /// <summary>
        /// Number requested in advance; while it equals the compared value a fresh number is taken
        /// from the counter, otherwise it is used as is.
        /// </summary>
        private long menuValue;
        private long formValue;
        private long xmlFileValue;
        /// <summary>
        /// Pass stamps taken from the stream's RemoveProcess value: childAddress for ResolveImage,
        /// logHeader for numbering and sessionEnabled for writing; each is compared with the
        /// current pass so work happens once per pass.
        /// </summary>
        protected int childAddress;
        protected int logHeader;
        protected int sessionEnabled;

        /// <summary>
        /// Initializes a new instance of the AspectStack class.
        /// </summary>
        public AspectStack()
        {
            menuValue = PaneManagerContextEditor.SaveLine(2627561);
            lastUrl = ProcessDesigner.managerInitialized;
        }

        internal AspectStack(Dictionary<DriveLoader, OptionsConverter> items)
            : base(items)
        {
            menuValue = PaneManagerContextEditor.SaveLine(2627569);
            lastUrl = ProcessDesigner.managerInitialized;
        }

        internal AspectStack(params OptionsConverter[] items) : base(items)
        {
            menuValue = PaneManagerContextEditor.SaveLine(2627577);
            lastUrl = ProcessDesigner.managerInitialized;
        }

        /// <summary>
        /// Initializes a new instance of the AspectStack class from the AddinHelper object.
        /// </summary>
        /// <param name="source">The AddinHelper object from which the new instance should be initialized.</param>
        public AspectStack(AddinHelper source)
        {
            menuValue = PaneManagerContextEditor.SaveLine(2627585);
            lastUrl = ProcessDesigner.managerInitialized;
            // Copies entries through the string indexer, so each key is validated and shares the
            // source's values, not copies of them.
            string[] keys = source.PublishProcess;

            foreach (string key in keys)
            {
                this[key] = source[key];
            }

            // Set after copying, because each assignment through the indexer changes the flag.
            FreeActivator = PaneManagerContextEditor.SaveLine(2627601) != 0;
        }

        /// <summary>
        /// This property is reserved for internal use and its behavior is not guaranteed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long ClearResource
        {
            get
            {
                return assignedNumber;
            }
            // Assignments are discarded; the number can only change through SaveComponent or the
            // numbering methods.
            set
            {
            }
        }

        internal long SaveComponent
        {
            get
            {
                return assignedNumber;
            }
            set
            {
                assignedNumber = value;
            }
        }

        /// <summary>
        /// This property is reserved for internal use and its behavior is not guaranteed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long CleanAssistant
        {
            get
            {
                return assistantValue;
            }

            internal set
            {
                assistantValue = value;
            }
        }

        public long SelectMenu
        {
            get
            {
                return menuValue;
            }

            set
            {
                menuValue = value;
            }
        }

        public long DetachForm
        {
            get
            {
                return formValue;
            }

            internal set
            {
                formValue = value;
            }
        }

        public long ResolveXmlFile
        {
            get
            {
                return xmlFileValue;
            }

            internal set
            {
                xmlFileValue = value;
            }
        }

        internal override void LoadCommand()
        {
            EditView.Clear();
        }

        /// <summary>
        /// Numbers this object at most once per pass and returns the next free number; the
        /// increment is applied only when a new number is taken.
        /// </summary>
        internal virtual long NavigateAssembly(DeviceStream stream, long nextNumber)
        {
            if ((stream.RemoveProcess == logHeader ? 1 : 0) == PaneManagerContextEditor.SaveLine(2627505))
            {
                logHeader = stream.RemoveProcess;

                if ((stream.ReduceDialog ? 1 : 0) == PaneManagerContextEditor.SaveLine(2627509))
                {
                    assignedNumber = nextNumber;
                    nextNumber += PaneManagerContextEditor.SaveLine(2627513);
                }
                else
                {
                    if (menuValue == PaneManagerContextEditor.SaveLine(2627517))
                    {
                        assignedNumber = nextNumber;
                        nextNumber += PaneManagerContextEditor.SaveLine(2627521);
                    }
                    else
                    {
                        assignedNumber = menuValue;
                    }
                }
            }

            return nextNumber;
        }

        /// <summary>
        /// This member is reserved for internal use.
        /// </summary>
        public bool ResolveImage(object value)
        {
            var stream = value as DeviceStream;
            // True on the first call within a pass; the stamp is updated so later calls in the
            // same pass return false.
            bool result = (childAddress == stream.RemoveProcess ? 1 : 0) == PaneManagerContextEditor.SaveLine(2627525);

            childAddress = stream.RemoveProcess;

            return result;
        }

        internal bool CleanSolution(int pass)
        {
            return childAddress == pass;
        }

        /// <summary>
        /// This member is reserved for internal use and its behavior is not guaranteed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long SelectIcon(object value, long nextNumber)
        {
            return NavigateAssembly(value as DeviceStream, nextNumber);
        }

        /// <summary>
        /// This member is reserved for internal use and its behavior is not guaranteed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long SaveDevice(object value, long nextNumber)
        {
            // Always takes a new number, whatever was requested or assigned before, and marks the
            // pass as numbered.
            logHeader = (value as DeviceStream).RemoveProcess;
            assignedNumber = nextNumber;

            return nextNumber = nextNumber + PaneManagerContextEditor.SaveLine(2627529);
        }

        internal override void FormatTeltanex(DeviceStream stream, long objectNumber)
        {
            bool write;

            // A reserved number that equals the assigned one on an unchanged object leaves the
            // write decided by the constant alone; otherwise the object is written once per pass.
            if (FreeActivator || !stream.ReduceDialog || SelectMenu != SaveComponent)
            {
                write = (stream.RemoveProcess == sessionEnabled ? 1 : 0) == PaneManagerContextEditor.SaveLine(2627533);
            }
            else
            {
                write = PaneManagerContextEditor.SaveLine(2627537) != 0;
            }

            if (write)
            {
                AttachCommand(stream, objectNumber);
            }
        }

        /// <summary>
        /// This member is reserved for internal use and its behavior is not guaranteed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ExtractStub(object value, long objectNumber)
        {
            FormatTeltanex(value as DeviceStream, objectNumber);
        }

        /// <summary>
        /// This member is reserved for internal use and its behavior is not guaranteed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void AttachCommand(object value, long objectNumber)
        {
            DeviceStream deviceStream = value as DeviceStream;
            sessionEnabled = deviceStream.RemoveProcess;
            // The stream offset is recorded under the object number before the header is written,
            // so the offset table points at the start of the object.
            deviceStream.EditSymbol[assignedNumber] = deviceStream.DisposeMethod.Position;
            BookmarkLoader.RebuildAddin(deviceStream.DisposeMethod, new long[] { assignedNumber });

            deviceStream.DisposeMethod.Write(OptionsConverter.firstPath, PaneManagerContextEditor.SaveLine(2627549), OptionsConverter.lineHeader);

            // The body is written as the base dictionary, not through this override, which would
            // recheck the write condition and recurse.
            base.FormatTeltanex(deviceStream, assignedNumber);

            deviceStream.DisposeMethod.Write(OptionsConverter.reasonPosition, PaneManagerContextEditor.SaveLine(2627553), OptionsConverter.nameCount);
        }

        protected internal override bool CheckAddin(OptionsConverter value)
        {
            var other = value as AspectStack;

            if (other == null)
            {
                return PaneManagerContextEditor.SaveLine(2627557) != 0;
            }

            return base.CheckAddin(value);
        }
    }
}
