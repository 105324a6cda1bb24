/*
 * Builds a static lookup from strings to integers and stores it in the handlerCount field, which
 * every FunctionScope instance shares. EnableStore, the only method here, allocates a new
 * Dictionary and then runs 223 indexer assignments in a fixed order. Each assignment pairs a
 * string returned by ImageOptionsAspectDesigner.BuildDomain with an integer returned by
 * PaneScopeAspectDesigner.HideSolution. Nothing is returned, so the method matters only to code
 * that later reads handlerCount. Assigning through the indexer replaces any value already stored
 * under a key, so a key produced more than once keeps what its last line stored.
 */
using System.Windows.Forms;
using System.Collections.Generic;
namespace MivaFen.Inspector
{
	internal partial class FunctionScope : ReferenceCollection
	{
		/// <summary>
		/// The method is private and static, so only code inside FunctionScope's partial
		/// declarations can call it, and it changes class-level state rather than an instance. It
		/// takes no input. Everything it stores comes from the fixed integer arguments on the lines
		/// below, so every call makes the same sequence of calls. Whether those calls give the same
		/// strings and integers each time depends on BuildDomain and HideSolution.
		/// </summary>
		private static void EnableStore()
		{
			// A new dictionary is created on every call instead of clearing the old one. A second
			// call therefore replaces the field's reference, and any code still holding the
			// earlier dictionary keeps that older object. The parameterless constructor uses the
			// default string comparer, which matches keys by exact, case-sensitive ordinal value,
			// so two keys that differ only in case are separate entries.
			handlerCount = new Dictionary<string, int>();
			// Every line has the same shape: the key comes from BuildDomain with one integer and
			// the value from HideSolution with another. The value arguments rise by exactly four
			// per line, from 91129 here to 92017 on the last line; 91129 + 4 × 222 = 92017, which
			// matches the 223 assignment lines. The key arguments follow no fixed step. If
			// BuildDomain returns null, the indexer throws ArgumentNullException, the remaining
			// lines do not run, and the entries already added stay in place.
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34333)] = PaneScopeAspectDesigner.HideSolution(91129);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34344)] = PaneScopeAspectDesigner.HideSolution(91133);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34357)] = PaneScopeAspectDesigner.HideSolution(91137);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34374)] = PaneScopeAspectDesigner.HideSolution(91141);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34395)] = PaneScopeAspectDesigner.HideSolution(91145);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34408)] = PaneScopeAspectDesigner.HideSolution(91149);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34423)] = PaneScopeAspectDesigner.HideSolution(91153);
			// The key argument 35197 breaks the rising run around it (34423 above, 34463 below).
			// Entries are found by key, not by position, so the order of lines matters only where
			// two lines produce the same key.
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35197)] = PaneScopeAspectDesigner.HideSolution(91157);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34463)] = PaneScopeAspectDesigner.HideSolution(91161);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34482)] = PaneScopeAspectDesigner.HideSolution(91165);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34503)] = PaneScopeAspectDesigner.HideSolution(91169);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34520)] = PaneScopeAspectDesigner.HideSolution(91173);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34529)] = PaneScopeAspectDesigner.HideSolution(91177);
			// The key argument 34540 appears again further down, paired with HideSolution(91689).
			// If BuildDomain returns the same string both times, that later line overwrites the
			// value stored here, so removing or moving either line changes what the key maps to.
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34540)] = PaneScopeAspectDesigner.HideSolution(91181);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34553)] = PaneScopeAspectDesigner.HideSolution(91185);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34566)] = PaneScopeAspectDesigner.HideSolution(91189);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34577)] = PaneScopeAspectDesigner.HideSolution(91193);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34586)] = PaneScopeAspectDesigner.HideSolution(91197);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34593)] = PaneScopeAspectDesigner.HideSolution(91201);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34600)] = PaneScopeAspectDesigner.HideSolution(91205);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34611)] = PaneScopeAspectDesigner.HideSolution(91209);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34620)] = PaneScopeAspectDesigner.HideSolution(91213);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34629)] = PaneScopeAspectDesigner.HideSolution(91217);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34636)] = PaneScopeAspectDesigner.HideSolution(91221);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34647)] = PaneScopeAspectDesigner.HideSolution(91225);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34658)] = PaneScopeAspectDesigner.HideSolution(91229);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34667)] = PaneScopeAspectDesigner.HideSolution(91233);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34678)] = PaneScopeAspectDesigner.HideSolution(91237);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34697)] = PaneScopeAspectDesigner.HideSolution(91241);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34706)] = PaneScopeAspectDesigner.HideSolution(91245);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34717)] = PaneScopeAspectDesigner.HideSolution(91249);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34732)] = PaneScopeAspectDesigner.HideSolution(91253);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34749)] = PaneScopeAspectDesigner.HideSolution(91257);
			// Small key arguments such as 1308 here, and 1311 and 1314 further down, sit among
			// much larger ones. The dictionary treats them as ordinary keys, with no handling that
			// differs from the surrounding lines.
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(1308)] = PaneScopeAspectDesigner.HideSolution(91261);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(13887)] = PaneScopeAspectDesigner.HideSolution(91265);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34754)] = PaneScopeAspectDesigner.HideSolution(91269);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34757)] = PaneScopeAspectDesigner.HideSolution(91273);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34760)] = PaneScopeAspectDesigner.HideSolution(91277);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(19541)] = PaneScopeAspectDesigner.HideSolution(91281);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34763)] = PaneScopeAspectDesigner.HideSolution(91285);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34766)] = PaneScopeAspectDesigner.HideSolution(91289);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34769)] = PaneScopeAspectDesigner.HideSolution(91293);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34772)] = PaneScopeAspectDesigner.HideSolution(91297);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34775)] = PaneScopeAspectDesigner.HideSolution(91301);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34778)] = PaneScopeAspectDesigner.HideSolution(91305);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34781)] = PaneScopeAspectDesigner.HideSolution(91309);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34784)] = PaneScopeAspectDesigner.HideSolution(91313);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34787)] = PaneScopeAspectDesigner.HideSolution(91317);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34790)] = PaneScopeAspectDesigner.HideSolution(91321);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34793)] = PaneScopeAspectDesigner.HideSolution(91325);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34796)] = PaneScopeAspectDesigner.HideSolution(91329);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34799)] = PaneScopeAspectDesigner.HideSolution(91333);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34802)] = PaneScopeAspectDesigner.HideSolution(91337);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(21645)] = PaneScopeAspectDesigner.HideSolution(91341);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34805)] = PaneScopeAspectDesigner.HideSolution(91345);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34808)] = PaneScopeAspectDesigner.HideSolution(91349);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(1311)] = PaneScopeAspectDesigner.HideSolution(91353);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34811)] = PaneScopeAspectDesigner.HideSolution(91357);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34814)] = PaneScopeAspectDesigner.HideSolution(91361);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34817)] = PaneScopeAspectDesigner.HideSolution(91365);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34840)] = PaneScopeAspectDesigner.HideSolution(91369);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34859)] = PaneScopeAspectDesigner.HideSolution(91373);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34884)] = PaneScopeAspectDesigner.HideSolution(91377);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34907)] = PaneScopeAspectDesigner.HideSolution(91381);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35619)] = PaneScopeAspectDesigner.HideSolution(91385);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34947)] = PaneScopeAspectDesigner.HideSolution(91389);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34950)] = PaneScopeAspectDesigner.HideSolution(91393);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34953)] = PaneScopeAspectDesigner.HideSolution(91397);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(33076)] = PaneScopeAspectDesigner.HideSolution(91401);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34956)] = PaneScopeAspectDesigner.HideSolution(91405);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(21469)] = PaneScopeAspectDesigner.HideSolution(91409);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(33474)] = PaneScopeAspectDesigner.HideSolution(91413);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34959)] = PaneScopeAspectDesigner.HideSolution(91417);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34962)] = PaneScopeAspectDesigner.HideSolution(91421);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34965)] = PaneScopeAspectDesigner.HideSolution(91425);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34968)] = PaneScopeAspectDesigner.HideSolution(91429);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34971)] = PaneScopeAspectDesigner.HideSolution(91433);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34974)] = PaneScopeAspectDesigner.HideSolution(91437);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34977)] = PaneScopeAspectDesigner.HideSolution(91441);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34980)] = PaneScopeAspectDesigner.HideSolution(91445);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34983)] = PaneScopeAspectDesigner.HideSolution(91449);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34986)] = PaneScopeAspectDesigner.HideSolution(91453);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34989)] = PaneScopeAspectDesigner.HideSolution(91457);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34992)] = PaneScopeAspectDesigner.HideSolution(91461);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34995)] = PaneScopeAspectDesigner.HideSolution(91465);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34998)] = PaneScopeAspectDesigner.HideSolution(91469);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35001)] = PaneScopeAspectDesigner.HideSolution(91473);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35004)] = PaneScopeAspectDesigner.HideSolution(91477);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(1314)] = PaneScopeAspectDesigner.HideSolution(91481);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35007)] = PaneScopeAspectDesigner.HideSolution(91485);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35010)] = PaneScopeAspectDesigner.HideSolution(91489);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35013)] = PaneScopeAspectDesigner.HideSolution(91493);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35032)] = PaneScopeAspectDesigner.HideSolution(91497);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35039)] = PaneScopeAspectDesigner.HideSolution(91501);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35060)] = PaneScopeAspectDesigner.HideSolution(91505);
			// The key argument 35431 first appears here and is repeated on six more lines below,
			// each with a different HideSolution argument. For an existing key the indexer does
			// not throw, as Dictionary.Add would; it replaces the value. The pairing on the last
			// of those lines, with 91629, is the one left in the dictionary, and the six earlier
			// values are discarded.
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(91509);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(41391)] = PaneScopeAspectDesigner.HideSolution(91513);
			// This uses the same key argument as two lines above, so the value from
			// HideSolution(91509) there is replaced by the one from HideSolution(91517) here. The
			// entry for 41391 on the line between them is a separate key and is not affected.
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(91517);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35444)] = PaneScopeAspectDesigner.HideSolution(91521);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35152)] = PaneScopeAspectDesigner.HideSolution(91525);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35473)] = PaneScopeAspectDesigner.HideSolution(91529);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35554)] = PaneScopeAspectDesigner.HideSolution(91533);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35351)] = PaneScopeAspectDesigner.HideSolution(91537);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35364)] = PaneScopeAspectDesigner.HideSolution(91541);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35641)] = PaneScopeAspectDesigner.HideSolution(91545);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35571)] = PaneScopeAspectDesigner.HideSolution(91549);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36665)] = PaneScopeAspectDesigner.HideSolution(91553);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35272)] = PaneScopeAspectDesigner.HideSolution(91557);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35873)] = PaneScopeAspectDesigner.HideSolution(91561);
			// Here 35431 appears again. Each repeated key means fewer entries than lines, so
			// whenever BuildDomain maps equal arguments to equal strings, the dictionary ends with
			// fewer than 223 entries.
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(91565);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36778)] = PaneScopeAspectDesigner.HideSolution(91569);
			// This line and the next both pass 35431. The value from HideSolution(91573) here is
			// overwritten straight away by the one from HideSolution(91577).
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(91573);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(91577);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34928)] = PaneScopeAspectDesigner.HideSolution(91581);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34442)] = PaneScopeAspectDesigner.HideSolution(91585);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35220)] = PaneScopeAspectDesigner.HideSolution(91589);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35498)] = PaneScopeAspectDesigner.HideSolution(91593);
			// This is another overwrite of the 35431 entry. The HideSolution(91597) result stored
			// here lasts only until the final repeat further down.
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(91597);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35338)] = PaneScopeAspectDesigner.HideSolution(91601);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35806)] = PaneScopeAspectDesigner.HideSolution(91605);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35662)] = PaneScopeAspectDesigner.HideSolution(91609);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36026)] = PaneScopeAspectDesigner.HideSolution(91613);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(37130)] = PaneScopeAspectDesigner.HideSolution(91617);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35299)] = PaneScopeAspectDesigner.HideSolution(91621);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35951)] = PaneScopeAspectDesigner.HideSolution(91625);
			// This is the last assignment for 35431, so HideSolution(91629) supplies the value
			// that later lookups of that key return. A new line with the same argument added after
			// this one would take over instead.
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(91629);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(37243)] = PaneScopeAspectDesigner.HideSolution(91633);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36759)] = PaneScopeAspectDesigner.HideSolution(91637);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35081)] = PaneScopeAspectDesigner.HideSolution(91641);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35102)] = PaneScopeAspectDesigner.HideSolution(91645);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35111)] = PaneScopeAspectDesigner.HideSolution(91649);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35180)] = PaneScopeAspectDesigner.HideSolution(91653);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35145)] = PaneScopeAspectDesigner.HideSolution(91657);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36131)] = PaneScopeAspectDesigner.HideSolution(91661);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35165)] = PaneScopeAspectDesigner.HideSolution(91665);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35716)] = PaneScopeAspectDesigner.HideSolution(91669);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36307)] = PaneScopeAspectDesigner.HideSolution(91673);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35824)] = PaneScopeAspectDesigner.HideSolution(91677);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35245)] = PaneScopeAspectDesigner.HideSolution(91681);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36000)] = PaneScopeAspectDesigner.HideSolution(91685);
			// This is the second use of 34540, after its first use near the top of the method. If
			// both calls give equal strings, the value from HideSolution(91689) replaces the
			// earlier one and is the one later lookups see.
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(34540)] = PaneScopeAspectDesigner.HideSolution(91689);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36224)] = PaneScopeAspectDesigner.HideSolution(91693);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35673)] = PaneScopeAspectDesigner.HideSolution(91697);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36150)] = PaneScopeAspectDesigner.HideSolution(91701);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36067)] = PaneScopeAspectDesigner.HideSolution(91705);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36201)] = PaneScopeAspectDesigner.HideSolution(91709);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36280)] = PaneScopeAspectDesigner.HideSolution(91713);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35630)] = PaneScopeAspectDesigner.HideSolution(91717);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36021)] = PaneScopeAspectDesigner.HideSolution(91721);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35412)] = PaneScopeAspectDesigner.HideSolution(91725);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35383)] = PaneScopeAspectDesigner.HideSolution(91729);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35742)] = PaneScopeAspectDesigner.HideSolution(91733);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35977)] = PaneScopeAspectDesigner.HideSolution(91737);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35878)] = PaneScopeAspectDesigner.HideSolution(91741);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35525)] = PaneScopeAspectDesigner.HideSolution(91745);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36097)] = PaneScopeAspectDesigner.HideSolution(91749);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36052)] = PaneScopeAspectDesigner.HideSolution(91753);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36174)] = PaneScopeAspectDesigner.HideSolution(91757);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35594)] = PaneScopeAspectDesigner.HideSolution(91761);
			// Code that reads handlerCount with the indexer gets KeyNotFoundException for any
			// string that none of these lines produced, while TryGetValue returns false in that
			// case. Whether a key is present depends only on which BuildDomain results were stored
			// here.
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36381)] = PaneScopeAspectDesigner.HideSolution(91765);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36326)] = PaneScopeAspectDesigner.HideSolution(91769);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36339)] = PaneScopeAspectDesigner.HideSolution(91773);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36405)] = PaneScopeAspectDesigner.HideSolution(91777);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36362)] = PaneScopeAspectDesigner.HideSolution(91781);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36394)] = PaneScopeAspectDesigner.HideSolution(91785);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35819)] = PaneScopeAspectDesigner.HideSolution(91789);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36418)] = PaneScopeAspectDesigner.HideSolution(91793);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36490)] = PaneScopeAspectDesigner.HideSolution(91797);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36435)] = PaneScopeAspectDesigner.HideSolution(91801);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36448)] = PaneScopeAspectDesigner.HideSolution(91805);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36471)] = PaneScopeAspectDesigner.HideSolution(91809);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36558)] = PaneScopeAspectDesigner.HideSolution(91813);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36503)] = PaneScopeAspectDesigner.HideSolution(91817);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36516)] = PaneScopeAspectDesigner.HideSolution(91821);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36539)] = PaneScopeAspectDesigner.HideSolution(91825);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36045)] = PaneScopeAspectDesigner.HideSolution(91829);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36571)] = PaneScopeAspectDesigner.HideSolution(91833);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36639)] = PaneScopeAspectDesigner.HideSolution(91837);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36584)] = PaneScopeAspectDesigner.HideSolution(91841);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36597)] = PaneScopeAspectDesigner.HideSolution(91845);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36652)] = PaneScopeAspectDesigner.HideSolution(91849);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36620)] = PaneScopeAspectDesigner.HideSolution(91853);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36263)] = PaneScopeAspectDesigner.HideSolution(91857);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35860)] = PaneScopeAspectDesigner.HideSolution(91861);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36733)] = PaneScopeAspectDesigner.HideSolution(91865);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36678)] = PaneScopeAspectDesigner.HideSolution(91869);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36691)] = PaneScopeAspectDesigner.HideSolution(91873);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36714)] = PaneScopeAspectDesigner.HideSolution(91877);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36746)] = PaneScopeAspectDesigner.HideSolution(91881);
			// From here to the end, each line adds another pair in the same fixed order. No key
			// argument in this last stretch repeats one used earlier in the method, so where
			// BuildDomain gives distinct strings, these lines only add entries and overwrite
			// nothing.
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36086)] = PaneScopeAspectDesigner.HideSolution(91885);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35956)] = PaneScopeAspectDesigner.HideSolution(91889);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36846)] = PaneScopeAspectDesigner.HideSolution(91893);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36791)] = PaneScopeAspectDesigner.HideSolution(91897);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36804)] = PaneScopeAspectDesigner.HideSolution(91901);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36870)] = PaneScopeAspectDesigner.HideSolution(91905);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36827)] = PaneScopeAspectDesigner.HideSolution(91909);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36859)] = PaneScopeAspectDesigner.HideSolution(91913);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35903)] = PaneScopeAspectDesigner.HideSolution(91917);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36883)] = PaneScopeAspectDesigner.HideSolution(91921);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36955)] = PaneScopeAspectDesigner.HideSolution(91925);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36900)] = PaneScopeAspectDesigner.HideSolution(91929);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36913)] = PaneScopeAspectDesigner.HideSolution(91933);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36936)] = PaneScopeAspectDesigner.HideSolution(91937);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(37023)] = PaneScopeAspectDesigner.HideSolution(91941);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36968)] = PaneScopeAspectDesigner.HideSolution(91945);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36981)] = PaneScopeAspectDesigner.HideSolution(91949);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(37004)] = PaneScopeAspectDesigner.HideSolution(91953);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36256)] = PaneScopeAspectDesigner.HideSolution(91957);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(37036)] = PaneScopeAspectDesigner.HideSolution(91961);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(37104)] = PaneScopeAspectDesigner.HideSolution(91965);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(37049)] = PaneScopeAspectDesigner.HideSolution(91969);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(37062)] = PaneScopeAspectDesigner.HideSolution(91973);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(37117)] = PaneScopeAspectDesigner.HideSolution(91977);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(37085)] = PaneScopeAspectDesigner.HideSolution(91981);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36118)] = PaneScopeAspectDesigner.HideSolution(91985);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(35938)] = PaneScopeAspectDesigner.HideSolution(91989);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(37198)] = PaneScopeAspectDesigner.HideSolution(91993);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(37143)] = PaneScopeAspectDesigner.HideSolution(91997);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(37156)] = PaneScopeAspectDesigner.HideSolution(92001);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(37179)] = PaneScopeAspectDesigner.HideSolution(92005);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(37211)] = PaneScopeAspectDesigner.HideSolution(92009);
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(36163)] = PaneScopeAspectDesigner.HideSolution(92013);
			// This is the final assignment. After it the method returns, and handlerCount holds
			// each distinct key produced above with the value from its last assignment. Any line
			// added below with a key already used would override every earlier entry for that key.
			handlerCount[ImageOptionsAspectDesigner.BuildDomain(37224)] = PaneScopeAspectDesigner.HideSolution(92017);
		}
	}
}
