/*
 * Reads a header through the inherited pathHandle when constructed and sorts it by its first byte.
 * Type 1 stores a PartitionToken and a Control chosen from the value PackageResolver.UncheckLine
 * returns for offset 3. Type 2 stores a byte payload whose length is that same value. The results
 * are exposed through properties that only ChangeTreeNode can set.
 */
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.iOS
{
	internal sealed class PdfOperatorImpl : StoreAttribute
	{
		#region static constructor

		/// <summary>
		/// Sets the inherited static activeLine once, before the first instance is built.
		/// </summary>
		static PdfOperatorImpl()
		{
			activeLine = 1668246642;
		}

		#endregion

		#region fields

		private PartitionToken nodeAvailable;
		private Control lineList;
		private byte[] rootManager;

		#endregion

		#region constructors

		internal PdfOperatorImpl(OptionsQueue wrapperPosition, int managerHeader)
			: base(wrapperPosition, managerHeader)
		{
			// Runs after the base constructor, so pathHandle and rootWrapper are used as the base
			// leaves them.
			ChangeTreeNode();
		}

		#endregion

		#region properties

		internal PartitionToken OccurItem
		{
			get
			{
				return nodeAvailable;
			}

			private set
			{
				nodeAvailable = value;
			}
		}

		internal Control RetrieveWindow
		{
			get
			{
				return lineList;
			}

			private set
			{
				lineList = value;
			}
		}

		internal byte[] DisplayResolution
		{
			get
			{
				return rootManager;
			}

			private set
			{
				rootManager = value;
			}
		}

		#endregion

		#region methods

		private void ChangeTreeNode()
		{
			byte[] buffer = new byte[256];

			pathHandle.SplitProject(rootWrapper);

			pathHandle.CloneGroup(buffer, 0, 11);

			// A value of 0, or any value above 2, leaves all three properties at their defaults,
			// so DisplayResolution stays null.
			switch (buffer[0])
			{
				case 0:
					{
						break;
					}

				case 1:
					{
						OccurItem = PartitionToken.managerHeader;

						// Values 16, 17, 18 and 20 each map to their own Control member; 19 and
						// every other value map to rootId.
						switch (PackageResolver.UncheckLine(buffer, 3))
						{
							case 16:
								{
									RetrieveWindow = Control.wrapperPosition;
									break;
								}

							case 17:
								{
									RetrieveWindow = Control.managerHeader;
									break;
								}

							case 18:
								{
									RetrieveWindow = Control.nodeAvailable;
									break;
								}

							case 20:
								{
									RetrieveWindow = Control.lineList;
									break;
								}

							default:
								{
									RetrieveWindow = Control.rootId;
									break;
								}
						}

						break;
					}

				case 2:
					{
						OccurItem = PartitionToken.wrapperPosition;

						int length = PackageResolver.UncheckLine(buffer, 3);

						DisplayResolution = new byte[length];

						// Here SplitProject gets rootWrapper + 3 rather than rootWrapper, and the
						// payload array is sized to exactly length bytes.
						pathHandle.SplitProject(rootWrapper + 3);

						pathHandle.CloneGroup(DisplayResolution, 0, length);

						break;
					}
			}
		}

		#endregion
	}
}
