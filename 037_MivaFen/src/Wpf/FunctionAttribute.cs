/*
 * Base type that keeps a name, a PdfFont, a text direction and an EmulatorCollection value. Its
 * virtual methods default to doing nothing or to returning 0, null or false. ExtractPath picks the
 * concrete subclass from the font: BookmarkSite, which also receives the direction, when the
 * font's TestCommand is true, and ComponentEditor otherwise.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using Path=System.IO.Path;

namespace MivaFen.Wpf
{
	internal class FunctionAttribute
	{
		#region Fields

		protected EmulatorCollection currentLog;
		protected PdfTextDirection firstId;
		protected string parentFilter;
		protected PdfFont colorHandle;

		#endregion
		#region Constructors

		protected FunctionAttribute(string valuesEnabled,
			PdfFont optionsCollection)
		{
			parentFilter = valuesEnabled;
			colorHandle = optionsCollection;
			// The direction starts as LeftToRight until ProcessPane sets it.
			firstId = PdfTextDirection.LeftToRight;
		}

		#endregion
		#region Properties

		internal EmulatorCollection OpenAspect
		{
			set { currentLog = value; }
			get { return currentLog; }
		}

		/// <summary>
		/// True when no EmulatorCollection value has been set, so it still holds the default, or
		/// when it equals EmulatorCollection.optionsCollection.
		/// </summary>
		internal bool ListCondition
		{
			get
			{
				return currentLog == default(EmulatorCollection) || currentLog == EmulatorCollection.optionsCollection;
			}
		}

		internal PdfTextDirection ProcessPane
		{
			set { firstId = value; }
			get { return firstId; }
		}

		internal string DetachDomain
		{
			get { return parentFilter; }
		}

		internal PdfFont ExitLine
		{
			get { return colorHandle; }
		}

		#endregion
		#region Methods

		internal virtual void BatchBuildForm(char[] valuesEnabled)
		{

		}

		internal virtual void Build(char[] valuesEnabled)
		{

		}

		internal virtual double ExitView(bool valuesEnabled)
		{
			return 0;
		}

		internal virtual PdfTextLineCollection SelectGroup(
			PdfStringLayoutOptions valuesEnabled)
		{
			return null;
		}

		internal virtual bool ToggleStore(Stream valuesEnabled,
			byte[] optionsCollection, byte[] currentMessage, double currentLog)
		{
			return false;
		}

		internal virtual List<FunctionAttribute> HideActivity()
		{
			return null;
		}

		#endregion
		#region Static methods

		/// <summary>
		/// A null font throws before SortBuilder reads it; the string and the direction are not
		/// checked.
		/// </summary>
		internal static FunctionAttribute ExtractPath(string valuesEnabled, 
			PdfFont optionsCollection, PdfTextDirection currentMessage)
		{
			if (optionsCollection == null)
				throw new ArgumentNullException(AssemblyDesigner.ViewDomain(81675));

			if (SortBuilder(valuesEnabled, optionsCollection))
				return new BookmarkSite(valuesEnabled, optionsCollection, currentMessage);
			return new ComponentEditor(valuesEnabled, optionsCollection);
		}

    /// <summary>
    /// Only the font's TestCommand decides the result; the string argument is not read.
    /// </summary>
    internal static bool SortBuilder(string valuesEnabled,
      PdfFont optionsCollection)
    {
      bool result = optionsCollection.TestCommand;

      return result;
    }

		#endregion
		#region Overridden methods

		/// <summary>
		/// Returns the name given at construction.
		/// </summary>
		public override string ToString()
		{
			return DetachDomain;
		}

		#endregion
	}
}
