/*
 * Builds a fixed SopSetup for tests: one radio-button question nested in a headline, chapter and
 * form, plus one catalogue entry, one equipment type and one picture.
 */
using System;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Entities;
using garmeTro.Core.Entities.Sop.Nodes;

namespace garmeTro.Tests
{
    /// <summary>A small workbook model: one form (chapter, headline, question, answers), one catalogue, equipment types and a picture.</summary>
    public static class SampleWorkbook
    {
        /// <summary>
        /// Each call builds new objects, so a test can change its setup without affecting others.
        /// </summary>
        public static SopSetup Create()
        {
            var setup = new SopSetup { Title = "Plant check" };
            var form = new Form { Title = "Pumps", Name = "Pumps" };
            var chapter = new Chapter { Title = "Housing" };
            var headline = new Headline { Title = "Seals" };
            var question = new Observation { Title = "Leaking?", FieldType = new FieldTypeRadioButton() };
            // Only the Yes answer sets a likelihood to fail; No keeps the property's default.
            question.Children.Add(new ObservationDetail { Title = "Yes", LikelihoodToFail = 0.5 });
            question.Children.Add(new ObservationDetail { Title = "No" });
            // The tree is wired bottom-up, each node going into its parent's Children, ending with
            // the form in AvailableForms.
            headline.Children.Add(question);
            chapter.Children.Add(headline);
            form.Children.Add(chapter);
            setup.AvailableForms.Add(form);

            var vob = new Vob { Title = "Findings" };
            vob.Children.Add(new VobDetail { Title = "Corrosion", Rating = 2 });
            setup.AvailableVobs.Add(vob);

            setup.ReferencedEquipmentTypes.Children.Add(new EquipmentType { Title = "Pump" });
            setup.PictureCollection.Add(new Picture { FileName = "a.jpg", Extension = ".jpg", Data = new byte[] { 1, 2, 3 } });
            // Called last, after every collection is filled.
            setup.AttachHandlers();
            return setup;
        }
    }
}
