using MivaFen.Core.Cos;






namespace MivaFen.Win
{
		/// <summary>
		/// Holds an arbitrary value for the library and never writes anything when the document is
		/// saved.
		/// </summary>
		internal class AspectStack:PdfCosObject
		{
				private object items;

		    /// <summary>
		    /// Initializes a new instance of the <see cref="AspectStack"/> class.
		    /// </summary>
		    internal AspectStack()
		    {
		
		    }

				/// <summary>
				/// Initializes a new instance of the <see cref="AspectStack"/> class.
				/// </summary>
				/// <param name="value">The value.</param>
				internal AspectStack(object value)
				{
					this.items = value;
				}
		
				#region public properties

				/// <summary>
				/// Gets or sets the value.
				/// </summary>
				internal object EditAddin
				{
					get
					{
						return this.items;
					}
					set
					{
						this.items = value;
					}
				}
		
                public override string ToString()
                {
                    return DeploymentList.DeleteControl(537828);
                }
		
				#endregion

                /// <summary>
                /// Called when this cos object is about to write in writer.
                /// </summary>
                /// <param name="writer">The writer.</param>
                /// <param name="objectNumber">The object number.</param>
                internal override void HideRegistry(BookmarkTree writer, long objectNumber)
                {
                }
		}
}
