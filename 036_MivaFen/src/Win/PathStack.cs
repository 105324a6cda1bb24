using System;
using MivaFen;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    /// <summary>
    /// String object tagged with the String type.
    /// </summary>
    internal class PathStack : PdfCosObject
    {
        private string value;

        internal PathStack()
        {
            versionCache = PdfCosObjectType.String;
        }

        internal PathStack(string textFile) : this()
        {
            ConnectTextFile = textFile;
        }

        internal string ConnectTextFile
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
                    throw new ArgumentNullException(ActivatorEditor.ConnectActivity(538549));
                }
                this.value = value;
            }
        }

        public override string ToString()
        {
            return value;
        }

        internal override void OrderTemplate(MenuItemContext saveContext, long objectNumber)
        {
            // The text is written unchanged.
            DirectoryInvoker.ConnectActivity(saveContext.FindComponent, ToString());
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PathStack cosObject = objectToMatch as PathStack;
            if (cosObject == null)
            {
                return false;
            }
            return (cosObject.ConnectTextFile == ConnectTextFile);
        }
    }
}
