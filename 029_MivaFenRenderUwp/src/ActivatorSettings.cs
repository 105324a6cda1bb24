/*
 * Adapts a DeviceEditor to the SymbolFactory base. ClearOutline builds a fresh DeviceEditor for a
 * font name and copies its tables into inherited fields. The overridden lookups and glyph building
 * then forward to that editor. ClearOutline therefore has to run before any forwarding member,
 * because dataList stays null until then.
 */
using System;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    internal class ActivatorSettings : SymbolFactory
    {
        DeviceEditor dataList;
        public ActivatorSettings()
        {

        }


        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] UpdateEditor => dataList.UpdateEditor;

        internal override string[] JoinActivator { get => dataList.JoinActivator; set => dataList.JoinActivator = value; }

        internal void ClearOutline(string fontName)
        {
            // Each call replaces the previous editor, so tables from an earlier font are dropped.
            dataList = new DeviceEditor();
            // Only "/Lucida Console" is loaded as "/Courier"; every other name passes through
            // unchanged.
            if (fontName == "/Lucida Console")
            {
                dataList.ClearOutline("/Courier");
            }
            else
            {
                dataList.ClearOutline(fontName);
            }

            // JoinActivator is set to 256 null slots after loading, so it starts empty for each
            // font.
            dataList.JoinActivator = new string[256];
            pathCollection = dataList.ReplaceBookmark;
            keywordsCache = dataList.ToggleAssembly;
        }


        internal ResourceSettings EnableControl()
        {
            return null;
        }

        internal OutlineSerializer DisconnectMenuItem => OutlineSerializer.childLock;

        internal override int ReplaceEmulator(string name)
        {
            return dataList.ReplaceEmulator(name);
        }

        internal override int DeleteDrive(int code)
        {
            return dataList.DeleteDrive(code);
        }

        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition InsertConnection(int code, double size, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {

            LineManager builder = new LineManager(dataList);
            return builder.ConnectView(code, path);
        }
    }
}
