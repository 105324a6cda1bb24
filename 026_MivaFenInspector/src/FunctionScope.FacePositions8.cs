/*
 * Rebuilds the static activeReason lookup from nothing, mapping each string returned by
 * ImageOptionsAspectDesigner.BuildDomain to the int returned by
 * PaneScopeAspectDesigner.HideSolution. A long run of statements each pairs one BuildDomain
 * argument with one HideSolution argument. The HideSolution arguments rise by exactly 4 per
 * statement, from 98961 to 99849, while the BuildDomain arguments follow no single order. Entries
 * are written with the indexer, which adds or overwrites, so a repeated key keeps whatever the
 * later statement wrote. The method takes no input and returns nothing. activeReason is the only
 * state it touches, so callers see its work only through that field.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector {
  internal partial class FunctionScope : ReferenceCollection {
    /// <summary>
    /// Being private static, it can be called only from code in FunctionScope, including other
    /// parts of this partial class. Each call builds a brand-new dictionary instead of clearing the
    /// old one. Code that kept a reference to the previous dictionary still holds the old contents,
    /// and only reads of activeReason made after the call see the new map.
    /// </summary>
    private static void DetachConnection() {
      // The field is pointed at the empty dictionary before any entry is added, so from here on
      // activeReason exposes the map while it fills. If a BuildDomain or HideSolution call throws
      // partway through, the field is left holding the entries added so far, not the dictionary it
      // had before the call. No comparer is passed, so keys are matched by ordinal, case-sensitive
      // string equality, and no capacity is given, so the map grows by internal resizes as entries
      // arrive.
      activeReason = new Dictionary<string, int>();
      // In each statement C# evaluates the index before the right-hand side, so BuildDomain runs
      // before HideSolution, and statements run top to bottom. Across the method the two methods
      // therefore alternate strictly, 223 calls each. If BuildDomain returns null, the indexer
      // throws ArgumentNullException and no further entries are added. Counting statements from
      // zero, statement k passes 98961 + 4k to HideSolution, so this first one passes 98961 and
      // the next passes 98965.
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34333)] = PaneScopeAspectDesigner.HideSolution(98961);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34344)] = PaneScopeAspectDesigner.HideSolution(98965);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34357)] = PaneScopeAspectDesigner.HideSolution(98969);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34374)] = PaneScopeAspectDesigner.HideSolution(98973);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34395)] = PaneScopeAspectDesigner.HideSolution(98977);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34408)] = PaneScopeAspectDesigner.HideSolution(98981);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34423)] = PaneScopeAspectDesigner.HideSolution(98985);
      // This BuildDomain argument breaks the otherwise rising run around it. Order among distinct
      // keys has no effect on lookups by key; statement order matters only when two statements
      // write the same key, because then the later one wins.
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35197)] = PaneScopeAspectDesigner.HideSolution(98989);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34463)] = PaneScopeAspectDesigner.HideSolution(98993);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34482)] = PaneScopeAspectDesigner.HideSolution(98997);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34503)] = PaneScopeAspectDesigner.HideSolution(99001);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34520)] = PaneScopeAspectDesigner.HideSolution(99005);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34529)] = PaneScopeAspectDesigner.HideSolution(99009);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34540)] = PaneScopeAspectDesigner.HideSolution(99013);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34553)] = PaneScopeAspectDesigner.HideSolution(99017);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34566)] = PaneScopeAspectDesigner.HideSolution(99021);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34577)] = PaneScopeAspectDesigner.HideSolution(99025);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34586)] = PaneScopeAspectDesigner.HideSolution(99029);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34593)] = PaneScopeAspectDesigner.HideSolution(99033);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34600)] = PaneScopeAspectDesigner.HideSolution(99037);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34611)] = PaneScopeAspectDesigner.HideSolution(99041);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34620)] = PaneScopeAspectDesigner.HideSolution(99045);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34629)] = PaneScopeAspectDesigner.HideSolution(99049);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34636)] = PaneScopeAspectDesigner.HideSolution(99053);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34647)] = PaneScopeAspectDesigner.HideSolution(99057);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34658)] = PaneScopeAspectDesigner.HideSolution(99061);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34667)] = PaneScopeAspectDesigner.HideSolution(99065);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34678)] = PaneScopeAspectDesigner.HideSolution(99069);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34697)] = PaneScopeAspectDesigner.HideSolution(99073);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34706)] = PaneScopeAspectDesigner.HideSolution(99077);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34717)] = PaneScopeAspectDesigner.HideSolution(99081);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34732)] = PaneScopeAspectDesigner.HideSolution(99085);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34749)] = PaneScopeAspectDesigner.HideSolution(99089);
      // Small arguments like this one, and the later 1311 and 1314, go through exactly the same
      // path as their neighbours. The HideSolution step of 4 carries on unchanged here: the
      // previous statement passed 99089 and this one passes 99093.
      activeReason[ImageOptionsAspectDesigner.BuildDomain(1308)] = PaneScopeAspectDesigner.HideSolution(99093);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(13887)] = PaneScopeAspectDesigner.HideSolution(99097);
      // From here the BuildDomain arguments mostly step by 3, from 34754 up to 34802, with 19541
      // and, later, 21645 slotted between them. The HideSolution arguments keep their step of 4
      // throughout, so the two sequences do not move in proportion.
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34754)] = PaneScopeAspectDesigner.HideSolution(99101);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34757)] = PaneScopeAspectDesigner.HideSolution(99105);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34760)] = PaneScopeAspectDesigner.HideSolution(99109);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(19541)] = PaneScopeAspectDesigner.HideSolution(99113);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34763)] = PaneScopeAspectDesigner.HideSolution(99117);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34766)] = PaneScopeAspectDesigner.HideSolution(99121);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34769)] = PaneScopeAspectDesigner.HideSolution(99125);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34772)] = PaneScopeAspectDesigner.HideSolution(99129);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34775)] = PaneScopeAspectDesigner.HideSolution(99133);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34778)] = PaneScopeAspectDesigner.HideSolution(99137);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34781)] = PaneScopeAspectDesigner.HideSolution(99141);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34784)] = PaneScopeAspectDesigner.HideSolution(99145);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34787)] = PaneScopeAspectDesigner.HideSolution(99149);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34790)] = PaneScopeAspectDesigner.HideSolution(99153);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34793)] = PaneScopeAspectDesigner.HideSolution(99157);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34796)] = PaneScopeAspectDesigner.HideSolution(99161);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34799)] = PaneScopeAspectDesigner.HideSolution(99165);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34802)] = PaneScopeAspectDesigner.HideSolution(99169);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(21645)] = PaneScopeAspectDesigner.HideSolution(99173);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34805)] = PaneScopeAspectDesigner.HideSolution(99177);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34808)] = PaneScopeAspectDesigner.HideSolution(99181);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(1311)] = PaneScopeAspectDesigner.HideSolution(99185);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34811)] = PaneScopeAspectDesigner.HideSolution(99189);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34814)] = PaneScopeAspectDesigner.HideSolution(99193);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34817)] = PaneScopeAspectDesigner.HideSolution(99197);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34840)] = PaneScopeAspectDesigner.HideSolution(99201);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34859)] = PaneScopeAspectDesigner.HideSolution(99205);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34884)] = PaneScopeAspectDesigner.HideSolution(99209);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34907)] = PaneScopeAspectDesigner.HideSolution(99213);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35619)] = PaneScopeAspectDesigner.HideSolution(99217);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34947)] = PaneScopeAspectDesigner.HideSolution(99221);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34950)] = PaneScopeAspectDesigner.HideSolution(99225);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34953)] = PaneScopeAspectDesigner.HideSolution(99229);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(33076)] = PaneScopeAspectDesigner.HideSolution(99233);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34956)] = PaneScopeAspectDesigner.HideSolution(99237);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(21469)] = PaneScopeAspectDesigner.HideSolution(99241);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(33474)] = PaneScopeAspectDesigner.HideSolution(99245);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34959)] = PaneScopeAspectDesigner.HideSolution(99249);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34962)] = PaneScopeAspectDesigner.HideSolution(99253);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34965)] = PaneScopeAspectDesigner.HideSolution(99257);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34968)] = PaneScopeAspectDesigner.HideSolution(99261);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34971)] = PaneScopeAspectDesigner.HideSolution(99265);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34974)] = PaneScopeAspectDesigner.HideSolution(99269);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34977)] = PaneScopeAspectDesigner.HideSolution(99273);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34980)] = PaneScopeAspectDesigner.HideSolution(99277);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34983)] = PaneScopeAspectDesigner.HideSolution(99281);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34986)] = PaneScopeAspectDesigner.HideSolution(99285);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34989)] = PaneScopeAspectDesigner.HideSolution(99289);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34992)] = PaneScopeAspectDesigner.HideSolution(99293);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34995)] = PaneScopeAspectDesigner.HideSolution(99297);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34998)] = PaneScopeAspectDesigner.HideSolution(99301);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35001)] = PaneScopeAspectDesigner.HideSolution(99305);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35004)] = PaneScopeAspectDesigner.HideSolution(99309);
      // Whether a key collides with another depends on the string BuildDomain returns, not on the
      // number passed in. Two different arguments that produce equal strings overwrite each other
      // just as a repeated argument would, and nothing in this method checks for that.
      activeReason[ImageOptionsAspectDesigner.BuildDomain(1314)] = PaneScopeAspectDesigner.HideSolution(99313);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35007)] = PaneScopeAspectDesigner.HideSolution(99317);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35010)] = PaneScopeAspectDesigner.HideSolution(99321);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35013)] = PaneScopeAspectDesigner.HideSolution(99325);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35032)] = PaneScopeAspectDesigner.HideSolution(99329);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35039)] = PaneScopeAspectDesigner.HideSolution(99333);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35060)] = PaneScopeAspectDesigner.HideSolution(99337);
      // This is the first of seven statements that pass 35431 to BuildDomain. If equal arguments
      // yield equal strings, the value stored here, from HideSolution(99341), survives only until
      // the next statement with that argument.
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(99341);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(41391)] = PaneScopeAspectDesigner.HideSolution(99345);
      // This is the second use of 35431. Under the same assumption it replaces the value from
      // HideSolution(99341) with the one from HideSolution(99349). The earlier HideSolution call
      // still ran, so any work that call does happens even though its result is discarded.
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(99349);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35444)] = PaneScopeAspectDesigner.HideSolution(99353);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35152)] = PaneScopeAspectDesigner.HideSolution(99357);
      // As a check on the step rule, this is statement 100 counting from zero, and 98961 + 4 × 100
      // = 99361, which is exactly the HideSolution argument passed here.
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35473)] = PaneScopeAspectDesigner.HideSolution(99361);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35554)] = PaneScopeAspectDesigner.HideSolution(99365);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35351)] = PaneScopeAspectDesigner.HideSolution(99369);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35364)] = PaneScopeAspectDesigner.HideSolution(99373);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35641)] = PaneScopeAspectDesigner.HideSolution(99377);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35571)] = PaneScopeAspectDesigner.HideSolution(99381);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36665)] = PaneScopeAspectDesigner.HideSolution(99385);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35272)] = PaneScopeAspectDesigner.HideSolution(99389);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35873)] = PaneScopeAspectDesigner.HideSolution(99393);
      // This is the third use of 35431, and it writes the value from HideSolution(99397) over
      // whatever the key currently holds.
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(99397);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36778)] = PaneScopeAspectDesigner.HideSolution(99401);
      // The fourth and fifth uses of 35431 come back to back. The value from HideSolution(99405)
      // lasts only until the very next statement writes HideSolution(99409) to the same key.
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(99405);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(99409);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34928)] = PaneScopeAspectDesigner.HideSolution(99413);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(34442)] = PaneScopeAspectDesigner.HideSolution(99417);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35220)] = PaneScopeAspectDesigner.HideSolution(99421);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35498)] = PaneScopeAspectDesigner.HideSolution(99425);
      // This is the sixth use of 35431, and it stores the result of HideSolution(99429) for that
      // key.
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(99429);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35338)] = PaneScopeAspectDesigner.HideSolution(99433);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35806)] = PaneScopeAspectDesigner.HideSolution(99437);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35662)] = PaneScopeAspectDesigner.HideSolution(99441);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36026)] = PaneScopeAspectDesigner.HideSolution(99445);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(37130)] = PaneScopeAspectDesigner.HideSolution(99449);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35299)] = PaneScopeAspectDesigner.HideSolution(99453);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35951)] = PaneScopeAspectDesigner.HideSolution(99457);
      // This is the seventh and last use of 35431, so if equal arguments give equal keys, the
      // value that remains for the key comes from HideSolution(99461). Deleting this statement
      // would leave the value from HideSolution(99429). Moving any earlier 35431 statement below
      // this one would make that statement's value the final one instead.
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(99461);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(37243)] = PaneScopeAspectDesigner.HideSolution(99465);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36759)] = PaneScopeAspectDesigner.HideSolution(99469);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35081)] = PaneScopeAspectDesigner.HideSolution(99473);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35102)] = PaneScopeAspectDesigner.HideSolution(99477);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35111)] = PaneScopeAspectDesigner.HideSolution(99481);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35180)] = PaneScopeAspectDesigner.HideSolution(99485);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35145)] = PaneScopeAspectDesigner.HideSolution(99489);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36131)] = PaneScopeAspectDesigner.HideSolution(99493);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35165)] = PaneScopeAspectDesigner.HideSolution(99497);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35716)] = PaneScopeAspectDesigner.HideSolution(99501);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36307)] = PaneScopeAspectDesigner.HideSolution(99505);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35824)] = PaneScopeAspectDesigner.HideSolution(99509);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35245)] = PaneScopeAspectDesigner.HideSolution(99513);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36000)] = PaneScopeAspectDesigner.HideSolution(99517);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36245)] = PaneScopeAspectDesigner.HideSolution(99521);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36224)] = PaneScopeAspectDesigner.HideSolution(99525);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35673)] = PaneScopeAspectDesigner.HideSolution(99529);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36150)] = PaneScopeAspectDesigner.HideSolution(99533);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36067)] = PaneScopeAspectDesigner.HideSolution(99537);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36201)] = PaneScopeAspectDesigner.HideSolution(99541);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36280)] = PaneScopeAspectDesigner.HideSolution(99545);
      // Readers must look up the exact string that BuildDomain produced here. A key no statement
      // wrote is absent, and reading it through the Dictionary indexer throws
      // KeyNotFoundException, whereas TryGetValue returns false.
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35630)] = PaneScopeAspectDesigner.HideSolution(99549);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36021)] = PaneScopeAspectDesigner.HideSolution(99553);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35412)] = PaneScopeAspectDesigner.HideSolution(99557);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35383)] = PaneScopeAspectDesigner.HideSolution(99561);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35742)] = PaneScopeAspectDesigner.HideSolution(99565);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35977)] = PaneScopeAspectDesigner.HideSolution(99569);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35878)] = PaneScopeAspectDesigner.HideSolution(99573);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35525)] = PaneScopeAspectDesigner.HideSolution(99577);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36097)] = PaneScopeAspectDesigner.HideSolution(99581);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36052)] = PaneScopeAspectDesigner.HideSolution(99585);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36174)] = PaneScopeAspectDesigner.HideSolution(99589);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35594)] = PaneScopeAspectDesigner.HideSolution(99593);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36381)] = PaneScopeAspectDesigner.HideSolution(99597);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36326)] = PaneScopeAspectDesigner.HideSolution(99601);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36339)] = PaneScopeAspectDesigner.HideSolution(99605);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36405)] = PaneScopeAspectDesigner.HideSolution(99609);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36362)] = PaneScopeAspectDesigner.HideSolution(99613);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36394)] = PaneScopeAspectDesigner.HideSolution(99617);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35819)] = PaneScopeAspectDesigner.HideSolution(99621);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36418)] = PaneScopeAspectDesigner.HideSolution(99625);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36490)] = PaneScopeAspectDesigner.HideSolution(99629);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36435)] = PaneScopeAspectDesigner.HideSolution(99633);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36448)] = PaneScopeAspectDesigner.HideSolution(99637);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36471)] = PaneScopeAspectDesigner.HideSolution(99641);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36558)] = PaneScopeAspectDesigner.HideSolution(99645);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36503)] = PaneScopeAspectDesigner.HideSolution(99649);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36516)] = PaneScopeAspectDesigner.HideSolution(99653);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36539)] = PaneScopeAspectDesigner.HideSolution(99657);
      // Nothing here enforces either the step-of-4 pattern in the HideSolution arguments or key
      // uniqueness. A new statement whose key already exists silently replaces the earlier value,
      // and its position among the other statements decides which value survives.
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36045)] = PaneScopeAspectDesigner.HideSolution(99661);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36571)] = PaneScopeAspectDesigner.HideSolution(99665);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36639)] = PaneScopeAspectDesigner.HideSolution(99669);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36584)] = PaneScopeAspectDesigner.HideSolution(99673);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36597)] = PaneScopeAspectDesigner.HideSolution(99677);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36652)] = PaneScopeAspectDesigner.HideSolution(99681);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36620)] = PaneScopeAspectDesigner.HideSolution(99685);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36263)] = PaneScopeAspectDesigner.HideSolution(99689);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35860)] = PaneScopeAspectDesigner.HideSolution(99693);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36733)] = PaneScopeAspectDesigner.HideSolution(99697);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36678)] = PaneScopeAspectDesigner.HideSolution(99701);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36691)] = PaneScopeAspectDesigner.HideSolution(99705);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36714)] = PaneScopeAspectDesigner.HideSolution(99709);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36746)] = PaneScopeAspectDesigner.HideSolution(99713);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36086)] = PaneScopeAspectDesigner.HideSolution(99717);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35956)] = PaneScopeAspectDesigner.HideSolution(99721);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36846)] = PaneScopeAspectDesigner.HideSolution(99725);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36791)] = PaneScopeAspectDesigner.HideSolution(99729);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36804)] = PaneScopeAspectDesigner.HideSolution(99733);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36870)] = PaneScopeAspectDesigner.HideSolution(99737);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36827)] = PaneScopeAspectDesigner.HideSolution(99741);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36859)] = PaneScopeAspectDesigner.HideSolution(99745);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35903)] = PaneScopeAspectDesigner.HideSolution(99749);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36883)] = PaneScopeAspectDesigner.HideSolution(99753);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36955)] = PaneScopeAspectDesigner.HideSolution(99757);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36900)] = PaneScopeAspectDesigner.HideSolution(99761);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36913)] = PaneScopeAspectDesigner.HideSolution(99765);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36936)] = PaneScopeAspectDesigner.HideSolution(99769);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(37023)] = PaneScopeAspectDesigner.HideSolution(99773);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36968)] = PaneScopeAspectDesigner.HideSolution(99777);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36981)] = PaneScopeAspectDesigner.HideSolution(99781);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(37004)] = PaneScopeAspectDesigner.HideSolution(99785);
      // Values need not be distinct. Dictionary permits different keys to map to equal ints, so
      // this code does not need a reverse lookup from value to key to be unique.
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36256)] = PaneScopeAspectDesigner.HideSolution(99789);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(37036)] = PaneScopeAspectDesigner.HideSolution(99793);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(37104)] = PaneScopeAspectDesigner.HideSolution(99797);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(37049)] = PaneScopeAspectDesigner.HideSolution(99801);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(37062)] = PaneScopeAspectDesigner.HideSolution(99805);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(37117)] = PaneScopeAspectDesigner.HideSolution(99809);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(37085)] = PaneScopeAspectDesigner.HideSolution(99813);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36118)] = PaneScopeAspectDesigner.HideSolution(99817);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(35938)] = PaneScopeAspectDesigner.HideSolution(99821);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(37198)] = PaneScopeAspectDesigner.HideSolution(99825);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(37143)] = PaneScopeAspectDesigner.HideSolution(99829);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(37156)] = PaneScopeAspectDesigner.HideSolution(99833);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(37179)] = PaneScopeAspectDesigner.HideSolution(99837);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(37211)] = PaneScopeAspectDesigner.HideSolution(99841);
      activeReason[ImageOptionsAspectDesigner.BuildDomain(36163)] = PaneScopeAspectDesigner.HideSolution(99845);
      // This final statement is number 222 counting from zero, and 98961 + 4 × 222 = 98961 + 888 =
      // 99849, which matches its HideSolution argument. After it the method returns with 223
      // writes applied. If equal arguments give equal strings, the seven uses of 35431 leave at
      // most 217 distinct keys, and fewer if any other arguments produce matching strings.
      activeReason[ImageOptionsAspectDesigner.BuildDomain(37224)] = PaneScopeAspectDesigner.HideSolution(99849);
    }
  }
}
