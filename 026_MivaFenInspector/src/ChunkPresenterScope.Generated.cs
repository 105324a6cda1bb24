/*
 * Fills a static lookup table that maps String keys to Int32 values, all inside the single static
 * method LoadOptions. Each key comes from ImageOptionsAspectDesigner.BuildDomain and each value
 * from PaneScopeAspectDesigner.HideSolution, both called with integer arguments written into the
 * code, so what the table holds depends entirely on what those two methods return. The method
 * first points the handlerHandle field at a new Dictionary and then writes 223 pairs through the
 * indexer, where a later write to an existing key replaces the earlier value. Code that reads
 * handlerHandle sees these pairs only after LoadOptions has run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    partial class FunctionScope : ReferenceCollection
    {
        #region --- Static methods

        /// <summary>
        /// Static and, with no access modifier, private, so only code inside FunctionScope can call
        /// it. It takes no input and returns nothing. Its whole effect is the new dictionary left
        /// in handlerHandle. Each call rebuilds the table from scratch and makes up to 223
        /// BuildDomain calls and 223 HideSolution calls, one of each per line below. Calling it a
        /// second time repeats all of that work. Entries that other code added to the previous
        /// dictionary are not carried over.
        /// </summary>
        static void LoadOptions()
        {
            // The field is pointed at the new, empty dictionary before any entry is added. If a
            // BuildDomain or HideSolution call below throws, handlerHandle is left holding a
            // partly filled table with only the pairs written before the failing line, and the
            // previous dictionary is already dropped from the field. Code that kept its own
            // reference to the old dictionary still sees the old contents, since only the field is
            // reassigned. No comparer is passed, so keys match by the default String equality,
            // which is ordinal and case-sensitive. With no initial capacity, the dictionary grows
            // several times as entries arrive.
            handlerHandle = new Dictionary<String, Int32>();
            // Each line works in a fixed order, as C# requires for an indexer assignment. It reads
            // the dictionary reference, calls BuildDomain for the key, calls HideSolution for the
            // value, and only then stores the pair. If BuildDomain returns null, the Dictionary
            // indexer throws ArgumentNullException and the remaining lines never run. For example,
            // this line stores the string returned by BuildDomain(34333) as a key whose value is
            // the integer returned by HideSolution(95809).
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34333)] = PaneScopeAspectDesigner.HideSolution(95809);
            // The HideSolution argument grows by exactly 4 from each line to the next, here from
            // 95809 to 95813. It keeps that step down to 96697 on the final line, and (96697 -
            // 95809) / 4 + 1 = 223, which is one value per assignment. The BuildDomain arguments
            // follow no such regular step.
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34344)] = PaneScopeAspectDesigner.HideSolution(95813);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34357)] = PaneScopeAspectDesigner.HideSolution(95817);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34374)] = PaneScopeAspectDesigner.HideSolution(95821);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34395)] = PaneScopeAspectDesigner.HideSolution(95825);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34408)] = PaneScopeAspectDesigner.HideSolution(95829);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34423)] = PaneScopeAspectDesigner.HideSolution(95833);
            // The key arguments rise steadily over the lines above, from 34333 to 34423, but this
            // one, 35197, breaks that run before the next line drops back to 34463. Dictionary
            // lookups do not depend on insertion order. For distinct keys, the sequence of these
            // lines only decides which calls happen first, not what a later lookup returns.
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35197)] = PaneScopeAspectDesigner.HideSolution(95837);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34463)] = PaneScopeAspectDesigner.HideSolution(95841);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34482)] = PaneScopeAspectDesigner.HideSolution(95845);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34503)] = PaneScopeAspectDesigner.HideSolution(95849);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34520)] = PaneScopeAspectDesigner.HideSolution(95853);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34529)] = PaneScopeAspectDesigner.HideSolution(95857);
            // The key from BuildDomain(34540) is first written here, with the value from
            // HideSolution(95861). The same argument appears again much further down. If
            // BuildDomain yields the same string both times, that later write replaces this value,
            // and lookups return the later one.
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34540)] = PaneScopeAspectDesigner.HideSolution(95861);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34553)] = PaneScopeAspectDesigner.HideSolution(95865);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34566)] = PaneScopeAspectDesigner.HideSolution(95869);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34577)] = PaneScopeAspectDesigner.HideSolution(95873);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34586)] = PaneScopeAspectDesigner.HideSolution(95877);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34593)] = PaneScopeAspectDesigner.HideSolution(95881);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34600)] = PaneScopeAspectDesigner.HideSolution(95885);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34611)] = PaneScopeAspectDesigner.HideSolution(95889);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34620)] = PaneScopeAspectDesigner.HideSolution(95893);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34629)] = PaneScopeAspectDesigner.HideSolution(95897);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34636)] = PaneScopeAspectDesigner.HideSolution(95901);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34647)] = PaneScopeAspectDesigner.HideSolution(95905);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34658)] = PaneScopeAspectDesigner.HideSolution(95909);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34667)] = PaneScopeAspectDesigner.HideSolution(95913);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34678)] = PaneScopeAspectDesigner.HideSolution(95917);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34697)] = PaneScopeAspectDesigner.HideSolution(95921);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34706)] = PaneScopeAspectDesigner.HideSolution(95925);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34717)] = PaneScopeAspectDesigner.HideSolution(95929);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34732)] = PaneScopeAspectDesigner.HideSolution(95933);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34749)] = PaneScopeAspectDesigner.HideSolution(95937);
            // BuildDomain(1308), and the 1311 and 1314 arguments further down, lie far below the
            // 34333 to 37243 range that most key arguments fall in. The code handles them exactly
            // like the rest, and each still produces one key through the same call.
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(1308)] = PaneScopeAspectDesigner.HideSolution(95941);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(13887)] = PaneScopeAspectDesigner.HideSolution(95945);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34754)] = PaneScopeAspectDesigner.HideSolution(95949);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34757)] = PaneScopeAspectDesigner.HideSolution(95953);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34760)] = PaneScopeAspectDesigner.HideSolution(95957);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(19541)] = PaneScopeAspectDesigner.HideSolution(95961);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34763)] = PaneScopeAspectDesigner.HideSolution(95965);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34766)] = PaneScopeAspectDesigner.HideSolution(95969);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34769)] = PaneScopeAspectDesigner.HideSolution(95973);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34772)] = PaneScopeAspectDesigner.HideSolution(95977);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34775)] = PaneScopeAspectDesigner.HideSolution(95981);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34778)] = PaneScopeAspectDesigner.HideSolution(95985);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34781)] = PaneScopeAspectDesigner.HideSolution(95989);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34784)] = PaneScopeAspectDesigner.HideSolution(95993);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34787)] = PaneScopeAspectDesigner.HideSolution(95997);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34790)] = PaneScopeAspectDesigner.HideSolution(96001);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34793)] = PaneScopeAspectDesigner.HideSolution(96005);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34796)] = PaneScopeAspectDesigner.HideSolution(96009);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34799)] = PaneScopeAspectDesigner.HideSolution(96013);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34802)] = PaneScopeAspectDesigner.HideSolution(96017);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(21645)] = PaneScopeAspectDesigner.HideSolution(96021);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34805)] = PaneScopeAspectDesigner.HideSolution(96025);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34808)] = PaneScopeAspectDesigner.HideSolution(96029);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(1311)] = PaneScopeAspectDesigner.HideSolution(96033);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34811)] = PaneScopeAspectDesigner.HideSolution(96037);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34814)] = PaneScopeAspectDesigner.HideSolution(96041);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34817)] = PaneScopeAspectDesigner.HideSolution(96045);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34840)] = PaneScopeAspectDesigner.HideSolution(96049);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34859)] = PaneScopeAspectDesigner.HideSolution(96053);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34884)] = PaneScopeAspectDesigner.HideSolution(96057);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34907)] = PaneScopeAspectDesigner.HideSolution(96061);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35619)] = PaneScopeAspectDesigner.HideSolution(96065);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34947)] = PaneScopeAspectDesigner.HideSolution(96069);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34950)] = PaneScopeAspectDesigner.HideSolution(96073);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34953)] = PaneScopeAspectDesigner.HideSolution(96077);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(33076)] = PaneScopeAspectDesigner.HideSolution(96081);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34956)] = PaneScopeAspectDesigner.HideSolution(96085);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(21469)] = PaneScopeAspectDesigner.HideSolution(96089);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(33474)] = PaneScopeAspectDesigner.HideSolution(96093);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34959)] = PaneScopeAspectDesigner.HideSolution(96097);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34962)] = PaneScopeAspectDesigner.HideSolution(96101);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34965)] = PaneScopeAspectDesigner.HideSolution(96105);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34968)] = PaneScopeAspectDesigner.HideSolution(96109);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34971)] = PaneScopeAspectDesigner.HideSolution(96113);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34974)] = PaneScopeAspectDesigner.HideSolution(96117);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34977)] = PaneScopeAspectDesigner.HideSolution(96121);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34980)] = PaneScopeAspectDesigner.HideSolution(96125);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34983)] = PaneScopeAspectDesigner.HideSolution(96129);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34986)] = PaneScopeAspectDesigner.HideSolution(96133);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34989)] = PaneScopeAspectDesigner.HideSolution(96137);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34992)] = PaneScopeAspectDesigner.HideSolution(96141);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34995)] = PaneScopeAspectDesigner.HideSolution(96145);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34998)] = PaneScopeAspectDesigner.HideSolution(96149);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35001)] = PaneScopeAspectDesigner.HideSolution(96153);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35004)] = PaneScopeAspectDesigner.HideSolution(96157);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(1314)] = PaneScopeAspectDesigner.HideSolution(96161);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35007)] = PaneScopeAspectDesigner.HideSolution(96165);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35010)] = PaneScopeAspectDesigner.HideSolution(96169);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35013)] = PaneScopeAspectDesigner.HideSolution(96173);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35032)] = PaneScopeAspectDesigner.HideSolution(96177);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35039)] = PaneScopeAspectDesigner.HideSolution(96181);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35060)] = PaneScopeAspectDesigner.HideSolution(96185);
            // This is the first of seven writes that use the key argument 35431: this line and six
            // later repeats. The indexer adds a key when it is absent and replaces the value when
            // the key is present, without throwing, so the repeats do not stop the method. If
            // BuildDomain gives the same string for equal arguments, the key ends up with the
            // value from HideSolution(96309), the last of the seven. The values from 96189, 96197,
            // 96245, 96253, 96257 and 96277 are each overwritten in turn.
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(96189);
            // 41391 is the largest key argument in the table. This line sits between two 35431
            // writes, but it produces its own key, so under the same assumption it has no effect
            // on which 35431 value survives.
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(41391)] = PaneScopeAspectDesigner.HideSolution(96193);
            // This is the second write with 35431. It replaces the value stored two lines above,
            // from HideSolution(96189), with the one from HideSolution(96197), which is itself
            // replaced further down.
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(96197);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35444)] = PaneScopeAspectDesigner.HideSolution(96201);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35152)] = PaneScopeAspectDesigner.HideSolution(96205);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35473)] = PaneScopeAspectDesigner.HideSolution(96209);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35554)] = PaneScopeAspectDesigner.HideSolution(96213);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35351)] = PaneScopeAspectDesigner.HideSolution(96217);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35364)] = PaneScopeAspectDesigner.HideSolution(96221);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35641)] = PaneScopeAspectDesigner.HideSolution(96225);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35571)] = PaneScopeAspectDesigner.HideSolution(96229);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36665)] = PaneScopeAspectDesigner.HideSolution(96233);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35272)] = PaneScopeAspectDesigner.HideSolution(96237);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35873)] = PaneScopeAspectDesigner.HideSolution(96241);
            // This is the third write with 35431. The value from HideSolution(96245) lasts only
            // until the next repeat two lines below.
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(96245);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36778)] = PaneScopeAspectDesigner.HideSolution(96249);
            // This line and the next are the fourth and fifth writes with 35431. The value from
            // 96253 is replaced at once by the one from 96257. HideSolution is still called for
            // both, but neither result is the one left in the table at the end.
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(96253);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(96257);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34928)] = PaneScopeAspectDesigner.HideSolution(96261);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34442)] = PaneScopeAspectDesigner.HideSolution(96265);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35220)] = PaneScopeAspectDesigner.HideSolution(96269);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35498)] = PaneScopeAspectDesigner.HideSolution(96273);
            // This is the sixth write with 35431. The value from HideSolution(96277) is again
            // replaced by the final repeat below.
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(96277);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35338)] = PaneScopeAspectDesigner.HideSolution(96281);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35806)] = PaneScopeAspectDesigner.HideSolution(96285);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35662)] = PaneScopeAspectDesigner.HideSolution(96289);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36026)] = PaneScopeAspectDesigner.HideSolution(96293);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(37130)] = PaneScopeAspectDesigner.HideSolution(96297);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35299)] = PaneScopeAspectDesigner.HideSolution(96301);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35951)] = PaneScopeAspectDesigner.HideSolution(96305);
            // This is the last write with 35431. Under the same-string assumption, the value from
            // HideSolution(96309) is the one that lookups of that key return once the method ends.
            // Moving any earlier 35431 line below this one would change which value a lookup
            // returns.
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(96309);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(37243)] = PaneScopeAspectDesigner.HideSolution(96313);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36759)] = PaneScopeAspectDesigner.HideSolution(96317);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35081)] = PaneScopeAspectDesigner.HideSolution(96321);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35102)] = PaneScopeAspectDesigner.HideSolution(96325);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35111)] = PaneScopeAspectDesigner.HideSolution(96329);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35180)] = PaneScopeAspectDesigner.HideSolution(96333);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35145)] = PaneScopeAspectDesigner.HideSolution(96337);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36131)] = PaneScopeAspectDesigner.HideSolution(96341);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35165)] = PaneScopeAspectDesigner.HideSolution(96345);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35716)] = PaneScopeAspectDesigner.HideSolution(96349);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36307)] = PaneScopeAspectDesigner.HideSolution(96353);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35824)] = PaneScopeAspectDesigner.HideSolution(96357);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35245)] = PaneScopeAspectDesigner.HideSolution(96361);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36000)] = PaneScopeAspectDesigner.HideSolution(96365);
            // This is the second write with 34540. Under the same assumption, it replaces the
            // value set near the top from HideSolution(95861) with the one from
            // HideSolution(96369).
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(34540)] = PaneScopeAspectDesigner.HideSolution(96369);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36224)] = PaneScopeAspectDesigner.HideSolution(96373);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35673)] = PaneScopeAspectDesigner.HideSolution(96377);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36150)] = PaneScopeAspectDesigner.HideSolution(96381);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36067)] = PaneScopeAspectDesigner.HideSolution(96385);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36201)] = PaneScopeAspectDesigner.HideSolution(96389);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36280)] = PaneScopeAspectDesigner.HideSolution(96393);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35630)] = PaneScopeAspectDesigner.HideSolution(96397);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36021)] = PaneScopeAspectDesigner.HideSolution(96401);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35412)] = PaneScopeAspectDesigner.HideSolution(96405);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35383)] = PaneScopeAspectDesigner.HideSolution(96409);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35742)] = PaneScopeAspectDesigner.HideSolution(96413);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35977)] = PaneScopeAspectDesigner.HideSolution(96417);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35878)] = PaneScopeAspectDesigner.HideSolution(96421);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35525)] = PaneScopeAspectDesigner.HideSolution(96425);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36097)] = PaneScopeAspectDesigner.HideSolution(96429);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36052)] = PaneScopeAspectDesigner.HideSolution(96433);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36174)] = PaneScopeAspectDesigner.HideSolution(96437);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35594)] = PaneScopeAspectDesigner.HideSolution(96441);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36381)] = PaneScopeAspectDesigner.HideSolution(96445);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36326)] = PaneScopeAspectDesigner.HideSolution(96449);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36339)] = PaneScopeAspectDesigner.HideSolution(96453);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36405)] = PaneScopeAspectDesigner.HideSolution(96457);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36362)] = PaneScopeAspectDesigner.HideSolution(96461);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36394)] = PaneScopeAspectDesigner.HideSolution(96465);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35819)] = PaneScopeAspectDesigner.HideSolution(96469);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36418)] = PaneScopeAspectDesigner.HideSolution(96473);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36490)] = PaneScopeAspectDesigner.HideSolution(96477);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36435)] = PaneScopeAspectDesigner.HideSolution(96481);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36448)] = PaneScopeAspectDesigner.HideSolution(96485);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36471)] = PaneScopeAspectDesigner.HideSolution(96489);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36558)] = PaneScopeAspectDesigner.HideSolution(96493);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36503)] = PaneScopeAspectDesigner.HideSolution(96497);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36516)] = PaneScopeAspectDesigner.HideSolution(96501);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36539)] = PaneScopeAspectDesigner.HideSolution(96505);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36045)] = PaneScopeAspectDesigner.HideSolution(96509);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36571)] = PaneScopeAspectDesigner.HideSolution(96513);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36639)] = PaneScopeAspectDesigner.HideSolution(96517);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36584)] = PaneScopeAspectDesigner.HideSolution(96521);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36597)] = PaneScopeAspectDesigner.HideSolution(96525);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36652)] = PaneScopeAspectDesigner.HideSolution(96529);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36620)] = PaneScopeAspectDesigner.HideSolution(96533);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36263)] = PaneScopeAspectDesigner.HideSolution(96537);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35860)] = PaneScopeAspectDesigner.HideSolution(96541);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36733)] = PaneScopeAspectDesigner.HideSolution(96545);
            // As a worked check of the step of 4, this is the 186th assignment counted from the
            // top. Its HideSolution argument is 95809 + 4 × 185 = 96549, matching the code. Any
            // line inserted or removed above it would break that running pattern for every line
            // after it.
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36678)] = PaneScopeAspectDesigner.HideSolution(96549);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36691)] = PaneScopeAspectDesigner.HideSolution(96553);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36714)] = PaneScopeAspectDesigner.HideSolution(96557);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36746)] = PaneScopeAspectDesigner.HideSolution(96561);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36086)] = PaneScopeAspectDesigner.HideSolution(96565);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35956)] = PaneScopeAspectDesigner.HideSolution(96569);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36846)] = PaneScopeAspectDesigner.HideSolution(96573);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36791)] = PaneScopeAspectDesigner.HideSolution(96577);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36804)] = PaneScopeAspectDesigner.HideSolution(96581);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36870)] = PaneScopeAspectDesigner.HideSolution(96585);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36827)] = PaneScopeAspectDesigner.HideSolution(96589);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36859)] = PaneScopeAspectDesigner.HideSolution(96593);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35903)] = PaneScopeAspectDesigner.HideSolution(96597);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36883)] = PaneScopeAspectDesigner.HideSolution(96601);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36955)] = PaneScopeAspectDesigner.HideSolution(96605);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36900)] = PaneScopeAspectDesigner.HideSolution(96609);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36913)] = PaneScopeAspectDesigner.HideSolution(96613);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36936)] = PaneScopeAspectDesigner.HideSolution(96617);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(37023)] = PaneScopeAspectDesigner.HideSolution(96621);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36968)] = PaneScopeAspectDesigner.HideSolution(96625);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36981)] = PaneScopeAspectDesigner.HideSolution(96629);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(37004)] = PaneScopeAspectDesigner.HideSolution(96633);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36256)] = PaneScopeAspectDesigner.HideSolution(96637);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(37036)] = PaneScopeAspectDesigner.HideSolution(96641);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(37104)] = PaneScopeAspectDesigner.HideSolution(96645);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(37049)] = PaneScopeAspectDesigner.HideSolution(96649);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(37062)] = PaneScopeAspectDesigner.HideSolution(96653);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(37117)] = PaneScopeAspectDesigner.HideSolution(96657);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(37085)] = PaneScopeAspectDesigner.HideSolution(96661);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36118)] = PaneScopeAspectDesigner.HideSolution(96665);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(35938)] = PaneScopeAspectDesigner.HideSolution(96669);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(37198)] = PaneScopeAspectDesigner.HideSolution(96673);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(37143)] = PaneScopeAspectDesigner.HideSolution(96677);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(37156)] = PaneScopeAspectDesigner.HideSolution(96681);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(37179)] = PaneScopeAspectDesigner.HideSolution(96685);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(37211)] = PaneScopeAspectDesigner.HideSolution(96689);
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(36163)] = PaneScopeAspectDesigner.HideSolution(96693);
            // This is the last of the 223 assignments. Equal arguments repeat six extra times for
            // 35431 and once for 34540. When BuildDomain gives equal strings for equal arguments,
            // the table therefore holds at most 216 entries, and fewer if different arguments also
            // yield equal strings. Count on the finished dictionary gives the real number. Callers
            // that read a key absent from the table get KeyNotFoundException from the indexer,
            // while TryGetValue returns false instead.
            handlerHandle[ImageOptionsAspectDesigner.BuildDomain(37224)] = PaneScopeAspectDesigner.HideSolution(96697);
        }
        #endregion
    }
}
