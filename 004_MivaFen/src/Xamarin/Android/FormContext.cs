/*
 * Extends TemplateEventArgs, built from a PdfCosDictionary, with three lists of rectangles, redact
 * types and colors, a list of booleans and a single boolean flag, each exposed through a property
 * over a private field.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Redaction;


namespace MivaFen.Xamarin.Android
{
	internal class FormContext : TemplateEventArgs
	{
		internal FormContext(PdfCosDictionary dict) : base(dict)
		{
			// Each list is created once here and never reassigned, so every getter returns the
			// same instance and callers add to it in place.
			this.versionCache = new List<PdfStandardRectangle>();

			CleanMethod = new Core.Encodings.PdfEncodingCollection();
			currentHandler = new List<PdfContentRedactType>();

			optionsCount = new List<bool>();

			activeTimer = new List<PdfColor>();
		}

		internal List<PdfStandardRectangle> OpenPackage
		{
			get
			{
				return versionCache;
			}
		}

		internal List<PdfContentRedactType> RebuildIcon
		{
			get
			{
				return currentHandler;
			}
		}

		internal List<PdfColor> DisconnectCommand
		{
			get
			{
				return activeTimer;
			}
		}

		internal List<bool> RemoveServer
		{
			get
			{
				return optionsCount;
			}
		}

		internal bool CloneDomain
		{
			get
			{
				return sessionSet;
			}
			set
			{
				sessionSet = value;
			}
		}

		private List<PdfStandardRectangle> versionCache;

		private List<PdfContentRedactType> currentHandler;

		private List<PdfColor> activeTimer;

		private List<bool> optionsCount;

		private bool sessionSet;
	}
}
