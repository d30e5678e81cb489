/*
 * Builds a report template view model from SOP settings and an undo/redo service.
 */
using garmeTro.Core.Entities.Sop.Entities;
using App2;

namespace garmeTro.Designer.Core.ViewModels.Properties
{
	public interface IReportTemplateViewModelFactory
	{
		ReportTemplateViewModel Create(SopSettingEntity settings, IUndoRedoService undoRedoService);
	}
}
