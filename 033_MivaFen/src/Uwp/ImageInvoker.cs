/*
 * Models a line of cells that is measured and written to a stream. Cells are appended with
 * ViewPartition, and each cell's HideDeployment gives its width. EditFunction writes the visible
 * cells in order. DeleteMemory and DeleteFile bound the range that RegisterStub, AddIcon and
 * EditFunction walk, and trailing cells whose OpenFunction is true fall outside that range.
 */
namespace MivaFen.Uwp
{
	internal class ImageInvoker : MivaFen.Graphics.Text.PdfTextLine
	{	
		protected System.Collections.Generic.List<GroupManager> childUrl;

		protected GroupManager keywordsEnabled;

		protected int addressList;

		internal ImageInvoker()
			: base(null)
		{
			childUrl = new System.Collections.Generic.List<GroupManager>();
			keywordsEnabled = null;
			addressList = -1;
		}

		internal override double ReduceDisk
		{
			get
			{
				// итоговое значение
				double returnValue = 0;

				// Covers every cell, including the trailing ones that DeleteFile excludes, so this
				// total can exceed AddIcon.
				for (int i = 0; i < childUrl.Count; i++)
				{
					returnValue += childUrl[i].HideDeployment(false);
				}
				return returnValue;
			}

		}

		internal override bool RegisterStub
		{
			get
			{
				// индекс последней ячейки
				var lastColumnIndex = DeleteFile;

				// DeleteFile stops at a cell whose OpenFunction is false, so this only finds such
				// cells before that one; an empty range yields false.
				for (var columnIndex = DeleteMemory; columnIndex <= lastColumnIndex; ++columnIndex)
				{
					if (childUrl[columnIndex].OpenFunction)
						return true;
				}

				return false;
			}
		}

		internal virtual int DeleteMemory
		{
			get { return 0; }
		}

		internal virtual int DeleteFile
		{
			get
			{
				// Walks back from the end past cells whose OpenFunction is true: [false, true,
				// true] gives 0, and an empty list or all-true cells give -1.
				var lastColumnIndex = childUrl.Count - 1;
				while (lastColumnIndex >= 0 && childUrl[lastColumnIndex].OpenFunction)
					lastColumnIndex--;
				return lastColumnIndex;
			}
		}

		internal override double AddIcon
		{
			get
			{
				var lastColumnIndex = DeleteFile;
				while (lastColumnIndex >= 0 && childUrl[lastColumnIndex].OpenFunction)
					lastColumnIndex--;

				double returnValue = 0;
				for (var columnIndex = 0; columnIndex <= lastColumnIndex; ++columnIndex)
					returnValue += childUrl[columnIndex].HideDeployment(false);
				return returnValue;
			}
		}

		internal virtual ImageInvoker HideDeployment()
		{
			return null;
		}

		internal virtual void ViewPartition(GroupManager cell)
		{
			childUrl.Add(cell);
		}

		internal override void EditFunction(System.IO.Stream stream, byte[] primaryBuffer, byte[] secondaryBuffer,
			double availableWidth)
		{
			// сдвиг смещения 
			double lineShift = 0;
			var firstCellIndex = DeleteMemory;
			var lastCellIndex = DeleteFile;

			// выравнивание по ширине ячеек 	
			if (availableWidth > 0)
			{
				// количество ячеек
				var cellCount = 0;
				// общая ширина ячеек
				double cellHeight = 0;
				for (var cellIndex = firstCellIndex; cellIndex <= lastCellIndex; ++cellIndex)
				{
					// Only visible cells are counted and measured, matching the skip in the
					// writing loop below.
					if (this.childUrl[cellIndex].EnableOptions != XmlFileTable.childUrl)
					{
						if (this.childUrl[cellIndex].OpenFunction)
							++cellCount;
						cellHeight += this.childUrl[cellIndex].HideDeployment(true);
					}
				}

				// если есть растягиваемые столбцы
				// то ширину нерастягиваемых ячеек убираем из доступной области ячеек 
				if (cellCount > 0)
				{
					// Example: 100 available, 60 measured and two cells with OpenFunction set give
					// 20 extra per such cell; availableWidth is then zeroed, so cells are written
					// with 0 rather than the whole width.
					lineShift = (availableWidth - cellHeight)/cellCount;
					availableWidth = 0;
				}
			}

			// внутренний сдвиг ячеек 
			double innerShift = 0;
			for (var cellIndex = firstCellIndex; cellIndex <= lastCellIndex; ++cellIndex)
			{
				// перебираем только видимые ячейки
				if (this.childUrl[cellIndex].EnableOptions == XmlFileTable.childUrl) continue;

				this.childUrl[cellIndex].DeleteMemory(stream, primaryBuffer, secondaryBuffer, availableWidth);
				// обновляем положение линии для вывода следующей ячейки
				innerShift += this.childUrl[cellIndex].HideDeployment(true);

				// растянем ячейку
				if (this.childUrl[cellIndex].OpenFunction && lineShift > 0)
				{
					// A negative lineShift, which happens when the measured cells exceed the
					// available width, is never applied.
					ReferenceScope.ViewAssistant(stream, lineShift, 0);
					innerShift += lineShift;
				}
			}

			// вернемся в исходное положение,
			// чтобы положить в 0 следующей линии
			ReferenceScope.ViewAssistant(stream, -innerShift, 0);
		}
	}
}
