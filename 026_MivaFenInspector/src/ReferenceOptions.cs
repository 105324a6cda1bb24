using System;

namespace MivaFen.Inspector
{
    // Оперативная память.
    //      Класс      = хранит работающую страницу при невозможности загрузить обратно.        
    //      Класс      = Класс -> страница -> mode -> Page -> Объект(Рабочая область).    
    //      Page       = Класс -> страница -> Класс -> Page -> Объект(Рабочая область).  
    //      Page       = Страница, которую не вмещает оперативная память целиком.
    internal class ReferenceOptions
    {
        // ОП-Объект для нового созданного документа.
        // Created document object.
        private AddinHelper lineAvailable;

        // Создает ОП-Объект.
        // Создает inspector Класса и все его необходимы внутренности.        
        internal ReferenceOptions()
        {
            // *** ОП-Объект ***

            // Создать inspector ОП-Объекта.
            AspectStack addin = new AspectStack();
            addin[SelectionLoader.namesSet] = new SolutionList();

            // Массив с Ключом и целевым объектом для страницы(Класс).
            // Добавляем Класс в доп информацию.           
            SolutionList keyRange = new SolutionList();
            // These two entries are the lower and upper bounds of the first page's range.
            keyRange.ExtractOutline(new Component(PaneManagerContextEditor.AttachDrive(2629037)));
            keyRange.ExtractOutline(new Component(PaneManagerContextEditor.AttachDrive(2629045)));
            addin[SelectionLoader.uriMap] = keyRange;

            // Добавить в дополнительную информацию о documents страницу.
            // Если этого не сделать, то страницы не будет в documents.
            SolutionList solutionsRegister = new SolutionList();
            solutionsRegister.ExtractOutline(addin);

            // *** Инициализация зависимых объектов ОП-Объекта ***

            // Инициализировать зависимые объекты inspector.
            // Размещаем объект в inspector и в классе.
            lineAvailable = new AspectStack();
            //// Инициализация объекта Класс, так как страница не задана, 
            //// то создаем Класс inspector.
            lineAvailable[SelectionLoader.currentGenerator] = solutionsRegister;
        }

        // Создает ОП-Объект, используя ранее созданный.        
        internal ReferenceOptions(AddinHelper lineAvailable)
        {
            this.lineAvailable = lineAvailable;
        }

        // Объект для открытого inspector. 
        internal AddinHelper NavigateXmlFile
        {
            get
            {
                return lineAvailable;
            }
        }

        // Добавляет дополнительный объект в inspector.
        // В случае не созданного класса его создает.
        internal void SaveLine(int lineAvailable, OptionsConverter managerInitialized)
        {
            // Доп информация рабочей страницы.
            if (this.lineAvailable[SelectionLoader.namesSet] != null)
            {
                AttachDrive(this.lineAvailable[SelectionLoader.namesSet] as SolutionList, lineAvailable, managerInitialized);
            }
            // Доп информация класса.
            else
            {
                SolutionList segmentProperty = this.lineAvailable[SelectionLoader.currentGenerator] as SolutionList;

                // Выбрать все страницы существующие до добавляемой в inspector.
                System.Collections.Generic.List<AddinHelper> comparablePages = RemoveProcess(segmentProperty, lineAvailable);
                // Создать дополнительные страницы, если inspector не содержит
                // достаточного количества дополнительных страниц.
                DisposeMethod(comparablePages, lineAvailable);

                // Взять страницу, в которую добавляется новая страница.
                AddinHelper page = comparablePages[comparablePages.Count - PaneManagerContextEditor.SaveLine(2628889)];
                SolutionList pageData = page[SelectionLoader.namesSet] as SolutionList;
                if (pageData == null)
                {
                    // Создать дополнительную информацию о inspector.
                    pageData = new SolutionList();
                    page[SelectionLoader.namesSet] = pageData;
                }

                // Добавить страницу к дополнительной информации.
                AttachDrive(pageData, lineAvailable, managerInitialized);
            }
        }

        // Удаляет дополнительный объект из inspector.
        // В случае не созданного класса, удаляется ссылка на класс.
        internal void RebuildAddin(int lineAvailable)
        {
            // Доп информация рабочей страницы.
            if (this.lineAvailable[SelectionLoader.namesSet] != null)
            {
                ToggleDatabase(this.lineAvailable[SelectionLoader.namesSet] as SolutionList, lineAvailable);
            }
            // Доп информация класса.
            else
            {
                SolutionList segmentProperty = this.lineAvailable[SelectionLoader.currentGenerator] as SolutionList;

                // Выбрать все страницы начиная от удаляемой.
                System.Collections.Generic.List<AddinHelper> selectedPages = ExitAssistant(segmentProperty, lineAvailable);

                // Выбрать страницу, из которой удаляется страница.
                AddinHelper page = selectedPages[selectedPages.Count - PaneManagerContextEditor.SaveLine(2628893)];
                // A trailing null from ExitAssistant means no page range covers the key.
                if (page != null)
                {
                    SolutionList pageData = page[SelectionLoader.namesSet] as SolutionList;

                    // Удалить страницу из дополнительной информации.
                    ToggleDatabase(pageData, lineAvailable);
                }
            }
        }

        // Возвращает дополнительный объект inspector по ключу.
        internal OptionsConverter ReplaceComponent(int lineAvailable)
        {
            OptionsConverter deletedMessage = null;

            // Доп информация рабочей страницы.
            if (this.lineAvailable[SelectionLoader.namesSet] != null)
            {
                deletedMessage = EditConfig(this.lineAvailable[SelectionLoader.namesSet] as SolutionList, lineAvailable);
            }
            // Доп информация класса.
            else
            {
                SolutionList segmentProperty = this.lineAvailable[SelectionLoader.currentGenerator] as SolutionList;

                // Выбрать все страницы начиная от искомой.
                System.Collections.Generic.List<AddinHelper> selectedPages = ExitAssistant(segmentProperty, lineAvailable);

                // Выбрать страницу, в которой находится объект.
                AddinHelper page = selectedPages[selectedPages.Count - PaneManagerContextEditor.SaveLine(2628897)];
                // A null page means the key is outside every range, so null is returned.
                if (page != null)
                {
                    SolutionList pageData = page[SelectionLoader.namesSet] as SolutionList;

                    // Взять объект из дополнительной информации.
                    deletedMessage = EditConfig(pageData, lineAvailable);
                }
            }

            return deletedMessage;
        }

        // Добавляет ключ и объект в массив.
        // Массив упорядочен по возрастанию ключей.
        private void AttachDrive(SolutionList lineAvailable, int managerInitialized, OptionsConverter activeMessage)
        {
            int i = PaneManagerContextEditor.SaveLine(2628901);

            // Найти индекс ключа в массиве.
            for (i = PaneManagerContextEditor.SaveLine(2628905); i < lineAvailable.OpenQueue; i += PaneManagerContextEditor.SaveLine(2628909))
            {
                Component id = lineAvailable[i] as Component;

                if (id.AddMethod > managerInitialized)
                {
                    break;
                }
            }

            // Добавить ключ в Массив.
            lineAvailable.AddAspect(i, new Component(managerInitialized));
            // Добавить объект в {Array}.
            lineAvailable.AddAspect(i + PaneManagerContextEditor.SaveLine(2628913), activeMessage);

        }

        // Удаляет ключ и объект ключа из массива.
        private void ToggleDatabase(SolutionList lineAvailable, int managerInitialized)
        {
            int i = PaneManagerContextEditor.SaveLine(2628917);

            // Найти индекс ключа в массиве.
            for (i = PaneManagerContextEditor.SaveLine(2628921); i < lineAvailable.OpenQueue; i += PaneManagerContextEditor.SaveLine(2628929))
            {
                Component id = lineAvailable[i] as Component;

                if (id.AddMethod == managerInitialized)
                {
                    // Удалить старый ключ и объект.
                    lineAvailable.TestSelection(i + PaneManagerContextEditor.SaveLine(2628925));
                    lineAvailable.TestSelection(i);
                    return;
                }
            }
        }

        // Возвращает объект ключа из массива.
        private OptionsConverter EditConfig(SolutionList lineAvailable, int managerInitialized)
        {
            OptionsConverter lineSpring = null;

            // Returns null for a missing key, and the first match when keys repeat.
            for (int i = PaneManagerContextEditor.SaveLine(2628933); i < lineAvailable.OpenQueue; i += PaneManagerContextEditor.SaveLine(2628941))
            {
                Component id = lineAvailable[i] as Component;

                // Значения объекта по ключу.
                if (id.AddMethod == managerInitialized)
                {
                    lineSpring = lineAvailable[i + PaneManagerContextEditor.SaveLine(2628937)];
                    break;
                }
            }

            return lineSpring;
        }

        // Возвращает объекты из массива с ключами.
        private System.Collections.Generic.List<AddinHelper> RemoveProcess(SolutionList lineAvailable, int managerInitialized)
        {
            System.Collections.Generic.List<AddinHelper> interopManager = new System.Collections.Generic.List<AddinHelper>();
            RemoveProcess(lineAvailable, managerInitialized, interopManager);
            return interopManager;
        }

        // Возвращает объекты ниже в BTree.
        private void RemoveProcess(SolutionList lineAvailable, int managerInitialized, System.Collections.Generic.List<AddinHelper> activeMessage)
        {
            AddinHelper addout = null;

            // Перебор объектов {Array}.
            for (int i = PaneManagerContextEditor.SaveLine(2628945); i < lineAvailable.OpenQueue; i += PaneManagerContextEditor.SaveLine(2628965))
            {
                addout = null;

                AddinHelper refRegister = lineAvailable[i] as AddinHelper;
                SolutionList segmentProperty = refRegister[SelectionLoader.uriMap] as SolutionList;

                // Each range must hold Component entries. Any other type, or null, fails here.
                int nodeKeyMin = (int)(segmentProperty[PaneManagerContextEditor.SaveLine(2628949)] as Component).AddMethod;
                int nodeKeyMax = (int)(segmentProperty[PaneManagerContextEditor.SaveLine(2628953)] as Component).AddMethod;

                if ((managerInitialized > nodeKeyMax ? 1 : 0) == PaneManagerContextEditor.SaveLine(2628957))
                {
                    addout = refRegister;
                }
                else
                {
                    // Последний ключ массива - выбрать как последнюю страницу.
                    if (i == lineAvailable.OpenQueue - PaneManagerContextEditor.SaveLine(2628961))
                    {
                        addout = refRegister;
                    }
                }

                // Найдена страница, поэтому добавляем ее в массив результатов.
                if (addout != null)
                {
                    activeMessage.Add(addout);

                    // Для завершения перебора массива.
                    SolutionList toolStorage = addout[SelectionLoader.currentGenerator] as SolutionList;
                    if (toolStorage != null)
                    {
                        // Объект еще не найден, поэтому, 
                        // перебираем массив объекта-объекта {Класс | Страница Range}.
                        RemoveProcess(toolStorage, managerInitialized, activeMessage);
                    }

                    return;
                }

            }
        }

        // Создает дополнительные страницы.
        // Доп страницы создаются до начальной страницы, до конечной
        // и между начальной и конечной страницами.
        private void DisposeMethod(System.Collections.Generic.List<AddinHelper> lineAvailable, int managerInitialized)
        {
            for (int i = PaneManagerContextEditor.SaveLine(2628969); i < lineAvailable.Count; i += PaneManagerContextEditor.SaveLine(2628997))
            {
                // Получить ключи на страницах в массиве.
                SolutionList segmentProperty = lineAvailable[i][SelectionLoader.uriMap] as SolutionList;
                int nKeyMin = (int)(segmentProperty[PaneManagerContextEditor.SaveLine(2628973)] as Component).AddMethod;
                int nKeyMax = (int)(segmentProperty[PaneManagerContextEditor.SaveLine(2628977)] as Component).AddMethod;

                // Класс lineAvailableValueGetter, все страницы от 
                // начальной до конечной создаются.
                if (managerInitialized < nKeyMin)
                {
                    // Создать страницы между начальной и конечной страницами включительно.
                    (segmentProperty[PaneManagerContextEditor.SaveLine(2628981)] as Component).AddMethod = managerInitialized;
                    segmentProperty.FreeActivator = PaneManagerContextEditor.SaveLine(2628985) != 0;
                }

                if (managerInitialized > nKeyMax)
                {
                    // Создать страницы между начальной и конечной страницами включительно.
                    (segmentProperty[PaneManagerContextEditor.SaveLine(2628989)] as Component).AddMethod = managerInitialized;
                    segmentProperty.FreeActivator = PaneManagerContextEditor.SaveLine(2628993) != 0;
                }
            }
        }

        // Возвращает страницы из массива.
        private System.Collections.Generic.List<AddinHelper> ExitAssistant(SolutionList lineAvailable, int managerInitialized)
        {
            System.Collections.Generic.List<AddinHelper> interopManager = new System.Collections.Generic.List<AddinHelper>();
            ExitAssistant(lineAvailable, managerInitialized, interopManager);
            return interopManager;
        }

        // Возвращает объекты, находящиеся ниже в массиве в иерархии.
        private void ExitAssistant(SolutionList lineAvailable, int managerInitialized, System.Collections.Generic.List<AddinHelper> activeMessage)
        {
            bool bEndAcquires = PaneManagerContextEditor.SaveLine(2629001) != 0;

            // Перебор объектов {Класс | Страница Range}.
            for (int i = PaneManagerContextEditor.SaveLine(2629005); i < lineAvailable.OpenQueue; i += PaneManagerContextEditor.SaveLine(2629029))
            {
                AddinHelper refRegister = lineAvailable[i] as AddinHelper;
                SolutionList segmentProperty = refRegister[SelectionLoader.uriMap] as SolutionList;
                int nodeKeyMin = (int)(segmentProperty[PaneManagerContextEditor.SaveLine(2629009)] as Component).AddMethod;
                int nodeKeyMax = (int)(segmentProperty[PaneManagerContextEditor.SaveLine(2629013)] as Component).AddMethod;

                // Keys below the lower bound and keys tested against the upper bound are kept out
                // of the matching page.
                if ((managerInitialized < nodeKeyMin ? PaneManagerContextEditor.SaveLine(2629021) : (managerInitialized > nodeKeyMax ? 1 : 0) == PaneManagerContextEditor.SaveLine(2629017) ? 1 : 0) != 0)
                {
                    // Объект принадлежит одной из страниц массива,
                    // Добавляем объект в результирующий массив.
                    activeMessage.Add(refRegister);

                    // Объекты на подстранице.
                    SolutionList toolStorage1 = refRegister[SelectionLoader.currentGenerator] as SolutionList;

                    if (toolStorage1 != null)
                    {
                        ExitAssistant(toolStorage1, managerInitialized, activeMessage);
                    }

                    // Остановиться на странице, так как объект может находиться только на одной странице.
                    bEndAcquires = PaneManagerContextEditor.SaveLine(2629025) != 0;

                    break;
                }
            }

            // Не найден объект в массиве и добавить NULL для того чтобы создать новую подстраницу.
            if ((bEndAcquires ? 1 : 0) == PaneManagerContextEditor.SaveLine(2629033))
            {
                // Добавляем null в результирующий массив для формирования 
                // дополнительных страниц, которые требуется создать.
                activeMessage.Add(null);
            }
        }
    }
}
