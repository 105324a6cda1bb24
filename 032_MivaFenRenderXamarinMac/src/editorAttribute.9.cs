/*
 * Builds a static lookup table that turns strings into consecutive integer positions from 0 to
 * 222. Each string comes from FunctionLayout.RegisterOutline called with a constant integer
 * argument. SaveDisk does all the work: it replaces the shared static logPosition field with a new
 * Dictionary<string, int>, then assigns one entry per statement in ascending position order. Code
 * that reads logPosition after SaveDisk returns can map any of these strings to its position.
 * Because every entry is written through the indexer, a string produced more than once keeps only
 * the position from its last assignment.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.Mac {
    internal partial class EditorAttribute : TemplateTree {
        /// <summary>
        /// Static and parameterless, so the table depends only on what RegisterOutline returns for
        /// each constant argument. Running it again rebuilds the table from nothing rather than
        /// adding to it, because the first statement discards the old dictionary. It has to run
        /// before any lookup that expects these positions. Until then, readers of logPosition see
        /// an earlier table or whatever the field held before.
        /// </summary>
        private static void SaveDisk() {
            // The new dictionary uses the default string comparer, so keys match ordinally and
            // case-sensitively. The field is assigned before it is filled. If a RegisterOutline
            // call throws partway, logPosition is left holding a partly filled table. For example,
            // if the eighth call fails, only positions 0 to 6 are present.
            logPosition   =   new Dictionary<string, int>();
            // Positions follow statement order. The first key gets 0, each following statement
            // gets the previous position plus one, and the last gets 222. The indexer setter is
            // used instead of Add, so a repeated key never throws and the old value is overwritten
            // instead. A null string from RegisterOutline would make the indexer throw
            // ArgumentNullException.
            logPosition[FunctionLayout.RegisterOutline(30922)]  = 0;
            logPosition[FunctionLayout.RegisterOutline(30933)]  = 1;
            logPosition[FunctionLayout.RegisterOutline(30946)]  = 2;
            logPosition[FunctionLayout.RegisterOutline(30963)]  = 3;
            logPosition[FunctionLayout.RegisterOutline(30984)]  = 4;
            logPosition[FunctionLayout.RegisterOutline(30997)]  = 5;
            logPosition[FunctionLayout.RegisterOutline(31012)]  = 6;
            // Arguments do not rise with the position. Here 31807 sits between 31012 and 31052,
            // which shows that a key's position comes from where its statement stands, not from
            // the size of its argument.
            logPosition[FunctionLayout.RegisterOutline(31807)]  = 7;
            logPosition[FunctionLayout.RegisterOutline(31052)]  = 8;
            logPosition[FunctionLayout.RegisterOutline(31071)]  = 9;
            logPosition[FunctionLayout.RegisterOutline(31092)]  = 10;
            logPosition[FunctionLayout.RegisterOutline(31109)]  = 11;
            logPosition[FunctionLayout.RegisterOutline(31118)]  = 12;
            logPosition[FunctionLayout.RegisterOutline(31129)]  = 13;
            logPosition[FunctionLayout.RegisterOutline(31142)]  = 14;
            logPosition[FunctionLayout.RegisterOutline(31155)]  = 15;
            logPosition[FunctionLayout.RegisterOutline(31166)]  = 16;
            logPosition[FunctionLayout.RegisterOutline(31175)]  = 17;
            logPosition[FunctionLayout.RegisterOutline(31182)]  = 18;
            logPosition[FunctionLayout.RegisterOutline(31189)]  = 19;
            logPosition[FunctionLayout.RegisterOutline(31200)]  = 20;
            logPosition[FunctionLayout.RegisterOutline(31209)]  = 21;
            logPosition[FunctionLayout.RegisterOutline(31218)]  = 22;
            logPosition[FunctionLayout.RegisterOutline(31225)]  = 23;
            logPosition[FunctionLayout.RegisterOutline(31236)]  = 24;
            logPosition[FunctionLayout.RegisterOutline(31247)]  = 25;
            logPosition[FunctionLayout.RegisterOutline(31256)]  = 26;
            logPosition[FunctionLayout.RegisterOutline(31267)]  = 27;
            logPosition[FunctionLayout.RegisterOutline(31286)]  = 28;
            logPosition[FunctionLayout.RegisterOutline(31295)]  = 29;
            logPosition[FunctionLayout.RegisterOutline(31306)]  = 30;
            logPosition[FunctionLayout.RegisterOutline(31321)]  = 31;
            logPosition[FunctionLayout.RegisterOutline(31338)]  = 32;
            // Each key is computed at run time from its argument rather than written as a literal,
            // so the key text depends entirely on RegisterOutline. If two different arguments
            // returned equal strings, they would share one entry, and the position assigned later
            // would be the one kept.
            logPosition[FunctionLayout.RegisterOutline(31343)]  = 33;
            logPosition[FunctionLayout.RegisterOutline(31346)]  = 34;
            logPosition[FunctionLayout.RegisterOutline(31349)]  = 35;
            logPosition[FunctionLayout.RegisterOutline(31352)]  = 36;
            logPosition[FunctionLayout.RegisterOutline(31355)]  = 37;
            logPosition[FunctionLayout.RegisterOutline(31358)]  = 38;
            logPosition[FunctionLayout.RegisterOutline(31361)]  = 39;
            // Small arguments such as 166 here, and 163 at position 54, go through the same call
            // as the five-digit ones. Only the returned string matters to the dictionary, and it
            // still receives the next position in sequence, here 40.
            logPosition[FunctionLayout.RegisterOutline(166)]  = 40;
            logPosition[FunctionLayout.RegisterOutline(31364)]  = 41;
            logPosition[FunctionLayout.RegisterOutline(31367)]  = 42;
            logPosition[FunctionLayout.RegisterOutline(31370)]  = 43;
            logPosition[FunctionLayout.RegisterOutline(31373)]  = 44;
            logPosition[FunctionLayout.RegisterOutline(31376)]  = 45;
            logPosition[FunctionLayout.RegisterOutline(31379)]  = 46;
            logPosition[FunctionLayout.RegisterOutline(31382)]  = 47;
            logPosition[FunctionLayout.RegisterOutline(31385)]  = 48;
            logPosition[FunctionLayout.RegisterOutline(31388)]  = 49;
            logPosition[FunctionLayout.RegisterOutline(31391)]  = 50;
            logPosition[FunctionLayout.RegisterOutline(31394)]  = 51;
            logPosition[FunctionLayout.RegisterOutline(31397)]  = 52;
            logPosition[FunctionLayout.RegisterOutline(31400)]  = 53;
            logPosition[FunctionLayout.RegisterOutline(163)]  = 54;
            logPosition[FunctionLayout.RegisterOutline(31403)]  = 55;
            logPosition[FunctionLayout.RegisterOutline(31406)]  = 56;
            logPosition[FunctionLayout.RegisterOutline(31409)]  = 57;
            logPosition[FunctionLayout.RegisterOutline(31412)]  = 58;
            logPosition[FunctionLayout.RegisterOutline(31415)]  = 59;
            logPosition[FunctionLayout.RegisterOutline(31438)]  = 60;
            logPosition[FunctionLayout.RegisterOutline(31457)]  = 61;
            logPosition[FunctionLayout.RegisterOutline(31482)]  = 62;
            logPosition[FunctionLayout.RegisterOutline(31505)]  = 63;
            logPosition[FunctionLayout.RegisterOutline(32229)]  = 64;
            logPosition[FunctionLayout.RegisterOutline(31545)]  = 65;
            logPosition[FunctionLayout.RegisterOutline(31548)]  = 66;
            logPosition[FunctionLayout.RegisterOutline(31551)]  = 67;
            logPosition[FunctionLayout.RegisterOutline(31554)]  = 68;
            logPosition[FunctionLayout.RegisterOutline(31557)]  = 69;
            logPosition[FunctionLayout.RegisterOutline(31560)]  = 70;
            logPosition[FunctionLayout.RegisterOutline(31563)]  = 71;
            logPosition[FunctionLayout.RegisterOutline(31566)]  = 72;
            logPosition[FunctionLayout.RegisterOutline(31569)]  = 73;
            logPosition[FunctionLayout.RegisterOutline(31572)]  = 74;
            logPosition[FunctionLayout.RegisterOutline(31575)]  = 75;
            logPosition[FunctionLayout.RegisterOutline(31578)]  = 76;
            logPosition[FunctionLayout.RegisterOutline(31581)]  = 77;
            logPosition[FunctionLayout.RegisterOutline(31584)]  = 78;
            logPosition[FunctionLayout.RegisterOutline(31587)]  = 79;
            logPosition[FunctionLayout.RegisterOutline(31590)]  = 80;
            logPosition[FunctionLayout.RegisterOutline(31593)]  = 81;
            logPosition[FunctionLayout.RegisterOutline(31596)]  = 82;
            logPosition[FunctionLayout.RegisterOutline(31599)]  = 83;
            logPosition[FunctionLayout.RegisterOutline(31602)]  = 84;
            logPosition[FunctionLayout.RegisterOutline(31605)]  = 85;
            logPosition[FunctionLayout.RegisterOutline(31608)]  = 86;
            logPosition[FunctionLayout.RegisterOutline(31611)]  = 87;
            logPosition[FunctionLayout.RegisterOutline(31614)]  = 88;
            logPosition[FunctionLayout.RegisterOutline(31617)]  = 89;
            logPosition[FunctionLayout.RegisterOutline(31620)]  = 90;
            logPosition[FunctionLayout.RegisterOutline(31623)]  = 91;
            logPosition[FunctionLayout.RegisterOutline(31642)]  = 92;
            logPosition[FunctionLayout.RegisterOutline(31649)]  = 93;
            logPosition[FunctionLayout.RegisterOutline(31670)]  = 94;
            // Argument 32041 is passed seven times, at positions 95, 97, 109, 111, 112, 117 and
            // 125. If each call yields the same string, that one entry is written seven times and
            // ends holding 125. In that case none of the earlier six positions is returned by a
            // lookup, and the dictionary holds fewer than 223 entries.
            logPosition[FunctionLayout.RegisterOutline(32041)]  = 95;
            logPosition[FunctionLayout.RegisterOutline(38015)]  = 96;
            logPosition[FunctionLayout.RegisterOutline(32041)]  = 97;
            logPosition[FunctionLayout.RegisterOutline(32054)]  = 98;
            logPosition[FunctionLayout.RegisterOutline(31762)]  = 99;
            logPosition[FunctionLayout.RegisterOutline(32083)]  = 100;
            logPosition[FunctionLayout.RegisterOutline(32164)]  = 101;
            logPosition[FunctionLayout.RegisterOutline(31961)]  = 102;
            logPosition[FunctionLayout.RegisterOutline(31974)]  = 103;
            logPosition[FunctionLayout.RegisterOutline(32251)]  = 104;
            logPosition[FunctionLayout.RegisterOutline(32181)]  = 105;
            logPosition[FunctionLayout.RegisterOutline(33275)]  = 106;
            logPosition[FunctionLayout.RegisterOutline(31882)]  = 107;
            logPosition[FunctionLayout.RegisterOutline(32483)]  = 108;
            logPosition[FunctionLayout.RegisterOutline(32041)]  = 109;
            logPosition[FunctionLayout.RegisterOutline(33388)]  = 110;
            logPosition[FunctionLayout.RegisterOutline(32041)]  = 111;
            logPosition[FunctionLayout.RegisterOutline(32041)]  = 112;
            logPosition[FunctionLayout.RegisterOutline(31526)]  = 113;
            logPosition[FunctionLayout.RegisterOutline(31031)]  = 114;
            logPosition[FunctionLayout.RegisterOutline(31830)]  = 115;
            logPosition[FunctionLayout.RegisterOutline(32108)]  = 116;
            logPosition[FunctionLayout.RegisterOutline(32041)]  = 117;
            logPosition[FunctionLayout.RegisterOutline(31948)]  = 118;
            logPosition[FunctionLayout.RegisterOutline(32416)]  = 119;
            logPosition[FunctionLayout.RegisterOutline(32272)]  = 120;
            logPosition[FunctionLayout.RegisterOutline(32636)]  = 121;
            logPosition[FunctionLayout.RegisterOutline(33740)]  = 122;
            logPosition[FunctionLayout.RegisterOutline(31909)]  = 123;
            logPosition[FunctionLayout.RegisterOutline(32561)]  = 124;
            // This is the last assignment for argument 32041, so 125 is the value that remains for
            // that key, provided the string equals those from the earlier calls.
            logPosition[FunctionLayout.RegisterOutline(32041)]  = 125;
            logPosition[FunctionLayout.RegisterOutline(33853)]  = 126;
            logPosition[FunctionLayout.RegisterOutline(33369)]  = 127;
            logPosition[FunctionLayout.RegisterOutline(31691)]  = 128;
            logPosition[FunctionLayout.RegisterOutline(31712)]  = 129;
            logPosition[FunctionLayout.RegisterOutline(31721)]  = 130;
            logPosition[FunctionLayout.RegisterOutline(31790)]  = 131;
            logPosition[FunctionLayout.RegisterOutline(31755)]  = 132;
            logPosition[FunctionLayout.RegisterOutline(32741)]  = 133;
            logPosition[FunctionLayout.RegisterOutline(31775)]  = 134;
            logPosition[FunctionLayout.RegisterOutline(32326)]  = 135;
            logPosition[FunctionLayout.RegisterOutline(32917)]  = 136;
            logPosition[FunctionLayout.RegisterOutline(32434)]  = 137;
            logPosition[FunctionLayout.RegisterOutline(31855)]  = 138;
            logPosition[FunctionLayout.RegisterOutline(32610)]  = 139;
            // Argument 31129 was already used for position 13. If both calls return the same
            // string, this later write replaces 13 with 140, and a lookup for that string yields
            // 140.
            logPosition[FunctionLayout.RegisterOutline(31129)]  = 140;
            logPosition[FunctionLayout.RegisterOutline(32834)]  = 141;
            logPosition[FunctionLayout.RegisterOutline(32283)]  = 142;
            logPosition[FunctionLayout.RegisterOutline(32760)]  = 143;
            logPosition[FunctionLayout.RegisterOutline(32677)]  = 144;
            logPosition[FunctionLayout.RegisterOutline(32811)]  = 145;
            logPosition[FunctionLayout.RegisterOutline(32890)]  = 146;
            logPosition[FunctionLayout.RegisterOutline(32240)]  = 147;
            logPosition[FunctionLayout.RegisterOutline(32631)]  = 148;
            logPosition[FunctionLayout.RegisterOutline(32022)]  = 149;
            logPosition[FunctionLayout.RegisterOutline(31993)]  = 150;
            logPosition[FunctionLayout.RegisterOutline(32352)]  = 151;
            logPosition[FunctionLayout.RegisterOutline(32587)]  = 152;
            logPosition[FunctionLayout.RegisterOutline(32488)]  = 153;
            logPosition[FunctionLayout.RegisterOutline(32135)]  = 154;
            logPosition[FunctionLayout.RegisterOutline(32707)]  = 155;
            logPosition[FunctionLayout.RegisterOutline(32662)]  = 156;
            logPosition[FunctionLayout.RegisterOutline(32784)]  = 157;
            logPosition[FunctionLayout.RegisterOutline(32204)]  = 158;
            // From here on, arguments appear in irregular order: 32991 takes 159 and 32936 takes
            // 160. Since positions come only from statement order, moving or swapping statements
            // changes which integer each string maps to. Any code that stores or compares these
            // positions would then see different numbers.
            logPosition[FunctionLayout.RegisterOutline(32991)]  = 159;
            logPosition[FunctionLayout.RegisterOutline(32936)]  = 160;
            logPosition[FunctionLayout.RegisterOutline(32949)]  = 161;
            logPosition[FunctionLayout.RegisterOutline(33015)]  = 162;
            logPosition[FunctionLayout.RegisterOutline(32972)]  = 163;
            logPosition[FunctionLayout.RegisterOutline(33004)]  = 164;
            logPosition[FunctionLayout.RegisterOutline(32429)]  = 165;
            logPosition[FunctionLayout.RegisterOutline(33028)]  = 166;
            logPosition[FunctionLayout.RegisterOutline(33100)]  = 167;
            logPosition[FunctionLayout.RegisterOutline(33045)]  = 168;
            logPosition[FunctionLayout.RegisterOutline(33058)]  = 169;
            logPosition[FunctionLayout.RegisterOutline(33081)]  = 170;
            logPosition[FunctionLayout.RegisterOutline(33168)]  = 171;
            logPosition[FunctionLayout.RegisterOutline(33113)]  = 172;
            logPosition[FunctionLayout.RegisterOutline(33126)]  = 173;
            logPosition[FunctionLayout.RegisterOutline(33149)]  = 174;
            logPosition[FunctionLayout.RegisterOutline(32655)]  = 175;
            logPosition[FunctionLayout.RegisterOutline(33181)]  = 176;
            logPosition[FunctionLayout.RegisterOutline(33249)]  = 177;
            logPosition[FunctionLayout.RegisterOutline(33194)]  = 178;
            logPosition[FunctionLayout.RegisterOutline(33207)]  = 179;
            logPosition[FunctionLayout.RegisterOutline(33262)]  = 180;
            logPosition[FunctionLayout.RegisterOutline(33230)]  = 181;
            logPosition[FunctionLayout.RegisterOutline(32873)]  = 182;
            logPosition[FunctionLayout.RegisterOutline(32470)]  = 183;
            logPosition[FunctionLayout.RegisterOutline(33343)]  = 184;
            logPosition[FunctionLayout.RegisterOutline(33288)]  = 185;
            logPosition[FunctionLayout.RegisterOutline(33301)]  = 186;
            logPosition[FunctionLayout.RegisterOutline(33324)]  = 187;
            logPosition[FunctionLayout.RegisterOutline(33356)]  = 188;
            logPosition[FunctionLayout.RegisterOutline(32696)]  = 189;
            logPosition[FunctionLayout.RegisterOutline(32566)]  = 190;
            logPosition[FunctionLayout.RegisterOutline(33456)]  = 191;
            logPosition[FunctionLayout.RegisterOutline(33401)]  = 192;
            logPosition[FunctionLayout.RegisterOutline(33414)]  = 193;
            logPosition[FunctionLayout.RegisterOutline(33480)]  = 194;
            logPosition[FunctionLayout.RegisterOutline(33437)]  = 195;
            logPosition[FunctionLayout.RegisterOutline(33469)]  = 196;
            logPosition[FunctionLayout.RegisterOutline(32513)]  = 197;
            logPosition[FunctionLayout.RegisterOutline(33493)]  = 198;
            logPosition[FunctionLayout.RegisterOutline(33565)]  = 199;
            logPosition[FunctionLayout.RegisterOutline(33510)]  = 200;
            logPosition[FunctionLayout.RegisterOutline(33523)]  = 201;
            logPosition[FunctionLayout.RegisterOutline(33546)]  = 202;
            logPosition[FunctionLayout.RegisterOutline(33633)]  = 203;
            logPosition[FunctionLayout.RegisterOutline(33578)]  = 204;
            logPosition[FunctionLayout.RegisterOutline(33591)]  = 205;
            logPosition[FunctionLayout.RegisterOutline(33614)]  = 206;
            logPosition[FunctionLayout.RegisterOutline(32866)]  = 207;
            logPosition[FunctionLayout.RegisterOutline(33646)]  = 208;
            logPosition[FunctionLayout.RegisterOutline(33714)]  = 209;
            logPosition[FunctionLayout.RegisterOutline(33659)]  = 210;
            logPosition[FunctionLayout.RegisterOutline(33672)]  = 211;
            logPosition[FunctionLayout.RegisterOutline(33727)]  = 212;
            logPosition[FunctionLayout.RegisterOutline(33695)]  = 213;
            logPosition[FunctionLayout.RegisterOutline(32728)]  = 214;
            logPosition[FunctionLayout.RegisterOutline(32548)]  = 215;
            logPosition[FunctionLayout.RegisterOutline(33808)]  = 216;
            logPosition[FunctionLayout.RegisterOutline(33753)]  = 217;
            logPosition[FunctionLayout.RegisterOutline(33766)]  = 218;
            logPosition[FunctionLayout.RegisterOutline(33789)]  = 219;
            logPosition[FunctionLayout.RegisterOutline(33821)]  = 220;
            logPosition[FunctionLayout.RegisterOutline(32773)]  = 221;
            // This is the final entry, position 222. With no repeated strings the table holds 223
            // entries, one for each position 0 through 222. Appending a new statement with
            // position 223 keeps the numbering contiguous. Inserting one in the middle without
            // renumbering the rest would give two keys the same position.
            logPosition[FunctionLayout.RegisterOutline(33834)]  = 222;
        }
    }
}
