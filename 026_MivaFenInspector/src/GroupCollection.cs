/*
 * Holds a DriveLoader for the SetGraphicsState operator type and writes its AddMethod value and a
 * space before calling the base class.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class GroupCollection : PartitionInfo
    {
        private DriveLoader caption;

        public GroupCollection()
            : base(PdfContentStreamOperatorType.SetGraphicsState)
        {
        }

        public GroupCollection(DriveLoader lineAvailable)
            : base(PdfContentStreamOperatorType.SetGraphicsState)
        {
            this.caption = lineAvailable;
        }

        public DriveLoader ResolveDialog
        {
            get
            {
                return this.caption;
            }
            set
            {
                // The setter rejects null, but the parameterless constructor leaves the field
                // null, and ProcessControl handles that case.
                if (value == null)
                {
                    throw new ArgumentNullException("Name");
                }

                this.caption = value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            // When no DriveLoader is set, nothing is written at all, and the base class's part is
            // skipped too.
            if (caption != null)
            {
                BookmarkLoader.NavigateXmlFile(lineAvailable, caption.AddMethod);
                lineAvailable.WriteByte(32);
                base.ProcessControl(lineAvailable);
            }
        }
    }
}
