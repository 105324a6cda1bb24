/*
 * Builds and parses byte records for the surrounding editor, using the shared state kp, kq, ks, ko
 * and ku. The writer methods size a record, call SaveMenu when kp.rootUri is smaller than that
 * size, fill kp.lockMap, and pass it to an AddinTreeContextEditor's currentName, which must report
 * exactly that many bytes. The parser methods take a byte array and a remaining length, check the
 * length, read fields, and report problems through VectorTypeContextEditor.lastPropStore.
 * SaveEmulator and ProcessControl handle the same per-entry field order in opposite directions,
 * and UnregisterWindow stores the kp.activeMessage position that CloseSolution later uses.
 */
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using System;

namespace MivaFen.Inspector
{
    internal partial class ConfigFactoryContextEditor : SolutionDesignerContextEditor, LineScopeContextEditor, ProjectOptionsContextEditor
    {
        #region Private Methods

        private bool BatchBuildNetwork(AddinTreeContextEditor lineAvailable, VectorTypeContextEditor managerInitialized)
        {
            // a is the total record size. Its variable part comes from idAvailable for entry ku,
            // and it is used for the capacity check, the second field and the final write length.
            uint a = (uint)PaneManagerContextEditor.SaveLine(2711985) + idAvailable(ku, (uint)PaneManagerContextEditor.SaveLine(2711989));

            // SaveMenu must run before kp.lockMap is read into b, so that b is whatever array
            // SaveMenu leaves behind when the record does not fit kp.rootUri.
            if (a > kp.rootUri)
            {
                SaveMenu(a);
            }

            byte[] b = kp.lockMap;

            // e is the write offset into b. After each field it moves forward by a fixed amount,
            // so the two fields sit back to back.
            int e = PaneManagerContextEditor.SaveLine(2711993);
            AddinTreeContextEditor.managerInitialized(b, e, (uint)PaneManagerContextEditor.SaveLine(2711997), (uint)PaneManagerContextEditor.SaveLine(2712001));
            e += PaneManagerContextEditor.SaveLine(2712005);
            // The second field stores a reduced by a constant rather than a itself, so the stored
            // value leaves out part of the record's own size.
            AddinTreeContextEditor.managerInitialized(b, e, a - (uint)PaneManagerContextEditor.SaveLine(2712009), (uint)PaneManagerContextEditor.SaveLine(2712013));
            e += PaneManagerContextEditor.SaveLine(2712017);
            // m is the byte budget passed by ref to sessionDisposed. It must come back as zero,
            // otherwise the filled part did not exactly match the size promised in a.
            uint m = a - (uint)PaneManagerContextEditor.SaveLine(2712021);

            // A failed fill and an unused budget report the same message. The two cases then
            // differ only in the flag returned.
            if (!sessionDisposed(ku, (uint)PaneManagerContextEditor.SaveLine(2712025), b, e, ref m, managerInitialized))
            {
                managerInitialized.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728240), new object[PaneManagerContextEditor.SaveLine(2712029)]); return PaneManagerContextEditor.SaveLine(2712033) != 0;
            }
            else if (m != 0)
            {
                managerInitialized.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728240), new object[PaneManagerContextEditor.SaveLine(2712037)]); return PaneManagerContextEditor.SaveLine(2712041) != 0;
            }
            else if (lineAvailable.currentName(b, PaneManagerContextEditor.SaveLine(2712045), a, managerInitialized) != a)
            {
                return PaneManagerContextEditor.SaveLine(2712049) != 0;
            }

            return PaneManagerContextEditor.SaveLine(2712053) != 0;
        }

        private bool AddStub(byte[] lineAvailable, uint managerInitialized, VectorTypeContextEditor activeMessage)
        {
            // lineHeader parses from a fixed offset and lowers managerInitialized by ref as it
            // consumes bytes. Leftover bytes after a successful parse are treated as an error,
            // just like a failed parse.
            if (!lineHeader((uint)PaneManagerContextEditor.SaveLine(2712057), lineAvailable, PaneManagerContextEditor.SaveLine(2712061), ref managerInitialized, activeMessage))
            {
                activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728291), new object[PaneManagerContextEditor.SaveLine(2712065)]); return PaneManagerContextEditor.SaveLine(2712069) != 0;
            }
            else if (managerInitialized != 0)
            {
                activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728291), new object[PaneManagerContextEditor.SaveLine(2712073)]); return PaneManagerContextEditor.SaveLine(2712077) != 0;
            }

            // nameCount runs only after the input has been fully consumed without error.
            nameCount();

            return PaneManagerContextEditor.SaveLine(2712081) != 0;
        }

        private bool DetachClient(uint lineAvailable, uint managerInitialized)
        {
            // Forwards both values to rootWindow together with the shared index ku.
            return rootWindow(ku, lineAvailable, managerInitialized);
        }

        private bool ViewPane(uint lineAvailable, AddinTreeContextEditor managerInitialized, VectorTypeContextEditor activeMessage)
        {
            // The base size is computed the same way as in ListControl. The kq.gk test then adds
            // one of two amounts, so ViewPane can size the record before ListControl writes it.
            uint a = (uint)PaneManagerContextEditor.SaveLine(2712085) + idAvailable(ku, lineAvailable);
            uint b = a;
            // The threshold on kq.gk chooses between the small and wide layout. ListControl and
            // SavePage test the same threshold, and all must agree for sizes and offsets to line
            // up.
            a = b + ((kq.gk > (uint)PaneManagerContextEditor.SaveLine(2712089)) ? (uint)PaneManagerContextEditor.SaveLine(2712093) : (uint)PaneManagerContextEditor.SaveLine(2712097));

            if (a > kp.rootUri)
            {
                SaveMenu(a);
            }

            uint c = a;
            // ListControl fills kp.lockMap and returns its own size through c. The write length
            // below still uses a, so the two size formulas must stay consistent.
            ListControl(lineAvailable, kp.lockMap, out c, activeMessage);

            if (managerInitialized.currentName(kp.lockMap, PaneManagerContextEditor.SaveLine(2712101), a, activeMessage) != a)
            {
                return PaneManagerContextEditor.SaveLine(2712105) != 0;
            }

            return PaneManagerContextEditor.SaveLine(2712109) != 0;
        }

        private void ListControl(uint lineAvailable, byte[] managerInitialized, out uint activeMessage, VectorTypeContextEditor lastPropStore)
        {
            // c starts equal to a and is reduced by the bytes written directly here. It becomes
            // the budget left for sessionDisposed.
            uint a = (uint)PaneManagerContextEditor.SaveLine(2712113) + idAvailable(ku, lineAvailable);
            uint c = a;
            int i = PaneManagerContextEditor.SaveLine(2712117);
            AddinTreeContextEditor.managerInitialized(managerInitialized, i, (uint)PaneManagerContextEditor.SaveLine(2712121), (uint)PaneManagerContextEditor.SaveLine(2712125)); i += PaneManagerContextEditor.SaveLine(2712129);

            // When kq.gk is at or below the threshold, lineAvailable is stored as one byte and a
            // is reduced first. When it is above, lineAvailable gets a multi-byte field of fixed
            // width.
            if (kq.gk <= (uint)PaneManagerContextEditor.SaveLine(2712133))
            {
                a -= (uint)PaneManagerContextEditor.SaveLine(2712137);
                AddinTreeContextEditor.managerInitialized(managerInitialized, i, a - (uint)PaneManagerContextEditor.SaveLine(2712141), (uint)PaneManagerContextEditor.SaveLine(2712145)); i += PaneManagerContextEditor.SaveLine(2712149);
                // The cast keeps only the low byte of lineAvailable, so this layout relies on the
                // value fitting in one byte.
                managerInitialized[i] = (byte)lineAvailable; i += PaneManagerContextEditor.SaveLine(2712153);
                c -= (uint)PaneManagerContextEditor.SaveLine(2712157);
            }
            else
            {
                AddinTreeContextEditor.managerInitialized(managerInitialized, i, a - (uint)PaneManagerContextEditor.SaveLine(2712161), (uint)PaneManagerContextEditor.SaveLine(2712165)); i += PaneManagerContextEditor.SaveLine(2712169);
                AddinTreeContextEditor.managerInitialized(managerInitialized, i, lineAvailable, (uint)PaneManagerContextEditor.SaveLine(2712173)); i += PaneManagerContextEditor.SaveLine(2712177);
                c -= (uint)PaneManagerContextEditor.SaveLine(2712181);
            }

            // sessionDisposed fills the rest of the array from offset i within budget c. Its
            // result is not used here, and callers only receive a through the out parameter.
            bool h = sessionDisposed(ku, lineAvailable, managerInitialized, i, ref c, lastPropStore);
            activeMessage = a;
        }

        private uint ExtractSelection()
        {
            // Returns the same value as AttachBitmap. PublishBookmark calls both, so the two
            // products it adds are equal.
            uint a = AttachBitmap();

            return a;
        }

        private bool SavePage(byte[] lineAvailable, uint managerInitialized, VectorTypeContextEditor activeMessage)
        {
            int a = PaneManagerContextEditor.SaveLine(2712185);
            uint b;

            // The index b is stored as one byte or as a wider field read by childVariable. The
            // same kq.gk threshold decides which, and the remaining length is checked before
            // either read so the read stays inside the payload.
            if (kq.gk <= (uint)PaneManagerContextEditor.SaveLine(2712189))
            {
                if (managerInitialized < (uint)PaneManagerContextEditor.SaveLine(2712193))
                {
                    bool c = activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728342), new object[PaneManagerContextEditor.SaveLine(2712197)]); return PaneManagerContextEditor.SaveLine(2712201) != 0;
                }

                b = lineAvailable[a]; a += PaneManagerContextEditor.SaveLine(2712205);
                managerInitialized -= (uint)PaneManagerContextEditor.SaveLine(2712209);
            }
            else
            {
                if (managerInitialized < (uint)PaneManagerContextEditor.SaveLine(2712213))
                {
                    bool c = activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728342), new object[PaneManagerContextEditor.SaveLine(2712217)]); return PaneManagerContextEditor.SaveLine(2712221) != 0;
                }

                b = AddinTreeContextEditor.childVariable(lineAvailable, a);
                a += PaneManagerContextEditor.SaveLine(2712225);
                managerInitialized -= (uint)PaneManagerContextEditor.SaveLine(2712229);
            }

            // b must be strictly below kq.gk. An out-of-range value is reported with both b and
            // kq.gk as message arguments.
            if (b >= kq.gk)
            {
                object[] d = new object[PaneManagerContextEditor.SaveLine(2712233)];
                d[PaneManagerContextEditor.SaveLine(2712237)] = b;
                d[PaneManagerContextEditor.SaveLine(2712241)] = kq.gk;
                bool c = activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728393), d);
                return PaneManagerContextEditor.SaveLine(2712245) != 0;
            }

            // b, the current offset and the reduced length go to lineHeader. As in AddStub, any
            // bytes left after parsing make the record invalid.
            if (!lineHeader(b, lineAvailable, a, ref managerInitialized, activeMessage))
            {
                activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728342), new object[PaneManagerContextEditor.SaveLine(2712249)]); return PaneManagerContextEditor.SaveLine(2712253) != 0;
            }
            else if (managerInitialized != 0)
            {
                bool c = activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728342), new object[PaneManagerContextEditor.SaveLine(2712257)]); return PaneManagerContextEditor.SaveLine(2712261) != 0;
            }

            return PaneManagerContextEditor.SaveLine(2712265) != 0;
        }

        private bool AddMethod(AddinTreeContextEditor lineAvailable, VectorTypeContextEditor managerInitialized)
        {
            uint a;

            // a is the width of the two variable-width fields in each entry. The same threshold
            // choice appears in SaveEmulator, where it is called s.
            if (kq.gk <= (uint)PaneManagerContextEditor.SaveLine(2712269))
            {
                a = (uint)PaneManagerContextEditor.SaveLine(2712273);
            }
            else
            {
                a = (uint)PaneManagerContextEditor.SaveLine(2712277);
            }

            // b is the number of entries written, taken from entry ku's pq plus a constant. The
            // formula for c must match d3 in SaveEmulator, because c is the write length checked
            // below.
            uint b = (uint)PaneManagerContextEditor.SaveLine(2712281) + ks.dataHeader[(int)ku].pq;
            uint c = (uint)PaneManagerContextEditor.SaveLine(2712285) + ((uint)PaneManagerContextEditor.SaveLine(2712289) + (uint)PaneManagerContextEditor.SaveLine(2712293) * a) * b;

            if (c > kp.rootUri)
            {
                SaveMenu(c);
            }

            uint e = (uint)PaneManagerContextEditor.SaveLine(2712297);
            // The out value e receives SaveEmulator's own size, d3, but the capacity check and
            // write use c. These are computed by the same formula.
            SaveEmulator(kp.lockMap, PaneManagerContextEditor.SaveLine(2712301), out e, managerInitialized);

            if (lineAvailable.currentName(kp.lockMap, PaneManagerContextEditor.SaveLine(2712305), c, managerInitialized) != c)
            {
                return PaneManagerContextEditor.SaveLine(2712309) != 0;
            }

            return PaneManagerContextEditor.SaveLine(2712313) != 0;
        }

        private void SaveEmulator(byte[] lineAvailable, int managerInitialized, out uint activeMessage, VectorTypeContextEditor lastPropStore)
        {
            // The record is built from ks.dataHeader[ku]. Its list pr supplies the entries, and
            // its pq sets how many are written.
            IconStackContextEditor a = ks.dataHeader[(int)ku];
            ComponentDictionaryContextEditor g = a.qa[PaneManagerContextEditor.SaveLine(2712317)];
            uint d1 = kq.gk;
            uint d2 = (uint)PaneManagerContextEditor.SaveLine(2712321) + a.pq;
            uint s;

            if (d1 <= (uint)PaneManagerContextEditor.SaveLine(2712325))
            {
                s = (uint)PaneManagerContextEditor.SaveLine(2712329);
            }
            else
            {
                s = (uint)PaneManagerContextEditor.SaveLine(2712333);
            }

            // d3 is the total size. Each loop iteration writes three single bytes, two fields of
            // width s and one fixed-width field, so d3 grows linearly with d2 and the per-entry
            // term includes s.
            uint d3 = (uint)PaneManagerContextEditor.SaveLine(2712337) + ((uint)PaneManagerContextEditor.SaveLine(2712341) + (uint)PaneManagerContextEditor.SaveLine(2712345) * s) * d2;

            AddinTreeContextEditor.managerInitialized(lineAvailable, managerInitialized, (uint)PaneManagerContextEditor.SaveLine(2712349), (uint)PaneManagerContextEditor.SaveLine(2712353));
            managerInitialized += PaneManagerContextEditor.SaveLine(2712357);
            AddinTreeContextEditor.managerInitialized(lineAvailable, managerInitialized, d3 - (uint)PaneManagerContextEditor.SaveLine(2712361), (uint)PaneManagerContextEditor.SaveLine(2712365));
            managerInitialized += PaneManagerContextEditor.SaveLine(2712369);

            // Entries run from a constant start up to d2. The loop uses d2 as a limit, so pr must
            // hold at least d2 items.
            for (uint i = (uint)PaneManagerContextEditor.SaveLine(2712373); i < d2; i += (uint)PaneManagerContextEditor.SaveLine(2712397))
            {
                ProjectCollectionContextEditor k = a.pr[(int)i];
                lineAvailable[managerInitialized] = (byte)k.gl;
                managerInitialized += PaneManagerContextEditor.SaveLine(2712377);
                AddinTreeContextEditor.managerInitialized(lineAvailable, managerInitialized, k.gm, s);
                // The offset moves by s, the same value passed as the width argument, so gm and
                // childVariable each take s bytes.
                managerInitialized += (int)s;
                AddinTreeContextEditor.managerInitialized(lineAvailable, managerInitialized, k.gn, (uint)PaneManagerContextEditor.SaveLine(2712381));
                managerInitialized += PaneManagerContextEditor.SaveLine(2712385);
                lineAvailable[managerInitialized] = (byte)k.lastPropStore;
                managerInitialized += PaneManagerContextEditor.SaveLine(2712389);
                AddinTreeContextEditor.managerInitialized(lineAvailable, managerInitialized, k.childVariable, s);
                managerInitialized += (int)s;
                lineAvailable[managerInitialized] = (byte)k.rootUri;
                managerInitialized += PaneManagerContextEditor.SaveLine(2712393);
                // After an entry is written, its gn, lastPropStore and childVariable are
                // overwritten through OrderPartition with a.pm, g.managerInitialized and kq.gk.
                // The bytes already written hold the values from before this change, and a later
                // call starts from the changed values.
                k.gn = (uint)ProjectSerializerContextEditor.OrderPartition((int)k.gn, (int)a.pm);
                k.lastPropStore = (uint)ProjectSerializerContextEditor.OrderPartition((int)k.lastPropStore, (int)g.managerInitialized);
                k.childVariable = (uint)ProjectSerializerContextEditor.OrderPartition((int)k.childVariable, (int)d1);
            }

            activeMessage = d3;
        }

        private uint FindIcon()
        {
            uint a = (uint)PaneManagerContextEditor.SaveLine(2712401);
            // Covers every dataHeader entry in the addressAvailable by activeManager range and
            // folds each entry's pq into a through RebuildAddin.
            uint b = ks.addressAvailable * ks.activeManager;

            for (uint i = (uint)PaneManagerContextEditor.SaveLine(2712405); i < b; i += (uint)PaneManagerContextEditor.SaveLine(2712409))
            {
                IconStackContextEditor k = ks.dataHeader[(int)i];
                a = ProjectSerializerContextEditor.RebuildAddin(a, k.pq);
            }

            a += (uint)PaneManagerContextEditor.SaveLine(2712413);
            // The folded value, plus a constant, is scaled into the returned size.
            uint c = (uint)PaneManagerContextEditor.SaveLine(2712417) + (uint)PaneManagerContextEditor.SaveLine(2712421) * a;

            return c;
        }

        private bool ProcessControl(byte[] lineAvailable, uint managerInitialized, VectorTypeContextEditor activeMessage)
        {
            uint a;

            if (kq.gk <= (uint)PaneManagerContextEditor.SaveLine(2712425))
            {
                a = (uint)PaneManagerContextEditor.SaveLine(2712429);
            }
            else
            {
                a = (uint)PaneManagerContextEditor.SaveLine(2712433);
            }

            // b is the size of one entry, using the width a chosen by kq.gk. The payload must be a
            // whole number of entries. For example, if b were 10 and the length 45, c would be 4
            // and e 5, so the record is rejected.
            uint b = (uint)PaneManagerContextEditor.SaveLine(2712437) + (uint)PaneManagerContextEditor.SaveLine(2712441) * a;
            uint c = managerInitialized / b;
            uint e = managerInitialized % b;

            if (c <= (uint)PaneManagerContextEditor.SaveLine(2712445) || e != 0)
            {
                activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728535), new object[PaneManagerContextEditor.SaveLine(2712449)]); return PaneManagerContextEditor.SaveLine(2712453) != 0;
            }

            // ko.lineAvailable selects the target. When it equals the constant, entries go to
            // ks.dataHeader[ku]; otherwise they go to ko.managerInitialized.
            IconStackContextEditor i = (int)ko.lineAvailable == PaneManagerContextEditor.SaveLine(2712457) ? ks.dataHeader[(int)ku] : ko.managerInitialized;

            // If managerHandle is nonzero the target already holds entries, so new ones start
            // after index pq plus a constant. Otherwise filling starts from the constant start
            // index.
            uint k = (uint)(i.managerHandle != 0 ? (int)i.pq + PaneManagerContextEditor.SaveLine(2712465) : PaneManagerContextEditor.SaveLine(2712461));
            c += k;

            // c becomes the end index after the new entries. Too large a value is reported with c
            // as the argument before anything is changed.
            if (c >= (uint)PaneManagerContextEditor.SaveLine(2712469))
            {
                object[] n = new object[PaneManagerContextEditor.SaveLine(2712473)];
                n[PaneManagerContextEditor.SaveLine(2712477)] = c;
                bool m = activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728586), n); return PaneManagerContextEditor.SaveLine(2712481) != 0;
            }

            // managerHandle is set only after all checks pass. A rejected record therefore leaves
            // the target unchanged.
            i.managerHandle = (uint)PaneManagerContextEditor.SaveLine(2712485);
            int o = PaneManagerContextEditor.SaveLine(2712489);

            for (uint q = k; q < c; q += (uint)PaneManagerContextEditor.SaveLine(2712509))
            {
                ProjectCollectionContextEditor s = i.pr[(int)q];
                // Fields are read in the same order SaveEmulator writes them: gl, gm of width a,
                // gn, lastPropStore, childVariable of width a, and rootUri.
                s.gl = lineAvailable[o]; o += PaneManagerContextEditor.SaveLine(2712493);
                AddinTreeContextEditor.activeMessage(lineAvailable, o, out s.gm, a); o += (int)a;
                // gn is passed through ProjectSerializerContextEditor.NavigateXmlFile with i.pm.
                // childVariable gets the same treatment with kq.gk, the same values SaveEmulator
                // passes to OrderPartition after writing.
                s.gn = AddinTreeContextEditor.childVariable(lineAvailable, o); s.gn = ProjectSerializerContextEditor.NavigateXmlFile(s.gn, i.pm); o += PaneManagerContextEditor.SaveLine(2712497);
                s.lastPropStore = lineAvailable[o]; o += PaneManagerContextEditor.SaveLine(2712501);
                AddinTreeContextEditor.activeMessage(lineAvailable, o, out s.childVariable, a); o += (int)a;
                uint u = lineAvailable[o]; o += PaneManagerContextEditor.SaveLine(2712505);
                s.rootUri = (BitmapScopeContextEditor)u; s.childVariable = ProjectSerializerContextEditor.NavigateXmlFile(s.childVariable, kq.gk);
            }

            // pq is set from the new end index, so the next call appends after these entries and
            // FindIcon and SaveEmulator see the larger count.
            i.pq = c - (uint)PaneManagerContextEditor.SaveLine(2712513);

            return PaneManagerContextEditor.SaveLine(2712517) != 0;
        }

        private uint EditView()
        {
            uint a = (uint)PaneManagerContextEditor.SaveLine(2712521);
            // Like FindIcon, but folds each entry's firstPath instead of pq.
            uint b = ks.activeManager * ks.addressAvailable;

            for (uint i = (uint)PaneManagerContextEditor.SaveLine(2712525); i < b; i += (uint)PaneManagerContextEditor.SaveLine(2712529))
            {
                IconStackContextEditor j = ks.dataHeader[(int)i];
                a = ProjectSerializerContextEditor.RebuildAddin(a, j.firstPath);
            }

            uint c = (uint)PaneManagerContextEditor.SaveLine(2712533) * a;

            return c;
        }

        private uint PublishBookmark()
        {
            uint a = EditView();

            // The two extra terms are added only when
            // ConfigQueueContextEditor.lastPropStore(ks.jb) is false. Both are scaled by kq.gk
            // minus a constant, which assumes kq.gk is at least that constant, since uint
            // subtraction wraps.
            if (!ConfigQueueContextEditor.lastPropStore(ks.jb))
            {
                uint b = kq.gk - (uint)PaneManagerContextEditor.SaveLine(2712537);
                uint c = AttachBitmap();
                a += b * c;
                uint e = ExtractSelection();
                a += b * e;
            }

            a += FindIcon();

            return a;
        }

        private bool PublishProcess(byte[] lineAvailable, uint managerInitialized, VectorTypeContextEditor activeMessage)
        {
            uint a = kq.gk;

            // The payload length must equal kq.gk times a fixed per-item size exactly. The array
            // contents are not read.
            if ((int)managerInitialized != (int)a * PaneManagerContextEditor.SaveLine(2712541))
            {
                bool b = activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728623), new object[PaneManagerContextEditor.SaveLine(2712545)]); return PaneManagerContextEditor.SaveLine(2712549) != 0;
            }

            return PaneManagerContextEditor.SaveLine(2712553) != 0;
        }

        private bool SortRegistry(byte[] lineAvailable, uint managerInitialized, VectorTypeContextEditor activeMessage)
        {
            if (managerInitialized < (uint)PaneManagerContextEditor.SaveLine(2712557))
            {
                bool h = activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728674), new object[PaneManagerContextEditor.SaveLine(2712561)]); return PaneManagerContextEditor.SaveLine(2712565) != 0;
            }

            managerInitialized -= (uint)PaneManagerContextEditor.SaveLine(2712569);
            // a is read but not used later. Only byte d matters here.
            byte a = lineAvailable[PaneManagerContextEditor.SaveLine(2712573)];
            byte d = lineAvailable[PaneManagerContextEditor.SaveLine(2712577)];
            // Two bit fields are taken from d. c is computed from the second field, offset, scaled
            // and added to b, and it gives the unit the remaining length must divide into. If c
            // were zero, the modulo would throw DivideByZeroException.
            uint b = (uint)d >> PaneManagerContextEditor.SaveLine(2712581) & (uint)PaneManagerContextEditor.SaveLine(2712585);
            uint c = (((uint)d >> PaneManagerContextEditor.SaveLine(2712589) & (uint)PaneManagerContextEditor.SaveLine(2712593)) + (uint)PaneManagerContextEditor.SaveLine(2712597)) * (uint)PaneManagerContextEditor.SaveLine(2712601) + b;

            if (managerInitialized % c != 0)
            {
                bool e = activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728674), new object[PaneManagerContextEditor.SaveLine(2712605)]); return PaneManagerContextEditor.SaveLine(2712609) != 0;
            }

            return PaneManagerContextEditor.SaveLine(2712613) != 0;
        }

        private bool CloseSolution(AddinTreeContextEditor lineAvailable, VectorTypeContextEditor managerInitialized)
        {
            // The write length is proportional to kp.messageCollection. b is an offset from
            // kp.activeMessage, which UnregisterWindow sets from logHeader. c records the current
            // logHeader value before any move.
            uint a = (uint)PaneManagerContextEditor.SaveLine(2712617) * kp.messageCollection;
            long b = PaneManagerContextEditor.SaveLine(2712621) + kp.activeMessage;
            long c = lineAvailable.logHeader();

            // Order matters: ReplaceTextFile goes to b, then a bytes of kp.lastPropStore are
            // written, then ReplaceTextFile returns to the saved c. Each failing step has its own
            // exit.
            if (!lineAvailable.ReplaceTextFile((long)b, managerInitialized))
            {
                return PaneManagerContextEditor.SaveLine(2712625) != 0;
            }
            else if (lineAvailable.currentName(kp.lastPropStore, PaneManagerContextEditor.SaveLine(2712629), a, managerInitialized) != a)
            {
                return PaneManagerContextEditor.SaveLine(2712633) != 0;
            }
            else if (!lineAvailable.ReplaceTextFile((long)c, managerInitialized))
            {
                return PaneManagerContextEditor.SaveLine(2712637) != 0;
            }

            return PaneManagerContextEditor.SaveLine(2712641) != 0;
        }

        private bool UnregisterTreeNode(byte[] lineAvailable, uint managerInitialized, VectorTypeContextEditor activeMessage)
        {
            // Only a minimum length is checked, and the content is not read.
            if (managerInitialized < (uint)PaneManagerContextEditor.SaveLine(2712645))
            {
                bool a = activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728725), new object[PaneManagerContextEditor.SaveLine(2712649)]); return PaneManagerContextEditor.SaveLine(2712653) != 0;
            }

            return PaneManagerContextEditor.SaveLine(2712657) != 0;
        }

        private bool FindPartition(byte[] lineAvailable, uint managerInitialized, VectorTypeContextEditor activeMessage)
        {
            if (managerInitialized < (uint)PaneManagerContextEditor.SaveLine(2712661))
            {
                bool g = activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728776), new object[PaneManagerContextEditor.SaveLine(2712665)]); return PaneManagerContextEditor.SaveLine(2712669) != 0;
            }

            int a = PaneManagerContextEditor.SaveLine(2712673);
            // The first byte is skipped, and the loop reads every remaining byte.
            byte b = lineAvailable[a]; a += PaneManagerContextEditor.SaveLine(2712677);
            managerInitialized -= (uint)PaneManagerContextEditor.SaveLine(2712681);
            uint c = (uint)PaneManagerContextEditor.SaveLine(2712685);

            for (uint i = (uint)PaneManagerContextEditor.SaveLine(2712689); i < managerInitialized; i += (uint)PaneManagerContextEditor.SaveLine(2712713))
            {
                byte k = lineAvailable[a]; a += PaneManagerContextEditor.SaveLine(2712693);
                // A set flag bit in k keeps the accumulated value c and shifts it. A clear flag
                // bit resets c, so the final value depends on the bytes after the last byte with
                // the flag clear.
                c |= (uint)k & (uint)PaneManagerContextEditor.SaveLine(2712697);

                if (((int)k & PaneManagerContextEditor.SaveLine(2712701)) != 0)
                {
                    c = c << PaneManagerContextEditor.SaveLine(2712705);
                }
                else
                {
                    c = (uint)PaneManagerContextEditor.SaveLine(2712709);
                }
            }

            // A nonzero result after the last byte is reported as an error.
            if (c != 0)
            {
                activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728776), new object[PaneManagerContextEditor.SaveLine(2712717)]); return PaneManagerContextEditor.SaveLine(2712721) != 0;
            }

            return PaneManagerContextEditor.SaveLine(2712725) != 0;
        }

        private bool UncheckDirectory(byte[] lineAvailable, uint managerInitialized, VectorTypeContextEditor activeMessage)
        {
            if (managerInitialized < (uint)PaneManagerContextEditor.SaveLine(2712729))
            {
                bool i = activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728827), new object[PaneManagerContextEditor.SaveLine(2712733)]); return PaneManagerContextEditor.SaveLine(2712737) != 0;
            }

            ServerEditorContextEditor a = ks;
            // managerEnabled is set before the duplicate check, so it is set even when the record
            // is rejected later. QuoteToolbox refuses to run whenever this field is nonzero.
            a.managerEnabled = (uint)PaneManagerContextEditor.SaveLine(2712741);
            int b = PaneManagerContextEditor.SaveLine(2712745);
            // r is a slot index read from one byte, so it is in the range 0 to 255. The rest of
            // the payload becomes that slot's data.
            uint r = lineAvailable[b]; b += PaneManagerContextEditor.SaveLine(2712749);
            managerInitialized -= (uint)PaneManagerContextEditor.SaveLine(2712753);

            // The slot array is created on first use. Afterwards it grows whenever its length,
            // kept in lockMap, is not above r, so index r is always valid after this block.
            if (a.rootUri == null)
            {
                uint c = r + (uint)PaneManagerContextEditor.SaveLine(2712757);
                a.rootUri = new SelectionHelperContextEditor[c];

                for (uint e = (uint)PaneManagerContextEditor.SaveLine(2712761); e < c; e += (uint)PaneManagerContextEditor.SaveLine(2712765))
                {
                    a.rootUri[e] = new SelectionHelperContextEditor();
                }

                a.lockMap = c;
            }
            else if (a.lockMap <= r)
            {
                uint g = r + (uint)PaneManagerContextEditor.SaveLine(2712769);
                SelectionHelperContextEditor[] i = new SelectionHelperContextEditor[g];

                // Existing slots are copied by reference, and only the new tail gets fresh
                // SelectionHelperContextEditor objects, so data already stored survives the
                // growth.
                for (uint k = (uint)PaneManagerContextEditor.SaveLine(2712773); k < a.lockMap; k += (uint)PaneManagerContextEditor.SaveLine(2712777))
                {
                    i[k] = a.rootUri[k];
                }

                for (uint s = a.lockMap; s < g; s += (uint)PaneManagerContextEditor.SaveLine(2712781))
                {
                    i[s] = new SelectionHelperContextEditor();
                }

                a.rootUri = i;
                a.lockMap = g;
            }

            // Each slot can be filled once. A second record for the same r is reported with r as
            // the argument.
            if (a.rootUri[r].lineAvailable != null)
            {
                object[] y = new object[PaneManagerContextEditor.SaveLine(2712785)];
                y[PaneManagerContextEditor.SaveLine(2712789)] = r;
                bool x = activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728878), y); return PaneManagerContextEditor.SaveLine(2712793) != 0;
            }

            a.rootUri[r].lineAvailable = new byte[managerInitialized];
            a.rootUri[r].managerInitialized = managerInitialized;
            // The payload is copied into a new array sized to the remaining length, so the slot
            // does not share storage with the input buffer.
            System.Buffer.BlockCopy(lineAvailable, b, a.rootUri[r].lineAvailable, PaneManagerContextEditor.SaveLine(2712797), (int)managerInitialized);

            return PaneManagerContextEditor.SaveLine(2712801) != 0;
        }

        private bool QuoteToolbox(byte[] lineAvailable, uint managerInitialized, VectorTypeContextEditor activeMessage)
        {
            if (managerInitialized < (uint)PaneManagerContextEditor.SaveLine(2712805))
            {
                bool a = activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728923), new object[PaneManagerContextEditor.SaveLine(2712809)]); return PaneManagerContextEditor.SaveLine(2712813) != 0;
            }
            else if (ks.managerEnabled != 0)
            {
                bool a = activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(728974), new object[PaneManagerContextEditor.SaveLine(2712817)]); return PaneManagerContextEditor.SaveLine(2712821) != 0;
            }

            // Works the same way as UncheckDirectory, but on entry ku's pt slots with capacity ps,
            // and sets nextVariable instead of ks.managerEnabled.
            IconStackContextEditor a1 = ks.dataHeader[(int)ku];
            a1.nextVariable = (uint)PaneManagerContextEditor.SaveLine(2712825);
            int b = PaneManagerContextEditor.SaveLine(2712829);
            uint f = lineAvailable[b]; b += PaneManagerContextEditor.SaveLine(2712833);
            managerInitialized -= (uint)PaneManagerContextEditor.SaveLine(2712837);

            if (a1.pt == null)
            {
                uint c = f + (uint)PaneManagerContextEditor.SaveLine(2712841);
                a1.pt = new SelectionHelperContextEditor[c];

                for (uint e = (uint)PaneManagerContextEditor.SaveLine(2712845); e < c; e += (uint)PaneManagerContextEditor.SaveLine(2712849))
                {
                    a1.pt[e] = new SelectionHelperContextEditor();
                }

                a1.ps = c;
            }
            else if (a1.ps <= f)
            {
                uint i = f + (uint)PaneManagerContextEditor.SaveLine(2712853);
                SelectionHelperContextEditor[] k = new SelectionHelperContextEditor[i];

                for (uint m = (uint)PaneManagerContextEditor.SaveLine(2712857); m < a1.ps; m += (uint)PaneManagerContextEditor.SaveLine(2712861))
                {
                    k[m] = a1.pt[m];
                }

                for (uint c1 = a1.ps; c1 < i; c1 += (uint)PaneManagerContextEditor.SaveLine(2712865))
                {
                    k[c1] = new SelectionHelperContextEditor();
                }

                a1.pt = k;
                a1.ps = i;
            }

            // A slot index already holding data is reported with f as the argument, so each slot
            // of the entry is filled once.
            if (a1.pt[f].lineAvailable != null)
            {
                object[] d = new object[PaneManagerContextEditor.SaveLine(2712869)];
                d[PaneManagerContextEditor.SaveLine(2712873)] = f;
                bool d1 = activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(729176), d); return PaneManagerContextEditor.SaveLine(2712877) != 0;
            }

            a1.pt[f].lineAvailable = new byte[managerInitialized];
            a1.pt[f].managerInitialized = managerInitialized;
            System.Buffer.BlockCopy(lineAvailable, b, a1.pt[f].lineAvailable, PaneManagerContextEditor.SaveLine(2712881), (int)managerInitialized);

            return PaneManagerContextEditor.SaveLine(2712885) != 0;
        }

        private bool UnregisterWindow(AddinTreeContextEditor lineAvailable, VectorTypeContextEditor managerInitialized)
        {
            // The record size grows with kp.messageCollection, the same count that sizes
            // CloseSolution's write.
            uint a = (uint)PaneManagerContextEditor.SaveLine(2712889) + (uint)PaneManagerContextEditor.SaveLine(2712893) * kp.messageCollection;

            if (a > kp.rootUri)
            {
                SaveMenu(a);
            }

            int f = PaneManagerContextEditor.SaveLine(2712897);
            byte[] k = kp.lockMap;
            // The current logHeader value is saved in kp.activeMessage before writing.
            // CloseSolution later computes its target position from it, so this method must run
            // first.
            kp.activeMessage = lineAvailable.logHeader();
            AddinTreeContextEditor.managerInitialized(k, f, (uint)PaneManagerContextEditor.SaveLine(2712901), (uint)PaneManagerContextEditor.SaveLine(2712905)); f += PaneManagerContextEditor.SaveLine(2712909);
            AddinTreeContextEditor.managerInitialized(k, f, a - (uint)PaneManagerContextEditor.SaveLine(2712913), (uint)PaneManagerContextEditor.SaveLine(2712917)); f += PaneManagerContextEditor.SaveLine(2712921);
            // The two trailing single-byte fields take fixed values. The offset still advances
            // after the second one even though nothing more is written.
            k[f] = (byte)PaneManagerContextEditor.SaveLine(2712929); f += PaneManagerContextEditor.SaveLine(2712925);
            k[f] = (byte)PaneManagerContextEditor.SaveLine(2712937); f += PaneManagerContextEditor.SaveLine(2712933);

            if (lineAvailable.currentName(k, PaneManagerContextEditor.SaveLine(2712941), a, managerInitialized) != a)
            {
                return PaneManagerContextEditor.SaveLine(2712945) != 0;
            }

            return PaneManagerContextEditor.SaveLine(2712949) != 0;
        }

        #endregion Private Methods
    }
}
