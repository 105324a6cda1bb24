/*
 * Decodes a block from a byte buffer and turns it into a ConnectionSet of ReferenceLoader tables.
 * ToggleSolution reads a short header into a DockingPaneResolver, sizes an optional code buffer,
 * and calls PrintDrive with the rest of the data. PrintDrive fills a ConfigEventArgs, then decodes
 * into one shared ReferenceLoader through ClientSettings.EditPage or
 * AddinConverter.ClearAssistant, chosen by a header flag. FormatPackage then builds one table per
 * item from that loader. DeploySelection parses a longer block header into ComponentSettings and
 * hands it to OpenResource.
 */
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Inspector {
    class PaneEditor {
        internal static ConnectionSet FormatPackage(AddinCollection reasonMap, DockingPaneResolver childGenerator, ReferenceLoader propStoreAvailable) {
            // The item count is the header's previousId plus a fixed value; every item gets a
            // table of intSize by levels built by ReferenceLoader.OrderVector.
            uint numItems = childGenerator.previousId + (uint)AssemblyTypePageScope.ToggleSolution(1627153);
            uint intSize = childGenerator.childGenerator;
            uint levels = childGenerator.propStoreAvailable;
            ConnectionSet codeSet = new ConnectionSet();

            codeSet.childGenerator = new ReferenceLoader[numItems];
            codeSet.reasonMap = (int)numItems;
            codeSet.propStoreAvailable = (int)intSize;
            codeSet.previousId = (int)levels;
            for (int i = AssemblyTypePageScope.ToggleSolution(1627157); i < numItems; i += AssemblyTypePageScope.ToggleSolution(1627169)) {
                codeSet.childGenerator[i] = ReferenceLoader.OrderVector(reasonMap, (int)intSize, (int)levels);
                // Each item reads the shared loader at offset -i times intSize, so successive
                // items step by intSize per item; the returned status is not checked.
                int rePackage = ReferenceLoader.RebuildPackage(reasonMap, codeSet.childGenerator[i], propStoreAvailable, -i * (int)intSize, AssemblyTypePageScope.ToggleSolution(1627161), (ComponentManager)AssemblyTypePageScope.ToggleSolution(1627165));
            }

            return codeSet;
        }

        public PaneEditor() { }

        internal static ConnectionSet PrintDrive(AddinCollection reasonMap, Resource childGenerator, DockingPaneResolver propStoreAvailable, byte[] previousId, int outputMap, int optionsMap, byte[] lastUri) {
            ConnectionSet codeSet = null;
            ConfigEventArgs pStream = new ConfigEventArgs();
            // The shared loader spans childGenerator times the item count, so each item of
            // FormatPackage owns a childGenerator-wide slice.
            ReferenceLoader pair = ReferenceLoader.OrderVector(reasonMap, (int)propStoreAvailable.childGenerator * ((int)propStoreAvailable.previousId + AssemblyTypePageScope.ToggleSolution(1627173)), (int)propStoreAvailable.propStoreAvailable);

            pStream.reasonMap = propStoreAvailable.reasonMap;
            pStream.childGenerator = propStoreAvailable.outputMap;
            pStream.propStoreAvailable = (AssemblyTypePageScope.ToggleSolution(1627177) != 0);
            pStream.previousId = (AssemblyTypePageScope.ToggleSolution(1627181) != 0);
            // Fixed positions of outputMap get the header's childGenerator and fixed byte values
            // before decoding starts.
            pStream.outputMap[AssemblyTypePageScope.ToggleSolution(1627185)] = (byte)propStoreAvailable.childGenerator;
            pStream.outputMap[AssemblyTypePageScope.ToggleSolution(1627189)] = (byte)AssemblyTypePageScope.ToggleSolution(1627193);
            pStream.outputMap[AssemblyTypePageScope.ToggleSolution(1627197)] = (byte)AssemblyTypePageScope.ToggleSolution(1627201);
            pStream.outputMap[AssemblyTypePageScope.ToggleSolution(1627205)] = (byte)AssemblyTypePageScope.ToggleSolution(1627209);
            pStream.outputMap[AssemblyTypePageScope.ToggleSolution(1627213)] = (byte)AssemblyTypePageScope.ToggleSolution(1627217);
            pStream.outputMap[AssemblyTypePageScope.ToggleSolution(1627221)] = (byte)AssemblyTypePageScope.ToggleSolution(1627225);
            pStream.outputMap[AssemblyTypePageScope.ToggleSolution(1627229)] = (byte)AssemblyTypePageScope.ToggleSolution(1627233);
            pStream.outputMap[AssemblyTypePageScope.ToggleSolution(1627237)] = (byte)AssemblyTypePageScope.ToggleSolution(1627241);
            // The header's reasonMap flag picks the decoder; the ClearAssistant path first wraps
            // the data and offset with ReferenceEventArgs.ToggleSolution and also receives
            // lastUri.
            if (propStoreAvailable.reasonMap) {
                int inflate = ClientSettings.EditPage(reasonMap, childGenerator, pStream, previousId, outputMap, optionsMap, pair);
            } else {
                ConnectionCollection allBits = ReferenceEventArgs.ToggleSolution(previousId, outputMap);
                int inflate = AddinConverter.ClearAssistant(reasonMap, childGenerator, pStream, allBits, pair, lastUri);
            }

            codeSet = FormatPackage(reasonMap, propStoreAvailable, pair);
            return codeSet;
        }

        internal static int ToggleSolution(AddinCollection reasonMap, Resource childGenerator, byte[] propStoreAvailable) {
            DockingPaneResolver childEntry = new DockingPaneResolver();
            byte[] code = null;
            int offset = AssemblyTypePageScope.ToggleSolution(1627245);

            // The Resource's previousId is the data length, and a block shorter than the header
            // throws ConfigList naming the Resource's reasonMap.
            if (childGenerator.previousId < AssemblyTypePageScope.ToggleSolution(1627249)) {
                throw new ConfigList(String.Format(VectorTypePageScope.PrintDrive(475495), childGenerator.reasonMap));
            }

            // One header byte carries a flag and a field selecting the code buffer size; two more
            // bytes and a value read by PluginStream.PrintDrive follow.
            byte max_ht = propStoreAvailable[AssemblyTypePageScope.ToggleSolution(1627253)];

            childEntry.reasonMap = ((max_ht & AssemblyTypePageScope.ToggleSolution(1627257)) > AssemblyTypePageScope.ToggleSolution(1627261));
            childEntry.outputMap = (max_ht & AssemblyTypePageScope.ToggleSolution(1627265)) >> AssemblyTypePageScope.ToggleSolution(1627269);
            childEntry.childGenerator = propStoreAvailable[AssemblyTypePageScope.ToggleSolution(1627273)];
            childEntry.propStoreAvailable = propStoreAvailable[AssemblyTypePageScope.ToggleSolution(1627277)];
            childEntry.previousId = (uint)PluginStream.PrintDrive(propStoreAvailable, AssemblyTypePageScope.ToggleSolution(1627281));
            offset += AssemblyTypePageScope.ToggleSolution(1627285);

            // The code buffer exists only when the flag is set, sized by
            // AddinConverter.FormatPackage from the header field.
            if (childEntry.reasonMap != false) {
                int size = AddinConverter.FormatPackage(childEntry.outputMap);
                code = new byte[size];
            }

            // The rest of the data after the header goes to PrintDrive, and the resulting
            // ConnectionSet is stored on the Resource, whose nullness sets the returned status.
            childGenerator.lastUri = PrintDrive(reasonMap, childGenerator, childEntry, propStoreAvailable, offset, (int)(childGenerator.previousId - offset), code);

            return (childGenerator.lastUri != null ? AssemblyTypePageScope.ToggleSolution(1627297) : AssemblyTypePageScope.ToggleSolution(1627293));
        }

        internal static int OpenResource(AddinCollection reasonMap, Resource childGenerator, ComponentSettings propStoreAvailable, byte[] previousId, int outputMap, int optionsMap, ReferenceLoader lastUri, byte[] cancelPosition) {
            // Ignores every argument and returns a fixed value, so DeploySelection returns that
            // value whenever it reaches its end.
            return AssemblyTypePageScope.ToggleSolution(1627301);
        }

        internal static int DeploySelection(AddinCollection reasonMap, Resource childGenerator, byte[] propStoreAvailable, int previousId) {
            int offset = previousId;
            MemoryContext maxLoc = new MemoryContext();
            ComponentSettings blockHeader = new ComponentSettings();
            ReferenceLoader litlen = null;
            byte[] literal = null;

            // Each length check precedes the reads it guards and throws ConfigList with the same
            // message when the data is too short.
            if (childGenerator.previousId < AssemblyTypePageScope.ToggleSolution(1627305)) {
                throw new ConfigList(String.Format(VectorTypePageScope.PrintDrive(475495), childGenerator.reasonMap));
            }

            // Resource.ReduceStub fills maxLoc from the leading bytes; maxLoc's two values later
            // size the litlen table.
            Resource.ReduceStub(maxLoc, propStoreAvailable, previousId);
            offset += AssemblyTypePageScope.ToggleSolution(1627309);

            if (childGenerator.previousId < AssemblyTypePageScope.ToggleSolution(1627313)) {
                throw new ConfigList(String.Format(VectorTypePageScope.PrintDrive(475495), childGenerator.reasonMap));
            }

            // One flag byte is split by masks and shifts into two booleans, a size selector, a
            // ComponentManager value and another boolean.
            blockHeader.reasonMap = propStoreAvailable[offset];
            blockHeader.cancelPosition = ((blockHeader.reasonMap & AssemblyTypePageScope.ToggleSolution(1627317)) > AssemblyTypePageScope.ToggleSolution(1627321));
            blockHeader.managerSet = (blockHeader.reasonMap & AssemblyTypePageScope.ToggleSolution(1627325)) >> AssemblyTypePageScope.ToggleSolution(1627329);
            blockHeader.pathCollection = ((blockHeader.reasonMap & AssemblyTypePageScope.ToggleSolution(1627333)) >> AssemblyTypePageScope.ToggleSolution(1627337) > AssemblyTypePageScope.ToggleSolution(1627341));
            blockHeader.userDataAvailable = (ComponentManager)((blockHeader.reasonMap & AssemblyTypePageScope.ToggleSolution(1627345)) >> AssemblyTypePageScope.ToggleSolution(1627349));
            blockHeader.wrapperSet = ((blockHeader.reasonMap & AssemblyTypePageScope.ToggleSolution(1627353)) >> AssemblyTypePageScope.ToggleSolution(1627357) > AssemblyTypePageScope.ToggleSolution(1627361));
            offset += AssemblyTypePageScope.ToggleSolution(1627365);

            if (childGenerator.previousId - offset < AssemblyTypePageScope.ToggleSolution(1627369)) {
                throw new ConfigList(String.Format(VectorTypePageScope.PrintDrive(475495), childGenerator.reasonMap));
            }

            // Four values are read through PluginStream.PrintDrive and then two through
            // PluginStream.ToggleSolution, with offset advanced past each group.
            blockHeader.childGenerator = (uint)PluginStream.PrintDrive(propStoreAvailable, offset);
            blockHeader.propStoreAvailable = (uint)PluginStream.PrintDrive(propStoreAvailable, offset + AssemblyTypePageScope.ToggleSolution(1627373));
            blockHeader.previousId = PluginStream.PrintDrive(propStoreAvailable, offset + AssemblyTypePageScope.ToggleSolution(1627377));
            blockHeader.outputMap = PluginStream.PrintDrive(propStoreAvailable, offset + AssemblyTypePageScope.ToggleSolution(1627381));
            offset += AssemblyTypePageScope.ToggleSolution(1627385);


            if (childGenerator.previousId - offset < AssemblyTypePageScope.ToggleSolution(1627389)) {
                throw new ConfigList(String.Format(VectorTypePageScope.PrintDrive(475495), childGenerator.reasonMap));
            }

            blockHeader.optionsMap = (uint)PluginStream.ToggleSolution(propStoreAvailable, offset);
            blockHeader.lastUri = (uint)PluginStream.ToggleSolution(propStoreAvailable, offset + AssemblyTypePageScope.ToggleSolution(1627393));
            offset += AssemblyTypePageScope.ToggleSolution(1627397);

            // The literal buffer exists only when the flag is set, sized from managerSet the same
            // way ToggleSolution sizes its code buffer.
            if (blockHeader.cancelPosition != false) {
                int size = AddinConverter.FormatPackage(blockHeader.managerSet);
                literal = new byte[size];
            }
            litlen = ReferenceLoader.OrderVector(reasonMap, maxLoc.reasonMap, maxLoc.childGenerator);

            // OpenResource receives the bytes after the header with their remaining length, plus
            // the litlen table and the optional literal buffer.
            int inflate = OpenResource(reasonMap, childGenerator, blockHeader, propStoreAvailable, offset, (int)(childGenerator.previousId - offset), litlen, literal);

            return inflate;
        }
    }
}
