/*
 * Fills the static lookup nodeInitialized with PdfNames members, storing each one under the key
 * that SelectionResolver.NavigateProcess returns for a fixed integer argument. All the work
 * happens in DeleteAddin, a parameterless static method that returns nothing. It makes one indexer
 * assignment per line, with no checks, loops or branches. Because the stored values are read from
 * PdfNames members, the method has to run after those members hold their final values, and
 * nodeInitialized must already exist when it starts. The entries run in one straight sequence,
 * from Metadata to Reference.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Core
{
	public partial class PdfNames
	{
		/// <summary>
		/// With no access modifier it is private, so only code inside PdfNames can call it. It
		/// takes no input, so each call repeats the same assignments with the same arguments.
		/// </summary>
		static void DeleteAddin ()
		{
			// On each line the NavigateProcess call is evaluated first to get the key, then the
			// PdfNames member is read and stored through the indexer. Nothing catches exceptions,
			// so if any call throws, the later lines do not run and the entries already set above
			// stay in place.
			nodeInitialized [SelectionResolver.NavigateProcess (454813)] = PdfNames.Metadata;
			// min here and Min on the next line are separate members with different arguments,
			// 454832 and 454841. The table keeps these case-distinct names apart only as long as
			// NavigateProcess returns different keys for those two numbers.
			nodeInitialized [SelectionResolver.NavigateProcess (454832)] = PdfNames.min;
			nodeInitialized [SelectionResolver.NavigateProcess (454841)] = PdfNames.Min;
			// The arguments do not form one sequence. This one, like several others below, falls
			// outside the rising run that most lines use. The argument for a new line therefore
			// has to be written as it is, not worked out from its neighbours.
			nodeInitialized [SelectionResolver.NavigateProcess (70454)] = PdfNames.MissingWidth;
			nodeInitialized [SelectionResolver.NavigateProcess (24506)] = PdfNames.MK;
			nodeInitialized [SelectionResolver.NavigateProcess (454850)] = PdfNames.MMType1;
			nodeInitialized [SelectionResolver.NavigateProcess (277)] = PdfNames.ModDate;
			nodeInitialized [SelectionResolver.NavigateProcess (454867)] = PdfNames.MR;
			nodeInitialized [SelectionResolver.NavigateProcess (454874)] = PdfNames.MS;
			nodeInitialized [SelectionResolver.NavigateProcess (74191)] = PdfNames.Multiply;
			nodeInitialized [SelectionResolver.NavigateProcess (16535)] = PdfNames.N;
			nodeInitialized [SelectionResolver.NavigateProcess (454881)] = PdfNames.n0;
			nodeInitialized [SelectionResolver.NavigateProcess (454888)] = PdfNames.n1;
			nodeInitialized [SelectionResolver.NavigateProcess (138094)] = PdfNames.n2;
			nodeInitialized [SelectionResolver.NavigateProcess (454895)] = PdfNames.n3;
			nodeInitialized [SelectionResolver.NavigateProcess (454902)] = PdfNames.n4;
			nodeInitialized [SelectionResolver.NavigateProcess (454909)] = PdfNames.NA;
			nodeInitialized [SelectionResolver.NavigateProcess (24452)] = PdfNames.Name;
			nodeInitialized [SelectionResolver.NavigateProcess (454916)] = PdfNames.Named;
			nodeInitialized [SelectionResolver.NavigateProcess (454929)] = PdfNames.Names;
			nodeInitialized [SelectionResolver.NavigateProcess (454942)] = PdfNames.Navigation;
			nodeInitialized [SelectionResolver.NavigateProcess (454965)] = PdfNames.NavigationPane;
			nodeInitialized [SelectionResolver.NavigateProcess (454996)] = PdfNames.Near;
			nodeInitialized [SelectionResolver.NavigateProcess (16330)] = PdfNames.NeedAppearances;
			nodeInitialized [SelectionResolver.NavigateProcess (455007)] = PdfNames.NewWindow;
			nodeInitialized [SelectionResolver.NavigateProcess (455028)] = PdfNames.Next;
			nodeInitialized [SelectionResolver.NavigateProcess (455039)] = PdfNames.NextPage;
			nodeInitialized [SelectionResolver.NavigateProcess (23918)] = PdfNames.NM;
			// A member whose name reads like an absent value is still stored like any other
			// member. If the member itself is unset when this runs, whatever it holds at that
			// moment is what the table keeps.
			nodeInitialized [SelectionResolver.NavigateProcess (1806)] = PdfNames.None;
			nodeInitialized [SelectionResolver.NavigateProcess (455058)] = PdfNames.NonFullScreenPageMode;
			nodeInitialized [SelectionResolver.NavigateProcess (455103)] = PdfNames.NonStruct;
			nodeInitialized [SelectionResolver.NavigateProcess (455124)] = PdfNames.Note;
			nodeInitialized [SelectionResolver.NavigateProcess (2031)] = PdfNames.NumCopies;
			nodeInitialized [SelectionResolver.NavigateProcess (455135)] = PdfNames.Nums;
			nodeInitialized [SelectionResolver.NavigateProcess (12787)] = PdfNames.O;
			nodeInitialized [SelectionResolver.NavigateProcess (455146)] = PdfNames.Obj;
			nodeInitialized [SelectionResolver.NavigateProcess (15346)] = PdfNames.OBJR;
			nodeInitialized [SelectionResolver.NavigateProcess (455155)] = PdfNames.ObjStm;
			nodeInitialized [SelectionResolver.NavigateProcess (455170)] = PdfNames.OC;
			nodeInitialized [SelectionResolver.NavigateProcess (12739)] = PdfNames.OCG;
			nodeInitialized [SelectionResolver.NavigateProcess (455177)] = PdfNames.OCGs;
			nodeInitialized [SelectionResolver.NavigateProcess (12748)] = PdfNames.OCMD;
			nodeInitialized [SelectionResolver.NavigateProcess (455188)] = PdfNames.OCProperties;
			// Off and OFF, like ON on a later line, are distinct members with distinct arguments,
			// 132644 and 88707, so each spelling gets its own entry.
			nodeInitialized [SelectionResolver.NavigateProcess (132644)] = PdfNames.Off;
			nodeInitialized [SelectionResolver.NavigateProcess (88707)] = PdfNames.OFF;
			nodeInitialized [SelectionResolver.NavigateProcess (88700)] = PdfNames.ON;
			nodeInitialized [SelectionResolver.NavigateProcess (14460)] = PdfNames.OneColumn;
			nodeInitialized [SelectionResolver.NavigateProcess (455215)] = PdfNames.Open;
			nodeInitialized [SelectionResolver.NavigateProcess (455226)] = PdfNames.OpenAction;
			// OP and op follow the same pattern. The case difference in the member name is matched
			// by a different argument, 74168 against 74175 on the next line.
			nodeInitialized [SelectionResolver.NavigateProcess (74168)] = PdfNames.OP;
			nodeInitialized [SelectionResolver.NavigateProcess (74175)] = PdfNames.op;
			nodeInitialized [SelectionResolver.NavigateProcess (74182)] = PdfNames.OPM;
			nodeInitialized [SelectionResolver.NavigateProcess (455249)] = PdfNames.Opt;
			nodeInitialized [SelectionResolver.NavigateProcess (132618)] = PdfNames.Order;
			nodeInitialized [SelectionResolver.NavigateProcess (455258)] = PdfNames.Ordering;
			nodeInitialized [SelectionResolver.NavigateProcess (455277)] = PdfNames.Oscillating;
			nodeInitialized [SelectionResolver.NavigateProcess (455302)] = PdfNames.Outlines;
			// Traced example: this line calls NavigateProcess(625) and stores
			// PdfNames.OutputCondition at the key it returns. The next line does the same with 658
			// and OutputConditionIdentifier. Changing either number moves that entry to a
			// different key, and this method then leaves the old key unset.
			nodeInitialized [SelectionResolver.NavigateProcess (625)] = PdfNames.OutputCondition;
			nodeInitialized [SelectionResolver.NavigateProcess (658)] = PdfNames.OutputConditionIdentifier;
			nodeInitialized [SelectionResolver.NavigateProcess (455321)] = PdfNames.OutputIntent;
			nodeInitialized [SelectionResolver.NavigateProcess (455348)] = PdfNames.OutputIntents;
			nodeInitialized [SelectionResolver.NavigateProcess (820)] = PdfNames.P;
			nodeInitialized [SelectionResolver.NavigateProcess (455377)] = PdfNames.Page;
			nodeInitialized [SelectionResolver.NavigateProcess (455388)] = PdfNames.PageLabels;
			nodeInitialized [SelectionResolver.NavigateProcess (14593)] = PdfNames.PageLayout;
			nodeInitialized [SelectionResolver.NavigateProcess (455411)] = PdfNames.PageMode;
			nodeInitialized [SelectionResolver.NavigateProcess (455430)] = PdfNames.Pages;
			nodeInitialized [SelectionResolver.NavigateProcess (455443)] = PdfNames.PaintType;
			nodeInitialized [SelectionResolver.NavigateProcess (455464)] = PdfNames.Panose;
			nodeInitialized [SelectionResolver.NavigateProcess (455479)] = PdfNames.Params;
			nodeInitialized [SelectionResolver.NavigateProcess (24631)] = PdfNames.Parent;
			nodeInitialized [SelectionResolver.NavigateProcess (455494)] = PdfNames.ParentTree;
			nodeInitialized [SelectionResolver.NavigateProcess (455517)] = PdfNames.PassContextClick;
			nodeInitialized [SelectionResolver.NavigateProcess (15641)] = PdfNames.Pattern;
			nodeInitialized [SelectionResolver.NavigateProcess (23162)] = PdfNames.PatternType;
			nodeInitialized [SelectionResolver.NavigateProcess (455552)] = PdfNames.PC;
			// Suppose two arguments ever gave the same key and the indexer replaces on set, as a
			// Dictionary or an array does. Because the assignments run top to bottom, the later
			// line's value would be the one left in the table.
			nodeInitialized [SelectionResolver.NavigateProcess (71934)] = PdfNames.PDF;
			nodeInitialized [SelectionResolver.NavigateProcess (455559)] = PdfNames.PdfDocEncoding;
			nodeInitialized [SelectionResolver.NavigateProcess (19922)] = PdfNames.Perceptual;
			nodeInitialized [SelectionResolver.NavigateProcess (455590)] = PdfNames.Perms;
			nodeInitialized [SelectionResolver.NavigateProcess (455603)] = PdfNames.Pg;
			nodeInitialized [SelectionResolver.NavigateProcess (455610)] = PdfNames.PI;
			nodeInitialized [SelectionResolver.NavigateProcess (455617)] = PdfNames.PlayCount;
			nodeInitialized [SelectionResolver.NavigateProcess (455638)] = PdfNames.PO;
			nodeInitialized [SelectionResolver.NavigateProcess (455645)] = PdfNames.Polygon;
			nodeInitialized [SelectionResolver.NavigateProcess (455662)] = PdfNames.PolyLine;
			nodeInitialized [SelectionResolver.NavigateProcess (17056)] = PdfNames.Popup;
			// To add a name, add one more line with its argument and member. Its position in the
			// list matters only when keys collide.
			nodeInitialized [SelectionResolver.NavigateProcess (455681)] = PdfNames.Position;
			nodeInitialized [SelectionResolver.NavigateProcess (455700)] = PdfNames.Predictor;
			nodeInitialized [SelectionResolver.NavigateProcess (455721)] = PdfNames.Preferred;
			nodeInitialized [SelectionResolver.NavigateProcess (455742)] = PdfNames.Presentation;
			nodeInitialized [SelectionResolver.NavigateProcess (455769)] = PdfNames.PreserveRB;
			nodeInitialized [SelectionResolver.NavigateProcess (455792)] = PdfNames.Prev;
			nodeInitialized [SelectionResolver.NavigateProcess (455803)] = PdfNames.PrevPage;
			nodeInitialized [SelectionResolver.NavigateProcess (455822)] = PdfNames.Print;
			nodeInitialized [SelectionResolver.NavigateProcess (455835)] = PdfNames.PrintArea;
			nodeInitialized [SelectionResolver.NavigateProcess (455856)] = PdfNames.PrintClip;
			nodeInitialized [SelectionResolver.NavigateProcess (455877)] = PdfNames.PrintPageRange;
			nodeInitialized [SelectionResolver.NavigateProcess (455908)] = PdfNames.PrintScaling;
			nodeInitialized [SelectionResolver.NavigateProcess (88737)] = PdfNames.PrintState;
			nodeInitialized [SelectionResolver.NavigateProcess (455935)] = PdfNames.Private;
			nodeInitialized [SelectionResolver.NavigateProcess (25659)] = PdfNames.ProcSet;
			nodeInitialized [SelectionResolver.NavigateProcess (231)] = PdfNames.Producer;
			nodeInitialized [SelectionResolver.NavigateProcess (25597)] = PdfNames.Properties;
			nodeInitialized [SelectionResolver.NavigateProcess (18976)] = PdfNames.PS;
			nodeInitialized [SelectionResolver.NavigateProcess (455952)] = PdfNames.PushPin;
			nodeInitialized [SelectionResolver.NavigateProcess (455969)] = PdfNames.PV;
			nodeInitialized [SelectionResolver.NavigateProcess (137803)] = PdfNames.Q;
			nodeInitialized [SelectionResolver.NavigateProcess (455976)] = PdfNames.QuadPoints;
			nodeInitialized [SelectionResolver.NavigateProcess (455999)] = PdfNames.Quote;
			nodeInitialized [SelectionResolver.NavigateProcess (13133)] = PdfNames.R;
			nodeInitialized [SelectionResolver.NavigateProcess (456012)] = PdfNames.R2L;
			nodeInitialized [SelectionResolver.NavigateProcess (456021)] = PdfNames.Range;
			nodeInitialized [SelectionResolver.NavigateProcess (456034)] = PdfNames.RC;
			nodeInitialized [SelectionResolver.NavigateProcess (456041)] = PdfNames.RBGroups;
			nodeInitialized [SelectionResolver.NavigateProcess (456060)] = PdfNames.Reason;
			nodeInitialized [SelectionResolver.NavigateProcess (456075)] = PdfNames.Recipients;
			nodeInitialized [SelectionResolver.NavigateProcess (24474)] = PdfNames.Rect;
			// This is the last assignment. If execution gets past it, every line ran without an
			// exception, so all the entries from Metadata to Reference are set.
			nodeInitialized [SelectionResolver.NavigateProcess (456098)] = PdfNames.Reference;
		}
	}
}
