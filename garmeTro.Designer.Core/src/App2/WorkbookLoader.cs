/*
 * Opens a workbook file and makes it current: the path is resolved to a full path, and loading
 * goes ahead only when the file exists and its extension equals the expected embedded string. On
 * success the state service receives the workbook and full path, and the model is marked clean.
 */
using garmeTro.Core.Services;
using garmeTro.Platform.Core.Services;
using garmeTro.Core.Interfaces;
namespace App2
{
public class WorkbookLoader
{
private readonly IFileSystemService fileSystem;
private readonly IWorkbookService workbookService;
private readonly IStateService stateService;

public WorkbookLoader(IFileSystemService fileSystem, IWorkbookService workbookService, IStateService stateService)
{
this.fileSystem=fileSystem;
this.workbookService=workbookService;this.stateService=stateService;
}
public void LoadWorkbook(string path)
{
string fullPath=fileSystem.GetFullPath(path);
if(!fileSystem.FileExists(fullPath))return;
if(fileSystem.GetFileExtension(fullPath)!=EmbeddedStrings.GetString(987))return;
var workbook=workbookService.Load(fullPath);
// A load that gives no workbook keeps the open one and its path.
if(workbook==null)return;
stateService.CurrentWorkbook=workbook;
workbook.Model.IsDirty=false;
stateService.CurrentFilePath=fullPath;
}
}
}
