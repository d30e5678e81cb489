/*
 * Exposes a Form's render type and concern type to the designer's property editor, routing each
 * change through an undoable RelayCommand rather than writing the entity directly.
 * GetPropertyDescriptions appends editor metadata for both properties after the base descriptions,
 * and the typed Node property narrows the base node to Form for these accessors.
 */
using System;
using System.Collections.Generic;
using App2;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Resources;
using Cirrious.CrossCore;
using garmeTro.Core.Entities.Sop.Nodes.PrintOptions;

namespace garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels
{
    public class FormNodeViewModel : LocalizedFormViewModel
    {
        private static readonly LocalizedStrings LocalizedStringProvider = new LocalizedStrings();

        public FormNodeViewModel(Form node)
            : base(node)
        {
        }

        public FormConcernTypeEnumeration FormConcernType
        {
            get { return this.Node.FormConcernType; }
            set
            {
                // Equal values return early, so no command is created for a no-op edit.
                if (this.Node.FormConcernType == value)
                {
                    return;
                }

                // Captured before the command is built so the undo lambda restores the value from
                // before this edit, not whatever Node holds later.
                var oldValue = this.Node.FormConcernType;

                var command = new RelayCommand(AppStyleResources.ChangedPropertyMessagePattern,
                    o => { Node.FormConcernType = value; }, o => { Node.FormConcernType = oldValue; }, null);

                // The setter never assigns Node.FormConcernType itself; the change happens only
                // through the command's execute lambda, and no PropertyChanged is raised here.
                UndoRedoService.ExecuteCommand(command, null);

            }
        }

        public ReportRenderOptionEnumerable RenderType
        {
            get { return this.Node.RenderType; }
            set
            {
                if (this.Node.RenderType == value)
                {
                    return;
                }

                var oldValue = this.Node.RenderType;

                // Same pattern as FormConcernType: execute writes value, undo writes the captured
                // oldValue.
                var command = new RelayCommand(AppStyleResources.ChangedPropertyMessagePattern,
                    o => { Node.RenderType = value; }, o => {
                        Node.RenderType = oldValue;
                    }, null);

                UndoRedoService.ExecuteCommand(command, null);

            }
        }


        public override IEnumerable<PropertyDescription> GetPropertyDescriptions()
        {

            // Lazy iterator: base descriptions come first, and nothing runs until the caller
            // enumerates.
            foreach (var propertyDescription in base.GetPropertyDescriptions())
            {
                yield return propertyDescription;
            }

            yield return new PropertyDescription(typeof(FormNodeViewModel))
            {
                PropertyName = "RenderType",
                PropertyPath = nameof(RenderType),
                Description = LocalizedStringProvider["RenderTypeDetailedDescription"],
                DisplayName = LocalizedStringProvider["RenderTypeEditor"],
                GroupName = LocalizedStringProvider["PropertyGroupAttributes"],
                IsExpanded = false,
                IsReadonly = false,
                OrderIndex = 50,
                PropertyType = typeof(ReportRenderOptionEnumerable),
            };

            yield return new PropertyDescription(typeof(FormNodeViewModel))
            {
                PropertyName = "FormConcernType",
                PropertyPath = nameof(FormConcernType),
                Description = LocalizedStringProvider["FormConcernTypeDetailedDescription"],
                DisplayName = LocalizedStringProvider["FormConcernTypePropertyEditor"],
                GroupName = LocalizedStringProvider["PropertyGroupAttributes"],
                IsExpanded = false,
                IsReadonly = false,
                OrderIndex = 10,
                PropertyType = typeof(FormConcernTypeEnumeration)
            };

        }


        /// <summary>
        /// The constructor only accepts a Form, so this cast holds as long as base.Node keeps that
        /// object.
        /// </summary>
        public new Form Node => (Form)base.Node;

        public override Type[] GetValidChildTypes()
        {
            return new Type[] { typeof(Chapter) };
        }
    }
}
