/*
 * Edits the nodes of a form document opened from the sample workbook through their node view
 * models. Each change is checked in the underlying node, observation or observation detail. The
 * document's UndoRedoService is then walked back to show how the changes were recorded. Nodes are
 * found by title with Find. Some tests add an observation under the first child of the first child
 * of the first form before opening. The hint picture test queues a file and a dialog handler on
 * View before running the command that needs them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using App2;
using Cirrious.MvvmCross.Localization;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Entities;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Entities.Sop.Nodes.PrintOptions;
using garmeTro.Designer.Core.ViewModels.Designer.Observations;
using garmeTro.Designer.Core.ViewModels.Designer.Properties;
using garmeTro.Designer.Core.ViewModels.Forms.FieldTypes;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;
using Xunit;

namespace garmeTro.Tests.Designer
{
    /// <summary>
    /// Texts, options, field type settings and hint pictures of the nodes of an open form
    /// document, edited through their node view models.
    /// </summary>
    public class NodeTests : DocumentTestStart
    {
        /// <summary>
        /// Title and Description are stored per language, Name and PrintOption on the node. Undo
        /// runs back through them in reverse order.
        /// </summary>
        [Fact]
        public void TitleDescriptionNameAndPrintOptionAreEditedUndoablyTitlesPerLanguage()
        {
            var document = OpenForm(OpenSample());
            var question = Find<QuestionNodeViewModel>(document, "Leaking?");
            var node = question.Observation;

            // Four edits are made in en-US, then a Title edit in de-DE, giving five undo steps in
            // all.
            question.Title = "Leaks?";
            question.Description = "Look at the seals";
            question.Name = "Leaks";
            question.PrintOption = PrintOptionEnumerable.Never;

            Assert.Equal("Leaks?", node.Title);
            // Localized values are looked up by culture name, node Id and property name. The en-US
            // title also appears as node.Title.
            Assert.Equal("Leaks?", node.LocalizedLanguage["en-US"][node.Id]["Title"].PropertyValue);
            Assert.Equal("Look at the seals", node.LocalizedLanguage["en-US"][node.Id]["Description"].PropertyValue);
            Assert.Equal("Leaks", node.Name);
            Assert.Equal(PrintOptionEnumerable.Never, node.PrintOption);
            question.LanguageLibraryViewModel.CurrentCulture = new CultureInfo("de-DE");
            question.Title = "Undicht?";
            Assert.Equal("Undicht?", node.LocalizedLanguage["de-DE"][node.Id]["Title"].PropertyValue);
            // Switching back to en-US shows the English title again, so the de-DE edit went to its
            // own entry.
            question.LanguageLibraryViewModel.CurrentCulture = new CultureInfo("en-US");
            Assert.Equal("Leaks?", question.Title);

            var undo = document.UndoRedoService;
            // These four undos reverse the de-DE title, print option, name and description. The
            // English title stays until the fifth undo.
            undo.Undo();
            undo.Undo();
            undo.Undo();
            undo.Undo();
            Assert.Equal(PrintOptionEnumerable.Answered, node.PrintOption);
            Assert.Equal("Leaking", node.Name);
            Assert.Null(question.Description);
            Assert.Equal("Leaks?", question.Title);
            undo.Undo();
            Assert.Equal("Leaking?", question.Title);
        }

        /// <summary>
        /// Options of a form, a headline, a question and an answer are edited through their view
        /// models and checked on the model objects. The whole history is then undone.
        /// </summary>
        [Fact]
        public void OptionsOfFormsHeadlinesQuestionsAndAnswersAreEdited()
        {
            var state = OpenSample();
            var document = OpenForm(state);
            var form = (FormNodeViewModel)document.RootNode;
            var headline = Find<HeadlineNodeViewModel>(document, "Seals");
            var question = Find<QuestionNodeViewModel>(document, "Leaking?");
            var answer = Find<AnswerNodeViewModel>(document, "Yes");

            form.FormConcernType = FormConcernTypeEnumeration.Mandatory;
            form.RenderType = ReportRenderOptionEnumerable.Specific;
            form.IsActivity = true;
            // The activity result is stored on the form model as the observation's Id, as asserted
            // below.
            form.ActivityResultObservation = question.Observation;
            headline.IsRepeatable = true;
            question.IsMandatory = false;
            question.IsReadOnly = true;
            answer.LikelihoodToFail = 0.9;
            answer.PriorityFactor = 2;
            answer.Rating = 3;

            var model = state.CurrentWorkbook.Model.AvailableForms[0];
            Assert.Equal(FormConcernTypeEnumeration.Mandatory, model.FormConcernType);
            Assert.Equal(ReportRenderOptionEnumerable.Specific, model.RenderType);
            Assert.True(model.IsActivity);
            Assert.Equal(question.Id, model.ActivityObservationId);
            Assert.Same(question.Observation, form.ActivityResultObservation);
            // Clearing the activity result stores Guid.Empty as its id. The question is then set
            // again for the later checks.
            form.ActivityResultObservation = null;
            Assert.Equal(Guid.Empty, model.ActivityObservationId);
            form.ActivityResultObservation = question.Observation;
            Assert.True(((Headline)headline.Node).IsRepeatable);
            Assert.True(!question.Observation.IsMandatory && question.Observation.IsReadOnly);
            // The array is inferred as double, so PriorityFactor and Rating are compared as 2.0
            // and 3.0.
            Assert.Equal(new[] { 0.9, 2, 3 }, new[] { answer.ObservationDetail.LikelihoodToFail, answer.ObservationDetail.PriorityFactor, answer.ObservationDetail.Rating });
            // The history holds exactly seven steps for these edits. After seven undos CanUndo is
            // false and the sample's starting values are back.
            for (var i = 0; i < 7; i++)
                document.UndoRedoService.Undo();
            Assert.False(document.UndoRedoService.CanUndo());
            Assert.Equal(FormConcernTypeEnumeration.Optional, model.FormConcernType);
            Assert.Equal(ReportRenderOptionEnumerable.Generic, model.RenderType);
            Assert.True(question.Observation.IsMandatory && !question.Observation.IsReadOnly);
            Assert.Equal(new[] { 0.5, 1, 0 }, new[] { answer.ObservationDetail.LikelihoodToFail, answer.ObservationDetail.PriorityFactor, answer.ObservationDetail.Rating });
        }

        /// <summary>
        /// A number observation's DecimalPlaces is set through its field type view model and undone
        /// in one step.
        /// </summary>
        [Fact]
        public void ANumbersDecimalPlacesAreSetUndoably()
        {
            // Adds a number observation "Pressure" before opening, so its question's FieldType is
            // a FieldTypeNumberViewModel.
            var document = OpenForm(OpenSample(setup => setup.AvailableForms[0].Children[0].Children[0].Children.Add(
                new Observation { Title = "Pressure", FieldType = new FieldTypeNumber() })));
            var question = Find<QuestionNodeViewModel>(document, "Pressure");
            var number = Assert.IsType<FieldTypeNumberViewModel>(question.FieldType);

            number.DecimalPlaces = 2;

            Assert.Equal(2, ((FieldTypeNumber)question.Observation.FieldType).DecimalPlaces);
            // One undo brings DecimalPlaces back to 0, the value of the freshly created
            // FieldTypeNumber.
            document.UndoRedoService.Undo();
            Assert.Equal(0, number.DecimalPlaces);
        }

        /// <summary>
        /// Findings can be filtered and selected only from the workbook's own catalogues. Each
        /// toggle is one undo step.
        /// </summary>
        [Fact]
        public void MakeObservationFiltersAndSelectsFindingsOfTheWorkbookOnly()
        {
            // A new Guid that matches no catalogue in the workbook is stored in AvailableFindings
            // before opening.
            var removedFinding = Guid.NewGuid();
            var state = OpenSample(setup =>
            {
                var fieldType = new FieldTypeMakeObservation();
                fieldType.AvailableFindings.Add(removedFinding);
                setup.AvailableForms[0].Children[0].Children[0].Children.Add(new Observation { Title = "Findings", FieldType = fieldType });
            });
            var document = OpenForm(state);
            var question = Find<QuestionNodeViewModel>(document, "Findings");
            var makeObservation = Assert.IsType<FieldTypeMakeObservationViewModel>(question.FieldType);
            var vob = state.CurrentWorkbook.Model.AvailableVobs[0];

            makeObservation.FilterFindings = true;
            var finding = makeObservation.ExistingFindings.Single();
            // Once filtering is on, that unknown Guid is no longer listed, and ExistingFindings
            // offers only the workbook's single catalogue.
            Assert.Empty(makeObservation.AvailableFindings);
            finding.IsSelected = true;

            Assert.Equal("Findings", finding.Title);
            Assert.True(makeObservation.TypedFieldType.FilterFindings);
            // Selecting the finding stores its catalogue's Id as the only available finding.
            Assert.Equal(new[] { vob.Id }, makeObservation.AvailableFindings);
            // The first undo clears the selection and the second turns filtering off.
            document.UndoRedoService.Undo();
            Assert.False(finding.IsSelected);
            document.UndoRedoService.Undo();
            Assert.False(makeObservation.FilterFindings);
        }

        /// <summary>
        /// A hint picture is imported through the dialog, compressed, added and then removed, but
        /// only after a yes.
        /// </summary>
        [Fact]
        public void AHintPictureIsImportedCompressedAddedAndRemovedAfterAYes()
        {
            var document = OpenForm(OpenSample());
            var answer = Find<AnswerNodeViewModel>(document, "Yes");
            var hint = answer.HintPicture;
            var file = Path.Combine(Folder, "seal.jpg");
            // A 900 by 600 JPEG is written to the test folder and queued as the file the import
            // will pick.
            using (var bitmap = new Bitmap(900, 600))
                bitmap.Save(file, ImageFormat.Jpeg);
            View.FilesToChoose.Enqueue(file);
            var previewWidths = new List<int>();
            // The dialog handler imports, switches to Medium compression and adds, recording the
            // preview width before and after the switch.
            View.AnswerDialog = d =>
            {
                var dialog = (HintPictureViewModel)d;
                dialog.ImportPictureCommand.Execute();
                previewWidths.Add(Width(dialog.PreviewData));
                dialog.ChangeCompressionCommand.Execute(CompressionLevel.Medium);
                previewWidths.Add(Width(dialog.PreviewData));
                dialog.AddPictureCommand.Execute();
            };
            var changed = new List<string>();
            hint.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            hint.SetPictureCommand.Execute();

            var picture = answer.ObservationDetail.HintPicture;
            // The preview is 150 pixels wide at first and 300 after Medium. The stored picture
            // keeps 300, with a 64-pixel thumbnail and the chosen file's name as its title.
            Assert.Equal(new[] { 150, 300 }, previewWidths);
            Assert.Equal(300, Width(picture.Data));
            Assert.Equal(64, Width(picture.ThumbData));
            Assert.Equal(CompressionLevel.Medium, picture.Compression);
            Assert.Equal("seal.jpg", picture.Title);
            Assert.Contains("HintPicture", changed);
            // With a picture present, SetPictureCommand can no longer execute.
            Assert.False(hint.SetPictureCommand.CanExecute());

            // The confirmation's texts come from the text provider, which has no translations here.
            hint.LocalizationService = new LocalizationService(new NoTranslations());
            // No answer is queued, so this first removal is declined and the same picture stays.
            hint.RemovePictureCommand.Execute();
            Assert.Same(picture, hint.HintPicture);
            View.YesNoAnswers.Enqueue(true);
            hint.RemovePictureCommand.Execute();
            Assert.Null(answer.ObservationDetail.HintPicture);
        }

        /// <summary>
        /// Decodes the image bytes and returns the width in pixels.
        /// </summary>
        private static int Width(byte[] data)
        {
            using (var image = Image.FromStream(new MemoryStream(data)))
                return image.Width;
        }

        /// <summary>
        /// A text provider that returns null for every key.
        /// </summary>
        private class NoTranslations : IMvxTextProvider
        {
            public string GetText(string namespaceKey, string typeKey, string name)
            {
                return null;
            }
        }
    }
}
