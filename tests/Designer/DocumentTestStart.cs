using System;
using System.IO;
using System.Linq;
using App2;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Platform;
using garmeTro.Designer.Core.ViewModels.Designer.Forms;
using garmeTro.Designer.Core.ViewModels.MindMap;
using garmeTro.Platform.Core.Services;

namespace garmeTro.Tests.Designer
{
    /// <summary>
    /// The designer set up as its start does, with a workbook open whose documents are shown as the
    /// explorer shows them (ShowViewModel with the entity's id).
    /// </summary>
    public class DocumentTestStart : DesignerTestStart
    {
        /// <summary>The sample workbook, with a yes/no question beside the radio button question, saved and loaded.</summary>
        protected new IStateService OpenSample(Action<SopSetup> extend = null)
        {
            return base.OpenSample(setup =>
            {
                var yesNo = new Observation { Title = "Cracked?", FieldType = new FieldTypeYesNo() };
                yesNo.Children.Add(new ObservationDetail { Title = "Ja" });
                yesNo.Children.Add(new ObservationDetail { Title = "Nee" });
                setup.AvailableForms[0].Children[0].Children[0].Children.Add(yesNo);
                if (extend != null)
                    extend(setup);
            });
        }

        /// <summary>Shows the document as ShowViewModel does from the explorer.</summary>
        protected T Open<T>(Guid id) where T : MindMapViewModelBase
        {
            Resolve<IMvxViewPresenter>().Show(new MvxViewModelRequest(typeof(T), new MvxBundle(new EntityIdRequest<Guid>(id))));
            return View.Shown.OfType<T>().Last();
        }

        protected FormDocumentViewModel OpenForm(IStateService state)
        {
            return Open<FormDocumentViewModel>(state.CurrentWorkbook.Model.AvailableForms[0].Id);
        }

        protected static T Find<T>(MindMapViewModelBase document, string title) where T : INodeViewModel
        {
            return document.RootNode.GetDescendants().OfType<T>().Single(n => n.Title == title);
        }
    }
}
