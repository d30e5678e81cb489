/*
 * Tests the platform workbook service and what it relies on: creating, saving and loading zipped
 * workbooks, the workbook access that holds forms, catalogues and files in a temporary folder, the
 * state service closing replaced workbooks, and the file compression service. The constructor
 * initialises the designer setup so services come from the Mvx container and gives each test a
 * fresh folder that Dispose deletes. SaveSample builds the fixture that several tests save, reload
 * and compare.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Localisation;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Interfaces;
using garmeTro.Core.Services;
using garmeTro.Platform.Core.Interfaces;
using garmeTro.Platform.Core.Messages;
using garmeTro.Platform.Core.Services;
using garmeTro.Platform.Core.Services.State;
using garmeTro.Platform.Core.Strategies;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace garmeTro.Tests.Platform
{
    public class WorkbookServiceTests : IDisposable
    {
        /// <summary>
        /// A GUID name gives every test instance its own folder, so tests never see each other's
        /// files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public WorkbookServiceTests()
        {
            // The console view writes nowhere; the container must be set up before any Service
            // lookup.
            DesignerStart.DesignerSetup.Initialize(new DesignerStart.ConsoleView(TextWriter.Null));
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private static IWorkbookService Service
        {
            // Resolved on each use, so it always reflects what the container holds at that moment.
            get { return Mvx.Resolve<IWorkbookService>(); }
        }

        /// <summary>
        /// Records each access passed to OnCreated, so a test can check which workbooks ran the
        /// create strategies and in what order.
        /// </summary>
        private class RecordingCreateStrategy : ICreateStrategy
        {
            public readonly List<IWorkbookAccess> Created = new List<IWorkbookAccess>();
            public void OnCreated(SopSetup setup, IWorkbookAccess access) { Created.Add(access); }
        }

        /// <summary>Saves the sample workbook with a translated question title and one picture file.</summary>
        private string SaveSample(out IWorkbookAccess access)
        {
            var setup = SampleWorkbook.Create();
            // Single requires the sample's first form to hold exactly one observation; its title
            // gets an English translation and the form gets an empty English language.
            var question = setup.AvailableForms[0].GetDescendants().OfType<Observation>().Single();
            var english = new Language("en-US");
            var entity = new LocalizedEntity(question.Id);
            entity.AddProperty(new LocalizedProperty("Title") { PropertyValue = "Leaks?" });
            english.AddLocalizedEntity(entity);
            question.LocalizedLanguage.AddLanguage(english);
            setup.AvailableForms[0].LocalizedLanguage.AddLanguage(new Language("en-US"));
            setup.PictureCollection[0].InternalFileName = "a.jpg";

            access = Service.CreateNew(setup);
            // The bytes go under pictures/a.jpg to match the InternalFileName set above.
            access.AddFile(new MemoryStream(new byte[] { 1, 2, 3 }), Path.Combine("pictures", "a.jpg"));
            var file = Path.Combine(_folder, "plant.gmt");
            Service.Save(access, file);
            return file;
        }

        [Fact]
        public void CreateNewRunsTheCreateStrategiesAndMarksTheWorkbookNew()
        {
            var recorder = new RecordingCreateStrategy();
            Mvx.Resolve<IWorkbookServiceStrategiesRegistry>().RegisterCreateStrategy(recorder);
            var setup = new SopSetup();

            var empty = Service.CreateNew();
            var given = Service.CreateNew(setup);

            // Both overloads run the registered strategy in call order, and the given setup
            // becomes the model itself.
            Assert.Equal(new[] { empty, given }, recorder.Created);
            Assert.True(empty.IsNew && given.IsNew);
            Assert.Same(setup, given.Model);
        }

        [Fact]
        public void SaveWritesAZipWithTheModelAndPicturesAndRunsTheSaveStrategies()
        {
            IWorkbookAccess access;
            var file = SaveSample(out access);

            using (var zip = new ZipFile(file))
            {
                // Entry names use forward slashes inside the archive although the file was added
                // with the platform's path separator.
                var names = zip.Cast<ZipEntry>().Select(e => e.Name).ToList();
                Assert.Contains("SopSetup.xml", names);
                Assert.Contains("pictures/a.jpg", names);
            }
            var settings = access.Model.SopSettings;
            Assert.Equal("1.0.0.0", settings.SopVersion);
            Service.Save(access, file);
            Assert.Equal("1.0.0.1", settings.SopVersion);
            Assert.Equal(DateTime.UtcNow.Date, settings.UpdateDate.Date);
            Assert.Equal(Environment.UserName, settings.Creator.Split('\\').Last());
            Assert.Equal(settings.Creator, settings.ModifiedBy);
            Assert.False(access.IsNew);
            Assert.Equal(file, access.CurrentFilePath);
            var question = access.Model.AvailableForms[0].GetDescendants().OfType<Observation>().Single();
            Assert.Equal("Leaks?", question.LocalizedLanguage["en-US"][question.Id]["Title"].PropertyValue);
            Assert.Equal("Leaking", question.Name);
            Assert.Equal("Pumps", access.Model.AvailableForms[0].Name);
        }

        [Fact]
        public void ASaveThatFailsWhileCompressingKeepsTheOldWorkbook()
        {
            IWorkbookAccess access;
            var file = SaveSample(out access);
            var saved = File.ReadAllBytes(file);

            // Opening the picture without sharing makes the save fail while it reads the file; the
            // test then checks that the previous file is unchanged byte for byte.
            using (new FileStream(access.GetFilePath(Path.Combine("pictures", "a.jpg")), FileMode.Open, FileAccess.Read, FileShare.None))
                Assert.ThrowsAny<IOException>(() => Service.Save(access, file));

            Assert.Equal(saved, File.ReadAllBytes(file));
        }

        [Fact]
        public void LoadGivesBackTheModelPicturesAndTranslations()
        {
            IWorkbookAccess saved;
            var file = SaveSample(out saved);
            // Closing first means the load must rebuild everything from the file rather than from
            // the open access.
            saved.Close();

            var loaded = Service.Load(file);

            var form = loaded.Model.AvailableForms.Single();
            Assert.Equal(saved.Model.AvailableForms[0].Id, form.Id);
            var question = form.GetDescendants().OfType<Observation>().Single();
            Assert.Equal("Leaks?", question.LocalizedLanguage["en-US"][question.Id]["Title"].PropertyValue);
            // Loading restores parent links, so the observation's first child points back to it.
            Assert.Same(question, question.Children[0].GetParent());
            Assert.Equal("a.jpg", loaded.Model.PictureCollection.Single().InternalFileName);
            using (var picture = loaded.OpenFile(Path.Combine("pictures", "a.jpg")))
                Assert.Equal(3, picture.Length);
            Assert.Equal(file, loaded.CurrentFilePath);
            // A missing file raises FileNotFoundException rather than returning null.
            Assert.Throws<FileNotFoundException>(() => Service.Load(Path.Combine(_folder, "missing.gmt")));
        }

        [Fact]
        public void WorkbookAccessManagesFormsCataloguesAndFiles()
        {
            var access = Service.CreateNew();
            var messages = new List<MvxMessage>();
            var messenger = Mvx.Resolve<IMvxMessenger>();
            // Both tokens stay alive until GC.KeepAlive at the end, so messages are received
            // throughout the test.
            var tokens = new[] { messenger.Subscribe<FormRemovedMesage>(messages.Add), messenger.Subscribe<ObservationRemovedMesage>(messages.Add) };
            var form = new Form();
            var vob = new Vob();

            access.AddForm(form);
            access.AddVob(vob);
            Assert.Same(form, access.GetForm(form.Id));
            Assert.Same(vob, access.GetObservation(vob.Id));
            // Adding a form without an equipment type assigns the default one.
            Assert.Equal(garmeTro.Core.Constants.DEFAULT_EQUIPMENT_ID, form.EquipmentTypeId);
            access.RemoveForm(form);
            access.RemoveVob(vob);
            Assert.Empty(access.Model.AvailableForms);
            Assert.Empty(access.AvailableFindings);
            // Removing publishes one message per item, in removal order, carrying the removed form
            // or catalogue.
            Assert.Same(form, ((FormRemovedMesage)messages[0]).Form);
            Assert.Same(vob, ((ObservationRemovedMesage)messages[1]).Vob);

            var source = Path.Combine(_folder, "report.docx");
            File.WriteAllText(source, "report");
            access.AddFile(source, Path.Combine("dox42", "report.docx"));
            // A second file under the same relative path throws instead of overwriting.
            Assert.Throws<InvalidOperationException>(() => access.AddFile(source, Path.Combine("dox42", "report.docx")));
            using (var reader = new StreamReader(access.OpenFile(Path.Combine("dox42", "report.docx"))))
                Assert.Equal("report", reader.ReadToEnd());
            access.RemoveFile(Path.Combine("dox42", "report.docx"));
            // After removal the path lookup throws instead of returning a path.
            Assert.Throws<FileNotFoundException>(() => access.GetFilePath(Path.Combine("dox42", "report.docx")));
            // A stream that cannot seek or give its length must still be copied in full, all 3000
            // bytes.
            access.AddFile(new NonSeekableStream(new MemoryStream(new byte[3000])), "forward.bin");
            Assert.Equal(3000, new FileInfo(access.GetFilePath("forward.bin")).Length);
            // The file system service does not create missing folders when writing.
            Assert.Throws<DirectoryNotFoundException>(() => Mvx.Resolve<IFileSystemService>().WriteAllText(Path.Combine(_folder, "missing", "a.txt"), "lost"));

            access.Close();
            Assert.False(Directory.Exists(access.TemporaryFolderPath));
            GC.KeepAlive(tokens);
        }

        [Fact]
        public void StateServiceClosesTheCurrentWorkbookOnANewOneAndOnShutDown()
        {
            var state = Mvx.Resolve<ICoreStateService>();
            var first = Service.CreateNew();
            first.AddFile(new MemoryStream(new byte[1]), "x.bin");
            var second = Service.CreateNew();
            second.AddFile(new MemoryStream(new byte[1]), "x.bin");
            SopChangedMessage changed = null;
            var token = Mvx.Resolve<IMvxMessenger>().Subscribe<SopChangedMessage>(m => changed = m);

            state.CurrentWorkbook = first;
            // The second assignment closes the first workbook, removing its temporary folder,
            // which the added file made sure existed, and publishes one change message carrying
            // both workbooks.
            state.CurrentWorkbook = second;

            Assert.False(Directory.Exists(first.TemporaryFolderPath));
            Assert.Same(first, changed.OldWorkbookAccess);
            Assert.Same(second, changed.NewWorkbookAccess);
            // A shutdown message closes the workbook that is still current.
            Mvx.Resolve<IMvxMessenger>().Publish(new ShutDownMessage(this));
            Assert.False(Directory.Exists(second.TemporaryFolderPath));
            GC.KeepAlive(token);
        }

        [Fact]
        public void ArchivesWithSizesAfterTheDataAreExtracted()
        {
            var buffer = new MemoryStream();
            // Writing through a non-seekable stream makes the zip library place each entry's sizes
            // after its data, which extraction has to handle.
            using (var zip = new ZipOutputStream(new NonSeekableStream(buffer)))
            {
                zip.PutNextEntry(new ZipEntry("pictures/b.jpg"));
                var data = Encoding.ASCII.GetBytes(new string('x', 3000));
                zip.Write(data, 0, data.Length);
            }
            var target = Path.Combine(_folder, "out");

            var files = Mvx.Resolve<IFileCompressionService>().ExtractToFolder(new MemoryStream(buffer.ToArray()), target);

            // Extraction returns bare file names while writing the files under their folders in
            // the target.
            Assert.Equal(new[] { "b.jpg" }, files);
            Assert.Equal(3000, new FileInfo(Path.Combine(target, "pictures", "b.jpg")).Length);
        }

        [Fact]
        public void CompressingOverALongerFileLeavesAReadableArchive()
        {
            var source = Path.Combine(_folder, "source");
            Directory.CreateDirectory(source);
            File.WriteAllText(Path.Combine(source, "SopSetup.xml"), "<SopSetup/>");
            var target = Path.Combine(_folder, "plant.gmt");
            // The target already holds a longer file, so compression must replace it fully;
            // leftover bytes after the new archive would make it unreadable.
            File.WriteAllBytes(target, new byte[100000]);

            Mvx.Resolve<IFileCompressionService>().CompressFolder(target, source);

            using (var zip = new ZipFile(target))
                Assert.Equal("SopSetup.xml", zip.Cast<ZipEntry>().Single().Name);
        }

        [Fact]
        public void CkeckPasswordAcceptsOnlyTheArchivesPassword()
        {
            var buffer = new MemoryStream();
            using (var zip = new ZipOutputStream(buffer) { Password = "secret" })
            {
                zip.PutNextEntry(new ZipEntry("SopSetup.xml"));
                var data = Encoding.ASCII.GetBytes(new string('x', 3000));
                zip.Write(data, 0, data.Length);
            }
            var service = Mvx.Resolve<IFileCompressionService>();

            // Only the password the archive was written with gives true; a wrong or null password
            // gives false rather than an exception.
            Assert.True(service.CkeckPassword("secret", new MemoryStream(buffer.ToArray())));
            Assert.False(service.CkeckPassword("wrong", new MemoryStream(buffer.ToArray())));
            Assert.False(service.CkeckPassword(null, new MemoryStream(buffer.ToArray())));
        }

        /// <summary>
        /// Passes reads and writes through but reports no seeking and throws on Length, Position,
        /// Seek and SetLength, so any code that needs seeking fails visibly.
        /// </summary>
        private class NonSeekableStream : Stream
        {
            private readonly Stream _inner;
            public NonSeekableStream(Stream inner) { _inner = inner; }
            public override bool CanRead { get { return true; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return true; } }
            public override long Length { get { throw new NotSupportedException(); } }
            public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
            public override void Flush() { _inner.Flush(); }
            public override int Read(byte[] buffer, int offset, int count) { return _inner.Read(buffer, offset, count); }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
            public override void Write(byte[] buffer, int offset, int count) { _inner.Write(buffer, offset, count); }
        }
    }
}
