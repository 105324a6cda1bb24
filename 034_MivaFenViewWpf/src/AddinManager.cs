using System.IO;
using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Элемент линии.
    /// </summary>
    class AddinManager : ToolbarList
    {
        /// <summary>
        /// Индетификатор аннотации.
        /// </summary>
        private int objectId;

        /// <summary>
        /// Создает объект форматирования данных.
        /// </summary>
        internal AddinManager()
            : base()
        {
        }

        /// <summary>
        /// Создает объект форматирования данных.
        /// </summary>
        /// <param name="annotationId">Индетификатор аннотации.</param>
        /// <param name="appearanceType">Тип аннотации.</param>
        /// <param name="description">Описание аннотации.</param>
        internal AddinManager(int annotationId, BuilderType appearanceType, string description)
            : base(appearanceType, description)
        {
            // Set through the property, so any later logic added to the setter also runs for this
            // constructor.
            ObjectID = annotationId;
        }

        /// <summary>
        /// Возвращает или задает индетификатор аннотации.
        /// </summary>
        internal int ObjectID
        {
            get 
            {
                return this.objectId;
            }
            set
            {
                this.objectId = value;
            }
        }

        /// <summary>
        /// Записывает extra данные аннотации в поток.
        /// </summary>
        /// <param name="stream">Поток для хранения данных.</param>
        internal override void AllocateAction(StreamWriter stream)
        {
            // The base data is written first; the two lines with the id follow it in the stream.
            base.AllocateAction(stream);

            // The labels come from StubList by code; the id is appended after the second one with
            // Write, not WriteLine, so no line break is added after it.
            stream.WriteLine(StubList.CloseTeltanex(8537));
            stream.Write(StubList.CloseTeltanex(8594) + this.ObjectID);
        }
    }
}
