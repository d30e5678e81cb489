/*
 * Node that carries a LanguageLibrary of translations and resolves localized Title and Description
 * values. OnIdChanged re-points every localized entry, across all languages, whose entity id
 * equals the old id to the new one. GetLocalizedString reads only the first language and falls
 * back to the node's own Title or Description when that language has no entry for it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using garmeTro.Core.Entities.Sop.Localisation;
using garmeTro.Core.Entities.Sop.Nodes;

namespace garmeTro.Core.Entities.Sop.Nodes
{
	public abstract class LocalizedNode : Node
	{
		LanguageLibrary _language;

		protected LocalizedNode(LanguageLibrary language)
		{
			_language = language;
		}

		protected LocalizedNode()
		{
			_language = new LanguageLibrary();
		}

		protected LocalizedNode(NodeCollection children)
			: base(children)
		{
			_language = new LanguageLibrary();
		}

		public LanguageLibrary LocalizedLanguage
		{
			get { return _language; }
			set
			{
				if (value == _language)
					return;

				_language = value;
				RaisePropertyChanged("LocalizedLanguage");
			}
		}

		protected override void OnIdChanged(Guid oldId, Guid id)
		{
			base.OnIdChanged(oldId, id);

			foreach (var localizedEntity in _language.Languages.SelectMany(l => l.LocalizedEntities).Where(localEntity => localEntity.EntityId == oldId))
			{
				localizedEntity.EntityId = id;
			}
		}

		public override void AttachHandlers()
		{
			base.AttachHandlers();

			AttachChildHandlers(_language);
		}

		#region Localization

		public string GetLocalizedString(Node node, string propertyName)
		{
			LocalizedEntity localizedEntity = null;

			if (LocalizedLanguage.Languages.Any())
			{
				// SingleOrDefault throws if the first language holds more than one entry with the
				// node's id.
				localizedEntity =
					LocalizedLanguage.Languages.First().
						LocalizedEntities.SingleOrDefault(ent => ent.EntityId == node.Id);
			}

			if (localizedEntity == null)
			{
				if (propertyName == "Title")
					return node.Title;
				if (propertyName == "Description")
					return node.Description;

				throw new InvalidOperationException(
					"GetLocalizedString can only retrieve localized version of title and description. PropertyName should be equal to Title or Description");
			}

			var localizedProperty = localizedEntity.LocalizedProperties.Where(prop => prop.PropertyName == propertyName).
				SingleOrDefault();

			if (localizedProperty != null)
				return localizedProperty.PropertyValue;

			// An entry without this property yields an empty string, not the node's own value;
			// here any property name is accepted, unlike the fallback path.
			return string.Empty;
		}

		#endregion
	}
}
