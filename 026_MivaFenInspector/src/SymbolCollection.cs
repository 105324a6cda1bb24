/*
 * Builds a DeviceConverter from a file read with a fresh PluginCollection: positions come from the
 * file and three static values, then its FindPartition is configured through a fixed sequence of
 * calls and a ClientType writes a string taken from the file as bytes. ReplaceComponent runs the
 * same first read and returns only the two computed values.
 */
namespace MivaFen.Inspector
{
    internal class SymbolCollection
    {
        #region Fields

        /// <summary>
        /// Read once, when the type is initialized, and shared by both methods.
        /// </summary>
        private static double _tablePositionStream = PaneManagerContextEditor.AttachDrive(18349);
        private static double _startxrefPositionStream = PaneManagerContextEditor.AttachDrive(18357);
        private static double _contentsText = PaneManagerContextEditor.AttachDrive(18365);

        #endregion

        internal static DeviceConverter RebuildAddin(string filePath, PackageSerializer settings, double xrefStreamPosition)
        {
            DialogHelper reader = new PluginCollection();
            // The returned position offsets the first constructor argument; the second depends
            // only on the static values.
            var headerPosition = reader.ChangeDomain(filePath, _tablePositionStream);
            var readerOptions = new DeviceConverter(headerPosition + PaneManagerContextEditor.AttachDrive(18129) * (_startxrefPositionStream + _contentsText), _tablePositionStream + PaneManagerContextEditor.AttachDrive(18137) * (_startxrefPositionStream + _contentsText));

            // A stream-options object is applied only when the position argument is below the
            // threshold; both of its properties take the same position.
            if (xrefStreamPosition < PaneManagerContextEditor.AttachDrive(18145))
            {
                var streamOptions = new ProcessSerializer
                {
                    EditConfig = xrefStreamPosition,
                    RemoveProcess = xrefStreamPosition
                };
                readerOptions.FindPartition.ClearResource(streamOptions);
            }

            var headerOptions = new DockingPaneStack(settings, PaneManagerContextEditor.AttachDrive(18153));
            var readerTrailer = new ClientInvoker();
            // Takes six values computed from the header options' DisposeMethod, the converter's
            // QuoteComponent and ChangeDomain properties and the static values, and passes the
            // result to FindPartition below.
            readerTrailer.DisableAssistant(_contentsText + headerOptions.DisposeMethod / PaneManagerContextEditor.AttachDrive(18161), _contentsText + headerOptions.DisposeMethod / PaneManagerContextEditor.AttachDrive(18169), readerOptions.QuoteComponent - headerOptions.DisposeMethod - PaneManagerContextEditor.AttachDrive(18177) * _contentsText, readerOptions.ChangeDomain - headerOptions.DisposeMethod - PaneManagerContextEditor.AttachDrive(18185) * _contentsText, _startxrefPositionStream * PaneManagerContextEditor.AttachDrive(18193), _startxrefPositionStream * PaneManagerContextEditor.AttachDrive(18201));
            // The calls on FindPartition run in this order: DetachStore, ChangeDomain,
            // QuoteComponent with the same ClientInvoker, then LoadReference, CleanComponent,
            // SelectIcon, SaveDevice, and finally RemoveProcess after the ClientType has written.
            readerOptions.FindPartition.DetachStore(headerOptions, readerTrailer);
            readerOptions.FindPartition.ChangeDomain();
            readerOptions.FindPartition.QuoteComponent(readerTrailer);

            var trailerOptions = new ControlScope
            {
                EditConfig = new ActionList(PaneManagerContextEditor.AttachDrive(18209), PaneManagerContextEditor.AttachDrive(18217)),
                RemoveProcess = new ActionList(readerOptions.QuoteComponent, readerOptions.ChangeDomain),
                ExitAssistant = settings.CopyDomain(PaneManagerContextEditor.AttachDrive(18225)),
                EditSymbol = settings.CopyDomain(PaneManagerContextEditor.AttachDrive(18233))
            };

            readerOptions.FindPartition.LoadReference(trailerOptions);
            readerOptions.FindPartition.CleanComponent();

            readerOptions.FindPartition.SelectIcon(PaneManagerContextEditor.AttachDrive(18241), readerOptions.ChangeDomain);
            readerOptions.FindPartition.SaveDevice(PaneManagerContextEditor.AttachDrive(18249), PaneManagerContextEditor.AttachDrive(18257));

            var bodyPath = new ClientType(readerOptions.FindPartition);
            var bodyOrigin = settings.FreeView;
            var tableName = reader.QuoteComponent(filePath, _tablePositionStream, IconConverterContextEditor.NavigateXmlFile(21785));
            // The three lookups use integer keys into the settings' FreeView collection.
            bodyPath.ResolveImage(bodyOrigin[PaneManagerContextEditor.SaveLine(18265)], bodyOrigin[PaneManagerContextEditor.SaveLine(18269)], bodyOrigin[PaneManagerContextEditor.SaveLine(18273)]);
            // The last two arguments are offsets from the header position and from the reader's
            // LoadReference, each divided by a constant.
            bodyPath.CopyLine(PaneManagerContextEditor.AttachDrive(18277), PaneManagerContextEditor.AttachDrive(18285), PaneManagerContextEditor.AttachDrive(18293), PaneManagerContextEditor.AttachDrive(18301), (readerOptions.QuoteComponent - headerPosition) / PaneManagerContextEditor.AttachDrive(18309), (readerOptions.ChangeDomain - reader.LoadReference * PaneManagerContextEditor.AttachDrive(18317) * _tablePositionStream) / PaneManagerContextEditor.AttachDrive(18325));
            // Encoding.Default is the platform's default encoding, so the bytes written for the
            // same string can vary between runtimes.
            bodyPath.SaveLine(System.Text.Encoding.Default.GetBytes(tableName));
            readerOptions.FindPartition.RemoveProcess();

            return readerOptions;
        }

        internal static ActionList ReplaceComponent(string filePath)
        {
            DialogHelper reader = new PluginCollection();
            var headerPosition = reader.ChangeDomain(filePath, _tablePositionStream);
            // No converter or partition is built here; only the two position values are computed
            // and returned.
            return new ActionList(headerPosition + PaneManagerContextEditor.AttachDrive(18333) * _startxrefPositionStream, _tablePositionStream + PaneManagerContextEditor.AttachDrive(18341) * _startxrefPositionStream);
        }
    }
}
