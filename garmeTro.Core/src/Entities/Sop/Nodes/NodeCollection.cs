/*
 * Keeps each node's parent link in step with its membership in an observable list: inserting,
 * replacing or adding sets the node's parent to the collection's owner, and removing or clearing
 * sets it to null. SetParent changes the owner and re-parents every current child.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace garmeTro.Core.Entities.Sop.Nodes
{
    public class NodeCollection : ObservableCollection<Node>
    {
        [XmlIgnore]
        private Node _parent;

        public NodeCollection()
        {
        }

        public NodeCollection(Node parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// base.Add goes through the overridden InsertItem, which already sets the parent, so the
        /// following call sets it a second time.
        /// </summary>
        public void AddRange(IEnumerable<Node> nodeCollection)
        {
            foreach (var child in nodeCollection)
            {
                base.Add(child);
                child.SetParent(_parent);
            }
        }

        protected override void InsertItem(int index, Node item)
        {
            base.InsertItem(index, item);
            item.SetParent(_parent);
        }

        protected override void SetItem(int index, Node item)
        {
            // The replaced node is detached first so it stops pointing at this owner.
            this[index].SetParent(null);
            base.SetItem(index, item);
            item.SetParent(_parent);
        }

        protected override void ClearItems()
        {
            foreach (var child in this)
            {
                child.SetParent(null);
            }
            base.ClearItems();
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            item.SetParent(null);
            base.RemoveItem(index);
        }

        internal void SetParent(Node value)
        {
            _parent = value;

            foreach (var child in this)
            {
                child.SetParent(_parent);
            }
        }
    }
}
