/*
 * Declares an internal partial class whose public parameterless constructor does nothing.
 */
namespace MivaFen.Mono {
	internal partial class PartitionToken
    {
		public PartitionToken() {
		}
	};
}
