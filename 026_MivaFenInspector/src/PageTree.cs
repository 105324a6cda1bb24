/*
 * Parses a binary font metrics stream into a Type1FontMetrics. NavigateXmlFile reads the fixed
 * header first through PreferenceData, because its fields give the offsets for the later reads:
 * ClearLine fills an ImageLayout block, UpdateRoot reads the font name and EditMap the width
 * table. It then maps header and block fields onto the metrics, building the bounding box, the
 * fixed-pitch flag and the per-code widths. datumHeader supplies a fallback name when the stored
 * one is empty.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    internal class PageTree
    {
        /// <summary>
        /// Source of the fallback font name, read only when the name decoded from the stream is
        /// empty.
        /// </summary>
        protected string datumHeader;

        internal PageTree(string datumHeader)
        {
            this.datumHeader = datumHeader;
        }

        internal MivaFen.NetCore.Type1FontMetrics NavigateXmlFile(Stream informationStream)
        {
            // PartitionTree is passed where the helpers expect a ReferenceSerializer, and all
            // reads share its stream position.
            PartitionTree reader = new PartitionTree(informationStream);

            ComponentHelper id = this.PreferenceData(reader);

            ImageLayout extension = this.ClearLine(reader, (long)id.captionCache);

            string fiWorkspace = this.UpdateRoot(reader, (long)id.nextVariable);
            // The fallback takes the part of datumHeader between the last occurrence of one marker
            // and the last occurrence of another; a missing end marker means the end of the
            // string.
            if (fiWorkspace == "")
            {
                int textMarker = this.datumHeader.LastIndexOf(IconConverterContextEditor.NavigateXmlFile(92694));

                // A missing start marker gives a looked-up start; otherwise the start moves past
                // the marker by a looked-up count.
                textMarker = textMarker == PaneManagerContextEditor.SaveLine(1391194) ? PaneManagerContextEditor.SaveLine(1391202) : textMarker + PaneManagerContextEditor.SaveLine(1391198);

                int faWorkspace = this.datumHeader.LastIndexOf(IconConverterContextEditor.NavigateXmlFile(20506));
                faWorkspace = faWorkspace == PaneManagerContextEditor.SaveLine(1391206) ? this.datumHeader.Length : faWorkspace;
                fiWorkspace = this.datumHeader.Substring(textMarker, faWorkspace - textMarker);
            }

            int[] scWorkspace = this.EditMap(reader, (long)id.lastUrl, id.rootWindow, id.sessionDisposed);

            MivaFen.NetCore.Type1FontMetrics osSession = new MivaFen.NetCore.Type1FontMetrics();
            osSession.FontName = fiWorkspace;

            int instanceDefine;
            // Fixed pitch depends on a masked bit test of nextWrapper combined with whether
            // managerEnabled and idAvailable differ; both must hold for the first looked-up value.
            if ((id.nextWrapper & PaneManagerContextEditor.SaveLine(1391210)) != PaneManagerContextEditor.SaveLine(1391214) && id.managerEnabled != id.idAvailable)
            {
                instanceDefine = PaneManagerContextEditor.SaveLine(1391218);
            }
            else
            {
                instanceDefine = PaneManagerContextEditor.SaveLine(1391222);
            }

            osSession.IsFixedPitch = instanceDefine != 0;
            osSession.Ascender = id.addressAvailable;

            osSession.CapHeight = extension.activeMessage;
            osSession.Descender = extension.messageCollection;

            // The box holds the pitch-dependent entry, the negated descender plus an offset, then
            // idAvailable and the ascender each plus an offset; for messageCollection 200 the
            // second entry is -(200 + offset).
            double[] index = new double[PaneManagerContextEditor.SaveLine(1391226)];
            index[PaneManagerContextEditor.SaveLine(1391230)] = osSession.IsFixedPitch ? PaneManagerContextEditor.SaveLine(1391238) : PaneManagerContextEditor.SaveLine(1391234);
            index[PaneManagerContextEditor.SaveLine(1391242)] = -(extension.messageCollection + PaneManagerContextEditor.SaveLine(1391246));
            index[PaneManagerContextEditor.SaveLine(1391250)] = id.idAvailable + PaneManagerContextEditor.SaveLine(1391254);
            index[PaneManagerContextEditor.SaveLine(1391258)] = id.addressAvailable + PaneManagerContextEditor.SaveLine(1391262);
            osSession.FontBBox = index;
            osSession.ItalicAngle = extension.activeManager / PaneManagerContextEditor.ReplaceComponent(1391266);
            osSession.StdVW = PaneManagerContextEditor.AttachDrive(1391270);
            osSession.XHeight = extension.lastPropStore;
            osSession.FirstChar = id.rootWindow;
            osSession.LastChar = id.sessionDisposed;

            double defaultWidth = PaneManagerContextEditor.AttachDrive(1391278);
            // Width slots are relative to the first code: with rootWindow 32, Widths[32] gets
            // scWorkspace[0].
            for (int handlerOn = id.rootWindow; (handlerOn > id.sessionDisposed ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391294); handlerOn += PaneManagerContextEditor.SaveLine(1391290))
            {
                osSession.Widths[handlerOn] = scWorkspace[handlerOn - id.rootWindow];
                // SpaceWidth keeps the looked-up default unless the looked-up code lies within the
                // stored range.
                if (handlerOn == PaneManagerContextEditor.SaveLine(1391286))
                {
                    defaultWidth = scWorkspace[handlerOn - id.rootWindow];
                }
            }

            osSession.SpaceWidth = defaultWidth;
    
            return osSession;
        }

        private ComponentHelper PreferenceData(ReferenceSerializer reader)
        {
            // Fields are read strictly in stream order; moving or dropping one read shifts every
            // later field and corrupts the offsets NavigateXmlFile seeks to.
            ComponentHelper returnValue = new ComponentHelper();
            returnValue.lineAvailable = reader.RebuildAddin();
            returnValue.managerInitialized = reader.AttachDrive();
            // The byte count of this array comes from a lookup, so a wrong count misaligns every
            // later field.
            returnValue.activeMessage = reader.RemoveProcess(PaneManagerContextEditor.SaveLine(1391298));
            returnValue.lastPropStore = reader.RebuildAddin();
            returnValue.childVariable = reader.RebuildAddin();
            returnValue.messageCollection = reader.RebuildAddin();
            returnValue.activeManager = reader.RebuildAddin();
            returnValue.addressAvailable = reader.RebuildAddin();
            returnValue.lockMap = reader.RebuildAddin();
            returnValue.rootUri = reader.RebuildAddin();
            returnValue.currentName = (byte)reader.ToggleDatabase();
            returnValue.categoryEnabled = (byte)reader.ToggleDatabase();
            returnValue.childAddress = (byte)reader.ToggleDatabase();
            returnValue.logHeader = reader.RebuildAddin();
            returnValue.sessionEnabled = (byte)reader.ToggleDatabase();
            returnValue.dataHeader = reader.RebuildAddin();
            returnValue.categorySet = reader.RebuildAddin();
            returnValue.nextWrapper = (byte)reader.ToggleDatabase();
            returnValue.managerEnabled = reader.RebuildAddin();
            returnValue.idAvailable = reader.RebuildAddin();
            returnValue.rootWindow = (byte)reader.ToggleDatabase();
            returnValue.sessionDisposed = (byte)reader.ToggleDatabase();
            returnValue.firstPath = (byte)reader.ToggleDatabase();
            returnValue.lineHeader = (byte)reader.ToggleDatabase();
            returnValue.reasonPosition = reader.RebuildAddin();
            returnValue.nameCount = reader.AttachDrive();
            returnValue.currentCategory = reader.AttachDrive();
            returnValue.currentSyncObject = reader.AttachDrive();
            returnValue.pathCount = reader.AttachDrive();
            returnValue.windowSet = reader.RebuildAddin();
            returnValue.captionCache = reader.AttachDrive();
            returnValue.lastUrl = reader.AttachDrive();
            returnValue.childContainer = reader.AttachDrive();
            returnValue.keywordsLength = reader.AttachDrive();
            returnValue.generatorSet = reader.AttachDrive();
            returnValue.nextVariable = reader.AttachDrive();
            return returnValue;
        }

        private ImageLayout ClearLine(ReferenceSerializer reader, long schemaComponent)
        {
            // Seeks to the offset held in the header field captionCache, so this block is read
            // independently of where the header ended.
            reader.EditConfig.Seek(schemaComponent, (SeekOrigin)PaneManagerContextEditor.SaveLine(1391302));
            ImageLayout returnValue = new ImageLayout();
            returnValue.lineAvailable = reader.RebuildAddin();
            returnValue.managerInitialized = reader.RemoveProcess(PaneManagerContextEditor.SaveLine(1391306));
            returnValue.activeMessage = reader.RebuildAddin();
            returnValue.lastPropStore = reader.RebuildAddin();
            returnValue.childVariable = reader.RebuildAddin();
            returnValue.messageCollection = reader.RebuildAddin();
            // From here the block switches from RebuildAddin to SaveLine reads; each reader call
            // must match the stored field's size.
            returnValue.activeManager = reader.SaveLine();
            returnValue.addressAvailable = reader.SaveLine();
            returnValue.lockMap = reader.SaveLine();
            returnValue.rootUri = reader.SaveLine();
            returnValue.currentName = reader.SaveLine();
            returnValue.categoryEnabled = reader.SaveLine();
            returnValue.childAddress = reader.SaveLine();

            return returnValue;
        }

        private string UpdateRoot(ReferenceSerializer reader, long schemaComponent)
        {
            reader.EditConfig.Seek(schemaComponent, (SeekOrigin)PaneManagerContextEditor.SaveLine(1391310));
            // The name is read as a fixed-size block and cut at the first terminator byte.
            byte[] array = reader.RemoveProcess(PaneManagerContextEditor.SaveLine(1391314));

            int nameLength;
            // If no terminator appears before the looked-up limit, nameLength ends at that limit
            // and the whole scanned span is decoded.
            for (nameLength = PaneManagerContextEditor.SaveLine(1391318); nameLength < PaneManagerContextEditor.SaveLine(1391330); nameLength += PaneManagerContextEditor.SaveLine(1391326))
            {
                if (array[nameLength] == PaneManagerContextEditor.SaveLine(1391322))
                {
                    break;
                }
            }

            string returnValue = TreeNodeQueue.AddAssembly.PublishReference(array, PaneManagerContextEditor.SaveLine(1391334), nameLength);

            return returnValue;
        }

        private int[] EditMap(ReferenceSerializer reader, long schemaComponent, byte genericManager, byte enabledValue)
        {
            // Sized from the code span: with genericManager 32 and enabledValue 34 the difference
            // is 2, to which a looked-up count is added.
            int[] returnValue = new int[enabledValue - genericManager + PaneManagerContextEditor.SaveLine(1391338)];

            reader.EditConfig.Seek(schemaComponent, (SeekOrigin)PaneManagerContextEditor.SaveLine(1391342));
            for (int urlDescription = PaneManagerContextEditor.SaveLine(1391346); urlDescription < returnValue.Length; urlDescription += PaneManagerContextEditor.SaveLine(1391350))
            {
                // One value per slot, read one after another from the offset in lastUrl.
                returnValue[urlDescription] = reader.RebuildAddin();
            }

            return returnValue;
        }
    }
}
