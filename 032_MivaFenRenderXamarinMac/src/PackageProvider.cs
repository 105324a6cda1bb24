/*
 * Acts as a MemoryList by delegating encoding records, glyph names, name lookup, ResolveQueue and
 * glyph building to an EmulatorQueue. DisconnectStub creates that inner font and copies its
 * metrics into the base fields. Every other member dereferences innerFont, so DisconnectStub must
 * be called first.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class PackageProvider : MemoryList
    {
        private EmulatorQueue innerFont;

        public PackageProvider()
        {
        }

        internal override OtfEncodingRecordTable[] DeleteCommand
        {
            get
            {
                return this.innerFont.DeleteCommand;
            }
        }

        internal override string[] AttachDevice
        {
            get
            {
                return this.innerFont.AttachDevice;
            }
            set
            {
                this.innerFont.AttachDevice = value;
            }
        }

        internal void DisconnectStub(string meta)
        {
            this.innerFont = new EmulatorQueue();
            // One particular name is loaded under a substitute name, and all other names pass
            // through unchanged.
            if (meta == PathSite.UncheckRegistry(44419))
            {
                this.innerFont.DisconnectStub(PathSite.UncheckRegistry(44450));
            }
            else
            {
                this.innerFont.DisconnectStub(meta);
            }
            // After loading, the glyph-name array is replaced with 256 null entries, discarding
            // any names the load set.
            this.innerFont.AttachDevice = new string[256];
            this.activeContainer = this.innerFont.DisableSymbol;
            this.previousGenerator = this.innerFont.CloneQueue;
        }

        internal MenuItemLoader SearchAssembly()
        {
            return null;
        }

        internal OutlineSettings IncreaseBookmark
        {
            get
            {
                return OutlineSettings.lineCollection;
            }
        }

        internal override int CopyAction(string name)
        {
            return this.innerFont.CopyAction(name);
        }

        internal override int ResolveQueue(int glyphID)
        {
            return this.innerFont.ResolveQueue(glyphID);
        }

        protected override GlyphDefinition ProcessDomain(int cid, double advance)
        {
            // A new DirectoryInvoker is created per glyph, and advance is not used.
            return new DirectoryInvoker(this.innerFont).UncheckRegistry(cid);
        }

    }
}
