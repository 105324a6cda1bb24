/*
 * Registers a block of PdfNames members in the shared nodeInitialized table, keying each one by
 * the value SelectionResolver.NavigateProcess returns for a fixed integer. EditAspect is private,
 * static and takes no arguments, so it works only through that static table and has to be invoked
 * from other code in the PdfNames partial class. Each statement first computes a key and then
 * stores a member's current value under it, so the table holds these entries only after the call
 * has run.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Core
{
	public partial class PdfNames
	{
		#region 'Propriétés'
		#endregion

		#region 'Méthodes'
		/// <summary>
		/// Fills nodeInitialized with members whose names run from F to M in mostly alphabetical
		/// order. It returns nothing, so callers see its effect only by reading the table
		/// afterward. It has to run after the PdfNames members it reads have their values, because
		/// each value is read at the moment of its own assignment.
		/// </summary>
		private static void EditAspect()
		{
			// Every statement follows the same two steps. For example, NavigateProcess(453640) is
			// evaluated to get the key, then PdfNames.FormType is read and stored under that key.
			// Assignment goes through the indexer, so if nodeInitialized is a standard Dictionary,
			// a key that is already present is overwritten instead of raising an exception.
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453640)] = PdfNames.FormType;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453659)] = PdfNames.FOV;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(16892)] = PdfNames.FreeText;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453668)] = PdfNames.FRM;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453677)] = PdfNames.FS;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(23893)] = PdfNames.FT;
			// No order among these lines is needed for correctness. The sequence matters only when
			// two calls produce the same key, and then the entry written later replaces the
			// earlier one.
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(1716)] = PdfNames.FullScreen;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453684)] = PdfNames.Function;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453703)] = PdfNames.Functions;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(132169)] = PdfNames.FunctionType;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(31840)] = PdfNames.Gamma;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453724)] = PdfNames.GBK;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453733)] = PdfNames.Glitter;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453750)] = PdfNames.GoTo;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453761)] = PdfNames.GoToE;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453774)] = PdfNames.GoToR;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453787)] = PdfNames.Group;
			// GTS_PDFA1 and GTS_PDFX take much smaller arguments than their neighbours. Each
			// argument is passed straight to NavigateProcess, so nothing here relies on any
			// ordering or range among the integers.
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(520)] = PdfNames.GTS_PDFA1;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(501)] = PdfNames.GTS_PDFX;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453800)] = PdfNames.GTS_PDFXVersion;
			// H and the numbered H2 through H6 are separate members with separate arguments, so
			// each gets its own entry as long as their keys differ.
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(26430)] = PdfNames.H;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453833)] = PdfNames.H2;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453840)] = PdfNames.H3;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453847)] = PdfNames.H4;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453854)] = PdfNames.H5;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453861)] = PdfNames.H6;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453868)] = PdfNames.HAlign;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(25692)] = PdfNames.Height;
			// Helv and the four Helvetica variants are stored as five distinct entries. Nothing
			// here groups or aliases them, so a lookup has to use the exact key produced for the
			// variant it wants.
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(24527)] = PdfNames.Helv;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(24538)] = PdfNames.Helvetica;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(70488)] = PdfNames.HelveticaBold;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(70519)] = PdfNames.HelveticaOblique;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(70556)] = PdfNames.HelveticaBoldOblique;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453883)] = PdfNames.Hid;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453892)] = PdfNames.Hide;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453903)] = PdfNames.HideMenubar;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453928)] = PdfNames.HideToolbar;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453953)] = PdfNames.HideWindowUI;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(16952)] = PdfNames.Highlight;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453980)] = PdfNames.HOffset;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(78213)] = PdfNames.I;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(453997)] = PdfNames.IC;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(33337)] = PdfNames.ICCBased;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(26399)] = PdfNames.ID;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454004)] = PdfNames.Identity;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454023)] = PdfNames.IdentityH;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454044)] = PdfNames.IdentityV;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454065)] = PdfNames.IF;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(12840)] = PdfNames.Image;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(25629)] = PdfNames.ImageB;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(25644)] = PdfNames.ImageC;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454072)] = PdfNames.ImageI;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454087)] = PdfNames.ImageMask;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454108)] = PdfNames.IN;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454115)] = PdfNames.Index;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(78196)] = PdfNames.Indexed;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(789)] = PdfNames.Info;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(17047)] = PdfNames.Ink;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454128)] = PdfNames.InkList;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454145)] = PdfNames.Instances;
			// ImportData sits after Instances rather than with the other names starting with Im.
			// Each assignment is independent, so moving it changes nothing unless its key collides
			// with another one.
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(23696)] = PdfNames.ImportData;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(19821)] = PdfNames.Intent;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(19648)] = PdfNames.Interpolate;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454166)] = PdfNames.IsMap;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454179)] = PdfNames.IRT;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454188)] = PdfNames.ItalicAngle;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454213)] = PdfNames.IT;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454220)] = PdfNames.IX;
			// To register another member, add one more statement of the same shape with its own
			// argument. A member that has no statement here gets no entry from this method.
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(23719)] = PdfNames.JavaScript;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454227)] = PdfNames.JBIG2Decode;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454252)] = PdfNames.JBIG2Globals;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454279)] = PdfNames.JPXDecode;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454300)] = PdfNames.JS;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(134737)] = PdfNames.K;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(195)] = PdfNames.Keywords;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(24620)] = PdfNames.Kids;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454307)] = PdfNames.L;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454312)] = PdfNames.L2R;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(78218)] = PdfNames.Lab;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454321)] = PdfNames.Lang;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454332)] = PdfNames.Language;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454351)] = PdfNames.Last;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(70317)] = PdfNames.LastChar;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454362)] = PdfNames.LastPage;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(23634)] = PdfNames.Launch;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(66426)] = PdfNames.Leading;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454381)] = PdfNames.Lbl;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454390)] = PdfNames.LBody;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454403)] = PdfNames.LE;
			// Length and Length1 through Length3 each get their own entry, so every numbered key
			// has to be registered separately, as it is here.
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454410)] = PdfNames.Length;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454425)] = PdfNames.Length1;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454442)] = PdfNames.Length2;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454459)] = PdfNames.Length3;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454476)] = PdfNames.LI;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454483)] = PdfNames.Limits;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(16911)] = PdfNames.Line;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454498)] = PdfNames.Linear;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(16881)] = PdfNames.Link;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454513)] = PdfNames.ListMode;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454532)] = PdfNames.Location;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454551)] = PdfNames.Lock;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454562)] = PdfNames.Locked;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454577)] = PdfNames.LS;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454584)] = PdfNames.LZWDecode;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(23881)] = PdfNames.M;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454605)] = PdfNames.Material;
			// Material and Matrix come before MacExpertEncoding, and MediaBox before MCD. This
			// breaks alphabetical order but has no effect, since no statement depends on another.
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454624)] = PdfNames.Matrix;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454639)] = PdfNames.MacExpertEncoding;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454676)] = PdfNames.MacRomanEncoding;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454711)] = PdfNames.Marked;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454726)] = PdfNames.MarkInfo;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454745)] = PdfNames.Mask;
			// max and Max differ only in case and are read from two different members with two
			// different arguments. Whether they end up under distinct keys depends on what
			// NavigateProcess returns for each.
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454756)] = PdfNames.max;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454765)] = PdfNames.Max;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(138101)] = PdfNames.MaxLen;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(66526)] = PdfNames.MaxWidth;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454774)] = PdfNames.MediaBox;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454793)] = PdfNames.MCD;
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(454802)] = PdfNames.MCID;
			// MCR is the last entry set here. If any NavigateProcess call or assignment above
			// throws, the entries written before it stay in the table and the ones after it are
			// skipped, since nothing here rolls them back.
			PdfNames.nodeInitialized[SelectionResolver.NavigateProcess(15337)] = PdfNames.MCR;
		}
		#endregion
	}
}
