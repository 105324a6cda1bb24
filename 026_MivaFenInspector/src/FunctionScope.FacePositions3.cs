/*
 * Builds the static string-to-int lookup fontMap from a fixed table of 223 assignments. Each
 * assignment passes one integer to ImageOptionsAspectDesigner.BuildDomain to get the string key
 * and another to PaneScopeAspectDesigner.HideSolution to get the value. RebuildDirectory first
 * points fontMap at a new dictionary, so every call starts from an empty map and drops earlier
 * contents. Entries go in through the indexer rather than Add, so a key that comes up again
 * replaces its earlier value instead of throwing. The last assignment for a key therefore decides
 * what later lookups in fontMap return.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector;

internal partial class FunctionScope : ReferenceCollection
{
    /// <summary>
    /// It has no access modifier, so it is private and can only be called from inside
    /// FunctionScope. It is static, so the table it builds is shared by every FunctionScope
    /// instance rather than held per object. Calling it again repeats all 446 helper calls and
    /// builds the whole map from scratch, with no check of whether fontMap already held data.
    /// </summary>
    static void RebuildDirectory()
    {
        // Assigning a fresh dictionary drops every entry the previous map held, and any code that
        // still holds a reference to the old dictionary keeps seeing the old contents. The
        // dictionary is created without a comparer, so string keys are matched by the default
        // ordinal, case-sensitive equality. Two keys that differ only in letter case become
        // separate entries. No capacity is given, so the dictionary grows as entries are added.
        fontMap = new Dictionary<string, int>();

        // C# evaluates an indexer assignment left to right: fontMap is read, then BuildDomain runs
        // for the key, then HideSolution runs for the value, and only then the setter stores the
        // pair. Here BuildDomain(34333) is called before HideSolution(96701). The HideSolution
        // argument rises by exactly 4 with each statement: 96701 here, 96705 on the next, and
        // 97589 on the last, which is 96701 + 4 × 222.
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34333)] = PaneScopeAspectDesigner.HideSolution(96701);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34344)] = PaneScopeAspectDesigner.HideSolution(96705);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34357)] = PaneScopeAspectDesigner.HideSolution(96709);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34374)] = PaneScopeAspectDesigner.HideSolution(96713);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34395)] = PaneScopeAspectDesigner.HideSolution(96717);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34408)] = PaneScopeAspectDesigner.HideSolution(96721);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34423)] = PaneScopeAspectDesigner.HideSolution(96725);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35197)] = PaneScopeAspectDesigner.HideSolution(96729);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34463)] = PaneScopeAspectDesigner.HideSolution(96733);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34482)] = PaneScopeAspectDesigner.HideSolution(96737);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34503)] = PaneScopeAspectDesigner.HideSolution(96741);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34520)] = PaneScopeAspectDesigner.HideSolution(96745);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34529)] = PaneScopeAspectDesigner.HideSolution(96749);
        // BuildDomain is called with 34540 twice in this method: here with HideSolution(96753) and
        // again near the end with HideSolution(97261). If BuildDomain returns equal strings for
        // equal arguments, the indexer setter overwrites this value, and after the method finishes
        // the key maps to the later result.
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34540)] = PaneScopeAspectDesigner.HideSolution(96753);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34553)] = PaneScopeAspectDesigner.HideSolution(96757);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34566)] = PaneScopeAspectDesigner.HideSolution(96761);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34577)] = PaneScopeAspectDesigner.HideSolution(96765);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34586)] = PaneScopeAspectDesigner.HideSolution(96769);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34593)] = PaneScopeAspectDesigner.HideSolution(96773);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34600)] = PaneScopeAspectDesigner.HideSolution(96777);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34611)] = PaneScopeAspectDesigner.HideSolution(96781);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34620)] = PaneScopeAspectDesigner.HideSolution(96785);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34629)] = PaneScopeAspectDesigner.HideSolution(96789);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34636)] = PaneScopeAspectDesigner.HideSolution(96793);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34647)] = PaneScopeAspectDesigner.HideSolution(96797);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34658)] = PaneScopeAspectDesigner.HideSolution(96801);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34667)] = PaneScopeAspectDesigner.HideSolution(96805);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34678)] = PaneScopeAspectDesigner.HideSolution(96809);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34697)] = PaneScopeAspectDesigner.HideSolution(96813);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34706)] = PaneScopeAspectDesigner.HideSolution(96817);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34717)] = PaneScopeAspectDesigner.HideSolution(96821);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34732)] = PaneScopeAspectDesigner.HideSolution(96825);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34749)] = PaneScopeAspectDesigner.HideSolution(96829);
        // Key arguments do not step evenly the way the value arguments do. Here 1308 and 13887 sit
        // between 34749 and 34754. Further on, 34754 to 34802 rises by 3 per statement, and other
        // runs jump around. A statement's key argument therefore cannot be worked out from its
        // neighbours; each pair has to be read as written.
        fontMap[ImageOptionsAspectDesigner.BuildDomain(1308)] = PaneScopeAspectDesigner.HideSolution(96833);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(13887)] = PaneScopeAspectDesigner.HideSolution(96837);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34754)] = PaneScopeAspectDesigner.HideSolution(96841);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34757)] = PaneScopeAspectDesigner.HideSolution(96845);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34760)] = PaneScopeAspectDesigner.HideSolution(96849);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(19541)] = PaneScopeAspectDesigner.HideSolution(96853);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34763)] = PaneScopeAspectDesigner.HideSolution(96857);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34766)] = PaneScopeAspectDesigner.HideSolution(96861);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34769)] = PaneScopeAspectDesigner.HideSolution(96865);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34772)] = PaneScopeAspectDesigner.HideSolution(96869);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34775)] = PaneScopeAspectDesigner.HideSolution(96873);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34778)] = PaneScopeAspectDesigner.HideSolution(96877);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34781)] = PaneScopeAspectDesigner.HideSolution(96881);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34784)] = PaneScopeAspectDesigner.HideSolution(96885);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34787)] = PaneScopeAspectDesigner.HideSolution(96889);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34790)] = PaneScopeAspectDesigner.HideSolution(96893);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34793)] = PaneScopeAspectDesigner.HideSolution(96897);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34796)] = PaneScopeAspectDesigner.HideSolution(96901);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34799)] = PaneScopeAspectDesigner.HideSolution(96905);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34802)] = PaneScopeAspectDesigner.HideSolution(96909);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(21645)] = PaneScopeAspectDesigner.HideSolution(96913);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34805)] = PaneScopeAspectDesigner.HideSolution(96917);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34808)] = PaneScopeAspectDesigner.HideSolution(96921);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(1311)] = PaneScopeAspectDesigner.HideSolution(96925);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34811)] = PaneScopeAspectDesigner.HideSolution(96929);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34814)] = PaneScopeAspectDesigner.HideSolution(96933);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34817)] = PaneScopeAspectDesigner.HideSolution(96937);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34840)] = PaneScopeAspectDesigner.HideSolution(96941);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34859)] = PaneScopeAspectDesigner.HideSolution(96945);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34884)] = PaneScopeAspectDesigner.HideSolution(96949);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34907)] = PaneScopeAspectDesigner.HideSolution(96953);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35619)] = PaneScopeAspectDesigner.HideSolution(96957);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34947)] = PaneScopeAspectDesigner.HideSolution(96961);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34950)] = PaneScopeAspectDesigner.HideSolution(96965);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34953)] = PaneScopeAspectDesigner.HideSolution(96969);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(33076)] = PaneScopeAspectDesigner.HideSolution(96973);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34956)] = PaneScopeAspectDesigner.HideSolution(96977);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(21469)] = PaneScopeAspectDesigner.HideSolution(96981);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(33474)] = PaneScopeAspectDesigner.HideSolution(96985);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34959)] = PaneScopeAspectDesigner.HideSolution(96989);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34962)] = PaneScopeAspectDesigner.HideSolution(96993);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34965)] = PaneScopeAspectDesigner.HideSolution(96997);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34968)] = PaneScopeAspectDesigner.HideSolution(97001);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34971)] = PaneScopeAspectDesigner.HideSolution(97005);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34974)] = PaneScopeAspectDesigner.HideSolution(97009);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34977)] = PaneScopeAspectDesigner.HideSolution(97013);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34980)] = PaneScopeAspectDesigner.HideSolution(97017);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34983)] = PaneScopeAspectDesigner.HideSolution(97021);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34986)] = PaneScopeAspectDesigner.HideSolution(97025);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34989)] = PaneScopeAspectDesigner.HideSolution(97029);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34992)] = PaneScopeAspectDesigner.HideSolution(97033);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34995)] = PaneScopeAspectDesigner.HideSolution(97037);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34998)] = PaneScopeAspectDesigner.HideSolution(97041);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35001)] = PaneScopeAspectDesigner.HideSolution(97045);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35004)] = PaneScopeAspectDesigner.HideSolution(97049);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(1314)] = PaneScopeAspectDesigner.HideSolution(97053);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35007)] = PaneScopeAspectDesigner.HideSolution(97057);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35010)] = PaneScopeAspectDesigner.HideSolution(97061);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35013)] = PaneScopeAspectDesigner.HideSolution(97065);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35032)] = PaneScopeAspectDesigner.HideSolution(97069);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35039)] = PaneScopeAspectDesigner.HideSolution(97073);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35060)] = PaneScopeAspectDesigner.HideSolution(97077);
        // This is the first of seven statements that pass 35431 to BuildDomain. Their HideSolution
        // arguments, in order, are 97081, 97089, 97137, 97145, 97149, 97169 and 97201. Given equal
        // keys for the equal argument, each of these writes replaces the value stored by the one
        // before it.
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(97081);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(41391)] = PaneScopeAspectDesigner.HideSolution(97085);
        // Same key argument as two statements earlier, with the unrelated 41391 in between. The
        // HideSolution(97081) value just stored is replaced by HideSolution(97089), assuming the
        // same string comes back for the same argument. The dictionary's count does not change
        // here, because the indexer updates the existing entry rather than adding one.
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(97089);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35444)] = PaneScopeAspectDesigner.HideSolution(97093);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35152)] = PaneScopeAspectDesigner.HideSolution(97097);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35473)] = PaneScopeAspectDesigner.HideSolution(97101);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35554)] = PaneScopeAspectDesigner.HideSolution(97105);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35351)] = PaneScopeAspectDesigner.HideSolution(97109);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35364)] = PaneScopeAspectDesigner.HideSolution(97113);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35641)] = PaneScopeAspectDesigner.HideSolution(97117);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35571)] = PaneScopeAspectDesigner.HideSolution(97121);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36665)] = PaneScopeAspectDesigner.HideSolution(97125);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35272)] = PaneScopeAspectDesigner.HideSolution(97129);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35873)] = PaneScopeAspectDesigner.HideSolution(97133);
        // Third use of 35431 as the key argument. Whatever the key held after the
        // HideSolution(97089) write is replaced with HideSolution(97137). Each of these repeated
        // writes still calls both helpers, so their cost and any side effects happen even though
        // the earlier values do not survive.
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(97137);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36778)] = PaneScopeAspectDesigner.HideSolution(97141);
        // Fourth and fifth uses of 35431 follow back to back. This one stores HideSolution(97145),
        // and the very next statement replaces it with HideSolution(97149). Only the order of
        // these writes decides which value the key keeps at any moment during the rebuild.
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(97145);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(97149);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34928)] = PaneScopeAspectDesigner.HideSolution(97153);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34442)] = PaneScopeAspectDesigner.HideSolution(97157);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35220)] = PaneScopeAspectDesigner.HideSolution(97161);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35498)] = PaneScopeAspectDesigner.HideSolution(97165);
        // Sixth use of 35431, storing HideSolution(97169) over the earlier values. One more write
        // for this key argument comes later, so this value does not last to the end of the method.
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(97169);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35338)] = PaneScopeAspectDesigner.HideSolution(97173);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35806)] = PaneScopeAspectDesigner.HideSolution(97177);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35662)] = PaneScopeAspectDesigner.HideSolution(97181);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36026)] = PaneScopeAspectDesigner.HideSolution(97185);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(37130)] = PaneScopeAspectDesigner.HideSolution(97189);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35299)] = PaneScopeAspectDesigner.HideSolution(97193);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35951)] = PaneScopeAspectDesigner.HideSolution(97197);
        // This is the last statement that passes 35431 to BuildDomain. After RebuildDirectory
        // returns, that key maps to HideSolution(97201); the six earlier values for it are no
        // longer in fontMap. Moving this statement above any of the others with the same key
        // argument would change which value remains.
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(97201);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(37243)] = PaneScopeAspectDesigner.HideSolution(97205);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36759)] = PaneScopeAspectDesigner.HideSolution(97209);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35081)] = PaneScopeAspectDesigner.HideSolution(97213);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35102)] = PaneScopeAspectDesigner.HideSolution(97217);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35111)] = PaneScopeAspectDesigner.HideSolution(97221);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35180)] = PaneScopeAspectDesigner.HideSolution(97225);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35145)] = PaneScopeAspectDesigner.HideSolution(97229);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36131)] = PaneScopeAspectDesigner.HideSolution(97233);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35165)] = PaneScopeAspectDesigner.HideSolution(97237);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35716)] = PaneScopeAspectDesigner.HideSolution(97241);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36307)] = PaneScopeAspectDesigner.HideSolution(97245);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35824)] = PaneScopeAspectDesigner.HideSolution(97249);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35245)] = PaneScopeAspectDesigner.HideSolution(97253);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36000)] = PaneScopeAspectDesigner.HideSolution(97257);
        // Second use of 34540 as the key argument. Its value from HideSolution(96753), stored near
        // the start, is replaced with HideSolution(97261), provided BuildDomain returns the same
        // string both times. This is the value the key keeps once the method ends.
        fontMap[ImageOptionsAspectDesigner.BuildDomain(34540)] = PaneScopeAspectDesigner.HideSolution(97261);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36224)] = PaneScopeAspectDesigner.HideSolution(97265);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35673)] = PaneScopeAspectDesigner.HideSolution(97269);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36150)] = PaneScopeAspectDesigner.HideSolution(97273);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36067)] = PaneScopeAspectDesigner.HideSolution(97277);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36201)] = PaneScopeAspectDesigner.HideSolution(97281);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36280)] = PaneScopeAspectDesigner.HideSolution(97285);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35630)] = PaneScopeAspectDesigner.HideSolution(97289);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36021)] = PaneScopeAspectDesigner.HideSolution(97293);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35412)] = PaneScopeAspectDesigner.HideSolution(97297);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35383)] = PaneScopeAspectDesigner.HideSolution(97301);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35742)] = PaneScopeAspectDesigner.HideSolution(97305);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35977)] = PaneScopeAspectDesigner.HideSolution(97309);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35878)] = PaneScopeAspectDesigner.HideSolution(97313);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35525)] = PaneScopeAspectDesigner.HideSolution(97317);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36097)] = PaneScopeAspectDesigner.HideSolution(97321);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36052)] = PaneScopeAspectDesigner.HideSolution(97325);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36174)] = PaneScopeAspectDesigner.HideSolution(97329);
        // Statement order matters only where keys repeat. For keys that appear once, the final
        // lookups are the same whatever order the pairs are inserted in. Dictionary does not
        // promise that enumerating fontMap follows insertion order, so a caller cannot rely on
        // entry order.
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35594)] = PaneScopeAspectDesigner.HideSolution(97333);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36381)] = PaneScopeAspectDesigner.HideSolution(97337);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36326)] = PaneScopeAspectDesigner.HideSolution(97341);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36339)] = PaneScopeAspectDesigner.HideSolution(97345);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36405)] = PaneScopeAspectDesigner.HideSolution(97349);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36362)] = PaneScopeAspectDesigner.HideSolution(97353);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36394)] = PaneScopeAspectDesigner.HideSolution(97357);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35819)] = PaneScopeAspectDesigner.HideSolution(97361);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36418)] = PaneScopeAspectDesigner.HideSolution(97365);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36490)] = PaneScopeAspectDesigner.HideSolution(97369);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36435)] = PaneScopeAspectDesigner.HideSolution(97373);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36448)] = PaneScopeAspectDesigner.HideSolution(97377);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36471)] = PaneScopeAspectDesigner.HideSolution(97381);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36558)] = PaneScopeAspectDesigner.HideSolution(97385);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36503)] = PaneScopeAspectDesigner.HideSolution(97389);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36516)] = PaneScopeAspectDesigner.HideSolution(97393);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36539)] = PaneScopeAspectDesigner.HideSolution(97397);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36045)] = PaneScopeAspectDesigner.HideSolution(97401);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36571)] = PaneScopeAspectDesigner.HideSolution(97405);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36639)] = PaneScopeAspectDesigner.HideSolution(97409);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36584)] = PaneScopeAspectDesigner.HideSolution(97413);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36597)] = PaneScopeAspectDesigner.HideSolution(97417);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36652)] = PaneScopeAspectDesigner.HideSolution(97421);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36620)] = PaneScopeAspectDesigner.HideSolution(97425);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36263)] = PaneScopeAspectDesigner.HideSolution(97429);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35860)] = PaneScopeAspectDesigner.HideSolution(97433);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36733)] = PaneScopeAspectDesigner.HideSolution(97437);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36678)] = PaneScopeAspectDesigner.HideSolution(97441);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36691)] = PaneScopeAspectDesigner.HideSolution(97445);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36714)] = PaneScopeAspectDesigner.HideSolution(97449);
        // Dictionary rejects a null key, so a null result from BuildDomain here or anywhere in the
        // table would make the indexer throw ArgumentNullException. The value half cannot cause
        // that, because HideSolution's result is stored as an int, which cannot be null. The same
        // holds for any exception thrown by either helper.
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36746)] = PaneScopeAspectDesigner.HideSolution(97453);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36086)] = PaneScopeAspectDesigner.HideSolution(97457);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35956)] = PaneScopeAspectDesigner.HideSolution(97461);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36846)] = PaneScopeAspectDesigner.HideSolution(97465);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36791)] = PaneScopeAspectDesigner.HideSolution(97469);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36804)] = PaneScopeAspectDesigner.HideSolution(97473);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36870)] = PaneScopeAspectDesigner.HideSolution(97477);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36827)] = PaneScopeAspectDesigner.HideSolution(97481);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36859)] = PaneScopeAspectDesigner.HideSolution(97485);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35903)] = PaneScopeAspectDesigner.HideSolution(97489);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36883)] = PaneScopeAspectDesigner.HideSolution(97493);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36955)] = PaneScopeAspectDesigner.HideSolution(97497);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36900)] = PaneScopeAspectDesigner.HideSolution(97501);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36913)] = PaneScopeAspectDesigner.HideSolution(97505);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36936)] = PaneScopeAspectDesigner.HideSolution(97509);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(37023)] = PaneScopeAspectDesigner.HideSolution(97513);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36968)] = PaneScopeAspectDesigner.HideSolution(97517);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36981)] = PaneScopeAspectDesigner.HideSolution(97521);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(37004)] = PaneScopeAspectDesigner.HideSolution(97525);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36256)] = PaneScopeAspectDesigner.HideSolution(97529);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(37036)] = PaneScopeAspectDesigner.HideSolution(97533);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(37104)] = PaneScopeAspectDesigner.HideSolution(97537);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(37049)] = PaneScopeAspectDesigner.HideSolution(97541);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(37062)] = PaneScopeAspectDesigner.HideSolution(97545);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(37117)] = PaneScopeAspectDesigner.HideSolution(97549);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(37085)] = PaneScopeAspectDesigner.HideSolution(97553);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36118)] = PaneScopeAspectDesigner.HideSolution(97557);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(35938)] = PaneScopeAspectDesigner.HideSolution(97561);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(37198)] = PaneScopeAspectDesigner.HideSolution(97565);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(37143)] = PaneScopeAspectDesigner.HideSolution(97569);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(37156)] = PaneScopeAspectDesigner.HideSolution(97573);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(37179)] = PaneScopeAspectDesigner.HideSolution(97577);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(37211)] = PaneScopeAspectDesigner.HideSolution(97581);
        fontMap[ImageOptionsAspectDesigner.BuildDomain(36163)] = PaneScopeAspectDesigner.HideSolution(97585);
        // This final pair completes the table, and the method returns nothing and checks no
        // counts. fontMap already refers to the new dictionary from the start of the method. If
        // any earlier call throws, the exception leaves RebuildDirectory with fontMap holding only
        // the pairs stored before that point, and none of the statements after it run.
        fontMap[ImageOptionsAspectDesigner.BuildDomain(37224)] = PaneScopeAspectDesigner.HideSolution(97589);
    }
}
