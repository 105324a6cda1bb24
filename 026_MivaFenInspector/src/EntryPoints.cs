/*
 * Settable boolean and string pair. Each new instance starts its string from a value fetched by id
 * through IconConverterContextEditor.NavigateXmlFile.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    internal class FunctionToken
    {
        #region Static Fields

        #endregion

        #region Constructors

        #endregion

        #region Properties

        public bool apv { get; set; }

        public string apw { get; set; } = IconConverterContextEditor.NavigateXmlFile(712558);

        #endregion
    }
}
