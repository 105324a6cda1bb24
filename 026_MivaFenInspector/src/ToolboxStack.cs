/*
 * Holds a DriveLoader for the SetRenderingIntent operator type and writes its AddMethod value
 * followed by a space before calling the base class.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class ToolboxStack : PartitionInfo
    {
        private DriveLoader lastNames;

        public ToolboxStack()
            : base(PdfContentStreamOperatorType.SetRenderingIntent)
        {
        }

        public ToolboxStack(DriveLoader lineAvailable)
            : base(PdfContentStreamOperatorType.SetRenderingIntent)
        {
            this.lastNames = lineAvailable;
        }

        public DriveLoader ViewProject
        {
            get
            {
                return this.lastNames;
            }
            set
            {
                // Null is rejected here, though the parameterless constructor can still leave the
                // field null.
                if (value == null)
                {
                    throw new ArgumentNullException("Name");
                }

                this.lastNames = value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            if (lastNames != null)
            {
                // Both the value and the base call sit inside the null check, so an unset
                // DriveLoader produces no output.
                BookmarkLoader.NavigateXmlFile(lineAvailable, lastNames.AddMethod);
                lineAvailable.WriteByte(32);
                base.ProcessControl(lineAvailable);
            }
        }
    }
}
