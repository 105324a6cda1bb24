/*
 * Three-table layout of ActivatorEditor, reporting tripleTableLayout (1); ActivatorEditor's
 * six-argument DisableDrive forwards here, so that call returns this type.
 */
using MivaFen;

namespace MivaFen.Xamarin.iOS
{
		internal class AddinLayout : ActivatorEditor
	{
				#region Constructors

		protected internal AddinLayout(DomainTree first, DomainTree second, DomainTree third, SolutionQueue firstQueue, SolutionQueue secondQueue, SolutionQueue thirdQueue) : base(first, second, third, firstQueue, secondQueue, thirdQueue)
		{
		}

		#endregion


		#region Properties

		internal override int UpdateOptions
		{
			get
			{
				return tripleTableLayout;
			}
		}

		#endregion


		#region Methods

		/// <summary>
		/// The new modifier hides the base static method; callers going through
		/// ActivatorEditor.DisableDrive still reach this method because the base forwards to it.
		/// </summary>
		internal new static ActivatorEditor DisableDrive(DomainTree first, DomainTree second, DomainTree third, SolutionQueue firstQueue, SolutionQueue secondQueue, SolutionQueue thirdQueue)
		{
			return new AddinLayout(first, second, third, firstQueue, secondQueue, thirdQueue);
		}

		#endregion
	}
}
