/*
 * Answers questions about single code points, and splits or joins character pairs, using
 * multi-stage lookup tables held in other classes. DisposeMethod, EditSymbol, ExitToolbar and
 * EditBuilder each cut the code point into bit fields and use each stage's entry, shifted, as the
 * base for the next stage. ReplaceTextFile and HidePartition first try the arithmetic of
 * DecomposeHangul and ComposeHangul, then fall back to tables. Splitting walks four arrays as one
 * index space. Joining binary-searches sorted packed keys built by CopyMethod or ProcessMenu and
 * matched through the ControlCollection and PathEditor comparers.
 */
namespace MivaFen.Inspector {
    using System.Collections.Generic;
    
    
    internal class ServerConverter {
        
        /// <summary>
        /// This is the first precomposed syllable of the Unicode Hangul block. A syllable at SBase
        /// + s has leading index s / NCount, vowel index (s % NCount) / TCount and trailing index s
        /// % TCount. For 44033, s is 1, which gives leading 4352, vowel 4449 and trailing 4519 + 1
        /// = 4520.
        /// </summary>
        internal const int SBase = 44032;
        
        /// <summary>
        /// Start of the leading consonant jamo; the last one is LBase + LCount - 1 = 4370.
        /// </summary>
        internal const int LBase = 4352;
        
        /// <summary>
        /// Start of the vowel jamo; the last one is 4449 + 21 - 1 = 4469.
        /// </summary>
        internal const int VBase = 4449;
        
        /// <summary>
        /// Base for trailing consonants; a trailing index of 0 means no trailing part, so the first
        /// real trailing jamo is 4520.
        /// </summary>
        internal const int TBase = 4519;
        
        /// <summary>
        /// Equals LCount * NCount = 19 * 588 = 11172, so the syllables end at 44032 + 11172 - 1 =
        /// 55203.
        /// </summary>
        internal const int SCount = 11172;
        
        internal const int LCount = 19;
        
        internal const int VCount = 21;
        
        internal const int TCount = 28;
        
        /// <summary>
        /// Equals VCount * TCount = 21 * 28 = 588, the number of syllables that share one leading
        /// consonant.
        /// </summary>
        internal const int NCount = 588;
        
        /// <summary>
        /// Walks four table stages. The highest bits of the code point pick an entry in
        /// DomainToken.lineAvailable, and that entry shifted left plus the next bit field picks the
        /// following entry, down to the lowest bits. One stage's index passes through
        /// SolutionConverter.lineAvailable, so both arrays must be built with matching offsets.
        /// Code points at or above the bound skip the tables and get a fixed default.
        /// </summary>
        internal static int DisposeMethod(int codePoint) {
            return ((codePoint < PaneManagerContextEditor.SaveLine(1406712))
                        ? DomainToken.lineAvailable[PaneManagerContextEditor.SaveLine(1406720) + ((DomainToken.lineAvailable[PaneManagerContextEditor.SaveLine(1406724) + ((SolutionConverter.lineAvailable[(DomainToken.lineAvailable[PaneManagerContextEditor.SaveLine(1406728) + ((DomainToken.lineAvailable[codePoint >> PaneManagerContextEditor.SaveLine(1406732) >> PaneManagerContextEditor.SaveLine(1406736) >> PaneManagerContextEditor.SaveLine(1406740) >> PaneManagerContextEditor.SaveLine(1406744)] << PaneManagerContextEditor.SaveLine(1406748)) + (codePoint >> PaneManagerContextEditor.SaveLine(1406752) >> PaneManagerContextEditor.SaveLine(1406756) >> PaneManagerContextEditor.SaveLine(1406760) & PaneManagerContextEditor.SaveLine(1406764)))] << PaneManagerContextEditor.SaveLine(1406768)) + (codePoint >> PaneManagerContextEditor.SaveLine(1406772) >> PaneManagerContextEditor.SaveLine(1406776) & PaneManagerContextEditor.SaveLine(1406780))] << PaneManagerContextEditor.SaveLine(1406784)) + (codePoint >> PaneManagerContextEditor.SaveLine(1406788) & PaneManagerContextEditor.SaveLine(1406792)))] << PaneManagerContextEditor.SaveLine(1406796)) + (codePoint & PaneManagerContextEditor.SaveLine(1406800)))]
                        : PaneManagerContextEditor.SaveLine(1406716));
        }
        
        /// <summary>
        /// Decides by ranges instead of by table. The high bits choose a plane, and within the
        /// first plane tested a second shift chooses a block. Each block either compares against
        /// single values or hands the code point and a list of values to PackageTable.RebuildAddin.
        /// Blocks and planes with no rule get a fixed answer.
        /// </summary>
        internal static bool ExitAssistant(int codePoint) {
            int plane = codePoint >> PaneManagerContextEditor.SaveLine(1406804);
            if (plane == PaneManagerContextEditor.SaveLine(1406808)) {
                int block = codePoint >> PaneManagerContextEditor.SaveLine(1406812);
                if (block <= PaneManagerContextEditor.SaveLine(1406816)) {
                    if (block <= PaneManagerContextEditor.SaveLine(1406820)) {
                        // Block 0 has exactly one matching code point, so an equality test is
                        // enough.
                        if (block == 0) {
                            return codePoint == PaneManagerContextEditor.SaveLine(1406856);
                        }
                        if (block == PaneManagerContextEditor.SaveLine(1406824)) {
                            return codePoint == PaneManagerContextEditor.SaveLine(1406860);
                        }
                        return PaneManagerContextEditor.SaveLine(1406932) != 0;
                    }
                    if (block == PaneManagerContextEditor.SaveLine(1406828)) {
                        return codePoint == PaneManagerContextEditor.SaveLine(1406864);
                    }
                    if (block == PaneManagerContextEditor.SaveLine(1406832)) {
                        return PackageTable.RebuildAddin(codePoint, PaneManagerContextEditor.SaveLine(1406868), PaneManagerContextEditor.SaveLine(1406872));
                    }
                    return PaneManagerContextEditor.SaveLine(1406932) != 0;
                }
                if (block <= PaneManagerContextEditor.SaveLine(1406836)) {
                    if (block == PaneManagerContextEditor.SaveLine(1406840)) {
                        return PackageTable.RebuildAddin(codePoint, PaneManagerContextEditor.SaveLine(1406876), PaneManagerContextEditor.SaveLine(1406880));
                    }
                    if (block == PaneManagerContextEditor.SaveLine(1406844)) {
                        return PackageTable.RebuildAddin(codePoint, PaneManagerContextEditor.SaveLine(1406884), PaneManagerContextEditor.SaveLine(1406888), PaneManagerContextEditor.SaveLine(1406892), PaneManagerContextEditor.SaveLine(1406896), PaneManagerContextEditor.SaveLine(1406900), PaneManagerContextEditor.SaveLine(1406904));
                    }
                    return PaneManagerContextEditor.SaveLine(1406932) != 0;
                }
                if (block == PaneManagerContextEditor.SaveLine(1406848)) {
                    // A RebuildAddin hit yields a fixed value, and a miss falls back to one
                    // equality test, so one extra code point outside the listed values can also
                    // match.
                    return (PackageTable.RebuildAddin(codePoint, PaneManagerContextEditor.SaveLine(1406908), PaneManagerContextEditor.SaveLine(1406912))
                                ? PaneManagerContextEditor.SaveLine(1406920)
                                : (codePoint == PaneManagerContextEditor.SaveLine(1406916) ? 1 : 0)) != 0;
                }
                if (block == PaneManagerContextEditor.SaveLine(1406852)) {
                    return PackageTable.RebuildAddin(codePoint, PaneManagerContextEditor.SaveLine(1406924), PaneManagerContextEditor.SaveLine(1406928));
                }
                return PaneManagerContextEditor.SaveLine(1406932) != 0;
            }
            else {
                if (plane == PaneManagerContextEditor.SaveLine(1406936)) {
                    return PackageTable.RebuildAddin(codePoint, PaneManagerContextEditor.SaveLine(1406944), PaneManagerContextEditor.SaveLine(1406948));
                }
                if (plane == PaneManagerContextEditor.SaveLine(1406940)) {
                    return PackageTable.RebuildAddin(codePoint, PaneManagerContextEditor.SaveLine(1406952), PaneManagerContextEditor.SaveLine(1406956));
                }
                return PaneManagerContextEditor.SaveLine(1406960) != 0;
            }
        }
        
        /// <summary>
        /// Five-stage version of the same walk, using DomainToken.lineAvailable at every stage.
        /// AttachNetwork uses the result as an index into DiskToken.managerHandle, so every value
        /// this can return must be in range there.
        /// </summary>
        internal static int EditSymbol(int codePoint) {
            return ((codePoint < PaneManagerContextEditor.SaveLine(1406964))
                        ? DomainToken.lineAvailable[PaneManagerContextEditor.SaveLine(1406972) + ((DomainToken.lineAvailable[PaneManagerContextEditor.SaveLine(1406976) + ((DomainToken.lineAvailable[PaneManagerContextEditor.SaveLine(1406980) + ((DomainToken.lineAvailable[PaneManagerContextEditor.SaveLine(1406984) + ((DomainToken.lineAvailable[PaneManagerContextEditor.SaveLine(1406988) + (codePoint >> PaneManagerContextEditor.SaveLine(1406992) >> PaneManagerContextEditor.SaveLine(1406996) >> PaneManagerContextEditor.SaveLine(1407000) >> PaneManagerContextEditor.SaveLine(1407004))] << PaneManagerContextEditor.SaveLine(1407008)) + (codePoint >> PaneManagerContextEditor.SaveLine(1407012) >> PaneManagerContextEditor.SaveLine(1407016) >> PaneManagerContextEditor.SaveLine(1407020) & PaneManagerContextEditor.SaveLine(1407024)))] << PaneManagerContextEditor.SaveLine(1407028)) + (codePoint >> PaneManagerContextEditor.SaveLine(1407032) >> PaneManagerContextEditor.SaveLine(1407036) & PaneManagerContextEditor.SaveLine(1407040)))] << PaneManagerContextEditor.SaveLine(1407044)) + (codePoint >> PaneManagerContextEditor.SaveLine(1407048) & PaneManagerContextEditor.SaveLine(1407052)))] << PaneManagerContextEditor.SaveLine(1407056)) + (codePoint & PaneManagerContextEditor.SaveLine(1407060)))]
                        : PaneManagerContextEditor.SaveLine(1406968));
        }
        
        /// <summary>
        /// Three code points get a direct answer before the table is consulted, so their slots in
        /// DiskToken.managerHandle never decide their result.
        /// </summary>
        internal static int AttachNetwork(int codePoint) {
            if ((codePoint == PaneManagerContextEditor.SaveLine(1407064))) {
                return PaneManagerContextEditor.SaveLine(1407068);
            }
            else if ((codePoint == PaneManagerContextEditor.SaveLine(1407072))) {
                return PaneManagerContextEditor.SaveLine(1407076);
            }
            else if ((codePoint == PaneManagerContextEditor.SaveLine(1407080))) {
                return PaneManagerContextEditor.SaveLine(1407084);
            }
            return DiskToken.managerHandle[EditSymbol(codePoint)];
        }
        
        /// <summary>
        /// Maps a code point by adding the signed difference that EditBuilder stores for it; where
        /// that difference is zero, the code point comes back unchanged.
        /// </summary>
        internal static int ReduceDialog(int codePoint) {
            return (codePoint + EditBuilder(codePoint));
        }
        
        /// <summary>
        /// Splits a code point by arithmetic with no table. Both outputs start at a fixed value and
        /// keep it when the offset is out of range.
        /// </summary>
        internal static bool DecomposeHangul(int codePoint, out int first, out int second) {
            first = (second = PaneManagerContextEditor.SaveLine(1407088));
            // Masking with an unsigned value widens the subtraction to long, and the single
            // comparison below is the whole range test for the offset.
            long offset = codePoint - PaneManagerContextEditor.SaveLine(1407092) & (uint)PaneManagerContextEditor.SaveLine(1407096);
            if ((offset < PaneManagerContextEditor.SaveLine(1407100) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1407104)) {
                return PaneManagerContextEditor.SaveLine(1407108) != 0;
            }
            else if ((ulong)(offset % PaneManagerContextEditor.SaveLine(1407112)) > (ulong)(long)PaneManagerContextEditor.SaveLine(1407116)) {
                first = ((int)(PaneManagerContextEditor.SaveLine(1407120) + offset / PaneManagerContextEditor.SaveLine(1407124) * PaneManagerContextEditor.SaveLine(1407128)));
                second = ((int)(PaneManagerContextEditor.SaveLine(1407132) + offset % PaneManagerContextEditor.SaveLine(1407136)));
                return PaneManagerContextEditor.SaveLine(1407140) != 0;
            }
            else {
                // In this branch the quotient gives the leading part, and the remainder, divided
                // again, gives the vowel.
                first = ((int)(PaneManagerContextEditor.SaveLine(1407144) + offset / PaneManagerContextEditor.SaveLine(1407148)));
                second = ((int)(PaneManagerContextEditor.SaveLine(1407152) + offset % PaneManagerContextEditor.SaveLine(1407156) / PaneManagerContextEditor.SaveLine(1407160)));
                return PaneManagerContextEditor.SaveLine(1407164) != 0;
            }
        }

        /// <summary>
        /// Inverse of DecomposeHangul. It either appends a trailing consonant to a two-part syllable,
        /// or joins a leading consonant and a vowel into a syllable.
        /// </summary>
        internal static bool ComposeHangul(int first, int second, out int composite) {
            // composite keeps this fixed value unless one of the two branches below sets it.
            composite = PaneManagerContextEditor.SaveLine(1407168);
            // The byte cast folds the range test and the follow-up test into one value. When first
            // or second is out of range, the fixed value from SaveLine decides; otherwise the
            // remainder test on first decides.
            if (((byte)((!(first >= PaneManagerContextEditor.SaveLine(1407172)
                            && first < PaneManagerContextEditor.SaveLine(1407176)
                            && second > PaneManagerContextEditor.SaveLine(1407180)
                            && second < PaneManagerContextEditor.SaveLine(1407184)))
                                ? PaneManagerContextEditor.SaveLine(1407200)
                                : ((first - PaneManagerContextEditor.SaveLine(1407188)) % PaneManagerContextEditor.SaveLine(1407192) == PaneManagerContextEditor.SaveLine(1407196) ? 1 : 0))) != 0) {
                // Adds the trailing part's distance from its base straight onto the syllable in
                // first.
                composite = first + (second - PaneManagerContextEditor.SaveLine(1407204));
                return PaneManagerContextEditor.SaveLine(1407208) != 0;
            }
            else if (((byte)((!(first >= PaneManagerContextEditor.SaveLine(1407212)
                            && first < PaneManagerContextEditor.SaveLine(1407216)
                            && second >= PaneManagerContextEditor.SaveLine(1407220)))
                                ? PaneManagerContextEditor.SaveLine(1407228)
                                : (second < PaneManagerContextEditor.SaveLine(1407224) ? 1 : 0))) != 0) {
                // e and m are the positions of the leading part and the vowel within their ranges;
                // each is scaled by its own stride and added to the syllable base.
                int e = first - PaneManagerContextEditor.SaveLine(1407232);
                int m = second - PaneManagerContextEditor.SaveLine(1407236);
                composite = PaneManagerContextEditor.SaveLine(1407240) + e * PaneManagerContextEditor.SaveLine(1407244) + m * PaneManagerContextEditor.SaveLine(1407248);
                return PaneManagerContextEditor.SaveLine(1407252) != 0;
            }
            else {
                return PaneManagerContextEditor.SaveLine(1407256) != 0;
            }
        }

        /// <summary>
        /// Tries DecomposeHangul first and goes to the tables only when that returns false; both
        /// outputs start at fixed values.
        /// </summary>
        internal static bool ReplaceTextFile(MethodSettings settings, int codePoint, out int first, out int second) {
            first = PaneManagerContextEditor.SaveLine(1407260);
            second = PaneManagerContextEditor.SaveLine(1407264);
            if (DecomposeHangul(codePoint, out first, out second)) {
                return PaneManagerContextEditor.SaveLine(1407268) != 0;
            }
            // ExitToolbar gives an index into the split data, or a value that the next test treats
            // as no entry.
            int index = ExitToolbar(codePoint);
            if (index == PaneManagerContextEditor.SaveLine(1407272)) {
                return PaneManagerContextEditor.SaveLine(1407276) != 0;
            }
            // After the offset is removed, the index runs across QueueList, ConfigHelper,
            // DirectoryFactory and StubStream in that order as if they were one array, so the
            // subtractions below must keep that order.
            index -= PaneManagerContextEditor.SaveLine(1407280);
            if (index < QueueList.lineAvailable.Length + ConfigHelper.lineAvailable.Length) {
                if (index < QueueList.lineAvailable.Length) {
                    first = QueueList.lineAvailable[index];
                }
                else {
                    index -= QueueList.lineAvailable.Length;
                    // ConfigHelper entries hold only part of the result; the masked entry is
                    // joined by OR with a fixed value to give first.
                    first = PaneManagerContextEditor.SaveLine(1407284) | ConfigHelper.lineAvailable[index] & PaneManagerContextEditor.SaveLine(1407288);
                }
                // The first two tables each give a single result, so second gets a fixed value.
                second = PaneManagerContextEditor.SaveLine(1407292);
                return PaneManagerContextEditor.SaveLine(1407296) != 0;
            }
            index -= QueueList.lineAvailable.Length + ConfigHelper.lineAvailable.Length;
            if (index < DirectoryFactory.lineAvailable.Length) {
                // A DirectoryFactory entry packs both results into one uint, read back by
                // DisposeGroup and SaveAspect.
                uint entry = (uint)DirectoryFactory.lineAvailable[index];
                first = DisposeGroup(entry);
                second = SaveAspect(entry);
                return PaneManagerContextEditor.SaveLine(1407300) != 0;
            }
            index -= DirectoryFactory.lineAvailable.Length;
            // Any remaining index is taken to fall inside StubStream, whose long entries hold both
            // results.
            long packed = StubStream.lineAvailable[index];
            first = SelectMenuItem((ulong)packed);
            second = DisableAssistant(packed);
            return PaneManagerContextEditor.SaveLine(1407304) != 0;
        }

        /// <summary>
        /// Tries ComposeHangul first, then looks the pair up in one of two sorted tables.
        /// </summary>
        internal static bool HidePartition(MethodSettings settings, int first, int second, out int composite) {
            if (ComposeHangul(first, second, out composite)) {
                return PaneManagerContextEditor.SaveLine(1407308) != 0;
            }
            int result = PaneManagerContextEditor.SaveLine(1407312);
            // Bit tests on first and second choose the table. When the condition holds, a 32-bit
            // key is searched in DirectoryFactory; otherwise a 64-bit key is searched in
            // StubStream.
            if (((byte)(((first & (long)(uint)PaneManagerContextEditor.SaveLine(1407316)) != 0L)
                            ? PaneManagerContextEditor.SaveLine(1407328)
                            : ((second & (long)(uint)PaneManagerContextEditor.SaveLine(1407320)) == PaneManagerContextEditor.SaveLine(1407324) ? 1 : 0))) != 0) {
                // The key holds first and second in their fields with a fixed low part.
                // ControlCollection masks each entry the same way before comparing, so the stored
                // result bits do not sway the search.
                int key = CopyMethod(first, second, PaneManagerContextEditor.SaveLine(1407332));
                int position = RemoveGroup<int>(key, DirectoryFactory.lineAvailable, new ServerConverter.ControlCollection());
                // On a miss, composite keeps the value ComposeHangul left in it.
                if (position == PaneManagerContextEditor.SaveLine(1407336)) {
                    return PaneManagerContextEditor.SaveLine(1407340) != 0;
                }
                // OrderComponent takes the composite from the low bits of the matching entry.
                result = OrderComponent(((uint)(DirectoryFactory.lineAvailable[position])));
            }
            else {
                long key = ProcessMenu(first, second, PaneManagerContextEditor.SaveLine(1407344));
                int position = RemoveGroup<long>(key, StubStream.lineAvailable, new ServerConverter.PathEditor());
                if (position == PaneManagerContextEditor.SaveLine(1407348)) {
                    return PaneManagerContextEditor.SaveLine(1407352) != 0;
                }
                // AddAssembly takes the composite from the low field of the matching long entry.
                result = AddAssembly(StubStream.lineAvailable[position]);
            }
            // A match whose result equals this value is still reported as no composite.
            if (result == PaneManagerContextEditor.SaveLine(1407356)) {
                return PaneManagerContextEditor.SaveLine(1407360) != 0;
            }
            composite = result;
            return PaneManagerContextEditor.SaveLine(1407364) != 0;
        }
        
        /// <summary>
        /// Maps an integer to a DomainResolver value. Below the split there are two single values
        /// and a run of eleven consecutive values; above it there are three single values.
        /// Everything else gets one shared default.
        /// </summary>
        internal static DomainResolver DetachStore(int value) {
            if (value <= PaneManagerContextEditor.SaveLine(1407368)) {
                if (value == PaneManagerContextEditor.SaveLine(1407372)) {
                    return (DomainResolver)PaneManagerContextEditor.SaveLine(1407396);
                }
                if (value == PaneManagerContextEditor.SaveLine(1407376)) {
                    return (DomainResolver)PaneManagerContextEditor.SaveLine(1407400);
                }
                // Subtracting the start of the run turns it into cases 0 to 10; other values in
                // the lower part fall through to the default.
                switch (value - PaneManagerContextEditor.SaveLine(1407380)) {
                    case 0:
                        return (DomainResolver)PaneManagerContextEditor.SaveLine(1407404);
                    case 1:
                        return (DomainResolver)PaneManagerContextEditor.SaveLine(1407408);
                    case 2:
                        return (DomainResolver)PaneManagerContextEditor.SaveLine(1407412);
                    case 3:
                        return (DomainResolver)PaneManagerContextEditor.SaveLine(1407416);
                    case 4:
                        return (DomainResolver)PaneManagerContextEditor.SaveLine(1407420);
                    case 5:
                        return (DomainResolver)PaneManagerContextEditor.SaveLine(1407424);
                    case 6:
                        return (DomainResolver)PaneManagerContextEditor.SaveLine(1407428);
                    case 7:
                        return (DomainResolver)PaneManagerContextEditor.SaveLine(1407432);
                    case 8:
                        return (DomainResolver)PaneManagerContextEditor.SaveLine(1407436);
                    case 9:
                        return (DomainResolver)PaneManagerContextEditor.SaveLine(1407440);
                    case 10:
                        return (DomainResolver)PaneManagerContextEditor.SaveLine(1407444);
                }
                return (DomainResolver)PaneManagerContextEditor.SaveLine(1407460);
            }
            if (value == PaneManagerContextEditor.SaveLine(1407384)) {
                return (DomainResolver)PaneManagerContextEditor.SaveLine(1407448);
            }
            if (value == PaneManagerContextEditor.SaveLine(1407388)) {
                return (DomainResolver)PaneManagerContextEditor.SaveLine(1407452);
            }
            if (value == PaneManagerContextEditor.SaveLine(1407392)) {
                return (DomainResolver)PaneManagerContextEditor.SaveLine(1407456);
            }
            return (DomainResolver)PaneManagerContextEditor.SaveLine(1407460);
        }
        
        /// <summary>
        /// Passes the code point and a fixed set of four values to PackageTable.RebuildAddin.
        /// </summary>
        internal static bool PublishReference(int codePoint) {
            return PackageTable.RebuildAddin(codePoint, PaneManagerContextEditor.SaveLine(1407464), PaneManagerContextEditor.SaveLine(1407468), PaneManagerContextEditor.SaveLine(1407472), PaneManagerContextEditor.SaveLine(1407476));
        }
        
        /// <summary>
        /// Packs three ints into one long by shifting high and middle into their fields and OR-ing
        /// low in place. Each int is sign-extended when widened, so low must be non-negative to
        /// leave the upper fields intact.
        /// </summary>
        internal static long ProcessMenu(int high, int middle, int low) {
            return (((long)(high)) << PaneManagerContextEditor.SaveLine(1407480)) | (((long)(middle)) << PaneManagerContextEditor.SaveLine(1407484)) | (low);
        }
        
        /// <summary>
        /// Uses an unsigned shift, so the top field comes back with zeros, not copies of the sign
        /// bit, shifted in.
        /// </summary>
        internal static int SelectMenuItem(ulong packed) {
            return ((int)((packed >> PaneManagerContextEditor.SaveLine(1407488))));
        }
        
        /// <summary>
        /// Shifts the signed long and then masks, so only the middle field's bits survive, whatever
        /// the sign.
        /// </summary>
        internal static int DisableAssistant(long packed) {
            return ((int)((packed >> PaneManagerContextEditor.SaveLine(1407492)) & PaneManagerContextEditor.SaveLine(1407496)));
        }
        
        internal static int AddAssembly(long packed) {
            return ((int)(packed & PaneManagerContextEditor.SaveLine(1407500)));
        }
        
        /// <summary>
        /// The 32-bit counterpart of ProcessMenu; each part is masked before shifting, so an
        /// oversized input cannot spill into a neighbouring field.
        /// </summary>
        internal static int CopyMethod(int high, int middle, int low) {
            return (((high & PaneManagerContextEditor.SaveLine(1407504)) << PaneManagerContextEditor.SaveLine(1407508)) | ((middle & PaneManagerContextEditor.SaveLine(1407512)) << PaneManagerContextEditor.SaveLine(1407516)) | (low & PaneManagerContextEditor.SaveLine(1407520)));
        }
        
        /// <summary>
        /// Reads the top field of a packed uint entry; the unsigned shift fills with zeros.
        /// </summary>
        internal static int DisposeGroup(uint packed) {
            return ((int)((packed >> PaneManagerContextEditor.SaveLine(1407524))));
        }
        
        /// <summary>
        /// Extracts the middle field and then sets fixed bits by OR, so the result always carries
        /// those bits whatever the entry holds.
        /// </summary>
        internal static int SaveAspect(uint packed) {
            return ((int)(packed >> PaneManagerContextEditor.SaveLine(1407528)) & PaneManagerContextEditor.SaveLine(1407532)) | PaneManagerContextEditor.SaveLine(1407536);
        }
        
        /// <summary>
        /// Keeps only the low field, which HidePartition uses as the composite.
        /// </summary>
        internal static int OrderComponent(uint packed) {
            return ((int)(packed) & PaneManagerContextEditor.SaveLine(1407540));
        }
        
        /// <summary>
        /// Three-stage walk whose last stage reads SolutionConverter.lineAvailable; code points at
        /// or above the bound get a fixed value without any lookup.
        /// </summary>
        internal static int ExitToolbar(int codePoint) {
            return ((codePoint < PaneManagerContextEditor.SaveLine(1407544))
                        ? SolutionConverter.lineAvailable[PaneManagerContextEditor.SaveLine(1407552) + ((DomainToken.lineAvailable[PaneManagerContextEditor.SaveLine(1407556) + ((DomainToken.lineAvailable[PaneManagerContextEditor.SaveLine(1407560) + (codePoint >> PaneManagerContextEditor.SaveLine(1407564) >> PaneManagerContextEditor.SaveLine(1407568))] << PaneManagerContextEditor.SaveLine(1407572)) + (codePoint >> PaneManagerContextEditor.SaveLine(1407576) & PaneManagerContextEditor.SaveLine(1407580)))] << PaneManagerContextEditor.SaveLine(1407584)) + (codePoint & PaneManagerContextEditor.SaveLine(1407588)))]
                        : PaneManagerContextEditor.SaveLine(1407548));
        }
        
        /// <summary>
        /// Same kind of walk, but the top stage reads a packed sub-byte field through FreeView, and
        /// the last stage reads ContextFactory.lineAvailable for the difference that ReduceDialog
        /// adds.
        /// </summary>
        internal static int EditBuilder(int codePoint) {
            return ((codePoint < PaneManagerContextEditor.SaveLine(1407592))
                        ? ContextFactory.lineAvailable[(DomainToken.lineAvailable[PaneManagerContextEditor.SaveLine(1407600) + ((DomainToken.lineAvailable[PaneManagerContextEditor.SaveLine(1407604) + ((FreeView(DomainToken.lineAvailable, PaneManagerContextEditor.SaveLine(1407608), codePoint >> PaneManagerContextEditor.SaveLine(1407612) >> PaneManagerContextEditor.SaveLine(1407616) >> PaneManagerContextEditor.SaveLine(1407620)) << PaneManagerContextEditor.SaveLine(1407624)) + (codePoint >> PaneManagerContextEditor.SaveLine(1407628) >> PaneManagerContextEditor.SaveLine(1407632) & PaneManagerContextEditor.SaveLine(1407636)))] << PaneManagerContextEditor.SaveLine(1407640)) + (codePoint >> PaneManagerContextEditor.SaveLine(1407644) & PaneManagerContextEditor.SaveLine(1407648)))] << PaneManagerContextEditor.SaveLine(1407652)) + (codePoint & PaneManagerContextEditor.SaveLine(1407656))]
                        : PaneManagerContextEditor.SaveLine(1407596));
        }
        
        /// <summary>
        /// Several small fields share one byte. The index shifted right selects the byte after
        /// offset, the low index bits scaled by a shift give the bit position, and the final mask
        /// keeps one field.
        /// </summary>
        internal static int FreeView(byte[] data, int offset, int index) {
            return data[offset + (index >> PaneManagerContextEditor.SaveLine(1407660))] >> ((index & PaneManagerContextEditor.SaveLine(1407664)) << PaneManagerContextEditor.SaveLine(1407668) & PaneManagerContextEditor.SaveLine(1407672)) & PaneManagerContextEditor.SaveLine(1407676);
        }
        
        /// <summary>
        /// Binary search over items, which must be sorted by the masked values that
        /// ControlCollection compares. It returns the matching position, or its starting value when
        /// nothing matches. With several equal keys, whichever one the halving reaches first is
        /// returned.
        /// </summary>
        internal static int RemoveGroup(int key, int[] items) {
            int result = PaneManagerContextEditor.SaveLine(1407680);
            ServerConverter.ControlCollection comparer = new ServerConverter.ControlCollection();
            int low = PaneManagerContextEditor.SaveLine(1407684);
            int high = items.Length - PaneManagerContextEditor.SaveLine(1407688);
            while ((low > high ? 1 : 0) == PaneManagerContextEditor.SaveLine(1407712)) {
                int middle = (low + high) / PaneManagerContextEditor.SaveLine(1407692);
                int item = items[middle];
                int order = comparer.Compare(key, item);
                if (order < PaneManagerContextEditor.SaveLine(1407696)) {
                    high = middle - PaneManagerContextEditor.SaveLine(1407700);
                }
                else if (order > PaneManagerContextEditor.SaveLine(1407704)) {
                    low = middle + PaneManagerContextEditor.SaveLine(1407708);
                }
                else {
                    result = middle;
                    break;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Generic form of the search above; HidePartition passes a comparer so the same loop
        /// serves both the int and the long tables.
        /// </summary>
        internal static int RemoveGroup<T>(T key, T[] items, IComparer<T> comparer) {
            int result = PaneManagerContextEditor.SaveLine(1407716);
            int low = PaneManagerContextEditor.SaveLine(1407720);
            int high = items.Length - PaneManagerContextEditor.SaveLine(1407724);
            while ((low > high ? 1 : 0) == PaneManagerContextEditor.SaveLine(1407748)) {
                int middle = (low + high) / PaneManagerContextEditor.SaveLine(1407728);
                T item = items[middle];
                int order = comparer.Compare(key, item);
                if (order < PaneManagerContextEditor.SaveLine(1407732)) {
                    high = middle - PaneManagerContextEditor.SaveLine(1407736);
                }
                else if (order > PaneManagerContextEditor.SaveLine(1407740)) {
                    low = middle + PaneManagerContextEditor.SaveLine(1407744);
                }
                else {
                    result = middle;
                    break;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Orders a key against a table entry as unsigned values. Only the entry is masked, with a
        /// mask built by CopyMethod, so the key must already have zeros outside the compared
        /// fields.
        /// </summary>
        internal class ControlCollection : IComparer<int> {
            
            public int Compare(int x, int y) {
                uint a = ((uint)(x));
                uint b = ((uint)((y
                    & ServerConverter.CopyMethod(PaneManagerContextEditor.SaveLine(2977894), PaneManagerContextEditor.SaveLine(2977898), PaneManagerContextEditor.SaveLine(2977902)))));
                return a < b ? PaneManagerContextEditor.SaveLine(2977914) : a > b ? PaneManagerContextEditor.SaveLine(2977910) : PaneManagerContextEditor.SaveLine(2977906);
            }
        }
        
        /// <summary>
        /// Long counterpart of ControlCollection: it masks the entry with a mask built by
        /// ProcessMenu and compares as signed longs, so StubStream must be sorted in signed order.
        /// </summary>
        internal class PathEditor : IComparer<long> {
            
            public int Compare(long key, long value) {
                value &= ServerConverter.ProcessMenu(PaneManagerContextEditor.SaveLine(2977918), PaneManagerContextEditor.SaveLine(2977922), PaneManagerContextEditor.SaveLine(2977926));
                return key < value ? PaneManagerContextEditor.SaveLine(2977938) : key > value ? PaneManagerContextEditor.SaveLine(2977934) : PaneManagerContextEditor.SaveLine(2977930);
            }
        }
    }
}
