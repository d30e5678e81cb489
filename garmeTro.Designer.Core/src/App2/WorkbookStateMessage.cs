namespace App2
{
    using Cirrious.MvvmCross.Plugins.Messenger;

    /// <summary>
    /// The workbook state message.
    /// </summary>
    public class WorkbookStateMessage : MvxMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkbookStateMessage"/> class.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        public WorkbookStateMessage(object sender)
            : base(sender)
        {
        }
    }
}
