/*
 * Font settings backed by an AddinProvider. SaveDisk creates and loads the provider, which must
 * happen before any other member runs because they all forward to it. Glyphs are drawn by
 * AssistantLoader from the provider's command bytes, and the encoding, name and character lookups
 * are delegated to the provider.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    class TextFileSettings : ToolbarSettings
    {
        #region Fields

        /// <summary>
        /// Null until SaveDisk runs. A new provider replaces it on each SaveDisk call.
        /// </summary>
        private AddinProvider enumFontService;

        #endregion

        #region Constructors

        public TextFileSettings()
        {
        }

        #endregion

        #region Properties

        internal override OtfEncodingRecordTable[] DisableStream
        {
            get { return enumFontService.DisableStream; }
        }

        internal override string[] PublishAction
        {
            get { return enumFontService.PublishAction; }
            set { enumFontService.PublishAction = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the provider from the given path, or from a substitute path when the given one
        /// equals a value from TemplateDesigner.OpenNode(44615). It then copies the provider's
        /// ResolveStream and PrintConnection into the base-class fields.
        /// </summary>
        internal void SaveDisk(string sourceFilePath)
        {
            enumFontService = new AddinProvider();

            if (sourceFilePath == TemplateDesigner.OpenNode(44615))
            {
                enumFontService.SaveDisk(TemplateDesigner.OpenNode(44646));
            }
            else
            {
                enumFontService.SaveDisk(sourceFilePath);
            }

            // The setter stores the new 256-entry array on the provider, not on this object.
            PublishAction = new string[256];
            colorID = enumFontService.ResolveStream;
            urlDisposed = enumFontService.PrintConnection;
        }

        /// <summary>
        /// Always returns null.
        /// </summary>
        internal PluginStack NavigateGroup()
        {
            return null;
        }

        internal DriveHelper DetachDockingPane
        {
            get
            {
                return DriveHelper.rootContainer;
            }
        }

        #endregion


        #region Private and protected methods

        internal override int EnableFile(String name)
        {
            return enumFontService.EnableFile(name);
        }

        internal override int InsertOutline(int charCode)
        {
            return enumFontService.InsertOutline(charCode);
        }
        /// <summary>
        /// A new AssistantLoader is made for each glyph. Ids of 256 and above, and glyphs without
        /// command bytes, come back as empty definitions.
        /// </summary>
        protected override GlyphDefinition PrintDevice(int glyphId, double encodedWidth, ExtensibleGraphicPath graphicPath)
        {
            AssistantLoader loader = new AssistantLoader(enumFontService);

            GlyphDefinition definition = loader.OpenNode(glyphId, graphicPath);

            return definition;
        }

        #endregion
    }
}
