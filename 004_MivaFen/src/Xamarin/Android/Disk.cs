/*
 * A PackageQueue variant whose ShowForm always reports 1; all of its state comes from the base
 * constructor.
 */
namespace MivaFen.Xamarin.Android
{
	internal class Disk : PackageQueue
	{
		protected internal Disk(MemoryManager lastNode, MemoryManager nextReason, MemoryManager captionPosition, ClientService lineInstance, ClientService variableCollection, ClientService previousReason) : base(lastNode, nextReason, captionPosition, lineInstance, variableCollection, previousReason)
		{
		}

		internal override int ShowForm
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Factory that forwards its six arguments unchanged to the constructor and returns the
		/// result typed as the base PackageQueue.
		/// </summary>
		internal static PackageQueue OpenTeltanex(MemoryManager lastNode, MemoryManager nextReason, MemoryManager captionPosition, ClientService lineInstance, ClientService variableCollection, ClientService previousReason)
		{
			return new Disk(lastNode, nextReason, captionPosition, lineInstance, variableCollection, previousReason);
		}

	}
}
