/*
 * Observable list of Vob nodes that keeps each item's parent in step with membership. Inserting or
 * setting an item points it at the collection's owning Node, and removing, replacing or clearing
 * points the outgoing items at null. The owner is passed to the Node constructor or set later with
 * InternalSetParents.
 */
using System.Collections.ObjectModel;
using garmeTro.Core.Entities.Sop.Nodes;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace garmeTro.Core.Entities.Sop
{
    public class VobCollection : ObservableCollection<Vob>
    {
        #region members

        [XmlIgnore]
        private Node _parent;

        #endregion

        #region constructors

        public VobCollection()
        { }

        /// <summary>
        /// The parent stays null here until InternalSetParents assigns one.
        /// </summary>
        public VobCollection(IEnumerable<Vob> vobs)
            :base(vobs)
        { }

        public VobCollection(Node parent)
        {
            _parent = parent;
        }

        #endregion

        #region public methods

        public void AddRange(IEnumerable<Vob> nodeCollection)
        {
            foreach (var node in nodeCollection)
            {
                Add(node);
                node.SetParent(_parent);
            }
        }

        #endregion

        #region protected methods

        protected override void InsertItem(int index, Vob item)
        {
            base.InsertItem(index, item);
            item.SetParent(_parent);
        }

        protected override void SetItem(int index, Vob item)
        {
            // The outgoing item is detached before it is overwritten, because afterwards it can no
            // longer be reached through the index.
            this[index].SetParent(null);
            base.SetItem(index, item);
            item.SetParent(_parent);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                item.SetParent(null);
            }

            base.ClearItems();
        }

        protected override void RemoveItem(int index)
        {
            Vob item = this[index];
            item.SetParent(null);
            base.RemoveItem(index);
        }
        #endregion

        /// <summary>
        /// Sets the owner and re-points every current item at it, which covers items added before a
        /// parent was known.
        /// </summary>
        internal void InternalSetParents(Node parent)
        {
            this._parent = parent;

            foreach (var item in this)
                item.SetParent(_parent);
        }
    }
}
