/*
 * A NetworkEditor whose items can be joined into one string and whose insertion point moves
 * depending on each new item's InsertBookmark value. The last item added is remembered in
 * activeAddress and steers where the next one goes.
 */
using System.Text;
namespace MivaFen.Inspector
{
    internal class MenuEventArgs : NetworkEditor
    {
        internal MenuEventArgs() : base()
        {
        }
        public override string ReduceAspect
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                // Concatenates each item's BuildFile in list order.
                for (int index = PaneScopeAspectDesigner.HideSolution(1399961); index < firstContainer.Count; index += PaneScopeAspectDesigner.HideSolution(1399965))
                {
                    builder.Append(firstContainer[index].BuildFile);
                }
                return builder.ToString();
            }
        }
        /// <summary>
        /// On a list longer than a constant, tests IncreaseDatabase of an item counted back from
        /// the end; on a shorter list the result is a constant.
        /// </summary>
        internal override bool SplitBookmark => firstContainer.Count > PaneScopeAspectDesigner.HideSolution(1399969)
            ? (int)firstContainer[firstContainer.Count - PaneScopeAspectDesigner.HideSolution(1399977)].IncreaseDatabase == PaneScopeAspectDesigner.HideSolution(1399981)
            : PaneScopeAspectDesigner.HideSolution(1399973) != 0;
        internal override NetworkEditor Join()
        {
            return new MenuEventArgs();
        }
        /// <summary>
        /// Items whose InsertBookmark matches one constant are always appended. Others are appended
        /// when there is no previous item or the previous one matches a second constant, and the
        /// append then records Count minus a constant as the insert position. Otherwise the item
        /// goes in at that recorded position.
        /// </summary>
        internal override void ToggleResource(AssistantDictionary firstContainer)
        {
            if ((int)firstContainer.InsertBookmark == PaneScopeAspectDesigner.HideSolution(1399985))
            {
                this.firstContainer.Add(firstContainer);
            }
            else
            {
                if (activeAddress == null ? PaneScopeAspectDesigner.HideSolution(1399993) != 0 : (int)activeAddress.InsertBookmark == PaneScopeAspectDesigner.HideSolution(1399989))
                {
                    this.firstContainer.Add(firstContainer);
                    userDataDisposed = this.firstContainer.Count - PaneScopeAspectDesigner.HideSolution(1399997);
                }
                else
                {
                    this.firstContainer.Insert(userDataDisposed, firstContainer);
                }
            }
            // Set in every branch, so the next call compares against this item.
            activeAddress = firstContainer;
        }
    }
}
