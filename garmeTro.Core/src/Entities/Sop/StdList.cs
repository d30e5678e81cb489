/*
 * Abstract localized node base for lists that look up their descendants by id.
 */
using System;
using System.Linq;
using garmeTro.Core.Entities.Sop.Localisation;
using garmeTro.Core.Entities.Sop.Nodes;

namespace garmeTro.Core.Entities.Sop
{
	public abstract class StdList : LocalizedNode
	{
		protected StdList (LanguageLibrary lang) : base (lang)
		{
		}

		protected StdList ()
		{
		}

		protected T GetStandardElementById<T>(Guid id) where T : Node
		{
			// The first match in GetDescendants order wins, and a match of another type yields
			// null.
			return GetDescendants().FirstOrDefault(node => node.Id == id) as T;
		}
	}
}
