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
    /// Represents activity site
    /// </summary>
    internal class ActivitySite : ActivatorLoader
    {
    }
}
