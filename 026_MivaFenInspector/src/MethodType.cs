using System;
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
    /// Represents method type
    /// </summary>
    internal partial class MethodType : ProcessType
    {
        private ProjectEditor header;

        /// <summary>
        /// Creates instance and initializes it
        /// </summary>
        /// <param name="header">Header</param>
        internal MethodType(ProjectEditor header) : base(ImageOptionsAspectDesigner.BuildDomain(102361))
        {
            this.header = header;
        }

        /// <summary>
        /// Runs the method
        /// </summary>
        /// <param name="context">Context</param>
        /// <returns>Returns found value</returns>
        public override bool Publish(ComponentInvoker context)
        {
            //get queue address
            MenuConverter queue = context.RemoveEmulator;

            //get queue type address
            int type = this.header.FreePage(queue.CopyAddin().DeployProject);

            // The queue type lookup failed, so a fixed result is returned without consulting
            // PublishPane.
            if (type == PaneScopeAspectDesigner.HideSolution(1498728))
            {
                return PaneScopeAspectDesigner.HideSolution(1498732) != 0;
            }
            else if (this.header.PublishPane == PaneScopeAspectDesigner.HideSolution(1498736))
            {
                return UncheckEmulator(context, type);
            }
            else if (this.header.PublishPane == PaneScopeAspectDesigner.HideSolution(1498740))
            {
                return IncreaseDatabase(context, type);
            }

            return PaneScopeAspectDesigner.HideSolution(1498744) != 0;
        }

        /// <summary>
        /// Handles the content type
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="type">Type</param>
        /// <returns>Returns found value</returns>
        private bool IncreaseDatabase(ComponentInvoker context, int type)
        {
            // Returns a constant, so context and type have no effect on the result.
            return PaneScopeAspectDesigner.HideSolution(1498804) != 0;
        }
    }
}
