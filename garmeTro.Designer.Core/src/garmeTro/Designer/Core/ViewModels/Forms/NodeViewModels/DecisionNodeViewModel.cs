/*
 * Wraps a Decision node for the form designer, refusing any other node type at construction and
 * allowing only Observation children.
 */
using System;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.ViewModels.Core;

namespace garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels
{
    public class DecisionNodeViewModel : LocalizedNodeViewModel
    {
       

        public DecisionNodeViewModel(LocalizedNode node) : base(node,true)
        {
            // A null node fails the is-test, so node.GetType() in the message throws
            // NullReferenceException instead, unless the base constructor has already rejected it.
            if (!(node is Decision))
            {
                throw new InvalidOperationException($"Not supported node type {node.GetType().FullName} for view model {this.GetType().FullName} ");
            }
        }

        /// <summary>
        /// Decisions may hold only questions.
        /// </summary>
        public override Type[] GetValidChildTypes()
        {
            return new Type[] { typeof(Observation) };
        }
    }
}
