/*
 * Carries a scope change through the MvvmCross messenger as the scope before and after it, both
 * fixed when the message is built because their setters are private.
 */
namespace garmeTro.Designer.Core.Messages
{
    using Cirrious.MvvmCross.Plugins.Messenger;
    using garmeTro.Designer.Core.Interfaces;

    public class ScopeChangedMessage : MvxMessage
    {
        private IScope _oldScope;

        private IScope _newScope;

        /// <summary>
        /// Neither scope is checked, so either may be null, as when the first scope is set or the
        /// active one is cleared.
        /// </summary>
        public ScopeChangedMessage(object sender, IScope oldScope, IScope newScope)
            : base(sender)
        {
            this.OldScope = oldScope;
            this.NewScope = newScope;
        }

        public IScope OldScope
        {
            get { return this._oldScope; }
            private set { this._oldScope = value; }
        }

        public IScope NewScope
        {
            get { return this._newScope; }
            private set { this._newScope = value; }
        }
    }
}
