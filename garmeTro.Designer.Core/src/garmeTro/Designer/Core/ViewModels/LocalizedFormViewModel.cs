/*
 * Wraps a LocalizedForm node for the designer, keeping its child nodes numbered by position and
 * exposing form settings as bindable properties that write straight to the node. The constructor
 * numbers the existing children from 1. If the child collection raises change notifications, the
 * children are renumbered after every change. Setters compare with the node's current value and
 * notify only on a real change. The activity result observation is found among descendant question
 * nodes by the id stored on the node.
 */
using System.Linq;
using garmeTro.Core.Entities.Sop.Nodes;
using System.Collections.Generic;
using garmeTro.Core.Entities.Sop.Nodes.PrintOptions;
using garmeTro.Designer.Core.ViewModels.MindMap;
using App2;

namespace garmeTro.Designer.Core.ViewModels
{
    public abstract class LocalizedFormViewModel : Core.LocalizedNodeViewModel
    {
        public LocalizedFormViewModel(LocalizedForm node)
            : base(node, true)
        {

            var collection = ChildViewModels as System.Collections.Specialized.INotifyCollectionChanged;
            if (collection != null)
                collection.CollectionChanged += (sender, args) =>
                {
                    // Only children of type MindMapNodeViewModelBase are numbered, so other items
                    // take no number; for example, removing the second of three nodes leaves the
                    // remaining two numbered 1 and 2.
                    var children = ((System.Collections.IEnumerable)sender).OfType<MindMapNodeViewModelBase>().ToList();
                    for (int i = 0; i < children.Count; i++)
                    {
                        children[i].Number = i + 1;
                    }
                };

            // This first pass casts each child directly, so every existing child must be a
            // MindMapNodeViewModelBase.
            for (int i = 0; i < ChildViewModels.Count; i++)
            {
                ((MindMapNodeViewModelBase)ChildViewModels[i]).Number = i + 1;
            }
        }

        public ReportRenderOptionEnumerable RenderType
        {
            get { return ((LocalizedForm)this.Node).RenderType; }
            set
            {
                if (((LocalizedForm)this.Node).RenderType == value) return;
                ((LocalizedForm)this.Node).RenderType = value;
                RaisePropertyChanged("RenderType");
            }
        }


        public bool IsActivity
        {
            get { return ((LocalizedForm)this.Node).IsActivity; }
            set
            {
                if (((LocalizedForm)this.Node).IsActivity == value) return;
                ((LocalizedForm)this.Node).IsActivity = value;
                RaisePropertyChanged("IsActivity");
            }
        }



        private Observation _ActivityResultObservation;
        public Observation ActivityResultObservation
        {
            get
            {
                // Worked out on every read from the id stored on the node, not from the backing
                // field; it returns null when no descendant question node has that id.
                var observationChildViewModels = GetDescendants().OfType<Forms.NodeViewModels.QuestionNodeViewModel>().Where(x => x.Node.Id == ((LocalizedForm)this.Node).ActivityObservationId).Select(x => x.Node).Cast<Observation>();
                return observationChildViewModels.FirstOrDefault();
            }
            set
            {
                if (_ActivityResultObservation == value) return;
                _ActivityResultObservation = value;
                ((LocalizedForm)this.Node).ActivityObservationId = value == null ? System.Guid.Empty : value.Id;
                RaisePropertyChanged("ActivityResultObservation");
            }
        }

        private IStateService _StateService;
        public IStateService StateService
        {
            get
            {
                // Resolved from the service locator on the first read and then cached; a value
                // assigned through the setter takes precedence.
                return _StateService ?? (_StateService = ServiceLocator.Instance.GetService<IStateService>());
            }
            set
            {
                if (_StateService == value) return;
                _StateService = value;
            }
        }
    }
}
