/*
 * A plain holder for two long values and a long array, each exposed by an internal property with
 * no checks or other logic.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class DeploymentEventArgs
	{
		private long firstValue;
		private long secondValue;
		private long[] values;
		
		public DeploymentEventArgs() {}

		internal long PublishWindow {
			
			get { return this.firstValue; }
			set { this.firstValue = value; }
		} 

		internal long JoinAction {
			
			get { return this.secondValue; }
			set { this.secondValue = value; }
		}

		internal long[] OpenMenuItem {
			
			get { return this.values; }
			set { this.values = value; }
		}
	}
}
