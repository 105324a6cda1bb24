/*
 * Builds and merges ComponentContext objects, where each object is a counted array of
 * ReferenceLoader entries. DeploySelection counts the entries of a Resource's optionsMap that
 * Resource.UnregisterIcon resolves and a mask test accepts. OrderVector sizes an array with that
 * count and fills it from the same entries. DisposeView concatenates such contexts into one.
 * RebuildPackage parses a record header from a byte buffer at a given offset, with bit fields in a
 * ushort selecting built-in or stream-read EditorCollection entries. It gathers and merges the
 * contexts, sizes scratch buffers, and hands the rest of the record to PublishAddin, storing the
 * result on the Resource.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.Inspector {
    partial class ComponentContext {
        /// <summary>
        /// reasonMap is the number of entries and childGenerator holds them; ToggleSolution sets
        /// both to the same size.
        /// </summary>
        internal int reasonMap;
        internal ReferenceLoader[] childGenerator;

        public ComponentContext() { }

        internal static ComponentContext ToggleSolution(AddinCollection reasonMap, int childGenerator) {
            ComponentContext state = new ComponentContext();

            // The AddinCollection argument is not used in this body; the array starts with null
            // entries.
            state.childGenerator = new ReferenceLoader[childGenerator];
            state.reasonMap = childGenerator;

            return state;
        }

        internal static ReferenceLoader OpenResource(ComponentContext reasonMap, uint childGenerator) {
            // Null-tolerant for the context only; an index past the array raises
            // IndexOutOfRangeException.
            return ((reasonMap == null) ? null : reasonMap.childGenerator[childGenerator]);
        }

        /// <summary>
        /// Scans the first outputMap entries of optionsMap and counts those that resolve to a
        /// non-null Resource passing the mask test on its childGenerator.
        /// </summary>
        internal static int DeploySelection(AddinCollection reasonMap, Resource childGenerator) {
            Resource zstd = null;
            int captionSize = AssemblyTypePageScope.ToggleSolution(1636271);

            for (int i = AssemblyTypePageScope.ToggleSolution(1636275); i < childGenerator.outputMap; i += AssemblyTypePageScope.ToggleSolution(1636295)) {
                zstd = Resource.UnregisterIcon(reasonMap, childGenerator.optionsMap[i]);
                // This test must stay identical to the one in OrderVector, which sizes its array
                // from this count and would index past it otherwise.
                if ((zstd != null) && ((zstd.childGenerator & AssemblyTypePageScope.ToggleSolution(1636279)) == AssemblyTypePageScope.ToggleSolution(1636283))) {
                    captionSize += AssemblyTypePageScope.ToggleSolution(1636291);
                }
            }

            return captionSize;
        }

        internal static ComponentContext[] OrderVector(AddinCollection reasonMap, Resource childGenerator) {
            Resource zstd = null;
            int captionSize = DeploySelection(reasonMap, childGenerator);
            ComponentContext[] captions = new ComponentContext[captionSize];
            int idx = AssemblyTypePageScope.ToggleSolution(1636299);

            for (int i = AssemblyTypePageScope.ToggleSolution(1636303); i < childGenerator.outputMap; i += AssemblyTypePageScope.ToggleSolution(1636323)) {
                zstd = Resource.UnregisterIcon(reasonMap, childGenerator.optionsMap[i]);
                if ((zstd != null) && ((zstd.childGenerator & AssemblyTypePageScope.ToggleSolution(1636307)) == AssemblyTypePageScope.ToggleSolution(1636311))) {
                    // The accepted Resource's lastUri must hold a ComponentContext, or the cast
                    // throws InvalidCastException.
                    captions[idx] = (ComponentContext)zstd.lastUri;
                    idx += AssemblyTypePageScope.ToggleSolution(1636319);
                }
            }

            return captions;
        }

        /// <summary>
        /// Sums the entry counts of the first childGenerator contexts, allocates one context of
        /// that size, and copies every entry across in order.
        /// </summary>
        internal static ComponentContext DisposeView(AddinCollection reasonMap, int childGenerator, ComponentContext[] propStoreAvailable) {
            ComponentContext nLenCodesCtx = null;
            int totalRL = AssemblyTypePageScope.ToggleSolution(1636327);

            for (int i = AssemblyTypePageScope.ToggleSolution(1636331); i < childGenerator; i += AssemblyTypePageScope.ToggleSolution(1636335)) totalRL += propStoreAvailable[i].reasonMap;
            nLenCodesCtx = ToggleSolution(reasonMap, totalRL);
            // ToggleSolution returns a new object in the code shown, so this branch is always
            // taken.
            if (nLenCodesCtx != null) {
                for (int i = AssemblyTypePageScope.ToggleSolution(1636343), k = AssemblyTypePageScope.ToggleSolution(1636339); i < childGenerator; i += AssemblyTypePageScope.ToggleSolution(1636359)) {
                    // k is not reset per source context, so the entries of each context follow on
                    // directly after the previous one's.
                    for (int j = AssemblyTypePageScope.ToggleSolution(1636347); j < propStoreAvailable[i].reasonMap; j += AssemblyTypePageScope.ToggleSolution(1636355), k += AssemblyTypePageScope.ToggleSolution(1636351)) {
                        nLenCodesCtx.childGenerator[k] = propStoreAvailable[i].childGenerator[j];
                    }
                }
            }
            return nLenCodesCtx;
        }

        /// <summary>
        /// The Resource's previousId serves as the record length: every bounds check compares bytes
        /// consumed since the offset previousId against it, and the final call receives whatever
        /// remains.
        /// </summary>
        internal static int RebuildPackage(AddinCollection reasonMap, Resource childGenerator, byte[] propStoreAvailable, int previousId) {
            DriveEventArgs next_option = new DriveEventArgs();
            int inCode = previousId;
            byte[] firstFastCode = null;
            byte[] comment = null;
            int count = AssemblyTypePageScope.ToggleSolution(1636731);
            BitmapLoader tmpState = null;

            if(childGenerator.previousId < AssemblyTypePageScope.ToggleSolution(1636735)) {
                return AssemblyTypePageScope.ToggleSolution(1636739);
            }

            // One ushort at the record start carries every flag and selector decoded below.
            ushort option = (ushort) PluginStream.ToggleSolution(propStoreAvailable, previousId);
            next_option.reasonMap = ((option & AssemblyTypePageScope.ToggleSolution(1636743)) > AssemblyTypePageScope.ToggleSolution(1636747));
            next_option.childGenerator = (((option >> AssemblyTypePageScope.ToggleSolution(1636751)) & AssemblyTypePageScope.ToggleSolution(1636755)) > AssemblyTypePageScope.ToggleSolution(1636759));
            next_option.userDataAvailable = ((option >> AssemblyTypePageScope.ToggleSolution(1636763)) & AssemblyTypePageScope.ToggleSolution(1636767));
            next_option.wrapperAvailable = (((option >> AssemblyTypePageScope.ToggleSolution(1636771)) & AssemblyTypePageScope.ToggleSolution(1636775)) > AssemblyTypePageScope.ToggleSolution(1636779));
            next_option.lastUri = null;
            next_option.cancelPosition = null;
            next_option.managerSet = null;
            next_option.pathCollection = null;

            if(next_option.reasonMap) {
                // Selector values 0 and 1 pick built-in EditorCollection entries, 3 reads one
                // through OpenVector, and any other value ends parsing with an error value.
                switch((option & AssemblyTypePageScope.ToggleSolution(1636783)) >> AssemblyTypePageScope.ToggleSolution(1636787)) {
                    case 0:
                        next_option.lastUri = EditorCollection.ListDirectory(EditorCollection.cancelPosition);
                        break;
                    case 1:
                        next_option.lastUri = EditorCollection.ListDirectory(EditorCollection.pathCollection);
                        break;
                    case 3:
                        tmpState = EditorCollection.OpenVector(reasonMap, childGenerator, count);
                        if (tmpState == null) {
                            return AssemblyTypePageScope.ToggleSolution(1636791);
                        }
                        next_option.lastUri = EditorCollection.ListDirectory(tmpState);
                        // count indexes successive OpenVector reads, so the order of these four
                        // steps fixes which stored entry each field receives.
                        count += AssemblyTypePageScope.ToggleSolution(1636795);
                        break;
                    default:
                        return AssemblyTypePageScope.ToggleSolution(1636799);
                }

                switch((option & AssemblyTypePageScope.ToggleSolution(1636803)) >> AssemblyTypePageScope.ToggleSolution(1636807)) {
                    case 0:
                        next_option.cancelPosition = EditorCollection.ListDirectory(EditorCollection.previousId);
                        break;
                    case 1:
                        next_option.cancelPosition = EditorCollection.ListDirectory(EditorCollection.optionsMap);
                        break;
                    case 3:
                        tmpState = EditorCollection.OpenVector(reasonMap, childGenerator, count);
                        if (tmpState == null) {
                            return AssemblyTypePageScope.ToggleSolution(1636811);
                        }
                        next_option.cancelPosition = EditorCollection.ListDirectory(tmpState);
                        count += AssemblyTypePageScope.ToggleSolution(1636815);
                        break;
                    default:
                        return AssemblyTypePageScope.ToggleSolution(1636819);
                }
                // A set bit reads this entry through OpenVector; a clear bit uses the shared
                // default EditorCollection.childGenerator.
                if ((option & AssemblyTypePageScope.ToggleSolution(1636823)) > AssemblyTypePageScope.ToggleSolution(1636827)) {
                    tmpState = EditorCollection.OpenVector(reasonMap, childGenerator, count);
                    if (tmpState == null) {
                        return AssemblyTypePageScope.ToggleSolution(1636831);
                    }
                    next_option.managerSet = EditorCollection.ListDirectory(tmpState);
                    count += AssemblyTypePageScope.ToggleSolution(1636835);
                } else {
                    next_option.managerSet = EditorCollection.ListDirectory(EditorCollection.childGenerator);
                }
                if ((option & AssemblyTypePageScope.ToggleSolution(1636839)) > AssemblyTypePageScope.ToggleSolution(1636843)) {
                    tmpState = EditorCollection.OpenVector(reasonMap, childGenerator, count);
                    if (tmpState == null) {
                        return AssemblyTypePageScope.ToggleSolution(1636847);
                    }
                    next_option.pathCollection = EditorCollection.ListDirectory(tmpState);
                    count += AssemblyTypePageScope.ToggleSolution(1636851);
                } else {
                    next_option.pathCollection = EditorCollection.ListDirectory(EditorCollection.childGenerator);
                }
            }

            // The copy length depends on the reasonMap flag and, when it is clear, on whether
            // userDataAvailable is zero.
            int sMode = ((next_option.reasonMap) ? AssemblyTypePageScope.ToggleSolution(1636863) : ((next_option.userDataAvailable == 0) ? AssemblyTypePageScope.ToggleSolution(1636859) : AssemblyTypePageScope.ToggleSolution(1636855)));

            System.Buffer.BlockCopy(propStoreAvailable, previousId + AssemblyTypePageScope.ToggleSolution(1636867), next_option.wrapperSet, AssemblyTypePageScope.ToggleSolution(1636871), sMode);
            // inCode now points just past the header bytes and the sMode bytes copied into
            // wrapperSet.
            inCode = previousId + AssemblyTypePageScope.ToggleSolution(1636875) + sMode;

            // firstGenerator is filled from the record only when both flags are set; otherwise it
            // is cleared, so stale contents from an earlier record never remain.
            if ((next_option.childGenerator) && (next_option.wrapperAvailable != false)){
                if (inCode - previousId + AssemblyTypePageScope.ToggleSolution(1636887) > childGenerator.previousId) {
                    return AssemblyTypePageScope.ToggleSolution(1636891);
                }

                System.Buffer.BlockCopy(propStoreAvailable, inCode, next_option.firstGenerator, AssemblyTypePageScope.ToggleSolution(1636895), AssemblyTypePageScope.ToggleSolution(1636899));
                inCode += AssemblyTypePageScope.ToggleSolution(1636903);
            } else {
                System.Array.Clear(next_option.firstGenerator, AssemblyTypePageScope.ToggleSolution(1636907), AssemblyTypePageScope.ToggleSolution(1636911));
            }

            // Confirms the two fixed-width values read next still lie within the record.
            if (inCode - previousId + AssemblyTypePageScope.ToggleSolution(1636915) > childGenerator.previousId) {
                return AssemblyTypePageScope.ToggleSolution(1636919);
            }

            next_option.optionsMap = (uint)PluginStream.PrintDrive(propStoreAvailable, inCode);
            next_option.outputMap = (uint)PluginStream.PrintDrive(propStoreAvailable, inCode + AssemblyTypePageScope.ToggleSolution(1636923));
            inCode += AssemblyTypePageScope.ToggleSolution(1636927);

            // The gathered contexts are merged into one, whose entry count becomes
            // propStoreAvailable; without any, a fixed value is used instead.
            int captionSize = DeploySelection(reasonMap, childGenerator);
            ComponentContext[] captions = null;

            next_option.previousId = null;

            if (captionSize > AssemblyTypePageScope.ToggleSolution(1636931)) {
                captions = OrderVector(reasonMap, childGenerator);
                next_option.previousId = DisposeView(reasonMap, captionSize, captions);
            }

            if (next_option.previousId != null) {
                next_option.propStoreAvailable = next_option.previousId.reasonMap;
            } else {
                next_option.propStoreAvailable = AssemblyTypePageScope.ToggleSolution(1636935);
            }

            if (next_option.reasonMap) {
                // Buffer sizes depend on userDataAvailable, and on wrapperAvailable for the second
                // buffer; both stay null when reasonMap is clear.
                int mode = ((next_option.userDataAvailable == 0) ? AssemblyTypePageScope.ToggleSolution(1636955) : ((next_option.userDataAvailable == AssemblyTypePageScope.ToggleSolution(1636943)) ? AssemblyTypePageScope.ToggleSolution(1636951) : AssemblyTypePageScope.ToggleSolution(1636947)));
                firstFastCode = new byte[mode];

                if (next_option.childGenerator) {
                    mode = (next_option.wrapperAvailable ? AssemblyTypePageScope.ToggleSolution(1636963) : AssemblyTypePageScope.ToggleSolution(1636959));
                    comment = new byte[mode];
                }
            }
            // The remaining length is the record length minus the bytes consumed here.
            childGenerator.lastUri = PublishAddin(reasonMap, childGenerator, next_option, propStoreAvailable, inCode, (int)(childGenerator.previousId - (inCode - previousId)), firstFastCode, comment);

            // Success is judged only by whether a non-null result was stored on the Resource.
            return (childGenerator.lastUri != null ? AssemblyTypePageScope.ToggleSolution(1636971) : AssemblyTypePageScope.ToggleSolution(1636967));
        }
    }
}
