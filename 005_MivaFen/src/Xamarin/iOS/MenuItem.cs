/*
 * Extends PartitionLoader with four lists (rectangles, redaction types, colors and flags) and one
 * boolean. The constructor gives each instance a fresh PdfEncodingCollection. Each property
 * returns the list itself, so callers fill it in place, and nothing here keeps the four lists the
 * same length.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Redaction;
namespace MivaFen.Xamarin.iOS
{
	class MenuItem : PartitionLoader
	{
		List<PdfStandardRectangle> rectangles = new List<PdfStandardRectangle>();
		List<PdfContentRedactType> redactTypes = new List<PdfContentRedactType>();
		List<PdfColor> colors = new List<PdfColor>();
		List<bool> flags = new List<bool>();
		bool actionEnabled;
		internal MenuItem(PdfCosDictionary dictionary)
			: base(dictionary)
		{
			BatchBuildReference = new PdfEncodingCollection();
		}
		internal List<PdfStandardRectangle> NavigateNode {
			get {
				return rectangles;
			}
		}
		internal List<PdfContentRedactType> CheckActivator {
			get {
				return redactTypes;
			}
		}
		internal List<PdfColor> ReduceMenu {
			get {
				return colors;
			}
		}
		internal List<bool> NavigateEditor {
			get {
				return flags;
			}
		}
		internal bool NavigateAction {
			get {
				return actionEnabled;
			}
			set {
				actionEnabled = value;
			}
		}
	}
}
