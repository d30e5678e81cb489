/*
 * Describes an asset type through an Id, a Name, a data connection and an ordered list of
 * AssetProperty entries, each pairing a name with a CLR Type. AssetDefinition implements
 * IList<AssetProperty> by forwarding every member to a private List, so callers can enumerate,
 * index and edit it like a plain list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace garmeTro.Core.Assets
{
    public class AssetDefinition : IList<AssetProperty>
    {
        /// <summary>
        /// Backing list for all IList members; it keeps insertion order and allows duplicates.
        /// </summary>
        private readonly IList<AssetProperty> _properties = new List<AssetProperty>();
        public IDataConnection DataConnection { get; set; }
		public Guid Id { get; set; }
		public string Name { get; set; }
        #region Implementation of IEnumerable

        public IEnumerator<AssetProperty> GetEnumerator()
        {
            return _properties.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable) _properties).GetEnumerator();
        }

        #endregion

        #region Implementation of IList<AssetProperty>

        public int IndexOf(AssetProperty item)
        {
            return _properties.IndexOf(item);
        }

        public void Insert(int index, AssetProperty item)
        {
            _properties.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            _properties.RemoveAt(index);
        }

        public AssetProperty this[int index]
        {
            get { return _properties[index]; }
            set { _properties[index] = value; }
        }

        #endregion

        #region Implementation of ICollection<AssetProperty>

        public void Add(AssetProperty item)
        {
            _properties.Add(item);
        }

        public void Clear()
        {
            _properties.Clear();
        }

        /// <summary>
        /// AssetProperty does not override Equals, so Contains, IndexOf and Remove match by
        /// reference: a new AssetProperty with the same Name and Type as a stored one is not found.
        /// </summary>
        public bool Contains(AssetProperty item)
        {
            return _properties.Contains(item);
        }

        public void CopyTo(AssetProperty[] array, int arrayIndex)
        {
            _properties.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _properties.Count; }
        }

        public bool IsReadOnly
        {
            // Reads IsReadOnly from the List through the interface, which reports false, so
            // callers may add and remove entries.
            get { return _properties.IsReadOnly; }
        }

        public bool Remove(AssetProperty item)
        {
            return _properties.Remove(item);
        }

        #endregion
    }

    public class AssetProperty
    {
        public string Name { get; set; }
        public Type Type { get; set; }
    }
}
