/*
 * Holds per-font rendering settings and code-range tables, and looks up per-code values in them.
 * The tables are flat int arrays of fixed-width records searched by ReplaceTemplate, with a
 * default record used when no range matches. RebuildDialog maps a code through the optional
 * collection and the serializer of DisposeNode, then through an optional ushort table.
 */
using System;
namespace SeldaZo
{
	internal class ActionLayout
	{
		private int colorAvailable;

		private double outputCount;

		private double session;

		private double generatorHandle;

		private double fontToken;

		private double rootFilter;

		private double wrapperPosition;

		private ImageManager handlerDisposed;

		private bool firstOptions;

		private bool urlInitialized;

		private ProcessCollection wrapperList;

		private ProcessCollection parentName;

		private ProcessCollection activeFont;

		private ushort[] messagePosition;

		private ushort[] containerCache;

		private int[] namesLength;

		private int[] previousVersion;

		private int[] filterEnabled;

		private int[] userDataInitialized;

		internal ActionLayout()
		{
			// Default three-wide record covering codes 0 to 65535 with value 1000, used when the
			// table in previousVersion has no match.
			namesLength = new int[3]
			{
				0,
				65535,
				1000
			};
			// Default five-wide record, used by CloneClient when userDataInitialized has no match.
			filterEnabled = new int[5]
			{
				0,
				65535,
				-1000,
				500,
				880
			};
			containerCache = new ushort[0];
			urlInitialized = true;
		}

		internal int PublishStub
		{
			get
			{
				return colorAvailable;
			}
			set
			{
				colorAvailable = value;
			}
		}

		internal double FormatDisk
		{
			get
			{
				return outputCount;
			}
			set
			{
				outputCount = value;
			}
		}

		internal double CleanSymbol
		{
			get
			{
				return session;
			}
			set
			{
				session = value;
			}
		}

		internal double FreeContext
		{
			get
			{
				return generatorHandle;
			}
			set
			{
				generatorHandle = value;
			}
		}

		internal double DeleteForm
		{
			get
			{
				return fontToken;
			}
			set
			{
				fontToken = value;
			}
		}

		internal double ToggleConfig
		{
			get
			{
				return rootFilter;
			}
			set
			{
				rootFilter = value;
			}
		}

		internal double DisableQueue
		{
			get
			{
				return wrapperPosition;
			}
			set
			{
				wrapperPosition = value;
			}
		}

		internal ImageManager DisposeNode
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

		internal bool GenerateFile
		{
			get
			{
				return firstOptions;
			}
			set
			{
				firstOptions = value;
			}
		}

		internal bool PublishPlugin
		{
			get
			{
				return urlInitialized;
			}
			set
			{
				urlInitialized = value;
			}
		}

		internal ProcessCollection RegisterProcess
		{
			get
			{
				return wrapperList;
			}
			set
			{
				wrapperList = value;
			}
		}

		internal ProcessCollection ChangeComponent
		{
			get
			{
				return parentName;
			}
			set
			{
				parentName = value;
			}
		}

		internal ProcessCollection AllocateServer
		{
			get
			{
				return activeFont;
			}
			set
			{
				activeFont = value;
			}
		}

		internal ushort[] UnregisterDeployment
		{
			get
			{
				return messagePosition;
			}
			set
			{
				messagePosition = value;
			}
		}

		internal ushort[] GeneratePackage
		{
			get
			{
				return containerCache;
			}
			set
			{
				containerCache = value;
			}
		}

		internal int[] HideTemplate
		{
			get
			{
				return namesLength;
			}
			set
			{
				namesLength = value;
			}
		}

		internal int[] UpdateTemplate
		{
			get
			{
				return previousVersion;
			}
			set
			{
				previousVersion = value;
			}
		}

		internal int[] FindDockingPane
		{
			get
			{
				return filterEnabled;
			}
			set
			{
				filterEnabled = value;
			}
		}

		internal int[] SaveFunction
		{
			get
			{
				return userDataInitialized;
			}
			set
			{
				userDataInitialized = value;
			}
		}

		internal bool DeleteActivity(int colorAvailable, double[] outputCount)
		{
			return ReplaceTemplate(colorAvailable, outputCount, previousVersion, namesLength);
		}

		internal void CloneClient(int colorAvailable, double[] outputCount)
		{
			// The five-wide table is searched first. On a miss, outputCount keeps the five
			// defaults, except that index 3 becomes half the third entry from the three-wide
			// lookup (the default 1000 gives 500). outputCount needs at least five entries.
			if (!ReplaceTemplate(colorAvailable, outputCount, userDataInitialized, filterEnabled))
			{
				double[] array = new double[3];
				bool value = ReplaceTemplate(colorAvailable, array, previousVersion, namesLength);
				outputCount[3] = array[2] / 2.0;
			}
		}

		/// <summary>
		/// Binary search over session, read as consecutive records of generatorHandle.Length ints,
		/// each starting with an inclusive low and high code, so records must be sorted and
		/// non-overlapping. The matching record is copied into outputCount and true is returned;
		/// otherwise the defaults are copied and false is returned, which also happens when session
		/// is null.
		/// </summary>
		internal bool ReplaceTemplate(int colorAvailable, double[] outputCount, int[] session, int[] generatorHandle)
		{
			int num = generatorHandle.Length;
			bool result = false;
			if (session == null)
			{
				Array.Copy(generatorHandle, outputCount, num);
			}
			else
			{
				int num2 = 0;
				for (int num3 = session.Length / num - 1; num2 <= num3; )
				{
					// With width 3 and table {0,31,250, 32,126,500}, code 40 first checks row 0,
					// is above 31, moves to row 1, falls inside 32..126 and copies {32,126,500}.
					int num4 = num2 + num3 >> 1;
					if (colorAvailable < session[num * num4])
					{
						num3 = num4 - 1;
						continue;
					}
					if (colorAvailable > session[num * num4 + 1])
					{
						num2 = num4 + 1;
						continue;
					}
					Array.Copy(session, num * num4, outputCount, 0, num);
					result = true;
					break;
				}
				if (!result)
				{
					Array.Copy(generatorHandle, outputCount, num);
				}
			}
			return result;
		}

		internal int RebuildDialog(int colorAvailable)
		{
			// DisposeNode must be set; with no serializer in it, the code is returned unchanged.
			if (DisposeNode.ListDrive != null)
			{
				if (AllocateServer != null)
				{
					// Both mappings are applied only when AllocateServer exists, and the
					// serializer's SaveImage receives the code already mapped by the collection.
					colorAvailable = AllocateServer.ShowDockingPane(colorAvailable);
					colorAvailable = DisposeNode.ListDrive.SaveImage(colorAvailable);
				}
				// The final table is optional; codes outside it are returned as they are.
				if (UnregisterDeployment != null && colorAvailable < UnregisterDeployment.Length && colorAvailable >= 0)
				{
					return UnregisterDeployment[colorAvailable];
				}
				return colorAvailable;
			}
			return colorAvailable;
		}
	}
}
