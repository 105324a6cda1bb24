/*
 * Wraps a PdfCosDictionary and keeps a ProjectType built from its F stream in step with that
 * dictionary's F entry; the parameterless constructor starts from an empty dictionary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Wpf
{
    internal class OptionsStack
    {
        internal OptionsStack()
        {
            dictionary = new PdfCosDictionary();
        }
        /// <summary>
        /// An F entry that is not a stream leaves DeleteBookmark null.
        /// </summary>
        internal OptionsStack(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            PdfCosStream stream = dictionary[PdfNames.F] as PdfCosStream;
            if (stream != null)
            {
                embeddedFile = new ProjectType(stream);
            }
        }
        internal PdfCosDictionary DeployPartition
        {
            get { return dictionary; }
        }
        internal ProjectType DeleteBookmark
        {
            get { return embeddedFile; }
            // Setting writes through to the dictionary: a value stores its RebuildConfig object
            // under F, and null clears F.
            set
            {
                embeddedFile = value;
                if (embeddedFile != null)
                {
                    dictionary[PdfNames.F] = embeddedFile.RebuildConfig;
                }
                else
                {
                    dictionary[PdfNames.F] = null;
                }
            }
        }
        private PdfCosDictionary dictionary;
        private ProjectType embeddedFile;
    }
}
