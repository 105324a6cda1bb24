using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Represents a reference counted render node internal
	/// </summary>
	internal class ReferenceLayout : PdfRenderNode
	{
		#region Fields

		/// <summary>
		/// Represents private field
		/// </summary>
		private MenuContext owner;
		/// <summary>
		/// Represents private field
		/// </summary>
		private int referenceCount;

		#endregion

		#region Constructors: Internal
		/// <summary>
		/// referenceCount sets how many DisposeAssistant calls must happen before the owner is
		/// notified.
		/// </summary>
		internal ReferenceLayout(PdfRenderCommand command, MenuContext owner, int referenceCount)
			: base(command)
		{
			this.owner = owner;
			this.referenceCount = referenceCount;
		}

		#endregion

		#region Properties: Internal

		/// <summary>
		/// Represents split addin internal
		/// </summary>
		internal int SplitAddin
		{
			get { return referenceCount; }
			set { referenceCount = value; }
		}

		#endregion

		#region Methods: Internal
		internal void DisposeAssistant()
		{
			// The atomic decrement lets several workers release the node at once, and only the
			// call that reaches zero notifies the owner.
			if (System.Threading.Interlocked.Decrement(ref referenceCount) == 0)
			{
				owner.DisposeAssistant(this);
			}
		}

		#endregion
	}
}
