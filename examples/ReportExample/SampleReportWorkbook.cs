// A sample workbook for the report example, saved with the workbook service: two selected forms
// (one rendered generic, one specific), a finding catalogue, an inspected pump, pictures and
// inspection information.
using System;
using System.IO;
using Cirrious.CrossCore;
using garmeTro.Core.Entities.Entities;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Entities;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Entities.Sop.Nodes.PrintOptions;
using garmeTro.Platform.Core.Services;
using garmeTro.Reporting.Dox42.DataEngine;

namespace ReportExample
{
    public static class SampleReportWorkbook
    {
        /// <summary>Builds the sample workbook and saves it to the file with the workbook service of the data engine's Setup.</summary>
        public static void Save(string file)
        {
            Setup setup = Setup.Instance;
            var service = Mvx.Resolve<IWorkbookService>();
            // CreateNew wraps the model that Create builds. Each picture's bytes are then added as
            // a file under the pictures folder by its InternalFileName, for example
            // pictures/seal.jpg, joined with the platform's Path.Combine separator.
            var access = service.CreateNew(Create());
            foreach (var picture in access.Model.PictureCollection)
                access.AddFile(new MemoryStream(picture.Data), Path.Combine("pictures", picture.InternalFileName));
            // The workbook is saved to the file before the access is closed.
            service.Save(access, file);
            access.Close();
        }

        /// <summary>
        /// Builds the whole model in memory and touches no file. Forms, pictures and the pump point
        /// at equipment types and catalogue entries through their Id values, so each referenced
        /// object is created before anything uses its Id.
        /// </summary>
        public static SopSetup Create()
        {
            var setup = new SopSetup { Title = "Plant check" };
            setup.SopSettings.Title = "Plant check";

            var general = new EquipmentType { Title = "General" };
            var pumpType = new EquipmentType { Title = "Pump" };
            setup.ReferencedEquipmentTypes.Children.Add(pumpType);
            setup.ReferencedEquipmentTypes.Children.Add(general);
            // The pump is linked to the Pump type by Id, and the Pumps form below names both that
            // type Id and the pump object itself.
            var pump = new InspectedEquipment { Title = "P-101", EquipmentTypeId = pumpType.Id };
            setup.InspectedEquipments.Add(pump);

            var pumps = new Form { Title = "Pumps", Description = "Pump inspection", EquipmentTypeId = pumpType.Id, AssociatedInspectedEquipment = pump };
            // Add returns the child with its own type, so each level becomes the parent of the
            // next: form, chapter, headline, observation, observation detail.
            var housing = Add(pumps, new Chapter { Title = "Housing", PrintOption = PrintOptionEnumerable.Always });
            var seals = Add(housing, new Headline { Title = "Seals" });
            // A radio-button observation with two answers, of which Yes is selected and carries
            // the failure likelihood 0.5, priority factor 2 and rating 1.
            var leaking = Add(seals, new Observation { Title = "Leaking?", FieldType = new FieldTypeRadioButton(), PrintOption = PrintOptionEnumerable.Always });
            Add(leaking, new ObservationDetail { Title = "Yes", IsSelected = true, LikelihoodToFail = 0.5, PriorityFactor = 2, Rating = 1 });
            Add(leaking, new ObservationDetail { Title = "No" });
            var checkedOn = Add(seals, new Observation { Title = "Checked on", FieldType = new FieldTypeDateTime() });
            Add(checkedOn, new ObservationDetail { Value = "14/12/2024" });
            var remarks = Add(seals, new Observation { Title = "Remarks", FieldType = new FieldTypeTextBox() });
            Add(remarks, new ObservationDetail());
            var motor = Add(pumps, new Chapter { Title = "Motor" });
            // Readings is the only headline marked repeatable.
            var readings = Add(motor, new Headline { Title = "Readings", IsRepeatable = true });
            var temperature = Add(readings, new Observation { Title = "Temperature", FieldType = new FieldTypeNumber() });
            Add(temperature, new ObservationDetail { Value = "65" });

            // Only Handover sets RenderType to Specific. Pumps keeps whatever Form gives by
            // default, and Handover has no equipment type.
            var handover = new Form { Title = "Handover", RenderType = ReportRenderOptionEnumerable.Specific };
            var signOff = Add(handover, new Chapter { Title = "Sign-off" });
            var signature = Add(signOff, new Headline { Title = "Signature", PrintOption = PrintOptionEnumerable.Always });
            var inspector = Add(signature, new Observation { Title = "Inspector", FieldType = new FieldTypeTextBox() });
            Add(inspector, new ObservationDetail { Value = "J. Doe" });
            var result = Add(signature, new Observation { Title = "Result", FieldType = new FieldTypeCheckBox() });
            Add(result, new ObservationDetail { Title = "No defects", IsSelected = true });
            Add(result, new ObservationDetail { Title = "Defects" });

            // Each form is put in both the available forms and the selected optional forms.
            foreach (var form in new[] { pumps, handover })
            {
                setup.AvailableForms.Add(form);
                setup.SelectedOptionalForms.Add(form);
            }

            // Corrosion has two graded children, Light and Heavy; Leak sits directly under
            // Findings with only a rating of 2.
            var findings = new Vob { Title = "Findings" };
            var corrosion = Add(findings, new VobDetail { Title = "Corrosion" });
            Add(corrosion, new VobDetail { Title = "Light", LikelihoodToFail = 1, PriorityFactor = 1, Rating = 1 });
            Add(corrosion, new VobDetail { Title = "Heavy", LikelihoodToFail = 4, PriorityFactor = 3, Rating = 3 });
            Add(findings, new VobDetail { Title = "Leak", Rating = 2 });
            var electrical = new Vob { Title = "Electrical" };
            Add(electrical, new VobDetail { Title = "Loose cable" });
            setup.AvailableVobs.Add(findings);
            setup.AvailableVobs.Add(electrical);
            // Electrical is offered, but only Findings is selected.
            setup.SelectedVobs.Add(findings);

            // Seal is tied to the pump and to the Findings catalogue, Motor only to the pump, and
            // Site to neither, but Site is the one merged picture; Guid.Empty means no link.
            setup.PictureCollection.Add(NewPicture("seal.jpg", "Seal", pump.Id, findings.Id, false));
            setup.PictureCollection.Add(NewPicture("motor.jpg", "Motor", pump.Id, Guid.Empty, false));
            setup.PictureCollection.Add(NewPicture("site.jpg", "Site", Guid.Empty, Guid.Empty, true));

            setup.InspectionInformation = new InspectionInformation { Title = "Plant check", User = "J. Doe", DeviceId = "tablet-7", IsClosed = true, Closed = new DateTime(2024, 12, 14, 16, 0, 0) };
            // AttachHandlers is called last, once every node, collection and picture is in place.
            setup.AttachHandlers();
            return setup;
        }

        /// <summary>
        /// Appends child to the parent's children and returns it unchanged, typed as T, so the
        /// caller can keep using its specific members.
        /// </summary>
        private static T Add<T>(Node parent, T child) where T : Node
        {
            parent.Children.Add(child);
            return child;
        }

        private static Picture NewPicture(string file, string title, Guid equipment, Guid vob, bool merged)
        {
            // FileName and InternalFileName are the same name, and Description adds " photo" to
            // the title. Data is a three-byte array that Save writes out as the picture's file.
            var picture = new Picture { Title = title, Description = title + " photo", FileName = file, InternalFileName = file, Extension = ".jpg", Data = new byte[] { 1, 2, 3 }, IsDisplayedOnReport = true, IsMerged = merged };
            if (equipment != Guid.Empty)
                picture.AssociatedInspectedEquipments.Add(equipment);
            if (vob != Guid.Empty)
                picture.AssociatedVobs.Add(vob);
            return picture;
        }
    }
}
