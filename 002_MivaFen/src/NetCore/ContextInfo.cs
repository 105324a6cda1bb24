using MivaFen.Core.Cos;

namespace MivaFen.NetCore
{
    /// <summary>
    /// Represents context info.
    /// </summary>
    internal class ContextInfo : PdfCosObject
    {
        private object m_context;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextInfo"/> class.
        /// </summary>
        internal ContextInfo()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextInfo"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        internal ContextInfo(object context)
        {
            m_context = context;
        }

        /// <summary>
        /// Not used by Save, which always writes "null".
        /// </summary>
        internal object Context
        {
            get
            {
                return m_context;
            }
            set
            {
                m_context = value;
            }
        }

        /// <summary>
        /// Returns the PDF null keyword.
        /// </summary>
        public virtual string FindAssembly()
        {
            return "null";
        }

        internal override void Save(SaveContext saveContext, long objectNumber)
        {
            // Writes the PDF null keyword whatever the context holds.
            ContentStreamWriter.WriteText(saveContext.Stream, "null");
        }
    }
}
