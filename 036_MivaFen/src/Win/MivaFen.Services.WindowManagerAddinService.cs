/*
 * Holds seven static string-to-integer dictionaries that any code in the assembly can reach. The
 * class has no methods and no initializers, so each field stays null until some code assigns it.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Security.Permissions;

namespace MivaFen.Win
{
    class WindowManagerAddinService
    {
        #region Internal Static Fields

        internal static Dictionary<string, int> keywordsCollection;

        /// <summary>
        /// This one statement declares two separate dictionary fields, and both start out null.
        /// </summary>
        internal static Dictionary<string, int> nextUri, lineDisposed;

        internal static Dictionary<string, int> variableAndversionToken;

        internal static Dictionary<string, int> sessionAndversionToken;
        internal static Dictionary<string, int> keywordsIDAndversionToken;
        internal static Dictionary<string, int> syncObjectSetAndversionToken;

        #endregion
    }
}
