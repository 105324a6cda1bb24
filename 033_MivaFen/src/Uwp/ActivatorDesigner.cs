/*
 * Holds two settable flags, a GroupList reference and an eight-element int array for other code to
 * read. The constructor creates the array and leaves the GroupList null, and neither of those two
 * has a setter.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	internal class ActivatorDesigner
	{
		private bool keywordsSet = false;
		private bool handlerInstance = false;
		private GroupList wrapperCollection = null;
		private int[] pathInitialized = null;

		internal ActivatorDesigner()
		{
			this.pathInitialized = new Int32[8];
			this.wrapperCollection = null;
		}

		internal bool DisconnectBitmap
		{
			get
			{
				return this.keywordsSet;
			}

			set
			{
				this.keywordsSet = value;
			}
		}

		internal bool CleanAspect
		{
			get
			{
				return this.handlerInstance;
			}

			set
			{
				this.handlerInstance = value;
			}
		}

		internal GroupList UnregisterNetwork
		{
			get
			{
				return this.wrapperCollection;
			}
		}

		internal int[] FormatDomain
		{
			get
			{
				// Returns the array itself, so callers change its contents in place while its
				// length stays 8.
				return this.pathInitialized;
			}
		}
	}
}
