/*
 * Abstract base that pairs a DomainTree source with an integer count. Subclasses such as
 * MenuItemTable set both through this constructor.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	internal abstract class ActivatorLayout
	{
		#region Properties
        
		internal DomainTree nextData;

		internal int childId;
        
		protected internal static readonly string nodeInitialized = Environment.NewLine;
		#endregion

        #region Constructors
		protected internal ActivatorLayout(DomainTree nodeInitialized, int nextData)
		{
			this.nextData = nodeInitialized;
			childId = nextData;
		}
        #endregion
    }
}
