/*
 * Builds a static lookup table that turns strings returned by StoreLoader.SelectSymbol into
 * integer codes. FreeStore calls SelectSymbol once per statement, stores the returned string as
 * the key, and stores that statement's position in the list (0 through 222) as the value. Other
 * code in the partial class can then turn a symbol string back into its code with a dictionary
 * lookup. The table lives in a static field, so every instance shares it, and it stays null until
 * FreeStore has run at least once.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using MivaFen.Functions;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class AssistantInfo : Menu
    {
        /// <summary>
        /// Static map from a symbol string to its integer code. It defaults to null, so reading it
        /// before FreeStore runs throws NullReferenceException. Keys use the default string
        /// comparer, which is ordinal and case-sensitive, so a lookup must match the stored text
        /// exactly.
        /// </summary>
        private static Dictionary<string, int> previousManager;

        /// <summary>
        /// Rebuilds the symbol table from scratch on every call. Each call allocates a new
        /// dictionary and refills it, so entries added elsewhere after an earlier call are lost,
        /// and code that kept the old reference keeps reading the old table. Statement order
        /// matters: each value is the position of its statement, and for a repeated key the last
        /// write wins.
        /// </summary>
        private static void FreeStore()
        {
            // The empty dictionary is assigned to the shared field before any entry goes in. Code
            // that reads the field while the fill is still running sees a partly built table.
            previousManager = new Dictionary<string, int>();
            // The indexer adds a new key or overwrites an existing one, so a duplicate string
            // never throws here as Add would. If SelectSymbol returned null, the indexer would
            // throw ArgumentNullException and stop the fill partway, leaving every later code
            // missing. After a full run, the string from SelectSymbol(30922) looks up to 0 and the
            // one from SelectSymbol(30933) looks up to 1.
            previousManager[StoreLoader.SelectSymbol(30922)] = 0;
            previousManager[StoreLoader.SelectSymbol(30933)] = 1;
            previousManager[StoreLoader.SelectSymbol(30946)] = 2;
            previousManager[StoreLoader.SelectSymbol(30963)] = 3;
            previousManager[StoreLoader.SelectSymbol(30984)] = 4;
            previousManager[StoreLoader.SelectSymbol(30997)] = 5;
            previousManager[StoreLoader.SelectSymbol(31012)] = 6;
            previousManager[StoreLoader.SelectSymbol(31807)] = 7;
            previousManager[StoreLoader.SelectSymbol(31052)] = 8;
            previousManager[StoreLoader.SelectSymbol(31071)] = 9;
            previousManager[StoreLoader.SelectSymbol(31092)] = 10;
            previousManager[StoreLoader.SelectSymbol(31109)] = 11;
            previousManager[StoreLoader.SelectSymbol(31118)] = 12;
            previousManager[StoreLoader.SelectSymbol(31129)] = 13;
            previousManager[StoreLoader.SelectSymbol(31142)] = 14;
            previousManager[StoreLoader.SelectSymbol(31155)] = 15;
            previousManager[StoreLoader.SelectSymbol(31166)] = 16;
            previousManager[StoreLoader.SelectSymbol(31175)] = 17;
            previousManager[StoreLoader.SelectSymbol(31182)] = 18;
            previousManager[StoreLoader.SelectSymbol(31189)] = 19;
            previousManager[StoreLoader.SelectSymbol(31200)] = 20;
            previousManager[StoreLoader.SelectSymbol(31209)] = 21;
            previousManager[StoreLoader.SelectSymbol(31218)] = 22;
            previousManager[StoreLoader.SelectSymbol(31225)] = 23;
            previousManager[StoreLoader.SelectSymbol(31236)] = 24;
            previousManager[StoreLoader.SelectSymbol(31247)] = 25;
            previousManager[StoreLoader.SelectSymbol(31256)] = 26;
            previousManager[StoreLoader.SelectSymbol(31267)] = 27;
            previousManager[StoreLoader.SelectSymbol(31286)] = 28;
            previousManager[StoreLoader.SelectSymbol(31295)] = 29;
            previousManager[StoreLoader.SelectSymbol(31306)] = 30;
            previousManager[StoreLoader.SelectSymbol(31321)] = 31;
            previousManager[StoreLoader.SelectSymbol(31338)] = 32;
            previousManager[StoreLoader.SelectSymbol(31343)] = 33;
            previousManager[StoreLoader.SelectSymbol(31346)] = 34;
            previousManager[StoreLoader.SelectSymbol(31349)] = 35;
            previousManager[StoreLoader.SelectSymbol(31352)] = 36;
            previousManager[StoreLoader.SelectSymbol(31355)] = 37;
            previousManager[StoreLoader.SelectSymbol(31358)] = 38;
            previousManager[StoreLoader.SelectSymbol(31361)] = 39;
            // The ids passed to SelectSymbol are not in numeric order, but the values still rise
            // by exactly one per statement. An entry's code comes from its position in this list,
            // not from its id. Here the string from SelectSymbol(166) gets 40, between neighbours
            // whose ids are above 31000.
            previousManager[StoreLoader.SelectSymbol(166)] = 40;
            previousManager[StoreLoader.SelectSymbol(31364)] = 41;
            previousManager[StoreLoader.SelectSymbol(31367)] = 42;
            previousManager[StoreLoader.SelectSymbol(31370)] = 43;
            previousManager[StoreLoader.SelectSymbol(31373)] = 44;
            previousManager[StoreLoader.SelectSymbol(31376)] = 45;
            previousManager[StoreLoader.SelectSymbol(31379)] = 46;
            previousManager[StoreLoader.SelectSymbol(31382)] = 47;
            previousManager[StoreLoader.SelectSymbol(31385)] = 48;
            previousManager[StoreLoader.SelectSymbol(31388)] = 49;
            previousManager[StoreLoader.SelectSymbol(31391)] = 50;
            previousManager[StoreLoader.SelectSymbol(31394)] = 51;
            previousManager[StoreLoader.SelectSymbol(31397)] = 52;
            previousManager[StoreLoader.SelectSymbol(31400)] = 53;
            // Another small id sits among large ones. Its string gets 54 only because this is the
            // fifty-fifth statement. Inserting or removing a statement anywhere above shifts the
            // code of every entry below it.
            previousManager[StoreLoader.SelectSymbol(163)] = 54;
            previousManager[StoreLoader.SelectSymbol(31403)] = 55;
            previousManager[StoreLoader.SelectSymbol(31406)] = 56;
            previousManager[StoreLoader.SelectSymbol(31409)] = 57;
            previousManager[StoreLoader.SelectSymbol(31412)] = 58;
            previousManager[StoreLoader.SelectSymbol(31415)] = 59;
            previousManager[StoreLoader.SelectSymbol(31438)] = 60;
            previousManager[StoreLoader.SelectSymbol(31457)] = 61;
            previousManager[StoreLoader.SelectSymbol(31482)] = 62;
            previousManager[StoreLoader.SelectSymbol(31505)] = 63;
            previousManager[StoreLoader.SelectSymbol(32229)] = 64;
            previousManager[StoreLoader.SelectSymbol(31545)] = 65;
            previousManager[StoreLoader.SelectSymbol(31548)] = 66;
            previousManager[StoreLoader.SelectSymbol(31551)] = 67;
            previousManager[StoreLoader.SelectSymbol(31554)] = 68;
            previousManager[StoreLoader.SelectSymbol(31557)] = 69;
            previousManager[StoreLoader.SelectSymbol(31560)] = 70;
            previousManager[StoreLoader.SelectSymbol(31563)] = 71;
            previousManager[StoreLoader.SelectSymbol(31566)] = 72;
            previousManager[StoreLoader.SelectSymbol(31569)] = 73;
            previousManager[StoreLoader.SelectSymbol(31572)] = 74;
            previousManager[StoreLoader.SelectSymbol(31575)] = 75;
            previousManager[StoreLoader.SelectSymbol(31578)] = 76;
            previousManager[StoreLoader.SelectSymbol(31581)] = 77;
            previousManager[StoreLoader.SelectSymbol(31584)] = 78;
            previousManager[StoreLoader.SelectSymbol(31587)] = 79;
            previousManager[StoreLoader.SelectSymbol(31590)] = 80;
            previousManager[StoreLoader.SelectSymbol(31593)] = 81;
            previousManager[StoreLoader.SelectSymbol(31596)] = 82;
            previousManager[StoreLoader.SelectSymbol(31599)] = 83;
            previousManager[StoreLoader.SelectSymbol(31602)] = 84;
            previousManager[StoreLoader.SelectSymbol(31605)] = 85;
            previousManager[StoreLoader.SelectSymbol(31608)] = 86;
            previousManager[StoreLoader.SelectSymbol(31611)] = 87;
            previousManager[StoreLoader.SelectSymbol(31614)] = 88;
            previousManager[StoreLoader.SelectSymbol(31617)] = 89;
            previousManager[StoreLoader.SelectSymbol(31620)] = 90;
            previousManager[StoreLoader.SelectSymbol(31623)] = 91;
            previousManager[StoreLoader.SelectSymbol(31642)] = 92;
            previousManager[StoreLoader.SelectSymbol(31649)] = 93;
            previousManager[StoreLoader.SelectSymbol(31670)] = 94;
            // SelectSymbol(32041) is passed here and again for codes 97, 109, 111, 112, 117 and
            // 125. Each write replaces the previous value, so after the fill that string looks up
            // to 125. None of the earlier codes written for it can be returned by a lookup.
            previousManager[StoreLoader.SelectSymbol(32041)] = 95;
            previousManager[StoreLoader.SelectSymbol(38015)] = 96;
            // A repeated id overwrites the value but keeps the key in place. These overwrites
            // change what the 32041 string looks up to without adding keys, so the key count falls
            // behind the statement count.
            previousManager[StoreLoader.SelectSymbol(32041)] = 97;
            previousManager[StoreLoader.SelectSymbol(32054)] = 98;
            previousManager[StoreLoader.SelectSymbol(31762)] = 99;
            previousManager[StoreLoader.SelectSymbol(32083)] = 100;
            previousManager[StoreLoader.SelectSymbol(32164)] = 101;
            previousManager[StoreLoader.SelectSymbol(31961)] = 102;
            previousManager[StoreLoader.SelectSymbol(31974)] = 103;
            previousManager[StoreLoader.SelectSymbol(32251)] = 104;
            previousManager[StoreLoader.SelectSymbol(32181)] = 105;
            previousManager[StoreLoader.SelectSymbol(33275)] = 106;
            previousManager[StoreLoader.SelectSymbol(31882)] = 107;
            previousManager[StoreLoader.SelectSymbol(32483)] = 108;
            previousManager[StoreLoader.SelectSymbol(32041)] = 109;
            previousManager[StoreLoader.SelectSymbol(33388)] = 110;
            previousManager[StoreLoader.SelectSymbol(32041)] = 111;
            previousManager[StoreLoader.SelectSymbol(32041)] = 112;
            previousManager[StoreLoader.SelectSymbol(31526)] = 113;
            previousManager[StoreLoader.SelectSymbol(31031)] = 114;
            previousManager[StoreLoader.SelectSymbol(31830)] = 115;
            previousManager[StoreLoader.SelectSymbol(32108)] = 116;
            previousManager[StoreLoader.SelectSymbol(32041)] = 117;
            previousManager[StoreLoader.SelectSymbol(31948)] = 118;
            previousManager[StoreLoader.SelectSymbol(32416)] = 119;
            previousManager[StoreLoader.SelectSymbol(32272)] = 120;
            previousManager[StoreLoader.SelectSymbol(32636)] = 121;
            previousManager[StoreLoader.SelectSymbol(33740)] = 122;
            previousManager[StoreLoader.SelectSymbol(31909)] = 123;
            previousManager[StoreLoader.SelectSymbol(32561)] = 124;
            previousManager[StoreLoader.SelectSymbol(32041)] = 125;
            previousManager[StoreLoader.SelectSymbol(33853)] = 126;
            previousManager[StoreLoader.SelectSymbol(33369)] = 127;
            previousManager[StoreLoader.SelectSymbol(31691)] = 128;
            previousManager[StoreLoader.SelectSymbol(31712)] = 129;
            previousManager[StoreLoader.SelectSymbol(31721)] = 130;
            previousManager[StoreLoader.SelectSymbol(31790)] = 131;
            previousManager[StoreLoader.SelectSymbol(31755)] = 132;
            previousManager[StoreLoader.SelectSymbol(32741)] = 133;
            previousManager[StoreLoader.SelectSymbol(31775)] = 134;
            previousManager[StoreLoader.SelectSymbol(32326)] = 135;
            previousManager[StoreLoader.SelectSymbol(32917)] = 136;
            previousManager[StoreLoader.SelectSymbol(32434)] = 137;
            previousManager[StoreLoader.SelectSymbol(31855)] = 138;
            previousManager[StoreLoader.SelectSymbol(32610)] = 139;
            // SelectSymbol(31129) was also passed for code 13. This later write replaces that
            // value, so the string looks up to 140 and no lookup returns 13 for it. The same
            // overwrite applies if SelectSymbol returns the same text for two different ids.
            previousManager[StoreLoader.SelectSymbol(31129)] = 140;
            previousManager[StoreLoader.SelectSymbol(32834)] = 141;
            previousManager[StoreLoader.SelectSymbol(32283)] = 142;
            previousManager[StoreLoader.SelectSymbol(32760)] = 143;
            previousManager[StoreLoader.SelectSymbol(32677)] = 144;
            previousManager[StoreLoader.SelectSymbol(32811)] = 145;
            previousManager[StoreLoader.SelectSymbol(32890)] = 146;
            previousManager[StoreLoader.SelectSymbol(32240)] = 147;
            previousManager[StoreLoader.SelectSymbol(32631)] = 148;
            previousManager[StoreLoader.SelectSymbol(32022)] = 149;
            previousManager[StoreLoader.SelectSymbol(31993)] = 150;
            previousManager[StoreLoader.SelectSymbol(32352)] = 151;
            previousManager[StoreLoader.SelectSymbol(32587)] = 152;
            previousManager[StoreLoader.SelectSymbol(32488)] = 153;
            previousManager[StoreLoader.SelectSymbol(32135)] = 154;
            previousManager[StoreLoader.SelectSymbol(32707)] = 155;
            previousManager[StoreLoader.SelectSymbol(32662)] = 156;
            previousManager[StoreLoader.SelectSymbol(32784)] = 157;
            previousManager[StoreLoader.SelectSymbol(32204)] = 158;
            // Each statement calls SelectSymbol again, even for an id already used. With an id
            // used more than once, the table's final content therefore depends on which of those
            // calls comes last.
            previousManager[StoreLoader.SelectSymbol(32991)] = 159;
            previousManager[StoreLoader.SelectSymbol(32936)] = 160;
            previousManager[StoreLoader.SelectSymbol(32949)] = 161;
            previousManager[StoreLoader.SelectSymbol(33015)] = 162;
            previousManager[StoreLoader.SelectSymbol(32972)] = 163;
            previousManager[StoreLoader.SelectSymbol(33004)] = 164;
            previousManager[StoreLoader.SelectSymbol(32429)] = 165;
            previousManager[StoreLoader.SelectSymbol(33028)] = 166;
            previousManager[StoreLoader.SelectSymbol(33100)] = 167;
            previousManager[StoreLoader.SelectSymbol(33045)] = 168;
            previousManager[StoreLoader.SelectSymbol(33058)] = 169;
            previousManager[StoreLoader.SelectSymbol(33081)] = 170;
            previousManager[StoreLoader.SelectSymbol(33168)] = 171;
            previousManager[StoreLoader.SelectSymbol(33113)] = 172;
            previousManager[StoreLoader.SelectSymbol(33126)] = 173;
            previousManager[StoreLoader.SelectSymbol(33149)] = 174;
            previousManager[StoreLoader.SelectSymbol(32655)] = 175;
            previousManager[StoreLoader.SelectSymbol(33181)] = 176;
            previousManager[StoreLoader.SelectSymbol(33249)] = 177;
            previousManager[StoreLoader.SelectSymbol(33194)] = 178;
            previousManager[StoreLoader.SelectSymbol(33207)] = 179;
            previousManager[StoreLoader.SelectSymbol(33262)] = 180;
            previousManager[StoreLoader.SelectSymbol(33230)] = 181;
            previousManager[StoreLoader.SelectSymbol(32873)] = 182;
            previousManager[StoreLoader.SelectSymbol(32470)] = 183;
            // Codes in this part of the list go on rising by one per statement while their ids
            // jump back and forth. A reverse lookup from code to string is only possible by
            // searching the values, because the dictionary indexes by string alone.
            previousManager[StoreLoader.SelectSymbol(33343)] = 184;
            previousManager[StoreLoader.SelectSymbol(33288)] = 185;
            previousManager[StoreLoader.SelectSymbol(33301)] = 186;
            previousManager[StoreLoader.SelectSymbol(33324)] = 187;
            previousManager[StoreLoader.SelectSymbol(33356)] = 188;
            previousManager[StoreLoader.SelectSymbol(32696)] = 189;
            previousManager[StoreLoader.SelectSymbol(32566)] = 190;
            previousManager[StoreLoader.SelectSymbol(33456)] = 191;
            previousManager[StoreLoader.SelectSymbol(33401)] = 192;
            previousManager[StoreLoader.SelectSymbol(33414)] = 193;
            previousManager[StoreLoader.SelectSymbol(33480)] = 194;
            previousManager[StoreLoader.SelectSymbol(33437)] = 195;
            previousManager[StoreLoader.SelectSymbol(33469)] = 196;
            previousManager[StoreLoader.SelectSymbol(32513)] = 197;
            previousManager[StoreLoader.SelectSymbol(33493)] = 198;
            previousManager[StoreLoader.SelectSymbol(33565)] = 199;
            previousManager[StoreLoader.SelectSymbol(33510)] = 200;
            previousManager[StoreLoader.SelectSymbol(33523)] = 201;
            previousManager[StoreLoader.SelectSymbol(33546)] = 202;
            previousManager[StoreLoader.SelectSymbol(33633)] = 203;
            previousManager[StoreLoader.SelectSymbol(33578)] = 204;
            previousManager[StoreLoader.SelectSymbol(33591)] = 205;
            previousManager[StoreLoader.SelectSymbol(33614)] = 206;
            previousManager[StoreLoader.SelectSymbol(32866)] = 207;
            previousManager[StoreLoader.SelectSymbol(33646)] = 208;
            previousManager[StoreLoader.SelectSymbol(33714)] = 209;
            previousManager[StoreLoader.SelectSymbol(33659)] = 210;
            previousManager[StoreLoader.SelectSymbol(33672)] = 211;
            previousManager[StoreLoader.SelectSymbol(33727)] = 212;
            previousManager[StoreLoader.SelectSymbol(33695)] = 213;
            previousManager[StoreLoader.SelectSymbol(32728)] = 214;
            previousManager[StoreLoader.SelectSymbol(32548)] = 215;
            previousManager[StoreLoader.SelectSymbol(33808)] = 216;
            previousManager[StoreLoader.SelectSymbol(33753)] = 217;
            previousManager[StoreLoader.SelectSymbol(33766)] = 218;
            previousManager[StoreLoader.SelectSymbol(33789)] = 219;
            previousManager[StoreLoader.SelectSymbol(33821)] = 220;
            previousManager[StoreLoader.SelectSymbol(32773)] = 221;
            // This is the last statement, so the highest code stored is 222. There are 223
            // statements, but the 32041 id repeats six extra times and 31129 once more, so the
            // table holds at most 216 keys. It holds fewer if other ids yield equal strings.
            previousManager[StoreLoader.SelectSymbol(33834)] = 222;
        }
    }
}
