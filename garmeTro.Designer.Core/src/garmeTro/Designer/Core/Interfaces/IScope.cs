namespace garmeTro.Designer.Core.Interfaces
{
    /// <summary>
    /// A pane the user works in, such as the explorer or an open document; the state service
    /// announces the current one with ScopeChangedMessage.
    /// </summary>
    public interface IScope
    {
    }
}
