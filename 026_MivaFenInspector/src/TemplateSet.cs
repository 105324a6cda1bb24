/*
 * Lays out a small info sheet for an ActivatorType-backed pane, listing whichever of the name,
 * location, note and zoom lines are present. SortRegistry takes the pane size from
 * UnregisterTreeNode, swapping the axes for quarter-turn rotations, and records it in CleanPackage
 * before anything is drawn. It then measures each text line with the chosen ResourceSite to size
 * the sheet and places the lines one after another. Finally it hands the sheet to managerHandle,
 * spanning the full pane from the origin.
 */
using DevExpress.XtraBars;

namespace MivaFen.Inspector
{
    public class TemplateSet : PaneConverter
    {
        public TemplateSet()
        {
        }
        internal TemplateSet(AddinHelper lineAvailable, bool managerInitialized) : base(lineAvailable, managerInitialized)
        {
        }
        internal ActivatorType ProcessDomain => RegisterMenuItem as ActivatorType;
        internal override void SortRegistry(bool lineAvailable)
        {
            // Without AddMethod there is no text source, so neither the size nor the sheet is
            // updated.
            if (ProcessDomain.AddMethod == null)
            {
                return;
            }

            ResourceTree size = UnregisterTreeNode;
            int mode = FindPartition;
            double width = size.RemoveProcess;
            double height = size.DisposeMethod;

            // A 90 or 270 degree rotation in either direction turns the pane sideways, so a 200 by
            // 100 pane becomes 100 by 200.
            if (mode == 90 || mode == 270 || mode == -90 || mode == -270)
            {
                double temp = width;
                width = height;
                height = temp;
            }

            CleanPackage = new ContextSettings(width, height);
            reasonPosition = true;

            // The size is recorded even when it is empty, and a zero dimension only skips building
            // the sheet.
            if (width == 0 || height == 0)
            {
                return;
            }

            SolutionList page = SelectTreeNode();
            managerHandle.ClearResource[SelectionLoader.cancelEnabled] = page;

            // Falls back from CloseAssistant to ChangeNetwork to a new TeltanexConverter, so
            // measuring always has a handler.
            ResourceSite handler = CloseAssistant ?? ChangeNetwork ?? new TeltanexConverter(ConfigDesigner.lineAvailable, 10);
            FormFactory dialog = new FormFactory(ResolveDialog ?? new PackageSerializer(0, 0, 0));

            // A label becomes an empty string when its source is empty, and empty labels are
            // skipped when drawing.
            string lineItem = string.IsNullOrEmpty(ProcessDomain.AddMethod.ReduceDialog) ? "" : "PSiteName: " + ProcessDomain.AddMethod.ReduceDialog;
            string levelItem = string.IsNullOrEmpty(ProcessDomain.AddMethod.EditSymbol) ? "" : "RenderLocation: " + ProcessDomain.AddMethod.EditSymbol;
            string pointItem = string.IsNullOrEmpty(ProcessDomain.AddMethod.ExitAssistant) ? "" : "Note: " + ProcessDomain.AddMethod.ExitAssistant;
            string menulistitem = "";
            BuilderResolver zoomSymbol = ProcessDomain.AddMethod.RemoveProcess[SelectionLoader.logInstance] as BuilderResolver;

            if (zoomSymbol is object)
            {
                menulistitem = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Zoom: {0}%", AssistantEditor.EditSymbol(zoomSymbol.AddMethod));
            }

            double namePos = handler.DetachVector(lineItem);
            double locPos = handler.DetachVector(levelItem);
            double notePos = handler.DetachVector(pointItem);
            double zoomPos = handler.DetachVector(menulistitem);

            double maxItemRight = System.Math.Max(namePos, locPos);
            maxItemRight = System.Math.Max(maxItemRight, notePos);
            maxItemRight = System.Math.Max(maxItemRight, zoomPos) + 35;

            // The height always fits four lines of SaveEmulator plus 5, even when fewer lines are
            // drawn.
            DeviceConverter sheet = new DeviceConverter(maxItemRight, handler.SaveEmulator * 4 + 5);
            sheet.ClearResource[SelectionLoader.variableList] = new DriveLoader("Selected: {0}");
            // This running offset is the last FreeView argument, and each drawn line advances it
            // by SaveEmulator, so absent lines leave no gap. For example, with SaveEmulator 12 and
            // only a name and a note, they land at 5 and 17.
            double titleBarRight = 5;

            if (lineItem != "")
            {
                sheet.FindPartition.FreeView(lineItem, handler, dialog, 40, titleBarRight);
                titleBarRight += handler.SaveEmulator;
            }

            if (levelItem != "")
            {
                sheet.FindPartition.FreeView(levelItem, handler, dialog, 85, titleBarRight);
                titleBarRight += handler.SaveEmulator;
            }

            if (pointItem != "")
            {
                sheet.FindPartition.FreeView(pointItem, handler, dialog, 125, titleBarRight);
                titleBarRight += handler.SaveEmulator;
            }

            if (menulistitem != "")
            {
                sheet.FindPartition.FreeView(menulistitem, handler, dialog, 165, titleBarRight);
                titleBarRight += handler.SaveEmulator;
            }

            managerHandle.FindPartition.FormatTeltanex(sheet, 0, 0, width, height);
        }
    }
}
