/*
 * Builds two string-to-number lookup tables and gives new instances two fixed starting values. The
 * parameterless constructor sets currentWrapper and UncheckConnection. The private static methods
 * SelectVector and TogglePane each fill a table: SelectVector fills wrapper and TogglePane fills
 * idPosition. They pass the same numeric arguments to ProcessStream.ListVector in the same order,
 * so the two tables hold the same entries whenever ListVector gives the same string for the same
 * argument. Each method installs a new Dictionary before filling it, so a second call replaces the
 * earlier table instead of adding to it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MivaFen.Graphics;
using MivaFen.Render;


namespace SeldaZo
{
    internal partial class FormEventArgs : CommandTree
    {
        /// <summary>
        /// Because it names no base constructor, C# first runs the parameterless CommandTree
        /// constructor and then this body. The body only assigns two literal values. It does not
        /// call SelectVector or TogglePane, so creating an instance leaves both static tables as
        /// they were.
        /// </summary>
        internal FormEventArgs()
        {
            // Every object made through this constructor gets 2048 here. No parameter or earlier
            // state can change the value, so any other starting value has to be set after
            // construction.
            currentWrapper = 2048;

            // Likewise always 256, which is one eighth of the 2048 above. Both values are
            // literals, so every instance built this way starts with the same pair.
            UncheckConnection = 256;
        }

        /// <summary>
        /// Fills the static wrapper table with 223 entries. For each line, the key is the string
        /// ProcessStream.ListVector returns for that line's numeric argument. The value is a
        /// literal that matches the line's position in the listing, running from 0 to 222. The
        /// method is static, so the table is shared by every FormEventArgs rather than held per
        /// object. Calling it again discards the earlier table and rebuilds it from scratch.
        /// </summary>
        private static void SelectVector()
        {
            // The field points at the new, empty dictionary before any key is added, so it holds
            // the full set only once the method has returned. The default string comparer is used,
            // so a key matches only the exact, case-sensitive string that ListVector produced.
            // Reading an absent string through the indexer throws KeyNotFoundException, while
            // TryGetValue just returns false.
            wrapper = new System.Collections.Generic.Dictionary<string, int>();
            // Entries are stored through the indexer, not Add. A key that is already present
            // therefore has its value overwritten instead of raising an exception, and when two
            // lines yield the same string, the later line's number is what remains. A null string
            // from ListVector would still make this assignment throw ArgumentNullException,
            // because Dictionary rejects null keys.
            wrapper[ProcessStream.ListVector(31719)] = 0;
            wrapper[ProcessStream.ListVector(31730)] = 1;
            wrapper[ProcessStream.ListVector(31743)] = 2;
            wrapper[ProcessStream.ListVector(31760)] = 3;
            wrapper[ProcessStream.ListVector(31781)] = 4;
            wrapper[ProcessStream.ListVector(31794)] = 5;
            wrapper[ProcessStream.ListVector(31809)] = 6;
            wrapper[ProcessStream.ListVector(32577)] = 7;
            wrapper[ProcessStream.ListVector(31849)] = 8;
            wrapper[ProcessStream.ListVector(31868)] = 9;
            wrapper[ProcessStream.ListVector(31889)] = 10;
            wrapper[ProcessStream.ListVector(31906)] = 11;
            wrapper[ProcessStream.ListVector(31915)] = 12;
            wrapper[ProcessStream.ListVector(31926)] = 13;
            wrapper[ProcessStream.ListVector(31939)] = 14;
            wrapper[ProcessStream.ListVector(31952)] = 15;
            wrapper[ProcessStream.ListVector(31963)] = 16;
            wrapper[ProcessStream.ListVector(31972)] = 17;
            wrapper[ProcessStream.ListVector(31979)] = 18;
            wrapper[ProcessStream.ListVector(31986)] = 19;
            wrapper[ProcessStream.ListVector(31997)] = 20;
            wrapper[ProcessStream.ListVector(32006)] = 21;
            wrapper[ProcessStream.ListVector(32015)] = 22;
            wrapper[ProcessStream.ListVector(32022)] = 23;
            wrapper[ProcessStream.ListVector(32033)] = 24;
            wrapper[ProcessStream.ListVector(32044)] = 25;
            wrapper[ProcessStream.ListVector(32053)] = 26;
            wrapper[ProcessStream.ListVector(32064)] = 27;
            wrapper[ProcessStream.ListVector(32083)] = 28;
            wrapper[ProcessStream.ListVector(32092)] = 29;
            wrapper[ProcessStream.ListVector(32103)] = 30;
            wrapper[ProcessStream.ListVector(32118)] = 31;
            wrapper[ProcessStream.ListVector(32135)] = 32;
            wrapper[ProcessStream.ListVector(32140)] = 33;
            wrapper[ProcessStream.ListVector(32143)] = 34;
            wrapper[ProcessStream.ListVector(32146)] = 35;
            wrapper[ProcessStream.ListVector(32149)] = 36;
            wrapper[ProcessStream.ListVector(32152)] = 37;
            wrapper[ProcessStream.ListVector(32155)] = 38;
            wrapper[ProcessStream.ListVector(32158)] = 39;
            // The argument 166 is far below its neighbours, yet the value stays in sequence at 40.
            // The stored number follows line order and is not computed from the argument.
            wrapper[ProcessStream.ListVector(166)] = 40;
            wrapper[ProcessStream.ListVector(32161)] = 41;
            wrapper[ProcessStream.ListVector(32164)] = 42;
            wrapper[ProcessStream.ListVector(32167)] = 43;
            wrapper[ProcessStream.ListVector(32170)] = 44;
            wrapper[ProcessStream.ListVector(32173)] = 45;
            wrapper[ProcessStream.ListVector(32176)] = 46;
            wrapper[ProcessStream.ListVector(32179)] = 47;
            wrapper[ProcessStream.ListVector(32182)] = 48;
            wrapper[ProcessStream.ListVector(32185)] = 49;
            wrapper[ProcessStream.ListVector(32188)] = 50;
            wrapper[ProcessStream.ListVector(32191)] = 51;
            wrapper[ProcessStream.ListVector(32194)] = 52;
            wrapper[ProcessStream.ListVector(32197)] = 53;
            // Another small argument, 163, which still takes the next value in the run, 54. The
            // values are written as literals, so moving this line elsewhere keeps 54 rather than
            // renumbering it.
            wrapper[ProcessStream.ListVector(163)] = 54;
            wrapper[ProcessStream.ListVector(32200)] = 55;
            wrapper[ProcessStream.ListVector(31649)] = 56;
            wrapper[ProcessStream.ListVector(32203)] = 57;
            wrapper[ProcessStream.ListVector(32206)] = 58;
            wrapper[ProcessStream.ListVector(32209)] = 59;
            wrapper[ProcessStream.ListVector(32232)] = 60;
            wrapper[ProcessStream.ListVector(32251)] = 61;
            wrapper[ProcessStream.ListVector(32276)] = 62;
            wrapper[ProcessStream.ListVector(32299)] = 63;
            // Argument 32999 stands apart from the rising arguments around it but still gets 64.
            // Anyone adding a line must choose its value by hand, because nothing here derives it
            // from position.
            wrapper[ProcessStream.ListVector(32999)] = 64;
            wrapper[ProcessStream.ListVector(32339)] = 65;
            wrapper[ProcessStream.ListVector(32342)] = 66;
            wrapper[ProcessStream.ListVector(31658)] = 67;
            wrapper[ProcessStream.ListVector(30447)] = 68;
            wrapper[ProcessStream.ListVector(32345)] = 69;
            wrapper[ProcessStream.ListVector(32348)] = 70;
            wrapper[ProcessStream.ListVector(30845)] = 71;
            wrapper[ProcessStream.ListVector(31667)] = 72;
            wrapper[ProcessStream.ListVector(32351)] = 73;
            wrapper[ProcessStream.ListVector(32354)] = 74;
            wrapper[ProcessStream.ListVector(32357)] = 75;
            wrapper[ProcessStream.ListVector(31655)] = 76;
            wrapper[ProcessStream.ListVector(31652)] = 77;
            wrapper[ProcessStream.ListVector(32360)] = 78;
            wrapper[ProcessStream.ListVector(32363)] = 79;
            wrapper[ProcessStream.ListVector(32366)] = 80;
            wrapper[ProcessStream.ListVector(32369)] = 81;
            wrapper[ProcessStream.ListVector(32372)] = 82;
            wrapper[ProcessStream.ListVector(32375)] = 83;
            wrapper[ProcessStream.ListVector(32378)] = 84;
            wrapper[ProcessStream.ListVector(32381)] = 85;
            wrapper[ProcessStream.ListVector(31661)] = 86;
            wrapper[ProcessStream.ListVector(32384)] = 87;
            wrapper[ProcessStream.ListVector(32387)] = 88;
            wrapper[ProcessStream.ListVector(31664)] = 89;
            wrapper[ProcessStream.ListVector(32390)] = 90;
            wrapper[ProcessStream.ListVector(32393)] = 91;
            wrapper[ProcessStream.ListVector(32412)] = 92;
            wrapper[ProcessStream.ListVector(32419)] = 93;
            wrapper[ProcessStream.ListVector(32440)] = 94;
            // Argument 32811 first appears here with value 95. The same argument comes back for
            // values 97, 109, 111, 112, 117 and 125, so this entry does not keep 95.
            wrapper[ProcessStream.ListVector(32811)] = 95;
            wrapper[ProcessStream.ListVector(38785)] = 96;
            // Same argument as the line giving 95. If ListVector returns equal strings for equal
            // arguments, this line overwrites 95 with 97. Through the later repeats the key ends
            // up holding 125, and a lookup for it never returns 95, 97, 109, 111, 112 or 117.
            wrapper[ProcessStream.ListVector(32811)] = 97;
            wrapper[ProcessStream.ListVector(32824)] = 98;
            wrapper[ProcessStream.ListVector(32532)] = 99;
            wrapper[ProcessStream.ListVector(32853)] = 100;
            wrapper[ProcessStream.ListVector(32934)] = 101;
            wrapper[ProcessStream.ListVector(32731)] = 102;
            wrapper[ProcessStream.ListVector(32744)] = 103;
            wrapper[ProcessStream.ListVector(33021)] = 104;
            wrapper[ProcessStream.ListVector(32951)] = 105;
            wrapper[ProcessStream.ListVector(34045)] = 106;
            wrapper[ProcessStream.ListVector(32652)] = 107;
            wrapper[ProcessStream.ListVector(33253)] = 108;
            wrapper[ProcessStream.ListVector(32811)] = 109;
            wrapper[ProcessStream.ListVector(34158)] = 110;
            wrapper[ProcessStream.ListVector(32811)] = 111;
            wrapper[ProcessStream.ListVector(32811)] = 112;
            wrapper[ProcessStream.ListVector(32320)] = 113;
            wrapper[ProcessStream.ListVector(31828)] = 114;
            wrapper[ProcessStream.ListVector(32600)] = 115;
            wrapper[ProcessStream.ListVector(32878)] = 116;
            wrapper[ProcessStream.ListVector(32811)] = 117;
            wrapper[ProcessStream.ListVector(32718)] = 118;
            wrapper[ProcessStream.ListVector(33186)] = 119;
            wrapper[ProcessStream.ListVector(33042)] = 120;
            wrapper[ProcessStream.ListVector(33406)] = 121;
            wrapper[ProcessStream.ListVector(34510)] = 122;
            wrapper[ProcessStream.ListVector(32679)] = 123;
            wrapper[ProcessStream.ListVector(33331)] = 124;
            // This is the last line passing 32811, so the entry for that string leaves the method
            // mapped to 125.
            wrapper[ProcessStream.ListVector(32811)] = 125;
            wrapper[ProcessStream.ListVector(34623)] = 126;
            wrapper[ProcessStream.ListVector(34139)] = 127;
            wrapper[ProcessStream.ListVector(32461)] = 128;
            wrapper[ProcessStream.ListVector(32482)] = 129;
            wrapper[ProcessStream.ListVector(32491)] = 130;
            wrapper[ProcessStream.ListVector(32560)] = 131;
            wrapper[ProcessStream.ListVector(32525)] = 132;
            wrapper[ProcessStream.ListVector(33511)] = 133;
            wrapper[ProcessStream.ListVector(32545)] = 134;
            wrapper[ProcessStream.ListVector(33096)] = 135;
            wrapper[ProcessStream.ListVector(33687)] = 136;
            wrapper[ProcessStream.ListVector(33204)] = 137;
            wrapper[ProcessStream.ListVector(32625)] = 138;
            wrapper[ProcessStream.ListVector(33380)] = 139;
            // Argument 31926 was already used for value 13. On the same assumption this line
            // replaces 13 with 140, so after the method returns no key maps to 13.
            wrapper[ProcessStream.ListVector(31926)] = 140;
            wrapper[ProcessStream.ListVector(33604)] = 141;
            wrapper[ProcessStream.ListVector(33053)] = 142;
            wrapper[ProcessStream.ListVector(33530)] = 143;
            wrapper[ProcessStream.ListVector(33447)] = 144;
            wrapper[ProcessStream.ListVector(33581)] = 145;
            wrapper[ProcessStream.ListVector(33660)] = 146;
            wrapper[ProcessStream.ListVector(33010)] = 147;
            wrapper[ProcessStream.ListVector(33401)] = 148;
            wrapper[ProcessStream.ListVector(32792)] = 149;
            wrapper[ProcessStream.ListVector(32763)] = 150;
            wrapper[ProcessStream.ListVector(33122)] = 151;
            wrapper[ProcessStream.ListVector(33357)] = 152;
            wrapper[ProcessStream.ListVector(33258)] = 153;
            wrapper[ProcessStream.ListVector(32905)] = 154;
            wrapper[ProcessStream.ListVector(33477)] = 155;
            wrapper[ProcessStream.ListVector(33432)] = 156;
            wrapper[ProcessStream.ListVector(33554)] = 157;
            wrapper[ProcessStream.ListVector(32974)] = 158;
            wrapper[ProcessStream.ListVector(33761)] = 159;
            wrapper[ProcessStream.ListVector(33706)] = 160;
            wrapper[ProcessStream.ListVector(33719)] = 161;
            wrapper[ProcessStream.ListVector(33785)] = 162;
            wrapper[ProcessStream.ListVector(33742)] = 163;
            wrapper[ProcessStream.ListVector(33774)] = 164;
            wrapper[ProcessStream.ListVector(33199)] = 165;
            wrapper[ProcessStream.ListVector(33798)] = 166;
            wrapper[ProcessStream.ListVector(33870)] = 167;
            wrapper[ProcessStream.ListVector(33815)] = 168;
            wrapper[ProcessStream.ListVector(33828)] = 169;
            wrapper[ProcessStream.ListVector(33851)] = 170;
            wrapper[ProcessStream.ListVector(33938)] = 171;
            wrapper[ProcessStream.ListVector(33883)] = 172;
            wrapper[ProcessStream.ListVector(33896)] = 173;
            wrapper[ProcessStream.ListVector(33919)] = 174;
            wrapper[ProcessStream.ListVector(33425)] = 175;
            wrapper[ProcessStream.ListVector(33951)] = 176;
            wrapper[ProcessStream.ListVector(34019)] = 177;
            wrapper[ProcessStream.ListVector(33964)] = 178;
            wrapper[ProcessStream.ListVector(33977)] = 179;
            wrapper[ProcessStream.ListVector(34032)] = 180;
            wrapper[ProcessStream.ListVector(34000)] = 181;
            wrapper[ProcessStream.ListVector(33643)] = 182;
            wrapper[ProcessStream.ListVector(33240)] = 183;
            wrapper[ProcessStream.ListVector(34113)] = 184;
            wrapper[ProcessStream.ListVector(34058)] = 185;
            wrapper[ProcessStream.ListVector(34071)] = 186;
            wrapper[ProcessStream.ListVector(34094)] = 187;
            wrapper[ProcessStream.ListVector(34126)] = 188;
            wrapper[ProcessStream.ListVector(33466)] = 189;
            wrapper[ProcessStream.ListVector(33336)] = 190;
            wrapper[ProcessStream.ListVector(34226)] = 191;
            wrapper[ProcessStream.ListVector(34171)] = 192;
            wrapper[ProcessStream.ListVector(34184)] = 193;
            wrapper[ProcessStream.ListVector(34250)] = 194;
            wrapper[ProcessStream.ListVector(34207)] = 195;
            wrapper[ProcessStream.ListVector(34239)] = 196;
            wrapper[ProcessStream.ListVector(33283)] = 197;
            wrapper[ProcessStream.ListVector(34263)] = 198;
            wrapper[ProcessStream.ListVector(34335)] = 199;
            wrapper[ProcessStream.ListVector(34280)] = 200;
            wrapper[ProcessStream.ListVector(34293)] = 201;
            wrapper[ProcessStream.ListVector(34316)] = 202;
            wrapper[ProcessStream.ListVector(34403)] = 203;
            wrapper[ProcessStream.ListVector(34348)] = 204;
            wrapper[ProcessStream.ListVector(34361)] = 205;
            wrapper[ProcessStream.ListVector(34384)] = 206;
            wrapper[ProcessStream.ListVector(33636)] = 207;
            wrapper[ProcessStream.ListVector(34416)] = 208;
            wrapper[ProcessStream.ListVector(34484)] = 209;
            wrapper[ProcessStream.ListVector(34429)] = 210;
            wrapper[ProcessStream.ListVector(34442)] = 211;
            wrapper[ProcessStream.ListVector(34497)] = 212;
            wrapper[ProcessStream.ListVector(34465)] = 213;
            wrapper[ProcessStream.ListVector(33498)] = 214;
            wrapper[ProcessStream.ListVector(33318)] = 215;
            wrapper[ProcessStream.ListVector(34578)] = 216;
            wrapper[ProcessStream.ListVector(34523)] = 217;
            wrapper[ProcessStream.ListVector(34536)] = 218;
            wrapper[ProcessStream.ListVector(34559)] = 219;
            wrapper[ProcessStream.ListVector(34591)] = 220;
            wrapper[ProcessStream.ListVector(33543)] = 221;
            // Last entry, value 222. Of the 223 assignments, seven repeat an earlier argument: six
            // for 32811 and one for 31926. If equal arguments give equal strings, the table
            // therefore ends with at most 216 keys, and fewer if different arguments happen to
            // yield the same string.
            wrapper[ProcessStream.ListVector(34604)] = 222;
        }

        /// <summary>
        /// Builds idPosition from the same argument-and-value pairs, in the same order, as
        /// SelectVector uses for wrapper. The two tables therefore match only while both listings
        /// are kept identical, and editing one without the other makes them diverge. Like
        /// SelectVector, it is static, so the result is shared by all instances, and each call
        /// starts again from an empty dictionary.
        /// </summary>
        private static void TogglePane()
        {
            // A fresh dictionary is assigned before filling, so any previous idPosition contents
            // are dropped entirely rather than merged. The default comparer applies the same
            // exact, case-sensitive key matching as in wrapper.
            idPosition = new System.Collections.Generic.Dictionary<string, int>();
            // The indexer again means a repeated key overwrites instead of throwing. A null string
            // from ListVector would still throw ArgumentNullException here.
            idPosition[ProcessStream.ListVector(31719)] = 0;
            idPosition[ProcessStream.ListVector(31730)] = 1;
            idPosition[ProcessStream.ListVector(31743)] = 2;
            idPosition[ProcessStream.ListVector(31760)] = 3;
            idPosition[ProcessStream.ListVector(31781)] = 4;
            idPosition[ProcessStream.ListVector(31794)] = 5;
            idPosition[ProcessStream.ListVector(31809)] = 6;
            idPosition[ProcessStream.ListVector(32577)] = 7;
            idPosition[ProcessStream.ListVector(31849)] = 8;
            idPosition[ProcessStream.ListVector(31868)] = 9;
            idPosition[ProcessStream.ListVector(31889)] = 10;
            idPosition[ProcessStream.ListVector(31906)] = 11;
            idPosition[ProcessStream.ListVector(31915)] = 12;
            idPosition[ProcessStream.ListVector(31926)] = 13;
            idPosition[ProcessStream.ListVector(31939)] = 14;
            idPosition[ProcessStream.ListVector(31952)] = 15;
            idPosition[ProcessStream.ListVector(31963)] = 16;
            idPosition[ProcessStream.ListVector(31972)] = 17;
            idPosition[ProcessStream.ListVector(31979)] = 18;
            idPosition[ProcessStream.ListVector(31986)] = 19;
            idPosition[ProcessStream.ListVector(31997)] = 20;
            idPosition[ProcessStream.ListVector(32006)] = 21;
            idPosition[ProcessStream.ListVector(32015)] = 22;
            idPosition[ProcessStream.ListVector(32022)] = 23;
            idPosition[ProcessStream.ListVector(32033)] = 24;
            idPosition[ProcessStream.ListVector(32044)] = 25;
            idPosition[ProcessStream.ListVector(32053)] = 26;
            idPosition[ProcessStream.ListVector(32064)] = 27;
            idPosition[ProcessStream.ListVector(32083)] = 28;
            idPosition[ProcessStream.ListVector(32092)] = 29;
            idPosition[ProcessStream.ListVector(32103)] = 30;
            idPosition[ProcessStream.ListVector(32118)] = 31;
            idPosition[ProcessStream.ListVector(32135)] = 32;
            idPosition[ProcessStream.ListVector(32140)] = 33;
            idPosition[ProcessStream.ListVector(32143)] = 34;
            idPosition[ProcessStream.ListVector(32146)] = 35;
            idPosition[ProcessStream.ListVector(32149)] = 36;
            idPosition[ProcessStream.ListVector(32152)] = 37;
            idPosition[ProcessStream.ListVector(32155)] = 38;
            idPosition[ProcessStream.ListVector(32158)] = 39;
            // The small argument 166 maps to 40, as it does in wrapper. The value follows line
            // order, not the argument.
            idPosition[ProcessStream.ListVector(166)] = 40;
            idPosition[ProcessStream.ListVector(32161)] = 41;
            idPosition[ProcessStream.ListVector(32164)] = 42;
            idPosition[ProcessStream.ListVector(32167)] = 43;
            idPosition[ProcessStream.ListVector(32170)] = 44;
            idPosition[ProcessStream.ListVector(32173)] = 45;
            idPosition[ProcessStream.ListVector(32176)] = 46;
            idPosition[ProcessStream.ListVector(32179)] = 47;
            idPosition[ProcessStream.ListVector(32182)] = 48;
            idPosition[ProcessStream.ListVector(32185)] = 49;
            idPosition[ProcessStream.ListVector(32188)] = 50;
            idPosition[ProcessStream.ListVector(32191)] = 51;
            idPosition[ProcessStream.ListVector(32194)] = 52;
            idPosition[ProcessStream.ListVector(32197)] = 53;
            idPosition[ProcessStream.ListVector(163)] = 54;
            idPosition[ProcessStream.ListVector(32200)] = 55;
            idPosition[ProcessStream.ListVector(31649)] = 56;
            idPosition[ProcessStream.ListVector(32203)] = 57;
            idPosition[ProcessStream.ListVector(32206)] = 58;
            idPosition[ProcessStream.ListVector(32209)] = 59;
            idPosition[ProcessStream.ListVector(32232)] = 60;
            idPosition[ProcessStream.ListVector(32251)] = 61;
            idPosition[ProcessStream.ListVector(32276)] = 62;
            idPosition[ProcessStream.ListVector(32299)] = 63;
            idPosition[ProcessStream.ListVector(32999)] = 64;
            idPosition[ProcessStream.ListVector(32339)] = 65;
            idPosition[ProcessStream.ListVector(32342)] = 66;
            idPosition[ProcessStream.ListVector(31658)] = 67;
            idPosition[ProcessStream.ListVector(30447)] = 68;
            idPosition[ProcessStream.ListVector(32345)] = 69;
            idPosition[ProcessStream.ListVector(32348)] = 70;
            idPosition[ProcessStream.ListVector(30845)] = 71;
            idPosition[ProcessStream.ListVector(31667)] = 72;
            idPosition[ProcessStream.ListVector(32351)] = 73;
            idPosition[ProcessStream.ListVector(32354)] = 74;
            idPosition[ProcessStream.ListVector(32357)] = 75;
            idPosition[ProcessStream.ListVector(31655)] = 76;
            idPosition[ProcessStream.ListVector(31652)] = 77;
            idPosition[ProcessStream.ListVector(32360)] = 78;
            idPosition[ProcessStream.ListVector(32363)] = 79;
            idPosition[ProcessStream.ListVector(32366)] = 80;
            idPosition[ProcessStream.ListVector(32369)] = 81;
            idPosition[ProcessStream.ListVector(32372)] = 82;
            idPosition[ProcessStream.ListVector(32375)] = 83;
            idPosition[ProcessStream.ListVector(32378)] = 84;
            idPosition[ProcessStream.ListVector(32381)] = 85;
            idPosition[ProcessStream.ListVector(31661)] = 86;
            idPosition[ProcessStream.ListVector(32384)] = 87;
            idPosition[ProcessStream.ListVector(32387)] = 88;
            idPosition[ProcessStream.ListVector(31664)] = 89;
            idPosition[ProcessStream.ListVector(32390)] = 90;
            idPosition[ProcessStream.ListVector(32393)] = 91;
            idPosition[ProcessStream.ListVector(32412)] = 92;
            idPosition[ProcessStream.ListVector(32419)] = 93;
            idPosition[ProcessStream.ListVector(32440)] = 94;
            // Value 95 for argument 32811. As in wrapper, this is the first of seven lines passing
            // that argument.
            idPosition[ProcessStream.ListVector(32811)] = 95;
            idPosition[ProcessStream.ListVector(38785)] = 96;
            // The repeat of 32811 overwrites 95 with 97 whenever ListVector is consistent. Further
            // repeats follow at 109, 111, 112, 117 and 125.
            idPosition[ProcessStream.ListVector(32811)] = 97;
            idPosition[ProcessStream.ListVector(32824)] = 98;
            idPosition[ProcessStream.ListVector(32532)] = 99;
            idPosition[ProcessStream.ListVector(32853)] = 100;
            idPosition[ProcessStream.ListVector(32934)] = 101;
            idPosition[ProcessStream.ListVector(32731)] = 102;
            idPosition[ProcessStream.ListVector(32744)] = 103;
            idPosition[ProcessStream.ListVector(33021)] = 104;
            idPosition[ProcessStream.ListVector(32951)] = 105;
            idPosition[ProcessStream.ListVector(34045)] = 106;
            idPosition[ProcessStream.ListVector(32652)] = 107;
            idPosition[ProcessStream.ListVector(33253)] = 108;
            idPosition[ProcessStream.ListVector(32811)] = 109;
            idPosition[ProcessStream.ListVector(34158)] = 110;
            idPosition[ProcessStream.ListVector(32811)] = 111;
            idPosition[ProcessStream.ListVector(32811)] = 112;
            idPosition[ProcessStream.ListVector(32320)] = 113;
            idPosition[ProcessStream.ListVector(31828)] = 114;
            idPosition[ProcessStream.ListVector(32600)] = 115;
            idPosition[ProcessStream.ListVector(32878)] = 116;
            idPosition[ProcessStream.ListVector(32811)] = 117;
            idPosition[ProcessStream.ListVector(32718)] = 118;
            idPosition[ProcessStream.ListVector(33186)] = 119;
            idPosition[ProcessStream.ListVector(33042)] = 120;
            idPosition[ProcessStream.ListVector(33406)] = 121;
            idPosition[ProcessStream.ListVector(34510)] = 122;
            idPosition[ProcessStream.ListVector(32679)] = 123;
            idPosition[ProcessStream.ListVector(33331)] = 124;
            // Final use of 32811, so idPosition holds 125 for that key, matching wrapper.
            idPosition[ProcessStream.ListVector(32811)] = 125;
            idPosition[ProcessStream.ListVector(34623)] = 126;
            idPosition[ProcessStream.ListVector(34139)] = 127;
            idPosition[ProcessStream.ListVector(32461)] = 128;
            idPosition[ProcessStream.ListVector(32482)] = 129;
            idPosition[ProcessStream.ListVector(32491)] = 130;
            idPosition[ProcessStream.ListVector(32560)] = 131;
            idPosition[ProcessStream.ListVector(32525)] = 132;
            idPosition[ProcessStream.ListVector(33511)] = 133;
            idPosition[ProcessStream.ListVector(32545)] = 134;
            idPosition[ProcessStream.ListVector(33096)] = 135;
            idPosition[ProcessStream.ListVector(33687)] = 136;
            idPosition[ProcessStream.ListVector(33204)] = 137;
            idPosition[ProcessStream.ListVector(32625)] = 138;
            idPosition[ProcessStream.ListVector(33380)] = 139;
            // Argument 31926 returns here after value 13. This line replaces 13 with 140, so
            // idPosition, like wrapper, never yields 13 for any key.
            idPosition[ProcessStream.ListVector(31926)] = 140;
            idPosition[ProcessStream.ListVector(33604)] = 141;
            idPosition[ProcessStream.ListVector(33053)] = 142;
            idPosition[ProcessStream.ListVector(33530)] = 143;
            idPosition[ProcessStream.ListVector(33447)] = 144;
            idPosition[ProcessStream.ListVector(33581)] = 145;
            idPosition[ProcessStream.ListVector(33660)] = 146;
            idPosition[ProcessStream.ListVector(33010)] = 147;
            idPosition[ProcessStream.ListVector(33401)] = 148;
            idPosition[ProcessStream.ListVector(32792)] = 149;
            idPosition[ProcessStream.ListVector(32763)] = 150;
            idPosition[ProcessStream.ListVector(33122)] = 151;
            idPosition[ProcessStream.ListVector(33357)] = 152;
            idPosition[ProcessStream.ListVector(33258)] = 153;
            idPosition[ProcessStream.ListVector(32905)] = 154;
            idPosition[ProcessStream.ListVector(33477)] = 155;
            idPosition[ProcessStream.ListVector(33432)] = 156;
            idPosition[ProcessStream.ListVector(33554)] = 157;
            idPosition[ProcessStream.ListVector(32974)] = 158;
            idPosition[ProcessStream.ListVector(33761)] = 159;
            idPosition[ProcessStream.ListVector(33706)] = 160;
            idPosition[ProcessStream.ListVector(33719)] = 161;
            idPosition[ProcessStream.ListVector(33785)] = 162;
            idPosition[ProcessStream.ListVector(33742)] = 163;
            idPosition[ProcessStream.ListVector(33774)] = 164;
            idPosition[ProcessStream.ListVector(33199)] = 165;
            idPosition[ProcessStream.ListVector(33798)] = 166;
            idPosition[ProcessStream.ListVector(33870)] = 167;
            idPosition[ProcessStream.ListVector(33815)] = 168;
            idPosition[ProcessStream.ListVector(33828)] = 169;
            idPosition[ProcessStream.ListVector(33851)] = 170;
            idPosition[ProcessStream.ListVector(33938)] = 171;
            idPosition[ProcessStream.ListVector(33883)] = 172;
            idPosition[ProcessStream.ListVector(33896)] = 173;
            idPosition[ProcessStream.ListVector(33919)] = 174;
            idPosition[ProcessStream.ListVector(33425)] = 175;
            idPosition[ProcessStream.ListVector(33951)] = 176;
            idPosition[ProcessStream.ListVector(34019)] = 177;
            idPosition[ProcessStream.ListVector(33964)] = 178;
            idPosition[ProcessStream.ListVector(33977)] = 179;
            idPosition[ProcessStream.ListVector(34032)] = 180;
            idPosition[ProcessStream.ListVector(34000)] = 181;
            idPosition[ProcessStream.ListVector(33643)] = 182;
            idPosition[ProcessStream.ListVector(33240)] = 183;
            idPosition[ProcessStream.ListVector(34113)] = 184;
            idPosition[ProcessStream.ListVector(34058)] = 185;
            idPosition[ProcessStream.ListVector(34071)] = 186;
            idPosition[ProcessStream.ListVector(34094)] = 187;
            idPosition[ProcessStream.ListVector(34126)] = 188;
            idPosition[ProcessStream.ListVector(33466)] = 189;
            idPosition[ProcessStream.ListVector(33336)] = 190;
            idPosition[ProcessStream.ListVector(34226)] = 191;
            idPosition[ProcessStream.ListVector(34171)] = 192;
            idPosition[ProcessStream.ListVector(34184)] = 193;
            idPosition[ProcessStream.ListVector(34250)] = 194;
            idPosition[ProcessStream.ListVector(34207)] = 195;
            idPosition[ProcessStream.ListVector(34239)] = 196;
            idPosition[ProcessStream.ListVector(33283)] = 197;
            idPosition[ProcessStream.ListVector(34263)] = 198;
            idPosition[ProcessStream.ListVector(34335)] = 199;
            idPosition[ProcessStream.ListVector(34280)] = 200;
            idPosition[ProcessStream.ListVector(34293)] = 201;
            idPosition[ProcessStream.ListVector(34316)] = 202;
            idPosition[ProcessStream.ListVector(34403)] = 203;
            idPosition[ProcessStream.ListVector(34348)] = 204;
            idPosition[ProcessStream.ListVector(34361)] = 205;
            idPosition[ProcessStream.ListVector(34384)] = 206;
            idPosition[ProcessStream.ListVector(33636)] = 207;
            idPosition[ProcessStream.ListVector(34416)] = 208;
            idPosition[ProcessStream.ListVector(34484)] = 209;
            idPosition[ProcessStream.ListVector(34429)] = 210;
            idPosition[ProcessStream.ListVector(34442)] = 211;
            idPosition[ProcessStream.ListVector(34497)] = 212;
            idPosition[ProcessStream.ListVector(34465)] = 213;
            idPosition[ProcessStream.ListVector(33498)] = 214;
            idPosition[ProcessStream.ListVector(33318)] = 215;
            idPosition[ProcessStream.ListVector(34578)] = 216;
            idPosition[ProcessStream.ListVector(34523)] = 217;
            idPosition[ProcessStream.ListVector(34536)] = 218;
            idPosition[ProcessStream.ListVector(34559)] = 219;
            idPosition[ProcessStream.ListVector(34591)] = 220;
            idPosition[ProcessStream.ListVector(33543)] = 221;
            // Last entry, value 222, mirroring the end of SelectVector. With the same seven
            // repeated arguments, idPosition ends with at most 216 keys, and a lookup of any
            // string not produced by one of these arguments finds nothing.
            idPosition[ProcessStream.ListVector(34604)] = 222;
        }
    }
}
