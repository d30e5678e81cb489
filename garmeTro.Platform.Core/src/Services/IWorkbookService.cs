/*
 * Contracts for loading, saving and creating workbooks as IWorkbookAccess, and for a registry that
 * holds the save, load and create strategy hooks.
 */
using System.Collections.Generic;
using garmeTro.Core.Entities.Sop;
using garmeTro.Platform.Core.Interfaces;
using garmeTro.Platform.Core.Strategies;

namespace garmeTro.Platform.Core.Services
{
    public interface IWorkbookService
    {
        IWorkbookAccess Load(string filePath);
        void Save(IWorkbookAccess sopSetup, string filePath);

        IWorkbookAccess CreateNew();
        IWorkbookAccess CreateNew(SopSetup sopSetup);
    }

    public interface IWorkbookServiceStrategiesRegistry
    {
        IEnumerable<ISaveStrategy> GetSaveStrategies();
        IEnumerable<ILoadStrategy> GetLoadStrategies();
        IEnumerable<ICreateStrategy> GetCreateStrategies();

        /// <summary>
        /// Each Register method returns the registry type, so several registrations can be written
        /// as one chained call.
        /// </summary>
        IWorkbookServiceStrategiesRegistry RegisterSaveStrategy(ISaveStrategy strategy);
        IWorkbookServiceStrategiesRegistry RegisterLoadStrategy(ILoadStrategy strategy);
        IWorkbookServiceStrategiesRegistry RegisterCreateStrategy(ICreateStrategy strategy);
    }
}
