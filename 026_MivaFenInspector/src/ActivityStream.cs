/*
 * Writes a dictionary object whose path entry is a placeholder, sized by a DomainProvider, and
 * records where in the output that entry and the names entry end up. AttachCommand writes the
 * object's number and opening strings, then each entry: nested AspectStack values as references by
 * number, and all others inline. While doing so it notes the stream position just before and after
 * the path value and just before the names value. ShowProject, ClearWindow and UncheckAction
 * expose those positions; they stay zero until AttachCommand runs or a caller sets them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace MivaFen.Inspector
{
    internal class ActivityStream : AspectStack
    {
        /// <summary>
        /// Supplies the byte length of the path placeholder; AttachCommand reads it through
        /// EditConfig.
        /// </summary>
        private DomainProvider domainProvider;
        /// <summary>
        /// Offsets in DisposeMethod captured during AttachCommand. Each start offset is taken after
        /// the key text and separator, so it points at the first byte of the value.
        /// </summary>
        private long pathStart;
        private long pathEnd;
        private long namesStart;
        #region internal .ctors

        internal ActivityStream(DomainProvider provider)
        {
            domainProvider = provider;
        }

        /// <summary>
        /// Copies each entry of source as the result of IncreaseDockingPane on its value. If source
        /// holds a BuilderResolver under the path key, that copy is then replaced by a PartitionSet
        /// built from the resolver's bytes.
        /// </summary>
        internal ActivityStream(AddinHelper source) 
        {
            string[] keys = source.PublishProcess;

            foreach (string key in keys)
            {
                this[key] = source[key].IncreaseDockingPane();
            }

            // When the path entry is absent or of another type, the as-cast yields null and the
            // copied value stays as it is.
            BuilderResolver value = source[SelectionLoader.pathPosition] as BuilderResolver;

            if (value != null)
            {
                string text = AssistantEditor.AttachDrive(value.FindProcess);

                this[SelectionLoader.pathPosition] = new PartitionSet(text);
            }
        }
        #endregion

        internal long ShowProject
        {
            get
            {
                return pathStart;
            }

            set
            {
                pathStart = value;
            }
        }

        internal long ClearWindow
        {
            get
            {
                return pathEnd;
            }

            set
            {
                pathEnd = value;
            }
        }

        internal long UncheckAction
        {
            get
            {
                return namesStart;
            }

            set
            {
                namesStart = value;
            }
        }

        /// <summary>
        /// Goes straight to AttachCommand, skipping the test that AspectStack.FormatTeltanex
        /// applies before writing.
        /// </summary>
        internal override void FormatTeltanex(DeviceStream stream, long objectNumber)
        {
            AttachCommand(stream, objectNumber);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AttachCommand(object value, long objectNumber)
        {
            // Both entries are overwritten before the loop below, so the loop always writes the
            // placeholder rather than any earlier path value.
            int length = domainProvider.EditConfig();
            DeviceStream deviceStream = value as DeviceStream;

            string placeholder = AssistantEditor.AttachDrive(new byte[length]);
            this[SelectionLoader.pathPosition] = new PartitionSet(placeholder);
            this[SelectionLoader.namesInitialized] = new PartitionSet(IconConverterContextEditor.NavigateXmlFile(650470));

            // The object's starting offset is stored under its own number before its first byte is
            // written.
            deviceStream.EditSymbol[SaveComponent] = deviceStream.DisposeMethod.Position;
            BookmarkLoader.RebuildAddin(deviceStream.DisposeMethod, new long[] { SaveComponent });

            BookmarkLoader.NavigateXmlFile(deviceStream.DisposeMethod, IconConverterContextEditor.NavigateXmlFile(650539));
            BookmarkLoader.NavigateXmlFile(deviceStream.DisposeMethod, IconConverterContextEditor.NavigateXmlFile(650245));

            foreach (KeyValuePair<DriveLoader, OptionsConverter> pair in EditView)
            {
                var child = pair.Value as AspectStack;

                if (child != null)
                {
                    // A nested AspectStack is written as its key, a fixed separator, its number
                    // and a fixed suffix, mirroring how AddinHelper.CloseSolution treats
                    // StubSerializer values.
                    BookmarkLoader.NavigateXmlFile(deviceStream.DisposeMethod, pair.Key.AddMethod + IconConverterContextEditor.NavigateXmlFile(1317));

                    BookmarkLoader.RebuildAddin(deviceStream.DisposeMethod, new long[] { child.SaveComponent });

                    BookmarkLoader.NavigateXmlFile(deviceStream.DisposeMethod, IconConverterContextEditor.NavigateXmlFile(650552));
                }
                else
                {
                    BookmarkLoader.NavigateXmlFile(deviceStream.DisposeMethod, pair.Key.AddMethod + IconConverterContextEditor.NavigateXmlFile(1317));

                    if (pair.Key.Equals(SelectionLoader.namesInitialized) == true)
                    {
                        // The names entry only has its start recorded; its end is not tracked.
                        namesStart = deviceStream.DisposeMethod.Position;
                    }

                    if (pair.Key.Equals(SelectionLoader.pathPosition) == true)
                    {
                        pathStart = deviceStream.DisposeMethod.Position;
                    }

                    pair.Value.FormatTeltanex(deviceStream, objectNumber);

                    if (pair.Key.Equals(SelectionLoader.pathPosition) == true)
                    {
                        // Taken after the value is written, so ClearWindow minus ShowProject is
                        // the value's byte length; for example, 540 after a start of 500 means 40
                        // bytes.
                        pathEnd = deviceStream.DisposeMethod.Position;
                    }
                }
            }

            BookmarkLoader.NavigateXmlFile(deviceStream.DisposeMethod, IconConverterContextEditor.NavigateXmlFile(650277));
            BookmarkLoader.NavigateXmlFile(deviceStream.DisposeMethod, IconConverterContextEditor.NavigateXmlFile(650561));
        }
    }
}
