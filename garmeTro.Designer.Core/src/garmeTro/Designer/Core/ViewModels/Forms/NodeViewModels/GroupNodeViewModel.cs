/*
 * Wraps a Group node for the form designer, refusing other node types and permitting only
 * Observation children.
 */
using System;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.ViewModels.Designer.Observations;
using garmeTro.Designer.Core.ViewModels.Core;

namespace garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels
{
    public class GroupNodeViewModel : LocalizedNodeViewModel
    {
        /// <summary>
        /// Set once in the constructor and held for the view model's lifetime.
        /// </summary>
        private readonly PrintOptionEnumerableFacade _printOptionEnumerableFacade;

        public GroupNodeViewModel(LocalizedNode node) : base(node,true)
        {
            if (!(node is Group))
            {
                throw new InvalidOperationException($"Not supported node type {node.GetType().FullName} for view model {this.GetType().FullName} ");
            }

            // Built after the type check, so it is only ever created from a Group node.
            _printOptionEnumerableFacade = new PrintOptionEnumerableFacade(node);
        }

        /// <summary>
        /// Groups may hold only questions.
        /// </summary>
        public override Type[] GetValidChildTypes()
        {
            return new Type[] { typeof(Observation) };
        }
    }
}
