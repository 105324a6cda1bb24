/*
 * Base for objects that lay out a run of text for a ResourceSite. Its virtual members do nothing,
 * or return 0, null or false, unless a subclass overrides them. JoinEmulator chooses the subclass:
 * text for which BuilderList.ProcessMenu returns true is split into tokens by BidiTextRun and
 * wrapped in a TemplateFactory, and any other text gets a DeviceList.
 */
#region

using MivaFen.Graphics.Text;
using System;
using System.IO;

#endregion

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents base class for field formatting.
    /// </summary>
    internal class ProjectAttribute
    {
        protected PdfTextDirection lineAvailable;
        protected string managerInitialized;
        protected ResourceSite activeMessage;

        /// <summary>
        /// The string parameter is stored in managerInitialized (read through AttachNetwork) and
        /// the ResourceSite in activeMessage (read through ReduceDialog).
        /// </summary>
        protected ProjectAttribute(string lineAvailable, ResourceSite managerInitialized)
        {
            this.managerInitialized = lineAvailable;

            activeMessage = managerInitialized;

            // New instances start with PdfTextDirection.LeftToRight until EditSymbol is set.
            this.lineAvailable = PdfTextDirection.LeftToRight;
        }

        internal PdfTextDirection EditSymbol
        {
            get => lineAvailable;

            set => lineAvailable = value;
        }

        internal string AttachNetwork => managerInitialized;

        internal ResourceSite ReduceDialog => activeMessage;

        internal virtual void ReplaceComponent(char[] lineAvailable)
        {
        }

        internal virtual void AttachDrive(char[] lineAvailable)
        {
        }

        internal virtual void ToggleDatabase(BuilderList lineAvailable)
        {
        }

        internal double EditConfig()
        {
            // Calls the overload with a null array and false; in this class that overload returns
            // 0.
            return EditConfig(null, false);
        }

        internal virtual double EditConfig(double[] lineAvailable, bool managerInitialized)
        {
            return 0;
        }

        internal virtual BuilderTree RemoveProcess(OptionsLoader lineAvailable)
        {
            return null;
        }

        internal virtual bool DisposeMethod(Stream lineAvailable, byte[] managerInitialized, byte[] activeMessage, double lastPropStore)
        {
            return false;
        }

        internal virtual void ExitAssistant(Stream lineAvailable, byte[] managerInitialized, byte[] activeMessage,
            string lastPropStore, FileTable childVariable, double messageCollection, double[] activeManager,
            double addressAvailable, double lockMap)
        {
        }

        /// <summary>
        /// A null ResourceSite throws before any other work. The string itself is not checked here.
        /// </summary>
        internal static ProjectAttribute JoinEmulator(string lineAvailable, ResourceSite managerInitialized, PdfTextDirection activeMessage)
        {
            if (managerInitialized == null)
            {
                throw new ArgumentNullException(nameof(managerInitialized));
            }

            if (BuilderList.ProcessMenu(lineAvailable, managerInitialized))
            {
                // The direction is given to both the scanner and the TemplateFactory. The
                // DeviceList path does not pass it on.
                var scanner = new BidiTextRun(lineAvailable, managerInitialized, activeMessage);

                var tokens = scanner.EditConfig();

                return new TemplateFactory(tokens, activeMessage);
            }

            return new DeviceList(lineAvailable, managerInitialized);
        }
    }
}
