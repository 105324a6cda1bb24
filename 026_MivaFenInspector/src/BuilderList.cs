/*
 * Base type that pairs a string with a ResourceSite and holds a PackageTree and a
 * PdfTextDirection. The static PublishReference method picks the concrete subclass from the site's
 * DetachRegistry flag: BidiTextRun when it is true, and ConfigContext when it is false. The
 * virtual members here only return default values or do nothing. ToString returns the stored
 * string.
 */
using MivaFen.Graphics.Text;
using System;

namespace MivaFen.Inspector
{
	internal class BuilderList
	{
		protected PackageTree lastPropStore;
		protected PdfTextDirection childVariable;
		protected string messageCollection;
		protected ResourceSite activeManager;

		protected BuilderList(string lineAvailable, ResourceSite managerInitialized)
		{
			this.messageCollection = lineAvailable;
			this.activeManager = managerInitialized;
			// The direction starts from a looked-up value and can be changed later through
			// ReplaceTextFile.
			this.childVariable = (PdfTextDirection) PaneManagerContextEditor.SaveLine(1401354);
		}

		internal PackageTree JoinEmulator
		{
			get
			{
				return lastPropStore;
			}
			set
			{
				lastPropStore = value;
			}
		}

		internal bool CopyLine
		{
			get
			{
				// A zero PackageTree gives a fixed looked-up answer. Any other value is true only
				// when it equals a second looked-up value.
				return (lastPropStore == 0 ? PaneManagerContextEditor.SaveLine(1401338) : (int)lastPropStore == PaneManagerContextEditor.SaveLine(1401334) ? 1 : 0) != 0;
			}
		}

		internal PdfTextDirection ReplaceTextFile
		{
			get
			{
				return childVariable;
			}
			set
			{
				childVariable = value;
			}
		}

		internal string HidePartition
		{
			get
			{
				return messageCollection;
			}
		}

		internal ResourceSite DetachStore
		{
			get
			{
				return activeManager;
			}
		}

		internal virtual void RemoveProcess(char[] lineAvailable)
		{
		}

		internal virtual void DisposeMethod(char[] lineAvailable)
		{
		}

		internal virtual double ExitAssistant(bool lineAvailable)
		{
			// Default result for subclasses that don't override this; it is a double from
			// AttachDrive, not from SaveLine.
			return PaneManagerContextEditor.AttachDrive(1401342);
		}

		internal virtual BuilderTree EditSymbol(OptionsLoader lineAvailable)
		{
			return null;
		}

		internal virtual bool AttachNetwork(System.IO.Stream lineAvailable, byte[] managerInitialized, byte[] activeMessage, double lastPropStore)
		{
			return PaneManagerContextEditor.SaveLine(1401350) != 0;
		}

		internal virtual System.Collections.Generic.List<BuilderList> EditConfig()
		{
			return null;
		}

		internal static BuilderList PublishReference(string lineAvailable, ResourceSite managerInitialized, PdfTextDirection activeMessage)
		{
			// Checks that the site is not null before ProcessMenu reads its DetachRegistry
			// property.
			if (managerInitialized == null)
			{
				throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(101909));
			}
			// The text direction is passed only to BidiTextRun; ConfigContext never receives it.
			if (ProcessMenu(lineAvailable, managerInitialized))
				return new BidiTextRun(lineAvailable, managerInitialized, activeMessage);
			else
			{
				return new ConfigContext(lineAvailable, managerInitialized);
			}
		}

		/// <summary>
		/// The string argument is not used; the answer depends only on the site.
		/// </summary>
		internal static bool ProcessMenu(string lineAvailable, ResourceSite managerInitialized)
		{
			return managerInitialized.DetachRegistry;
		}

		public override string ToString()
		{
			return HidePartition;
		}
	}
}
