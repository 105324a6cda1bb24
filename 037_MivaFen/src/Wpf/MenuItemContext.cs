/*
 * Base type for one text span. It holds the text, the font, a direction (left-to-right unless a
 * subclass or caller changes it) and a kind value that FormStream uses to tell spaces and newlines
 * from other text. Every virtual member here does nothing or returns 0, null or false, so each
 * subclass supplies only what it needs; OrderContext picks the subclass from the font.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal class MenuItemContext
    {
        protected ActivityResolver firstWindow;
        protected PdfTextDirection lockMap;
        protected string generatorDisposed;
        protected PdfFont nextPath;

        protected MenuItemContext(string value, PdfFont cleanContext)
        {
            this.generatorDisposed = value;
            this.nextPath = cleanContext;
            this.lockMap = PdfTextDirection.LeftToRight;
        }

        //// Accessors
        internal ActivityResolver ListCondition
        {
            get { return firstWindow; }
            set { firstWindow = value; }
        }

        /// <summary>
        /// True for the FontSize and LineHeight kinds, which SolutionQueue assigns to single-space
        /// and newline spans.
        /// </summary>
        internal bool ClearDisk
        {
            get { return firstWindow == ActivityResolver.FontSize || firstWindow == ActivityResolver.LineHeight; }
        }

        internal PdfTextDirection UpdateWindow
        {
            get { return lockMap; }
            set { lockMap = value; }
        }

        internal string UncheckGroup
        {
            get {return this.generatorDisposed; }
        }

        internal PdfFont CleanContext
        {
            get { return nextPath; }
        }

        internal virtual void BatchBuildPage (char[] value)
        {
        }

        internal virtual void SelectControl(char[] value)
        {
        }

        internal virtual double PrintDisk(bool format)
        {
            return 0;
        }

        internal virtual PdfTextLineCollection DeployOutline(PdfStringLayoutOptions language)
        {
            return null;
        }

        internal virtual bool TestAssembly(System.IO.Stream contentStream, byte[] operator_acSend, byte[] operands, double width)
        {
            return false;
        }

        internal virtual List<MenuItemContext> PublishComponent()
        {
            return null;
        }

        /// <summary>
        /// A null font throws. When the font's UncheckEditor flag is set, the span is a
        /// DriveAttribute with the given direction. Otherwise it is a SolutionQueue, which ignores
        /// textDirection and stays left-to-right.
        /// </summary>
        internal static MenuItemContext OrderContext(string text, PdfFont registerMenu, PdfTextDirection textDirection)
        {
            if (registerMenu == null)
            {
                throw new System.ArgumentNullException(FunctionContext.SearchEditor(81675));
            }

            if (CleanBuilder(text, registerMenu) == true)
            {
                return new DriveAttribute(text, registerMenu, textDirection);
            }
            return new SolutionQueue(text, registerMenu);
        }

        /// <summary>
        /// text is not consulted; the choice rests on the font alone.
        /// </summary>
        internal static bool CleanBuilder(string text, PdfFont registerMenu)
        {
            return registerMenu.UncheckEditor;
        }

        public override string ToString()
	    {
            return this.generatorDisposed;
	    }
    }
}
