/*
 * Builds two static lookup tables, parentUri and lockAvailable, each a Dictionary<string, int>
 * whose keys are strings returned by ProcessStream.ListVector and whose values are small integers.
 * ToggleProject fills parentUri and EditContext fills lockAvailable. The two methods pass the same
 * arguments in the same order with the same values, so both tables hold identical pairs whenever
 * ListVector returns equal strings for equal arguments. Each method first stores a brand-new
 * dictionary in its field, so rerunning a method discards the earlier table instead of merging
 * into it. The literal values run from 0 to 222, but some arguments repeat; a later assignment
 * then replaces an earlier one, and the finished table can hold fewer than 223 entries with some
 * of those values unreachable.
 */
#nullable enable
namespace SeldaZo;

using System.Collections.Generic;

internal partial class FormEventArgs : CommandTree
{
    /// <summary>
    /// Rebuilds parentUri from nothing. It takes no input and returns nothing; its only effect is
    /// the dictionary left in the static field. Every key comes from one ListVector call, and every
    /// value is an integer literal written beside it. The literals count up by one per line, but
    /// that is only how they are written: nothing computes a value from a line's position or from
    /// the argument. Moving a line unchanged keeps its pair, while editing a literal changes which
    /// number that string maps to.
    /// </summary>
    private static void ToggleProject()
    {

        // A fresh instance is assigned rather than clearing the old one, so any other reference
        // still held to a previous dictionary keeps its previous contents. No comparer is passed,
        // so keys use the default string equality, which is ordinal and case-sensitive: a lookup
        // with a string that differs from a stored key only in letter case finds nothing.
        parentUri = new Dictionary<string, int>();
        // Every entry is written through the indexer, not Add. With the indexer a repeated key
        // silently overwrites the earlier value, whereas Add would throw ArgumentException. This
        // matters because several arguments below occur more than once. Changing these lines to
        // Add would make the method throw at the first repeat and leave parentUri only partly
        // filled.
        parentUri[ProcessStream.ListVector(31719)] = 0;
        parentUri[ProcessStream.ListVector(31730)] = 1;
        parentUri[ProcessStream.ListVector(31743)] = 2;
        parentUri[ProcessStream.ListVector(31760)] = 3;
        parentUri[ProcessStream.ListVector(31781)] = 4;
        parentUri[ProcessStream.ListVector(31794)] = 5;
        parentUri[ProcessStream.ListVector(31809)] = 6;
        parentUri[ProcessStream.ListVector(32577)] = 7;
        parentUri[ProcessStream.ListVector(31849)] = 8;
        parentUri[ProcessStream.ListVector(31868)] = 9;
        parentUri[ProcessStream.ListVector(31889)] = 10;
        parentUri[ProcessStream.ListVector(31906)] = 11;
        parentUri[ProcessStream.ListVector(31915)] = 12;
        parentUri[ProcessStream.ListVector(31926)] = 13;
        parentUri[ProcessStream.ListVector(31939)] = 14;
        parentUri[ProcessStream.ListVector(31952)] = 15;
        parentUri[ProcessStream.ListVector(31963)] = 16;
        parentUri[ProcessStream.ListVector(31972)] = 17;
        parentUri[ProcessStream.ListVector(31979)] = 18;
        parentUri[ProcessStream.ListVector(31986)] = 19;
        parentUri[ProcessStream.ListVector(31997)] = 20;
        parentUri[ProcessStream.ListVector(32006)] = 21;
        parentUri[ProcessStream.ListVector(32015)] = 22;
        parentUri[ProcessStream.ListVector(32022)] = 23;
        parentUri[ProcessStream.ListVector(32033)] = 24;
        parentUri[ProcessStream.ListVector(32044)] = 25;
        parentUri[ProcessStream.ListVector(32053)] = 26;
        parentUri[ProcessStream.ListVector(32064)] = 27;
        parentUri[ProcessStream.ListVector(32083)] = 28;
        parentUri[ProcessStream.ListVector(32092)] = 29;
        parentUri[ProcessStream.ListVector(32103)] = 30;
        parentUri[ProcessStream.ListVector(32118)] = 31;
        parentUri[ProcessStream.ListVector(32135)] = 32;
        parentUri[ProcessStream.ListVector(32140)] = 33;
        parentUri[ProcessStream.ListVector(32143)] = 34;
        parentUri[ProcessStream.ListVector(32146)] = 35;
        parentUri[ProcessStream.ListVector(32149)] = 36;
        parentUri[ProcessStream.ListVector(32152)] = 37;
        parentUri[ProcessStream.ListVector(32155)] = 38;
        parentUri[ProcessStream.ListVector(32158)] = 39;
        // This argument, like 163 a little further down, lies far below the neighbouring
        // arguments, which sit in the thirty-thousands. The literal 40 still continues the count
        // from the line above, showing that a value is never derived from the number passed to
        // ListVector.
        parentUri[ProcessStream.ListVector(166)] = 40;
        parentUri[ProcessStream.ListVector(32161)] = 41;
        parentUri[ProcessStream.ListVector(32164)] = 42;
        parentUri[ProcessStream.ListVector(32167)] = 43;
        parentUri[ProcessStream.ListVector(32170)] = 44;
        parentUri[ProcessStream.ListVector(32173)] = 45;
        parentUri[ProcessStream.ListVector(32176)] = 46;
        parentUri[ProcessStream.ListVector(32179)] = 47;
        parentUri[ProcessStream.ListVector(32182)] = 48;
        parentUri[ProcessStream.ListVector(32185)] = 49;
        parentUri[ProcessStream.ListVector(32188)] = 50;
        parentUri[ProcessStream.ListVector(32191)] = 51;
        parentUri[ProcessStream.ListVector(32194)] = 52;
        parentUri[ProcessStream.ListVector(32197)] = 53;
        parentUri[ProcessStream.ListVector(163)] = 54;
        parentUri[ProcessStream.ListVector(32200)] = 55;
        parentUri[ProcessStream.ListVector(31649)] = 56;
        parentUri[ProcessStream.ListVector(32203)] = 57;
        parentUri[ProcessStream.ListVector(32206)] = 58;
        parentUri[ProcessStream.ListVector(32209)] = 59;
        parentUri[ProcessStream.ListVector(32232)] = 60;
        parentUri[ProcessStream.ListVector(32251)] = 61;
        parentUri[ProcessStream.ListVector(32276)] = 62;
        parentUri[ProcessStream.ListVector(32299)] = 63;
        parentUri[ProcessStream.ListVector(32999)] = 64;
        parentUri[ProcessStream.ListVector(32339)] = 65;
        parentUri[ProcessStream.ListVector(32342)] = 66;
        parentUri[ProcessStream.ListVector(31658)] = 67;
        parentUri[ProcessStream.ListVector(30447)] = 68;
        parentUri[ProcessStream.ListVector(32345)] = 69;
        parentUri[ProcessStream.ListVector(32348)] = 70;
        parentUri[ProcessStream.ListVector(30845)] = 71;
        parentUri[ProcessStream.ListVector(31667)] = 72;
        parentUri[ProcessStream.ListVector(32351)] = 73;
        parentUri[ProcessStream.ListVector(32354)] = 74;
        parentUri[ProcessStream.ListVector(32357)] = 75;
        parentUri[ProcessStream.ListVector(31655)] = 76;
        parentUri[ProcessStream.ListVector(31652)] = 77;
        parentUri[ProcessStream.ListVector(32360)] = 78;
        parentUri[ProcessStream.ListVector(32363)] = 79;
        parentUri[ProcessStream.ListVector(32366)] = 80;
        parentUri[ProcessStream.ListVector(32369)] = 81;
        parentUri[ProcessStream.ListVector(32372)] = 82;
        parentUri[ProcessStream.ListVector(32375)] = 83;
        parentUri[ProcessStream.ListVector(32378)] = 84;
        parentUri[ProcessStream.ListVector(32381)] = 85;
        parentUri[ProcessStream.ListVector(31661)] = 86;
        parentUri[ProcessStream.ListVector(32384)] = 87;
        parentUri[ProcessStream.ListVector(32387)] = 88;
        parentUri[ProcessStream.ListVector(31664)] = 89;
        parentUri[ProcessStream.ListVector(32390)] = 90;
        parentUri[ProcessStream.ListVector(32393)] = 91;
        parentUri[ProcessStream.ListVector(32412)] = 92;
        parentUri[ProcessStream.ListVector(32419)] = 93;
        parentUri[ProcessStream.ListVector(32440)] = 94;
        // First use of argument 32811, given 95. The same argument is passed again for 97, 109,
        // 111, 112, 117 and 125. If ListVector yields the same string each time, every later line
        // overwrites this one, the key ends mapped to 125, and no lookup returns 95.
        parentUri[ProcessStream.ListVector(32811)] = 95;
        parentUri[ProcessStream.ListVector(38785)] = 96;
        // Second use of 32811. With equal strings this replaces 95 by 97 on the same key. Values
        // lost this way leave gaps, so code that expects each integer from 0 to 222 to be
        // reachable through some key would not find 95, 97, 109, 111, 112 or 117 in this table.
        parentUri[ProcessStream.ListVector(32811)] = 97;
        parentUri[ProcessStream.ListVector(32824)] = 98;
        parentUri[ProcessStream.ListVector(32532)] = 99;
        parentUri[ProcessStream.ListVector(32853)] = 100;
        parentUri[ProcessStream.ListVector(32934)] = 101;
        parentUri[ProcessStream.ListVector(32731)] = 102;
        parentUri[ProcessStream.ListVector(32744)] = 103;
        parentUri[ProcessStream.ListVector(33021)] = 104;
        parentUri[ProcessStream.ListVector(32951)] = 105;
        parentUri[ProcessStream.ListVector(34045)] = 106;
        parentUri[ProcessStream.ListVector(32652)] = 107;
        parentUri[ProcessStream.ListVector(33253)] = 108;
        // Third use of 32811, overwriting the current value with 109 when the strings match.
        parentUri[ProcessStream.ListVector(32811)] = 109;
        parentUri[ProcessStream.ListVector(34158)] = 110;
        // Fourth use of 32811; the key now maps to 111, and 109 is gone.
        parentUri[ProcessStream.ListVector(32811)] = 111;
        // Fifth use of 32811, straight after the fourth, so 111 is replaced at once by 112 and
        // never stays in the table.
        parentUri[ProcessStream.ListVector(32811)] = 112;
        parentUri[ProcessStream.ListVector(32320)] = 113;
        parentUri[ProcessStream.ListVector(31828)] = 114;
        parentUri[ProcessStream.ListVector(32600)] = 115;
        parentUri[ProcessStream.ListVector(32878)] = 116;
        // Sixth use of 32811; 117 replaces 112 under the same equal-string condition.
        parentUri[ProcessStream.ListVector(32811)] = 117;
        parentUri[ProcessStream.ListVector(32718)] = 118;
        parentUri[ProcessStream.ListVector(33186)] = 119;
        parentUri[ProcessStream.ListVector(33042)] = 120;
        parentUri[ProcessStream.ListVector(33406)] = 121;
        parentUri[ProcessStream.ListVector(34510)] = 122;
        parentUri[ProcessStream.ListVector(32679)] = 123;
        parentUri[ProcessStream.ListVector(33331)] = 124;
        // Seventh and last use of 32811 in this method, so with equal strings the key finally maps
        // to 125. Any edit meant to change this key's value must land on this line; the earlier
        // six lines have no lasting effect on it.
        parentUri[ProcessStream.ListVector(32811)] = 125;
        parentUri[ProcessStream.ListVector(34623)] = 126;
        parentUri[ProcessStream.ListVector(34139)] = 127;
        parentUri[ProcessStream.ListVector(32461)] = 128;
        parentUri[ProcessStream.ListVector(32482)] = 129;
        parentUri[ProcessStream.ListVector(32491)] = 130;
        parentUri[ProcessStream.ListVector(32560)] = 131;
        parentUri[ProcessStream.ListVector(32525)] = 132;
        parentUri[ProcessStream.ListVector(33511)] = 133;
        parentUri[ProcessStream.ListVector(32545)] = 134;
        parentUri[ProcessStream.ListVector(33096)] = 135;
        parentUri[ProcessStream.ListVector(33687)] = 136;
        parentUri[ProcessStream.ListVector(33204)] = 137;
        parentUri[ProcessStream.ListVector(32625)] = 138;
        parentUri[ProcessStream.ListVector(33380)] = 139;
        // Argument 31926 was first used for 13 near the top of the method. This later assignment
        // replaces that value, so with equal strings the key maps to 140 and no lookup returns 13.
        parentUri[ProcessStream.ListVector(31926)] = 140;
        parentUri[ProcessStream.ListVector(33604)] = 141;
        parentUri[ProcessStream.ListVector(33053)] = 142;
        parentUri[ProcessStream.ListVector(33530)] = 143;
        parentUri[ProcessStream.ListVector(33447)] = 144;
        parentUri[ProcessStream.ListVector(33581)] = 145;
        parentUri[ProcessStream.ListVector(33660)] = 146;
        parentUri[ProcessStream.ListVector(33010)] = 147;
        parentUri[ProcessStream.ListVector(33401)] = 148;
        parentUri[ProcessStream.ListVector(32792)] = 149;
        parentUri[ProcessStream.ListVector(32763)] = 150;
        parentUri[ProcessStream.ListVector(33122)] = 151;
        parentUri[ProcessStream.ListVector(33357)] = 152;
        parentUri[ProcessStream.ListVector(33258)] = 153;
        parentUri[ProcessStream.ListVector(32905)] = 154;
        parentUri[ProcessStream.ListVector(33477)] = 155;
        parentUri[ProcessStream.ListVector(33432)] = 156;
        parentUri[ProcessStream.ListVector(33554)] = 157;
        parentUri[ProcessStream.ListVector(32974)] = 158;
        parentUri[ProcessStream.ListVector(33761)] = 159;
        parentUri[ProcessStream.ListVector(33706)] = 160;
        parentUri[ProcessStream.ListVector(33719)] = 161;
        parentUri[ProcessStream.ListVector(33785)] = 162;
        parentUri[ProcessStream.ListVector(33742)] = 163;
        parentUri[ProcessStream.ListVector(33774)] = 164;
        parentUri[ProcessStream.ListVector(33199)] = 165;
        parentUri[ProcessStream.ListVector(33798)] = 166;
        parentUri[ProcessStream.ListVector(33870)] = 167;
        parentUri[ProcessStream.ListVector(33815)] = 168;
        parentUri[ProcessStream.ListVector(33828)] = 169;
        parentUri[ProcessStream.ListVector(33851)] = 170;
        parentUri[ProcessStream.ListVector(33938)] = 171;
        parentUri[ProcessStream.ListVector(33883)] = 172;
        parentUri[ProcessStream.ListVector(33896)] = 173;
        parentUri[ProcessStream.ListVector(33919)] = 174;
        parentUri[ProcessStream.ListVector(33425)] = 175;
        parentUri[ProcessStream.ListVector(33951)] = 176;
        parentUri[ProcessStream.ListVector(34019)] = 177;
        parentUri[ProcessStream.ListVector(33964)] = 178;
        parentUri[ProcessStream.ListVector(33977)] = 179;
        parentUri[ProcessStream.ListVector(34032)] = 180;
        parentUri[ProcessStream.ListVector(34000)] = 181;
        parentUri[ProcessStream.ListVector(33643)] = 182;
        parentUri[ProcessStream.ListVector(33240)] = 183;
        parentUri[ProcessStream.ListVector(34113)] = 184;
        parentUri[ProcessStream.ListVector(34058)] = 185;
        parentUri[ProcessStream.ListVector(34071)] = 186;
        parentUri[ProcessStream.ListVector(34094)] = 187;
        parentUri[ProcessStream.ListVector(34126)] = 188;
        parentUri[ProcessStream.ListVector(33466)] = 189;
        parentUri[ProcessStream.ListVector(33336)] = 190;
        parentUri[ProcessStream.ListVector(34226)] = 191;
        parentUri[ProcessStream.ListVector(34171)] = 192;
        parentUri[ProcessStream.ListVector(34184)] = 193;
        parentUri[ProcessStream.ListVector(34250)] = 194;
        parentUri[ProcessStream.ListVector(34207)] = 195;
        parentUri[ProcessStream.ListVector(34239)] = 196;
        parentUri[ProcessStream.ListVector(33283)] = 197;
        parentUri[ProcessStream.ListVector(34263)] = 198;
        parentUri[ProcessStream.ListVector(34335)] = 199;
        parentUri[ProcessStream.ListVector(34280)] = 200;
        parentUri[ProcessStream.ListVector(34293)] = 201;
        parentUri[ProcessStream.ListVector(34316)] = 202;
        parentUri[ProcessStream.ListVector(34403)] = 203;
        parentUri[ProcessStream.ListVector(34348)] = 204;
        parentUri[ProcessStream.ListVector(34361)] = 205;
        parentUri[ProcessStream.ListVector(34384)] = 206;
        parentUri[ProcessStream.ListVector(33636)] = 207;
        parentUri[ProcessStream.ListVector(34416)] = 208;
        parentUri[ProcessStream.ListVector(34484)] = 209;
        parentUri[ProcessStream.ListVector(34429)] = 210;
        parentUri[ProcessStream.ListVector(34442)] = 211;
        parentUri[ProcessStream.ListVector(34497)] = 212;
        parentUri[ProcessStream.ListVector(34465)] = 213;
        parentUri[ProcessStream.ListVector(33498)] = 214;
        parentUri[ProcessStream.ListVector(33318)] = 215;
        parentUri[ProcessStream.ListVector(34578)] = 216;
        parentUri[ProcessStream.ListVector(34523)] = 217;
        parentUri[ProcessStream.ListVector(34536)] = 218;
        parentUri[ProcessStream.ListVector(34559)] = 219;
        parentUri[ProcessStream.ListVector(34591)] = 220;
        parentUri[ProcessStream.ListVector(33543)] = 221;
        // Last entry, 222. Counting 223 assignments, with 32811 used seven times and 31926 twice,
        // the table holds at most 223 − 6 − 1 = 216 entries when equal arguments yield equal
        // strings. It holds fewer if two different arguments yield the same string.
        parentUri[ProcessStream.ListVector(34604)] = 222;
    }

    /// <summary>
    /// Rebuilds lockAvailable from nothing, using the same arguments, order and literals as
    /// ToggleProject. The two tables are separate objects, though: changing an entry in one method,
    /// or adding to one dictionary at run time, leaves the other unaffected. An edit meant for both
    /// tables has to be made in both methods, line for line.
    /// </summary>
    private static void EditContext()
    {

        // As in ToggleProject, a fresh dictionary with the default ordinal, case-sensitive string
        // comparer replaces whatever lockAvailable held. References to the old instance keep its
        // old entries.
        lockAvailable = new Dictionary<string, int>();
        // Indexer writes again, so the repeated arguments below overwrite instead of throwing.
        // Replacing them with Add would raise ArgumentException at the second 32811.
        lockAvailable[ProcessStream.ListVector(31719)] = 0;
        lockAvailable[ProcessStream.ListVector(31730)] = 1;
        lockAvailable[ProcessStream.ListVector(31743)] = 2;
        lockAvailable[ProcessStream.ListVector(31760)] = 3;
        lockAvailable[ProcessStream.ListVector(31781)] = 4;
        lockAvailable[ProcessStream.ListVector(31794)] = 5;
        lockAvailable[ProcessStream.ListVector(31809)] = 6;
        lockAvailable[ProcessStream.ListVector(32577)] = 7;
        lockAvailable[ProcessStream.ListVector(31849)] = 8;
        lockAvailable[ProcessStream.ListVector(31868)] = 9;
        lockAvailable[ProcessStream.ListVector(31889)] = 10;
        lockAvailable[ProcessStream.ListVector(31906)] = 11;
        lockAvailable[ProcessStream.ListVector(31915)] = 12;
        lockAvailable[ProcessStream.ListVector(31926)] = 13;
        lockAvailable[ProcessStream.ListVector(31939)] = 14;
        lockAvailable[ProcessStream.ListVector(31952)] = 15;
        lockAvailable[ProcessStream.ListVector(31963)] = 16;
        lockAvailable[ProcessStream.ListVector(31972)] = 17;
        lockAvailable[ProcessStream.ListVector(31979)] = 18;
        lockAvailable[ProcessStream.ListVector(31986)] = 19;
        lockAvailable[ProcessStream.ListVector(31997)] = 20;
        lockAvailable[ProcessStream.ListVector(32006)] = 21;
        lockAvailable[ProcessStream.ListVector(32015)] = 22;
        lockAvailable[ProcessStream.ListVector(32022)] = 23;
        lockAvailable[ProcessStream.ListVector(32033)] = 24;
        lockAvailable[ProcessStream.ListVector(32044)] = 25;
        lockAvailable[ProcessStream.ListVector(32053)] = 26;
        lockAvailable[ProcessStream.ListVector(32064)] = 27;
        lockAvailable[ProcessStream.ListVector(32083)] = 28;
        lockAvailable[ProcessStream.ListVector(32092)] = 29;
        lockAvailable[ProcessStream.ListVector(32103)] = 30;
        lockAvailable[ProcessStream.ListVector(32118)] = 31;
        lockAvailable[ProcessStream.ListVector(32135)] = 32;
        lockAvailable[ProcessStream.ListVector(32140)] = 33;
        lockAvailable[ProcessStream.ListVector(32143)] = 34;
        lockAvailable[ProcessStream.ListVector(32146)] = 35;
        lockAvailable[ProcessStream.ListVector(32149)] = 36;
        lockAvailable[ProcessStream.ListVector(32152)] = 37;
        lockAvailable[ProcessStream.ListVector(32155)] = 38;
        lockAvailable[ProcessStream.ListVector(32158)] = 39;
        // The low argument 166, like 163 a little further down, sits outside the range of its
        // neighbours. The literal 40 keeps the running count, so values here, too, are written out
        // and never derived from the argument.
        lockAvailable[ProcessStream.ListVector(166)] = 40;
        lockAvailable[ProcessStream.ListVector(32161)] = 41;
        lockAvailable[ProcessStream.ListVector(32164)] = 42;
        lockAvailable[ProcessStream.ListVector(32167)] = 43;
        lockAvailable[ProcessStream.ListVector(32170)] = 44;
        lockAvailable[ProcessStream.ListVector(32173)] = 45;
        lockAvailable[ProcessStream.ListVector(32176)] = 46;
        lockAvailable[ProcessStream.ListVector(32179)] = 47;
        lockAvailable[ProcessStream.ListVector(32182)] = 48;
        lockAvailable[ProcessStream.ListVector(32185)] = 49;
        lockAvailable[ProcessStream.ListVector(32188)] = 50;
        lockAvailable[ProcessStream.ListVector(32191)] = 51;
        lockAvailable[ProcessStream.ListVector(32194)] = 52;
        lockAvailable[ProcessStream.ListVector(32197)] = 53;
        lockAvailable[ProcessStream.ListVector(163)] = 54;
        lockAvailable[ProcessStream.ListVector(32200)] = 55;
        lockAvailable[ProcessStream.ListVector(31649)] = 56;
        lockAvailable[ProcessStream.ListVector(32203)] = 57;
        lockAvailable[ProcessStream.ListVector(32206)] = 58;
        lockAvailable[ProcessStream.ListVector(32209)] = 59;
        lockAvailable[ProcessStream.ListVector(32232)] = 60;
        lockAvailable[ProcessStream.ListVector(32251)] = 61;
        lockAvailable[ProcessStream.ListVector(32276)] = 62;
        lockAvailable[ProcessStream.ListVector(32299)] = 63;
        lockAvailable[ProcessStream.ListVector(32999)] = 64;
        lockAvailable[ProcessStream.ListVector(32339)] = 65;
        lockAvailable[ProcessStream.ListVector(32342)] = 66;
        lockAvailable[ProcessStream.ListVector(31658)] = 67;
        lockAvailable[ProcessStream.ListVector(30447)] = 68;
        lockAvailable[ProcessStream.ListVector(32345)] = 69;
        lockAvailable[ProcessStream.ListVector(32348)] = 70;
        lockAvailable[ProcessStream.ListVector(30845)] = 71;
        lockAvailable[ProcessStream.ListVector(31667)] = 72;
        lockAvailable[ProcessStream.ListVector(32351)] = 73;
        lockAvailable[ProcessStream.ListVector(32354)] = 74;
        lockAvailable[ProcessStream.ListVector(32357)] = 75;
        lockAvailable[ProcessStream.ListVector(31655)] = 76;
        lockAvailable[ProcessStream.ListVector(31652)] = 77;
        lockAvailable[ProcessStream.ListVector(32360)] = 78;
        lockAvailable[ProcessStream.ListVector(32363)] = 79;
        lockAvailable[ProcessStream.ListVector(32366)] = 80;
        lockAvailable[ProcessStream.ListVector(32369)] = 81;
        lockAvailable[ProcessStream.ListVector(32372)] = 82;
        lockAvailable[ProcessStream.ListVector(32375)] = 83;
        lockAvailable[ProcessStream.ListVector(32378)] = 84;
        lockAvailable[ProcessStream.ListVector(32381)] = 85;
        lockAvailable[ProcessStream.ListVector(31661)] = 86;
        lockAvailable[ProcessStream.ListVector(32384)] = 87;
        lockAvailable[ProcessStream.ListVector(32387)] = 88;
        lockAvailable[ProcessStream.ListVector(31664)] = 89;
        lockAvailable[ProcessStream.ListVector(32390)] = 90;
        lockAvailable[ProcessStream.ListVector(32393)] = 91;
        lockAvailable[ProcessStream.ListVector(32412)] = 92;
        lockAvailable[ProcessStream.ListVector(32419)] = 93;
        lockAvailable[ProcessStream.ListVector(32440)] = 94;
        // First of seven uses of 32811 in this method, for 95, 97, 109, 111, 112, 117 and 125.
        // With equal strings only the last survives, so this line's 95 is overwritten.
        lockAvailable[ProcessStream.ListVector(32811)] = 95;
        lockAvailable[ProcessStream.ListVector(38785)] = 96;
        // Second use of 32811; replaces 95 with 97 on the same key when the strings match.
        lockAvailable[ProcessStream.ListVector(32811)] = 97;
        lockAvailable[ProcessStream.ListVector(32824)] = 98;
        lockAvailable[ProcessStream.ListVector(32532)] = 99;
        lockAvailable[ProcessStream.ListVector(32853)] = 100;
        lockAvailable[ProcessStream.ListVector(32934)] = 101;
        lockAvailable[ProcessStream.ListVector(32731)] = 102;
        lockAvailable[ProcessStream.ListVector(32744)] = 103;
        lockAvailable[ProcessStream.ListVector(33021)] = 104;
        lockAvailable[ProcessStream.ListVector(32951)] = 105;
        lockAvailable[ProcessStream.ListVector(34045)] = 106;
        lockAvailable[ProcessStream.ListVector(32652)] = 107;
        lockAvailable[ProcessStream.ListVector(33253)] = 108;
        // Third use of 32811; the key moves to 109.
        lockAvailable[ProcessStream.ListVector(32811)] = 109;
        lockAvailable[ProcessStream.ListVector(34158)] = 110;
        // Fourth use of 32811; 111 replaces 109.
        lockAvailable[ProcessStream.ListVector(32811)] = 111;
        // Fifth use of 32811, on the next line, so 111 is immediately replaced by 112.
        lockAvailable[ProcessStream.ListVector(32811)] = 112;
        lockAvailable[ProcessStream.ListVector(32320)] = 113;
        lockAvailable[ProcessStream.ListVector(31828)] = 114;
        lockAvailable[ProcessStream.ListVector(32600)] = 115;
        lockAvailable[ProcessStream.ListVector(32878)] = 116;
        // Sixth use of 32811; the key now maps to 117.
        lockAvailable[ProcessStream.ListVector(32811)] = 117;
        lockAvailable[ProcessStream.ListVector(32718)] = 118;
        lockAvailable[ProcessStream.ListVector(33186)] = 119;
        lockAvailable[ProcessStream.ListVector(33042)] = 120;
        lockAvailable[ProcessStream.ListVector(33406)] = 121;
        lockAvailable[ProcessStream.ListVector(34510)] = 122;
        lockAvailable[ProcessStream.ListVector(32679)] = 123;
        lockAvailable[ProcessStream.ListVector(33331)] = 124;
        // Final use of 32811 in this method; with equal strings the key settles on 125, matching
        // the same key's final value in parentUri.
        lockAvailable[ProcessStream.ListVector(32811)] = 125;
        lockAvailable[ProcessStream.ListVector(34623)] = 126;
        lockAvailable[ProcessStream.ListVector(34139)] = 127;
        lockAvailable[ProcessStream.ListVector(32461)] = 128;
        lockAvailable[ProcessStream.ListVector(32482)] = 129;
        lockAvailable[ProcessStream.ListVector(32491)] = 130;
        lockAvailable[ProcessStream.ListVector(32560)] = 131;
        lockAvailable[ProcessStream.ListVector(32525)] = 132;
        lockAvailable[ProcessStream.ListVector(33511)] = 133;
        lockAvailable[ProcessStream.ListVector(32545)] = 134;
        lockAvailable[ProcessStream.ListVector(33096)] = 135;
        lockAvailable[ProcessStream.ListVector(33687)] = 136;
        lockAvailable[ProcessStream.ListVector(33204)] = 137;
        lockAvailable[ProcessStream.ListVector(32625)] = 138;
        lockAvailable[ProcessStream.ListVector(33380)] = 139;
        // Second use of 31926 after the first near the top, which gave 13. With equal strings this
        // line leaves the key at 140, and 13 is not returned by any lookup in lockAvailable.
        lockAvailable[ProcessStream.ListVector(31926)] = 140;
        lockAvailable[ProcessStream.ListVector(33604)] = 141;
        lockAvailable[ProcessStream.ListVector(33053)] = 142;
        lockAvailable[ProcessStream.ListVector(33530)] = 143;
        lockAvailable[ProcessStream.ListVector(33447)] = 144;
        lockAvailable[ProcessStream.ListVector(33581)] = 145;
        lockAvailable[ProcessStream.ListVector(33660)] = 146;
        lockAvailable[ProcessStream.ListVector(33010)] = 147;
        lockAvailable[ProcessStream.ListVector(33401)] = 148;
        lockAvailable[ProcessStream.ListVector(32792)] = 149;
        lockAvailable[ProcessStream.ListVector(32763)] = 150;
        lockAvailable[ProcessStream.ListVector(33122)] = 151;
        lockAvailable[ProcessStream.ListVector(33357)] = 152;
        lockAvailable[ProcessStream.ListVector(33258)] = 153;
        lockAvailable[ProcessStream.ListVector(32905)] = 154;
        lockAvailable[ProcessStream.ListVector(33477)] = 155;
        lockAvailable[ProcessStream.ListVector(33432)] = 156;
        lockAvailable[ProcessStream.ListVector(33554)] = 157;
        lockAvailable[ProcessStream.ListVector(32974)] = 158;
        lockAvailable[ProcessStream.ListVector(33761)] = 159;
        lockAvailable[ProcessStream.ListVector(33706)] = 160;
        lockAvailable[ProcessStream.ListVector(33719)] = 161;
        lockAvailable[ProcessStream.ListVector(33785)] = 162;
        lockAvailable[ProcessStream.ListVector(33742)] = 163;
        lockAvailable[ProcessStream.ListVector(33774)] = 164;
        lockAvailable[ProcessStream.ListVector(33199)] = 165;
        lockAvailable[ProcessStream.ListVector(33798)] = 166;
        lockAvailable[ProcessStream.ListVector(33870)] = 167;
        lockAvailable[ProcessStream.ListVector(33815)] = 168;
        lockAvailable[ProcessStream.ListVector(33828)] = 169;
        lockAvailable[ProcessStream.ListVector(33851)] = 170;
        lockAvailable[ProcessStream.ListVector(33938)] = 171;
        lockAvailable[ProcessStream.ListVector(33883)] = 172;
        lockAvailable[ProcessStream.ListVector(33896)] = 173;
        lockAvailable[ProcessStream.ListVector(33919)] = 174;
        lockAvailable[ProcessStream.ListVector(33425)] = 175;
        lockAvailable[ProcessStream.ListVector(33951)] = 176;
        lockAvailable[ProcessStream.ListVector(34019)] = 177;
        lockAvailable[ProcessStream.ListVector(33964)] = 178;
        lockAvailable[ProcessStream.ListVector(33977)] = 179;
        lockAvailable[ProcessStream.ListVector(34032)] = 180;
        lockAvailable[ProcessStream.ListVector(34000)] = 181;
        lockAvailable[ProcessStream.ListVector(33643)] = 182;
        lockAvailable[ProcessStream.ListVector(33240)] = 183;
        lockAvailable[ProcessStream.ListVector(34113)] = 184;
        lockAvailable[ProcessStream.ListVector(34058)] = 185;
        lockAvailable[ProcessStream.ListVector(34071)] = 186;
        lockAvailable[ProcessStream.ListVector(34094)] = 187;
        lockAvailable[ProcessStream.ListVector(34126)] = 188;
        lockAvailable[ProcessStream.ListVector(33466)] = 189;
        lockAvailable[ProcessStream.ListVector(33336)] = 190;
        lockAvailable[ProcessStream.ListVector(34226)] = 191;
        lockAvailable[ProcessStream.ListVector(34171)] = 192;
        lockAvailable[ProcessStream.ListVector(34184)] = 193;
        lockAvailable[ProcessStream.ListVector(34250)] = 194;
        lockAvailable[ProcessStream.ListVector(34207)] = 195;
        lockAvailable[ProcessStream.ListVector(34239)] = 196;
        lockAvailable[ProcessStream.ListVector(33283)] = 197;
        lockAvailable[ProcessStream.ListVector(34263)] = 198;
        lockAvailable[ProcessStream.ListVector(34335)] = 199;
        lockAvailable[ProcessStream.ListVector(34280)] = 200;
        lockAvailable[ProcessStream.ListVector(34293)] = 201;
        lockAvailable[ProcessStream.ListVector(34316)] = 202;
        lockAvailable[ProcessStream.ListVector(34403)] = 203;
        lockAvailable[ProcessStream.ListVector(34348)] = 204;
        lockAvailable[ProcessStream.ListVector(34361)] = 205;
        lockAvailable[ProcessStream.ListVector(34384)] = 206;
        lockAvailable[ProcessStream.ListVector(33636)] = 207;
        lockAvailable[ProcessStream.ListVector(34416)] = 208;
        lockAvailable[ProcessStream.ListVector(34484)] = 209;
        lockAvailable[ProcessStream.ListVector(34429)] = 210;
        lockAvailable[ProcessStream.ListVector(34442)] = 211;
        lockAvailable[ProcessStream.ListVector(34497)] = 212;
        lockAvailable[ProcessStream.ListVector(34465)] = 213;
        lockAvailable[ProcessStream.ListVector(33498)] = 214;
        lockAvailable[ProcessStream.ListVector(33318)] = 215;
        lockAvailable[ProcessStream.ListVector(34578)] = 216;
        lockAvailable[ProcessStream.ListVector(34523)] = 217;
        lockAvailable[ProcessStream.ListVector(34536)] = 218;
        lockAvailable[ProcessStream.ListVector(34559)] = 219;
        lockAvailable[ProcessStream.ListVector(34591)] = 220;
        lockAvailable[ProcessStream.ListVector(33543)] = 221;
        // Last entry, 222. As with parentUri, 223 assignments minus six overwrites for 32811 and
        // one for 31926 leave at most 216 entries when equal arguments yield equal strings. The
        // final values for those two keys are 125 and 140.
        lockAvailable[ProcessStream.ListVector(34604)] = 222;
    }
}
