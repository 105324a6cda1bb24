namespace MivaFen.NetCore
{
    internal class ContentExtractionContext : TextExtractionContext
    {
        /// <summary>
        /// Both flags live only in this object; they are never read from or written to the
        /// dictionary passed to the base constructor.
        /// </summary>
        private bool includeImageData;

        private bool keepGraphicContainers;

        internal ContentExtractionContext(Core.Cos.PdfCosDictionary dictionary) : base(dictionary)
        {
        }

        internal bool IncludeImageData
        {
            get
            {
                return includeImageData;
            }
            set
            {
                includeImageData = value;
            }
        }
        
        internal bool KeepGraphicContainers
        {
            get
            {
                return keepGraphicContainers;
            }
            set
            {
                keepGraphicContainers = value;
            }
        }
    }
}
