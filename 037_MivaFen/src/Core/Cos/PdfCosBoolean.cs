namespace MivaFen.Core.Cos
{
    using System.IO;
    using Wpf;

    /// <summary>
    /// Represents boolean PDF COS object.
    /// </summary>
    public class PdfCosBoolean : PdfCosObject
    {
        private bool boolValue;

        /// <summary>
        /// Initializes new instance of PdfCosBoolean class.
        /// </summary>
        public PdfCosBoolean() => managerPosition = PdfCosObjectType.Bool;

        /// <summary>
        /// Initializes new instance of PdfCosBoolean class.
        /// </summary>
        /// <param name="value">Boolean object value.</param>
        public PdfCosBoolean(bool value)
            : this() => boolValue = value;

        /// <summary>
        /// Shared instances exist, but a direct Value set still changes them for every holder; the
        /// lazy checks below only recreate them if they are null.
        /// </summary>
        private static PdfCosBoolean trueObject = new PdfCosBoolean(true);
        private static PdfCosBoolean falseObject = new PdfCosBoolean(false);

        /// <summary>
        /// Gets true boolean object.
        /// </summary>
        public static PdfCosBoolean True
        {
            get
            {
                if (trueObject == null)
                {
                    trueObject = new PdfCosBoolean(true);
                }

                return trueObject;
            }
        }

        /// <summary>
        /// Gets false boolean object.
        /// </summary>
        public static PdfCosBoolean False
        {
            get
            {
                if (falseObject == null)
                {
                    falseObject = new PdfCosBoolean(false);
                }

                return falseObject;
            }
        }

        /// <summary>
        ///     Gets and sets boolean value of this object.
        /// </summary>
        public bool Value
        {
            get => boolValue;
            set
            {
                boolValue = value;
                // Signals the change after the value is stored, so observers see the new value.
                AttachProject();
            }
        }

        /// <summary>
        ///     Returns string representation of PDF COS object.
        /// </summary>
        /// <returns>String representation of PDF COS object.</returns>
        public override string ToString() => boolValue ? MemoryInfo.BatchBuildMethod(74049) : MemoryInfo.BatchBuildMethod(14823);

        internal override void ConnectClient(ComponentTable saveContext, long objectNumber)
        {
            Stream stream = saveContext.SelectAssistant;
            string text;
            if (!boolValue)
            {
                text = MemoryInfo.BatchBuildMethod(14823);
            }
            else
            {
                text = MemoryInfo.BatchBuildMethod(74049);
            }

            PackageInvoker.BatchBuildMethod(stream, text);
        }

        /// <summary>
        ///     Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="objectToMatch">The specified COS object.</param>
        /// <returns>
        ///     <b>true</b> if the specified object is equal to the current object;
        ///     otherwise <b>false</b>.
        /// </returns>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            var other = objectToMatch as PdfCosBoolean;
            if (other == null)
            {
                return false;
            }

            return other.Value == Value;
        }

        internal override PdfCosObject ChangeServer() => new PdfCosBoolean(boolValue);
    }
}
