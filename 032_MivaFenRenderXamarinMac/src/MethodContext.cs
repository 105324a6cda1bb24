/*
 * Adapts a ViewEventArgs font object to the PluginResolver members. LoadEmulator creates and loads
 * that object and copies two of its values into inherited fields. The overridden properties and
 * lookups then forward to it. ContextDesigner is a separate plain holder of two longs and a long
 * array.
 */
using System.Collections.Concurrent;

#pragma warning disable 1591

namespace MivaFen.Render.Xamarin.Mac
{
    internal class MethodContext : PluginResolver
    {
        /// <summary>
        /// Null until LoadEmulator runs, and every forwarding member below dereferences it, so
        /// calling any of them first throws a NullReferenceException.
        /// </summary>
        private ViewEventArgs filterSet;

       
        public MethodContext()
        {
        }
        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] NavigateReference
        {
            get
            {
                return filterSet.NavigateReference;
            }
        }
        internal override string[] ResolveStub
        {
            get { return this.filterSet.ResolveStub; }

            set { this.filterSet.ResolveStub = value; }
        }

        internal void LoadEmulator(string dataAvailable)
        {
            this.filterSet = new ViewEventArgs();
            // One specific input value is swapped for another fixed value before loading; every
            // other value is passed through unchanged.
            if (dataAvailable == MenuList.InsertForm(44615))
            {
                this.filterSet.LoadEmulator(MenuList.InsertForm(44646));
            }
            else
            {
                this.filterSet.LoadEmulator(dataAvailable);
            }

            // Assigned after loading, so any array the load left in ResolveStub is replaced by an
            // empty 256-entry one.
            this.filterSet.ResolveStub = new string[256];
            // These copies hold the values of the object just loaded; a second LoadEmulator call
            // replaces both the object and these fields.
            this.nodeEnabled = this.filterSet.CloseActivator;
            this.currentContainer = this.filterSet.ToggleTemplate;
        }

        internal ClientQueue QuoteAssistant()
        {
            return null;

        }

        internal StreamDictionary ClearVector
        {
            get { return StreamDictionary.wrapperEnabled; }

        }
        internal override int SearchMethod(string dataAvailable)
        {
            return this.filterSet.SearchMethod(dataAvailable);
        }
        internal override int BuildMenuItem(int dataAvailable)
        {
            return this.filterSet.BuildMenuItem(dataAvailable);
        }


        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition ReduceConfig(int dataAvailable, double wrapperEnabled, MivaFen.Rendering.Core.ExtensibleGraphicPath timerList)
        {
            // A new VectorSite is built over the current font object on every call, and the glyph
            // index and target path are passed to it.
            VectorSite b = new VectorSite(this.filterSet);
            return b.InsertForm(dataAvailable, timerList);
        }
    }

    internal class ContextDesigner
    {
        private long dataAvailable;
        private long wrapperEnabled;
        private long[] timerList;

        public ContextDesigner()
        {

        }
        internal long OpenXmlFile
        {
            get { return this.dataAvailable; }
            set { this.dataAvailable = value; }
        }

        internal long UpdateReference
        {
            get { return this.wrapperEnabled; }
            set { this.wrapperEnabled = value; }
        }

        internal long[] QuoteForm
        {
            get { return this.timerList; }
            set { this.timerList = value; }
        }
    }
}
