using System.Windows.Forms;
using DevExpress.XtraBars;
using MivaFen.Inspector.Properties;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010;
using System.Security;
using MivaFen.Objects;
using DevExpress.XtraPdfViewer;
using MivaFen.Graphics.Operations;
using ActiproSoftware.SyntaxEditor;
using MivaFen.Objects.Xfa;
using MivaFen.Inspector.Views;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Interactive;
using MivaFen.Core;
using MivaFen.Printing;
using MivaFen.Contents;
using MivaFen.Xml;
using MivaFen.Inspector.Views.Utils;
using MivaFen.Contents.Images;
using System.Security.Cryptography;
using MivaFen.Inspector.ActiproEditor;
using MivaFen.Inspector.Views.FunctionData;
using MivaFen.Inspector.Views.Trace;
using MivaFen.Inspector.Views.ColorSpaceData;
using MivaFen.Inspector.Views.Interactive;
using DevExpress.XtraEditors;
using DevExpress.Internal;
using MivaFen.Inspector.Views.Utils.TreeListUtils;
using MivaFen.Import;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraSplashScreen;
using MivaFen.Inspector.Properties.Localization;
using MivaFen.Security;


namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents activity site
    /// </summary>
    internal class ActivitySite : ActivatorLoader
    {
    }
}
