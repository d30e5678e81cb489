/*
 * Contract for an answer with a Guid identity, selection flag, title and string value, plus two
 * change events and an IsAnswered check.
 */
namespace garmeTro.Core.Entities.Sop.Nodes
{
    using System;

    using garmeTro.Core.Entities.Nodes;

    public interface IAnswer
    {
        event EventHandler AnswerChanged;

        event Action<object, AnsweredChangedEventArgs> IsAnsweredChanged;

        Guid Id { get; }

        bool IsSelected { get; set; }

        string Title { get; set; }

        string Value { get; set; }

        bool IsAnswered();
    }
}
