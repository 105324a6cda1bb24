/*
 * Applies position adjustments to the per-entry records of a run, converting raw values through
 * the font's ChangeFunction or IncreasePane depending on the field being adjusted. EmulatorHelper
 * adds or subtracts up to four values from one record, chosen by the bits of a format word and by
 * whether the run is vertical. ClientList walks a run with a cursor, looks up a value for each
 * matched pair of entries through its StoreProvider, and either writes it onto the second entry or
 * splits it across both entries. The file also holds three integer constants, a DialogTree
 * subclass over a layout's entries, and a static table of packed values.
 */
namespace MivaFen.Xamarin.Mac {
    internal class EmulatorHelper {
        /// <summary>
        /// Reads the bit flags in valueRecord.ExitDevice and updates the matching fields of
        /// position. Each value is converted by the font before it is applied. The returned value
        /// is false on every path.
        /// </summary>
        internal static bool BatchBuildMenu(StubSerializer iterator, Plugin valueRecord, AddinFactory position) {
            bool result = false;
            // Only bits 1, 2, 4 and 8 are tested, each on its own, so any combination can apply.
            // For example, format 5 applies the bit 1 step, and also the bit 4 step when the run
            // is vertical.
            short format = valueRecord.ExitDevice;
            MivaFen.Graphics.Fonts.Otf.OtfFont font = iterator.TestPath;
            // The orientation comes from the run attached to the iterator, not from valueRecord.
            // It is used only by the bit 4 and bit 8 steps.
            bool vertical = ActivatorLoader.ConnectRegistry(iterator.FindVector.AttachDevice.reasonPosition);
            if ((format & 1) == 1) {
                // Bits 1 and 4 convert through ChangeFunction, while bits 2 and 8 convert through
                // IncreasePane. Swapping the two functions would convert the values with the wrong
                // scaling.
                position.ConnectRegistry += font.ChangeFunction(valueRecord.PublishActivator);
            }
            if ((format & 2) == 2) {
                position.BatchBuildTemplate += font.IncreasePane(valueRecord.ClearReference);
            }
            if ((format & 4) == 4) {
                // Bit 4 is applied only when the run is vertical. When it is not, the bit is
                // ignored.
                if (vertical) {
                    position.UncheckPartition += font.ChangeFunction(valueRecord.EnableFunction);
                }
            }
            if ((format & 8) == 8) {
                // Bit 8 is applied only when the run is not vertical. It is also the only step
                // that subtracts from its field instead of adding.
                if (!vertical) {
                    position.UnregisterView -= font.IncreasePane(valueRecord.GenerateAction);
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Holds the lookup source and the mode flag used by SplitAddin, so one instance behaves the
    /// same for every run it processes.
    /// </summary>
    internal class ClientList {
        /// <summary>
        /// Queried with the PublishBookmark values of the two entries in a matched pair. A result
        /// of zero means nothing is applied to that pair.
        /// </summary>
        StoreProvider kerning;
        /// <summary>
        /// When true, the looked-up value replaces a single field on the second entry. When false,
        /// the value is split and added to both entries.
        /// </summary>
        bool overwrite;
        internal ClientList(StoreProvider kerning, bool overwrite) {
            this.kerning = kerning;
            this.overwrite = overwrite;
        }
        /// <summary>
        /// Prepares the run and a cursor, then walks the entries in index order. Entries without a
        /// bit from mask are skipped, and a value is applied to each pair the cursor matches. The
        /// scale flag decides whether the looked-up value is converted by the font before use.
        /// </summary>
        internal void SplitAddin(MivaFen.Graphics.Fonts.Otf.OtfFont font, OptionsEventArgs run, int mask, bool
scale) {
            // The run is prepared before the iterator is created. The iterator reads the run, so
            // this has to happen first.
            run.SortPartition(0, -1);
            // The iterator is configured with SplitPath and FreeSelection before its cursor is
            // taken. The cursor is then reused for every index in the loop.
            StubSerializer iterator = new StubSerializer(1, font, run, null);
            iterator.SplitPath(mask, true);
            iterator.FreeSelection(8);
            SymbolContext cursor = iterator.LoadAssembly;
            bool vertical = ActivatorLoader.ConnectRegistry(run.AttachDevice.reasonPosition);
            // Both count and the arrays are read once, before the loop starts. infos and positions
            // are indexed by the same entry index.
            int count = run.UpdateContext;
            DriveLoader[] infos = run.SplitOptions;
            AddinFactory[] positions = run.ProcessImage;
            int index = 0;
            while (index < count) {
                // An entry is considered only if its OpenDisk bits share at least one bit with
                // mask. For example, with mask 2, an entry with OpenDisk 3 is processed, but one
                // with OpenDisk 4 is skipped.
                if ((infos[index].OpenDisk & mask) == 0) {
                    index++;
                    continue;
                }
                // The cursor is positioned at the current entry. The OpenDisk call below then
                // tries to find a partner for it.
                cursor.BatchBuildTemplate(index);
                int[] matches = new int[1];

                // If no partner is found, the loop moves on by one entry, and nothing in positions
                // or run changes.
                if (!cursor.OpenDisk(matches)) {
                    index++;
                } else {
                    int first = index;
                    // The partner index comes from the cursor, so the second entry need not be
                    // right after the first.
                    int second = cursor.DeleteView;
                    // The lookup takes the first entry's value before the second's, so the order
                    // of the two arguments matters for the result.
                    short value = kerning.UnregisterEmulator(infos[first].PublishBookmark,
infos[second].PublishBookmark);

                    // A zero result skips both the adjustment and the ExtractTeltanex call. The
                    // loop still jumps to the partner index.
                    if (value != 0) {
                        if (vertical) {
                            // The cast to short keeps only the low 16 bits of the converted value.
                            if (scale)
                                value = (short)font.ChangeFunction(value);
                            // In overwrite mode the value replaces BatchBuildTemplate on the
                            // second entry, and bit 8 is set in childKeywords. The first entry is
                            // left unchanged.
                            if (overwrite) {
                                positions[second].BatchBuildTemplate = value;
                                run.childKeywords |= 8;
                            } else {
                                // The right shift rounds toward negative infinity, so half and
                                // rest always add up to value. For example, 7 gives half 3 and
                                // rest 4, and -7 gives half -4 and rest -3.
                                int half = value >> 1;
                                int rest = value - half;
                                // The first entry gets half in UncheckPartition. The second entry
                                // gets rest in UncheckPartition and also in ConnectRegistry, so
                                // the second entry's ConnectRegistry moves by rest as well.
                                positions[first].UncheckPartition += half;
                                positions[second].UncheckPartition += rest;
                                positions[second].ConnectRegistry += rest;
                            }
                        } else {
                            // The horizontal branch converts with IncreasePane where the vertical
                            // branch uses ChangeFunction. Its cast truncates in the same way.
                            if (scale)
                                value = (short)font.IncreasePane(value);
                            // In horizontal overwrite mode the value replaces ConnectRegistry on
                            // the second entry, and bit 8 in childKeywords is set just as in the
                            // vertical branch.
                            if (overwrite) {
                                positions[second].ConnectRegistry = value;
                                run.childKeywords |= 8;
                            } else {
                                int half = value >> 1;
                                int rest = value - half;
                                // Mirrors the vertical split on the other fields. The first entry
                                // gets half in UnregisterView, and the second gets rest in
                                // UnregisterView and in BatchBuildTemplate.
                                positions[first].UnregisterView += half;
                                positions[second].UnregisterView += rest;
                                positions[second].BatchBuildTemplate += rest;
                            }
                        }
                        // Called only after a nonzero value has been applied. It receives the
                        // first index and one past the second index.
                        run.ExtractTeltanex(first, second + 1);
                    }

                    // The loop continues at the partner index, so the second entry of one pair is
                    // the next candidate to start a pair. Entries between the two are not visited.
                    index = cursor.DeleteView;
                }
            }
        }
    }

    /// <summary>
    /// Three integer constants with the values 0, 1 and 2, reachable as FormSettings members.
    /// </summary>
    internal class FormSettings {
        internal const int fontHeader = 0;
        internal const int reasonPosition = 1;
        internal const int messageToken = 2;
    }

    /// <summary>
    /// A DialogTree whose items are built from the entries of the layout given to the constructor.
    /// </summary>
    internal class DirectoryStream: DialogTree {
        ProjectLayout layout;
        internal DirectoryStream(ProjectLayout layout) {
            // Sets the inherited outputHeader and messageToken fields when the instance is
            // created, so they hold these values before any override is called.
            outputHeader = 1;
            this.layout = layout;
            messageToken = true;
        }
        /// <summary>
        /// Each call builds a new PathCollection around the layout entry at index. The entry must
        /// be a GroupEditor, or the cast throws InvalidCastException.
        /// </summary>
        internal override DiskInvoker ToggleServer(int index) {
            return new PathCollection((GroupEditor)layout.CheckDeployment.DeployMethod[index]);
        }
    }

/// <summary>
/// Holds one static table and nothing else. The constructor does no work.
/// </summary>
internal class ConfigContext {
/// <summary>
/// Filled once when the type is initialized, with one NodeSerializer.FindVector result per triple
/// of integers, and the third argument is zero in many entries. Entries are listed in ascending
/// order of the first argument and, for equal first arguments, of the second.
/// </summary>
internal static long[]fontHeader=new long[]{NodeSerializer.FindVector(1488,1463,0),
NodeSerializer.FindVector(1488,1464,0),NodeSerializer.FindVector(1488,1468,0),
NodeSerializer.FindVector(1489,1468,0),NodeSerializer.FindVector(1489,1471,0),
NodeSerializer.FindVector(1490,1468,0),NodeSerializer.FindVector(1491,1468,0),
NodeSerializer.FindVector(1492,1468,0),NodeSerializer.FindVector(1493,1465,0),
NodeSerializer.FindVector(1493,1468,0),NodeSerializer.FindVector(1494,1468,0),
NodeSerializer.FindVector(1496,1468,0),NodeSerializer.FindVector(1497,1460,0),
NodeSerializer.FindVector(1497,1468,0),NodeSerializer.FindVector(1498,1468,0),
NodeSerializer.FindVector(1499,1468,0),NodeSerializer.FindVector(1499,1471,0),
NodeSerializer.FindVector(1500,1468,0),NodeSerializer.FindVector(1502,1468,0),
NodeSerializer.FindVector(1504,1468,0),NodeSerializer.FindVector(1505,1468,0),
NodeSerializer.FindVector(1507,1468,0),NodeSerializer.FindVector(1508,1468,0),
NodeSerializer.FindVector(1508,1471,0),NodeSerializer.FindVector(1510,1468,0),
NodeSerializer.FindVector(1511,1468,0),NodeSerializer.FindVector(1512,1468,0),
NodeSerializer.FindVector(1513,1468,0),NodeSerializer.FindVector(1513,1473,0),
NodeSerializer.FindVector(1513,1474,0),NodeSerializer.FindVector(1514,1468,0),
NodeSerializer.FindVector(1522,1463,0),NodeSerializer.FindVector(1575,1619,
1570),NodeSerializer.FindVector(1575,1620,1571),
NodeSerializer.FindVector(1575,1621,1573),NodeSerializer.FindVector(1608,1620,
1572),NodeSerializer.FindVector(1610,1620,1574),
NodeSerializer.FindVector(1729,1620,1730),NodeSerializer.FindVector(1746,1620,
1747),NodeSerializer.FindVector(1749,1620,1728),
NodeSerializer.FindVector(2325,2364,0),NodeSerializer.FindVector(2326,2364,0),
NodeSerializer.FindVector(2327,2364,0),NodeSerializer.FindVector(2332,2364,0),
NodeSerializer.FindVector(2337,2364,0),NodeSerializer.FindVector(2338,2364,0),
NodeSerializer.FindVector(2344,2364,2345),NodeSerializer.FindVector(2347,2364,
0),NodeSerializer.FindVector(2351,2364,0),
NodeSerializer.FindVector(2352,2364,2353),NodeSerializer.FindVector(2355,2364,
2356),NodeSerializer.FindVector(2465,2492,0),
NodeSerializer.FindVector(2466,2492,0),NodeSerializer.FindVector(2479,2492,0),
NodeSerializer.FindVector(2503,2494,2507),
NodeSerializer.FindVector(2503,2519,2508),NodeSerializer.FindVector(2582,2620,
0),NodeSerializer.FindVector(2583,2620,0),
NodeSerializer.FindVector(2588,2620,0),NodeSerializer.FindVector(2603,2620,0),
NodeSerializer.FindVector(2610,2620,0),NodeSerializer.FindVector(2616,2620,0),
NodeSerializer.FindVector(2849,2876,0),NodeSerializer.FindVector(2850,2876,0),
NodeSerializer.FindVector(2887,2878,2891),
NodeSerializer.FindVector(2887,2902,2888),NodeSerializer.FindVector(2887,2903,
2892),NodeSerializer.FindVector(2962,3031,2964),
NodeSerializer.FindVector(3014,3006,3018),NodeSerializer.FindVector(3014,3031,
3020),NodeSerializer.FindVector(3015,3006,3019),
NodeSerializer.FindVector(3142,3158,3144),NodeSerializer.FindVector(3263,3285,
3264),NodeSerializer.FindVector(3270,3266,3274),
NodeSerializer.FindVector(3270,3285,3271),NodeSerializer.FindVector(3270,3286,
3272),NodeSerializer.FindVector(3274,3285,3275),
NodeSerializer.FindVector(3398,3390,3402),NodeSerializer.FindVector(3398,3415,
3404),NodeSerializer.FindVector(3399,3390,3403),
NodeSerializer.FindVector(3545,3530,3546),NodeSerializer.FindVector(3545,3535,
3548),NodeSerializer.FindVector(3545,3551,3550),
NodeSerializer.FindVector(3548,3530,3549),NodeSerializer.FindVector(3904,4021,
0),NodeSerializer.FindVector(3906,4023,0),
NodeSerializer.FindVector(3916,4023,0),NodeSerializer.FindVector(3921,4023,0),
NodeSerializer.FindVector(3926,4023,0),NodeSerializer.FindVector(3931,4023,0),
NodeSerializer.FindVector(3953,3954,0),NodeSerializer.FindVector(3953,3956,0),
NodeSerializer.FindVector(3953,3968,0),NodeSerializer.FindVector(3984,4021,0),
NodeSerializer.FindVector(3986,4023,0),NodeSerializer.FindVector(3996,4023,0),
NodeSerializer.FindVector(4001,4023,0),NodeSerializer.FindVector(4006,4023,0),
NodeSerializer.FindVector(4011,4023,0),NodeSerializer.FindVector(4018,3968,0),
NodeSerializer.FindVector(4019,3968,0),NodeSerializer.FindVector(4133,4142,
4134),NodeSerializer.FindVector(6917,6965,6918),
NodeSerializer.FindVector(6919,6965,6920),NodeSerializer.FindVector(6921,6965,
6922),NodeSerializer.FindVector(6923,6965,6924),
NodeSerializer.FindVector(6925,6965,6926),NodeSerializer.FindVector(6929,6965,
6930),NodeSerializer.FindVector(6970,6965,6971),
NodeSerializer.FindVector(6972,6965,6973),NodeSerializer.FindVector(6974,6965,
6976),NodeSerializer.FindVector(6975,6965,6977),
NodeSerializer.FindVector(6978,6965,6979),NodeSerializer.FindVector(7734,772,
7736),NodeSerializer.FindVector(7735,772,7737),
NodeSerializer.FindVector(7770,772,7772),NodeSerializer.FindVector(7771,772,
7773),NodeSerializer.FindVector(7778,775,7784),
NodeSerializer.FindVector(7779,775,7785),NodeSerializer.FindVector(7840,770,
7852),NodeSerializer.FindVector(7840,774,7862),
NodeSerializer.FindVector(7841,770,7853),NodeSerializer.FindVector(7841,774,
7863),NodeSerializer.FindVector(7864,770,7878),
NodeSerializer.FindVector(7865,770,7879),NodeSerializer.FindVector(7884,770,
7896),NodeSerializer.FindVector(7885,770,7897),
NodeSerializer.FindVector(7936,768,7938),NodeSerializer.FindVector(7936,769,
7940),NodeSerializer.FindVector(7936,834,7942),
NodeSerializer.FindVector(7936,837,8064),NodeSerializer.FindVector(7937,768,
7939),NodeSerializer.FindVector(7937,769,7941),
NodeSerializer.FindVector(7937,834,7943),NodeSerializer.FindVector(7937,837,
8065),NodeSerializer.FindVector(7938,837,8066),
NodeSerializer.FindVector(7939,837,8067),NodeSerializer.FindVector(7940,837,
8068),NodeSerializer.FindVector(7941,837,8069),
NodeSerializer.FindVector(7942,837,8070),NodeSerializer.FindVector(7943,837,
8071),NodeSerializer.FindVector(7944,768,7946),
NodeSerializer.FindVector(7944,769,7948),NodeSerializer.FindVector(7944,834,
7950),NodeSerializer.FindVector(7944,837,8072),
NodeSerializer.FindVector(7945,768,7947),NodeSerializer.FindVector(7945,769,
7949),NodeSerializer.FindVector(7945,834,7951),
NodeSerializer.FindVector(7945,837,8073),NodeSerializer.FindVector(7946,837,
8074),NodeSerializer.FindVector(7947,837,8075),
NodeSerializer.FindVector(7948,837,8076),NodeSerializer.FindVector(7949,837,
8077),NodeSerializer.FindVector(7950,837,8078),
NodeSerializer.FindVector(7951,837,8079),NodeSerializer.FindVector(7952,768,
7954),NodeSerializer.FindVector(7952,769,7956),
NodeSerializer.FindVector(7953,768,7955),NodeSerializer.FindVector(7953,769,
7957),NodeSerializer.FindVector(7960,768,7962),
NodeSerializer.FindVector(7960,769,7964),NodeSerializer.FindVector(7961,768,
7963),NodeSerializer.FindVector(7961,769,7965),
NodeSerializer.FindVector(7968,768,7970),NodeSerializer.FindVector(7968,769,
7972),NodeSerializer.FindVector(7968,834,7974),
NodeSerializer.FindVector(7968,837,8080),NodeSerializer.FindVector(7969,768,
7971),NodeSerializer.FindVector(7969,769,7973),
NodeSerializer.FindVector(7969,834,7975),NodeSerializer.FindVector(7969,837,
8081),NodeSerializer.FindVector(7970,837,8082),
NodeSerializer.FindVector(7971,837,8083),NodeSerializer.FindVector(7972,837,
8084),NodeSerializer.FindVector(7973,837,8085),
NodeSerializer.FindVector(7974,837,8086),NodeSerializer.FindVector(7975,837,
8087),NodeSerializer.FindVector(7976,768,7978),
NodeSerializer.FindVector(7976,769,7980),NodeSerializer.FindVector(7976,834,
7982),NodeSerializer.FindVector(7976,837,8088),
NodeSerializer.FindVector(7977,768,7979),NodeSerializer.FindVector(7977,769,
7981),NodeSerializer.FindVector(7977,834,7983),
NodeSerializer.FindVector(7977,837,8089),NodeSerializer.FindVector(7978,837,
8090),NodeSerializer.FindVector(7979,837,8091),
NodeSerializer.FindVector(7980,837,8092),NodeSerializer.FindVector(7981,837,
8093),NodeSerializer.FindVector(7982,837,8094),
NodeSerializer.FindVector(7983,837,8095),NodeSerializer.FindVector(7984,768,
7986),NodeSerializer.FindVector(7984,769,7988),
NodeSerializer.FindVector(7984,834,7990),NodeSerializer.FindVector(7985,768,
7987),NodeSerializer.FindVector(7985,769,7989),
NodeSerializer.FindVector(7985,834,7991),NodeSerializer.FindVector(7992,768,
7994),NodeSerializer.FindVector(7992,769,7996),
NodeSerializer.FindVector(7992,834,7998),NodeSerializer.FindVector(7993,768,
7995),NodeSerializer.FindVector(7993,769,7997),
NodeSerializer.FindVector(7993,834,7999),NodeSerializer.FindVector(8000,768,
8002),NodeSerializer.FindVector(8000,769,8004),
NodeSerializer.FindVector(8001,768,8003),NodeSerializer.FindVector(8001,769,
8005),NodeSerializer.FindVector(8008,768,8010),
NodeSerializer.FindVector(8008,769,8012),NodeSerializer.FindVector(8009,768,
8011),NodeSerializer.FindVector(8009,769,8013),
NodeSerializer.FindVector(8016,768,8018),NodeSerializer.FindVector(8016,769,
8020),NodeSerializer.FindVector(8016,834,8022),
NodeSerializer.FindVector(8017,768,8019),NodeSerializer.FindVector(8017,769,
8021),NodeSerializer.FindVector(8017,834,8023),
NodeSerializer.FindVector(8025,768,8027),NodeSerializer.FindVector(8025,769,
8029),NodeSerializer.FindVector(8025,834,8031),
NodeSerializer.FindVector(8032,768,8034),NodeSerializer.FindVector(8032,769,
8036),NodeSerializer.FindVector(8032,834,8038),
NodeSerializer.FindVector(8032,837,8096),NodeSerializer.FindVector(8033,768,
8035),NodeSerializer.FindVector(8033,769,8037),
NodeSerializer.FindVector(8033,834,8039),NodeSerializer.FindVector(8033,837,
8097),NodeSerializer.FindVector(8034,837,8098),
NodeSerializer.FindVector(8035,837,8099),NodeSerializer.FindVector(8036,837,
8100),NodeSerializer.FindVector(8037,837,8101),
NodeSerializer.FindVector(8038,837,8102),NodeSerializer.FindVector(8039,837,
8103),NodeSerializer.FindVector(8040,768,8042),
NodeSerializer.FindVector(8040,769,8044),NodeSerializer.FindVector(8040,834,
8046),NodeSerializer.FindVector(8040,837,8104),
NodeSerializer.FindVector(8041,768,8043),NodeSerializer.FindVector(8041,769,
8045),NodeSerializer.FindVector(8041,834,8047),
NodeSerializer.FindVector(8041,837,8105),NodeSerializer.FindVector(8042,837,
8106),NodeSerializer.FindVector(8043,837,8107),
NodeSerializer.FindVector(8044,837,8108),NodeSerializer.FindVector(8045,837,
8109),NodeSerializer.FindVector(8046,837,8110),
NodeSerializer.FindVector(8047,837,8111),NodeSerializer.FindVector(8048,837,
8114),NodeSerializer.FindVector(8052,837,8130),
NodeSerializer.FindVector(8060,837,8178),NodeSerializer.FindVector(8118,837,
8119),NodeSerializer.FindVector(8127,768,8141),
NodeSerializer.FindVector(8127,769,8142),NodeSerializer.FindVector(8127,834,
8143),NodeSerializer.FindVector(8134,837,8135),
NodeSerializer.FindVector(8182,837,8183),NodeSerializer.FindVector(8190,768,
8157),NodeSerializer.FindVector(8190,769,8158),
NodeSerializer.FindVector(8190,834,8159),NodeSerializer.FindVector(8592,824,
8602),NodeSerializer.FindVector(8594,824,8603),
NodeSerializer.FindVector(8596,824,8622),NodeSerializer.FindVector(8656,824,
8653),NodeSerializer.FindVector(8658,824,8655),
NodeSerializer.FindVector(8660,824,8654),NodeSerializer.FindVector(8707,824,
8708),NodeSerializer.FindVector(8712,824,8713),
NodeSerializer.FindVector(8715,824,8716),NodeSerializer.FindVector(8739,824,
8740),NodeSerializer.FindVector(8741,824,8742),
NodeSerializer.FindVector(8764,824,8769),NodeSerializer.FindVector(8771,824,
8772),NodeSerializer.FindVector(8773,824,8775),
NodeSerializer.FindVector(8776,824,8777),NodeSerializer.FindVector(8781,824,
8813),NodeSerializer.FindVector(8801,824,8802),
NodeSerializer.FindVector(8804,824,8816),NodeSerializer.FindVector(8805,824,
8817),NodeSerializer.FindVector(8818,824,8820),
NodeSerializer.FindVector(8819,824,8821),NodeSerializer.FindVector(8822,824,
8824),NodeSerializer.FindVector(8823,824,8825),
NodeSerializer.FindVector(8826,824,8832),NodeSerializer.FindVector(8827,824,
8833),NodeSerializer.FindVector(8828,824,8928),
NodeSerializer.FindVector(8829,824,8929),NodeSerializer.FindVector(8834,824,
8836),NodeSerializer.FindVector(8835,824,8837),
NodeSerializer.FindVector(8838,824,8840),NodeSerializer.FindVector(8839,824,
8841),NodeSerializer.FindVector(8849,824,8930),
NodeSerializer.FindVector(8850,824,8931),NodeSerializer.FindVector(8866,824,
8876),NodeSerializer.FindVector(8872,824,8877),
NodeSerializer.FindVector(8873,824,8878),NodeSerializer.FindVector(8875,824,
8879),NodeSerializer.FindVector(8882,824,8938),
NodeSerializer.FindVector(8883,824,8939),NodeSerializer.FindVector(8884,824,
8940),NodeSerializer.FindVector(8885,824,8941),
NodeSerializer.FindVector(10973,824,0),NodeSerializer.FindVector(12358,12441,
12436),NodeSerializer.FindVector(12363,12441,12364),
NodeSerializer.FindVector(12365,12441,12366),NodeSerializer.FindVector(12367,
12441,12368),NodeSerializer.FindVector(12369,12441,12370),
NodeSerializer.FindVector(12371,12441,12372),NodeSerializer.FindVector(12373,
12441,12374),NodeSerializer.FindVector(12375,12441,12376),
NodeSerializer.FindVector(12377,12441,12378),NodeSerializer.FindVector(12379,
12441,12380),NodeSerializer.FindVector(12381,12441,12382),
NodeSerializer.FindVector(12383,12441,12384),NodeSerializer.FindVector(12385,
12441,12386),NodeSerializer.FindVector(12388,12441,12389),
NodeSerializer.FindVector(12390,12441,12391),NodeSerializer.FindVector(12392,
12441,12393),NodeSerializer.FindVector(12399,12441,12400),
NodeSerializer.FindVector(12399,12442,12401),NodeSerializer.FindVector(12402,
12441,12403),NodeSerializer.FindVector(12402,12442,12404),
NodeSerializer.FindVector(12405,12441,12406),NodeSerializer.FindVector(12405,
12442,12407),NodeSerializer.FindVector(12408,12441,12409),
NodeSerializer.FindVector(12408,12442,12410),NodeSerializer.FindVector(12411,
12441,12412),NodeSerializer.FindVector(12411,12442,12413),
NodeSerializer.FindVector(12445,12441,12446),NodeSerializer.FindVector(12454,
12441,12532),NodeSerializer.FindVector(12459,12441,12460),
NodeSerializer.FindVector(12461,12441,12462),NodeSerializer.FindVector(12463,
12441,12464),NodeSerializer.FindVector(12465,12441,12466),
NodeSerializer.FindVector(12467,12441,12468),NodeSerializer.FindVector(12469,
12441,12470),NodeSerializer.FindVector(12471,12441,12472),
NodeSerializer.FindVector(12473,12441,12474),NodeSerializer.FindVector(12475,
12441,12476),NodeSerializer.FindVector(12477,12441,12478),
NodeSerializer.FindVector(12479,12441,12480),NodeSerializer.FindVector(12481,
12441,12482),NodeSerializer.FindVector(12484,12441,12485),
NodeSerializer.FindVector(12486,12441,12487),NodeSerializer.FindVector(12488,
12441,12489),NodeSerializer.FindVector(12495,12441,12496),
NodeSerializer.FindVector(12495,12442,12497),NodeSerializer.FindVector(12498,
12441,12499),NodeSerializer.FindVector(12498,12442,12500),
NodeSerializer.FindVector(12501,12441,12502),NodeSerializer.FindVector(12501,
12442,12503),NodeSerializer.FindVector(12504,12441,12505),
NodeSerializer.FindVector(12504,12442,12506),NodeSerializer.FindVector(12507,
12441,12508),NodeSerializer.FindVector(12507,12442,12509),
NodeSerializer.FindVector(12527,12441,12535),NodeSerializer.FindVector(12528,
12441,12536),NodeSerializer.FindVector(12529,12441,12537),
NodeSerializer.FindVector(12530,12441,12538),NodeSerializer.FindVector(12541,
12441,12542),NodeSerializer.FindVector(64329,1473,0),
NodeSerializer.FindVector(64329,1474,0),NodeSerializer.FindVector(69785,69818,
69786),NodeSerializer.FindVector(69787,69818,69788),
NodeSerializer.FindVector(69797,69818,69803),NodeSerializer.FindVector(69937,
69927,69934),NodeSerializer.FindVector(69938,69927,69935),
NodeSerializer.FindVector(70471,70462,70475),NodeSerializer.FindVector(70471,
70487,70476),NodeSerializer.FindVector(70841,70832,70844),
NodeSerializer.FindVector(70841,70842,70843),NodeSerializer.FindVector(70841,
70845,70846),NodeSerializer.FindVector(71096,71087,71098),
NodeSerializer.FindVector(71097,71087,71099),NodeSerializer.FindVector(71989,
71984,71992),NodeSerializer.FindVector(119127,119141,0),
NodeSerializer.FindVector(119128,119141,0),NodeSerializer.FindVector(119135,
119150,0),NodeSerializer.FindVector(119135,119151,0),
NodeSerializer.FindVector(119135,119152,0),NodeSerializer.FindVector(119135,
119153,0),NodeSerializer.FindVector(119135,119154,0),
NodeSerializer.FindVector(119225,119141,0),NodeSerializer.FindVector(119226,
119141,0),NodeSerializer.FindVector(119227,119150,0),
NodeSerializer.FindVector(119227,119151,0),NodeSerializer.FindVector(119228,
119150,0),NodeSerializer.FindVector(119228,119151,0)};
/// <summary>
/// The table is static, so creating an instance neither builds nor changes it.
/// </summary>
public ConfigContext() {
}
}
}
