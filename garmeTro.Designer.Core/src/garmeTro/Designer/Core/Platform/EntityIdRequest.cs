namespace garmeTro.Designer.Core.Platform
{
    /// <summary>
    /// Navigation parameters naming one entity by its id; the id reaches the shown view model's
    /// Init(id).
    /// </summary>
    public class EntityIdRequest<T>
    {
        public EntityIdRequest(T id)
        {
            Id = id;
        }

        public T Id { get; private set; }
    }
}
