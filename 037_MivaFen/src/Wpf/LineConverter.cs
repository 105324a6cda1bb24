using System.Collections.Generic;
using MivaFen.Core.Xml;
using System.IO;

namespace MivaFen.Wpf
{
    /// <summary>
    /// This class represents styler class used to provide xml-based styles.
    /// </summary>
    internal class LineConverter
    {
        private string _STYLE_ID;
        private string _DEFAULT_STYLE_ID;
        private EditorDictionary _STYLES;
        private List<XmlNode> _STYLER_DISPOSED;
        private bool _MODIFIED = true;

        /// <summary>
        /// Creates new intance of styler.
        /// </summary>
        internal LineConverter()
        {
            _STYLE_ID = "";
        }

        /// <summary>
        /// Creates new intance of styler.
        /// </summary>
        /// <param name="optionsFile">Stream contains xml data.</param>
        internal LineConverter(Stream optionsFile)
        {
            _STYLE_ID = "";

            UnregisterProcess(optionsFile);
        }

        /// <summary>
        /// Gets or sets the id of the style.
        /// </summary>
        internal string OrderAssistant
        {
            get
            {
                return _STYLE_ID;
            }
            set
            {
                _STYLE_ID = value;
            }
        }
        /// <summary>
        /// Gets the id of default style.
        /// </summary>
        internal string PrintResource
        {
            get
            {
                return _DEFAULT_STYLE_ID;
            }
        }
        /// <summary>
        /// Gets the list of all styles.
        /// </summary>
        internal EditorDictionary AllocateContext
        {
            get
            {
                return _STYLES;
            }
        }
        internal List<XmlNode> LoadView
        {
            get
            {
                return _STYLER_DISPOSED;
            }
        }

        /// <summary>
        /// Creates new instance of styler. Source xml file is specified by optionsFile parameter.
        /// </summary>
        /// <param name="optionsFile">The full path to styler file.</param>
        /// <returns>New instance of styler.</returns>
        internal static LineConverter FormatResource(string optionsFile)
        {

            // Opened read-only with shared read access. JoinNode disposes the stream because the
            // path passed to it is not null.
            FileStream xmlFile = new FileStream(optionsFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.Read);
            return JoinNode(optionsFile, xmlFile);
        }

        /// <summary>
        /// Creates new instance of styler.
        /// </summary>
        /// <param name="optionsFile">The stream contains styles xml data.</param>
        /// <returns>New instance of styler</returns>
        internal static LineConverter JoinNode(Stream optionsFile)
        {
            return JoinNode("", optionsFile);
        }

        /// <summary>
        /// Creates new instance of styler.
        /// </summary>
        /// <param name="defaultStyleFilePath">Default style file relative path.</param>
        /// <param name="optionsFile">Stream contains xml data.</param>
        /// <returns>New instance of styler.</returns>
        internal static LineConverter JoinNode(string defaultStyleFilePath, Stream optionsFile)
        {
            LineConverter styler = new LineConverter();
            try
            {
                styler.UnregisterProcess(optionsFile);

            }
            catch
            {
                throw;
            }
            finally
            {
                if (defaultStyleFilePath != null)
                {
                    optionsFile.Dispose();
                }
            }
            return styler;
        }

        /// <summary>
        /// Mark the styler to be modified.
        /// </summary>
        public void ChangeActivity()
        {
            QuoteBuilder(true);
        }

        /// <summary>
        /// The flag is set only when it is currently clear and the style id is not empty; the
        /// argument is not used.
        /// </summary>
        protected void QuoteBuilder(bool optionsFile)
        {
            if (_MODIFIED == false)
            {
                if (_STYLE_ID != "")
                {
                    _MODIFIED = true;
                }
            }
        }

        /// <summary>
        /// Replaces the styles, the content nodes and the default style id with the parser's
        /// results. Each of these is null when its node is absent.
        /// </summary>
        protected void UnregisterProcess(Stream optionsFile)
        {
            XmlDocument viewState = new XmlDocument();
            viewState.Load(optionsFile);

            TemplateStack stylerXmlParser = new TemplateStack(viewState);

            stylerXmlParser.AllocateContext();

            _STYLES = stylerXmlParser.DeleteConnection;
            _STYLER_DISPOSED = stylerXmlParser.OrderAssistant;
            _DEFAULT_STYLE_ID = stylerXmlParser.PrintResource;
        }



    }
}
