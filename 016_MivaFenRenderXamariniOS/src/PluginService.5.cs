/*
 * Builds a static lookup table that maps strings to small integer codes for the PluginService
 * class. FormatAspect replaces the shared addressCache field with a new Dictionary<string, int>.
 * It then fills it, assigning the codes 0 through 223 in call order. Each key is whatever string
 * DiskCollection.ToggleOptions returns for the given integer argument. Code elsewhere that reads
 * addressCache sees the table only after FormatAspect has run. Because keys are written through
 * the indexer, a key produced more than once keeps the code of its last assignment.
 */
namespace MivaFen.Render.Xamarin.iOS {
    using System.Collections.Generic;
    
    
    internal partial class PluginService : DirectoryResolver {
        
        /// <summary>
        /// Rebuilds the whole table from scratch on each call, so entries added to addressCache by
        /// any other code are discarded. The method takes no input and returns nothing; its only
        /// effect is the new dictionary left in the static field.
        /// </summary>
        private static void FormatAspect() {
            // The field is assigned before any entry is added. Code that reads addressCache while
            // this method is still running would see a table that is only partly filled, so
            // lookups belong after FormatAspect returns. The default comparer is used, so keys
            // match by exact, case-sensitive ordinal string equality.
            PluginService.addressCache = new Dictionary<string, int>();
            // The indexer is used rather than Add, so a repeated key overwrites the earlier value
            // instead of throwing. If ToggleOptions ever returned null for an argument, the
            // indexer would throw ArgumentNullException and the table would stay partly built.
            PluginService.addressCache[DiskCollection.ToggleOptions(30750)] = 0;
            PluginService.addressCache[DiskCollection.ToggleOptions(30761)] = 1;
            PluginService.addressCache[DiskCollection.ToggleOptions(30774)] = 2;
            PluginService.addressCache[DiskCollection.ToggleOptions(30791)] = 3;
            PluginService.addressCache[DiskCollection.ToggleOptions(30812)] = 4;
            PluginService.addressCache[DiskCollection.ToggleOptions(30825)] = 5;
            PluginService.addressCache[DiskCollection.ToggleOptions(30840)] = 6;
            PluginService.addressCache[DiskCollection.ToggleOptions(31614)] = 7;
            PluginService.addressCache[DiskCollection.ToggleOptions(30880)] = 8;
            PluginService.addressCache[DiskCollection.ToggleOptions(30899)] = 9;
            PluginService.addressCache[DiskCollection.ToggleOptions(30920)] = 10;
            PluginService.addressCache[DiskCollection.ToggleOptions(30937)] = 11;
            PluginService.addressCache[DiskCollection.ToggleOptions(30946)] = 12;
            // The argument 30957 also appears again where code 140 is assigned. That later write
            // replaces this 13, so after the method finishes this key maps to 140, and no key is
            // left with code 13.
            PluginService.addressCache[DiskCollection.ToggleOptions(30957)] = 13;
            PluginService.addressCache[DiskCollection.ToggleOptions(30970)] = 14;
            PluginService.addressCache[DiskCollection.ToggleOptions(30983)] = 15;
            PluginService.addressCache[DiskCollection.ToggleOptions(30994)] = 16;
            PluginService.addressCache[DiskCollection.ToggleOptions(31003)] = 17;
            PluginService.addressCache[DiskCollection.ToggleOptions(31010)] = 18;
            PluginService.addressCache[DiskCollection.ToggleOptions(31017)] = 19;
            PluginService.addressCache[DiskCollection.ToggleOptions(31028)] = 20;
            PluginService.addressCache[DiskCollection.ToggleOptions(31037)] = 21;
            PluginService.addressCache[DiskCollection.ToggleOptions(31046)] = 22;
            PluginService.addressCache[DiskCollection.ToggleOptions(31053)] = 23;
            PluginService.addressCache[DiskCollection.ToggleOptions(31064)] = 24;
            PluginService.addressCache[DiskCollection.ToggleOptions(31075)] = 25;
            PluginService.addressCache[DiskCollection.ToggleOptions(31084)] = 26;
            PluginService.addressCache[DiskCollection.ToggleOptions(31095)] = 27;
            PluginService.addressCache[DiskCollection.ToggleOptions(31114)] = 28;
            PluginService.addressCache[DiskCollection.ToggleOptions(31123)] = 29;
            PluginService.addressCache[DiskCollection.ToggleOptions(31134)] = 30;
            PluginService.addressCache[DiskCollection.ToggleOptions(31149)] = 31;
            PluginService.addressCache[DiskCollection.ToggleOptions(31166)] = 32;
            PluginService.addressCache[DiskCollection.ToggleOptions(31171)] = 33;
            PluginService.addressCache[DiskCollection.ToggleOptions(31174)] = 34;
            PluginService.addressCache[DiskCollection.ToggleOptions(31177)] = 35;
            PluginService.addressCache[DiskCollection.ToggleOptions(31180)] = 36;
            PluginService.addressCache[DiskCollection.ToggleOptions(31183)] = 37;
            PluginService.addressCache[DiskCollection.ToggleOptions(31186)] = 38;
            PluginService.addressCache[DiskCollection.ToggleOptions(31189)] = 39;
            // The arguments are not in ascending order, and a few, such as this 166 and the 163
            // further down, lie far outside the range of the others. The code a key receives comes
            // from its position in this sequence, not from the size of the argument.
            PluginService.addressCache[DiskCollection.ToggleOptions(166)] = 40;
            PluginService.addressCache[DiskCollection.ToggleOptions(31192)] = 41;
            PluginService.addressCache[DiskCollection.ToggleOptions(31195)] = 42;
            PluginService.addressCache[DiskCollection.ToggleOptions(31198)] = 43;
            PluginService.addressCache[DiskCollection.ToggleOptions(31201)] = 44;
            PluginService.addressCache[DiskCollection.ToggleOptions(31204)] = 45;
            PluginService.addressCache[DiskCollection.ToggleOptions(31207)] = 46;
            PluginService.addressCache[DiskCollection.ToggleOptions(31210)] = 47;
            PluginService.addressCache[DiskCollection.ToggleOptions(31213)] = 48;
            PluginService.addressCache[DiskCollection.ToggleOptions(31216)] = 49;
            PluginService.addressCache[DiskCollection.ToggleOptions(31219)] = 50;
            PluginService.addressCache[DiskCollection.ToggleOptions(31222)] = 51;
            PluginService.addressCache[DiskCollection.ToggleOptions(31225)] = 52;
            PluginService.addressCache[DiskCollection.ToggleOptions(31228)] = 53;
            PluginService.addressCache[DiskCollection.ToggleOptions(163)] = 54;
            PluginService.addressCache[DiskCollection.ToggleOptions(31231)] = 55;
            PluginService.addressCache[DiskCollection.ToggleOptions(30680)] = 56;
            PluginService.addressCache[DiskCollection.ToggleOptions(31234)] = 57;
            PluginService.addressCache[DiskCollection.ToggleOptions(31237)] = 58;
            PluginService.addressCache[DiskCollection.ToggleOptions(31240)] = 59;
            PluginService.addressCache[DiskCollection.ToggleOptions(31263)] = 60;
            PluginService.addressCache[DiskCollection.ToggleOptions(31282)] = 61;
            PluginService.addressCache[DiskCollection.ToggleOptions(31307)] = 62;
            PluginService.addressCache[DiskCollection.ToggleOptions(31330)] = 63;
            PluginService.addressCache[DiskCollection.ToggleOptions(32036)] = 64;
            PluginService.addressCache[DiskCollection.ToggleOptions(31370)] = 65;
            PluginService.addressCache[DiskCollection.ToggleOptions(31373)] = 66;
            PluginService.addressCache[DiskCollection.ToggleOptions(30689)] = 67;
            PluginService.addressCache[DiskCollection.ToggleOptions(31376)] = 68;
            PluginService.addressCache[DiskCollection.ToggleOptions(31379)] = 69;
            PluginService.addressCache[DiskCollection.ToggleOptions(31382)] = 70;
            PluginService.addressCache[DiskCollection.ToggleOptions(31385)] = 71;
            PluginService.addressCache[DiskCollection.ToggleOptions(30698)] = 72;
            PluginService.addressCache[DiskCollection.ToggleOptions(31388)] = 73;
            PluginService.addressCache[DiskCollection.ToggleOptions(31391)] = 74;
            PluginService.addressCache[DiskCollection.ToggleOptions(31394)] = 75;
            PluginService.addressCache[DiskCollection.ToggleOptions(30686)] = 76;
            PluginService.addressCache[DiskCollection.ToggleOptions(30683)] = 77;
            PluginService.addressCache[DiskCollection.ToggleOptions(31397)] = 78;
            PluginService.addressCache[DiskCollection.ToggleOptions(31400)] = 79;
            PluginService.addressCache[DiskCollection.ToggleOptions(31403)] = 80;
            PluginService.addressCache[DiskCollection.ToggleOptions(31406)] = 81;
            PluginService.addressCache[DiskCollection.ToggleOptions(31409)] = 82;
            PluginService.addressCache[DiskCollection.ToggleOptions(31412)] = 83;
            PluginService.addressCache[DiskCollection.ToggleOptions(31415)] = 84;
            PluginService.addressCache[DiskCollection.ToggleOptions(31418)] = 85;
            PluginService.addressCache[DiskCollection.ToggleOptions(30692)] = 86;
            PluginService.addressCache[DiskCollection.ToggleOptions(31421)] = 87;
            PluginService.addressCache[DiskCollection.ToggleOptions(31424)] = 88;
            PluginService.addressCache[DiskCollection.ToggleOptions(30695)] = 89;
            PluginService.addressCache[DiskCollection.ToggleOptions(31427)] = 90;
            PluginService.addressCache[DiskCollection.ToggleOptions(31430)] = 91;
            PluginService.addressCache[DiskCollection.ToggleOptions(31449)] = 92;
            PluginService.addressCache[DiskCollection.ToggleOptions(31456)] = 93;
            PluginService.addressCache[DiskCollection.ToggleOptions(31477)] = 94;
            // This is the first of seven writes with the argument 31848, for codes 95, 97, 109,
            // 111, 112, 117 and 125. Each write overwrites the one before it. As a result, none of
            // codes 95, 97, 109, 111, 112 or 117 survives for this key.
            PluginService.addressCache[DiskCollection.ToggleOptions(31848)] = 95;
            PluginService.addressCache[DiskCollection.ToggleOptions(37822)] = 96;
            // Same argument as the write for code 95 two lines above. The stored value moves from
            // 95 to 97 and, like the writes after it, is overwritten again before the method ends.
            PluginService.addressCache[DiskCollection.ToggleOptions(31848)] = 97;
            PluginService.addressCache[DiskCollection.ToggleOptions(31861)] = 98;
            PluginService.addressCache[DiskCollection.ToggleOptions(31569)] = 99;
            PluginService.addressCache[DiskCollection.ToggleOptions(31890)] = 100;
            PluginService.addressCache[DiskCollection.ToggleOptions(31971)] = 101;
            PluginService.addressCache[DiskCollection.ToggleOptions(31768)] = 102;
            PluginService.addressCache[DiskCollection.ToggleOptions(31781)] = 103;
            PluginService.addressCache[DiskCollection.ToggleOptions(32058)] = 104;
            PluginService.addressCache[DiskCollection.ToggleOptions(31988)] = 105;
            PluginService.addressCache[DiskCollection.ToggleOptions(33082)] = 106;
            PluginService.addressCache[DiskCollection.ToggleOptions(31689)] = 107;
            PluginService.addressCache[DiskCollection.ToggleOptions(32290)] = 108;
            // Fourth write for argument 31848. It moves the stored value to 109, and two more
            // writes follow within a few lines.
            PluginService.addressCache[DiskCollection.ToggleOptions(31848)] = 109;
            PluginService.addressCache[DiskCollection.ToggleOptions(33195)] = 110;
            PluginService.addressCache[DiskCollection.ToggleOptions(31848)] = 111;
            // Sixth write for 31848, directly after the fifth for code 111. The value lands on 112
            // for now. The write for 117 and the final write for 125 still follow.
            PluginService.addressCache[DiskCollection.ToggleOptions(31848)] = 112;
            PluginService.addressCache[DiskCollection.ToggleOptions(31351)] = 113;
            PluginService.addressCache[DiskCollection.ToggleOptions(30859)] = 114;
            PluginService.addressCache[DiskCollection.ToggleOptions(31637)] = 115;
            PluginService.addressCache[DiskCollection.ToggleOptions(31915)] = 116;
            PluginService.addressCache[DiskCollection.ToggleOptions(31848)] = 117;
            PluginService.addressCache[DiskCollection.ToggleOptions(31755)] = 118;
            PluginService.addressCache[DiskCollection.ToggleOptions(32223)] = 119;
            PluginService.addressCache[DiskCollection.ToggleOptions(32079)] = 120;
            PluginService.addressCache[DiskCollection.ToggleOptions(32443)] = 121;
            PluginService.addressCache[DiskCollection.ToggleOptions(33547)] = 122;
            PluginService.addressCache[DiskCollection.ToggleOptions(31716)] = 123;
            PluginService.addressCache[DiskCollection.ToggleOptions(32368)] = 124;
            // Last write for argument 31848. Once the method returns, that key maps to 125, the
            // final value it received.
            PluginService.addressCache[DiskCollection.ToggleOptions(31848)] = 125;
            PluginService.addressCache[DiskCollection.ToggleOptions(33660)] = 126;
            PluginService.addressCache[DiskCollection.ToggleOptions(33176)] = 127;
            PluginService.addressCache[DiskCollection.ToggleOptions(31498)] = 128;
            PluginService.addressCache[DiskCollection.ToggleOptions(31519)] = 129;
            PluginService.addressCache[DiskCollection.ToggleOptions(31528)] = 130;
            PluginService.addressCache[DiskCollection.ToggleOptions(31597)] = 131;
            PluginService.addressCache[DiskCollection.ToggleOptions(31562)] = 132;
            PluginService.addressCache[DiskCollection.ToggleOptions(32548)] = 133;
            PluginService.addressCache[DiskCollection.ToggleOptions(31582)] = 134;
            PluginService.addressCache[DiskCollection.ToggleOptions(32133)] = 135;
            PluginService.addressCache[DiskCollection.ToggleOptions(32724)] = 136;
            PluginService.addressCache[DiskCollection.ToggleOptions(32241)] = 137;
            PluginService.addressCache[DiskCollection.ToggleOptions(31662)] = 138;
            PluginService.addressCache[DiskCollection.ToggleOptions(32417)] = 139;
            // Repeats argument 30957, first written with code 13, and overwrites it with 140.
            // Together with the six extra writes for 31848, this means the 224 assignments leave
            // at most 217 distinct keys. There may be fewer, because different arguments could
            // yield the same string and collide in the same way.
            PluginService.addressCache[DiskCollection.ToggleOptions(30957)] = 140;
            PluginService.addressCache[DiskCollection.ToggleOptions(32641)] = 141;
            PluginService.addressCache[DiskCollection.ToggleOptions(32090)] = 142;
            PluginService.addressCache[DiskCollection.ToggleOptions(32567)] = 143;
            PluginService.addressCache[DiskCollection.ToggleOptions(32484)] = 144;
            PluginService.addressCache[DiskCollection.ToggleOptions(32618)] = 145;
            PluginService.addressCache[DiskCollection.ToggleOptions(32697)] = 146;
            PluginService.addressCache[DiskCollection.ToggleOptions(32047)] = 147;
            PluginService.addressCache[DiskCollection.ToggleOptions(32438)] = 148;
            PluginService.addressCache[DiskCollection.ToggleOptions(31829)] = 149;
            PluginService.addressCache[DiskCollection.ToggleOptions(31800)] = 150;
            PluginService.addressCache[DiskCollection.ToggleOptions(32159)] = 151;
            PluginService.addressCache[DiskCollection.ToggleOptions(32394)] = 152;
            PluginService.addressCache[DiskCollection.ToggleOptions(32295)] = 153;
            PluginService.addressCache[DiskCollection.ToggleOptions(31942)] = 154;
            PluginService.addressCache[DiskCollection.ToggleOptions(32514)] = 155;
            PluginService.addressCache[DiskCollection.ToggleOptions(32469)] = 156;
            PluginService.addressCache[DiskCollection.ToggleOptions(32591)] = 157;
            PluginService.addressCache[DiskCollection.ToggleOptions(32011)] = 158;
            PluginService.addressCache[DiskCollection.ToggleOptions(32798)] = 159;
            PluginService.addressCache[DiskCollection.ToggleOptions(32743)] = 160;
            PluginService.addressCache[DiskCollection.ToggleOptions(32756)] = 161;
            PluginService.addressCache[DiskCollection.ToggleOptions(32822)] = 162;
            PluginService.addressCache[DiskCollection.ToggleOptions(32779)] = 163;
            PluginService.addressCache[DiskCollection.ToggleOptions(32811)] = 164;
            PluginService.addressCache[DiskCollection.ToggleOptions(32236)] = 165;
            PluginService.addressCache[DiskCollection.ToggleOptions(32835)] = 166;
            PluginService.addressCache[DiskCollection.ToggleOptions(32907)] = 167;
            PluginService.addressCache[DiskCollection.ToggleOptions(32852)] = 168;
            PluginService.addressCache[DiskCollection.ToggleOptions(32865)] = 169;
            PluginService.addressCache[DiskCollection.ToggleOptions(32888)] = 170;
            PluginService.addressCache[DiskCollection.ToggleOptions(32975)] = 171;
            PluginService.addressCache[DiskCollection.ToggleOptions(32920)] = 172;
            PluginService.addressCache[DiskCollection.ToggleOptions(32933)] = 173;
            PluginService.addressCache[DiskCollection.ToggleOptions(32956)] = 174;
            PluginService.addressCache[DiskCollection.ToggleOptions(32462)] = 175;
            PluginService.addressCache[DiskCollection.ToggleOptions(32988)] = 176;
            PluginService.addressCache[DiskCollection.ToggleOptions(33056)] = 177;
            PluginService.addressCache[DiskCollection.ToggleOptions(33001)] = 178;
            PluginService.addressCache[DiskCollection.ToggleOptions(33014)] = 179;
            PluginService.addressCache[DiskCollection.ToggleOptions(33069)] = 180;
            PluginService.addressCache[DiskCollection.ToggleOptions(33037)] = 181;
            PluginService.addressCache[DiskCollection.ToggleOptions(32680)] = 182;
            PluginService.addressCache[DiskCollection.ToggleOptions(32277)] = 183;
            PluginService.addressCache[DiskCollection.ToggleOptions(33150)] = 184;
            PluginService.addressCache[DiskCollection.ToggleOptions(33095)] = 185;
            PluginService.addressCache[DiskCollection.ToggleOptions(33108)] = 186;
            PluginService.addressCache[DiskCollection.ToggleOptions(33131)] = 187;
            PluginService.addressCache[DiskCollection.ToggleOptions(33163)] = 188;
            PluginService.addressCache[DiskCollection.ToggleOptions(32503)] = 189;
            PluginService.addressCache[DiskCollection.ToggleOptions(32373)] = 190;
            PluginService.addressCache[DiskCollection.ToggleOptions(33263)] = 191;
            PluginService.addressCache[DiskCollection.ToggleOptions(33208)] = 192;
            PluginService.addressCache[DiskCollection.ToggleOptions(33221)] = 193;
            PluginService.addressCache[DiskCollection.ToggleOptions(33287)] = 194;
            PluginService.addressCache[DiskCollection.ToggleOptions(33244)] = 195;
            PluginService.addressCache[DiskCollection.ToggleOptions(33276)] = 196;
            PluginService.addressCache[DiskCollection.ToggleOptions(32320)] = 197;
            PluginService.addressCache[DiskCollection.ToggleOptions(33300)] = 198;
            PluginService.addressCache[DiskCollection.ToggleOptions(33372)] = 199;
            PluginService.addressCache[DiskCollection.ToggleOptions(33317)] = 200;
            PluginService.addressCache[DiskCollection.ToggleOptions(33330)] = 201;
            PluginService.addressCache[DiskCollection.ToggleOptions(33353)] = 202;
            PluginService.addressCache[DiskCollection.ToggleOptions(33440)] = 203;
            PluginService.addressCache[DiskCollection.ToggleOptions(33385)] = 204;
            PluginService.addressCache[DiskCollection.ToggleOptions(33398)] = 205;
            PluginService.addressCache[DiskCollection.ToggleOptions(33421)] = 206;
            PluginService.addressCache[DiskCollection.ToggleOptions(32673)] = 207;
            PluginService.addressCache[DiskCollection.ToggleOptions(33453)] = 208;
            PluginService.addressCache[DiskCollection.ToggleOptions(33521)] = 209;
            PluginService.addressCache[DiskCollection.ToggleOptions(33466)] = 210;
            PluginService.addressCache[DiskCollection.ToggleOptions(33479)] = 211;
            PluginService.addressCache[DiskCollection.ToggleOptions(33534)] = 212;
            PluginService.addressCache[DiskCollection.ToggleOptions(33502)] = 213;
            PluginService.addressCache[DiskCollection.ToggleOptions(32535)] = 214;
            PluginService.addressCache[DiskCollection.ToggleOptions(32355)] = 215;
            PluginService.addressCache[DiskCollection.ToggleOptions(33615)] = 216;
            PluginService.addressCache[DiskCollection.ToggleOptions(33560)] = 217;
            PluginService.addressCache[DiskCollection.ToggleOptions(33573)] = 218;
            PluginService.addressCache[DiskCollection.ToggleOptions(33596)] = 219;
            PluginService.addressCache[DiskCollection.ToggleOptions(33628)] = 220;
            PluginService.addressCache[DiskCollection.ToggleOptions(32580)] = 221;
            PluginService.addressCache[DiskCollection.ToggleOptions(33641)] = 222;
            // Final assignment, giving the highest code, 223. Codes 0 through 223 are each
            // assigned once in order. Only the codes overwritten as described above are missing
            // from the finished table, along with any others lost if two arguments produce the
            // same string.
            PluginService.addressCache[DiskCollection.ToggleOptions(32662)] = 223;
        }
    }
}
