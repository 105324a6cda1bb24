/*
 * Adapts a DriveContext to the RegistryCollection base: UpdateReference builds the context, and
 * the font tables, name array and ID lookups are forwarded to it. UpdateReference must run before
 * any other member, because the field is null until then and every forwarding member dereferences
 * it.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class MenuItemHelper : RegistryCollection
    {
        private DriveContext categoryAvailable;

        public MenuItemHelper()
        {

        }

        internal override OtfEncodingRecordTable[] OpenProcess
        {
            get
            {
                return categoryAvailable.OpenProcess;
            }
        }

        internal override string[] ReplaceCondition
        {
            get
            {
                return categoryAvailable.ReplaceCondition;
            }
            set
            {
                categoryAvailable.ReplaceCondition = value;
            }
        }

        /// <summary>
        /// Each call drops the previous context and builds a new one, so earlier ReplaceCondition
        /// contents are lost.
        /// </summary>
        internal void UpdateReference(string windowList)
        {
            this.categoryAvailable = new DriveContext();

            // One particular input name is swapped for another before loading; any other name
            // passes through unchanged.
            if (windowList == XmlFileSet.ShowForm(44615))
            {
                this.categoryAvailable.UpdateReference(XmlFileSet.ShowForm(44646));
            }
            else
            {
                this.categoryAvailable.UpdateReference(windowList);
            }

            // Overwrites whatever names the context loaded with 256 null slots.
            this.categoryAvailable.ReplaceCondition = new string[256];

            // Copies the context's values into inherited fields at this point.
            this.currentOutput = this.categoryAvailable.ClearXmlFile;
            this.lockInitialized = this.categoryAvailable.PrintMenuItem;
        }

        internal ConfigInvoker ListDialog()
        {
            return null;
        }

        internal TextFileAttribute ExitNode
        {
            get
            {
                return TextFileAttribute.keywordsInstance;
            }
        }

        internal override int ConnectPane(string windowList)
        {
            return this.categoryAvailable.ConnectPane(windowList);
        }

        internal override int RebuildReference(int windowList)
        {
            return this.categoryAvailable.RebuildReference(windowList);
        }

        protected override GlyphDefinition DeployPackage(int windowList, double keywordsInstance, ExtensibleGraphicPath log)
        {
            // Builds a fresh AspectSet over the current context on each call; keywordsInstance is
            // not passed on.
            AspectSet aspectSet = new AspectSet(this.categoryAvailable);
            return aspectSet.ShowForm(windowList, log);
        }
    }
}
