/*
 * Builds a static lookup table that maps strings to small integer indexes, numbered 0 through 222
 * in the order the assignments appear. Each key is whatever SymbolLoader.DisableDevice returns for
 * the argument on that line, and the value is a literal index, not anything computed from the
 * argument. The table is stored in cancelCollection, a static field of the partial QueueService
 * class, so every part of the class sees the same dictionary. Lookups only find these entries
 * after ResolveOutline has run, and each later call swaps in a freshly built dictionary.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class QueueService : PaneService
    {
        /// <summary>
        /// Takes no input and returns nothing. Its only result is the side effect on the static
        /// cancelCollection field, so any code that reads that field relies on this method having
        /// run first. If DisableDevice gives the same string for the same argument every time, a
        /// second call rebuilds a table with exactly the same keys and values. Nothing here locks,
        /// so two threads calling it at once could each build and store their own dictionary, and
        /// the last one stored wins.
        /// </summary>
        private static void ResolveOutline()
        {
            // A new dictionary with the default string comparer is created, so keys match by
            // exact, case-sensitive character equality. The field is pointed at a new object
            // rather than having the old one cleared, so a reference to the previous dictionary
            // held elsewhere keeps its old contents. Only cancelCollection itself sees the rebuilt
            // table.
            cancelCollection = new Dictionary<string, int>();
            // Every line uses the indexer rather than Add, so a key that is already present is
            // overwritten instead of raising an exception. A null key would still throw
            // ArgumentNullException, and the dictionary would be left half-filled. The values run
            // upward from 0 by one per line; the argument order is not sorted and has no bearing
            // on the value.
            cancelCollection[SymbolLoader.DisableDevice(30922)] = 0;
            cancelCollection[SymbolLoader.DisableDevice(30933)] = 1;
            cancelCollection[SymbolLoader.DisableDevice(30946)] = 2;
            cancelCollection[SymbolLoader.DisableDevice(30963)] = 3;
            cancelCollection[SymbolLoader.DisableDevice(30984)] = 4;
            cancelCollection[SymbolLoader.DisableDevice(30997)] = 5;
            cancelCollection[SymbolLoader.DisableDevice(31012)] = 6;
            cancelCollection[SymbolLoader.DisableDevice(31807)] = 7;
            cancelCollection[SymbolLoader.DisableDevice(31052)] = 8;
            cancelCollection[SymbolLoader.DisableDevice(31071)] = 9;
            cancelCollection[SymbolLoader.DisableDevice(31092)] = 10;
            cancelCollection[SymbolLoader.DisableDevice(31109)] = 11;
            cancelCollection[SymbolLoader.DisableDevice(31118)] = 12;
            cancelCollection[SymbolLoader.DisableDevice(31129)] = 13;
            cancelCollection[SymbolLoader.DisableDevice(31142)] = 14;
            cancelCollection[SymbolLoader.DisableDevice(31155)] = 15;
            cancelCollection[SymbolLoader.DisableDevice(31166)] = 16;
            cancelCollection[SymbolLoader.DisableDevice(31175)] = 17;
            cancelCollection[SymbolLoader.DisableDevice(31182)] = 18;
            cancelCollection[SymbolLoader.DisableDevice(31189)] = 19;
            cancelCollection[SymbolLoader.DisableDevice(31200)] = 20;
            cancelCollection[SymbolLoader.DisableDevice(31209)] = 21;
            cancelCollection[SymbolLoader.DisableDevice(31218)] = 22;
            cancelCollection[SymbolLoader.DisableDevice(31225)] = 23;
            cancelCollection[SymbolLoader.DisableDevice(31236)] = 24;
            cancelCollection[SymbolLoader.DisableDevice(31247)] = 25;
            cancelCollection[SymbolLoader.DisableDevice(31256)] = 26;
            cancelCollection[SymbolLoader.DisableDevice(31267)] = 27;
            cancelCollection[SymbolLoader.DisableDevice(31286)] = 28;
            // Each value is a hard-coded literal. Inserting or removing a line here does not
            // renumber anything else: a new line needs its own index written in by hand, or the
            // indexes after it have to be shifted by hand to keep the sequence.
            cancelCollection[SymbolLoader.DisableDevice(31295)] = 29;
            cancelCollection[SymbolLoader.DisableDevice(31306)] = 30;
            cancelCollection[SymbolLoader.DisableDevice(31321)] = 31;
            cancelCollection[SymbolLoader.DisableDevice(31338)] = 32;
            cancelCollection[SymbolLoader.DisableDevice(31343)] = 33;
            cancelCollection[SymbolLoader.DisableDevice(31346)] = 34;
            cancelCollection[SymbolLoader.DisableDevice(31349)] = 35;
            cancelCollection[SymbolLoader.DisableDevice(31352)] = 36;
            cancelCollection[SymbolLoader.DisableDevice(31355)] = 37;
            cancelCollection[SymbolLoader.DisableDevice(31358)] = 38;
            cancelCollection[SymbolLoader.DisableDevice(31361)] = 39;
            cancelCollection[SymbolLoader.DisableDevice(166)] = 40;
            cancelCollection[SymbolLoader.DisableDevice(31364)] = 41;
            cancelCollection[SymbolLoader.DisableDevice(31367)] = 42;
            cancelCollection[SymbolLoader.DisableDevice(31370)] = 43;
            cancelCollection[SymbolLoader.DisableDevice(31373)] = 44;
            cancelCollection[SymbolLoader.DisableDevice(31376)] = 45;
            cancelCollection[SymbolLoader.DisableDevice(31379)] = 46;
            cancelCollection[SymbolLoader.DisableDevice(31382)] = 47;
            cancelCollection[SymbolLoader.DisableDevice(31385)] = 48;
            cancelCollection[SymbolLoader.DisableDevice(31388)] = 49;
            cancelCollection[SymbolLoader.DisableDevice(31391)] = 50;
            cancelCollection[SymbolLoader.DisableDevice(31394)] = 51;
            cancelCollection[SymbolLoader.DisableDevice(31397)] = 52;
            cancelCollection[SymbolLoader.DisableDevice(31400)] = 53;
            // As with every entry, the index written here is what a lookup of this key returns,
            // unless a later line assigns the same key again. A later assignment replaces this
            // value, so the last line for a key decides its result.
            cancelCollection[SymbolLoader.DisableDevice(163)] = 54;
            cancelCollection[SymbolLoader.DisableDevice(31403)] = 55;
            cancelCollection[SymbolLoader.DisableDevice(31406)] = 56;
            cancelCollection[SymbolLoader.DisableDevice(31409)] = 57;
            cancelCollection[SymbolLoader.DisableDevice(31412)] = 58;
            cancelCollection[SymbolLoader.DisableDevice(31415)] = 59;
            cancelCollection[SymbolLoader.DisableDevice(31438)] = 60;
            cancelCollection[SymbolLoader.DisableDevice(31457)] = 61;
            cancelCollection[SymbolLoader.DisableDevice(31482)] = 62;
            cancelCollection[SymbolLoader.DisableDevice(31505)] = 63;
            // This index follows on directly from the one above, even though the argument jumps
            // out of the run around it. The value is tied to the position in the sequence, not to
            // the size of the argument.
            cancelCollection[SymbolLoader.DisableDevice(32229)] = 64;
            cancelCollection[SymbolLoader.DisableDevice(31545)] = 65;
            cancelCollection[SymbolLoader.DisableDevice(31548)] = 66;
            cancelCollection[SymbolLoader.DisableDevice(31551)] = 67;
            cancelCollection[SymbolLoader.DisableDevice(31554)] = 68;
            cancelCollection[SymbolLoader.DisableDevice(31557)] = 69;
            cancelCollection[SymbolLoader.DisableDevice(31560)] = 70;
            cancelCollection[SymbolLoader.DisableDevice(31563)] = 71;
            cancelCollection[SymbolLoader.DisableDevice(31566)] = 72;
            cancelCollection[SymbolLoader.DisableDevice(31569)] = 73;
            cancelCollection[SymbolLoader.DisableDevice(31572)] = 74;
            cancelCollection[SymbolLoader.DisableDevice(31575)] = 75;
            cancelCollection[SymbolLoader.DisableDevice(31578)] = 76;
            cancelCollection[SymbolLoader.DisableDevice(31581)] = 77;
            cancelCollection[SymbolLoader.DisableDevice(31584)] = 78;
            cancelCollection[SymbolLoader.DisableDevice(31587)] = 79;
            cancelCollection[SymbolLoader.DisableDevice(31590)] = 80;
            cancelCollection[SymbolLoader.DisableDevice(31593)] = 81;
            cancelCollection[SymbolLoader.DisableDevice(31596)] = 82;
            cancelCollection[SymbolLoader.DisableDevice(31599)] = 83;
            cancelCollection[SymbolLoader.DisableDevice(31602)] = 84;
            cancelCollection[SymbolLoader.DisableDevice(31605)] = 85;
            cancelCollection[SymbolLoader.DisableDevice(31608)] = 86;
            cancelCollection[SymbolLoader.DisableDevice(31611)] = 87;
            cancelCollection[SymbolLoader.DisableDevice(31614)] = 88;
            cancelCollection[SymbolLoader.DisableDevice(31617)] = 89;
            cancelCollection[SymbolLoader.DisableDevice(31620)] = 90;
            cancelCollection[SymbolLoader.DisableDevice(31623)] = 91;
            cancelCollection[SymbolLoader.DisableDevice(31642)] = 92;
            cancelCollection[SymbolLoader.DisableDevice(31649)] = 93;
            cancelCollection[SymbolLoader.DisableDevice(31670)] = 94;
            // The argument 32041 first appears here and is passed again for indexes 97, 109, 111,
            // 112, 117 and 125. If DisableDevice returns the same string each time, the sequence
            // runs 95, then 97, 109, 111, 112 and 117, and ends at 125. So that key finally maps
            // to 125, and the indexes 95, 97, 109, 111, 112 and 117 end up as the value of no key.
            cancelCollection[SymbolLoader.DisableDevice(32041)] = 95;
            cancelCollection[SymbolLoader.DisableDevice(38015)] = 96;
            // This is the second assignment with argument 32041. Under the same-string assumption
            // it replaces the 95 stored two entries above with 97, which holds only until the next
            // repeat further down.
            cancelCollection[SymbolLoader.DisableDevice(32041)] = 97;
            cancelCollection[SymbolLoader.DisableDevice(32054)] = 98;
            cancelCollection[SymbolLoader.DisableDevice(31762)] = 99;
            cancelCollection[SymbolLoader.DisableDevice(32083)] = 100;
            cancelCollection[SymbolLoader.DisableDevice(32164)] = 101;
            cancelCollection[SymbolLoader.DisableDevice(31961)] = 102;
            cancelCollection[SymbolLoader.DisableDevice(31974)] = 103;
            cancelCollection[SymbolLoader.DisableDevice(32251)] = 104;
            cancelCollection[SymbolLoader.DisableDevice(32181)] = 105;
            // The entries from here on continue the sequence with one new index per line. The
            // repeated 32041 entries in between still use up an index each, so the numbering
            // counts lines, not distinct keys.
            cancelCollection[SymbolLoader.DisableDevice(33275)] = 106;
            cancelCollection[SymbolLoader.DisableDevice(31882)] = 107;
            cancelCollection[SymbolLoader.DisableDevice(32483)] = 108;
            // A further repeat of argument 32041 moves that key's value from 97 to 109. Because
            // the dictionary keeps one value per key, the number of entries in the finished table
            // is lower than the number of assignment lines whenever keys repeat.
            cancelCollection[SymbolLoader.DisableDevice(32041)] = 109;
            cancelCollection[SymbolLoader.DisableDevice(33388)] = 110;
            cancelCollection[SymbolLoader.DisableDevice(32041)] = 111;
            cancelCollection[SymbolLoader.DisableDevice(32041)] = 112;
            cancelCollection[SymbolLoader.DisableDevice(31526)] = 113;
            cancelCollection[SymbolLoader.DisableDevice(31031)] = 114;
            cancelCollection[SymbolLoader.DisableDevice(31830)] = 115;
            cancelCollection[SymbolLoader.DisableDevice(32108)] = 116;
            cancelCollection[SymbolLoader.DisableDevice(32041)] = 117;
            cancelCollection[SymbolLoader.DisableDevice(31948)] = 118;
            cancelCollection[SymbolLoader.DisableDevice(32416)] = 119;
            cancelCollection[SymbolLoader.DisableDevice(32272)] = 120;
            cancelCollection[SymbolLoader.DisableDevice(32636)] = 121;
            cancelCollection[SymbolLoader.DisableDevice(33740)] = 122;
            cancelCollection[SymbolLoader.DisableDevice(31909)] = 123;
            cancelCollection[SymbolLoader.DisableDevice(32561)] = 124;
            // This is the last assignment made with argument 32041, so 125 is the value that
            // remains for that string when the method returns.
            cancelCollection[SymbolLoader.DisableDevice(32041)] = 125;
            cancelCollection[SymbolLoader.DisableDevice(33853)] = 126;
            cancelCollection[SymbolLoader.DisableDevice(33369)] = 127;
            cancelCollection[SymbolLoader.DisableDevice(31691)] = 128;
            cancelCollection[SymbolLoader.DisableDevice(31712)] = 129;
            cancelCollection[SymbolLoader.DisableDevice(31721)] = 130;
            cancelCollection[SymbolLoader.DisableDevice(31790)] = 131;
            cancelCollection[SymbolLoader.DisableDevice(31755)] = 132;
            cancelCollection[SymbolLoader.DisableDevice(32741)] = 133;
            cancelCollection[SymbolLoader.DisableDevice(31775)] = 134;
            cancelCollection[SymbolLoader.DisableDevice(32326)] = 135;
            cancelCollection[SymbolLoader.DisableDevice(32917)] = 136;
            cancelCollection[SymbolLoader.DisableDevice(32434)] = 137;
            cancelCollection[SymbolLoader.DisableDevice(31855)] = 138;
            cancelCollection[SymbolLoader.DisableDevice(32610)] = 139;
            // Argument 31129 was already used for index 13 near the start. If both calls give the
            // same string, this line overwrites 13 with 140, so a lookup returns 140 and no key
            // maps to 13 any more.
            cancelCollection[SymbolLoader.DisableDevice(31129)] = 140;
            cancelCollection[SymbolLoader.DisableDevice(32834)] = 141;
            cancelCollection[SymbolLoader.DisableDevice(32283)] = 142;
            cancelCollection[SymbolLoader.DisableDevice(32760)] = 143;
            cancelCollection[SymbolLoader.DisableDevice(32677)] = 144;
            cancelCollection[SymbolLoader.DisableDevice(32811)] = 145;
            cancelCollection[SymbolLoader.DisableDevice(32890)] = 146;
            cancelCollection[SymbolLoader.DisableDevice(32240)] = 147;
            cancelCollection[SymbolLoader.DisableDevice(32631)] = 148;
            cancelCollection[SymbolLoader.DisableDevice(32022)] = 149;
            cancelCollection[SymbolLoader.DisableDevice(31993)] = 150;
            cancelCollection[SymbolLoader.DisableDevice(32352)] = 151;
            cancelCollection[SymbolLoader.DisableDevice(32587)] = 152;
            cancelCollection[SymbolLoader.DisableDevice(32488)] = 153;
            cancelCollection[SymbolLoader.DisableDevice(32135)] = 154;
            cancelCollection[SymbolLoader.DisableDevice(32707)] = 155;
            cancelCollection[SymbolLoader.DisableDevice(32662)] = 156;
            cancelCollection[SymbolLoader.DisableDevice(32784)] = 157;
            cancelCollection[SymbolLoader.DisableDevice(32204)] = 158;
            // Entries keep following position order here; a lookup of any key from this stretch
            // returns the literal on its own line, unless a later line reuses the same string.
            cancelCollection[SymbolLoader.DisableDevice(32991)] = 159;
            cancelCollection[SymbolLoader.DisableDevice(32936)] = 160;
            cancelCollection[SymbolLoader.DisableDevice(32949)] = 161;
            cancelCollection[SymbolLoader.DisableDevice(33015)] = 162;
            cancelCollection[SymbolLoader.DisableDevice(32972)] = 163;
            cancelCollection[SymbolLoader.DisableDevice(33004)] = 164;
            cancelCollection[SymbolLoader.DisableDevice(32429)] = 165;
            cancelCollection[SymbolLoader.DisableDevice(33028)] = 166;
            cancelCollection[SymbolLoader.DisableDevice(33100)] = 167;
            cancelCollection[SymbolLoader.DisableDevice(33045)] = 168;
            cancelCollection[SymbolLoader.DisableDevice(33058)] = 169;
            cancelCollection[SymbolLoader.DisableDevice(33081)] = 170;
            cancelCollection[SymbolLoader.DisableDevice(33168)] = 171;
            cancelCollection[SymbolLoader.DisableDevice(33113)] = 172;
            cancelCollection[SymbolLoader.DisableDevice(33126)] = 173;
            cancelCollection[SymbolLoader.DisableDevice(33149)] = 174;
            cancelCollection[SymbolLoader.DisableDevice(32655)] = 175;
            cancelCollection[SymbolLoader.DisableDevice(33181)] = 176;
            cancelCollection[SymbolLoader.DisableDevice(33249)] = 177;
            cancelCollection[SymbolLoader.DisableDevice(33194)] = 178;
            cancelCollection[SymbolLoader.DisableDevice(33207)] = 179;
            cancelCollection[SymbolLoader.DisableDevice(33262)] = 180;
            cancelCollection[SymbolLoader.DisableDevice(33230)] = 181;
            cancelCollection[SymbolLoader.DisableDevice(32873)] = 182;
            cancelCollection[SymbolLoader.DisableDevice(32470)] = 183;
            cancelCollection[SymbolLoader.DisableDevice(33343)] = 184;
            cancelCollection[SymbolLoader.DisableDevice(33288)] = 185;
            cancelCollection[SymbolLoader.DisableDevice(33301)] = 186;
            cancelCollection[SymbolLoader.DisableDevice(33324)] = 187;
            cancelCollection[SymbolLoader.DisableDevice(33356)] = 188;
            // Every index stays within 0 to 222. Any code that uses these values to index a
            // fixed-size structure can rely on that bound, but not on every index in the range
            // being present as a value.
            cancelCollection[SymbolLoader.DisableDevice(32696)] = 189;
            cancelCollection[SymbolLoader.DisableDevice(32566)] = 190;
            cancelCollection[SymbolLoader.DisableDevice(33456)] = 191;
            cancelCollection[SymbolLoader.DisableDevice(33401)] = 192;
            cancelCollection[SymbolLoader.DisableDevice(33414)] = 193;
            cancelCollection[SymbolLoader.DisableDevice(33480)] = 194;
            cancelCollection[SymbolLoader.DisableDevice(33437)] = 195;
            cancelCollection[SymbolLoader.DisableDevice(33469)] = 196;
            cancelCollection[SymbolLoader.DisableDevice(32513)] = 197;
            cancelCollection[SymbolLoader.DisableDevice(33493)] = 198;
            cancelCollection[SymbolLoader.DisableDevice(33565)] = 199;
            cancelCollection[SymbolLoader.DisableDevice(33510)] = 200;
            cancelCollection[SymbolLoader.DisableDevice(33523)] = 201;
            cancelCollection[SymbolLoader.DisableDevice(33546)] = 202;
            cancelCollection[SymbolLoader.DisableDevice(33633)] = 203;
            cancelCollection[SymbolLoader.DisableDevice(33578)] = 204;
            cancelCollection[SymbolLoader.DisableDevice(33591)] = 205;
            cancelCollection[SymbolLoader.DisableDevice(33614)] = 206;
            cancelCollection[SymbolLoader.DisableDevice(32866)] = 207;
            cancelCollection[SymbolLoader.DisableDevice(33646)] = 208;
            cancelCollection[SymbolLoader.DisableDevice(33714)] = 209;
            cancelCollection[SymbolLoader.DisableDevice(33659)] = 210;
            cancelCollection[SymbolLoader.DisableDevice(33672)] = 211;
            cancelCollection[SymbolLoader.DisableDevice(33727)] = 212;
            cancelCollection[SymbolLoader.DisableDevice(33695)] = 213;
            cancelCollection[SymbolLoader.DisableDevice(32728)] = 214;
            cancelCollection[SymbolLoader.DisableDevice(32548)] = 215;
            cancelCollection[SymbolLoader.DisableDevice(33808)] = 216;
            cancelCollection[SymbolLoader.DisableDevice(33753)] = 217;
            cancelCollection[SymbolLoader.DisableDevice(33766)] = 218;
            cancelCollection[SymbolLoader.DisableDevice(33789)] = 219;
            cancelCollection[SymbolLoader.DisableDevice(33821)] = 220;
            cancelCollection[SymbolLoader.DisableDevice(32773)] = 221;
            // This last assignment gives the highest index, 222. Once it completes,
            // cancelCollection holds the finished table, and nothing further in this method
            // changes it.
            cancelCollection[SymbolLoader.DisableDevice(33834)] = 222;
        }
    }
}
