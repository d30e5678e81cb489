/*
 * Wraps a Chapter node for the form designer, refusing other node types and allowing only
 * headlines as children.
 */
using System;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.ViewModels.Designer.Observations;
using garmeTro.Designer.Core.ViewModels.Core;

namespace garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels
{
    public class ChapterNodeViewModel : LocalizedNodeViewModel
    {
        public ChapterNodeViewModel(LocalizedNode node) : base(node,true)
        {
            // The check runs after the base constructor, so base setup has already happened when
            // this exception is thrown.
            if (!(node is Chapter))
            {
                throw new InvalidOperationException($"Not supported node type {node.GetType().FullName} for view model {this.GetType().FullName} ");
            }
        }

        public override Type[] GetValidChildTypes()
        {
            return new Type[] {typeof (Headline)};
        }
    }
}
