using System;
using System.Resources;
using MivaFen.Win;
using MivaFen.Core;

namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Represents Cos Name object.
    /// </summary>
    public class PdfCosName : PdfCosObject
    {
        /// <summary>
        /// Name string value.
        /// </summary>
        protected string value;

        /// <summary>
        /// Initialize an instance of the PdfCosName class.
        /// </summary>
        public PdfCosName() : base()
        {
            base.versionCache = PdfCosObjectType.Name;
        }

        /// <summary>
        /// Initialize an instance of the PdfCosName class.
        /// </summary>
        /// <param name="value">String value.</param>
        public PdfCosName(string value) : this()
        {
            Value = value;
        }

        /// <summary>
        /// Gets or sets the string value.
        /// </summary>
        public string Value
        {
            get
            {
                return value;
            }
            set
            {
                // A null value and an empty value both throw ArgumentNullException.
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentNullException(ActivatorEditor.ConnectActivity(170624));
                }
                // The value must begin with a fixed prefix and is stored with that prefix
                // included.
                if (!value.StartsWith(ActivatorEditor.ConnectActivity(525)))
                {
                    throw new ArgumentException(ActivatorEditor.ConnectActivity(538431));
                }
                this.value = value;
                ListControl();
            }
        }

        /// <summary>
        /// See <see cref="System.Object.ToString">System.Object.ToString</see>.
        /// </summary>
        public override string ToString()
        {
            return value;
        }

        internal override void OrderTemplate(MenuItemContext saveContext, long knownObjectNumber)
        {
            // The value is passed through PaneAttribute.DisconnectMemory before it is written,
            // rather than written as is.
            DirectoryInvoker.ConnectActivity(saveContext.FindComponent, PaneAttribute.DisconnectMemory(value, true));
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="objectToMatch">For internal use.</param>
        /// <returns>For internal use.</returns>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosName cosObject = objectToMatch as PdfCosName;
            if (cosObject == null)
            {
                return false;
            }
            return (cosObject.Value == Value);
        }

        /// <summary>
        /// Returns a new name with the same value, which passes through the setter's checks again.
        /// </summary>
        internal override PdfCosObject FreeFile()
        {
            return new PdfCosName(value);
        }

        /// <summary>
        /// Overrides <see cref="System.Object.Equals">System.Object.Equals</see> method.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>See <see cref="System.Object.Equals">System.Object.Equals</see>.</returns>
        public override bool Equals(object obj)
        {
            // Only another PdfCosName can be equal. Comparison is on Value, consistent with
            // GetHashCode.
            PdfCosName name = obj as PdfCosName;
            if (name == null)
            {
                return false;
            }
            return value.CompareTo(name.Value) == 0;
        }

        /// <summary>
        /// Overrides <see cref="System.Object.GetHashCode">System.Object.GetHashCode</see> method.
        /// </summary>
        /// <returns>See <see cref="System.Object.GetHashCode">System.Object.GetHashCode</see>.</returns>
        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
