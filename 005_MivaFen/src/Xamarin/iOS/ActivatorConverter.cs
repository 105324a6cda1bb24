/*
 * Holds a fixed table of transition records, seven rows of six entries each, where every record
 * carries a next state, a form index and an action code. The nested record type only stores these
 * three values and exposes them through read-only properties.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class ActivatorConverter
	{
		/// <summary>
		/// Every row starts with (7,7,0) and (7,0,2), and in every row column 2 has action 1 and
		/// column 5 has action 6. For example, row 1 column 4 reads as next state 7, form index 2,
		/// action 5.
		/// </summary>
		internal static ProcessAttribute[][] sessionCount = new ProcessAttribute[][]{
			new ProcessAttribute[]{
				new ProcessAttribute(7, 7, 0),
				new ProcessAttribute(7, 0, 2),
				new ProcessAttribute(7, 0, 1),
				new ProcessAttribute(7, 0, 2),
				new ProcessAttribute(7, 0, 1),
				new ProcessAttribute(7, 0, 6)
			},
			new ProcessAttribute[]{
				new ProcessAttribute(7, 7, 0),
				new ProcessAttribute(7, 0, 2),
				new ProcessAttribute(7, 0, 1),
				new ProcessAttribute(7, 0, 2),
				new ProcessAttribute(7, 2, 5),
				new ProcessAttribute(7, 0, 6)
			},
			new ProcessAttribute[]{
				new ProcessAttribute(7, 7, 0),
				new ProcessAttribute(7, 0, 2),
				new ProcessAttribute(6, 1, 1),
				new ProcessAttribute(6, 1, 3),
				new ProcessAttribute(6, 1, 4),
				new ProcessAttribute(6, 1, 6)
			},
			new ProcessAttribute[]{
				new ProcessAttribute(7, 7, 0),
				new ProcessAttribute(7, 0, 2),
				new ProcessAttribute(4, 1, 1),
				new ProcessAttribute(4, 1, 3),
				new ProcessAttribute(4, 1, 4),
				new ProcessAttribute(4, 1, 6)
			},
			new ProcessAttribute[]{
				new ProcessAttribute(7, 7, 0),
				new ProcessAttribute(7, 0, 2),
				new ProcessAttribute(5, 0, 1),
				new ProcessAttribute(5, 0, 2),
				new ProcessAttribute(5, 2, 5),
				new ProcessAttribute(5, 0, 6)
			},
			new ProcessAttribute[]{
				new ProcessAttribute(7, 7, 0),
				new ProcessAttribute(7, 0, 2),
				new ProcessAttribute(0, 0, 1),
				new ProcessAttribute(0, 0, 2),
				new ProcessAttribute(0, 2, 5),
				new ProcessAttribute(0, 0, 6)
			},
			new ProcessAttribute[]{
				new ProcessAttribute(7, 7, 0),
				new ProcessAttribute(7, 0, 2),
				new ProcessAttribute(7, 0, 1),
				new ProcessAttribute(7, 0, 2),
				new ProcessAttribute(7, 3, 5),
				new ProcessAttribute(7, 0, 6)
			}
		};

		/// <summary>
		/// Immutable after construction, since the fields are set only in the constructor.
		/// </summary>
		internal class ProcessAttribute
		{
			private byte nextState;
			private byte formIndex;
			private short action;

			internal ProcessAttribute(byte nextState, byte formIndex, short action)
			{
				this.nextState = nextState;
				this.formIndex = formIndex;
				this.action = action;
			}

			/// <summary>
			/// Despite its name, this returns the stored next state; EnableToolbar below returns
			/// the form index and DisposeDialog the action.
			/// </summary>
			internal byte AttachServer
			{
				get { return this.nextState; }
			}

			internal byte EnableToolbar
			{
				get { return this.formIndex; }
			}

			internal short DisposeDialog
			{
				get { return this.action; }
			}
		}
	}
}
