/*
 * Keeps three lists of workbook strategies, for save, load and create, and hands them out to
 * callers. The lists keep their registration order, and one lock guards all of them. The
 * constructor registers the built-in save and load strategies, and the register methods ignore
 * duplicates and return the registry so calls can be chained. The getters return copies, so a
 * caller can iterate over them while other threads register more strategies.
 */
using System.Collections.Generic;
using System.Linq;
using garmeTro.Platform.Core.Strategies;
using garmeTro.Designer.Core.Utility;

namespace garmeTro.Platform.Core.Services
{
    public class WorkbookServiceStrategiesRegistry : IWorkbookServiceStrategiesRegistry
    {
        /// <summary>
        /// The single lock is shared by all three lists; every read and every registration takes
        /// it, so no list is read while it is being changed.
        /// </summary>
        private readonly object _lock = new object();
        private readonly IList<ISaveStrategy> _saveStrategies = new List<ISaveStrategy>();
        private readonly IList<ILoadStrategy> _loadStrategies = new List<ILoadStrategy>();
        private readonly IList<ICreateStrategy> _createStrategies = new List<ICreateStrategy>();
                
      
        public WorkbookServiceStrategiesRegistry(IUserIdentityProvider identityProvider)
        {
            // The order of these calls fixes the list order: save gets RaiseVersion,
            // LocalizedEntities, UpdateChangeDate, EnsureStaticName and then
            // SetCreatorAndModifierUserNames, while load gets LocalizedEntities and then
            // EnsureStaticName.
            RegisterSaveStrategy(new RaiseVersionStrategy());
            RegisterSaveStrategy(new LocalizedEntitiesStrategy());
            RegisterSaveStrategy(new UpdateChangeDateStrategy());
            RegisterLoadStrategy(new LocalizedEntitiesStrategy());
            // Static names are assigned on load and before saving; the saving user is stamped
            // as creator and modifier.
            var staticNames = new EnsureStaticNameStrategy();
            // One instance goes into both lists, so loads and saves share it and its
            // StaticNameAssigner.
            RegisterLoadStrategy(staticNames);
            RegisterSaveStrategy(staticNames);
            RegisterSaveStrategy(new SetCreatorAndModifierUserNamesStrategy(identityProvider));
        }

        /// <summary>
        /// Gets the save strategies.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ISaveStrategy> GetSaveStrategies()
        {
            lock (_lock)
            {
                // ToList copies the list under the lock, so the caller gets a snapshot that later
                // registrations do not change and that can be enumerated without holding the lock.
                return _saveStrategies.ToList();
            }
        }

        /// <summary>
        /// Gets the load strategies.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ILoadStrategy> GetLoadStrategies()
        {
            lock (_lock)
            {
                return _loadStrategies.ToList();
            }
        }


        /// <summary>
        /// Gets the create strategies.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ICreateStrategy> GetCreateStrategies()
        {
            lock (_lock)
            {
                return _createStrategies.ToList();
            }
        }

        /// <summary>
        /// Registers the save strategy.
        /// </summary>
        /// <param name="strategy">The strategy.</param>
        /// <returns></returns>
        public IWorkbookServiceStrategiesRegistry RegisterSaveStrategy(ISaveStrategy strategy)
        {
            lock (_lock)
            {
                // Contains uses the strategy's equality, which is reference equality for the
                // strategies shown here. Registering the same instance twice therefore does
                // nothing and keeps its first position, while two separate instances of one type
                // are both kept.
                if (!_saveStrategies.Contains(strategy))
                    _saveStrategies.Add(strategy);
            }
            return this;
        }

        /// <summary>
        /// Registers the load strategy.
        /// </summary>
        /// <param name="strategy">The strategy.</param>
        /// <returns></returns>
        public IWorkbookServiceStrategiesRegistry RegisterLoadStrategy(ILoadStrategy strategy)
        {
            lock (_lock)
            {
                if (!_loadStrategies.Contains(strategy))
                    _loadStrategies.Add(strategy);
            }

            return this;
        }

        /// <summary>
        /// Nothing in this class registers a create strategy, so GetCreateStrategies stays empty
        /// until a caller adds one.
        /// </summary>
        public IWorkbookServiceStrategiesRegistry RegisterCreateStrategy(ICreateStrategy strategy)
        {
            lock (_lock)
            {
                if (!_createStrategies.Contains(strategy))
                    _createStrategies.Add(strategy);
            }
            return this;
        }

    }
}
