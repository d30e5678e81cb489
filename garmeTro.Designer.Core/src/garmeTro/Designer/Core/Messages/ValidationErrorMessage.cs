/*
 * Messenger message that carries a LocatorException to subscribers. The exception is set once,
 * when the message is constructed.
 */
using System;
using App2;
using Cirrious.MvvmCross.Plugins.Messenger;

namespace garmeTro.Designer.Core.Messages
{
	public class ValidationErrorMessage : MvxMessage
	{
		public ValidationErrorMessage(object sender, LocatorException exception) : base(sender)
		{
			Exception = exception;
		}

		public LocatorException Exception { get; private set; }
	}
}
