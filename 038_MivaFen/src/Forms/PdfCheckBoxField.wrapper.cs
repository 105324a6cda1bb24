/*
 * Implements a check-box form field whose state lives on its widgets. The public constructor
 * builds a new button field dictionary with one widget that starts Off, while the internal
 * constructor wraps an existing dictionary. Checked reads true when any widget is checked and
 * writes every widget. The field value is the export value of the first checked widget, or an
 * empty string. Incoming values may be null, a Boolean, or text matched against widget export
 * values.
 */
using System;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Forms
{

	public class PdfCheckBoxField : PdfField
	{
		public PdfCheckBoxField (string name) : base (name)
		{
			ProcessMenu (name);

			Type = PdfFieldType.CheckBox;

			AllocateResource [PdfNames.FT] = PdfNames.Btn;
			AllocateResource [PdfNames.Type] = PdfNames.Annot;
			AllocateResource [PdfNames.Subtype] = PdfNames.Widget;
			AllocateResource [PdfNames.H] = PdfNames.I;
			AllocateResource [PdfNames.AS] = PdfNames.Off;
			AllocateResource [PdfNames.V] = PdfNames.Off;
			// The 1x1 rectangle matches the 1x1 checked and unchecked appearances set on the
			// widget below.
			AllocateResource [PdfNames.Rect] = new PdfCosArray (new double [] { 0, 0, 1, 1 });
			AllocateResource [PdfNames.F] = new PdfCosNumber (4);
			AllocateResource [PdfNames.T] = new PdfCosString (name);

			PdfCosDictionary BS = new PdfCosDictionary ();

			BS [PdfNames.S] = PdfNames.S;
			BS [PdfNames.W] = new PdfCosNumber (1);
			AllocateResource [PdfNames.BS] = BS;

			PdfCosDictionary N1 = new PdfCosDictionary ();

			N1 [PdfNames.Yes] = PdfCosNull.UpdateOptions;

			PdfCosDictionary AP = new PdfCosDictionary ();

			AP [PdfNames.N] = N1;
			AllocateResource [PdfNames.AP] = AP;

			// The dictionary is complete before it goes to WindowScope.PrintServer, and Widgets
			// [0] is used only after BuildConnection (true) has run.
			AllocateReference = WindowScope.PrintServer (AllocateResource);

			BuildConnection (true);

			Widgets [0].Font = new PdfStandardFont (PdfStandardFontFace.Helvetica, 10);
			Widgets [0].TextColor = new PdfRgbColor (0, 0, 0);
			(Widgets [0] as PdfCheckBoxWidget).CheckedStateNormalAppearance = new PdfAnnotationAppearance (1, 1);
			(Widgets [0] as PdfCheckBoxWidget).UncheckedStateNormalAppearance = new PdfAnnotationAppearance (1, 1);
		}

		internal PdfCheckBoxField (string addressInstance, PdfCosDictionary queryHeader, bool currentCategory, bool urlHandle) : base (addressInstance)
		{
			Type = PdfFieldType.CheckBox;

			AllocateResource = queryHeader;

			// When currentCategory is false, name and AllocateReference are not set here.
			if (currentCategory) {
				name = addressInstance;
				AllocateReference = WindowScope.PrintServer (AllocateResource);
			}

			BuildConnection (urlHandle);
		}

		public Boolean Checked {
			get {
				Boolean toBeCtrl = false;

				// The field counts as checked if any widget is checked; with no widgets the result
				// is false.
				for (Int32 bookmarkIndex = 0; bookmarkIndex < Widgets.Count; bookmarkIndex++) {
					PdfCheckBoxWidget LoopInstance = Widgets [bookmarkIndex] as PdfCheckBoxWidget;

					toBeCtrl = toBeCtrl || LoopInstance.Checked;
				}

				return toBeCtrl;
			}
			set {
				for (Int32 bookmarkIndex = 0; bookmarkIndex < Widgets.Count; bookmarkIndex++) {
					PdfCheckBoxWidget LoopInstance = Widgets [bookmarkIndex] as PdfCheckBoxWidget;

					LoopInstance.Checked = value;
				}
			}
		}

		protected override Object GetFieldValue ()
		{
			// Widgets are checked in order, so if widgets export A and B and only B is checked,
			// the result is B.
			for (Int32 bookmarkIndex = 0; bookmarkIndex < Widgets.Count; bookmarkIndex++) {
				PdfCheckBoxWidget LoopInstance = Widgets [bookmarkIndex] as PdfCheckBoxWidget;

				if (LoopInstance.Checked) {
					return LoopInstance.ExportValue;
				}
			}

			return "";
		}

		protected override void SetFieldValue (Object value)
		{
			if (value is null) {
				Checked = false;
				return;
			}

			// Only an exact Boolean takes this path; any other value, including the string "true",
			// is compared as text with the export values.
			if (value.GetType () == typeof (Boolean)) {
				Checked = (Boolean)value;
				return;
			}

			String nativeFrame = value.ToString ();

			// Every widget is cleared first, then only the first widget whose export value matches
			// is checked; text with no match leaves all widgets unchecked.
			Checked = false;

			for (Int32 bookmarkIndex = 0; bookmarkIndex < Widgets.Count; bookmarkIndex++) {
				PdfCheckBoxWidget LoopInstance = Widgets [bookmarkIndex] as PdfCheckBoxWidget;

				if (LoopInstance.ExportValue == nativeFrame) {
					LoopInstance.Checked = true;
					return;
				}
			}
		}

		protected override void SetFieldDefaultValue (Object value)
		{
			// Writes DV regardless of the current Value; null is stored as an
			// empty name, and the name prefix is added where missing.
			String htmlDocument = (value != null) ? value.ToString () : "";
			AllocateResource [PdfNames.DV] = new PdfCosName (htmlDocument.StartsWith (FileCollection.DetachQueue (131)) ? htmlDocument : FileCollection.DetachQueue (131) + htmlDocument);
		}

		internal override void PrintActivity (BookmarkStack addressInstance)
		{
			Boolean identifier = ReadOnly;

			ReadOnly = false;

			if (addressInstance.DisconnectPlugin.Length > 0) {
				// Drops the first character when the text starts with the DetachQueue (131)
				// string; empty text leaves Value unchanged.
				Int32 executionIndex = addressInstance.DisconnectPlugin.StartsWith (FileCollection.DetachQueue (131)) ? 1 : 0;

				Value = addressInstance.DisconnectPlugin.Substring (executionIndex);
			}

			// ReadOnly is restored before the base call, so the lift covers only the Value
			// assignment.
			ReadOnly = identifier;
			base.PrintActivity (addressInstance);
		}

		internal override void TestStub (ActivityProvider addressInstance)
		{
			Boolean identifier = ReadOnly;

			ReadOnly = false;
			Value = addressInstance.ChangeNode;
			ReadOnly = identifier;
		}
	}
}
