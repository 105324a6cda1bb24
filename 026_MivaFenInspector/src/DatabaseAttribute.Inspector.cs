using System.IO;
using System.Text;
using System.Xml;

namespace MivaFen.Inspector
{
    public partial class DatabaseAttribute
    {
        /// <summary>
        /// The FDF form of AddAssembly (the core library's form data export writes it: an FDF
        /// header, one object holding the file name, the document id pair and the field values,
        /// and the trailer). Its header and trailer texts and its key names are hidden-table
        /// strings in this part, as the XFDF form's are, so it throws that the table is not
        /// shipped.
        /// </summary>
        private void CopyMethod(Stream fileStream, string name, NetworkHelper context)
        {
            throw HiddenTable.NotShipped();
        }

        /// <summary>
        /// The field name as an XML element name for the XML form data: characters a name cannot
        /// hold are left out, and so are leading characters a name cannot start with (a name made
        /// only of digits gives ""; the caller then writes the generic element and keeps the
        /// real name in an attribute).
        /// </summary>
        private static string FreeView(string name)
        {
            StringBuilder result = new StringBuilder(name.Length);
            foreach (char c in name)
            {
                if (result.Length == 0 ? XmlConvert.IsStartNCNameChar(c) : XmlConvert.IsNCNameChar(c))
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }
    }
}
