/*
 * Fills two character-keyed tables that live as static fields on the QueueContext base class, and
 * supplies a fixed QuoteNode value for this subclass. The static constructor runs once, before the
 * first DirectoryToken is created or any of its static members is used, so the tables are only in
 * place after that point. Both tables use the same 37 keys: uppercase A to Z, digits 0 to 9, and
 * space. Instances carry no state of their own.
 */
using System.Collections.Generic;
namespace MivaFen.Xamarin.Mac
{
	internal class DirectoryToken : QueueContext
	{
		/// <summary>
		/// The tables are shared through the base class, not owned by DirectoryToken. Any later
		/// assignment to QueueContext.queryHeader or QueueContext.currentCategory replaces these
		/// tables for every reader. Code that reads them through QueueContext alone does not
		/// trigger this constructor.
		/// </summary>
		static DirectoryToken()
		{
			// Starts from a new empty dictionary rather than adding to an existing one, so a table
			// already held in the field is discarded. Only the keys listed here exist afterwards.
			// An indexer lookup for any other character, such as a lowercase letter or
			// punctuation, throws KeyNotFoundException.
			QueueContext.queryHeader = new Dictionary<char, int> ();
			QueueContext.queryHeader ['A'] = 1536;
			QueueContext.queryHeader ['B'] = 1415;
			QueueContext.queryHeader ['C'] = 1290;
			QueueContext.queryHeader ['D'] = 1554;
			QueueContext.queryHeader ['E'] = 1130;
			QueueContext.queryHeader ['F'] = 1107;
			QueueContext.queryHeader ['G'] = 1488;
			QueueContext.queryHeader ['H'] = 1642;
			QueueContext.queryHeader ['I'] = 714;
			QueueContext.queryHeader ['J'] = 1046;
			QueueContext.queryHeader ['K'] = 1413;
			QueueContext.queryHeader ['L'] = 1107;
			QueueContext.queryHeader ['M'] = 2021;
			QueueContext.queryHeader ['N'] = 1662;
			QueueContext.queryHeader ['O'] = 1566;
			QueueContext.queryHeader ['P'] = 1343;
			QueueContext.queryHeader ['Q'] = 1566;
			QueueContext.queryHeader ['R'] = 1396;
			QueueContext.queryHeader ['S'] = 1173;
			QueueContext.queryHeader ['T'] = 1302;
			QueueContext.queryHeader ['U'] = 1515;
			QueueContext.queryHeader ['V'] = 1437;
			QueueContext.queryHeader ['W'] = 2156;
			QueueContext.queryHeader ['X'] = 1437;
			QueueContext.queryHeader ['Y'] = 1331;
			QueueContext.queryHeader ['Z'] = 1312;
			QueueContext.queryHeader ['0'] = 1226;
			QueueContext.queryHeader ['1'] = 989;
			QueueContext.queryHeader ['2'] = 1226;
			QueueContext.queryHeader ['3'] = 1226;
			QueueContext.queryHeader ['4'] = 1271;
			QueueContext.queryHeader ['5'] = 1226;
			QueueContext.queryHeader ['6'] = 1226;
			QueueContext.queryHeader ['7'] = 1226;
			QueueContext.queryHeader ['8'] = 1226;
			QueueContext.queryHeader ['9'] = 1226;
			// Space gets its own integer entry, so spaces can be looked up like letters and
			// digits.
			QueueContext.queryHeader [' '] = 532;
			// Each string value is produced by a separate FileCollection.DetachQueue call with an
			// integer argument. All 36 calls run during this static constructor. If one throws,
			// the type initializer fails and DirectoryToken cannot be used.
			QueueContext.currentCategory = new Dictionary<char, string> ();
			QueueContext.currentCategory ['A'] = FileCollection.DetachQueue (89989);
			QueueContext.currentCategory ['B'] = FileCollection.DetachQueue (90503);
			QueueContext.currentCategory ['C'] = FileCollection.DetachQueue (92171);
			QueueContext.currentCategory ['D'] = FileCollection.DetachQueue (93659);
			QueueContext.currentCategory ['E'] = FileCollection.DetachQueue (94619);
			QueueContext.currentCategory ['F'] = FileCollection.DetachQueue (94893);
			QueueContext.currentCategory ['G'] = FileCollection.DetachQueue (95125);
			QueueContext.currentCategory ['H'] = FileCollection.DetachQueue (96631);
			QueueContext.currentCategory ['I'] = FileCollection.DetachQueue (96899);
			QueueContext.currentCategory ['J'] = FileCollection.DetachQueue (96996);
			QueueContext.currentCategory ['K'] = FileCollection.DetachQueue (97694);
			QueueContext.currentCategory ['L'] = FileCollection.DetachQueue (98120);
			QueueContext.currentCategory ['M'] = FileCollection.DetachQueue (98262);
			QueueContext.currentCategory ['N'] = FileCollection.DetachQueue (99282);
			QueueContext.currentCategory ['O'] = FileCollection.DetachQueue (100144);
			QueueContext.currentCategory ['P'] = FileCollection.DetachQueue (101944);
			QueueContext.currentCategory ['Q'] = FileCollection.DetachQueue (102762);
			QueueContext.currentCategory ['R'] = FileCollection.DetachQueue (104448);
			QueueContext.currentCategory ['S'] = FileCollection.DetachQueue (105836);
			QueueContext.currentCategory ['T'] = FileCollection.DetachQueue (107950);
			QueueContext.currentCategory ['U'] = FileCollection.DetachQueue (108142);
			QueueContext.currentCategory ['V'] = FileCollection.DetachQueue (109010);
			QueueContext.currentCategory ['W'] = FileCollection.DetachQueue (109366);
			QueueContext.currentCategory ['X'] = FileCollection.DetachQueue (110288);
			QueueContext.currentCategory ['Y'] = FileCollection.DetachQueue (111134);
			QueueContext.currentCategory ['Z'] = FileCollection.DetachQueue (111686);
			QueueContext.currentCategory ['0'] = FileCollection.DetachQueue (111918);
			QueueContext.currentCategory ['1'] = FileCollection.DetachQueue (112960);
			QueueContext.currentCategory ['2'] = FileCollection.DetachQueue (113472);
			QueueContext.currentCategory ['3'] = FileCollection.DetachQueue (114992);
			QueueContext.currentCategory ['4'] = FileCollection.DetachQueue (116938);
			QueueContext.currentCategory ['5'] = FileCollection.DetachQueue (117522);
			QueueContext.currentCategory ['6'] = FileCollection.DetachQueue (118822);
			QueueContext.currentCategory ['7'] = FileCollection.DetachQueue (120960);
			QueueContext.currentCategory ['8'] = FileCollection.DetachQueue (121594);
			QueueContext.currentCategory ['9'] = FileCollection.DetachQueue (124766);
			// Space maps to a literal string instead of a DetachQueue result, which keeps the key
			// set identical to queryHeader.
			QueueContext.currentCategory [' '] = "";
		}
		/// <summary>
		/// Takes no arguments and does nothing, because all set-up happens in the static
		/// constructor.
		/// </summary>
		public DirectoryToken()
		{

		}
		/// <summary>
		/// Overrides the base property with a constant that is the same for every instance and
		/// never changes.
		/// </summary>
		internal override double QuoteNode
		{
			get
			{
				return 1490.944;
			}
		}
	}
}
