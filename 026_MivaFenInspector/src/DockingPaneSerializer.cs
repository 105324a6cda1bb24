/*
 * Loads stream bytes into a DirectoryContext, lets a ToolboxScope parse them, and fills a fresh
 * ProcessMenu from the result. ProcessMenu receives fixed entries, one list of Components,
 * range-checked AttachNetwork and ReduceDialog values and SelectMenuItem, and SaveAspect is chosen
 * from CheckAddin. The path constructor disposes its FileStream once CopyLine returns. By then a
 * FileStream has been copied into memory, because it is not a DirectoryContext. BuildBitmap reads
 * a fixed-size header, seeks back and tests its bytes against SaveLine values.
 */
using System;
using System.IO;
namespace MivaFen.Inspector
{
    public class DockingPaneSerializer : PluginToken
    {
        public DockingPaneSerializer(string lineAvailable)
        {
            using (var fileStream = new FileStream(lineAvailable, (FileMode)PaneManagerContextEditor.SaveLine(1392326), (FileAccess)PaneManagerContextEditor.SaveLine(1392330), (FileShare)PaneManagerContextEditor.SaveLine(1392334)))
            {
                CopyLine(fileStream);
            }
        }
        public DockingPaneSerializer(Stream lineAvailable)
        {
            CopyLine(lineAvailable);
        }
        private void CopyLine(Stream lineAvailable)
        {
            // ProcessMenu is replaced before any entry is written, so nothing from an earlier
            // ProcessMenu carries over.
            this.ProcessMenu = new WindowType();
            this.ProcessMenu[SelectionLoader.messageID] = SelectionLoader.fontMap;
            // A stream that already is a DirectoryContext is used directly. It is neither copied
            // nor repositioned, so parsing begins wherever its position currently is.
            DirectoryContext directoryContext = lineAvailable as DirectoryContext;
            if (directoryContext != null)
            {
                this.ProcessMenu.RemoveImage = directoryContext;
            }
            else
            {
                // Other streams are copied in buffer-sized chunks until Read returns a count not
                // above SaveLine(1392086). The copy's position is then set to SaveLine(1392090)
                // before ToolboxScope reads it.
                var buffer = new byte[PaneManagerContextEditor.SaveLine(1392070)];
                this.ProcessMenu.RemoveImage = new DirectoryContext();
                int bytesRead = lineAvailable.Read(buffer, PaneManagerContextEditor.SaveLine(1392074), buffer.Length);
                while (bytesRead > PaneManagerContextEditor.SaveLine(1392086))
                {
                    this.ProcessMenu.RemoveImage.Write(buffer, PaneManagerContextEditor.SaveLine(1392078), bytesRead);
                    bytesRead = lineAvailable.Read(buffer, PaneManagerContextEditor.SaveLine(1392082), buffer.Length);
                }
                this.ProcessMenu.RemoveImage.Position = PaneManagerContextEditor.SaveLine(1392090);
            }
            this.ProcessMenu[SelectionLoader.queryHandle] = (OptionsConverter)SelectionLoader.filterCount;
            var mediaSource = new ToolboxScope(this.ProcessMenu.RemoveImage);
            // A Package exception is thrown when ExtractSelection's 0/1 result equals
            // SaveLine(1392094). In that case none of the entries below are written.
            if ((mediaSource.ExtractSelection() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1392094))
            {
                throw new Package(IconConverterContextEditor.NavigateXmlFile(96155));
            }
            int firstValue = PaneManagerContextEditor.SaveLine(1392098);
            int secondValue = PaneManagerContextEditor.SaveLine(1392102);
            // If FreeActivator is false, the second pair of values is used when SaveLine(1392110)
            // is nonzero. Otherwise it is used when CheckAddin equals SaveLine(1392106).
            if ((!mediaSource.FreeActivator ? PaneManagerContextEditor.SaveLine(1392110) : mediaSource.CheckAddin == PaneManagerContextEditor.SaveLine(1392106) ? 1 : 0) != 0)
            {
                firstValue = PaneManagerContextEditor.SaveLine(1392114);
                secondValue = PaneManagerContextEditor.SaveLine(1392118);
            }
            var outlineList = new SolutionList();
            // Each pass appends firstValue and then secondValue, so three passes give six
            // Components ordered first, second, first, second, first, second. The pass count
            // depends on CheckAddin and on the SaveLine start and step.
            for (int i = PaneManagerContextEditor.SaveLine(1392122); i < mediaSource.CheckAddin; i = i + PaneManagerContextEditor.SaveLine(1392126))
            {
                outlineList.ExtractOutline(new Component((double)firstValue));
                outlineList.ExtractOutline(new Component((double)secondValue));
            }
            this.ProcessMenu[SelectionLoader.captionHandle] = (OptionsConverter)outlineList;
            this.SelectMenuItem = (AssistantTable)mediaSource.NavigateAssembly;
            // These go through the range-checked setters below, so a parsed value outside the
            // range throws ArgumentOutOfRangeException here, after the earlier entries are already
            // set.
            this.AttachNetwork = mediaSource.LoadCommand;
            this.ReduceDialog = mediaSource.IncreaseDockingPane;
            this.ProcessMenu[SelectionLoader.pathInstance] = (OptionsConverter)new Component(PaneManagerContextEditor.AttachDrive(1392130));
            // Keys are CheckAddin minus SaveLine(1392138). Only 0, 2 and 3 assign SaveAspect, and
            // any other key, 1 included, leaves it as it was.
            switch (mediaSource.CheckAddin - PaneManagerContextEditor.SaveLine(1392138))
            {
                case 0:
                    this.SaveAspect = new DialogDictionary();
                    break;
                case 2:
                    this.SaveAspect = new PartitionLayout();
                    break;
                case 3:
                    this.SaveAspect = new StubSite();
                    break;
            }
        }
        public override int AttachNetwork
        {
            get
            {
                // AttachNetwork and ReduceDialog repeat the accessors of the other PluginToken
                // types, with separate SaveLine constants.
                return this.ProcessMenu.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31554), PaneManagerContextEditor.SaveLine(1392142));
            }
            set
            {
                if ((value > PaneManagerContextEditor.SaveLine(1392146) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1392150))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(14923), IconConverterContextEditor.NavigateXmlFile(95739));
                }
                this.ProcessMenu[SelectionLoader.lockList] = (OptionsConverter)new Component((double)value);
            }
        }
        public override int ReduceDialog
        {
            get
            {
                return this.ProcessMenu.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31567), PaneManagerContextEditor.SaveLine(1392154));
            }
            set
            {
                if ((value > PaneManagerContextEditor.SaveLine(1392158) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1392162))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(14934), IconConverterContextEditor.NavigateXmlFile(95826));
                }
                this.ProcessMenu[SelectionLoader.handlerDisposed] = (OptionsConverter)new Component((double)value);
            }
        }
        internal static bool BuildBitmap(Stream lineAvailable)
        {
            // The header length and read offset are SaveLine values. Read's return value is not
            // checked, and the seek always moves by the full header length from the origin given
            // by SaveLine(1392174).
            var header = new byte[PaneManagerContextEditor.SaveLine(1392166)];
            lineAvailable.Read(header, PaneManagerContextEditor.SaveLine(1392170), header.Length);
            lineAvailable.Seek(-header.Length, (SeekOrigin)PaneManagerContextEditor.SaveLine(1392174));
            // If every byte of the first group matches, and one of those is compared against a
            // literal 0, the result is SaveLine(1392322) != 0. Otherwise, if any byte of the
            // second group differs, it is SaveLine(1392318) != 0. Otherwise it is whether the byte
            // at SaveLine(1392310) equals SaveLine(1392314).
            return (!(header[PaneManagerContextEditor.SaveLine(1392178)] != PaneManagerContextEditor.SaveLine(1392182) || header[PaneManagerContextEditor.SaveLine(1392186)] != PaneManagerContextEditor.SaveLine(1392190) || header[PaneManagerContextEditor.SaveLine(1392194)] != PaneManagerContextEditor.SaveLine(1392198) || header[PaneManagerContextEditor.SaveLine(1392202)] != PaneManagerContextEditor.SaveLine(1392206) || (header[PaneManagerContextEditor.SaveLine(1392210)] != 0 || header[PaneManagerContextEditor.SaveLine(1392214)] != PaneManagerContextEditor.SaveLine(1392218) || header[PaneManagerContextEditor.SaveLine(1392222)] != PaneManagerContextEditor.SaveLine(1392226) || header[PaneManagerContextEditor.SaveLine(1392230)] != PaneManagerContextEditor.SaveLine(1392234) || header[PaneManagerContextEditor.SaveLine(1392238)] != PaneManagerContextEditor.SaveLine(1392242) || header[PaneManagerContextEditor.SaveLine(1392246)] != PaneManagerContextEditor.SaveLine(1392250))) ? PaneManagerContextEditor.SaveLine(1392322) : !(header[PaneManagerContextEditor.SaveLine(1392254)] == PaneManagerContextEditor.SaveLine(1392258) && header[PaneManagerContextEditor.SaveLine(1392262)] == PaneManagerContextEditor.SaveLine(1392266) && header[PaneManagerContextEditor.SaveLine(1392270)] == PaneManagerContextEditor.SaveLine(1392274) && header[PaneManagerContextEditor.SaveLine(1392278)] == PaneManagerContextEditor.SaveLine(1392282) && header[PaneManagerContextEditor.SaveLine(1392286)] == PaneManagerContextEditor.SaveLine(1392290) && header[PaneManagerContextEditor.SaveLine(1392294)] == PaneManagerContextEditor.SaveLine(1392298) && header[PaneManagerContextEditor.SaveLine(1392302)] == PaneManagerContextEditor.SaveLine(1392306)) ? PaneManagerContextEditor.SaveLine(1392318) : header[PaneManagerContextEditor.SaveLine(1392310)] == PaneManagerContextEditor.SaveLine(1392314) ? 1 : 0) != 0;
        }
    }
}
