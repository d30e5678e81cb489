/*
 * Tests the installer's system validation items as built by the example host from a configuration
 * element. Configuration wraps item nodes in a root element, LoadItems creates one item per known
 * node name, and Record turns each raise of an item's four events into a string so whole event
 * sequences can be compared. The tests cover attribute parsing and defaults, logging of absent
 * nodes, the events of Execute and ExecuteHelpAction, the base class's dummy progress and the
 * example licence validator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Evnonex.Wix.BootstrapperApplication.SystemValidation;
using InstallerExample;
using Xunit;

namespace garmeTro.Tests.Installer
{
    public class InstallerTests
    {
        /// <summary>
        /// Returns the SystemValidation root, which is the element LoadItems reads.
        /// </summary>
        private static XmlNode Configuration(string items)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml("<SystemValidation>" + items + "</SystemValidation>");
            return document.DocumentElement;
        }

        private static ISystemValidationItem Item(List<ISystemValidationItem> items, string nodeName)
        {
            // Single throws when no item or more than one has the node name, so each lookup also
            // checks that names are unique.
            return items.Single(i => i.ValidationItemNodeName == nodeName);
        }

        /// <summary>
        /// Handlers are attached before the call under test, so the list fills in the order the
        /// events are raised.
        /// </summary>
        private static List<string> Record(ISystemValidationItem item)
        {
            List<string> events = new List<string>();
            item.ProgressChanged += (s, e) => events.Add("progress " + e.Percent);
            item.Completed += (s, e) => events.Add("completed " + e.State);
            item.HelpActionProgressChanged += (s, e) => events.Add("help progress " + e.Percent);
            item.HelpActionCompleted += (s, e) => events.Add("help completed " + e.Result + " " + e.ErrorMessage);
            return events;
        }

        [Fact]
        public void Compose_OnLoadReadsEachItemsNode_AndLogsMissingNodesThroughTheEngine()
        {
            StringWriter log = new StringWriter();
            List<ISystemValidationItem> items = InstallerHost.LoadItems(
                Configuration("<Dummy4 Deactivated=\"false\" Position=\"1\" /><Dummy2 Deactivated=\"true\" Position=\"3\" />"), log);

            // Every known item is created even when its node is absent; names are sorted because
            // load order is not asserted.
            Assert.Equal(new[] { "Dummy1", "Dummy2", "Dummy3", "Dummy4", "Dummy5", "ShowOnSuccessItem" },
                items.Select(i => i.ValidationItemNodeName).OrderBy(n => n));
            ISystemValidationItem active = Item(items, "Dummy4");
            Assert.False(active.Deactivated);
            Assert.Equal(1, active.Position);
            Assert.Equal("Dummy4", active.Text);
            ISystemValidationItem deactivated = Item(items, "Dummy2");
            Assert.True(deactivated.Deactivated);
            Assert.Equal(3, deactivated.Position);
            // A deactivated item has no Text, while an active one takes its node name as Text.
            Assert.Null(deactivated.Text);
            ISystemValidationItem missing = Item(items, "Dummy1");
            Assert.True(missing.Deactivated);
            // An item without a node is deactivated and sorted last with int.MaxValue, and the
            // engine log names it; items that have nodes are not logged.
            Assert.Equal(int.MaxValue, missing.Position);
            Assert.Null(missing.Text);
            Assert.Contains("System validation: Dummy1 not found in configuration -> deactivating validation for item", log.ToString());
            Assert.DoesNotContain("Dummy4 not found", log.ToString());
            Assert.DoesNotContain("Dummy2 not found", log.ToString());
        }

        [Theory]
        [InlineData("<Dummy4 />", true, int.MaxValue)]
        [InlineData("<Dummy4 Deactivated=\"False\" Position=\"7\" />", true, 7)]
        [InlineData("<Dummy4 Deactivated=\"0\" Position=\"1,000\" />", false, int.MaxValue)]
        public void OnLoad_AttributesThatAreMissingOrNotXmlValuesFallBackToTheirDefaults(string node, bool deactivated, int position)
        {
            ISystemValidationItem item = Item(InstallerHost.LoadItems(Configuration(node), TextWriter.Null), "Dummy4");

            Assert.Equal(deactivated, item.Deactivated);
            Assert.Equal(position, item.Position);
            Assert.Equal(deactivated ? null : "Dummy4", item.Text);
        }

        [Fact]
        public void Execute_ReportsProgressThenCompletedWithTheItemsState()
        {
            List<ISystemValidationItem> items = InstallerHost.LoadItems(
                Configuration("<Dummy5 Deactivated=\"false\" /><Dummy1 Deactivated=\"false\" />"), TextWriter.Null);
            // Both Execute and the help action are expected to report each percentage from 0 to 99
            // once, in order, before the completion event.
            IEnumerable<string> progress = Enumerable.Range(0, 100).Select(p => "progress " + p);

            ISystemValidationItem dummy5 = Item(items, "Dummy5");
            List<string> events = Record(dummy5);
            dummy5.Execute();
            Assert.Equal(progress.Concat(new[] { "completed Warning" }), events);

            ISystemValidationItem dummy1 = Item(items, "Dummy1");
            events = Record(dummy1);
            // Dummy1 raises Completed with Error before throwing, so the event list is complete
            // even though the call fails.
            Exception thrown = Assert.Throws<Exception>(() => dummy1.Execute());
            Assert.Equal("This is from dummy 1", thrown.Message);
            Assert.Equal(progress.Concat(new[] { "completed Error" }), events);
        }

        [Fact]
        public void ExecuteHelpAction_ReportsProgressThenHelpActionCompletedWithResultAndDetail()
        {
            List<ISystemValidationItem> items = InstallerHost.LoadItems(
                Configuration("<Dummy4 Deactivated=\"false\" /><Dummy1 Deactivated=\"false\" />"), TextWriter.Null);
            IEnumerable<string> progress = Enumerable.Range(0, 100).Select(p => "help progress " + p);

            ISystemValidationItem dummy4 = Item(items, "Dummy4");
            List<string> events = Record(dummy4);
            dummy4.ExecuteHelpAction();
            // On success the same text is kept in the item's Detail; when the help action throws,
            // that text form is still reported, with Error.
            Assert.Equal(progress.Concat(new[] { "help completed Success Finish helpEvnonex.Wix.Bootstrapper.SystemValidation.Dummy4" }), events);
            Assert.Equal("Finish helpEvnonex.Wix.Bootstrapper.SystemValidation.Dummy4", dummy4.Detail);

            ISystemValidationItem dummy1 = Item(items, "Dummy1");
            events = Record(dummy1);
            Exception thrown = Assert.Throws<Exception>(() => dummy1.ExecuteHelpAction());
            Assert.Equal("execute help", thrown.Message);
            Assert.Equal(progress.Concat(new[] { "help completed Error Finish helpEvnonex.Wix.Bootstrapper.SystemValidation.Dummy1" }), events);
        }

        /// <summary>
        /// Minimal subclass whose Execute only calls the base class's SendDummyProgress with a zero
        /// duration, so the test isolates that helper.
        /// </summary>
        private class DummyProgressItem : Evnonex.Wix.Bootstrapper.SystemValidation.SystemValidationBase
        {
            public override bool ShowHelpActionButton { get; set; }
            public override bool ShowProgressOnHelpAction { get; set; }
            public override bool ShowProgressRingOnHelpAction { get; set; }
            public override string HelpActionExecuteText { get; set; }
            public override string HelpActionButtonText { get; set; }
            public override string ValidationItemNodeName { get { return "DummyProgress"; } }
            public override void Execute() { SendDummyProgress(0); }
            public override void Initialize() { }
            public override void ExecuteHelpAction() { }
        }

        [Fact]
        public void SendDummyProgress_WithNoDurationReachesAHundredPercent()
        {
            DummyProgressItem item = new DummyProgressItem();
            System.Threading.ManualResetEvent done = new System.Threading.ManualResetEvent(false);
            // A wait handle is set on the first report of 100 percent or more, with a five-second
            // limit, so the test does not depend on which thread reports progress.
            item.ProgressChanged += (s, e) => { if (e.Percent >= 100) done.Set(); };

            item.Execute();

            Assert.True(done.WaitOne(5000));
        }

        [Fact]
        public void LicenseValidator_AcceptsOnlyItsTwoKeysExactly_AndGivesItsMachineKey()
        {
            Evnonex.Wix.BootstrapperApplication.Utilities.ILicenseValidator validator = InstallerHost.LoadLicenseValidator();

            // Exactly the two shown keys pass; a leading space, a key one character short and null
            // are rejected, and the machine key is a fixed string.
            Assert.True(validator.IsKeyValid("11111-11111-11111-11111"));
            Assert.True(validator.IsKeyValid("222"));
            Assert.False(validator.IsKeyValid(" 222"));
            Assert.False(validator.IsKeyValid("11111-11111-11111-1111"));
            Assert.False(validator.IsKeyValid(null));
            Assert.Equal("12345678901234567890", validator.GetMachineKey());
        }
    }
}
