namespace MivaFen.Inspector
{
	/// <summary>
	/// Walks along one device scan line, keeping stepped source-space x and y positions through the
	/// transform in activeMessage.
	/// </summary>
	internal class LineSet
	{
		internal LineSet(ActionEventArgs A_0)
		{
			this.activeMessage = A_0;
		}

		private LineSet(ActionEventArgs A_0, double A_1, double A_2, int A_3) : this(A_0)
		{
			this.ToggleDatabase(A_1, A_2, A_3);
		}

		internal ActionEventArgs AttachDrive
		{
			get
			{
				return this.activeMessage;
			}
		}

		/// <summary>
		/// Transforms the span's start and end points once, converts them to fixed point, and sets
		/// up steppers that interpolate linearly over A_2 steps. Both points are needed because the
		/// transform may be rotated or skewed.
		/// </summary>
		internal void ToggleDatabase(double A_0, double A_1, int A_2)
		{
			double num = A_0;
			double num2 = A_1;
			this.activeMessage.CopyMethod(ref num, ref num2);
			int num3 = (int)(num * PaneManagerContextEditor.AttachDrive(50229) + PaneManagerContextEditor.AttachDrive(50237));
			int num4 = (int)(num2 * PaneManagerContextEditor.AttachDrive(50245) + PaneManagerContextEditor.AttachDrive(50253));
			// The end point is the same row shifted by the span length A_2. This assumes A_2 is at
			// least one, or both steppers span zero distance.
			num = A_0 + A_2;
			num2 = A_1;
			this.activeMessage.CopyMethod(ref num, ref num2);
			int num5 = (int)(num * PaneManagerContextEditor.AttachDrive(50261) + PaneManagerContextEditor.AttachDrive(50269));
			int num6 = (int)(num2 * PaneManagerContextEditor.AttachDrive(50277) + PaneManagerContextEditor.AttachDrive(50285));
			this.lastPropStore = new ResourceScope(num3, num5, A_2);
			this.childVariable = new ResourceScope(num4, num6, A_2);
		}

		/// <summary>
		/// Restarts the steppers from their current positions towards a new transformed target over
		/// A_2 steps.
		/// </summary>
		internal void EditConfig(double A_0, double A_1, int A_2)
		{
			this.activeMessage.CopyMethod(ref A_0, ref A_1);
			this.lastPropStore = new ResourceScope(this.lastPropStore.RemoveProcess, (int)(A_0 * PaneManagerContextEditor.AttachDrive(50293) + PaneManagerContextEditor.AttachDrive(50301)), A_2);
			this.childVariable = new ResourceScope(this.childVariable.RemoveProcess, (int)(A_1 * PaneManagerContextEditor.AttachDrive(50309) + PaneManagerContextEditor.AttachDrive(50317)), A_2);
		}

		/// <summary>
		/// Advances both axes together and returns the same instance, so callers can reassign it in
		/// a chain.
		/// </summary>
		public static LineSet RemoveProcess(LineSet A_0)
		{
			A_0.lastPropStore = ResourceScope.DisposeMethod(A_0.lastPropStore);
			A_0.childVariable = ResourceScope.DisposeMethod(A_0.childVariable);
			return A_0;
		}

		internal void DisposeMethod(ref int A_0, ref int A_1)
		{
			A_0 = this.lastPropStore.RemoveProcess;
			A_1 = this.childVariable.RemoveProcess;
		}

		private ResourceScope lastPropStore;

		private ResourceScope childVariable;

		private ActionEventArgs activeMessage;
	}
}
