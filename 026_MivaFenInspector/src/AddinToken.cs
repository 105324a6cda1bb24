/*
 * Static entry points that take a string and a ResourceSite and return a list of items, a single
 * measure, or a joined string. Most overloads first pack their loose arguments into a new
 * OptionsLoader and then pass it on to the overload that takes an OptionsLoader. That overload
 * builds a ProjectAttribute with ProjectAttribute.JoinEmulator and gets a BuilderTree from its
 * RemoveProcess. SaveLine and RebuildAddin both work out the same measure from that tree: the item
 * count times the site's SaveAspect, plus a count derived from the items times the options'
 * PublishReference. RebuildAddin then joins the AttachDrive text of as many items as that measure
 * allows.
 */
using MivaFen.Graphics.Text;
using System;

namespace MivaFen.Inspector
{
	public class AddinToken
	{
		internal AddinToken()
		{
		}

		/// <summary>
		/// Builds a ProjectAttribute using a direction value from
		/// PaneManagerContextEditor.SaveLine. The result's SaveLine is what EditConfig returns when
		/// given a null array and a flag from the same lookup. The result's RebuildAddin is copied
		/// straight from the site's SaveAspect.
		/// </summary>
		public static ActionList OrderPartition(string lineAvailable, ResourceSite managerInitialized)
		{
			ProjectAttribute attribute = ProjectAttribute.JoinEmulator(lineAvailable, managerInitialized, (PdfTextDirection) PaneManagerContextEditor.SaveLine(1401358));
			ActionList result = new ActionList();
			result.SaveLine = attribute.EditConfig((double[]) null, PaneManagerContextEditor.SaveLine(1401362) != 0);
			result.RebuildAddin = managerInitialized.SaveAspect;
			return result;
		}

		public static BuilderTree NavigateXmlFile(string lineAvailable, ResourceSite managerInitialized, double activeMessage)
		{
			// When the caller gives no flag, it comes from a looked-up integer, and any nonzero
			// value counts as true.
			return NavigateXmlFile(lineAvailable, managerInitialized, activeMessage, PaneManagerContextEditor.SaveLine(1401366) != 0);
		}

		public static BuilderTree NavigateXmlFile(string lineAvailable, ResourceSite managerInitialized, double activeMessage, bool lastPropStore)
		{
			OptionsLoader options = new OptionsLoader();
			options.ReplaceTextFile = activeMessage;
			options.ProcessMenu = lastPropStore;
			return NavigateXmlFile(lineAvailable, managerInitialized, options);
		}

		public static BuilderTree NavigateXmlFile(string lineAvailable, ResourceSite managerInitialized, OptionsLoader activeMessage)
		{
			// The overloads above always pass a newly created OptionsLoader, so this check only
			// matters for direct callers.
			if (activeMessage == null)
			{
				throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(102110));
			}
			ProjectAttribute attribute = ProjectAttribute.JoinEmulator(lineAvailable, managerInitialized, activeMessage.SelectMenuItem);
			return attribute.RemoveProcess(activeMessage);
		}

		public static double SaveLine(string lineAvailable, ResourceSite managerInitialized, double activeMessage)
		{
			return SaveLine(lineAvailable, managerInitialized, activeMessage, PaneManagerContextEditor.SaveLine(1401370) != 0);
		}

		public static double SaveLine(string lineAvailable, ResourceSite managerInitialized, double activeMessage, bool lastPropStore)
		{
			OptionsLoader options = new OptionsLoader();
			options.ReplaceTextFile = activeMessage;
			options.ProcessMenu = lastPropStore;
			return SaveLine(lineAvailable, managerInitialized, options);
		}

		public static double SaveLine(string lineAvailable, ResourceSite managerInitialized, OptionsLoader activeMessage)
		{
			if (activeMessage == null)
			{
				throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(102181));
			}
			// Builds its items through the four-argument overload, so only ReplaceTextFile and
			// ProcessMenu reach that overload; every other field the caller set on the options is
			// dropped at this point.
			BuilderTree items = NavigateXmlFile(lineAvailable, managerInitialized, activeMessage.ReplaceTextFile, activeMessage.ProcessMenu);
			// Count times SaveAspect, plus (count minus a looked-up value) times PublishReference.
			// For example, 5 items with SaveAspect 2 and PublishReference 1 give 10, plus 5 minus
			// that value.
			return items.Count * managerInitialized.SaveAspect + (items.Count - PaneManagerContextEditor.SaveLine(1401374)) * activeMessage.PublishReference;
		}

		public static string RebuildAddin(string lineAvailable, ResourceSite managerInitialized, double activeMessage, double lastPropStore)
		{
			return RebuildAddin(lineAvailable, managerInitialized, activeMessage, lastPropStore, PaneManagerContextEditor.SaveLine(1401378) != 0);
		}

		public static string RebuildAddin(string lineAvailable, ResourceSite managerInitialized, double activeMessage, double lastPropStore, bool childVariable)
		{
			OptionsLoader options = new OptionsLoader();
			options.ReplaceTextFile = activeMessage;
			options.HidePartition = lastPropStore;
			options.ProcessMenu = childVariable;
			return RebuildAddin(lineAvailable, managerInitialized, options);
		}

		public static string RebuildAddin(string lineAvailable, ResourceSite managerInitialized, OptionsLoader activeMessage)
		{
			ProjectAttribute attribute = ProjectAttribute.JoinEmulator(lineAvailable, managerInitialized, activeMessage.SelectMenuItem);
			BuilderTree items = attribute.RemoveProcess(activeMessage);
			// This starting value is always replaced by one of the two branches below.
			int count = PaneManagerContextEditor.SaveLine(1401382);
			// The same measure that SaveLine returns, but worked out from the options' own fields,
			// not a rebuilt set of options.
			double width = items.Count * managerInitialized.SaveAspect + (items.Count - PaneManagerContextEditor.SaveLine(1401386)) * activeMessage.PublishReference;
			// The comparison picks a branch. One branch keeps every item. The other keeps as many
			// whole items as fit in HidePartition, at SaveAspect plus PublishReference per item.
			if ((!(width <= activeMessage.HidePartition) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1401390))
				count = items.Count;
			else
			{
				// The integer cast truncates. For example, a HidePartition of 10 with SaveAspect 2
				// and PublishReference 1 keeps 3 items, and the result is never more than
				// items.Count.
				count = System.Math.Min((int)(activeMessage.HidePartition / (managerInitialized.SaveAspect + activeMessage.PublishReference)), items.Count);
			}
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			// The loop start and the step both come from PaneManagerContextEditor.SaveLine, not
			// from literals.
			for (int index = PaneManagerContextEditor.SaveLine(1401394); index < count; index += PaneManagerContextEditor.SaveLine(1401398))
			{
				builder.Append(items[index].AttachDrive);
			}
			return builder.ToString();
		}
	}
}
