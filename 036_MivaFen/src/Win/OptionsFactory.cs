/*
 * Mutable holder for a ServerContext array, two integers and two BitmapInvoker values, exposed
 * through unchecked get/set properties.
 */
namespace MivaFen.Win
{
	internal class OptionsFactory
	{
		/// <summary>
		/// Nothing in this class assigns this field, so it is null until UnregisterPartition is
		/// set.
		/// </summary>
		private ServerContext[] previousMessage;

		private int wrapperInitialized;

		private int fontCollection;

		/// <summary>
		/// Both BitmapInvoker fields keep their type's default value until they are set.
		/// </summary>
		private BitmapInvoker handlerDisposed;

		private BitmapInvoker windowCollection;

		internal ServerContext[] UnregisterPartition
		{
			get
			{
				return previousMessage;
			}
			set
			{
				previousMessage = value;
			}
		}

		internal int RebuildXmlFile
		{
			get
			{
				return wrapperInitialized;
			}
			set
			{
				wrapperInitialized = value;
			}
		}

		internal int RemoveContext
		{
			get
			{
				return fontCollection;
			}
			set
			{
				fontCollection = value;
			}
		}

		internal BitmapInvoker BuildSelection
		{
			get
			{
				return handlerDisposed;
			}
			set
			{
				handlerDisposed = value;
			}
		}

		internal BitmapInvoker QuoteRegistry
		{
			get
			{
				return windowCollection;
			}
			set
			{
				windowCollection = value;
			}
		}
	}
}
