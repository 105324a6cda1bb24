/*
 * Loads an XML form-data document from a file or stream and exposes what SolutionScope extracts
 * from it: a flattened list of fields, the raw annotation nodes and a file reference string.
 * Parsing happens in ExtractTemplate, which builds an XmlDocument, runs SolutionScope.FindContext
 * and copies the three results into this object's fields. The static loaders create an empty
 * instance, parse into it and then dispose the stream.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Xml;

namespace MivaFen.Mono
{
    internal class AssistantService
    {
        #region Fields

        private string fileName;

        private string fileReference;

        private bool isUpToDate = true;

        private ActionContext fields;

        private List<XmlNode> annotations;

        #endregion Fields

        #region Constructors and Destructors

        internal AssistantService()
        {
            this.fileName = "";
        }

        /// <summary>
        /// Parses at once; SearchTemplate stays empty because no file name is known here.
        /// </summary>
        internal AssistantService(Stream stream)
        {
            this.fileName = "";
            this.ExtractTemplate(stream);
        }

        #endregion Constructors and Destructors

        #region Properties

        internal string SearchTemplate
        {
            get
            {
                return this.fileName;
            }
            set
            {
                this.fileName = value;
            }
        }

        /// <summary>
        /// Null until a stream has been parsed, and still null when the document lacks the node
        /// SolutionScope reads it from; the same holds for FindContext and EnablePath.
        /// </summary>
        internal string ClearBitmap
        {
            get
            {
                return this.fileReference;
            }
        }

        internal ActionContext FindContext
        {
            get
            {
                return this.fields;
            }
        }

        internal List<XmlNode> EnablePath
        {
            get
            {
                return this.annotations;
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Loads XFDF document from specified file.
        /// </summary>
        /// <param name="fileName">The file to load.</param>
        /// <returns>The loaded document.</returns>
        internal static AssistantService UpdateTreeNode(string fileName)
        {
            FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);

            // LoadPath takes ownership of the stream and disposes it, since the file name passed
            // here is not null.
            return LoadPath(fileName, fileStream);
        }

        #endregion Public Methods

        #region Methods

        internal static AssistantService LoadPath(Stream stream)
        {
            // The empty name is not null, so this overload also disposes the caller's stream.
            return LoadPath("", stream);
        }

        internal static AssistantService LoadPath(string fileName, Stream stream)
        {
            AssistantService result = new AssistantService();

            try
            {
                result.ExtractTemplate(stream);
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs whether parsing succeeded or threw, so only a null file name leaves the
                // stream open.
                if (fileName != null)
                {
                    stream.Dispose();
                }
            }

            return result;
        }

        public void ListOutline()
        {
            this.RemoveFunction(true);
        }

        protected void RemoveFunction(bool value)
        {
            if (!this.isUpToDate)
            {
                if (this.fileName != "")
                {
                    this.isUpToDate = true;
                }
            }
        }

        protected void ExtractTemplate(Stream stream)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(stream);

            SolutionScope solutionScope = new SolutionScope(xDoc);
            solutionScope.FindContext();

            this.fields = solutionScope.FormatActivity;
            this.annotations = solutionScope.SearchTemplate;
            this.fileReference = solutionScope.ClearBitmap;
        }

        #endregion Methods
    }
}
