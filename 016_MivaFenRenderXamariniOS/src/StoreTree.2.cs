/*
 * Sets each new StoreTree's two integer fields to fixed starting values and builds two static
 * string-to-integer lookup tables. Each table is built by asking StubStream.ResolveQueue for one
 * string per numeric id and storing it with its position in the sequence, counting from 0 up to
 * 222. BuildServer fills generatorToken and DetachSymbol fills currentTimer from the same ids in
 * the same order. If ResolveQueue returns the same string for the same id, the two tables end with
 * equal contents but stay separate Dictionary objects. Both builders are private and static, so
 * the tables are shared by every instance and exist only once some other part of StoreTree has
 * called the builder. Each call replaces the whole table rather than adding to it.
 */
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Text;
using MivaFen.GraphicsModel;
using System.Xml.Serialization;
using MivaFen.Core.Security;
using MivaFen.FormsModel;

namespace MivaFen.Render.Xamarin.iOS
{
    partial class StoreTree : EditorHelper
    {
        /// <summary>
        /// The constructor is internal, so only code in the same assembly can create a StoreTree.
        /// The base EditorHelper constructor and any field initializers run before this body, so
        /// the two assignments below overwrite whatever values those steps gave propStoreEnabled
        /// and ResolveSolution.
        /// </summary>
        internal StoreTree()
        {
			// Every new instance starts with propStoreEnabled at 2048. This is per-instance state,
			// unlike the static tables built below, and nothing else in this file reads or changes
			// it.
			propStoreEnabled = 2048;
			// ResolveSolution starts at 256 on every instance. Neither assignment depends on the
			// other, so their order makes no difference to the result.
			ResolveSolution = 256;
        }

        /// <summary>
        /// Builds the generatorToken table. The method is private and static, so only code inside
        /// StoreTree can call it, and it uses no instance state, so it can run before any StoreTree
        /// exists. Each call allocates a fresh dictionary and makes 223 writes, calling
        /// ResolveQueue once per write, so rebuilding repeats every lookup. A second call does not
        /// merge with the first; it discards the earlier table.
        /// </summary>
        static void BuildServer()
        {
			// The field is pointed at the new, empty dictionary before any entry is added. Code
			// that reads generatorToken while this method is still running therefore sees only the
			// entries added so far, and the table is complete only once the method returns. The
			// default string comparer is used, so keys match ordinally and case-sensitively.
			generatorToken = new Dictionary<string, int>();
			// Each line asks StubStream.ResolveQueue for the string that belongs to one numeric id
			// and stores it with a running number. This first line gets 0, and each later line is
			// one higher. The indexer setter is used instead of Add, so a key that is already
			// present is overwritten rather than raising ArgumentException, and a null key would
			// throw ArgumentNullException.
			generatorToken[StubStream.ResolveQueue(30750)] = 0;
			generatorToken[StubStream.ResolveQueue(30761)] = 1;
			generatorToken[StubStream.ResolveQueue(30774)] = 2;
			generatorToken[StubStream.ResolveQueue(30791)] = 3;
			generatorToken[StubStream.ResolveQueue(30812)] = 4;
			generatorToken[StubStream.ResolveQueue(30825)] = 5;
			generatorToken[StubStream.ResolveQueue(30840)] = 6;
			generatorToken[StubStream.ResolveQueue(31614)] = 7;
			generatorToken[StubStream.ResolveQueue(30880)] = 8;
			generatorToken[StubStream.ResolveQueue(30899)] = 9;
			generatorToken[StubStream.ResolveQueue(30920)] = 10;
			generatorToken[StubStream.ResolveQueue(30937)] = 11;
			generatorToken[StubStream.ResolveQueue(30946)] = 12;
			generatorToken[StubStream.ResolveQueue(30957)] = 13;
			generatorToken[StubStream.ResolveQueue(30970)] = 14;
			generatorToken[StubStream.ResolveQueue(30983)] = 15;
			generatorToken[StubStream.ResolveQueue(30994)] = 16;
			generatorToken[StubStream.ResolveQueue(31003)] = 17;
			generatorToken[StubStream.ResolveQueue(31010)] = 18;
			generatorToken[StubStream.ResolveQueue(31017)] = 19;
			generatorToken[StubStream.ResolveQueue(31028)] = 20;
			generatorToken[StubStream.ResolveQueue(31037)] = 21;
			generatorToken[StubStream.ResolveQueue(31046)] = 22;
			generatorToken[StubStream.ResolveQueue(31053)] = 23;
			generatorToken[StubStream.ResolveQueue(31064)] = 24;
			generatorToken[StubStream.ResolveQueue(31075)] = 25;
			generatorToken[StubStream.ResolveQueue(31084)] = 26;
			generatorToken[StubStream.ResolveQueue(31095)] = 27;
			generatorToken[StubStream.ResolveQueue(31114)] = 28;
			generatorToken[StubStream.ResolveQueue(31123)] = 29;
			generatorToken[StubStream.ResolveQueue(31134)] = 30;
			generatorToken[StubStream.ResolveQueue(31149)] = 31;
			generatorToken[StubStream.ResolveQueue(31166)] = 32;
			generatorToken[StubStream.ResolveQueue(31171)] = 33;
			generatorToken[StubStream.ResolveQueue(31174)] = 34;
			generatorToken[StubStream.ResolveQueue(31177)] = 35;
			generatorToken[StubStream.ResolveQueue(31180)] = 36;
			generatorToken[StubStream.ResolveQueue(31183)] = 37;
			generatorToken[StubStream.ResolveQueue(31186)] = 38;
			generatorToken[StubStream.ResolveQueue(31189)] = 39;
			// The ids are not in ascending order, and a few, such as 166 here and 163 a little
			// further down, lie far below the rest. The stored number follows the position of the
			// line, not the id, so 40 goes to whatever string id 166 resolves to.
			generatorToken[StubStream.ResolveQueue(166)] = 40;
			generatorToken[StubStream.ResolveQueue(31192)] = 41;
			generatorToken[StubStream.ResolveQueue(31195)] = 42;
			generatorToken[StubStream.ResolveQueue(31198)] = 43;
			generatorToken[StubStream.ResolveQueue(31201)] = 44;
			generatorToken[StubStream.ResolveQueue(31204)] = 45;
			generatorToken[StubStream.ResolveQueue(31207)] = 46;
			generatorToken[StubStream.ResolveQueue(31210)] = 47;
			generatorToken[StubStream.ResolveQueue(31213)] = 48;
			generatorToken[StubStream.ResolveQueue(31216)] = 49;
			generatorToken[StubStream.ResolveQueue(31219)] = 50;
			generatorToken[StubStream.ResolveQueue(31222)] = 51;
			generatorToken[StubStream.ResolveQueue(31225)] = 52;
			generatorToken[StubStream.ResolveQueue(31228)] = 53;
			generatorToken[StubStream.ResolveQueue(163)] = 54;
			generatorToken[StubStream.ResolveQueue(31231)] = 55;
			// Ids 30680 to 30698, in steps of three, are scattered through the sequence at 56, 67,
			// 72, 76, 77, 86 and 89. This shows that a string's number depends only on where its
			// line sits. Moving a line changes the number every caller gets for that string.
			generatorToken[StubStream.ResolveQueue(30680)] = 56;
			generatorToken[StubStream.ResolveQueue(31234)] = 57;
			generatorToken[StubStream.ResolveQueue(31237)] = 58;
			generatorToken[StubStream.ResolveQueue(31240)] = 59;
			generatorToken[StubStream.ResolveQueue(31263)] = 60;
			generatorToken[StubStream.ResolveQueue(31282)] = 61;
			generatorToken[StubStream.ResolveQueue(31307)] = 62;
			generatorToken[StubStream.ResolveQueue(31330)] = 63;
			generatorToken[StubStream.ResolveQueue(32036)] = 64;
			generatorToken[StubStream.ResolveQueue(31370)] = 65;
			generatorToken[StubStream.ResolveQueue(31373)] = 66;
			generatorToken[StubStream.ResolveQueue(30689)] = 67;
			generatorToken[StubStream.ResolveQueue(31376)] = 68;
			generatorToken[StubStream.ResolveQueue(31379)] = 69;
			generatorToken[StubStream.ResolveQueue(31382)] = 70;
			generatorToken[StubStream.ResolveQueue(31385)] = 71;
			generatorToken[StubStream.ResolveQueue(30698)] = 72;
			generatorToken[StubStream.ResolveQueue(31388)] = 73;
			generatorToken[StubStream.ResolveQueue(31391)] = 74;
			generatorToken[StubStream.ResolveQueue(31394)] = 75;
			generatorToken[StubStream.ResolveQueue(30686)] = 76;
			generatorToken[StubStream.ResolveQueue(30683)] = 77;
			generatorToken[StubStream.ResolveQueue(31397)] = 78;
			generatorToken[StubStream.ResolveQueue(31400)] = 79;
			generatorToken[StubStream.ResolveQueue(31403)] = 80;
			generatorToken[StubStream.ResolveQueue(31406)] = 81;
			generatorToken[StubStream.ResolveQueue(31409)] = 82;
			generatorToken[StubStream.ResolveQueue(31412)] = 83;
			generatorToken[StubStream.ResolveQueue(31415)] = 84;
			generatorToken[StubStream.ResolveQueue(31418)] = 85;
			generatorToken[StubStream.ResolveQueue(30692)] = 86;
			generatorToken[StubStream.ResolveQueue(31421)] = 87;
			generatorToken[StubStream.ResolveQueue(31424)] = 88;
			generatorToken[StubStream.ResolveQueue(30695)] = 89;
			generatorToken[StubStream.ResolveQueue(31427)] = 90;
			generatorToken[StubStream.ResolveQueue(31430)] = 91;
			generatorToken[StubStream.ResolveQueue(31449)] = 92;
			generatorToken[StubStream.ResolveQueue(31456)] = 93;
			generatorToken[StubStream.ResolveQueue(31477)] = 94;
			// Id 31848 is used again for 97, 109, 111, 112, 117 and 125. If ResolveQueue returns
			// the same string each time, each write replaces the one before it. When the method
			// ends, that key holds 125, and no key holds 95, 97, 109, 111, 112 or 117.
			generatorToken[StubStream.ResolveQueue(31848)] = 95;
			// Id 37822 is the only id above 34000 in this sequence. No later line reuses it, so
			// the value 96 stays with its string.
			generatorToken[StubStream.ResolveQueue(37822)] = 96;
			generatorToken[StubStream.ResolveQueue(31848)] = 97;
			generatorToken[StubStream.ResolveQueue(31861)] = 98;
			generatorToken[StubStream.ResolveQueue(31569)] = 99;
			generatorToken[StubStream.ResolveQueue(31890)] = 100;
			generatorToken[StubStream.ResolveQueue(31971)] = 101;
			generatorToken[StubStream.ResolveQueue(31768)] = 102;
			generatorToken[StubStream.ResolveQueue(31781)] = 103;
			generatorToken[StubStream.ResolveQueue(32058)] = 104;
			generatorToken[StubStream.ResolveQueue(31988)] = 105;
			generatorToken[StubStream.ResolveQueue(33082)] = 106;
			generatorToken[StubStream.ResolveQueue(31689)] = 107;
			generatorToken[StubStream.ResolveQueue(32290)] = 108;
			generatorToken[StubStream.ResolveQueue(31848)] = 109;
			generatorToken[StubStream.ResolveQueue(33195)] = 110;
			generatorToken[StubStream.ResolveQueue(31848)] = 111;
			generatorToken[StubStream.ResolveQueue(31848)] = 112;
			generatorToken[StubStream.ResolveQueue(31351)] = 113;
			generatorToken[StubStream.ResolveQueue(30859)] = 114;
			generatorToken[StubStream.ResolveQueue(31637)] = 115;
			generatorToken[StubStream.ResolveQueue(31915)] = 116;
			generatorToken[StubStream.ResolveQueue(31848)] = 117;
			generatorToken[StubStream.ResolveQueue(31755)] = 118;
			generatorToken[StubStream.ResolveQueue(32223)] = 119;
			generatorToken[StubStream.ResolveQueue(32079)] = 120;
			generatorToken[StubStream.ResolveQueue(32443)] = 121;
			generatorToken[StubStream.ResolveQueue(33547)] = 122;
			generatorToken[StubStream.ResolveQueue(31716)] = 123;
			generatorToken[StubStream.ResolveQueue(32368)] = 124;
			// This is the last of the seven writes for id 31848. Its value, 125, is therefore the
			// one a lookup of that string returns after the method ends.
			generatorToken[StubStream.ResolveQueue(31848)] = 125;
			generatorToken[StubStream.ResolveQueue(33660)] = 126;
			generatorToken[StubStream.ResolveQueue(33176)] = 127;
			generatorToken[StubStream.ResolveQueue(31498)] = 128;
			generatorToken[StubStream.ResolveQueue(31519)] = 129;
			generatorToken[StubStream.ResolveQueue(31528)] = 130;
			generatorToken[StubStream.ResolveQueue(31597)] = 131;
			generatorToken[StubStream.ResolveQueue(31562)] = 132;
			generatorToken[StubStream.ResolveQueue(32548)] = 133;
			generatorToken[StubStream.ResolveQueue(31582)] = 134;
			generatorToken[StubStream.ResolveQueue(32133)] = 135;
			generatorToken[StubStream.ResolveQueue(32724)] = 136;
			generatorToken[StubStream.ResolveQueue(32241)] = 137;
			generatorToken[StubStream.ResolveQueue(31662)] = 138;
			generatorToken[StubStream.ResolveQueue(32417)] = 139;
			// Id 30957 was already used near the top for 13. Given the same resolved string, this
			// later write wins, so the key ends at 140 and the value 13 has no key. Counting this
			// repeat and the six repeats of 31848, the 223 writes leave at most 216 entries.
			generatorToken[StubStream.ResolveQueue(30957)] = 140;
			generatorToken[StubStream.ResolveQueue(32641)] = 141;
			generatorToken[StubStream.ResolveQueue(32090)] = 142;
			generatorToken[StubStream.ResolveQueue(32567)] = 143;
			generatorToken[StubStream.ResolveQueue(32484)] = 144;
			generatorToken[StubStream.ResolveQueue(32618)] = 145;
			generatorToken[StubStream.ResolveQueue(32697)] = 146;
			generatorToken[StubStream.ResolveQueue(32047)] = 147;
			generatorToken[StubStream.ResolveQueue(32438)] = 148;
			generatorToken[StubStream.ResolveQueue(31829)] = 149;
			generatorToken[StubStream.ResolveQueue(31800)] = 150;
			generatorToken[StubStream.ResolveQueue(32159)] = 151;
			generatorToken[StubStream.ResolveQueue(32394)] = 152;
			generatorToken[StubStream.ResolveQueue(32295)] = 153;
			generatorToken[StubStream.ResolveQueue(31942)] = 154;
			generatorToken[StubStream.ResolveQueue(32514)] = 155;
			generatorToken[StubStream.ResolveQueue(32469)] = 156;
			generatorToken[StubStream.ResolveQueue(32591)] = 157;
			generatorToken[StubStream.ResolveQueue(32011)] = 158;
			generatorToken[StubStream.ResolveQueue(32798)] = 159;
			generatorToken[StubStream.ResolveQueue(32743)] = 160;
			generatorToken[StubStream.ResolveQueue(32756)] = 161;
			generatorToken[StubStream.ResolveQueue(32822)] = 162;
			generatorToken[StubStream.ResolveQueue(32779)] = 163;
			generatorToken[StubStream.ResolveQueue(32811)] = 164;
			generatorToken[StubStream.ResolveQueue(32236)] = 165;
			generatorToken[StubStream.ResolveQueue(32835)] = 166;
			generatorToken[StubStream.ResolveQueue(32907)] = 167;
			generatorToken[StubStream.ResolveQueue(32852)] = 168;
			generatorToken[StubStream.ResolveQueue(32865)] = 169;
			generatorToken[StubStream.ResolveQueue(32888)] = 170;
			generatorToken[StubStream.ResolveQueue(32975)] = 171;
			generatorToken[StubStream.ResolveQueue(32920)] = 172;
			generatorToken[StubStream.ResolveQueue(32933)] = 173;
			generatorToken[StubStream.ResolveQueue(32956)] = 174;
			// Numbering keeps climbing by one per line whether or not an id was seen before, so a
			// repeated id still uses up a number. That is why the values do not form a gap-free
			// range.
			generatorToken[StubStream.ResolveQueue(32462)] = 175;
			generatorToken[StubStream.ResolveQueue(32988)] = 176;
			generatorToken[StubStream.ResolveQueue(33056)] = 177;
			generatorToken[StubStream.ResolveQueue(33001)] = 178;
			generatorToken[StubStream.ResolveQueue(33014)] = 179;
			generatorToken[StubStream.ResolveQueue(33069)] = 180;
			generatorToken[StubStream.ResolveQueue(33037)] = 181;
			generatorToken[StubStream.ResolveQueue(32680)] = 182;
			generatorToken[StubStream.ResolveQueue(32277)] = 183;
			generatorToken[StubStream.ResolveQueue(33150)] = 184;
			generatorToken[StubStream.ResolveQueue(33095)] = 185;
			generatorToken[StubStream.ResolveQueue(33108)] = 186;
			generatorToken[StubStream.ResolveQueue(33131)] = 187;
			generatorToken[StubStream.ResolveQueue(33163)] = 188;
			generatorToken[StubStream.ResolveQueue(32503)] = 189;
			generatorToken[StubStream.ResolveQueue(32373)] = 190;
			generatorToken[StubStream.ResolveQueue(33263)] = 191;
			generatorToken[StubStream.ResolveQueue(33208)] = 192;
			generatorToken[StubStream.ResolveQueue(33221)] = 193;
			generatorToken[StubStream.ResolveQueue(33287)] = 194;
			generatorToken[StubStream.ResolveQueue(33244)] = 195;
			generatorToken[StubStream.ResolveQueue(33276)] = 196;
			generatorToken[StubStream.ResolveQueue(32320)] = 197;
			generatorToken[StubStream.ResolveQueue(33300)] = 198;
			generatorToken[StubStream.ResolveQueue(33372)] = 199;
			generatorToken[StubStream.ResolveQueue(33317)] = 200;
			generatorToken[StubStream.ResolveQueue(33330)] = 201;
			generatorToken[StubStream.ResolveQueue(33353)] = 202;
			generatorToken[StubStream.ResolveQueue(33440)] = 203;
			generatorToken[StubStream.ResolveQueue(33385)] = 204;
			generatorToken[StubStream.ResolveQueue(33398)] = 205;
			generatorToken[StubStream.ResolveQueue(33421)] = 206;
			generatorToken[StubStream.ResolveQueue(32673)] = 207;
			generatorToken[StubStream.ResolveQueue(33453)] = 208;
			generatorToken[StubStream.ResolveQueue(33521)] = 209;
			generatorToken[StubStream.ResolveQueue(33466)] = 210;
			generatorToken[StubStream.ResolveQueue(33479)] = 211;
			generatorToken[StubStream.ResolveQueue(33534)] = 212;
			generatorToken[StubStream.ResolveQueue(33502)] = 213;
			generatorToken[StubStream.ResolveQueue(32535)] = 214;
			generatorToken[StubStream.ResolveQueue(32355)] = 215;
			generatorToken[StubStream.ResolveQueue(33615)] = 216;
			generatorToken[StubStream.ResolveQueue(33560)] = 217;
			generatorToken[StubStream.ResolveQueue(33573)] = 218;
			generatorToken[StubStream.ResolveQueue(33596)] = 219;
			generatorToken[StubStream.ResolveQueue(33628)] = 220;
			generatorToken[StubStream.ResolveQueue(32580)] = 221;
			// The final write gives 222, the highest value in the table. Because of the repeated
			// ids, Count is at most 216, so the values are not the dense range 0 to Count-1, and
			// Count cannot be used as the largest value plus one.
			generatorToken[StubStream.ResolveQueue(33641)] = 222;
        }

        /// <summary>
        /// Builds currentTimer from exactly the same ids in exactly the same order as BuildServer.
        /// If ResolveQueue returns the same string for the same id, both tables end with equal keys
        /// and values. They are separate Dictionary objects, so a later change to one does not
        /// appear in the other, and either method can be called without the other.
        /// </summary>
        static void DetachSymbol()
        {
			// As with generatorToken, the static field is switched to the new, empty dictionary
			// before any entry is written, so a read during the fill sees a partial table. Code
			// still holding the previous dictionary keeps its old contents, because that object is
			// replaced, not cleared.
			currentTimer = new Dictionary<string, int>();
			// The string for id 30750 gets 0 here, the same as in BuildServer, and every line
			// after it is one higher. The two methods stay in step only while their id lists match
			// line for line, so an edit to one list has to be made to the other as well.
			currentTimer[StubStream.ResolveQueue(30750)] = 0;
			currentTimer[StubStream.ResolveQueue(30761)] = 1;
			currentTimer[StubStream.ResolveQueue(30774)] = 2;
			currentTimer[StubStream.ResolveQueue(30791)] = 3;
			currentTimer[StubStream.ResolveQueue(30812)] = 4;
			currentTimer[StubStream.ResolveQueue(30825)] = 5;
			currentTimer[StubStream.ResolveQueue(30840)] = 6;
			currentTimer[StubStream.ResolveQueue(31614)] = 7;
			currentTimer[StubStream.ResolveQueue(30880)] = 8;
			currentTimer[StubStream.ResolveQueue(30899)] = 9;
			currentTimer[StubStream.ResolveQueue(30920)] = 10;
			currentTimer[StubStream.ResolveQueue(30937)] = 11;
			currentTimer[StubStream.ResolveQueue(30946)] = 12;
			currentTimer[StubStream.ResolveQueue(30957)] = 13;
			currentTimer[StubStream.ResolveQueue(30970)] = 14;
			currentTimer[StubStream.ResolveQueue(30983)] = 15;
			currentTimer[StubStream.ResolveQueue(30994)] = 16;
			currentTimer[StubStream.ResolveQueue(31003)] = 17;
			currentTimer[StubStream.ResolveQueue(31010)] = 18;
			currentTimer[StubStream.ResolveQueue(31017)] = 19;
			currentTimer[StubStream.ResolveQueue(31028)] = 20;
			currentTimer[StubStream.ResolveQueue(31037)] = 21;
			currentTimer[StubStream.ResolveQueue(31046)] = 22;
			currentTimer[StubStream.ResolveQueue(31053)] = 23;
			currentTimer[StubStream.ResolveQueue(31064)] = 24;
			currentTimer[StubStream.ResolveQueue(31075)] = 25;
			currentTimer[StubStream.ResolveQueue(31084)] = 26;
			currentTimer[StubStream.ResolveQueue(31095)] = 27;
			currentTimer[StubStream.ResolveQueue(31114)] = 28;
			currentTimer[StubStream.ResolveQueue(31123)] = 29;
			currentTimer[StubStream.ResolveQueue(31134)] = 30;
			currentTimer[StubStream.ResolveQueue(31149)] = 31;
			currentTimer[StubStream.ResolveQueue(31166)] = 32;
			currentTimer[StubStream.ResolveQueue(31171)] = 33;
			currentTimer[StubStream.ResolveQueue(31174)] = 34;
			currentTimer[StubStream.ResolveQueue(31177)] = 35;
			currentTimer[StubStream.ResolveQueue(31180)] = 36;
			currentTimer[StubStream.ResolveQueue(31183)] = 37;
			currentTimer[StubStream.ResolveQueue(31186)] = 38;
			currentTimer[StubStream.ResolveQueue(31189)] = 39;
			// Id 166 again gets 40, matching generatorToken. The number comes from the line's
			// position, so it matches only because both lists place this id at the same point.
			currentTimer[StubStream.ResolveQueue(166)] = 40;
			currentTimer[StubStream.ResolveQueue(31192)] = 41;
			currentTimer[StubStream.ResolveQueue(31195)] = 42;
			currentTimer[StubStream.ResolveQueue(31198)] = 43;
			currentTimer[StubStream.ResolveQueue(31201)] = 44;
			currentTimer[StubStream.ResolveQueue(31204)] = 45;
			currentTimer[StubStream.ResolveQueue(31207)] = 46;
			currentTimer[StubStream.ResolveQueue(31210)] = 47;
			currentTimer[StubStream.ResolveQueue(31213)] = 48;
			currentTimer[StubStream.ResolveQueue(31216)] = 49;
			currentTimer[StubStream.ResolveQueue(31219)] = 50;
			currentTimer[StubStream.ResolveQueue(31222)] = 51;
			currentTimer[StubStream.ResolveQueue(31225)] = 52;
			currentTimer[StubStream.ResolveQueue(31228)] = 53;
			currentTimer[StubStream.ResolveQueue(163)] = 54;
			currentTimer[StubStream.ResolveQueue(31231)] = 55;
			currentTimer[StubStream.ResolveQueue(30680)] = 56;
			currentTimer[StubStream.ResolveQueue(31234)] = 57;
			currentTimer[StubStream.ResolveQueue(31237)] = 58;
			currentTimer[StubStream.ResolveQueue(31240)] = 59;
			currentTimer[StubStream.ResolveQueue(31263)] = 60;
			currentTimer[StubStream.ResolveQueue(31282)] = 61;
			currentTimer[StubStream.ResolveQueue(31307)] = 62;
			currentTimer[StubStream.ResolveQueue(31330)] = 63;
			currentTimer[StubStream.ResolveQueue(32036)] = 64;
			currentTimer[StubStream.ResolveQueue(31370)] = 65;
			currentTimer[StubStream.ResolveQueue(31373)] = 66;
			currentTimer[StubStream.ResolveQueue(30689)] = 67;
			currentTimer[StubStream.ResolveQueue(31376)] = 68;
			currentTimer[StubStream.ResolveQueue(31379)] = 69;
			currentTimer[StubStream.ResolveQueue(31382)] = 70;
			currentTimer[StubStream.ResolveQueue(31385)] = 71;
			currentTimer[StubStream.ResolveQueue(30698)] = 72;
			currentTimer[StubStream.ResolveQueue(31388)] = 73;
			currentTimer[StubStream.ResolveQueue(31391)] = 74;
			currentTimer[StubStream.ResolveQueue(31394)] = 75;
			currentTimer[StubStream.ResolveQueue(30686)] = 76;
			currentTimer[StubStream.ResolveQueue(30683)] = 77;
			currentTimer[StubStream.ResolveQueue(31397)] = 78;
			currentTimer[StubStream.ResolveQueue(31400)] = 79;
			currentTimer[StubStream.ResolveQueue(31403)] = 80;
			currentTimer[StubStream.ResolveQueue(31406)] = 81;
			currentTimer[StubStream.ResolveQueue(31409)] = 82;
			currentTimer[StubStream.ResolveQueue(31412)] = 83;
			currentTimer[StubStream.ResolveQueue(31415)] = 84;
			currentTimer[StubStream.ResolveQueue(31418)] = 85;
			currentTimer[StubStream.ResolveQueue(30692)] = 86;
			currentTimer[StubStream.ResolveQueue(31421)] = 87;
			currentTimer[StubStream.ResolveQueue(31424)] = 88;
			currentTimer[StubStream.ResolveQueue(30695)] = 89;
			currentTimer[StubStream.ResolveQueue(31427)] = 90;
			currentTimer[StubStream.ResolveQueue(31430)] = 91;
			currentTimer[StubStream.ResolveQueue(31449)] = 92;
			currentTimer[StubStream.ResolveQueue(31456)] = 93;
			currentTimer[StubStream.ResolveQueue(31477)] = 94;
			// The same overwrite pattern as in BuildServer: the string for 31848 is written seven
			// times in this method and keeps 125, the value from its last write, while 95 is left
			// without a key.
			currentTimer[StubStream.ResolveQueue(31848)] = 95;
			// Id 37822 keeps 96 here, as in the other table, since no later line in this method
			// writes the same id.
			currentTimer[StubStream.ResolveQueue(37822)] = 96;
			currentTimer[StubStream.ResolveQueue(31848)] = 97;
			currentTimer[StubStream.ResolveQueue(31861)] = 98;
			currentTimer[StubStream.ResolveQueue(31569)] = 99;
			currentTimer[StubStream.ResolveQueue(31890)] = 100;
			currentTimer[StubStream.ResolveQueue(31971)] = 101;
			currentTimer[StubStream.ResolveQueue(31768)] = 102;
			currentTimer[StubStream.ResolveQueue(31781)] = 103;
			currentTimer[StubStream.ResolveQueue(32058)] = 104;
			currentTimer[StubStream.ResolveQueue(31988)] = 105;
			currentTimer[StubStream.ResolveQueue(33082)] = 106;
			currentTimer[StubStream.ResolveQueue(31689)] = 107;
			currentTimer[StubStream.ResolveQueue(32290)] = 108;
			currentTimer[StubStream.ResolveQueue(31848)] = 109;
			currentTimer[StubStream.ResolveQueue(33195)] = 110;
			currentTimer[StubStream.ResolveQueue(31848)] = 111;
			currentTimer[StubStream.ResolveQueue(31848)] = 112;
			currentTimer[StubStream.ResolveQueue(31351)] = 113;
			currentTimer[StubStream.ResolveQueue(30859)] = 114;
			currentTimer[StubStream.ResolveQueue(31637)] = 115;
			currentTimer[StubStream.ResolveQueue(31915)] = 116;
			currentTimer[StubStream.ResolveQueue(31848)] = 117;
			currentTimer[StubStream.ResolveQueue(31755)] = 118;
			currentTimer[StubStream.ResolveQueue(32223)] = 119;
			currentTimer[StubStream.ResolveQueue(32079)] = 120;
			currentTimer[StubStream.ResolveQueue(32443)] = 121;
			currentTimer[StubStream.ResolveQueue(33547)] = 122;
			currentTimer[StubStream.ResolveQueue(31716)] = 123;
			currentTimer[StubStream.ResolveQueue(32368)] = 124;
			currentTimer[StubStream.ResolveQueue(31848)] = 125;
			currentTimer[StubStream.ResolveQueue(33660)] = 126;
			currentTimer[StubStream.ResolveQueue(33176)] = 127;
			currentTimer[StubStream.ResolveQueue(31498)] = 128;
			currentTimer[StubStream.ResolveQueue(31519)] = 129;
			currentTimer[StubStream.ResolveQueue(31528)] = 130;
			currentTimer[StubStream.ResolveQueue(31597)] = 131;
			currentTimer[StubStream.ResolveQueue(31562)] = 132;
			currentTimer[StubStream.ResolveQueue(32548)] = 133;
			currentTimer[StubStream.ResolveQueue(31582)] = 134;
			currentTimer[StubStream.ResolveQueue(32133)] = 135;
			currentTimer[StubStream.ResolveQueue(32724)] = 136;
			currentTimer[StubStream.ResolveQueue(32241)] = 137;
			currentTimer[StubStream.ResolveQueue(31662)] = 138;
			currentTimer[StubStream.ResolveQueue(32417)] = 139;
			// This repeat of id 30957 replaces the 13 written near the top of this method. The key
			// ends at 140, matching the other table.
			currentTimer[StubStream.ResolveQueue(30957)] = 140;
			currentTimer[StubStream.ResolveQueue(32641)] = 141;
			currentTimer[StubStream.ResolveQueue(32090)] = 142;
			currentTimer[StubStream.ResolveQueue(32567)] = 143;
			currentTimer[StubStream.ResolveQueue(32484)] = 144;
			currentTimer[StubStream.ResolveQueue(32618)] = 145;
			currentTimer[StubStream.ResolveQueue(32697)] = 146;
			currentTimer[StubStream.ResolveQueue(32047)] = 147;
			currentTimer[StubStream.ResolveQueue(32438)] = 148;
			currentTimer[StubStream.ResolveQueue(31829)] = 149;
			currentTimer[StubStream.ResolveQueue(31800)] = 150;
			currentTimer[StubStream.ResolveQueue(32159)] = 151;
			currentTimer[StubStream.ResolveQueue(32394)] = 152;
			currentTimer[StubStream.ResolveQueue(32295)] = 153;
			currentTimer[StubStream.ResolveQueue(31942)] = 154;
			currentTimer[StubStream.ResolveQueue(32514)] = 155;
			currentTimer[StubStream.ResolveQueue(32469)] = 156;
			currentTimer[StubStream.ResolveQueue(32591)] = 157;
			currentTimer[StubStream.ResolveQueue(32011)] = 158;
			currentTimer[StubStream.ResolveQueue(32798)] = 159;
			currentTimer[StubStream.ResolveQueue(32743)] = 160;
			currentTimer[StubStream.ResolveQueue(32756)] = 161;
			currentTimer[StubStream.ResolveQueue(32822)] = 162;
			currentTimer[StubStream.ResolveQueue(32779)] = 163;
			currentTimer[StubStream.ResolveQueue(32811)] = 164;
			currentTimer[StubStream.ResolveQueue(32236)] = 165;
			currentTimer[StubStream.ResolveQueue(32835)] = 166;
			currentTimer[StubStream.ResolveQueue(32907)] = 167;
			currentTimer[StubStream.ResolveQueue(32852)] = 168;
			currentTimer[StubStream.ResolveQueue(32865)] = 169;
			currentTimer[StubStream.ResolveQueue(32888)] = 170;
			currentTimer[StubStream.ResolveQueue(32975)] = 171;
			currentTimer[StubStream.ResolveQueue(32920)] = 172;
			currentTimer[StubStream.ResolveQueue(32933)] = 173;
			currentTimer[StubStream.ResolveQueue(32956)] = 174;
			currentTimer[StubStream.ResolveQueue(32462)] = 175;
			currentTimer[StubStream.ResolveQueue(32988)] = 176;
			currentTimer[StubStream.ResolveQueue(33056)] = 177;
			currentTimer[StubStream.ResolveQueue(33001)] = 178;
			currentTimer[StubStream.ResolveQueue(33014)] = 179;
			currentTimer[StubStream.ResolveQueue(33069)] = 180;
			currentTimer[StubStream.ResolveQueue(33037)] = 181;
			currentTimer[StubStream.ResolveQueue(32680)] = 182;
			currentTimer[StubStream.ResolveQueue(32277)] = 183;
			currentTimer[StubStream.ResolveQueue(33150)] = 184;
			currentTimer[StubStream.ResolveQueue(33095)] = 185;
			currentTimer[StubStream.ResolveQueue(33108)] = 186;
			currentTimer[StubStream.ResolveQueue(33131)] = 187;
			currentTimer[StubStream.ResolveQueue(33163)] = 188;
			currentTimer[StubStream.ResolveQueue(32503)] = 189;
			currentTimer[StubStream.ResolveQueue(32373)] = 190;
			currentTimer[StubStream.ResolveQueue(33263)] = 191;
			currentTimer[StubStream.ResolveQueue(33208)] = 192;
			currentTimer[StubStream.ResolveQueue(33221)] = 193;
			currentTimer[StubStream.ResolveQueue(33287)] = 194;
			currentTimer[StubStream.ResolveQueue(33244)] = 195;
			currentTimer[StubStream.ResolveQueue(33276)] = 196;
			currentTimer[StubStream.ResolveQueue(32320)] = 197;
			currentTimer[StubStream.ResolveQueue(33300)] = 198;
			currentTimer[StubStream.ResolveQueue(33372)] = 199;
			currentTimer[StubStream.ResolveQueue(33317)] = 200;
			currentTimer[StubStream.ResolveQueue(33330)] = 201;
			currentTimer[StubStream.ResolveQueue(33353)] = 202;
			currentTimer[StubStream.ResolveQueue(33440)] = 203;
			currentTimer[StubStream.ResolveQueue(33385)] = 204;
			currentTimer[StubStream.ResolveQueue(33398)] = 205;
			currentTimer[StubStream.ResolveQueue(33421)] = 206;
			currentTimer[StubStream.ResolveQueue(32673)] = 207;
			currentTimer[StubStream.ResolveQueue(33453)] = 208;
			currentTimer[StubStream.ResolveQueue(33521)] = 209;
			currentTimer[StubStream.ResolveQueue(33466)] = 210;
			currentTimer[StubStream.ResolveQueue(33479)] = 211;
			currentTimer[StubStream.ResolveQueue(33534)] = 212;
			currentTimer[StubStream.ResolveQueue(33502)] = 213;
			currentTimer[StubStream.ResolveQueue(32535)] = 214;
			currentTimer[StubStream.ResolveQueue(32355)] = 215;
			currentTimer[StubStream.ResolveQueue(33615)] = 216;
			currentTimer[StubStream.ResolveQueue(33560)] = 217;
			currentTimer[StubStream.ResolveQueue(33573)] = 218;
			currentTimer[StubStream.ResolveQueue(33596)] = 219;
			currentTimer[StubStream.ResolveQueue(33628)] = 220;
			currentTimer[StubStream.ResolveQueue(32580)] = 221;
			// The last write gives 222, matching the final line of BuildServer. Once this method
			// returns, currentTimer is complete, with at most 216 entries.
			currentTimer[StubStream.ResolveQueue(33641)] = 222;
        }
    }
}
