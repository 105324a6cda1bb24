/*
 * Exposes a non-negative integer stored as the DisconnectToolbar of the ConnectionLayout in slot 3
 * of Join.
 */
namespace MivaFen.Inspector
{
	public class MenuItemToken : ImageInfo
	{
		public MenuItemToken()
		{
			activeAddress = ControlDictionary.Null;
		}

		internal MenuItemToken(QueueOptions firstContainer)
		{
			Join = firstContainer;
			activeAddress = ControlDictionary.Null;
		}

		public int EnablePage
		{
			get
			{
				var copy = Join[3] as ConnectionLayout;
				return (int)copy.DisconnectToolbar;
			}
			set
			{
				// Negative values are rejected. If slot 3 holds no ConnectionLayout, one is
				// created and stored before the value is set.
				if (value < 0)
				{
					throw new System.ArgumentOutOfRangeException("value", "Value must be equal to zero or greater.");
				}

				var copy = Join[3] as ConnectionLayout;
				if (copy == null)
				{
					copy = new ConnectionLayout();
					Join[3] = copy;
				}
				copy.DisconnectToolbar = value;
			}
		}
	}
}
