/*
 * Writes a block that combines an AddinHelper dictionary with raw bytes. ProcessControl may first
 * store a DriveLoader in the dictionary. It then writes a leading string, each dictionary pair
 * from EditView, a string, the byte array, a byte and a closing string. Pairs whose value is an
 * AspectStack are written as a number plus a fixed string, and all others are formatted through
 * one shared DeviceStream. Nothing is written when the dictionary is null, and this class does not
 * call PartitionInfo.ProcessControl.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Operators;
namespace MivaFen.Inspector
{
    public class ReferenceProvider : PartitionInfo
    {
        private AddinHelper lineAvailable;

        private DriveLoader managerInitialized;

        private OptionsConverter activeMessage;

        /// <summary>
        /// ProcessControl writes these bytes out one for one and reads their Length, so the array
        /// must be non-null whenever the dictionary is set.
        /// </summary>
        private byte[] lastPropStore;

        /// <summary>
        /// Set only through the internal constructor and exposed read-only by CloseSolution.
        /// </summary>
        private ControlDesigner childVariable;

        public ReferenceProvider() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617573))
        {
        }

        /// <summary>
        /// Public callers cannot supply a ControlDesigner, so it stays null.
        /// </summary>
        public ReferenceProvider(AddinHelper lineAvailable, byte[] managerInitialized) : this(lineAvailable, managerInitialized, null)
        {
        }

        internal ReferenceProvider(AddinHelper lineAvailable, byte[] managerInitialized, ControlDesigner activeMessage) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617577))
        {
            this.lineAvailable = lineAvailable;
            lastPropStore = managerInitialized;
            childVariable = activeMessage;
        }

        public AddinHelper EditView
        {
            get
            {
                return lineAvailable;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(108560));
                }

                lineAvailable = value;
            }
        }

        public DriveLoader PublishBookmark
        {
            get
            {
                return managerInitialized;
            }
            set
            {
                managerInitialized = value;
            }
        }

        public OptionsConverter PublishProcess
        {
            get
            {
                return activeMessage;
            }
            set
            {
                activeMessage = value;
            }
        }

        public byte[] SortRegistry
        {
            get
            {
                return lastPropStore;
            }
            set
            {
                lastPropStore = value;
            }
        }

        public ControlDesigner CloseSolution => childVariable;

        internal override void ProcessControl(Stream lineAvailable)
        {
            if (this.lineAvailable != null)
            {
                // When the firstMessage entry differs from activeMessage, the outcome comes from a
                // fixed value. When it is that same object, the entry is replaced by
                // managerInitialized only if managerInitialized is non-null.
                if (((object)this.lineAvailable[SelectionLoader.firstMessage] != activeMessage ? PaneManagerContextEditor.SaveLine(1617533) : managerInitialized != null ? 1 : 0) != 0)
                {
                    this.lineAvailable[SelectionLoader.firstMessage] = managerInitialized;
                }

                BookmarkLoader.NavigateXmlFile(lineAvailable, IconConverterContextEditor.NavigateXmlFile(108591));
                DeviceStream deviceStream = new DeviceStream(PaneManagerContextEditor.SaveLine(1617537), lineAvailable, new OutlineProvider(), PaneManagerContextEditor.SaveLine(1617541) != 0);

                // Pairs are written in EditView's enumeration order: the key's AddMethod and a
                // byte, then the value, then a closing byte.
                foreach (KeyValuePair<DriveLoader, OptionsConverter> keyValuePair in this.lineAvailable.EditView)
                {
                    BookmarkLoader.NavigateXmlFile(lineAvailable, keyValuePair.Key.AddMethod);
                    lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(1617545));
                    AspectStack aspectStack = keyValuePair.Value as AspectStack;

                    if (aspectStack != null)
                    {
                        // The array length and slot come from run-time lookups, and the
                        // AspectStack's SaveComponent is written as a long.
                        long[] values = new long[PaneManagerContextEditor.SaveLine(1617549)];
                        values[PaneManagerContextEditor.SaveLine(1617553)] = aspectStack.SaveComponent;
                        BookmarkLoader.RebuildAddin(lineAvailable, values);

                        BookmarkLoader.NavigateXmlFile(lineAvailable, IconConverterContextEditor.NavigateXmlFile(108598));
                    }
                    else
                    {
                        keyValuePair.Value.FormatTeltanex(deviceStream, PaneManagerContextEditor.SaveLine(1617557));
                    }

                    lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(1617561));
                }

                BookmarkLoader.NavigateXmlFile(lineAvailable, IconConverterContextEditor.NavigateXmlFile(108605));
                // The byte array goes out unchanged between two strings, followed by a single
                // byte.
                lineAvailable.Write(lastPropStore, PaneManagerContextEditor.SaveLine(1617565), lastPropStore.Length);
                lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(1617569));
                BookmarkLoader.NavigateXmlFile(lineAvailable, IconConverterContextEditor.NavigateXmlFile(108612));
            }
        }
    }
}
