/*
 * Loads a reader from a string into an inner ComponentHelper and forwards encoding tables, code
 * and name lookups and CopyBuilder to it. InsertAssembly must run first, because every forwarding
 * member dereferences that inner reader. Glyphs are built through a ClientInfo over the inner
 * reader, and CloseMemory can re-parse one embedded table with a ToolbarInvoker.
 */
namespace MivaFen.Render.Win
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    internal class EmulatorScope : BitmapTree
    {
        private ComponentHelper outputDisposed;

        public EmulatorScope()
            : base()
        {
        }

        internal override OtfEncodingRecordTable[] UncheckGroup
        {
            get { return this.outputDisposed.UncheckGroup; }
        }

        internal EmulatorList IncreaseEmulator
        {
            // Returns EmulatorList's static member, so every instance shares the same value.
            get { return EmulatorList.filterInstance; }
        }

        internal override OtfEncodingRecordTable UpdateAssembly
        {
            get { return this.outputDisposed.UpdateAssembly; }
            set { this.outputDisposed.UpdateAssembly = value; }
        }

        /// <summary>
        /// Replaces any previous inner reader and always returns true. TestPage and RegisterCommand
        /// are copied into the base fields here and are not updated afterwards.
        /// </summary>
        internal bool InsertAssembly(string filterInstance)
        {
            this.outputDisposed = new ComponentHelper();
            this.outputDisposed.InsertAssembly(filterInstance);
            this.namesInitialized = this.outputDisposed.TestPage;
            this.uriHeader = this.outputDisposed.RegisterCommand;
            return true;
        }

        /// <summary>
        /// Returns null when table 0x43464620 is absent. Otherwise it returns a new ToolbarInvoker
        /// parsed from a MemoryStream over that table's bytes.
        /// </summary>
        internal ToolbarInvoker CloseMemory()
        {
            ToolbarInvoker firstGenerator = null;
            OtfTable secondGenerator = this.outputDisposed.ListVector.GetFontTable(0x43464620);
            if (secondGenerator != null)
            {
                firstGenerator = new ToolbarInvoker();
                firstGenerator.InsertAssembly(new MemoryStream(secondGenerator.TableData), true);
            }

            return firstGenerator;
        }

        internal override int ChangeBookmark(string filterInstance)
        {
            return this.outputDisposed.ChangeBookmark(filterInstance);
        }

        internal override int PrintView(int filterInstance)
        {
            return this.outputDisposed.PrintView(filterInstance);
        }

        protected override GlyphDefinition SortResource(int filterInstance, double queryList, ExtensibleGraphicPath lastReason)
        {
            var firstGenerator = new ClientInfo(this.outputDisposed);
            // Key 0 is passed on as -1. The call below relies on JoinClient, which BatchBuildView
            // sets before calling here.
            if (filterInstance == 0)
            {
                filterInstance = -1;
            }

            return firstGenerator.ListComponent(filterInstance, this.JoinClient.HideGroup, queryList, lastReason);
        }

        internal override int CopyBuilder(int filterInstance)
        {
            return this.outputDisposed.CopyBuilder(filterInstance);
        }
    }
}
