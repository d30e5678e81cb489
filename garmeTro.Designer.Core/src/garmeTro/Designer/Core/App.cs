/*
 * Sets up the designer's dependency container and its first screen. MvvmCross calls Initialize at
 * startup, which maps interfaces to implementations. Most mappings are singletons whose lambda
 * runs on first resolve and builds the type with Mvx.IocConstruct, so constructor dependencies
 * come from the same container. A few use RegisterType, which gives a fresh instance on every
 * resolve. Because construction is deferred, the order of these lines need not follow dependency
 * order as long as nothing is resolved while Initialize runs. CreateDefaultViewModelLocator
 * supplies the locator that the framework then uses to build view models.
 */
using App2;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Localization;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Interfaces;
using garmeTro.Core.Services;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.Platform;
using garmeTro.Designer.Core.Services.Commands;
using garmeTro.Designer.Core.Services.FieldTypes;
using garmeTro.Designer.Core.ViewModels.Designer.Assets.Factories;
using garmeTro.Designer.Core.ViewModels.Designer.Observations.Factories;
using garmeTro.Designer.Core.ViewModels.Forms.Factories;
using garmeTro.Designer.Core.ViewModels.Forms.FieldTypes.Factories;
using garmeTro.Designer.Core.ViewModels.MindMap.Source;
using garmeTro.Platform.Core.Services;

namespace garmeTro.Designer.Core
{
    /// <summary>
    /// Application object for the designer; the framework calls Initialize and
    /// CreateDefaultViewModelLocator on it.
    /// </summary>
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            // Nothing is built here: the lambda runs on the first resolve of
            // ISopToGarmetroConverter, and every later resolve returns that same instance.
            Mvx.RegisterSingleton<ISopToGarmetroConverter>(() => Mvx.IocConstruct<SopToGarmetroConverter>());
            Mvx.RegisterSingleton<IPublicKeyProvider>(() => Mvx.IocConstruct<PublicKeyProvider>());
            Mvx.RegisterSingleton<IPictureService>(() => Mvx.IocConstruct<PictureService>());
            Mvx.RegisterSingleton<ICommandService>(() => Mvx.IocConstruct<DesignerCommands>());
            // Each scope (explorer, document) gets its own undo history.
            Mvx.RegisterType<IUndoRedoService, UndoRedoService>();
            Mvx.RegisterSingleton<LicenseService>(() => Mvx.IocConstruct<LicenseManager>());
            Mvx.RegisterSingleton<IStateService>(() => Mvx.IocConstruct<DesignerStateService>());
            Mvx.RegisterSingleton<ILocalizationService>(() => Mvx.IocConstruct<LocalizationService>());
            Mvx.RegisterSingleton<IValidationService>(() => Mvx.IocConstruct<ItemsProvider>());
            Mvx.RegisterSingleton<IFieldTypeRegistry>(() => Mvx.IocConstruct<FieldTypeRegistry>());
            Mvx.RegisterSingleton<IFieldTypeViewModelRegistry>(() => Mvx.IocConstruct<FieldTypeViewModelRegistry>());
            Mvx.RegisterSingleton<IFieldTypeViewModelFactory>(() => Mvx.IocConstruct<FieldTypeTakePictureViewModelFactory>());
            Mvx.RegisterSingleton<IFieldTypeViewModelFactory>(() => Mvx.IocConstruct<FieldTypeMultilineTextBoxViewModelFactory>());
            Mvx.RegisterSingleton<IFieldTypeViewModelFactory>(() => Mvx.IocConstruct<FieldTypeComboBoxViewModelFactory>());
            Mvx.RegisterSingleton<IFieldTypeViewModelFactory>(() => Mvx.IocConstruct<FieldTypeRadioButtonViewModelFactory>());
            Mvx.RegisterSingleton<IFieldTypeViewModelFactory>(() => Mvx.IocConstruct<FieldTypeCheckBoxViewModelFactory>());
            Mvx.RegisterSingleton<IFieldTypeViewModelFactory>(() => Mvx.IocConstruct<FieldTypeDateTimeViewModelFactory>());
            Mvx.RegisterSingleton<IFieldTypeViewModelFactory>(() => Mvx.IocConstruct<FieldTypeMakeObservationViewModelFactory>());
            Mvx.RegisterSingleton<IFieldTypeViewModelFactory>(() => Mvx.IocConstruct<FieldTypeNumberViewModelFactory>());
            Mvx.RegisterSingleton<IFieldTypeViewModelFactory>(() => Mvx.IocConstruct<FieldTypeTextBoxViewModelFactory>());

            Mvx.RegisterSingleton<INodeViewModelFactory>(() => Mvx.IocConstruct<ChapterNodeViewModelFactory>());
            Mvx.RegisterSingleton<INodeViewModelFactory>(() => Mvx.IocConstruct<DecisionNodeViewModelFactory>());
            Mvx.RegisterSingleton<INodeViewModelFactory>(() => Mvx.IocConstruct<FormNodeViewModelFactory>());
            Mvx.RegisterSingleton<INodeViewModelFactory>(() => Mvx.IocConstruct<GroupNodeViewModelFactory>());
            Mvx.RegisterSingleton<INodeViewModelFactory>(() => Mvx.IocConstruct<HeadlineNodeViewModelFactory>());
            Mvx.RegisterSingleton<INodeViewModelFactory>(() => Mvx.IocConstruct<AnswerNodeViewModelFactory>());
            Mvx.RegisterSingleton<INodeViewModelFactory>(() => Mvx.IocConstruct<QuestionNodeViewModelFactory>());
            Mvx.RegisterSingleton<INodeViewModelFactory>(() => Mvx.IocConstruct<EquipmentTypeNodeViewModelFactory>());
            Mvx.RegisterSingleton<INodeViewModelFactory>(() => Mvx.IocConstruct<EquipmentTypesNodeViewModelFactory>());
            Mvx.RegisterSingleton<INodeViewModelFactory>(() => Mvx.IocConstruct<VobDetailNodeViewModelFactory>());
            Mvx.RegisterSingleton<INodeViewModelFactory>(() => Mvx.IocConstruct<VobNodeViewModelFactory>());

            // With RegisterType, each resolve of IConfigurator constructs a new
            // ProjectPathUpdater, so callers never share its state.
            Mvx.RegisterType<IConfigurator, ProjectPathUpdater>();

            // Likewise, every consumer of ISerializer gets its own XmlSerializer instance.
            Mvx.RegisterType<ISerializer, XmlSerializer>();

            // Unlike IUndoRedoService above, which is per resolve, the undo and redo commands are
            // single shared instances.
            Mvx.RegisterSingleton<IUndoCommand>(() => Mvx.IocConstruct<UndoCommand>());
            Mvx.RegisterSingleton<IRedoCommand>(() => Mvx.IocConstruct<RedoCommand>());

            // Registered under the base type FactoryRegistryBase, so consumers must ask for
            // FactoryRegistryBase, not the concrete registry, to get this shared instance.
            Mvx.RegisterSingleton<FactoryRegistryBase>(() => Mvx.IocConstruct<NodeViewModelFactoryRegistry>());
            // Each mind-map document asks it for its own source (nodes, graph modifier, node type selector).
            Mvx.RegisterSingleton<IMindMapSourceFactory>(() => Mvx.IocConstruct<MindMapSourceFactory>());
            Mvx.RegisterSingleton<LicenseService>(() => Mvx.IocConstruct<LicenseManager>());

            // The registry is built on first resolve, just as with the lambdas above; new workbooks
            // get the default equipment type.
            Mvx.RegisterSingleton<IWorkbookServiceStrategiesRegistry>(() => Mvx.IocConstruct<WorkbookServiceStrategiesRegistry>().RegisterCreateStrategy(new EnsureDefaultEquipmentStrategy()));

            // Only the TextProvider property is registered; the LocalisedTextProviderBuilder is
            // constructed on first resolve just to produce it, so resolving IMvxTextProvider
            // yields the provider, not the builder.
            Mvx.RegisterSingleton<IMvxTextProvider>(() => Mvx.IocConstruct<LocalisedTextProviderBuilder>().TextProvider);
            // Makes WorkbenchViewModel the view model MvvmCross shows when the app starts.
            RegisterAppStart<WorkbenchViewModel>();
        }

        /// <summary>
        /// Replaces the framework's default locator, so view models are created through
        /// AdvancedLifecycleViewModelLocator.
        /// </summary>
        protected override IMvxViewModelLocator CreateDefaultViewModelLocator()
        {
            var lifecycleViewModelLocator = new AdvancedLifecycleViewModelLocator();
            // Registered as an already built instance, so anything resolving IMvxViewModelLocator
            // gets the very locator returned to the framework below, not a second copy.
            Mvx.RegisterSingleton<IMvxViewModelLocator>(lifecycleViewModelLocator);
            return lifecycleViewModelLocator;
        }
    }
}
