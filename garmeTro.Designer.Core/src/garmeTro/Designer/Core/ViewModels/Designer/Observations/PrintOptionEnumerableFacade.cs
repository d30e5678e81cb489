/*
 * Exposes a node's print option for binding and works out whether that option can be edited, based
 * on the print options of the other nodes on the node's path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Entities.Sop.Nodes.PrintOptions;
using garmeTro.Designer.Core.ViewModels.Core;

namespace garmeTro.Designer.Core.ViewModels.Designer.Observations
{
    public class PrintOptionEnumerableFacade
    {
        private Node _node;

        public PrintOptionEnumerableFacade(Node node)
        {
            _node = node;
        }

        public PrintOptionEnumerable PrintOption
        {
            get
            {
                return _node.PrintOption;
            }
            set
            {
                _node.PrintOption = value;
            }
        }

        public bool IsEnabled
        {
            get
            {
                // Reversing the path and skipping one element drops the last element returned by
                // GetPath, so only the remaining path nodes are checked.
                IEnumerable<Node> parents = _node.GetPath().Reverse<Node>().Skip(1);
                // If any remaining node is set to Never, editing is disabled; a path that holds
                // nothing but the node is always enabled.
                return !parents.Any(p => p.PrintOption == PrintOptionEnumerable.Never);
            }
        }
    }
}
