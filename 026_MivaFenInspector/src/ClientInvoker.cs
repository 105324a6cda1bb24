/*
 * Feeds point data into a DirectoryContext through SelectionLayout calls and tracks four kinds of
 * state alongside it. It keeps a current point (activeManager), a start point (messageCollection),
 * an optional mirrored point (addressAvailable) and a running bounding box. The relative variants
 * (JoinEmulator, ReplaceTextFile, CopyMethod, SaveAspect, ExitToolbar, FreeView) add the current
 * point to their arguments and then behave like their absolute counterparts. The straight-segment
 * methods clear the mirrored point, and the curve methods set it for the next DisposeGroup or
 * EditBuilder. Every method that adds coordinates passes them to EditSymbol, so ExitAssistant
 * reports a box enclosing all recorded points.
 */
using System;

namespace MivaFen.Inspector
{
	public class ClientInvoker
	{
		/// <summary>
		/// Smallest first and second coordinate seen (lineAvailable, managerInitialized) and
		/// largest (activeMessage, lastPropStore); after construction only EditSymbol changes these
		/// four.
		/// </summary>
		double lineAvailable;
		double managerInitialized;
		double activeMessage;
		double lastPropStore;
		/// <summary>
		/// Target of every SelectionLayout call in this class; exposed as RemoveProcess and
		/// extended from another instance by AttachNetwork.
		/// </summary>
		DirectoryContext childVariable;
		/// <summary>
		/// Start point, set only by ReduceDialog and JoinEmulator and copied back into the current
		/// point by SelectProcess.
		/// </summary>
		ActionList messageCollection;
		/// <summary>
		/// Current point; relative methods add it to their arguments, and most recording methods
		/// move it to their last point.
		/// </summary>
		ActionList activeManager;
		/// <summary>
		/// Point mirrored through the last end point; null means none, and DisposeGroup and
		/// EditBuilder then fall back to the current point.
		/// </summary>
		ActionList addressAvailable;

		/// <summary>
		/// The chained assignments seed both minimums with one looked-up value and both maximums
		/// with another, so ExitAssistant before any point reports the box built from these seeds.
		/// </summary>
		public ClientInvoker()
		{
			childVariable = new DirectoryContext();
			activeManager = new ActionList();
			messageCollection = new ActionList();
			addressAvailable = null;

			lineAvailable = managerInitialized = PaneManagerContextEditor.AttachDrive(1393466);
			lastPropStore = activeMessage = PaneManagerContextEditor.AttachDrive(1393474);
		}

		internal DirectoryContext RemoveProcess
		{
			get { return childVariable; }
		}

		/// <summary>
		/// Returns the live current-point object rather than a snapshot, so changing its SaveLine
		/// or RebuildAddin moves the point that the relative methods offset from.
		/// </summary>
		internal ActionList DisposeMethod
		{
			get { return activeManager; }
		}

		/// <summary>
		/// Builds a new NetworkScope on each read from the minimums and the spans; for example,
		/// minimums (2,3) and maximums (10,7) give NetworkScope(2, 3, 8, 4).
		/// </summary>
		internal NetworkScope ExitAssistant
		{
			get { return new NetworkScope(lineAvailable, managerInitialized, activeMessage - lineAvailable, lastPropStore - managerInitialized); }
		}

		/// <summary>
		/// The parameters shadow the bound fields, hence the this. prefix; for example, bounds min
		/// (1,1) max (4,4) with a point (6,-2) become min (1,-2) max (6,4).
		/// </summary>
		void EditSymbol(double lineAvailable, double managerInitialized)
		{
			if (lineAvailable < this.lineAvailable) { this.lineAvailable = lineAvailable; };
			if (managerInitialized < this.managerInitialized) { this.managerInitialized = managerInitialized; }

			if (lineAvailable > activeMessage) { activeMessage = lineAvailable; };
			if (managerInitialized > lastPropStore) { lastPropStore = managerInitialized; }
		}

		/// <summary>
		/// Writes the other instance's context into this one's; this instance's bounds, current
		/// point and start point are left unchanged.
		/// </summary>
		public void AttachNetwork(ClientInvoker lineAvailable)
		{
			lineAvailable.RemoveProcess.WriteTo(childVariable);
		}

		/// <summary>
		/// Sets the current point and the start point together so that a later SelectProcess
		/// returns here; clearing the mirrored point makes the next DisposeGroup or EditBuilder
		/// start from this point.
		/// </summary>
		public void ReduceDialog(double lineAvailable, double managerInitialized)
		{
			activeManager.SaveLine = lineAvailable;
			activeManager.RebuildAddin = managerInitialized;
			messageCollection.SaveLine = lineAvailable;
			messageCollection.RebuildAddin = managerInitialized;
			SelectionLayout.LoadReference(childVariable, lineAvailable, managerInitialized);

			addressAvailable = null;

			EditSymbol(lineAvailable, managerInitialized);
		}

		/// <summary>
		/// Offsets the current point first and then copies the result into the start point; for
		/// example, current (3,4) with arguments (1,-2) makes both points (4,2).
		/// </summary>
		internal void JoinEmulator(double lineAvailable, double managerInitialized)
		{
			activeManager.SaveLine += lineAvailable;
			activeManager.RebuildAddin += managerInitialized;
			messageCollection.SaveLine = activeManager.SaveLine;
			messageCollection.RebuildAddin = activeManager.RebuildAddin;
			SelectionLayout.LoadReference(childVariable, activeManager.SaveLine, activeManager.RebuildAddin);

			addressAvailable = null;

			EditSymbol(activeManager.SaveLine, activeManager.RebuildAddin);
		}

		/// <summary>
		/// Moves only the current point, through QuoteComponent rather than LoadReference; the
		/// start point stays where ReduceDialog or JoinEmulator left it.
		/// </summary>
		public void CopyLine(double lineAvailable, double managerInitialized)
		{
			activeManager.SaveLine = lineAvailable;
			activeManager.RebuildAddin = managerInitialized;
			SelectionLayout.QuoteComponent(childVariable, lineAvailable, managerInitialized);

			addressAvailable = null;

			EditSymbol(activeManager.SaveLine, activeManager.RebuildAddin);
		}

		/// <summary>
		/// Relative form of CopyLine: the sum is formed in the current point before it is passed on
		/// and added to the bounds.
		/// </summary>
		internal void ReplaceTextFile(double lineAvailable, double managerInitialized)
		{
			activeManager.SaveLine += lineAvailable;
			activeManager.RebuildAddin += managerInitialized;
			SelectionLayout.QuoteComponent(childVariable, activeManager.SaveLine, activeManager.RebuildAddin);

			addressAvailable = null;

			EditSymbol(activeManager.SaveLine, activeManager.RebuildAddin);
		}

		/// <summary>
		/// Throws before recording anything when the array is null; each visited element goes to
		/// QuoteComponent and widens the bounds.
		/// </summary>
		public void HidePartition(ActionList[] lineAvailable)
		{
			if (lineAvailable == null)
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(96499), IconConverterContextEditor.NavigateXmlFile(96512));

			for (int appButton = PaneManagerContextEditor.SaveLine(1393278); appButton < lineAvailable.Length; appButton += PaneManagerContextEditor.SaveLine(1393282))
			{
				SelectionLayout.QuoteComponent(childVariable, lineAvailable[appButton].SaveLine, lineAvailable[appButton].RebuildAddin);

				EditSymbol(lineAvailable[appButton].SaveLine, lineAvailable[appButton].RebuildAddin);
			}

			// The current point is taken from an element counted back from the end by looked-up
			// offsets, and only after the loop has recorded every visited element.
			activeManager.SaveLine = lineAvailable[lineAvailable.Length - PaneManagerContextEditor.SaveLine(1393286)].SaveLine;
			activeManager.RebuildAddin = lineAvailable[lineAvailable.Length - PaneManagerContextEditor.SaveLine(1393290)].RebuildAddin;

			addressAvailable = null;
		}

		public void DetachStore(ActionList[] lineAvailable)
		{
			// Rejects a null array and also an array whose length equals a looked-up count,
			// throwing ArgumentNullException in both cases.
			if (lineAvailable == null || lineAvailable.Length == PaneManagerContextEditor.SaveLine(1393294))
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(96499), IconConverterContextEditor.NavigateXmlFile(96557));

			// The opening point goes through LoadReference, and the loop then passes the elements
			// it visits to QuoteComponent.
			SelectionLayout.LoadReference(childVariable, lineAvailable[PaneManagerContextEditor.SaveLine(1393302)].SaveLine, lineAvailable[PaneManagerContextEditor.SaveLine(1393306)].RebuildAddin);

			for (int appButton = PaneManagerContextEditor.SaveLine(1393310); appButton < lineAvailable.Length; appButton += PaneManagerContextEditor.SaveLine(1393314))
			{
				SelectionLayout.QuoteComponent(childVariable, lineAvailable[appButton].SaveLine, lineAvailable[appButton].RebuildAddin);

				EditSymbol(lineAvailable[appButton].SaveLine, lineAvailable[appButton].RebuildAddin);
			}

			// ViewVector runs only after every loop point has been recorded, and the current point
			// is updated afterwards.
			SelectionLayout.ViewVector(childVariable);

			activeManager.SaveLine = lineAvailable[lineAvailable.Length - PaneManagerContextEditor.SaveLine(1393318)].SaveLine;
			activeManager.RebuildAddin = lineAvailable[lineAvailable.Length - PaneManagerContextEditor.SaveLine(1393322)].RebuildAddin;

			addressAvailable = null;
		}

		/// <summary>
		/// Treats the first pair as an origin and the second pair as an extent added to it, so both
		/// corners reach the bounds; (2,3,4,5) widens them with (2,3) and (6,8). The current point
		/// and mirrored point are untouched.
		/// </summary>
		public void PublishReference(double lineAvailable, double managerInitialized,
			double activeMessage, double lastPropStore, double childVariable, double messageCollection)
		{
			// The final boolean argument comes from comparing a looked-up integer with zero.
			SelectionLayout.IncreaseDockingPane(this.childVariable, lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, PaneManagerContextEditor.AttachDrive(1393326), PaneManagerContextEditor.SaveLine(1393334), PaneManagerContextEditor.SaveLine(1393338) != 0);

			EditSymbol(lineAvailable, managerInitialized);
			EditSymbol(lineAvailable + activeMessage, managerInitialized + lastPropStore);
		}

		/// <summary>
		/// Same bounds pattern as PublishReference, with the caller's flag passed through to
		/// CheckAddin.
		/// </summary>
		public void ProcessMenu(double lineAvailable, double managerInitialized,
			double activeMessage, double lastPropStore, double childVariable, double messageCollection, bool activeManager)
		{
			SelectionLayout.CheckAddin(this.childVariable, lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, PaneManagerContextEditor.AttachDrive(1393342), activeManager);

			EditSymbol(lineAvailable, managerInitialized);
			EditSymbol(lineAvailable + activeMessage, managerInitialized + lastPropStore);
		}

		/// <summary>
		/// Four-value variant: the origin and origin-plus-extent corners go to the bounds after
		/// SelectIcon records the shape.
		/// </summary>
		public void SelectMenuItem(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
		{
			SelectionLayout.SelectIcon(childVariable, lineAvailable, managerInitialized, activeMessage, lastPropStore, PaneManagerContextEditor.AttachDrive(1393350));

			EditSymbol(lineAvailable, managerInitialized);
			EditSymbol(lineAvailable + activeMessage, managerInitialized + lastPropStore);
		}

		/// <summary>
		/// Same two-corner bounds update as PublishReference; the last two doubles reach SaveDevice
		/// but not the bounds.
		/// </summary>
		public void DisableAssistant(double lineAvailable, double managerInitialized,
			double activeMessage, double lastPropStore, double childVariable, double messageCollection)
		{
			SelectionLayout.SaveDevice(this.childVariable, lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, PaneManagerContextEditor.AttachDrive(1393358));

			EditSymbol(lineAvailable, managerInitialized);
			EditSymbol(lineAvailable + activeMessage, managerInitialized + lastPropStore);
		}

		/// <summary>
		/// Records three points. The current point becomes the third, and the mirrored point is the
		/// third reflected away from the second; for example, second (4,6) and third (5,8) give
		/// (6,10). All three points widen the bounds.
		/// </summary>
		public void AddAssembly(double lineAvailable, double managerInitialized,
			double activeMessage, double lastPropStore, double childVariable, double messageCollection)
		{
			SelectionLayout.ChangeDomain(this.childVariable, lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection);

			activeManager.SaveLine = childVariable; activeManager.RebuildAddin = messageCollection;
			addressAvailable = new ActionList(childVariable + (childVariable - activeMessage), messageCollection + (messageCollection - lastPropStore));

			EditSymbol(lineAvailable, managerInitialized);
			EditSymbol(activeMessage, lastPropStore);
			EditSymbol(childVariable, messageCollection);
		}

		/// <summary>
		/// All three points are measured from the current point as it was at the call, because the
		/// arguments are evaluated before AddAssembly moves it.
		/// </summary>
		internal void CopyMethod(double lineAvailable, double managerInitialized,
			double activeMessage, double lastPropStore, double childVariable, double messageCollection)
		{
			AddAssembly(activeManager.SaveLine + lineAvailable, activeManager.RebuildAddin + managerInitialized,
						activeManager.SaveLine + activeMessage, activeManager.RebuildAddin + lastPropStore,
						activeManager.SaveLine + childVariable, activeManager.RebuildAddin + messageCollection);
		}

		/// <summary>
		/// The first point is the stored mirrored point when there is one, otherwise the current
		/// point; the arguments supply the second point and the end.
		/// </summary>
		internal void DisposeGroup(double lineAvailable, double managerInitialized,
			double activeMessage, double lastPropStore)
		{
			if (addressAvailable != null)
			{
				SelectionLayout.ChangeDomain(childVariable, addressAvailable.SaveLine, addressAvailable.RebuildAddin, lineAvailable, managerInitialized, activeMessage, lastPropStore);

				EditSymbol(addressAvailable.SaveLine, addressAvailable.RebuildAddin);
			}
			else
			{
				SelectionLayout.ChangeDomain(childVariable, activeManager.SaveLine, activeManager.RebuildAddin, lineAvailable, managerInitialized, activeMessage, lastPropStore);

				EditSymbol(activeManager.SaveLine, activeManager.RebuildAddin);
			}

			EditSymbol(lineAvailable, managerInitialized);
			EditSymbol(activeMessage, lastPropStore);

			// Updated last because ChangeDomain and EditSymbol above still need the old current
			// point or mirrored point; the new mirrored point reflects the second point through
			// the end.
			activeManager.SaveLine = activeMessage; activeManager.RebuildAddin = lastPropStore;
			addressAvailable = new ActionList(activeMessage + (activeMessage - lineAvailable), lastPropStore + (lastPropStore - managerInitialized));
		}

		internal void SaveAspect(double lineAvailable, double managerInitialized,
			double activeMessage, double lastPropStore)
		{
			// Offsets both argument pairs from the current point before DisposeGroup reads it
			// again for its own first point.
			DisposeGroup(activeManager.SaveLine + lineAvailable, activeManager.RebuildAddin + managerInitialized,
						activeManager.SaveLine + activeMessage, activeManager.RebuildAddin + lastPropStore);
		}

		/// <summary>
		/// Takes one middle point and an end. It derives two blended points, each scaling the
		/// middle coordinate by a looked-up factor, adding the current point for the first and the
		/// end for the second, then dividing by a looked-up divisor.
		/// </summary>
		internal void OrderComponent(double lineAvailable, double managerInitialized,
			double activeMessage, double lastPropStore)
		{
			double lineItem = ((lineAvailable * PaneManagerContextEditor.AttachDrive(1393366)) + activeManager.SaveLine) / PaneManagerContextEditor.AttachDrive(1393374);
			double managerItem = ((managerInitialized * PaneManagerContextEditor.AttachDrive(1393382)) + activeManager.RebuildAddin) / PaneManagerContextEditor.AttachDrive(1393390);

			double eventArgs = ((lineAvailable * PaneManagerContextEditor.AttachDrive(1393398)) + activeMessage) / PaneManagerContextEditor.AttachDrive(1393406);
			double xapFile = ((managerInitialized * PaneManagerContextEditor.AttachDrive(1393414)) + lastPropStore) / PaneManagerContextEditor.AttachDrive(1393422);

			SelectionLayout.ChangeDomain(childVariable, lineItem, managerItem, eventArgs, xapFile, activeMessage, lastPropStore);

			// Must come after lineItem and managerItem are computed, since those read the old
			// current point.
			activeManager.SaveLine = activeMessage; activeManager.RebuildAddin = lastPropStore;

			EditSymbol(lineItem, managerItem);
			EditSymbol(eventArgs, xapFile);
			EditSymbol(activeMessage, lastPropStore);

			// Mirrors the middle point through the end, so a following EditBuilder or DisposeGroup
			// continues from it.
			addressAvailable = new ActionList(activeMessage + (activeMessage - lineAvailable), lastPropStore + (lastPropStore - managerInitialized));
		}

		internal void ExitToolbar(double lineAvailable, double managerInitialized,
			double activeMessage, double lastPropStore)
		{
			// Both pairs are offset by the current point before OrderComponent uses that same
			// point for its first blend.
			OrderComponent(activeManager.SaveLine + lineAvailable, activeManager.RebuildAddin + managerInitialized,
							activeManager.SaveLine + activeMessage, activeManager.RebuildAddin + lastPropStore);
		}

		/// <summary>
		/// Chooses the middle point from the mirrored point if set, otherwise from the current
		/// point, and passes the arguments as the end.
		/// </summary>
		internal void EditBuilder(double lineAvailable, double managerInitialized)
		{
			if (addressAvailable != null)
				OrderComponent(addressAvailable.SaveLine, addressAvailable.RebuildAddin, lineAvailable, managerInitialized);
			else
				OrderComponent(activeManager.SaveLine, activeManager.RebuildAddin, lineAvailable, managerInitialized);
		}

		internal void FreeView(double lineAvailable, double managerInitialized)
		{
			// Only the end is offset; EditBuilder then reads the unchanged current point or the
			// mirrored point.
			EditBuilder(activeManager.SaveLine + lineAvailable, activeManager.RebuildAddin + managerInitialized);
		}

		public void RemoveGroup(ActionList[] lineAvailable)
		{
			// A null array throws ArgumentNullException, and an array shorter than a looked-up
			// minimum throws ArgumentException.
			if (lineAvailable == null)
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(96499), IconConverterContextEditor.NavigateXmlFile(96512));
			if (lineAvailable.Length < PaneManagerContextEditor.SaveLine(1393430))
				throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(96499), IconConverterContextEditor.NavigateXmlFile(96620));

			// Each pass hands three elements, chosen by looked-up offsets from the loop index, to
			// AddAssembly, so the current and mirrored points end up at the last group handled.
			for (int appButton = PaneManagerContextEditor.SaveLine(1393434); appButton < lineAvailable.Length; appButton += PaneManagerContextEditor.SaveLine(1393454))
			{
				AddAssembly(lineAvailable[appButton].SaveLine, lineAvailable[appButton].RebuildAddin,
							lineAvailable[appButton + PaneManagerContextEditor.SaveLine(1393438)].SaveLine, lineAvailable[appButton + PaneManagerContextEditor.SaveLine(1393442)].RebuildAddin,
							lineAvailable[appButton + PaneManagerContextEditor.SaveLine(1393446)].SaveLine, lineAvailable[appButton + PaneManagerContextEditor.SaveLine(1393450)].RebuildAddin);
			}
		}

		/// <summary>
		/// Same two-corner bounds pattern as SelectMenuItem, recorded through LoadCommand.
		/// </summary>
		public void ShowConnection(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
		{
			SelectionLayout.LoadCommand(childVariable, lineAvailable, managerInitialized, activeMessage, lastPropStore, PaneManagerContextEditor.AttachDrive(1393458));

			EditSymbol(lineAvailable, managerInitialized);
			EditSymbol(lineAvailable + activeMessage, managerInitialized + lastPropStore);
		}

		/// <summary>
		/// Returns the current point to the start point and calls ViewVector; the mirrored point is
		/// left as it was.
		/// </summary>
		public void SelectProcess()
		{
			activeManager.SaveLine = messageCollection.SaveLine;
			activeManager.RebuildAddin = messageCollection.RebuildAddin;
			SelectionLayout.ViewVector(childVariable);
		}
	}
}
