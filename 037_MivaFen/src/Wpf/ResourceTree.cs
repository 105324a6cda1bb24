/*
 * A String-typed Cos object that holds one text value, passes it to PackageInvoker in
 * ConnectClient, and matches only other ResourceTree objects with equal text.
 */
namespace MivaFen.Wpf
{
	using System;
	using MivaFen.Core.Cos;

	internal class ResourceTree : PdfCosObject
	{
		string rootGenerator;

		internal ResourceTree()
		{
			managerPosition = PdfCosObjectType.String;

		}

		internal ResourceTree(string handlerHeader)
			: this()
		{
			DetachPackage = handlerHeader;
		}

		internal string DetachPackage
		{
			get { return rootGenerator; }
			set
			{
				// Null and empty text both raise ArgumentNullException, so a value-constructed
				// instance always holds text; the parameterless constructor leaves it null.
				if ((value == null) || (value.Length == 0))
				{
					throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(610368));

				}

				this.rootGenerator = value;
			}
		}

		public override string ToString()
		{
			return rootGenerator;
		}

		internal override void ConnectClient(ComponentTable handlerHeader, long timerID)
		{
			PackageInvoker.BatchBuildMethod(handlerHeader.SelectAssistant, ToString());
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			ResourceTree str = objectToMatch as ResourceTree;
			if (str is null)
			{
				return false;
			}

			return (str.DetachPackage == this.DetachPackage);
		}

	}
}
