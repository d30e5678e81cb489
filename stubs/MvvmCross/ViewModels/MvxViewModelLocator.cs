// Stand-in for MvvmCross 3's view-model locator and application (Cirrious.MvvmCross.ViewModels):
// the locator builds a view model through the container, calls its Init methods with the request's
// parameters and starts it; the application registers its services and names its first view model.
using System;
using System.Linq;
using System.Reflection;
using Cirrious.CrossCore;
using Cirrious.CrossCore.IoC;
using Cirrious.MvvmCross.Platform;

namespace Cirrious.MvvmCross.ViewModels
{
    public interface IMvxViewModelLocator
    {
        bool TryLoad(Type viewModelType, IMvxBundle parameterValues, IMvxBundle savedState, out IMvxViewModel viewModel);
    }

    public class MvxDefaultViewModelLocator : IMvxViewModelLocator
    {
        public virtual bool TryLoad(Type viewModelType, IMvxBundle parameterValues, IMvxBundle savedState, out IMvxViewModel viewModel)
        {
            try
            {
                viewModel = (IMvxViewModel)MvxSimpleIoCContainer.Instance.IocConstruct(viewModelType);
            }
            catch (Exception exception)
            {
                Mvx.Trace(Cirrious.CrossCore.Platform.MvxTraceLevel.Error, "Failed to construct {0}: {1}: {2}", viewModelType.Name, exception.GetType().FullName, exception.Message);
                viewModel = null;
                return false;
            }
            // This stub ignores savedState; MvvmCross 3 also passes it to the view model's
            // ReloadState methods when it is not null, after the Init calls and before Start.
            CallCustomInitMethods(viewModel, parameterValues);
            viewModel.Start();
            return true;
        }

        protected virtual void CallCustomInitMethods(IMvxViewModel viewModel, IMvxBundle parameterValues)
        {
            var parser = Mvx.Resolve<IMvxStringToTypeParser>();
            foreach (var method in viewModel.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == "Init" && !m.IsAbstract))
            {
                var parameters = method.GetParameters();
                if (parameters.Length == 1 && parameters[0].ParameterType == typeof(IMvxBundle))
                    method.Invoke(viewModel, new object[] { parameterValues });
                else if (parameters.Length == 1 && !parser.TypeSupported(parameters[0].ParameterType))
                    method.Invoke(viewModel, new[] { parameterValues.Read(parameters[0].ParameterType) });
                else
                    method.Invoke(viewModel, parameterValues.CreateArgumentList(parameters, viewModel.GetType().Name).ToArray());
            }
        }
    }

    public interface IMvxAppStart
    {
        void Start(object hint = null);
    }

    public class MvxAppStart<TViewModel> : MvxNavigatingObject, IMvxAppStart where TViewModel : IMvxViewModel
    {
        public void Start(object hint = null)
        {
            ShowViewModel<TViewModel>();
        }
    }

    public abstract class MvxApplication
    {
        protected MvxApplication()
        {
            DefaultViewModelLocator = CreateDefaultViewModelLocator();
        }

        public IMvxViewModelLocator DefaultViewModelLocator { get; private set; }

        public virtual void Initialize()
        {
        }

        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
        {
            Mvx.RegisterSingleton<IMvxAppStart>(new MvxAppStart<TViewModel>());
        }

        protected virtual IMvxViewModelLocator CreateDefaultViewModelLocator()
        {
            return new MvxDefaultViewModelLocator();
        }
    }
}
