/*
 * Base for named entities. Title and EntityName notify only on a real change, so assigning the
 * same value never marks the entity dirty, and Reset is an empty hook that subclasses may
 * override.
 */
namespace garmeTro.Core.Entities.Sop
{
    public abstract class EntityBase : DirtyBase
    {
        private string _title;
        private string _entityName;
        public virtual string Title
        {
            get { return _title; }
            set
            {
                if (_title == value) return;

                _title = value;

                RaisePropertyChanged(() => Title);
            }
        }

        public string EntityName
        {
            get { return _entityName; }
            set
            {
                if (_entityName == value) return;

                _entityName = value;

                RaisePropertyChanged(() => EntityName);
            }

        }

       public virtual void Reset()
        {
        }
    }
}
