/*
 * Wraps a BookmarkAttribute and forwards encoding tables, the name list, and name and code lookups
 * to it. Glyphs come from a DatabaseEditor built around the same object. AttachMemory must run
 * before any other member, because the wrapped object is created only there.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

/* rendering abstraction for pdf library */

namespace MivaFen.Render.Xamarin.iOS
{
    internal class TeltanexHelper : PluginConverter
    {
        BookmarkAttribute timerList;

        public TeltanexHelper() { }

        internal override OtfEncodingRecordTable[] UnregisterOutline { get { return timerList.UnregisterOutline; } }

        internal override string[] ToggleCondition { get { return timerList.ToggleCondition; } set { timerList.ToggleCondition = value; } }

        /// <summary>
        /// One specific name from QueueResolver is replaced by another before loading. Whichever
        /// name loads, the name list is then reset to 256 null entries, and two inherited fields
        /// are copied from the loaded object.
        /// </summary>
        internal void AttachMemory(string reasonLength)
        {
            timerList = new BookmarkAttribute();

            if (reasonLength == QueueResolver.AttachNetwork(44481)) timerList.AttachMemory(QueueResolver.AttachNetwork(44512));
            else timerList.AttachMemory(reasonLength);

            timerList.ToggleCondition = new string[256];
            firstNode = timerList.FindDrive;
            containerToken = timerList.ReduceToolbar;
        }

        internal ConfigSite BatchBuildDockingPane() { return null; }
        internal DriveDesigner IncreaseDatabase { get { return DriveDesigner.reasonLength; } }

        internal override int SearchClient(string reasonLength) { return timerList.SearchClient(reasonLength); }

        internal override int CheckStub(int categoryAvailable) { return timerList.CheckStub(categoryAvailable); }

        /// <summary>
        /// Builds a new DatabaseEditor on every call.
        /// </summary>
        protected override GlyphDefinition ExitProcess(int categoryAvailable, double nameSet, ExtensibleGraphicPath previousUri) { DatabaseEditor teltanexHelper = new DatabaseEditor(timerList); return teltanexHelper.AttachNetwork(categoryAvailable, previousUri); }
    }
}
