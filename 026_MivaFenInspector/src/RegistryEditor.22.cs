/*
 * Four static properties each build a fresh RegistryEditor from a ResourceCollection; they differ
 * only in the AddAspect text and the FormCollection inside it.
 */
namespace MivaFen.Inspector
{
	public partial class RegistryEditor : ProcessResolver
	{
		public static RegistryEditor QuoteComponent
		{
			// Each read constructs a new instance, so callers never share one.
			get
			{
				// Unlike the other three, this preset passes false to FormCollection and gives
				// DisposeMethod one value instead of an empty array.
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = "VIEW",
					QuoteComponent = new FormCollection(false)
					{
						DisposeMethod = new double[]
						{
							4.19053936362698
						}
					}
				});
			}
		}

		public static RegistryEditor AddAspect
		{
			get
			{
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = "COMPILE",
					QuoteComponent = new FormCollection(true)
					{
						DisposeMethod = new double[]
						{
						}
					}
				});
			}
		}

		public static RegistryEditor RegisterCondition
		{
			get
			{
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = "ADD",
					QuoteComponent = new FormCollection(true)
					{
						DisposeMethod = new double[]
						{
						}
					}
				});
			}
		}

		public static RegistryEditor UnregisterServer
		{
			get
			{
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = "DEL",
					QuoteComponent = new FormCollection(true)
					{
						DisposeMethod = new double[]
						{
						}
					}
				});
			}
		}
	}
}
