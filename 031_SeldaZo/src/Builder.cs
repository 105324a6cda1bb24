/*
 * Wraps a StubResolver that loads an installed system font for a font name, and forwards the
 * glyph, width, name and encoding queries of the AspectOptions base to it. RegisterProcess must
 * run first. It creates the resolver and copies two of its values into inherited fields. Until
 * then, every member that touches the resolver throws NullReferenceException. Outlines are built
 * by a fresh ClientSettings over that resolver, and ListRegistry hands a 'CFF ' table, when the
 * font has one, to a new Project.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

namespace SeldaZo
{    
    class Builder : AspectOptions
    {
        /// <summary>
        /// Created anew by each RegisterProcess call, which drops the previously loaded font.
        /// </summary>
        private StubResolver handlerPosition;

        public Builder() { }

        internal override OtfEncodingRecordTable[] ExtractStore
        {
            get { return handlerPosition.ExtractStore; }

        }

        internal ConfigList ExtractEmulator
        {
            get { return ConfigList.uriInitialized; }
        }

        internal override OtfEncodingRecordTable GenerateReference
        {
            get { return handlerPosition.GenerateReference; }
            set { handlerPosition.GenerateReference = value; }
        }

        internal bool RegisterProcess(string uriInitialized)
        {
            handlerPosition = new StubResolver();
            handlerPosition.RegisterProcess(uriInitialized);
            childLog = handlerPosition.UnregisterPlugin;
            firstVersion = handlerPosition.ReduceActivity;
            // The result is always true, whether or not a typeface was found.
            return true;
        }

        internal Project ListRegistry()
        {
            Project a = null;
            // GetFontTable gives null when the loaded font has no such table. A Project is built
            // only when the table exists, and it reads from a MemoryStream over the table bytes.
            OtfTable b = handlerPosition.BuildToolbox.GetFontTable(0x43464620); //'CFF '
            if (b != null)
            {
                a = new Project();
                a.RegisterProcess(new MemoryStream(b.TableData), true);
            }
            return a;
        }

        internal override int RegisterMethod(string uriInitialized)
        {
            return handlerPosition.RegisterMethod(uriInitialized);
        }

        internal override int ExitAction(int uriInitialized)
        {
            return handlerPosition.ExitAction(uriInitialized);
        }

        protected override GlyphDefinition RegisterStream(int uriInitialized, double generatorDisposed, ExtensibleGraphicPath childVersion)
        {
            ClientSettings a = new ClientSettings(handlerPosition);
            // Glyph index 0 is passed on as -1 here regardless of the ClearMenu settings that the
            // resolver's own override checks.
            if (uriInitialized == 0)
            {
                uriInitialized = -1;                
            }
            return a.UnregisterPane(uriInitialized, ClearMenu.OpenEditor, generatorDisposed, childVersion);
        }

        internal override int PrintPane(int uriInitialized)
        {
            return handlerPosition.PrintPane(uriInitialized);
        }

        
    }
}
