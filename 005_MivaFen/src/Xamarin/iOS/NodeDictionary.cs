/*
 * Keeps text runs in the inherited lastUserData list, ordering them by direction as they are
 * added. From that list it derives the layout text, read back from last to first, and the range of
 * items between the leading and trailing items flagged ClearTextFile. It also gives the sum of
 * FreeDomain(false) over that range.
 */
using System.Text;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
	internal class NodeDictionary : ImageLayout
	{
		// Constructors
		internal NodeDictionary()
		{
		}

		// Properties
		public override string Text 
        {
			get 
            {
				StringBuilder stringBuilder = new StringBuilder();

				for(int i = lastUserData.Count - 1; i >= 0; i--)
                {
					stringBuilder.Append(lastUserData[i].EnableXmlFile);
				}

				return stringBuilder.ToString();
			}
		}

        internal override bool ToggleToolbox
        {
            get 
            {
                if (lastUserData.Count > 0)
                {
                    return lastUserData[0].FormatBookmark == ActivatorCollection.lastUserData;
                }

                return false;
            }
        }

        internal override int PublishBitmap
        {
            get
            {
                int index = 0;
				// Counts the leading items that have ClearTextFile set, which equals Count when
				// every item has it set.
				while(index < lastUserData.Count && lastUserData[index].ClearTextFile)
                {
					index++;
				}
				return index;
            }
        }

        internal override int SortDevice
        {
            get
            {
				int index = lastUserData.Count - 1;
				// Gives the last index whose item has ClearTextFile clear, or -1 when there is
				// none; InsertMenu's loop then runs zero times and returns 0.
				for(; index >= 0 && lastUserData[index].ClearTextFile; index--)
                {
				}
				return index;
            }
        }

		#region Methods
		internal override ImageLayout FreeDomain()
        {
            return new NodeDictionary();
		}

		internal override double InsertMenu
        {
			get
            {
				double result = 0;
				int end = SortDevice;
                for (int i = PublishBitmap; i <= end; i++)
                {
					result += lastUserData[i].FreeDomain(false);
				}
				return result;
			}
		}

		internal override void CleanTemplate(BitmapOptions item)
        {
			if (item.DeployIcon == PdfTextDirection.RightToLeft)
            {
				lastUserData.Insert(0,(item));
			}
            else if (namesCount == null || (namesCount.DeployIcon == PdfTextDirection.RightToLeft))
            {
				lastUserData.Insert(0,(item));
				handlerCollection = 1;
			}
            else
            {
				lastUserData.Insert(handlerCollection,(item));
				handlerCollection++;
			}
			namesCount = item;
		}
		#endregion
	}
}
