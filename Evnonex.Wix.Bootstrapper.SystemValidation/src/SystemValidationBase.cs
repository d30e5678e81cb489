/*
 * Shared base for MEF-composed system validation items. OnLoad needs the imported engine, culture
 * and configuration node already set. It builds a localization reader shared by all items, finds
 * the item's own child node by ValidationItemNodeName, reads Deactivated and Position from it, and
 * calls Initialize only for active items. Derived classes implement Execute and ExecuteHelpAction
 * and report through the protected Raise helpers, which invoke the four events synchronously.
 * Typed attribute readers turn missing, empty or malformed values into defaults, and
 * SendDummyProgress emits ProgressChanged from a background thread until stopped.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Xml;
using System.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Globalization;
namespace Evnonex.Wix.Bootstrapper.SystemValidation
{
	/// <summary>
	/// Keeps MEF from treating the abstract base itself as a discoverable part; only derived
	/// classes carrying Export are found.
	/// </summary>
	[PartNotDiscoverable]
	public abstract class SystemValidationBase : Evnonex.Wix.BootstrapperApplication.SystemValidation.ISystemValidationItem
	{
		#region Fields
		/// <summary>
		/// Static, so the first item to run OnLoad creates the reader with its culture and engine,
		/// and every later item reuses it.
		/// </summary>
		private static BootstrapperApplication.Localization.LocalizationReader _loc;
		private XmlNode _itemNode;
		private Thread _dummyProgressThread;
		private bool _dummyProgressThreadAbort;
		private int _dummyProgressDuration;
		#endregion

		#region Events
		// please note that these events should no be raised from inside of the threaded event handlers
		// this would lead to exceptions
		public event BootstrapperApplication.SystemValidation.OnValidationProgressChanged ProgressChanged;
		public event BootstrapperApplication.SystemValidation.OnValidationCompleted Completed;
		public event BootstrapperApplication.SystemValidation.OnHelpActionCompleted HelpActionCompleted;
		public event BootstrapperApplication.SystemValidation.OnHelpActionProgressChanged HelpActionProgressChanged;
		#endregion
		
		#region Properties
		[Import("Evnonex.Engine")]
		public Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Engine Engine { get; set; }
		[Import("Evnonex.Culture")]
		public CultureInfo CurrentCulture { get; set; }
		/// <summary>
		/// // from composite host, will contain complete reference to validation configuration node
		/// </summary>
		[Import("Evnonex.ConfigurationXmlNode")]
		public XmlNode XmlConfigurationNode { get; set; }
		[Import("Evnonex.Model")]
		public BootstrapperApplication.Model Model { get; set; }
		[Import("Evnonex.MainWindowHandle")]
		public IntPtr Hwnd { get; set; }
		#endregion

		#region ISystemValidationItem Members
		public abstract bool ShowHelpActionButton { get; set; }
		public abstract bool ShowProgressOnHelpAction { get; set; }
		public abstract bool ShowProgressRingOnHelpAction { get; set; }
		public abstract string HelpActionExecuteText { get; set; }
		public abstract string HelpActionButtonText { get; set; }
		public string Text { get; set; }
		public bool Deactivated { get; set; }
		public string Detail { get; set; }
		public int Position { get; set; }
		public abstract string ValidationItemNodeName { get; }

		public void OnLoad()
		{
			if (_loc == null)
			{
				// CurrentCulture must already be imported here; a null culture throws on ToString.
				_loc = new BootstrapperApplication.Localization.LocalizationReader(CurrentCulture.ToString(), this.Engine, "systemvalidation_"); 
			}
			InitializeValidationItemNode();
			// Deactivated items skip Initialize, so anything a derived class sets there, such as
			// Text in the dummy items, stays unset.
			if (this.Deactivated)
			{
				return;
			}
			this.Initialize();
		}

		private void InitializeValidationItemNode()
		{
			// The XmlNode indexer returns the first child element with this name, or null when
			// there is none.
			this._itemNode = this.XmlConfigurationNode[this.ValidationItemNodeName];
			if (this._itemNode == null)
			{
				this.Engine.Log(LogLevel.Standard, "System validation: " + this.ValidationItemNodeName + " not found in configuration -> deactivating validation for item");
				this.Deactivated = true;
			}
			// This overwrites the flag set above. With a null node, or a node lacking the
			// attribute, the lookup throws inside the helper and the default true is returned, so
			// an item is active only when its node says Deactivated="false" (or "0").
			this.Deactivated = this.GetAttributeAsBool(_itemNode, "Deactivated", true);
			this.Position = this.GetAttributeAsInt(_itemNode, "Position", Int32.MaxValue);
		}

		public abstract void Execute();

		public abstract void Initialize();

		public abstract void ExecuteHelpAction();
		#endregion

		#region Methods
		/// <summary>
		/// A missing attribute makes Attributes[...] yield null, so reading Value throws and the
		/// catch returns defaultValue; an empty value also returns defaultValue, and a null node
		/// ends the same way.
		/// </summary>
		protected string GetAttributeAsString(XmlNode node, string attributeName, string defaultValue = "")
		{
			string retVal = defaultValue;
			try
			{
				XmlAttribute attribute = node.Attributes[attributeName];
				retVal = attribute.Value;
				if (String.IsNullOrEmpty(retVal))
				{
					return defaultValue;
				}
			}
			catch (Exception)
			{
				retVal = defaultValue;
			}
			return retVal;
		}

		protected bool GetAttributeAsBool(XmlNode node, string attributeName, bool defaultValue = false)
		{
			bool retVal = defaultValue;
			try
			{
				XmlAttribute attribute = node.Attributes[attributeName];
				string value = attribute.Value;
				if (String.IsNullOrEmpty(value))
				{
					return defaultValue;
				}
				// XmlConvert accepts only "true", "false", "1" and "0" (surrounding whitespace
				// allowed); "True" or "yes" throws and falls back to defaultValue.
				retVal = XmlConvert.ToBoolean(value);
			}
			catch (Exception)
			{
				retVal = defaultValue;
			}
			return retVal;
		}

		protected int GetAttributeAsInt(XmlNode node, string attributeName, int defaultValue = 0)
		{
			int retVal = defaultValue;
			try
			{
				XmlAttribute attribute = node.Attributes[attributeName];
				string value = attribute.Value;
				if (String.IsNullOrEmpty(value))
				{
					return defaultValue;
				}
				// "12" gives 12, while "abc" or a value beyond Int32 range throws and returns
				// defaultValue.
				retVal = XmlConvert.ToInt32(value);
			}
			catch (Exception)
			{
				retVal = defaultValue;
			}
			return retVal;
		}

		protected  ValidationResultType GetAttributeAsValidationResultType(XmlNode node, string attributeName, ValidationResultType defaultValue = ValidationResultType.Error)
		{
			ValidationResultType retVal = defaultValue;
			try
			{
				XmlAttribute attribute = node.Attributes[attributeName];
				string value = attribute.Value;
				if (String.IsNullOrEmpty(value))
				{
					return defaultValue;
				}
				// Lower-casing makes the match case-insensitive, so "Warning" and "WARNING" both
				// map to Warning; any other text keeps the default.
				if (String.Compare(value.ToLower(), "error") == 0)
				{
					retVal = ValidationResultType.Error;
				}
				else if (String.Compare(value.ToLower(), "warning") == 0)
				{
					retVal = ValidationResultType.Warning;
				}
				else
				{
					retVal = defaultValue;
				}
			}
			catch (Exception)
			{
				retVal = defaultValue;
			}
			return retVal;
		}

		protected Version GetAttributeAsVersion(XmlNode node, string attributeName)
		{
			// No default parameter: every failure returns 0.0. For example "1.2.3" parses to
			// 1.2.3, while "5" has too few components, throws and yields 0.0.
			Version retVal = new Version();
			try
			{
				XmlAttribute attribute = node.Attributes[attributeName];
				string value = attribute.Value;
				if (String.IsNullOrEmpty(value))
				{
					return new Version();
				}
				if (!String.IsNullOrEmpty(value))
				{
					retVal = new Version(value);
				}
			}
			catch (Exception)
			{
				retVal = new Version();
			}
			return retVal;
		}

		protected XmlNode GetValidationItemNode()
		{
			return this._itemNode;
		}

		protected BootstrapperApplication.Localization.LocalizationReader Localization
		{
			get
			{
				return _loc;
			}
		}

		protected XmlNode ValidationItemNode
		{
			get { return _itemNode; }
		}
		#endregion
		#region Helpers
		// ok we have now all helpers to fire events

		protected void RaiseProgressChanged(int percent)
		{
			// Copying the delegate first means a handler removed by another thread after the null
			// check cannot cause a null invocation; handlers run synchronously on the caller's
			// thread.
			BootstrapperApplication.SystemValidation.OnValidationProgressChanged ev = ProgressChanged;
			if (ev != null)
			{
				BootstrapperApplication.SystemValidation.ValidationProgressChangedEventArgs pea = new BootstrapperApplication.SystemValidation.ValidationProgressChangedEventArgs(percent);
				ev(this, pea);
			}
		}

		protected void RaiseCompleted(BootstrapperApplication.SystemValidation.ValidationState state)
		{
			BootstrapperApplication.SystemValidation.OnValidationCompleted ev = Completed;
			if (ev != null)
			{
				BootstrapperApplication.SystemValidation.ValidationCompletedEventArgs vca = new BootstrapperApplication.SystemValidation.ValidationCompletedEventArgs(state);
				ev(this, vca);
			}
		}

		protected void RaiseHelpActionCompleted(BootstrapperApplication.SystemValidation.HelpActionResult result, string errorMsg)
		{
			BootstrapperApplication.SystemValidation.OnHelpActionCompleted ev = HelpActionCompleted;
			if (ev != null)
			{
				BootstrapperApplication.SystemValidation.HelpActionCompletedEventArgs hca = new BootstrapperApplication.SystemValidation.HelpActionCompletedEventArgs(result, errorMsg);
				ev(this, hca);
			}
		}

		protected void RaiseHelpActionProgressChanged(int percent)
		{
			BootstrapperApplication.SystemValidation.OnHelpActionProgressChanged ev = HelpActionProgressChanged;
			if (ev != null)
			{
				BootstrapperApplication.SystemValidation.HelpActionProgressChangedEventArgs hpa = new BootstrapperApplication.SystemValidation.HelpActionProgressChangedEventArgs(percent);
				ev(this, hpa);
			}
		}

		/// <summary>
		/// sends a number of ProgressChanged evensts from 0 - 100% - this is used to simulate a dummy part instead of checking sequences
		/// </summary>
		/// <param name="durationInSeconds"></param>
		protected void SendDummyProgress(int durationInSeconds)
		{
			this._dummyProgressThread = new Thread(new ThreadStart(DummyProgressThreadProc));
			_dummyProgressThreadAbort = false;
			_dummyProgressDuration = durationInSeconds;
			_dummyProgressThread.Start();
		}

		protected void StopDummyProgress()
		{
			// Only raises the flag; the thread notices at its next loop check, so one more
			// progress event can follow a sleep already under way.
			_dummyProgressThreadAbort = true;
		}

		private void DummyProgressThreadProc()
		{
			int currentPercent = 0;
			// just update progress in 100 / _dummyProgressDuration; a step is at least 1 percent
			// and a zero duration counts as one step
       		int increment = Math.Max(1, 100 / Math.Max(1, _dummyProgressDuration * 10));
			// Example: 2 s gives increment 100 / 20 = 5, one step each 100 ms, so about 20 steps
			// or 2 s; 0 s gives 100 in one step; 20 s gives 100 / 200 = 0, raised to 1, so about
			// 10 s.
			while (!_dummyProgressThreadAbort && currentPercent <= 100)
			{
				Thread.Sleep(100);
				currentPercent += increment;
				// Raised from the background thread, so ProgressChanged handlers run there rather
				// than on the thread that called SendDummyProgress.
				RaiseProgressChanged(currentPercent);
			}
		}

		#endregion

		protected enum ValidationResultType
		{
			Warning,
			Error
		} 


	}
}
