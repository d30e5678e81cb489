/*
 * Builds a DataTable for one NodeTypes value from a workbook file. The workbook is loaded through
 * IWorkbookService, and the last one loaded is kept in ICoreStateService.CurrentWorkbook. A
 * repeated request for the same path therefore reuses it instead of reading the file again. The
 * loaded workbook is then handed to the parsing strategy registered for the requested node type.
 * Each SopParser builds its own set of strategies in the constructor. DataSource asks the
 * container for a new parser on every GetDataTable call.
 */
using System.Collections.Generic;
using System.Data;

using Cirrious.CrossCore;

using garmeTro.Core.Interfaces;
using garmeTro.Platform.Core.Interfaces;
using garmeTro.Platform.Core.Services;
using garmeTro.Platform.Core.Services.State;
using garmeTro.Reporting.Dox42.DataEngine.Strategies;

namespace garmeTro.Reporting.Dox42.DataEngine
{
    public class SopParser
    {

        private readonly IWorkbookService _setupService;

        private readonly ICoreStateService _stateService;

        /// <summary>
        /// Holds one strategy per node type; Add throws if the same type is registered twice.
        /// </summary>
        private readonly Dictionary<NodeTypes, IParsingStrategy> strategies = new Dictionary<NodeTypes, IParsingStrategy>(); 
       
        public SopParser(IWorkbookService setupService,
                         ICoreStateService stateService)
        {
            _setupService = setupService;
            _stateService = stateService;

            InitializeStrategies();
        }

        /// <summary>
        /// Runs from the constructor, so an override executes before a derived class's own
        /// constructor body has run.
        /// </summary>
        protected virtual void InitializeStrategies()
        {
            strategies.Add(NodeTypes.XML, Mvx.IocConstruct<XmlParsingStrategy>());
            strategies.Add(NodeTypes.Chapter, Mvx.IocConstruct<ChapterParsingStrategy>());
            strategies.Add(NodeTypes.Asset, Mvx.IocConstruct<AssetParsingStrategy>());
            strategies.Add(NodeTypes.AssetType, Mvx.IocConstruct<AssetTypeParsingStrategy>());
            strategies.Add(NodeTypes.Checklist, Mvx.IocConstruct<ChecklistParsingStrategy>());
            strategies.Add(NodeTypes.Headline, Mvx.IocConstruct<HeadlineParsingStrategy>());
            strategies.Add(NodeTypes.Question, Mvx.IocConstruct<QuestionParsingStrategy>());
            strategies.Add(NodeTypes.Answer, Mvx.IocConstruct<AnswerParsingStrategy>());
            strategies.Add(NodeTypes.Picture, Mvx.IocConstruct<PictureParsingStrategy>());
            strategies.Add(NodeTypes.Workbook, Mvx.IocConstruct<WorkbookParsingStrategy>());
            strategies.Add(NodeTypes.FindingCatalog, Mvx.IocConstruct<SelectedFindingCatalogParsingStrategy>());
            strategies.Add(NodeTypes.Finding, Mvx.IocConstruct<SelectedFindingParsingStrategy>());
            strategies.Add(NodeTypes.DefinedFindingCatalog, Mvx.IocConstruct<DefinedFindingCatalogParsingStrategy>());
            strategies.Add(NodeTypes.DefinedFinding, Mvx.IocConstruct<DefinedFindingParsingStrategy>());
            // This strategy is created directly with new rather than through the container, so it
            // receives no injected services.
            strategies.Add(NodeTypes.SpecificChecklist, new SpecificFormParsingStrategy());
        }

        public DataTable GetTable(string fileName, NodeTypes type)
        {
            var setup = LoadSopSetup(fileName);            
            return GetParsingStrategy(type).DoStrategy(setup);
        }

        protected virtual IParsingStrategy GetParsingStrategy(NodeTypes type)
        {
            // A node type with no registered strategy throws KeyNotFoundException here.
            return this.strategies[type];
        }

        private IWorkbookAccess LoadSopSetup(string filePath)
        {
            // The cache check is an exact, case-sensitive string comparison, so the same file
            // reached by a differently written path is loaded again.
            if (_stateService.CurrentWorkbook != null && _stateService.CurrentWorkbook.CurrentFilePath == filePath)
                return _stateService.CurrentWorkbook;

            var sopSetup = _setupService.Load(filePath);
            // The newly loaded workbook replaces the shared current workbook, so every other
            // reader of the state service sees it too.
            _stateService.CurrentWorkbook = sopSetup;

            return sopSetup;
        }
    }
}
