/*
 * Adapts a font loader for the iOS renderer by holding one QueueService, created and loaded in
 * PrintTextFile, and forwarding encoding tables, symbol names, lookups and glyph building to it.
 * PrintTextFile must run before any other member, because until then the wrapped service is null.
 */
using Foundation;
using UIKit;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ClientContext : PaneService
    {
        private QueueService containerCollection;
        
        public ClientContext()
        {
        }

        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] SelectComponent
        {
            get { return containerCollection.SelectComponent; }
        }

        internal override string[] ResolveSymbol
        {
            get { return containerCollection.ResolveSymbol;}
            set { containerCollection.ResolveSymbol = value;}
        }

        internal void PrintTextFile(string wrapperMap)
        {
            containerCollection=new QueueService();

            // The name "Default Font" is loaded as Helvetica, and any other name is passed on
            // unchanged.
            if (wrapperMap=="Default Font") containerCollection.PrintTextFile("Helvetica");
            else containerCollection.PrintTextFile(wrapperMap);

            // Replaces the loaded symbol names with 256 null entries.
            containerCollection.ResolveSymbol=new string[256];

            // Copies these two values from the loaded service into the inherited versionCount and
            // currentVariable fields.
            versionCount = containerCollection.ProcessOutline;
            currentVariable= containerCollection.SortServer;
        }

        internal ActionEventArgs JoinDeployment()
        {
            return null;
        }

        internal StubList ReplaceGroup
        {
            get { return StubList.rootLog; }
        }

        internal override int NavigateConnection(string wrapperMap)
        {
            return containerCollection.NavigateConnection(wrapperMap);
        }

        internal override int SavePane(int wrapperMap)
        {
            return containerCollection.SavePane(wrapperMap);
        }

        protected override GlyphDefinition DisconnectForm(int wrapperMap, double rootLog, ExtensibleGraphicPath nextPath)
        {
            // Each call builds a new TextFileQueue over the shared service, and rootLog is
            // ignored.
            TextFileQueue textFileQueue=new TextFileQueue(containerCollection);
            return textFileQueue.DisableDevice(wrapperMap,nextPath);
        }

    }
}
