using System;
using System.Collections.Generic;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;

namespace garmeTro.Designer.Core.Platform
{
    /// <summary>
    /// View model locator that keeps created view models per type and hands back an existing one
    /// when it is a singleton or agrees to be reused.
    /// </summary>
    public class AdvancedLifecycleViewModelLocator : MvxDefaultViewModelLocator, IViewModelContainer, IMvxViewModelLocator
    {
        public static object cacheLock = new object();
        public Dictionary<System.Type, IList<ViewModelCacheItem>> Cache = new Dictionary<Type, IList<ViewModelCacheItem>>();

        public class ViewModelCacheItem
        {
             public ViewModelCacheItem(IMvxBundle parameterValues,IMvxViewModel viewModel)
            {
                ViewModel = viewModel;
                ParameterValues = parameterValues;
            }
            public IMvxViewModel ViewModel { get; set; }
            public IMvxBundle ParameterValues { get; set; }
        }

        //new infrastructure defines two interfaces IOneInstancePerViewModelType and IRecylableViewModel 
        //and a unified method ShouldReuse(IMvxBundle) that needs some refactoring hard to do along all 
        //the infrastructure, so I reimplemented the same with the limited resources and time.  
        public override bool TryLoad(System.Type viewModelType, IMvxBundle parameterValues, IMvxBundle savedState, out IMvxViewModel viewModel)
        {
            // One static lock guards the cache across all locator instances.
            lock (cacheLock)
            {
                if (Cache.ContainsKey(viewModelType))
                {
                    IList<ViewModelCacheItem> viewModelsOfType = Cache[viewModelType];
                    // Only types implementing IViewModelLifeCycleInfo are looked up for reuse;
                    // other cached types are always created anew and not added to the list.
                    var hasLifeCicle = viewModelType.GetInterfaces().Contains(typeof(IViewModelLifeCycleInfo));
                    if (hasLifeCicle)
                    {
                        foreach (var cacheItem in viewModelsOfType)
                        {
                            IViewModelLifeCycleInfo info = (IViewModelLifeCycleInfo) cacheItem.ViewModel;
                            // The first cached instance that is a singleton or whose CanReuse
                            // accepts the new parameters wins.
                            if (info.IsSingleton || CanBeReused(cacheItem.ViewModel, parameterValues))
                            {
                                viewModel = cacheItem.ViewModel;
                                // A reused instance still gets its custom init methods called with
                                // the new parameters.
                                CallCustomInitMethods(viewModel, parameterValues);
                                return true;
                            }
                        }
                        var loaded = base.TryLoad(viewModelType, parameterValues, savedState, out viewModel);
                        // Only an instance that loaded is cached.
                        if (loaded)
                            viewModelsOfType.Add(new ViewModelCacheItem(parameterValues,viewModel));
                        return loaded;
                    }
                    return base.TryLoad(viewModelType, parameterValues, savedState, out viewModel);
                }
                bool result = base.TryLoad(viewModelType, parameterValues, savedState, out viewModel);
                // The first successful load of a type is cached whatever its lifecycle interface.
                if (result)
                    Cache.Add(viewModelType, new List<ViewModelCacheItem>{new ViewModelCacheItem(parameterValues, viewModel)});
                return result;
            }
        }

        protected virtual bool CanBeReused(IMvxViewModel viewModel, IMvxBundle parameterValues)
        {
            // Calls the view model's public bool CanReuse method; false when it has none.
            return viewModel.CallBoolBundleMethods("CanReuse", parameterValues);
        }

        public void Close(IMvxViewModel viewModel)
        {
            if (viewModel == null)
                throw new ArgumentNullException("viewModel");
            // The indexer throws KeyNotFoundException when the type was never loaded through this
            // locator.
            var viewModelsOfType = Cache[viewModel.GetType()];
            if (viewModelsOfType != null)
            {
                var cacheItem = viewModelsOfType.FirstOrDefault(c => c.ViewModel == viewModel);
                if(cacheItem != null)
                {
                    viewModelsOfType.Remove(cacheItem);
                }   
            }
        }
    }
}
