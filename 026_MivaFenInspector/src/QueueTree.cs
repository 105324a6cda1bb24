/*
 * Builds a provider whose store describes a page assembled from another FormSet. The constructor
 * starts from an empty StoreSettings and gives the provider a name made distinct with a new GUID.
 * ExtractPath then copies the source's content, some of its entries and its box into the store.
 * Content split into several parts is joined with line feeds and re-encoded, while a single part
 * is taken over as it is. The source's rotation selects the output width and height and a
 * six-number matrix that moves the box to the origin; DisableEditor and InsertProject read that
 * width and height back.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public class QueueTree : ProjectProvider
    {
        private SelectionLayout activeSyncObject;
        internal QueueTree(FormSet logID)
            : base(new StoreSettings())
        {
            // Format "D" gives the hyphenated 36-character form of the GUID. It is upper-cased and
            // appended to the fixed prefix, so each instance gets a different name.
            string unique = Guid.NewGuid().ToString("D").ToUpper();
            this.SelectToolbox[TextFileConverter.timerHeader] = TextFileConverter.idAvailable;
            this.SelectToolbox[TextFileConverter.activeNames] = new ImageLayout("QNE0JBFPCRG747Q1JMUDTC613" + unique);
            this.ExtractPath(logID);
        }
        private void ExtractPath(FormSet logID)
        {
            WindowInfo list = null;

            // keywordsCollection may hold a single StoreSettings, which is wrapped here in a
            // one-entry list, or a WindowInfo list already. If it holds neither, the list gets one
            // StoreSettings with empty data.
            StoreSettings info = logID[TextFileConverter.keywordsCollection] as StoreSettings;
            if (info == null)
            {
                list = logID[TextFileConverter.keywordsCollection] as WindowInfo;
                if (list == null)
                {
                    StoreSettings content = new StoreSettings();
                    content.NavigateVector = new TreeNodeDesigner();
                    list = new WindowInfo();
                    list.ConnectDirectory(content);
                }
            }
            else
            {
                list = new WindowInfo();
                list.ConnectDirectory(info);
            }

            WindowInfo dataReader = logID[TextFileConverter.messageInitialized] as WindowInfo;
            WindowInfo xmlFrag = logID[TextFileConverter.filterAvailable] as WindowInfo;
            // filterAvailable takes precedence over messageInitialized. At least one of them must
            // be a WindowInfo, or the QuoteRegistry calls below fail on null.
            if (xmlFrag == null)
            {
                xmlFrag = dataReader;
            }

            StoreSettings filterChecker = this.SelectToolbox as StoreSettings;
            filterChecker[TextFileConverter.messageCollection] = TextFileConverter.addressDisposed;
            filterChecker[TextFileConverter.timerHeader] = TextFileConverter.idAvailable;
            // rootName is overwritten at the end of this method by a new WindowInfo holding the
            // four coordinates.
            filterChecker[TextFileConverter.rootName] = xmlFrag;
            filterChecker[TextFileConverter.captionMap] = logID[TextFileConverter.captionMap];

            // With two or more parts, the bytes of each StoreSettings part are appended, each
            // followed by a line feed (byte 10), and entries of any other type are skipped. The
            // joined data is then encoded by PackageCollection.RegisterResource and paired with
            // valuesDisposed, as DeviceSerializer.UnregisterQueue does for Table.
            if (list.FormatEditor > 1)
            {
                filterChecker.NavigateVector = new TreeNodeDesigner();
                for (int height = 0; height < list.FormatEditor; height += 1)
                {
                    info = list[height] as StoreSettings;
                    if (info != null)
                    {
                        info.RebuildProcess.WriteTo(filterChecker.NavigateVector);
                        filterChecker.NavigateVector.WriteByte((byte)10);
                    }
                }
                filterChecker.NavigateVector = PackageCollection.RegisterResource(filterChecker.NavigateVector);
                filterChecker[TextFileConverter.reasonEnabled] = TextFileConverter.valuesDisposed;
            }
            else
            {
                // A single part must be a StoreSettings, or the cast throws InvalidCastException.
                // Its data and its reasonEnabled entry are taken over without re-encoding.
                filterChecker.NavigateVector = ((StoreSettings)list[0]).NavigateVector;
                filterChecker[TextFileConverter.reasonEnabled] = ((StoreSettings)list[0])[TextFileConverter.reasonEnabled];
            }

            FormSet operations = logID[TextFileConverter.userDataCollection] as FormSet;
            if (operations != null)
            {
                filterChecker[TextFileConverter.userDataCollection] = operations;
            }

            double left = xmlFrag.QuoteRegistry(0);
            double top = xmlFrag.QuoteRegistry(1);
            double right = xmlFrag.QuoteRegistry(2);
            double bottom = xmlFrag.QuoteRegistry(3);

            double[] rootRectSource = new double[4];
            double[] origin = null;

            rootRectSource[0] = left;
            rootRectSource[1] = top;
            rootRectSource[2] = right;
            rootRectSource[3] = bottom;

            // The rotation is reduced modulo 360, so 450 acts as 90. C# keeps the sign of the
            // remainder, so a negative result is shifted into the range 0 to 359.
            int windowList = logID.ViewProcess(Strings.LoadImg, 0);
            windowList = ((windowList % 360) + 360) % 360;

            // Each case stores the output width and height and a matrix [a, b, c, d, e, f]. Read
            // as x' = a·x + c·y + e and y' = b·x + d·y + f, each matrix maps the box onto 0..width
            // by 0..height. For a box (10, 20, 110, 220) at 0 degrees, the width is 100, the
            // height is 200, and (10, 20) maps to (0, 0).
            switch (windowList)
            {
                case 0:
                    filterChecker["SvgPathSegIruleslist"] = new StoreStack(Math.Abs(right - left));
                    filterChecker["HistoryProcessor"] = new StoreStack(Math.Abs(bottom - top));
                    double[] possAccum = new double[6];
                    possAccum[0] = 1;
                    possAccum[3] = 1;
                    possAccum[4] = -left;
                    possAccum[5] = -top;
                    origin = possAccum;
                    break;
                // A quarter turn swaps width and height. For the example box, x' = y - 20 and y' =
                // 110 - x, so (110, 20) goes to (0, 0) and (10, 220) goes to (200, 100).
                case 90:
                    filterChecker["SvgPathSegIruleslist"] = new StoreStack(Math.Abs(bottom - top));
                    filterChecker["HistoryProcessor"] = new StoreStack(Math.Abs(right - left));
                    double[] posReflection = new double[6];

                    posReflection[1] = -1;
                    posReflection[2] = 1;
                    posReflection[4] = -top;
                    posReflection[5] = right;
                    origin = posReflection;
                    break;

                // For a half turn, x' = 110 - x and y' = 220 - y for the example box, so (110,
                // 220) goes to (0, 0) and (10, 20) goes to (100, 200).
                case 180:
                    filterChecker["SvgPathSegIruleslist"] = new StoreStack(Math.Abs(right - left));
                    filterChecker["HistoryProcessor"] = new StoreStack(Math.Abs(bottom - top));
                    double[] posAccum = new double[6];

                    posAccum[0] = -1;
                    posAccum[3] = -1;
                    posAccum[4] = right;
                    posAccum[5] = bottom;
                    origin = posAccum;
                    break;

                case -90:
                // For the example box, x' = 220 - y and y' = x - 10, so (10, 220) goes to (0, 0)
                // and (110, 20) goes to (200, 100).
                case 270:
                    filterChecker["SvgPathSegIruleslist"] = new StoreStack(Math.Abs(bottom - top));
                    filterChecker["HistoryProcessor"] = new StoreStack(Math.Abs(right - left));
                    double[] em = new double[6];

                    em[1] = 1;
                    em[2] = -1;
                    em[4] = bottom;
                    em[5] = -left;
                    origin = em;
                    break;
            }

            filterChecker[TextFileConverter.rootName] = new WindowInfo(rootRectSource);
            // nextCancel is the key that ActionConverter.ClearFile reads back as a
            // PartitionCollection when it wraps this provider.
            filterChecker[TextFileConverter.nextCancel] = new WindowInfo(origin);
        }
        public override double DisableEditor
        {
            get
            {
                // This returns the width ExtractPath stored under this name. InsertProject reads
                // the height and passes 1 instead of 0 as the second argument to ToggleVector.
                return this.nodeInstance.ToggleVector("SvgPathSegIruleslist", 0);
            }
        }
        public override double InsertProject
        {
            get
            {
                return this.nodeInstance.ToggleVector("HistoryProcessor", 1);
            }
        }
        public SelectionLayout SortMemory
        {
            get { return activeSyncObject; }
            internal set { this.activeSyncObject = value; }
        }
    }
}
