/*
 * BitmapResolver only exposes a ConfigHelper that its subclasses assign.
 */
using System.Windows.Forms;
using DevExpress.XtraBars;
using MivaFen.Inspector.Properties;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010;
using System.Security;
using ActiproSoftware.SyntaxEditor;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core;
using System.Security.Cryptography;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraSplashScreen;


namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents bitmap resolver
    /// </summary>
    internal class BitmapResolver
    {
        /// <summary>
        /// Protected so subclasses can set it. It stays null until one does, and the property below
        /// returns it as is.
        /// </summary>
        protected ConfigHelper activeAddress;

        /// <summary>
        /// Gets the config helper
        /// </summary>
        internal ConfigHelper ReduceAspect
        {
            get
            {
                return this.activeAddress;
            }
        }
    }
}
