/*
 * Reads a stream into a MethodProvider that holds a collection of entries, and exposes one
 * selected entry as a PluginToken. Setting DetachStore clamps the index, validates that entry and
 * rebuilds ProcessMenu and messageCollection from it. HidePartition gives the entry count, and
 * DetachRegistry and ResolveNetwork give the current entry's resolutions. CopyLine must load
 * categoryEnabled before DetachStore is set, because the setter indexes into it. ViewVector tests
 * a header without consuming the stream.
 */
using System;
using System.IO;
namespace MivaFen.Inspector
{
    public class ServerService : PluginToken
    {
        /// <summary>
        /// Holds every parsed entry; activeMessage indexes into its NavigateXmlFile collection.
        /// </summary>
        private MethodProvider categoryEnabled;
        /// <summary>
        /// Entry count captured at load time; the constructor parameter of the same name is the
        /// requested index, not this count.
        /// </summary>
        private int managerInitialized;
        private int activeMessage;
        public ServerService(string lineAvailable):this(lineAvailable,PaneManagerContextEditor.SaveLine(1392594))
        {
        }
        public ServerService(string lineAvailable,int managerInitialized)
        {
            using (var fileStream = new FileStream(lineAvailable, (FileMode)PaneManagerContextEditor.SaveLine(1392598), (FileAccess)PaneManagerContextEditor.SaveLine(1392602), (FileShare)PaneManagerContextEditor.SaveLine(1392606)))
            {
                CopyLine(fileStream,managerInitialized);
            }
        }
        public ServerService(Stream lineAvailable):this(lineAvailable,PaneManagerContextEditor.SaveLine(1392610))
        {
        }
        public ServerService(Stream lineAvailable,int managerInitialized)
        {
            CopyLine(lineAvailable,managerInitialized);
        }
        private void CopyLine(Stream lineAvailable,int managerInitialized)
        {
            categoryEnabled = new MethodProvider();
            categoryEnabled.SaveLine(lineAvailable);
            this.managerInitialized = categoryEnabled.NavigateXmlFile.Count;
            // activeMessage is preset so the setter's comparison against the current index has a
            // defined value on the first call.
            activeMessage = PaneManagerContextEditor.SaveLine(1392426);
            DetachStore = managerInitialized;
        }
        public int HidePartition
        {
            get
            {
                return managerInitialized;
            }
        }
        public int DetachStore
        {
            get
            {
                return activeMessage;
            }
            set
            {
                // The body runs when the 0/1 result of value == activeMessage equals
                // SaveLine(1392430).
                if ((value == activeMessage ? 1 : 0) == PaneManagerContextEditor.SaveLine(1392430))
                {
                    // activeMessage is updated before the checks below. If one of them throws, it
                    // already names the new entry, while ProcessMenu still holds the earlier one.
                    activeMessage = value;
                    // The upper clamp runs before the lower one, so when the entry count makes the
                    // upper bound smaller than the lower bound, the lower bound wins.
                    if(activeMessage > categoryEnabled.NavigateXmlFile.Count - PaneManagerContextEditor.SaveLine(1392434))
                    {
                        activeMessage = categoryEnabled.NavigateXmlFile.Count - PaneManagerContextEditor.SaveLine(1392438);
                    }
                    if (activeMessage < PaneManagerContextEditor.SaveLine(1392442))
                    {
                        activeMessage = PaneManagerContextEditor.SaveLine(1392446);
                    }
                    var storeInfo = categoryEnabled.NavigateXmlFile[activeMessage];
                    PageQueue pdfBrushTable;
                    LineInfo pdfColorSpace;
                    // The colour entry is checked only if present. A MethodLoader is thrown when
                    // it equals SaveLine(1392458) or SaveLine(1392462) and SaveLine(1392470) is
                    // nonzero, or otherwise when it equals SaveLine(1392466).
                    if (storeInfo.ObjInfoCollection.ContainsKey((MenuSettings)(PaneManagerContextEditor.SaveLine(1392450))))
                    {
                        pdfBrushTable = storeInfo.ObjInfoCollection[(MenuSettings)PaneManagerContextEditor.SaveLine(1392454)];
                        pdfColorSpace = (LineInfo)(int)pdfBrushTable.EditConfig;
                        if (((int)pdfColorSpace == PaneManagerContextEditor.SaveLine(1392458) || (int)pdfColorSpace == PaneManagerContextEditor.SaveLine(1392462) ? PaneManagerContextEditor.SaveLine(1392470) : (int)pdfColorSpace == PaneManagerContextEditor.SaveLine(1392466) ? 1 : 0) != 0)
                        {
                            throw new MethodLoader(IconConverterContextEditor.NavigateXmlFile(96192));
                        }
                    }
                    int pdfPageLabelNumberingStyle = storeInfo.ImageWidth;
                    int pdfPageLabel = storeInfo.ImageHeight;
                    // An entry whose width times height equals SaveLine(1392474) is refused with a
                    // MethodLoader before ProcessMenu is touched.
                    if (pdfPageLabelNumberingStyle*pdfPageLabel == PaneManagerContextEditor.SaveLine(1392474))
                    {
                        throw new MethodLoader(IconConverterContextEditor.NavigateXmlFile(96279));
                    }
                    // ProcessMenu and messageCollection are rebuilt together, so they always
                    // describe the same selected entry.
                    ProcessMenu = storeInfo.CreateColorSpace(PaneManagerContextEditor.SaveLine(1392478)!=0);
                    messageCollection = SolutionOptions.ViewVector(ProcessMenu[SelectionLoader.firstMessage]);
                }
            }
        }
        public override int AttachNetwork
        {
            get
            {
                return ProcessMenu.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31554),PaneManagerContextEditor.SaveLine(1392482));
            }
            set
            {
                if ((value > PaneManagerContextEditor.SaveLine(1392486) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1392490))
                {
                    throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(14923), IconConverterContextEditor.NavigateXmlFile(95739));
                }
                ProcessMenu[SelectionLoader.lockList] = (OptionsConverter)new Component((double)value);
            }
        }
        public override int ReduceDialog
        {
            get
            {
                return ProcessMenu.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31567),PaneManagerContextEditor.SaveLine(1392494));
            }
            set
            {
                if ((value > PaneManagerContextEditor.SaveLine(1392498) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1392502))
                {
                    throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(14934), IconConverterContextEditor.NavigateXmlFile(95826));
                }
                ProcessMenu[SelectionLoader.handlerDisposed] = (OptionsConverter)new Component((double)value);
            }
        }
        public double DetachRegistry
        {
            get
            {
                // Reads through activeMessage, so the value follows the last DetachStore
                // assignment.
                return categoryEnabled.NavigateXmlFile[activeMessage].HorizontalResolution;
            }
        }
        public double ResolveNetwork
        {
            get
            {
                return categoryEnabled.NavigateXmlFile[activeMessage].VerticalResolution;
            }
        }
        internal static bool ViewVector(Stream lineAvailable)
        {
            // Reads SaveLine(1392514) bytes and then seeks by SaveLine(1392518) from origin
            // SaveLine(1392522). Read's return value is not checked.
            byte[] header = new byte[PaneManagerContextEditor.SaveLine(1392506)];
            lineAvailable.Read(header, PaneManagerContextEditor.SaveLine(1392510), PaneManagerContextEditor.SaveLine(1392514));
            lineAvailable.Seek(PaneManagerContextEditor.SaveLine(1392518), (SeekOrigin)PaneManagerContextEditor.SaveLine(1392522));
            // If neither byte pair matches, the result is SaveLine(1392590). Otherwise: if the
            // byte at SaveLine(1392558) matches and the byte at SaveLine(1392566) is zero, it is
            // SaveLine(1392586). Otherwise: if the byte at SaveLine(1392570) is nonzero, it is
            // SaveLine(1392582). Otherwise it is 1 when the byte at SaveLine(1392574) equals
            // SaveLine(1392578), and 0 if not.
            var signature = !(header[PaneManagerContextEditor.SaveLine(1392526)] == PaneManagerContextEditor.SaveLine(1392530) && header[PaneManagerContextEditor.SaveLine(1392534)] == PaneManagerContextEditor.SaveLine(1392538) || header[PaneManagerContextEditor.SaveLine(1392542)] == PaneManagerContextEditor.SaveLine(1392546) && header[PaneManagerContextEditor.SaveLine(1392550)] == PaneManagerContextEditor.SaveLine(1392554)) ? PaneManagerContextEditor.SaveLine(1392590) : !(header[PaneManagerContextEditor.SaveLine(1392558)] != PaneManagerContextEditor.SaveLine(1392562) || header[PaneManagerContextEditor.SaveLine(1392566)] != 0) ? PaneManagerContextEditor.SaveLine(1392586) : header[PaneManagerContextEditor.SaveLine(1392570)] != 0 ? PaneManagerContextEditor.SaveLine(1392582) : header[PaneManagerContextEditor.SaveLine(1392574)] == PaneManagerContextEditor.SaveLine(1392578) ? 1 : 0;
            return  signature != 0;
        }
    }
}
