/*
 * Builds the static messageLength table of ActivatorToken. The table maps each string that
 * ComponentDictionary.IncreaseVector returns for a fixed integer argument to a number from 0 to
 * 222. BatchBuildGroup throws away any earlier table, creates a new Dictionary and makes 223
 * writes through the indexer, with values in ascending order. Lookups in messageLength only find
 * these entries once BatchBuildGroup has run. A string that was never written here is reported by
 * the Dictionary as not found.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ActivatorToken : TextFileQueue
	{
        /// <summary>
        /// Because it is private and static, it needs no instance and can only be called from
        /// inside ActivatorToken. Its only output is the new messageLength table, since it returns
        /// nothing. Calling it again rebuilds the same table from scratch, as long as
        /// IncreaseVector returns the same strings for the same arguments.
        /// </summary>
        private static void BatchBuildGroup()
        {
            // A new instance is assigned instead of clearing the old one. Code that still holds a
            // reference to the previous dictionary keeps seeing the old contents, while
            // messageLength points to the new one. The default comparer for string keys is ordinal
            // and case-sensitive, so a lookup matches only the exact character sequence written
            // here.
            messageLength = new Dictionary<string, int>();
            // Every entry is written through the indexer, not Add. The indexer inserts a new key
            // or overwrites an existing one, whereas Add would throw ArgumentException on a
            // repeated key. If IncreaseVector returned null, the indexer would throw
            // ArgumentNullException and stop the build partway. messageLength would then hold only
            // the entries written before that point.
            messageLength[ComponentDictionary.IncreaseVector(1168)] = 0;
            messageLength[ComponentDictionary.IncreaseVector(1179)] = 1;
            messageLength[ComponentDictionary.IncreaseVector(1192)] = 2;
            messageLength[ComponentDictionary.IncreaseVector(1209)] = 3;
            messageLength[ComponentDictionary.IncreaseVector(1230)] = 4;
            messageLength[ComponentDictionary.IncreaseVector(1243)] = 5;
            messageLength[ComponentDictionary.IncreaseVector(1258)] = 6;
            messageLength[ComponentDictionary.IncreaseVector(2059)] = 7;
            messageLength[ComponentDictionary.IncreaseVector(1298)] = 8;
            messageLength[ComponentDictionary.IncreaseVector(1317)] = 9;
            messageLength[ComponentDictionary.IncreaseVector(1338)] = 10;
            messageLength[ComponentDictionary.IncreaseVector(1355)] = 11;
            messageLength[ComponentDictionary.IncreaseVector(1364)] = 12;
            // Argument 1375 is passed again further down, with value 140. If both calls give the
            // same string, the later write replaces this 13.
            messageLength[ComponentDictionary.IncreaseVector(1375)] = 13;
            messageLength[ComponentDictionary.IncreaseVector(1388)] = 14;
            messageLength[ComponentDictionary.IncreaseVector(1401)] = 15;
            messageLength[ComponentDictionary.IncreaseVector(1412)] = 16;
            messageLength[ComponentDictionary.IncreaseVector(1421)] = 17;
            messageLength[ComponentDictionary.IncreaseVector(1428)] = 18;
            messageLength[ComponentDictionary.IncreaseVector(1435)] = 19;
            messageLength[ComponentDictionary.IncreaseVector(1446)] = 20;
            messageLength[ComponentDictionary.IncreaseVector(1455)] = 21;
            messageLength[ComponentDictionary.IncreaseVector(1464)] = 22;
            messageLength[ComponentDictionary.IncreaseVector(1471)] = 23;
            messageLength[ComponentDictionary.IncreaseVector(1482)] = 24;
            messageLength[ComponentDictionary.IncreaseVector(1493)] = 25;
            messageLength[ComponentDictionary.IncreaseVector(1502)] = 26;
            messageLength[ComponentDictionary.IncreaseVector(1513)] = 27;
            messageLength[ComponentDictionary.IncreaseVector(1532)] = 28;
            messageLength[ComponentDictionary.IncreaseVector(1541)] = 29;
            messageLength[ComponentDictionary.IncreaseVector(1552)] = 30;
            messageLength[ComponentDictionary.IncreaseVector(1567)] = 31;
            // Values are written as literals, not taken from a counter. Inserting or removing a
            // line leaves every other value unchanged, which can leave a gap or a repeat within 0
            // to 222.
            messageLength[ComponentDictionary.IncreaseVector(1584)] = 32;
            messageLength[ComponentDictionary.IncreaseVector(1589)] = 33;
            messageLength[ComponentDictionary.IncreaseVector(1592)] = 34;
            messageLength[ComponentDictionary.IncreaseVector(1595)] = 35;
            messageLength[ComponentDictionary.IncreaseVector(1598)] = 36;
            messageLength[ComponentDictionary.IncreaseVector(1601)] = 37;
            messageLength[ComponentDictionary.IncreaseVector(1604)] = 38;
            messageLength[ComponentDictionary.IncreaseVector(1607)] = 39;
            messageLength[ComponentDictionary.IncreaseVector(1610)] = 40;
            messageLength[ComponentDictionary.IncreaseVector(1613)] = 41;
            messageLength[ComponentDictionary.IncreaseVector(1616)] = 42;
            messageLength[ComponentDictionary.IncreaseVector(1619)] = 43;
            messageLength[ComponentDictionary.IncreaseVector(1622)] = 44;
            messageLength[ComponentDictionary.IncreaseVector(1625)] = 45;
            messageLength[ComponentDictionary.IncreaseVector(1628)] = 46;
            messageLength[ComponentDictionary.IncreaseVector(1631)] = 47;
            messageLength[ComponentDictionary.IncreaseVector(1634)] = 48;
            messageLength[ComponentDictionary.IncreaseVector(1637)] = 49;
            messageLength[ComponentDictionary.IncreaseVector(1640)] = 50;
            messageLength[ComponentDictionary.IncreaseVector(1643)] = 51;
            messageLength[ComponentDictionary.IncreaseVector(1646)] = 52;
            messageLength[ComponentDictionary.IncreaseVector(1649)] = 53;
            messageLength[ComponentDictionary.IncreaseVector(1652)] = 54;
            messageLength[ComponentDictionary.IncreaseVector(1655)] = 55;
            messageLength[ComponentDictionary.IncreaseVector(1658)] = 56;
            messageLength[ComponentDictionary.IncreaseVector(1661)] = 57;
            messageLength[ComponentDictionary.IncreaseVector(1664)] = 58;
            messageLength[ComponentDictionary.IncreaseVector(1667)] = 59;
            messageLength[ComponentDictionary.IncreaseVector(1690)] = 60;
            messageLength[ComponentDictionary.IncreaseVector(1709)] = 61;
            messageLength[ComponentDictionary.IncreaseVector(1734)] = 62;
            messageLength[ComponentDictionary.IncreaseVector(1757)] = 63;
            messageLength[ComponentDictionary.IncreaseVector(2481)] = 64;
            messageLength[ComponentDictionary.IncreaseVector(1797)] = 65;
            messageLength[ComponentDictionary.IncreaseVector(1800)] = 66;
            messageLength[ComponentDictionary.IncreaseVector(1803)] = 67;
            messageLength[ComponentDictionary.IncreaseVector(1806)] = 68;
            messageLength[ComponentDictionary.IncreaseVector(1809)] = 69;
            messageLength[ComponentDictionary.IncreaseVector(1812)] = 70;
            messageLength[ComponentDictionary.IncreaseVector(1815)] = 71;
            messageLength[ComponentDictionary.IncreaseVector(1818)] = 72;
            messageLength[ComponentDictionary.IncreaseVector(1821)] = 73;
            messageLength[ComponentDictionary.IncreaseVector(1824)] = 74;
            messageLength[ComponentDictionary.IncreaseVector(1827)] = 75;
            messageLength[ComponentDictionary.IncreaseVector(1830)] = 76;
            messageLength[ComponentDictionary.IncreaseVector(1833)] = 77;
            messageLength[ComponentDictionary.IncreaseVector(1836)] = 78;
            messageLength[ComponentDictionary.IncreaseVector(1839)] = 79;
            messageLength[ComponentDictionary.IncreaseVector(1842)] = 80;
            messageLength[ComponentDictionary.IncreaseVector(1845)] = 81;
            messageLength[ComponentDictionary.IncreaseVector(1848)] = 82;
            messageLength[ComponentDictionary.IncreaseVector(1851)] = 83;
            messageLength[ComponentDictionary.IncreaseVector(1854)] = 84;
            messageLength[ComponentDictionary.IncreaseVector(1857)] = 85;
            messageLength[ComponentDictionary.IncreaseVector(1860)] = 86;
            messageLength[ComponentDictionary.IncreaseVector(1863)] = 87;
            messageLength[ComponentDictionary.IncreaseVector(1866)] = 88;
            messageLength[ComponentDictionary.IncreaseVector(1869)] = 89;
            messageLength[ComponentDictionary.IncreaseVector(1872)] = 90;
            messageLength[ComponentDictionary.IncreaseVector(1875)] = 91;
            messageLength[ComponentDictionary.IncreaseVector(1894)] = 92;
            messageLength[ComponentDictionary.IncreaseVector(1901)] = 93;
            messageLength[ComponentDictionary.IncreaseVector(1922)] = 94;
            // Argument 2293 is used seven times, for values 95, 97, 109, 111, 112, 117 and 125. If
            // the string is the same each time, each write overwrites the previous one and only
            // 125 remains. Looking that string up then returns 125, never 95.
            messageLength[ComponentDictionary.IncreaseVector(2293)] = 95;
            messageLength[ComponentDictionary.IncreaseVector(7805)] = 96;
            // With at least seven overwrites (six from 2293 and one from 1375) among 223 writes,
            // the finished dictionary holds at most 216 keys. Its Count therefore does not match
            // the highest value plus one.
            messageLength[ComponentDictionary.IncreaseVector(2293)] = 97;
            messageLength[ComponentDictionary.IncreaseVector(2306)] = 98;
            messageLength[ComponentDictionary.IncreaseVector(2014)] = 99;
            messageLength[ComponentDictionary.IncreaseVector(2335)] = 100;
            messageLength[ComponentDictionary.IncreaseVector(2416)] = 101;
            messageLength[ComponentDictionary.IncreaseVector(2213)] = 102;
            messageLength[ComponentDictionary.IncreaseVector(2226)] = 103;
            messageLength[ComponentDictionary.IncreaseVector(2503)] = 104;
            messageLength[ComponentDictionary.IncreaseVector(2433)] = 105;
            messageLength[ComponentDictionary.IncreaseVector(3527)] = 106;
            messageLength[ComponentDictionary.IncreaseVector(2134)] = 107;
            messageLength[ComponentDictionary.IncreaseVector(2735)] = 108;
            messageLength[ComponentDictionary.IncreaseVector(2293)] = 109;
            messageLength[ComponentDictionary.IncreaseVector(3640)] = 110;
            messageLength[ComponentDictionary.IncreaseVector(2293)] = 111;
            messageLength[ComponentDictionary.IncreaseVector(2293)] = 112;
            messageLength[ComponentDictionary.IncreaseVector(1778)] = 113;
            messageLength[ComponentDictionary.IncreaseVector(1277)] = 114;
            messageLength[ComponentDictionary.IncreaseVector(2082)] = 115;
            messageLength[ComponentDictionary.IncreaseVector(2360)] = 116;
            messageLength[ComponentDictionary.IncreaseVector(2293)] = 117;
            messageLength[ComponentDictionary.IncreaseVector(2200)] = 118;
            messageLength[ComponentDictionary.IncreaseVector(2668)] = 119;
            messageLength[ComponentDictionary.IncreaseVector(2524)] = 120;
            messageLength[ComponentDictionary.IncreaseVector(2888)] = 121;
            messageLength[ComponentDictionary.IncreaseVector(3992)] = 122;
            messageLength[ComponentDictionary.IncreaseVector(2161)] = 123;
            messageLength[ComponentDictionary.IncreaseVector(2813)] = 124;
            messageLength[ComponentDictionary.IncreaseVector(2293)] = 125;
            messageLength[ComponentDictionary.IncreaseVector(4105)] = 126;
            messageLength[ComponentDictionary.IncreaseVector(3621)] = 127;
            // From around value 94 on, the arguments no longer rise with the values. To find which
            // line sets a given value, you have to search by value rather than by argument.
            messageLength[ComponentDictionary.IncreaseVector(1943)] = 128;
            messageLength[ComponentDictionary.IncreaseVector(1964)] = 129;
            messageLength[ComponentDictionary.IncreaseVector(1973)] = 130;
            messageLength[ComponentDictionary.IncreaseVector(2042)] = 131;
            messageLength[ComponentDictionary.IncreaseVector(2007)] = 132;
            messageLength[ComponentDictionary.IncreaseVector(2993)] = 133;
            messageLength[ComponentDictionary.IncreaseVector(2027)] = 134;
            messageLength[ComponentDictionary.IncreaseVector(2578)] = 135;
            messageLength[ComponentDictionary.IncreaseVector(3169)] = 136;
            messageLength[ComponentDictionary.IncreaseVector(2686)] = 137;
            messageLength[ComponentDictionary.IncreaseVector(2107)] = 138;
            messageLength[ComponentDictionary.IncreaseVector(2862)] = 139;
            // This is the second write for argument 1375. Because it comes after the first, it
            // sets the final value for that string, so a lookup returns 140, not 13.
            messageLength[ComponentDictionary.IncreaseVector(1375)] = 140;
            messageLength[ComponentDictionary.IncreaseVector(3086)] = 141;
            messageLength[ComponentDictionary.IncreaseVector(2535)] = 142;
            messageLength[ComponentDictionary.IncreaseVector(3012)] = 143;
            messageLength[ComponentDictionary.IncreaseVector(2929)] = 144;
            messageLength[ComponentDictionary.IncreaseVector(3063)] = 145;
            messageLength[ComponentDictionary.IncreaseVector(3142)] = 146;
            messageLength[ComponentDictionary.IncreaseVector(2492)] = 147;
            messageLength[ComponentDictionary.IncreaseVector(2883)] = 148;
            messageLength[ComponentDictionary.IncreaseVector(2274)] = 149;
            messageLength[ComponentDictionary.IncreaseVector(2245)] = 150;
            messageLength[ComponentDictionary.IncreaseVector(2604)] = 151;
            messageLength[ComponentDictionary.IncreaseVector(2839)] = 152;
            messageLength[ComponentDictionary.IncreaseVector(2740)] = 153;
            messageLength[ComponentDictionary.IncreaseVector(2387)] = 154;
            messageLength[ComponentDictionary.IncreaseVector(2959)] = 155;
            messageLength[ComponentDictionary.IncreaseVector(2914)] = 156;
            messageLength[ComponentDictionary.IncreaseVector(3036)] = 157;
            messageLength[ComponentDictionary.IncreaseVector(2456)] = 158;
            messageLength[ComponentDictionary.IncreaseVector(3243)] = 159;
            messageLength[ComponentDictionary.IncreaseVector(3188)] = 160;
            messageLength[ComponentDictionary.IncreaseVector(3201)] = 161;
            messageLength[ComponentDictionary.IncreaseVector(3267)] = 162;
            messageLength[ComponentDictionary.IncreaseVector(3224)] = 163;
            messageLength[ComponentDictionary.IncreaseVector(3256)] = 164;
            messageLength[ComponentDictionary.IncreaseVector(2681)] = 165;
            messageLength[ComponentDictionary.IncreaseVector(3280)] = 166;
            messageLength[ComponentDictionary.IncreaseVector(3352)] = 167;
            messageLength[ComponentDictionary.IncreaseVector(3297)] = 168;
            messageLength[ComponentDictionary.IncreaseVector(3310)] = 169;
            messageLength[ComponentDictionary.IncreaseVector(3333)] = 170;
            messageLength[ComponentDictionary.IncreaseVector(3420)] = 171;
            messageLength[ComponentDictionary.IncreaseVector(3365)] = 172;
            messageLength[ComponentDictionary.IncreaseVector(3378)] = 173;
            messageLength[ComponentDictionary.IncreaseVector(3401)] = 174;
            messageLength[ComponentDictionary.IncreaseVector(2907)] = 175;
            messageLength[ComponentDictionary.IncreaseVector(3433)] = 176;
            messageLength[ComponentDictionary.IncreaseVector(3501)] = 177;
            messageLength[ComponentDictionary.IncreaseVector(3446)] = 178;
            messageLength[ComponentDictionary.IncreaseVector(3459)] = 179;
            messageLength[ComponentDictionary.IncreaseVector(3514)] = 180;
            messageLength[ComponentDictionary.IncreaseVector(3482)] = 181;
            messageLength[ComponentDictionary.IncreaseVector(3125)] = 182;
            messageLength[ComponentDictionary.IncreaseVector(2722)] = 183;
            messageLength[ComponentDictionary.IncreaseVector(3595)] = 184;
            messageLength[ComponentDictionary.IncreaseVector(3540)] = 185;
            messageLength[ComponentDictionary.IncreaseVector(3553)] = 186;
            messageLength[ComponentDictionary.IncreaseVector(3576)] = 187;
            messageLength[ComponentDictionary.IncreaseVector(3608)] = 188;
            messageLength[ComponentDictionary.IncreaseVector(2948)] = 189;
            messageLength[ComponentDictionary.IncreaseVector(2818)] = 190;
            messageLength[ComponentDictionary.IncreaseVector(3708)] = 191;
            messageLength[ComponentDictionary.IncreaseVector(3653)] = 192;
            messageLength[ComponentDictionary.IncreaseVector(3666)] = 193;
            messageLength[ComponentDictionary.IncreaseVector(3732)] = 194;
            messageLength[ComponentDictionary.IncreaseVector(3689)] = 195;
            messageLength[ComponentDictionary.IncreaseVector(3721)] = 196;
            messageLength[ComponentDictionary.IncreaseVector(2765)] = 197;
            messageLength[ComponentDictionary.IncreaseVector(3745)] = 198;
            messageLength[ComponentDictionary.IncreaseVector(3817)] = 199;
            messageLength[ComponentDictionary.IncreaseVector(3762)] = 200;
            messageLength[ComponentDictionary.IncreaseVector(3775)] = 201;
            messageLength[ComponentDictionary.IncreaseVector(3798)] = 202;
            messageLength[ComponentDictionary.IncreaseVector(3885)] = 203;
            messageLength[ComponentDictionary.IncreaseVector(3830)] = 204;
            messageLength[ComponentDictionary.IncreaseVector(3843)] = 205;
            messageLength[ComponentDictionary.IncreaseVector(3866)] = 206;
            messageLength[ComponentDictionary.IncreaseVector(3118)] = 207;
            messageLength[ComponentDictionary.IncreaseVector(3898)] = 208;
            messageLength[ComponentDictionary.IncreaseVector(3966)] = 209;
            messageLength[ComponentDictionary.IncreaseVector(3911)] = 210;
            messageLength[ComponentDictionary.IncreaseVector(3924)] = 211;
            // This is the last write and the largest value, 222. Nothing in the method restricts
            // values to this range, so an entry added after it could take 223 or any other int.
            messageLength[ComponentDictionary.IncreaseVector(3979)] = 212;
            messageLength[ComponentDictionary.IncreaseVector(3947)] = 213;
            messageLength[ComponentDictionary.IncreaseVector(2980)] = 214;
            messageLength[ComponentDictionary.IncreaseVector(2800)] = 215;
            messageLength[ComponentDictionary.IncreaseVector(4060)] = 216;
            messageLength[ComponentDictionary.IncreaseVector(4005)] = 217;
            messageLength[ComponentDictionary.IncreaseVector(4018)] = 218;
            messageLength[ComponentDictionary.IncreaseVector(4041)] = 219;
            messageLength[ComponentDictionary.IncreaseVector(4073)] = 220;
            messageLength[ComponentDictionary.IncreaseVector(3025)] = 221;
            messageLength[ComponentDictionary.IncreaseVector(4086)] = 222;
        }
	}
}
