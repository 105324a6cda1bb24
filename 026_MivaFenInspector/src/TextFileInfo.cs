/*
 * Writes an operator with one optional DriveLoader operand. When the operand is set,
 * ProcessControl writes its AddMethod and a byte before the base writes its part.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class TextFileInfo : PartitionInfo
    {
        private DriveLoader messageCollection;

        public TextFileInfo() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617585))
        {
        }

        /// <summary>
        /// The constructor stores the argument without the null check the setter applies, so null
        /// just leaves out the operand.
        /// </summary>
        public TextFileInfo(DriveLoader lineAvailable) : 
            base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617589))
        {
            messageCollection = lineAvailable;
        }

        public DriveLoader UnregisterTreeNode
        {
            get
            {
                return messageCollection;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(20728));
                }

                messageCollection = value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            if (messageCollection != null)
            {
                BookmarkLoader.NavigateXmlFile(lineAvailable, messageCollection.AddMethod);
                lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(1617581));
            }

            // Runs even without an operand, so the base output is written in every case.
            base.ProcessControl(lineAvailable);
        }
    }
}
