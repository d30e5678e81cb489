namespace App2
{
    using System;
    using System.Collections.Generic;

    using garmeTro.Core.Entities.Sop;
    using garmeTro.Core.Entities.Sop.Nodes;
    using garmeTro.Designer.Core.Interfaces;
    using garmeTro.Designer.Core.Services.FieldTypes;
    using garmeTro.Designer.Core.ViewModels.Designer.Assets.Factories;
    using garmeTro.Designer.Core.ViewModels.Designer.Observations.Factories;
    using garmeTro.Designer.Core.ViewModels.Forms.Factories;
    using garmeTro.Designer.Core.ViewModels.MindMap;

    /// <summary>
    /// The node view model factory registry.
    /// </summary>
    public class NodeViewModelFactoryRegistry : FactoryRegistryBase
    {
        #region Fields
        /// <summary>
        /// The _registry.
        /// </summary>
        private readonly Dictionary<Type, INodeViewModelFactory> _registry =
            new Dictionary<Type, INodeViewModelFactory>();
        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="NodeViewModelFactoryRegistry"/> class.
        /// </summary>
        /// <param name="stateService">
        /// The state service.
        /// </param>
        /// <param name="fieldTypeViewModelRegistry">
        /// The field type view model registry.
        /// </param>
        public NodeViewModelFactoryRegistry(IStateService stateService, IFieldTypeViewModelRegistry fieldTypeViewModelRegistry)
        {
            // Keys are exact runtime types; a node whose type has no entry here makes creation
            // throw KeyNotFoundException, and a subclass does not match its base type.
            this.Register(typeof(Vob), new VobNodeViewModelFactory());
            this.Register(typeof(VobDetail), new VobDetailNodeViewModelFactory());
            this.Register(typeof(Form), new FormNodeViewModelFactory());
            // StartUpForm shares the Form factory but needs its own entry, because lookup ignores
            // inheritance.
            this.Register(typeof(StartUpForm), new FormNodeViewModelFactory());
            this.Register(typeof(Chapter), new ChapterNodeViewModelFactory());
            this.Register(typeof(Headline), new HeadlineNodeViewModelFactory());
            this.Register(typeof(Group), new GroupNodeViewModelFactory());
            this.Register(typeof(Decision), new DecisionNodeViewModelFactory());
            this.Register(typeof(Observation), new QuestionNodeViewModelFactory(stateService, fieldTypeViewModelRegistry));
            this.Register(typeof(ObservationDetail), new AnswerNodeViewModelFactory());
            this.Register(typeof(EquipmentTypes), new EquipmentTypesNodeViewModelFactory());
            this.Register(typeof(EquipmentType), new EquipmentTypeNodeViewModelFactory());
        }
        #endregion
        #region Public Methods and Operators

        /// <summary>
        /// The create node view model.
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        /// <returns>
        /// The <see cref="INodeViewModel"/>.
        /// </returns>
        public INodeViewModel CreateNodeViewModel(Node node)
        {
            // Passes an empty parameter set so factories always get a non-null dictionary.
            return this.CreateNodeViewModel(node, new Dictionary<string, string>());
        }

        /// <summary>
        /// The create node view model.
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <returns>
        /// The <see cref="INodeViewModel"/>.
        /// </returns>
        public INodeViewModel CreateNodeViewModel(Node node, IDictionary<string, string> parameters)
        {
            // A null node throws here before any factory is reached.
            return this._registry[node.GetType()].CreateInstance(node, parameters);
        }

        /// <summary>
        /// The register.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="factory">
        /// The factory.
        /// </param>
        public void Register(Type type, INodeViewModelFactory factory)
        {
            // Dictionary.Add throws on a second registration for the same type; call Clear before
            // registering again.
            this._registry.Add(type, factory);
        }

        /// <summary>
        /// The clear.
        /// </summary>
        public void Clear()
        {
            this._registry.Clear();
        }
        #endregion
    }
}
