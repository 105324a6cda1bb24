/*
 * Builds a string-to-integer lookup in the shared static field timerCollection. PrintPane first
 * replaces the field with a new Dictionary<string, int>. It then inserts one entry per statement:
 * each key is the string ToolbarService.NavigateProcess returns for an integer argument, paired
 * with a fixed code. Most codes are reached from two different arguments, so the map is
 * many-to-one and a code cannot be traced back to a single key. Inserts go through the indexer
 * rather than Add, so when a key is produced twice, the later statement's code is the one kept,
 * and statement order is part of the result.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System.Collections.Generic;

    /// <summary>
    /// Class for <see cref="ReferenceSettings"/>.
    /// </summary>
    internal partial class ReferenceSettings : ResourceStack
    {
        /// <summary>
        /// Method for print pane.
        /// </summary>
        private static void PrintPane()
        {
            // The new dictionary is stored in the field before anything is inserted. Each call to
            // PrintPane therefore starts from an empty map and drops every entry written earlier,
            // whether by this method or by other code. Code that reads timerCollection while this
            // method is running can see the new map only partly filled. The dictionary uses the
            // default string comparer, so later lookups must match a key exactly, with ordinal,
            // case-sensitive comparison.
            ReferenceSettings.timerCollection = new Dictionary<string, int>();
            // NavigateProcess's result is used as the key just as it is returned. If it returned
            // null, the Dictionary indexer would throw ArgumentNullException, and timerCollection
            // would be left holding a partly built map. The indexer setter adds a missing key or
            // overwrites the value of an existing one, so no statement in this method throws
            // because a key repeats.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(30922)] = 0;
            // Codes start at 0 and rise by one through this first block. Codes 0 and 1 each come
            // from a single key.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(30933)] = 1;
            // Code 2 gets its first key here, and the next statement gives it a second key from a
            // different argument. After both run, looking up either string returns 2, so a reader
            // of the map cannot tell from the value which key was used. This pairing repeats for
            // most codes below.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38024)] = 2;
            // Nothing derives one code from another. To add another alias for an existing code,
            // add one more statement with that code. To change a code, edit every statement that
            // carries it, or the old keys keep returning the old value.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(30946)] = 2;
            // Codes 3, 5, 6, 8 and 9 each have a single key, while codes 4 and 7 have two.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(30963)] = 3;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38043)] = 4;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(30984)] = 4;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(30997)] = 5;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31012)] = 6;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38066)] = 7;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31807)] = 7;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31052)] = 8;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31071)] = 9;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38083)] = 10;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31092)] = 10;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31109)] = 11;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31118)] = 12;
            // Code 13 gets two keys here. The argument 31129 on the next line is passed again much
            // further down, this time with code 141. If NavigateProcess returns the same string
            // for the same argument, that later write replaces this one. Only the key from 32855
            // then keeps mapping to 13.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32855)] = 13;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31129)] = 13;
            // From code 14 through code 31, each code has exactly one key, and the codes continue
            // without gaps.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31142)] = 14;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31155)] = 15;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31166)] = 16;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31175)] = 17;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31182)] = 18;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31189)] = 19;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31200)] = 20;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31209)] = 21;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31218)] = 22;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31225)] = 23;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31236)] = 24;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31247)] = 25;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31256)] = 26;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31267)] = 27;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31286)] = 28;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31295)] = 29;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31306)] = 30;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31321)] = 31;
            // From code 32 onward, the statements come mostly in pairs: one argument in the 37000
            // to 40000 range and one in the 31000 to 33000 range, both given the same code. Only
            // the strings NavigateProcess returns matter to the map, not the arguments themselves.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38108)] = 32;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31338)] = 32;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38127)] = 33;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31343)] = 33;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38138)] = 34;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31346)] = 34;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38147)] = 35;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31349)] = 35;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(37788)] = 36;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31352)] = 36;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38154)] = 37;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31355)] = 37;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38169)] = 38;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31358)] = 38;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38176)] = 39;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31361)] = 39;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38187)] = 40;
            // The second key for code 40 comes from the small argument 166. If NavigateProcess
            // were changed so that this string matched another key, that key's code would silently
            // become 40, or be overwritten later, with no error raised.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(166)] = 40;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38194)] = 41;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31364)] = 41;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38203)] = 42;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31367)] = 42;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38216)] = 43;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31370)] = 43;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38227)] = 44;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31373)] = 44;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38240)] = 45;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31376)] = 45;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38245)] = 46;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31379)] = 46;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38250)] = 47;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31382)] = 47;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38265)] = 48;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31385)] = 48;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38270)] = 49;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31388)] = 49;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38281)] = 50;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31391)] = 50;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38288)] = 51;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31394)] = 51;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38299)] = 52;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31397)] = 52;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38306)] = 53;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31400)] = 53;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38321)] = 54;
            // Code 54 likewise takes its second key from a small argument, 163. The same caution
            // applies: a returned string that collides with any other key changes the result
            // without any exception.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(163)] = 54;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(37739)] = 55;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31403)] = 55;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38334)] = 56;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31406)] = 56;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38339)] = 57;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31409)] = 57;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38346)] = 58;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31412)] = 58;
            // Code 59 has only one key, unlike its neighbours. Codes 61 and 63 below are also
            // single-key.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31415)] = 59;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38355)] = 60;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31438)] = 60;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31457)] = 61;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38374)] = 62;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31482)] = 62;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31505)] = 63;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38401)] = 64;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32229)] = 64;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38420)] = 65;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31545)] = 65;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38431)] = 66;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31548)] = 66;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38440)] = 67;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31551)] = 67;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38447)] = 68;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31554)] = 68;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38458)] = 69;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31557)] = 69;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38473)] = 70;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31560)] = 70;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38480)] = 71;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31563)] = 71;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38491)] = 72;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31566)] = 72;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38498)] = 73;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31569)] = 73;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38507)] = 74;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31572)] = 74;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38516)] = 75;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31575)] = 75;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38527)] = 76;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31578)] = 76;
            // The argument 32631 is given code 77 here and appears again later with code 149. If
            // equal arguments give equal strings, the later write wins. Lookups of this string
            // then return 149, and code 77 stays reachable only through the key from 31581 on the
            // next line.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32631)] = 77;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31581)] = 77;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38540)] = 78;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31584)] = 78;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38545)] = 79;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31587)] = 79;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(37717)] = 80;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31590)] = 80;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38560)] = 81;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31593)] = 81;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38571)] = 82;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31596)] = 82;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38578)] = 83;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31599)] = 83;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38589)] = 84;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31602)] = 84;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38596)] = 85;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31605)] = 85;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38611)] = 86;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31608)] = 86;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38624)] = 87;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31611)] = 87;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38635)] = 88;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31614)] = 88;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38640)] = 89;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31617)] = 89;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38647)] = 90;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31620)] = 90;
            // Codes 91, 92 and 93 each have a single key.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31623)] = 91;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31642)] = 92;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31649)] = 93;
            // Code 94 ends the run of consecutive codes that began at 0. Within a pair, the order
            // of the two statements does not affect the result unless both calls return the same
            // string. In that case the entry is just written twice with the same value.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38656)] = 94;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31670)] = 94;
            // The codes jump from 94 to 129 here. This method assigns no code from 95 through 128,
            // so any reader that expects a value in that range will not get one from a lookup in
            // this table.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38671)] = 129;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31691)] = 129;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38688)] = 130;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31712)] = 130;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(37616)] = 131;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31721)] = 131;
            // Both keys for code 132 come from arguments in the lower range, 31738 and 31790. The
            // map treats them like any other pair.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31738)] = 132;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31790)] = 132;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(37599)] = 133;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31755)] = 133;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31762)] = 134;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32741)] = 134;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38701)] = 135;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31775)] = 135;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38710)] = 136;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32326)] = 136;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38725)] = 137;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32917)] = 137;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38736)] = 138;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32434)] = 138;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38747)] = 139;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31855)] = 139;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38766)] = 140;
            // The argument 32610 is given code 140 here and is reused for code 184 further down.
            // With deterministic keys, that string ends up mapped to 184, and code 140 keeps only
            // the key from 38766 on the line above.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32610)] = 140;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38785)] = 141;
            // 31129 was already given code 13 in the first block. Because the indexer overwrites,
            // this statement moves that key to 141 when NavigateProcess returns the same string
            // again. Either way, code 141 is also reachable from the key made from 38785.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31129)] = 141;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38800)] = 142;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32834)] = 142;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38821)] = 143;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32283)] = 143;
            // Codes 144 and 145 each have a single key.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32760)] = 144;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32677)] = 145;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38840)] = 146;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32811)] = 146;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(37635)] = 147;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32890)] = 147;
            // 32873 gets code 148 here and code 183 later. With deterministic keys the final value
            // is 183, and code 148 stays reachable through the key from 32240 on the next line.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32873)] = 148;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32240)] = 148;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38853)] = 149;
            // Worked example of why order matters: 32631 was set to 77 earlier, and this write
            // changes it to 149 when the same string comes back. A lookup after PrintPane
            // therefore returns 149, not 77. Moving this statement above the earlier one would
            // make the result 77 instead.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32631)] = 149;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(37660)] = 150;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32022)] = 150;
            // Code 151 is another pair whose two arguments, 32041 and 31993, both come from the
            // lower range.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32041)] = 151;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(31993)] = 151;
            // 32728 is given code 152 here and code 215 later. The later assignment prevails,
            // which leaves code 152 with only the key from 32352.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32728)] = 152;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32352)] = 152;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(37582)] = 153;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32587)] = 153;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38878)] = 154;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32488)] = 154;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(37765)] = 155;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32135)] = 155;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32164)] = 156;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32707)] = 156;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38901)] = 157;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32662)] = 157;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38924)] = 158;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32784)] = 158;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38949)] = 159;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32204)] = 159;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38978)] = 160;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32991)] = 160;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(38989)] = 161;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32936)] = 161;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39006)] = 162;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32949)] = 162;
            // From code 157 through 180, the codes rise by one with two keys each. None of these
            // arguments appears in any other statement of this method, so each of these pairs is
            // final as written.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39023)] = 163;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33015)] = 163;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39046)] = 164;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32972)] = 164;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39075)] = 165;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33004)] = 165;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39096)] = 166;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32429)] = 166;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39113)] = 167;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33028)] = 167;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39138)] = 168;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33100)] = 168;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39149)] = 169;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33045)] = 169;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39178)] = 170;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33058)] = 170;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39207)] = 171;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33081)] = 171;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39226)] = 172;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33168)] = 172;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39251)] = 173;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33113)] = 173;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39276)] = 174;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33126)] = 174;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39291)] = 175;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33149)] = 175;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39312)] = 176;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32655)] = 176;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39323)] = 177;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33181)] = 177;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39340)] = 178;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33249)] = 178;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39367)] = 179;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33194)] = 179;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39396)] = 180;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33207)] = 180;
            // Codes 181 and 182 take their first argument from the 37000s, while the neighbouring
            // first arguments are in the 39000s. Only the returned strings affect the map, so this
            // does not change how lookups behave.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(37702)] = 181;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33262)] = 181;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(37750)] = 182;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33230)] = 182;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39425)] = 183;
            // This is the second assignment of 32873. It moves that key from 148 to 183 when the
            // same string is returned, so code 183 is then reachable from the keys of both 39425
            // and 32873.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32873)] = 183;
            // 32610 was set to 140 earlier, and this statement rewrites it to 184. Code 184
            // therefore ends up reachable from the keys of both 32610 and 32470.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32610)] = 184;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32470)] = 184;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39440)] = 185;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33343)] = 185;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39461)] = 186;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33288)] = 186;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39480)] = 187;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33301)] = 187;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39505)] = 188;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33324)] = 188;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39530)] = 189;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33356)] = 189;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39551)] = 190;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32696)] = 190;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39578)] = 191;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32566)] = 191;
            // The first argument for code 192 comes from the 37000s instead of the 39000s around
            // it. Codes 197 and 210 below follow the same pattern.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(37832)] = 192;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33456)] = 192;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39603)] = 193;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33401)] = 193;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39622)] = 194;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33414)] = 194;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39647)] = 195;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33480)] = 195;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39674)] = 196;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33437)] = 196;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(37683)] = 197;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33469)] = 197;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39701)] = 198;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32513)] = 198;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39724)] = 199;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33493)] = 199;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39747)] = 200;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33565)] = 200;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39770)] = 201;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33510)] = 201;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39797)] = 202;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33523)] = 202;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39824)] = 203;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33546)] = 203;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39851)] = 204;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33633)] = 204;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39874)] = 205;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33578)] = 205;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39899)] = 206;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33591)] = 206;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39922)] = 207;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33614)] = 207;
            // Code 208 has a single key. Codes 207, 208 and 209 still run consecutively.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32866)] = 208;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39937)] = 209;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33646)] = 209;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(37722)] = 210;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33714)] = 210;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39958)] = 211;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33659)] = 211;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(39979)] = 212;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33672)] = 212;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(40000)] = 213;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33727)] = 213;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(40021)] = 214;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33695)] = 214;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(40046)] = 215;
            // This is the last repeated argument in the method: 32728 moves from code 152 to code
            // 215 here, joining the key from 40046.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32728)] = 215;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(40071)] = 216;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32548)] = 216;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(40096)] = 217;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33808)] = 217;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(40125)] = 218;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33753)] = 218;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(40154)] = 219;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33766)] = 219;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(40183)] = 220;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33789)] = 220;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(40208)] = 221;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(33821)] = 221;
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(40235)] = 222;
            // This is the final insert, giving the highest code, 222. Afterwards the map holds at
            // most one entry per statement, and fewer wherever NavigateProcess returned a string
            // that was already present. The method returns nothing, so callers see the result only
            // through timerCollection.
            ReferenceSettings.timerCollection[ToolbarService.NavigateProcess(32773)] = 222;
        }
    }
}
