/*
 * Builds a shared lookup table that turns strings produced by ToolbarService.NavigateProcess into
 * small integer codes from 0 to 222. JoinEditor replaces the static lockCache field with a fresh
 * Dictionary<string, int> and fills it through 422 indexer assignments. Most of those assignments
 * come in pairs, where two different NavigateProcess arguments receive the same code. Because the
 * field is static, the finished map is shared by every ReferenceSettings instance and by the other
 * parts of this partial class. An assignment to a key that is already present overwrites the
 * earlier value, so the order of the statements decides the final code of any repeated key.
 */
using MivaFen.Render;

namespace MivaFen.Render.Xamarin.iOS
{
    using System.Collections.Generic;
    
    internal partial class ReferenceSettings : ResourceStack
    {        
        #region methods
        /// <summary>
        /// Being private and static, this can only be called from inside ReferenceSettings,
        /// including its other partial parts, and it acts on class-level state rather than on an
        /// instance. It takes no input and returns nothing; its whole effect is the new content of
        /// lockCache. Each call makes 422 calls to NavigateProcess and hashes every returned
        /// string. Calling it again rebuilds the whole table from scratch rather than adding to the
        /// existing one.
        /// </summary>
        private static void JoinEditor()
        {
            // Assigning a new dictionary discards the map the field held before, so a second call
            // starts from empty instead of merging. Anything still holding a reference to the old
            // dictionary keeps the old entries. The field is set before any entry is added, so
            // code that reads lockCache while this method is still running sees only part of the
            // table. The default string comparer is used, which compares ordinally and
            // case-sensitively, so two strings that differ only in letter case are separate keys.
            ReferenceSettings.lockCache = new Dictionary<string, int>();

            // Each key is whatever string NavigateProcess returns for the given number; the number
            // itself is never stored. The indexer form is used rather than Add. Add throws
            // ArgumentException when the key already exists, while the indexer silently replaces
            // the value, which lets the repeated arguments further down run without failing. If
            // NavigateProcess returned null here, the indexer would throw ArgumentNullException
            // and lockCache would be left partly filled. Code 0 gets this single key only.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(30922)] = 0;
            // From here, most codes are written twice: once for an argument in the 40000s and once
            // for an argument in the 30000s. That makes the lookup many-to-one, and it cannot be
            // inverted. For example, the strings from NavigateProcess(40260) and
            // NavigateProcess(30933) both read back as 1. If the two strings were ever equal, the
            // second statement would simply write 1 over 1 and the table would hold one entry
            // fewer.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40260)] = 1;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(30933)] = 1;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40265)] = 2;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(30946)] = 2;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40270)] = 3;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(30963)] = 3;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40279)] = 4;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(30984)] = 4;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40284)] = 5;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(30997)] = 5;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40289)] = 6;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31012)] = 6;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40294)] = 7;
            // Within a pair the two keys are different arguments, so which of the two statements
            // runs first does not change the result. Order only matters when the same argument
            // appears more than once in the method, as happens further down.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31807)] = 7;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40303)] = 8;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31052)] = 8;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40312)] = 9;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31071)] = 9;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40321)] = 10;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31092)] = 10;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40328)] = 11;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31109)] = 11;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40335)] = 12;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31118)] = 12;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40342)] = 13;
            // The argument 31129 is written here with 13 and is written again later with 141. If
            // NavigateProcess returns the same string for the same argument, the later write wins.
            // A lookup after the method returns then yields 141, not 13, and swapping the two
            // statements would flip that outcome.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31129)] = 13;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40349)] = 14;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31142)] = 14;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40356)] = 15;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31155)] = 15;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40363)] = 16;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31166)] = 16;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40372)] = 17;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31175)] = 17;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40379)] = 18;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31182)] = 18;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40386)] = 19;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31189)] = 19;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40393)] = 20;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31200)] = 20;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40400)] = 21;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31209)] = 21;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40407)] = 22;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31218)] = 22;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40414)] = 23;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31225)] = 23;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40421)] = 24;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31236)] = 24;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40428)] = 25;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31247)] = 25;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40435)] = 26;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31256)] = 26;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40442)] = 27;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31267)] = 27;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40449)] = 28;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31286)] = 28;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40456)] = 29;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31295)] = 29;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40461)] = 30;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31306)] = 30;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40466)] = 31;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31321)] = 31;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40471)] = 32;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31338)] = 32;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40476)] = 33;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31343)] = 33;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40483)] = 34;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31346)] = 34;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40490)] = 35;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31349)] = 35;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40497)] = 36;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31352)] = 36;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40504)] = 37;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31355)] = 37;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40511)] = 38;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31358)] = 38;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40518)] = 39;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31361)] = 39;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40525)] = 40;
            // The argument 166 is far below the 30000s used by its neighbours, yet it is handled
            // the same way: its string shares code 40 with the string from NavigateProcess(40525).
            // The dictionary keeps no record of which range an argument came from, so a lookup
            // cannot tell this entry apart from the others.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(166)] = 40;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40532)] = 41;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31364)] = 41;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40539)] = 42;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31367)] = 42;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40546)] = 43;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31370)] = 43;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40553)] = 44;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31373)] = 44;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40560)] = 45;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31376)] = 45;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40567)] = 46;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31379)] = 46;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40574)] = 47;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31382)] = 47;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40581)] = 48;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31385)] = 48;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40588)] = 49;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31388)] = 49;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40595)] = 50;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31391)] = 50;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40602)] = 51;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31394)] = 51;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40609)] = 52;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31397)] = 52;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40616)] = 53;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31400)] = 53;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40623)] = 54;
            // As with 166 above, the small argument 163 simply supplies the second key for code
            // 54. Only the returned string and the code take part in lookups.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(163)] = 54;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40630)] = 55;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31403)] = 55;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40637)] = 56;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31406)] = 56;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40644)] = 57;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31409)] = 57;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40651)] = 58;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31412)] = 58;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40658)] = 59;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31415)] = 59;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40665)] = 60;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31438)] = 60;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40672)] = 61;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31457)] = 61;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40679)] = 62;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31482)] = 62;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40686)] = 63;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31505)] = 63;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40693)] = 64;
            // The keys are computed at fill time through NavigateProcess rather than written out
            // as literals. If what NavigateProcess returns depends on state that changes between
            // calls, a later call of JoinEditor can map the same codes to different strings.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32229)] = 64;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40700)] = 65;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31545)] = 65;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40707)] = 66;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31548)] = 66;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40714)] = 67;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31551)] = 67;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40721)] = 68;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31554)] = 68;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40728)] = 69;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31557)] = 69;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40735)] = 70;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31560)] = 70;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40742)] = 71;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31563)] = 71;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40749)] = 72;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31566)] = 72;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40756)] = 73;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31569)] = 73;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40763)] = 74;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31572)] = 74;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40770)] = 75;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31575)] = 75;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40777)] = 76;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31578)] = 76;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40784)] = 77;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31581)] = 77;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40791)] = 78;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31584)] = 78;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40798)] = 79;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31587)] = 79;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40805)] = 80;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31590)] = 80;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40814)] = 81;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31593)] = 81;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40821)] = 82;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31596)] = 82;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40830)] = 83;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31599)] = 83;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40837)] = 84;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31602)] = 84;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40844)] = 85;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31605)] = 85;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40851)] = 86;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31608)] = 86;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40858)] = 87;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31611)] = 87;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40865)] = 88;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31614)] = 88;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40872)] = 89;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31617)] = 89;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40879)] = 90;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31620)] = 90;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40886)] = 91;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31623)] = 91;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40893)] = 92;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31642)] = 92;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40900)] = 93;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31649)] = 93;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40907)] = 94;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31670)] = 94;
            // Code 95 is the first value written with a single key and no 40000-range partner. The
            // argument 32041 comes back six more times below, with 97, 109, 111, 112, 117 and 125.
            // With a stable NavigateProcess, each of those writes replaces the previous value of
            // this one key, tracing 95 → 97 → 109 → 111 → 112 → 117 → 125.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32041)] = 95;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40916)] = 96;
            // The argument 38015 lies outside the 30000–33999 span of the other partner arguments,
            // but it is paired with the 40000-range key for code 96 in the same way.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(38015)] = 96;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40923)] = 97;
            // This is the second write for 32041, and it replaces 95 with 97 when the string is
            // the same. The other half of this pair, from 40923, keeps 97 for good, because that
            // argument is not repeated anywhere in the method.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32041)] = 97;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40930)] = 98;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32054)] = 98;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40937)] = 99;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31762)] = 99;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40944)] = 100;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32083)] = 100;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40951)] = 101;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32164)] = 101;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40958)] = 102;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31961)] = 102;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40967)] = 103;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31974)] = 103;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40974)] = 104;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32251)] = 104;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40983)] = 105;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32181)] = 105;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40990)] = 106;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33275)] = 106;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(40997)] = 107;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31882)] = 107;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41004)] = 108;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32483)] = 108;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41011)] = 109;
            // This is the third write for 32041, giving 109, while the partner key from 41011
            // holds 109 permanently. After this statement the 40000-range partner keys stop until
            // code 129.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32041)] = 109;
            // Codes 110 through 127 are each written with one key only, not a pair. Among these
            // eighteen statements, the four that use 32041 (111, 112, 117 and 125) change an
            // existing entry instead of adding one. With a stable NavigateProcess, this run
            // therefore adds at most fourteen new keys.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33388)] = 110;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32041)] = 111;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32041)] = 112;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31526)] = 113;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31031)] = 114;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31830)] = 115;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32108)] = 116;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32041)] = 117;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31948)] = 118;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32416)] = 119;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32272)] = 120;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32636)] = 121;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33740)] = 122;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31909)] = 123;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32561)] = 124;
            // This is the last write for 32041. With a stable NavigateProcess, it is the value
            // every later lookup of that string returns: 125. Moving an earlier 32041 statement
            // below this one, or deleting this one, changes the result; if only this statement
            // were removed, the lookup would yield 117.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32041)] = 125;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33853)] = 126;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33369)] = 127;
            // Pairing resumes here. The 41000-range arguments mostly rise by 9 from one pair to
            // the next (41018, 41027, 41036), while the other argument of each pair follows no
            // order. The next code written after 127 is 129.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41018)] = 129;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31691)] = 129;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41027)] = 130;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31712)] = 130;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41036)] = 131;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31721)] = 131;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41045)] = 132;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31790)] = 132;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41054)] = 133;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31755)] = 133;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41063)] = 134;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32741)] = 134;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41072)] = 135;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31775)] = 135;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41081)] = 136;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32326)] = 136;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41090)] = 137;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32917)] = 137;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41099)] = 138;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32434)] = 138;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41108)] = 139;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31855)] = 139;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41117)] = 140;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32610)] = 140;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41126)] = 141;
            // This is the second write for 31129, the argument that received 13 among the early
            // pairs. Under a stable NavigateProcess it overwrites 13 with 141. Code 141 then ends
            // with two keys, this one and the one from 41126, while code 13 keeps only the key
            // from 40342.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31129)] = 141;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41135)] = 142;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32834)] = 142;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41144)] = 143;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32283)] = 143;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41153)] = 144;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32760)] = 144;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41162)] = 145;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32677)] = 145;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41171)] = 146;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32811)] = 146;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41180)] = 147;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32890)] = 147;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41189)] = 148;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32240)] = 148;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41198)] = 149;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32631)] = 149;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41207)] = 150;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32022)] = 150;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41216)] = 151;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(31993)] = 151;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41225)] = 152;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32352)] = 152;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41234)] = 153;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32587)] = 153;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41243)] = 154;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32488)] = 154;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41252)] = 155;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32135)] = 155;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41261)] = 156;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32707)] = 156;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41270)] = 157;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32662)] = 157;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41279)] = 158;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32784)] = 158;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41288)] = 159;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32204)] = 159;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41297)] = 160;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32991)] = 160;
            // Here the 41000-range argument steps by 18 instead of 9. The pairing and the code
            // sequence are unaffected, because only the string returned by NavigateProcess is
            // stored.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41315)] = 161;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32949)] = 161;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41324)] = 162;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33015)] = 162;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41333)] = 163;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32972)] = 163;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41342)] = 164;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33004)] = 164;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41351)] = 165;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32429)] = 165;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41360)] = 166;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33028)] = 166;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41369)] = 167;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33100)] = 167;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41378)] = 168;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33045)] = 168;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41387)] = 169;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33058)] = 169;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41396)] = 170;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33081)] = 170;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41405)] = 171;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33168)] = 171;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41414)] = 172;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33113)] = 172;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41423)] = 173;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33126)] = 173;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41432)] = 174;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33149)] = 174;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41441)] = 175;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32655)] = 175;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41450)] = 176;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33181)] = 176;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41459)] = 177;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33249)] = 177;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41468)] = 178;
            // The dictionary starts with no preset capacity, so it resizes its internal storage
            // several times as these entries accumulate. This affects only the cost of JoinEditor,
            // not the content of the finished table.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33194)] = 178;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41477)] = 179;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33207)] = 179;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41486)] = 180;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33262)] = 180;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41495)] = 181;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33230)] = 181;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41504)] = 182;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32873)] = 182;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41513)] = 183;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32470)] = 183;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41522)] = 184;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33343)] = 184;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41531)] = 185;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33288)] = 185;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41540)] = 186;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33301)] = 186;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41549)] = 187;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33324)] = 187;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41558)] = 188;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33356)] = 188;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41567)] = 189;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32696)] = 189;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41576)] = 190;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32566)] = 190;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41585)] = 191;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33456)] = 191;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41594)] = 192;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33401)] = 192;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41603)] = 193;
            // Dictionary<TKey, TValue> allows concurrent reads only while nothing writes to it.
            // Because this method writes into the shared static field, it must not overlap with
            // other threads reading lockCache.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33414)] = 193;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41612)] = 194;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33480)] = 194;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41621)] = 195;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33437)] = 195;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41630)] = 196;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33469)] = 196;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41639)] = 197;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32513)] = 197;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41648)] = 198;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33493)] = 198;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41657)] = 199;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33565)] = 199;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41666)] = 200;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33510)] = 200;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41675)] = 201;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33523)] = 201;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41684)] = 202;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33546)] = 202;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41693)] = 203;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33633)] = 203;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41702)] = 204;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33578)] = 204;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41711)] = 205;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33591)] = 205;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41720)] = 206;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33614)] = 206;
            // Code 207 gets a single key with no 41000-range partner. The partner sequence then
            // resumes with 41729 for 208, nine above the 41720 used for 206.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32866)] = 207;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41729)] = 208;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33646)] = 208;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41738)] = 209;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33714)] = 209;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41747)] = 210;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33659)] = 210;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41756)] = 211;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33672)] = 211;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41765)] = 212;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33727)] = 212;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41774)] = 213;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33695)] = 213;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41783)] = 214;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32728)] = 214;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41792)] = 215;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32548)] = 215;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41801)] = 216;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33808)] = 216;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41810)] = 217;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33753)] = 217;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41819)] = 218;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33766)] = 218;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41828)] = 219;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33789)] = 219;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41837)] = 220;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33821)] = 220;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(41846)] = 221;
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(32773)] = 221;
            // This is the final entry: code 222, the highest value the method writes, with one key
            // only. When the method returns, lockCache holds one entry per distinct string among
            // the 422 keys computed, and every value lies between 0 and 222. Lookups of any other
            // string must use TryGetValue or ContainsKey, because the indexer getter throws
            // KeyNotFoundException for a missing key.
            ReferenceSettings.lockCache[ToolbarService.NavigateProcess(33834)] = 222;
        }
        #endregion methods
    }
}
