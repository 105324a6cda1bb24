/*
 * Holds a PDF string either as text in value or as raw bytes in binaryValue. When written, the
 * bytes are preferred; otherwise the text is converted to bytes. Either way they pass through the
 * save context's ReduceGroup.PrintToolbar with the object number, then are emitted as a
 * parenthesised literal with escapes. Setting Value drops any binary form and calls ListControl.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using MivaFen.Win;

namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Represents atomic string object.
    /// </summary>
    public class PdfCosString : PdfCosObject
    {
        private string value;
        private byte[] binaryValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCosString"/> class.
        /// </summary>
        public PdfCosString()
        {
            // Marks the object's type as String; the other constructors chain here, so every
            // instance gets the mark.
            this.versionCache = PdfCosObjectType.String;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCosString"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public PdfCosString(string value)
            : this()
        {
            this.value = value;
        }

        internal PdfCosString(byte[] binaryValue)
            : this()
        {
            this.binaryValue = binaryValue;
        }

        /// <summary>
        /// Gets or sets the value of string.
        /// </summary>
        /// <value>The value.</value>
        public string Value
        {
            get
            {
                return this.value;
            }
            set
            {
               this.value = value;

               // Clearing binaryValue makes OrderTemplate write the new text instead of stale
               // bytes.
               binaryValue = null;
               ListControl();
            }
        }

        /// <summary>
        /// Gets the value of binary string.
        /// </summary>
        /// <value>The value.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] BinaryValue
        {
            get { return binaryValue; }
            internal set { binaryValue = value; }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return value;
        }

        internal override void OrderTemplate(MenuItemContext saveContext, long objectNumber)
        {
            // A text value that converts to null, like null bytes, skips PrintToolbar and is
            // written as an empty literal.
            byte[] memoryArea = binaryValue != null ? binaryValue :
                RegistryCollection.OrderDockingPane(this.value);

            if (memoryArea != null)
            {
                memoryArea = saveContext.ReduceGroup.PrintToolbar(memoryArea, (int)objectNumber, 0);
            }

            IncreaseCommand(saveContext.FindComponent, memoryArea);
        }

        /// <summary>
        /// Wraps data in parentheses. Newline, carriage return, tab, backspace and form feed become
        /// two-character escapes, while backslash and both parentheses get a leading backslash; all
        /// other bytes go out unchanged. For example, the bytes a ( b followed by a newline become
        /// (a\(b\n). Null data gives ().
        /// </summary>
        internal void IncreaseCommand(Stream output, byte[] data)
        {
            output.WriteByte((byte)'(');

            if (data != null)
            {

                for (var index = 0; index < data.Length; index++)
                {

                    if (data[index] == (byte)'\n')
                    {
                        output.WriteByte((byte)'\\');
                        output.WriteByte((byte)'n');
                    }
                    else if (data[index] == '\r')
                    {
                        output.WriteByte((byte)'\\');
                        output.WriteByte((byte)'r');
                    }
                    else if (data[index] == '\t')
                    {
                        output.WriteByte((byte)'\\');
                        output.WriteByte((byte)'t');
                    }
                    else if (data[index] == '\b')
                    {
                        output.WriteByte((byte)'\\');
                        output.WriteByte((byte)'b');
                    }
                    else if (data[index] == '\f')
                    {
                        output.WriteByte((byte)'\\');
                        output.WriteByte((byte)'f');
                    }
                    else if (data[index] == '\\')
                    {
                        output.WriteByte((byte)'\\');
                        output.WriteByte((byte)'\\');
                    }
                    else if (data[index] == '(')
                    {
                        output.WriteByte((byte)'\\');
                        output.WriteByte((byte)'(');
                    }
                    else if (data[index] == ')')
                    {
                        output.WriteByte((byte)'\\');
                        output.WriteByte((byte)')');
                    }
                    else
                    {
                        output.WriteByte(data[index]);
                    }

                }

            }

            output.WriteByte((byte)')');

        }

        /// <summary>
        /// Values must be equal as strings. The binary forms must be the same array, which includes
        /// both null, or two non-null arrays with equal bytes; one null and one set gives false.
        /// </summary>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            var otherString = objectToMatch as PdfCosString;

            if (otherString == null)
            {
                return false;
            }

            // Compares both the text and the binary values.
            return otherString.Value == Value
                && (binaryValue == otherString.BinaryValue
                    || (binaryValue != null && otherString.BinaryValue != null
                        && binaryValue.SequenceEqual(otherString.BinaryValue)));
        }

        /// <summary>
        /// Builds the copy through the string constructor, which also marks it as a String.
        /// </summary>
        internal override PdfCosObject FreeFile()
        {
            // The copy carries the text and a copy of the binary value.
            var copy = new PdfCosString(value);
            copy.binaryValue = binaryValue == null ? null : (byte[])binaryValue.Clone();
            return copy;
        }

    }
}
