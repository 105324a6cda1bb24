/*
 * Builds a lookup table from strings to small integers. The static method DisableDialog puts a new
 * Dictionary into the shared static field urlSet. It then stores, line by line, the string that
 * StoreLoader.SelectSymbol returns for a numeric id, under each integer from 0 through 222 in
 * order. Each integer is just the position of its line, so code that later reads urlSet can turn
 * one of these strings back into that position. Entries are written with the indexer rather than
 * Add, so a key that comes up twice keeps only the later integer and no exception is raised. The
 * table holds its full contents only once the method has returned.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    partial class AssistantInfo : Menu
    {
        /// <summary>
        /// Rebuilds the whole table on every call. It takes no parameters and returns nothing; its
        /// only effect here is the new contents of urlSet, which are the same on each call as long
        /// as SelectSymbol gives the same strings.
        /// </summary>
        static void DisableDialog()
        {
            // The new dictionary is assigned before any entry is added. Anything reading urlSet
            // from another thread during this call can therefore see it empty or partly filled.
            // The previous dictionary is replaced, not cleared, so a reference to it held
            // elsewhere keeps its old entries. Keys are compared with the default string comparer,
            // which is ordinal and case-sensitive.
            urlSet = new Dictionary<string, int>();
            // Each line asks SelectSymbol for the string behind one numeric id and writes it with
            // the indexer. A null string would make the dictionary throw ArgumentNullException,
            // leaving urlSet filled only up to the failing line. Values start at 0 here and rise
            // by one per line.
            urlSet[StoreLoader.SelectSymbol(30922	)] = 0;
            urlSet[StoreLoader.SelectSymbol(30933	)] = 1;
            urlSet[StoreLoader.SelectSymbol(30946	)] = 2;
            urlSet[StoreLoader.SelectSymbol(30963	)] = 3;
            urlSet[StoreLoader.SelectSymbol(30984	)] = 4;
            urlSet[StoreLoader.SelectSymbol(30997	)] = 5;
            urlSet[StoreLoader.SelectSymbol(31012	)] = 6;
            urlSet[StoreLoader.SelectSymbol(31807	)] = 7;
            urlSet[StoreLoader.SelectSymbol(31052	)] = 8;
            urlSet[StoreLoader.SelectSymbol(31071	)] = 9;
            urlSet[StoreLoader.SelectSymbol(31092	)] = 10;
            urlSet[StoreLoader.SelectSymbol(31109	)] = 11;
            urlSet[StoreLoader.SelectSymbol(31118	)] = 12;
            urlSet[StoreLoader.SelectSymbol(31129	)] = 13;
            urlSet[StoreLoader.SelectSymbol(31142	)] = 14;
            urlSet[StoreLoader.SelectSymbol(31155	)] = 15;
            urlSet[StoreLoader.SelectSymbol(31166	)] = 16;
            urlSet[StoreLoader.SelectSymbol(31175	)] = 17;
            urlSet[StoreLoader.SelectSymbol(31182	)] = 18;
            urlSet[StoreLoader.SelectSymbol(31189	)] = 19;
            urlSet[StoreLoader.SelectSymbol(31200	)] = 20;
            urlSet[StoreLoader.SelectSymbol(31209	)] = 21;
            urlSet[StoreLoader.SelectSymbol(31218	)] = 22;
            urlSet[StoreLoader.SelectSymbol(31225	)] = 23;
            urlSet[StoreLoader.SelectSymbol(31236	)] = 24;
            urlSet[StoreLoader.SelectSymbol(31247	)] = 25;
            urlSet[StoreLoader.SelectSymbol(31256	)] = 26;
            urlSet[StoreLoader.SelectSymbol(31267	)] = 27;
            urlSet[StoreLoader.SelectSymbol(31286	)] = 28;
            urlSet[StoreLoader.SelectSymbol(31295	)] = 29;
            urlSet[StoreLoader.SelectSymbol(31306	)] = 30;
            urlSet[StoreLoader.SelectSymbol(31321	)] = 31;
            urlSet[StoreLoader.SelectSymbol(31338	)] = 32;
            // Ids from 31338 to 31415 step by 3 while values step by 1. The spacing of the ids
            // plays no part in the result, because each line stands on its own.
            urlSet[StoreLoader.SelectSymbol(31343	)] = 33;
            urlSet[StoreLoader.SelectSymbol(31346	)] = 34;
            urlSet[StoreLoader.SelectSymbol(31349	)] = 35;
            urlSet[StoreLoader.SelectSymbol(31352	)] = 36;
            urlSet[StoreLoader.SelectSymbol(31355	)] = 37;
            urlSet[StoreLoader.SelectSymbol(31358	)] = 38;
            urlSet[StoreLoader.SelectSymbol(31361	)] = 39;
            // Ids are not in rising order against their values: 166 sits between 31361 and 31364
            // and still gets 40. The integer comes only from where the line stands, not from the
            // id.
            urlSet[StoreLoader.SelectSymbol(166)] = 40;
            urlSet[StoreLoader.SelectSymbol(31364	)] = 41;
            urlSet[StoreLoader.SelectSymbol(31367	)] = 42;
            urlSet[StoreLoader.SelectSymbol(31370	)] = 43;
            urlSet[StoreLoader.SelectSymbol(31373	)] = 44;
            urlSet[StoreLoader.SelectSymbol(31376	)] = 45;
            urlSet[StoreLoader.SelectSymbol(31379	)] = 46;
            urlSet[StoreLoader.SelectSymbol(31382	)] = 47;
            urlSet[StoreLoader.SelectSymbol(31385	)] = 48;
            urlSet[StoreLoader.SelectSymbol(31388	)] = 49;
            urlSet[StoreLoader.SelectSymbol(31391	)] = 50;
            urlSet[StoreLoader.SelectSymbol(31394	)] = 51;
            urlSet[StoreLoader.SelectSymbol(31397	)] = 52;
            urlSet[StoreLoader.SelectSymbol(31400	)] = 53;
            // Like 166 above, the small id 163 takes the next value in sequence, 54, between
            // neighbours near 31400.
            urlSet[StoreLoader.SelectSymbol(163)] = 54;
            urlSet[StoreLoader.SelectSymbol(31403	)] = 55;
            urlSet[StoreLoader.SelectSymbol(31406	)] = 56;
            urlSet[StoreLoader.SelectSymbol(31409	)] = 57;
            urlSet[StoreLoader.SelectSymbol(31412	)] = 58;
            urlSet[StoreLoader.SelectSymbol(31415	)] = 59;
            urlSet[StoreLoader.SelectSymbol(31438	)] = 60;
            urlSet[StoreLoader.SelectSymbol(31457	)] = 61;
            urlSet[StoreLoader.SelectSymbol(31482	)] = 62;
            urlSet[StoreLoader.SelectSymbol(31505	)] = 63;
            urlSet[StoreLoader.SelectSymbol(32229	)] = 64;
            urlSet[StoreLoader.SelectSymbol(31545	)] = 65;
            urlSet[StoreLoader.SelectSymbol(31548	)] = 66;
            urlSet[StoreLoader.SelectSymbol(31551	)] = 67;
            urlSet[StoreLoader.SelectSymbol(31554	)] = 68;
            urlSet[StoreLoader.SelectSymbol(31557	)] = 69;
            urlSet[StoreLoader.SelectSymbol(31560	)] = 70;
            urlSet[StoreLoader.SelectSymbol(31563	)] = 71;
            urlSet[StoreLoader.SelectSymbol(31566	)] = 72;
            urlSet[StoreLoader.SelectSymbol(31569	)] = 73;
            urlSet[StoreLoader.SelectSymbol(31572	)] = 74;
            urlSet[StoreLoader.SelectSymbol(31575	)] = 75;
            urlSet[StoreLoader.SelectSymbol(31578	)] = 76;
            urlSet[StoreLoader.SelectSymbol(31581	)] = 77;
            urlSet[StoreLoader.SelectSymbol(31584	)] = 78;
            urlSet[StoreLoader.SelectSymbol(31587	)] = 79;
            urlSet[StoreLoader.SelectSymbol(31590	)] = 80;
            urlSet[StoreLoader.SelectSymbol(31593	)] = 81;
            urlSet[StoreLoader.SelectSymbol(31596	)] = 82;
            urlSet[StoreLoader.SelectSymbol(31599	)] = 83;
            urlSet[StoreLoader.SelectSymbol(31602	)] = 84;
            urlSet[StoreLoader.SelectSymbol(31605	)] = 85;
            urlSet[StoreLoader.SelectSymbol(31608	)] = 86;
            urlSet[StoreLoader.SelectSymbol(31611	)] = 87;
            urlSet[StoreLoader.SelectSymbol(31614	)] = 88;
            urlSet[StoreLoader.SelectSymbol(31617	)] = 89;
            urlSet[StoreLoader.SelectSymbol(31620	)] = 90;
            urlSet[StoreLoader.SelectSymbol(31623	)] = 91;
            urlSet[StoreLoader.SelectSymbol(31642	)] = 92;
            urlSet[StoreLoader.SelectSymbol(31649	)] = 93;
            urlSet[StoreLoader.SelectSymbol(31670	)] = 94;
            // Id 32041 is used here and again for 97, 109, 111, 112, 117 and 125. If SelectSymbol
            // returns the same string for the same id each time, that key is overwritten at each
            // of those lines and ends mapped to 125. A lookup for it then never yields 95, 97,
            // 109, 111, 112 or 117.
            urlSet[StoreLoader.SelectSymbol(32041)] = 95;
            urlSet[StoreLoader.SelectSymbol(38015)] = 96;
            urlSet[StoreLoader.SelectSymbol(32041)] = 97;
            urlSet[StoreLoader.SelectSymbol(32054	)] = 98;
            urlSet[StoreLoader.SelectSymbol(31762	)] = 99;
            urlSet[StoreLoader.SelectSymbol(32083	)] = 100;
            urlSet[StoreLoader.SelectSymbol(32164	)] = 101;
            urlSet[StoreLoader.SelectSymbol(31961	)] = 102;
            urlSet[StoreLoader.SelectSymbol(31974	)] = 103;
            urlSet[StoreLoader.SelectSymbol(32251	)] = 104;
            urlSet[StoreLoader.SelectSymbol(32181	)] = 105;
            urlSet[StoreLoader.SelectSymbol(33275	)] = 106;
            urlSet[StoreLoader.SelectSymbol(31882	)] = 107;
            urlSet[StoreLoader.SelectSymbol(32483	)] = 108;
            urlSet[StoreLoader.SelectSymbol(32041)] = 109;
            urlSet[StoreLoader.SelectSymbol(33388	)] = 110;
            urlSet[StoreLoader.SelectSymbol(32041)] = 111;
            urlSet[StoreLoader.SelectSymbol(32041)] = 112;
            urlSet[StoreLoader.SelectSymbol(31526	)] = 113;
            urlSet[StoreLoader.SelectSymbol(31031	)] = 114;
            urlSet[StoreLoader.SelectSymbol(31830	)] = 115;
            urlSet[StoreLoader.SelectSymbol(32108	)] = 116;
            // The argument is still 32041 here, so, under the same condition, this line moves the
            // shared key from 112 to 117 before it finally lands on 125.
            urlSet[StoreLoader.SelectSymbol(32041	)] = 117;
            urlSet[StoreLoader.SelectSymbol(31948	)] = 118;
            urlSet[StoreLoader.SelectSymbol(32416	)] = 119;
            urlSet[StoreLoader.SelectSymbol(32272	)] = 120;
            urlSet[StoreLoader.SelectSymbol(32636	)] = 121;
            urlSet[StoreLoader.SelectSymbol(33740	)] = 122;
            urlSet[StoreLoader.SelectSymbol(31909	)] = 123;
            urlSet[StoreLoader.SelectSymbol(32561	)] = 124;
            urlSet[StoreLoader.SelectSymbol(32041	)] = 125;
            urlSet[StoreLoader.SelectSymbol(33853	)] = 126;
            urlSet[StoreLoader.SelectSymbol(33369	)] = 127;
            // Values keep rising by one regardless of the id. Inserting or removing a line
            // anywhere in the list shifts every later value by one, so any reader that compares
            // against fixed integers would then match different strings.
            urlSet[StoreLoader.SelectSymbol(31691)] = 128;
            urlSet[StoreLoader.SelectSymbol(31712	)] = 129;
            urlSet[StoreLoader.SelectSymbol(31721	)] = 130;
            urlSet[StoreLoader.SelectSymbol(31790	)] = 131;
            urlSet[StoreLoader.SelectSymbol(31755	)] = 132;
            urlSet[StoreLoader.SelectSymbol(32741	)] = 133;
            urlSet[StoreLoader.SelectSymbol(31775	)] = 134;
            urlSet[StoreLoader.SelectSymbol(32326	)] = 135;
            urlSet[StoreLoader.SelectSymbol(32917	)] = 136;
            urlSet[StoreLoader.SelectSymbol(32434	)] = 137;
            urlSet[StoreLoader.SelectSymbol(31855	)] = 138;
            urlSet[StoreLoader.SelectSymbol(32610	)] = 139;
            // Id 31129 was already used for 13. If it gives the same string again, its key moves
            // from 13 to 140, and no key is left mapped to 13.
            urlSet[StoreLoader.SelectSymbol(31129	)] = 140;
            urlSet[StoreLoader.SelectSymbol(32834	)] = 141;
            urlSet[StoreLoader.SelectSymbol(32283	)] = 142;
            urlSet[StoreLoader.SelectSymbol(32760	)] = 143;
            urlSet[StoreLoader.SelectSymbol(32677	)] = 144;
            urlSet[StoreLoader.SelectSymbol(32811	)] = 145;
            urlSet[StoreLoader.SelectSymbol(32890	)] = 146;
            urlSet[StoreLoader.SelectSymbol(32240	)] = 147;
            urlSet[StoreLoader.SelectSymbol(32631	)] = 148;
            urlSet[StoreLoader.SelectSymbol(32022	)] = 149;
            urlSet[StoreLoader.SelectSymbol(31993	)] = 150;
            urlSet[StoreLoader.SelectSymbol(32352	)] = 151;
            urlSet[StoreLoader.SelectSymbol(32587	)] = 152;
            urlSet[StoreLoader.SelectSymbol(32488	)] = 153;
            urlSet[StoreLoader.SelectSymbol(32135	)] = 154;
            urlSet[StoreLoader.SelectSymbol(32707	)] = 155;
            urlSet[StoreLoader.SelectSymbol(32662	)] = 156;
            urlSet[StoreLoader.SelectSymbol(32784	)] = 157;
            urlSet[StoreLoader.SelectSymbol(32204	)] = 158;
            urlSet[StoreLoader.SelectSymbol(32991	)] = 159;
            urlSet[StoreLoader.SelectSymbol(32936	)] = 160;
            urlSet[StoreLoader.SelectSymbol(32949	)] = 161;
            urlSet[StoreLoader.SelectSymbol(33015	)] = 162;
            urlSet[StoreLoader.SelectSymbol(32972	)] = 163;
            // The ids from here on jump around between roughly 32400 and 33800 with no link to the
            // values. Only the order of the lines fixes which integer each string gets.
            urlSet[StoreLoader.SelectSymbol(33004	)] = 164;
            urlSet[StoreLoader.SelectSymbol(32429	)] = 165;
            urlSet[StoreLoader.SelectSymbol(33028	)] = 166;
            urlSet[StoreLoader.SelectSymbol(33100	)] = 167;
            urlSet[StoreLoader.SelectSymbol(33045	)] = 168;
            urlSet[StoreLoader.SelectSymbol(33058	)] = 169;
            urlSet[StoreLoader.SelectSymbol(33081	)] = 170;
            urlSet[StoreLoader.SelectSymbol(33168	)] = 171;
            urlSet[StoreLoader.SelectSymbol(33113	)] = 172;
            urlSet[StoreLoader.SelectSymbol(33126	)] = 173;
            urlSet[StoreLoader.SelectSymbol(33149	)] = 174;
            urlSet[StoreLoader.SelectSymbol(32655	)] = 175;
            urlSet[StoreLoader.SelectSymbol(33181	)] = 176;
            urlSet[StoreLoader.SelectSymbol(33249	)] = 177;
            urlSet[StoreLoader.SelectSymbol(33194	)] = 178;
            urlSet[StoreLoader.SelectSymbol(33207	)] = 179;
            urlSet[StoreLoader.SelectSymbol(33262	)] = 180;
            urlSet[StoreLoader.SelectSymbol(33230	)] = 181;
            urlSet[StoreLoader.SelectSymbol(32873	)] = 182;
            urlSet[StoreLoader.SelectSymbol(32470	)] = 183;
            urlSet[StoreLoader.SelectSymbol(33343	)] = 184;
            urlSet[StoreLoader.SelectSymbol(33288	)] = 185;
            urlSet[StoreLoader.SelectSymbol(33301	)] = 186;
            urlSet[StoreLoader.SelectSymbol(33324	)] = 187;
            urlSet[StoreLoader.SelectSymbol(33356	)] = 188;
            // Ids close to one another, such as 32696 here and 32707 for 155, still yield separate
            // entries, because each call is looked up independently.
            urlSet[StoreLoader.SelectSymbol(32696	)] = 189;
            urlSet[StoreLoader.SelectSymbol(32566	)] = 190;
            urlSet[StoreLoader.SelectSymbol(33456	)] = 191;
            urlSet[StoreLoader.SelectSymbol(33401	)] = 192;
            urlSet[StoreLoader.SelectSymbol(33414	)] = 193;
            urlSet[StoreLoader.SelectSymbol(33480	)] = 194;
            urlSet[StoreLoader.SelectSymbol(33437	)] = 195;
            urlSet[StoreLoader.SelectSymbol(33469	)] = 196;
            urlSet[StoreLoader.SelectSymbol(32513	)] = 197;
            urlSet[StoreLoader.SelectSymbol(33493	)] = 198;
            urlSet[StoreLoader.SelectSymbol(33565	)] = 199;
            urlSet[StoreLoader.SelectSymbol(33510	)] = 200;
            urlSet[StoreLoader.SelectSymbol(33523	)] = 201;
            urlSet[StoreLoader.SelectSymbol(33546	)] = 202;
            urlSet[StoreLoader.SelectSymbol(33633	)] = 203;
            urlSet[StoreLoader.SelectSymbol(33578	)] = 204;
            urlSet[StoreLoader.SelectSymbol(33591	)] = 205;
            urlSet[StoreLoader.SelectSymbol(33614	)] = 206;
            urlSet[StoreLoader.SelectSymbol(32866	)] = 207;
            urlSet[StoreLoader.SelectSymbol(33646	)] = 208;
            urlSet[StoreLoader.SelectSymbol(33714	)] = 209;
            urlSet[StoreLoader.SelectSymbol(33659	)] = 210;
            urlSet[StoreLoader.SelectSymbol(33672	)] = 211;
            urlSet[StoreLoader.SelectSymbol(33727	)] = 212;
            urlSet[StoreLoader.SelectSymbol(33695	)] = 213;
            urlSet[StoreLoader.SelectSymbol(32728	)] = 214;
            urlSet[StoreLoader.SelectSymbol(32548	)] = 215;
            urlSet[StoreLoader.SelectSymbol(33808	)] = 216;
            urlSet[StoreLoader.SelectSymbol(33753	)] = 217;
            urlSet[StoreLoader.SelectSymbol(33766	)] = 218;
            urlSet[StoreLoader.SelectSymbol(33789	)] = 219;
            urlSet[StoreLoader.SelectSymbol(33821	)] = 220;
            urlSet[StoreLoader.SelectSymbol(32773	)] = 221;
            // This is the last entry, value 222. The method makes 223 assignments, but if each id
            // always yields the same string, the repeats of 32041 and 31129 leave at most 216
            // entries in urlSet. Adding a new line after this one keeps every existing value
            // unchanged.
            urlSet[StoreLoader.SelectSymbol(33834	)] = 222;
        }
    }
}
