/*
 * Wraps a DeviceAttribute created by ProcessNetwork and forwards encoding tables, the name array
 * and code lookups to it. ProcessNetwork must run before any other member, since childCategory is
 * null until then. BuildPane builds each outline with a new RegistrySet over the wrapped font.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    class ActionCollection : IconQueue
    {
        /// <summary>
        /// Set only by ProcessNetwork; every forwarding member below dereferences it.
        /// </summary>
        private DeviceAttribute childCategory = null;

        public ActionCollection()
        {
        }

        internal override OtfEncodingRecordTable[] ReduceToolbox => childCategory.ReduceToolbox;

        internal override string[] PublishPlugin
        {
            get
            {
                return childCategory.PublishPlugin;
            }
            set
            {
                childCategory.PublishPlugin = value;
            }
        }

        internal void ProcessNetwork(string fontName)
        {
            this.childCategory = new DeviceAttribute();

            // One fixed name is loaded as another fixed name.
            if (fontName == DriveConverter.HideLine(44419))
            {
                childCategory.ProcessNetwork(DriveConverter.HideLine(44450));
            }
            else
            {
                childCategory.ProcessNetwork(fontName);
            }

            // Gives the wrapped font 256 empty name slots, then copies its FormatPath and
            // ChangePane into the fields behind the inherited properties.
            childCategory.PublishPlugin = new string[256];
            rootKeywords = childCategory.FormatPath;
            nextQuery = childCategory.ChangePane;
        }

        internal ResourceList ShowDockingPane()
        {
            return null;
        }

        internal StreamResolver DisconnectControl => StreamResolver.fontAvailable;

        internal override int BuildDatabase(string fontName)
        {
            return childCategory.BuildDatabase(fontName);
        }

        internal override int LoadVector(int glyphIndex)
        {
            return childCategory.LoadVector(glyphIndex);
        }

        /// <summary>
        /// symbolic is not used here.
        /// </summary>
        protected override GlyphDefinition BuildPane(int glyphCode, double symbolic)
        {
            RegistrySet renderer = new RegistrySet(this.childCategory);
            GlyphDefinition glyphDescription = renderer.HideLine(glyphCode);
            return glyphDescription;
        }
    }
}
