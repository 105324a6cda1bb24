namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represents a Base class for OCG and OCMD.
    /// </summary>
    public abstract class PdfOptionalContentBase
    {
        /// <summary>
        /// The underlying dictionary representation of the object (either an OCG or an OCMD).
        /// </summary>
        protected Core.Cos.PdfCosDictionary cosOc;

        internal PdfOptionalContentBase()
        {
            // Every new group or set begins with an empty dictionary, and subclasses then fill in
            // its Type entry.
            cosOc = new Core.Cos.PdfCosDictionaryContainer();
        }

        /// <summary>
        /// Gives the dictionary itself, not a copy, so later changes made through this object show
        /// up in it.
        /// </summary>
        internal Core.Cos.PdfCosDictionary DisconnectForm
        {
            get { return cosOc; }
        }
    }
}
