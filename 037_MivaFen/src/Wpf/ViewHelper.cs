/*
 * Parses an XML stream into a header string, a WindowType of layout entries and a list of XML
 * nodes. Parse loads the stream into an XmlDocument and runs ProjectService.HideActivity on it. It
 * then copies three of the parser's properties into the fields, so Header, Layouts and Nodes are
 * null until a parse has run. The static factories wrap Parse and dispose the stream afterwards,
 * even when parsing throws.
 */
namespace MivaFen.Wpf
{
    using System.IO;
    using System.Collections.Generic;

    internal class ViewHelper
    {
        private string filePath;
        private string header;
        private WindowType layouts;
        private List<MivaFen.Core.Xml.XmlNode> nodes;
        private bool isValidated = true;

        internal ViewHelper() : base()
        {
            filePath = "";
        }

        /// <summary>
        /// Parses immediately but, unlike the factories, leaves the stream open for the caller.
        /// </summary>
        internal ViewHelper(Stream xml) : this()
        {
            Parse(xml);
        }

        internal string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        internal string Header
        {
            get { return header; }
        }

        internal WindowType Layouts
        {
            get { return layouts; }
        }

        internal List<MivaFen.Core.Xml.XmlNode> Nodes
        {
            get { return nodes; }
        }

        internal static ViewHelper FromFile(string xmlPath)
        {
            FileStream xmlStream = new FileStream(xmlPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            return FromStream(xmlPath, xmlStream);
        }
            
        internal static ViewHelper FromStream(Stream xml)
        {
            return FromStream("", xml);
        }

        internal static ViewHelper FromStream(string xmlPath, Stream xml)
        {
            ViewHelper result = new ViewHelper();

            try
            {
                result.Parse(xml);
            }
            catch
            {
                throw;
            }
            finally
            {
                // Any non-null path disposes the stream, including the empty path from
                // FromStream(Stream), so the caller's stream is closed either way.
                if(xmlPath != null)
                {
                    xml.Dispose();
                }
            }
            return result;
        }

        public void SelectGroup()
        {
            Validate(true);
        }

        /// <summary>
        /// isValidated starts true, so this does nothing until something sets it false. After that
        /// it becomes true again only once FilePath is non-empty.
        /// </summary>
        protected void Validate(bool throwRevisionException)
        {
            if(!isValidated)
            {
                if(filePath != "")
                {
                    isValidated = true;
                }
            }
        }

        protected void Parse(Stream xmlStream)
        {
            MivaFen.Core.Xml.XmlDocument xmlDocument = new MivaFen.Core.Xml.XmlDocument();
            xmlDocument.Load(xmlStream);

            ProjectService parser = new ProjectService(xmlDocument);
            parser.HideActivity();

            layouts = parser.AddDatabase;
            nodes = parser.ChangeGroup;
            header = parser.CloneXmlFile;
        }
    }
}
