/*
 * Drives mind-map documents of the saved and reloaded sample workbook through the designer's view
 * models. Each test opens the workbook through DocumentTestStart, shows a form or catalogue
 * document, and compares the tree of node view models with the model nodes they wrap. Edits go
 * through the node type selector or the graph modifier and then through the document's
 * UndoRedoService, so Undo and Redo are checked against the same trees. Run and Titles hold the
 * checks most tests share: a command must be allowed before it runs, and after each step the
 * titles of view models and nodes, and the nodes' parent links, must agree.
 */
using System.Linq;
using App2;
using garmeTro.Designer.Core.ViewModels.Designer.Assets;
using garmeTro.Designer.Core.ViewModels.Designer.Forms;
using garmeTro.Designer.Core.ViewModels.Designer.Observations;
using garmeTro.Designer.Core.ViewModels.Designer.Observations.NodeViewModels;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;
using garmeTro.Designer.Core.ViewModels.MindMap;
using garmeTro.Designer.Core.ViewModels.MindMap.Source;
using garmeTro.Designer.Core.ViewModels.Observations.NodeViewModels;
using Xunit;

namespace garmeTro.Tests.Designer
{
    /// <summary>
    /// Mind-map documents opened as the explorer opens them (ShowViewModel with the entity's id),
    /// and their trees edited as the mind-map view edits them: through the node type selector and
    /// the graph modifier, each edit recorded by the document's undo service.
    /// </summary>
    public class DocumentTests : DocumentTestStart
    {
        /// <summary>
        /// Asserting CanExecute first makes a refused command fail the test here; running it
        /// through the document's UndoRedoService is what puts it on the stack that later Undo and
        /// Redo calls work on.
        /// </summary>
        private static void Run(MindMapViewModelBase document, IUndoableCommand command)
        {
            Assert.True(command.CanExecute(null));
            document.UndoRedoService.ExecuteCommand(command, null);
        }

        /// <summary>Titles of the view models and of their nodes, which must agree.</summary>
        private static string Titles(INodeViewModel parent)
        {
            // The view models' titles are returned so a test can check the order of children
            // against one string such as "Leaking?,Cracked?".
            var viewModels = string.Join(",", parent.ChildViewModels.Select(c => c.Title));
            // The model children must match in the same order, so a move or undo that changed only
            // one side fails here.
            Assert.Equal(viewModels, string.Join(",", parent.Node.Children.Select(c => c.Title)));
            // Each model child must point back at this parent node, which catches stale parent
            // links after moves, copies and undos.
            Assert.All(parent.Node.Children, c => Assert.Same(parent.Node, c.GetParent()));
            return viewModels;
        }

        [Fact]
        public void AFormOpensAsItsTreeOfNodeViewModelsAndClosesWithItsCloseCommand()
        {
            var state = OpenSample();
            var form = state.CurrentWorkbook.Model.AvailableForms[0];

            var document = OpenForm(state);

            var root = Assert.IsType<FormNodeViewModel>(document.RootNode);
            Assert.Same(form, root.Node);
            // The document's entity is the form itself, the same object the root view model wraps.
            Assert.Same(form, document.Entity);
            var chapter = Assert.IsType<ChapterNodeViewModel>(root.ChildViewModels.Single());
            var headline = Assert.IsType<HeadlineNodeViewModel>(chapter.ChildViewModels.Single());
            var question = Assert.IsType<QuestionNodeViewModel>(headline.ChildViewModels[0]);
            Assert.Equal("Yes,No", Titles(question));
            Assert.All(question.ChildViewModels, a => Assert.IsType<AnswerNodeViewModel>(a));
            // Answers of the yes/no question get their own view model type, unlike those of the
            // radio button question above.
            Assert.All(Find<QuestionNodeViewModel>(document, "Cracked?").ChildViewModels, a => Assert.IsType<YesNoAnswerNodeViewModel>(a));
            // Nine nodes: the form, the chapter Housing, the headline Seals, Leaking? with Yes and
            // No, and Cracked? with Ja and Nee, so 1 + 1 + 1 + 3 + 3.
            Assert.Equal(9, document.Source.Nodes.Count());
            // Every node in the source shares the document's undo service, so an edit started from
            // any node lands on one stack.
            Assert.All(document.Source.Nodes, n => Assert.Same(document.UndoRedoService, n.UndoRedoService));
            Assert.Same(document, state.ActiveDocument);

            document.CloseCommand.Execute();

            Assert.DoesNotContain(document, View.Shown);
            Assert.Null(state.ActiveDocument);
            // After the close the command service's swappable ExpandAllCommand must wrap no inner
            // command any more.
            Assert.Null(((SwappableCommand)Resolve<ICommandService>().ExpandAllCommand).InnerCommand);
        }

        [Fact]
        public void ACollapsedNodeHidesItsDescendantsAndTheLinksToThem()
        {
            var document = OpenForm(OpenSample());
            var chapter = Find<ChapterNodeViewModel>(document, "Housing");
            var question = Find<QuestionNodeViewModel>(document, "Leaking?");
            // Links are taken from the source so their visibility can be checked along with the
            // nodes'; each node here has exactly one link leading to it.
            var links = ((MindmapSource)document.Source).Links.Cast<LinkViewModelBase>().ToList();
            var toChapter = links.Single(l => l.Target == chapter);
            var toQuestion = links.Single(l => l.Target == question);

            // What the collapse and expand commands do to each node.
            chapter.AreChildrenVisible = false;

            // Collapsing the chapter hides the question two levels down and the link to it, while
            // the chapter and its own link stay visible.
            Assert.False(question.IsVisible || toQuestion.IsVisible);
            Assert.True(chapter.IsVisible && toChapter.IsVisible);
            // Expanding again brings the question and its link back.
            chapter.AreChildrenVisible = true;
            Assert.True(question.IsVisible && toQuestion.IsVisible);
        }

        [Fact]
        public void NodesWithAVisibleIndexAreNumberedUnderTheNearestNumberedAncestor()
        {
            var document = OpenForm(OpenSample());
            var chapter = Find<ChapterNodeViewModel>(document, "Housing");
            var cracked = Find<QuestionNodeViewModel>(document, "Cracked?");

            // Only these two nodes are numbered; as the expected 1.1 shows, the headline and
            // Leaking? between them add no number, so Cracked? takes the chapter's 1 as prefix and
            // counts as its first numbered descendant.
            chapter.HasVisibleIndex = true;
            cracked.HasVisibleIndex = true;

            Assert.Equal("1", chapter.Sequence);
            Assert.Equal("1.1", cracked.Sequence);
        }

        [Fact]
        public void ACatalogueOpensAsItsTreeAndClosesWhenTheCatalogueIsRemoved()
        {
            var state = OpenSample();
            var vob = state.CurrentWorkbook.Model.AvailableVobs[0];

            // A catalogue opens by its own id with the catalogue document type; its root wraps the
            // vob and holds the single detail Corrosion.
            var document = Open<VobDocumentViewModel>(vob.Id);

            Assert.Same(vob, Assert.IsType<VobNodeViewModel>(document.RootNode).Node);
            Assert.Equal("Corrosion", Assert.IsType<VobDetailNodeViewModel>(document.RootNode.ChildViewModels.Single()).Title);
            // Removing the vob from the workbook closes its open document without any close
            // command.
            state.CurrentWorkbook.RemoveVob(vob);
            Assert.DoesNotContain(document, View.Shown);
        }

        [Fact]
        public void OpeningAnOpenFormAgainShowsTheSameDocument()
        {
            var state = OpenSample();

            var document = OpenForm(state);

            // Showing the same form again gives back the open document instead of a second one, as
            // the single shown FormDocumentViewModel confirms.
            Assert.Same(document, OpenForm(state));
            Assert.Single(View.Shown.OfType<FormDocumentViewModel>());
        }

        [Fact]
        public void TheNodeTypeSelectorAddsAChildOfTheValidTypeAsOneUndoableStep()
        {
            var state = OpenSample();
            var document = OpenForm(state);
            var form = state.CurrentWorkbook.Model.AvailableForms[0];
            var selector = document.NodeSelector;

            // Each Init below adds one child of the type the node takes, with no prompt answered
            // by the test: a chapter under the form, a headline under the chapter, a question
            // under the headline.
            selector.Init(document.RootNode);
            var chapter = Assert.IsType<ChapterNodeViewModel>(document.RootNode.ChildViewModels.Last());
            selector.Init(chapter);
            var headline = Assert.IsType<HeadlineNodeViewModel>(chapter.ChildViewModels.Single());
            selector.Init(headline);
            var question = Assert.IsType<QuestionNodeViewModel>(headline.ChildViewModels.Single());
            // A text box question takes further questions, a radio button question answers.
            selector.Init(question);
            var subQuestion = Assert.IsType<QuestionNodeViewModel>(question.ChildViewModels.Single());
            var radio = Find<QuestionNodeViewModel>(document, "Leaking?");
            selector.Init(radio);
            // A radio button question takes answers, so its new child is an AnswerNodeViewModel
            // placed after Yes and No.
            var answer = Assert.IsType<AnswerNodeViewModel>(radio.ChildViewModels.Last());

            // New nodes are appended in the model too: the chapter is the form's second child and
            // the answer the third child of Leaking?.
            Assert.Same(chapter.Node, form.Children[1]);
            Assert.Same(subQuestion.Node, question.Node.Children.Single());
            Assert.Same(answer.Node, radio.Node.Children[2]);
            // The new node comes selected and in edit mode.
            Assert.True(answer.IsSelected && answer.IsInEditMode);
            Assert.Same(document.UndoRedoService, subQuestion.UndoRedoService);
            // New view models share the document's undo service and one graph modifier.
            Assert.Same(subQuestion.GraphModifier, answer.GraphModifier);
            // One Undo removes only the last addition, the answer, from both the model and the
            // view models.
            document.UndoRedoService.Undo();
            Assert.Equal(2, radio.Node.Children.Count);
            Assert.Equal(2, radio.ChildViewModels.Count);
        }

        [Fact]
        public void TheNodeTypeSelectorCancelsForAYesNoQuestion()
        {
            var document = OpenForm(OpenSample());
            var yesNo = Find<QuestionNodeViewModel>(document, "Cracked?");
            var canceled = false;
            document.NodeSelector.Canceled += (s, e) => canceled = true;

            // A yes/no question gets no further child from the selector: Canceled is raised, its
            // two answers stay and nothing is recorded for undo.
            document.NodeSelector.Init(yesNo);

            Assert.True(canceled);
            Assert.Equal(2, yesNo.ChildViewModels.Count);
            Assert.False(document.UndoRedoService.CanUndo());
        }

        [Fact]
        public void CatalogueDetailsAndEquipmentTypesAreAddedThroughTheSelector()
        {
            var state = OpenSample();
            var document = Open<VobDocumentViewModel>(state.CurrentWorkbook.Model.AvailableVobs[0].Id);

            // On the catalogue root the selector adds a detail after Corrosion, as the vob's
            // second child.
            document.NodeSelector.Init(document.RootNode);

            var detail = Assert.IsType<VobDetailNodeViewModel>(document.RootNode.ChildViewModels.Last());
            Assert.Same(detail.Node, state.CurrentWorkbook.Model.AvailableVobs[0].Children[1]);

            var equipmentTypes = state.CurrentWorkbook.Model.ReferencedEquipmentTypes;
            // Equipment types are not opened through Open here: a source is built from the
            // container's factory and undo service, and the root view model comes from the factory
            // registry and is added as the main idea.
            var source = Resolve<IMindMapSourceFactory>().CreateInstance(Resolve<IUndoRedoService>());
            var root = (MindMapNodeViewModelBase)Resolve<FactoryRegistryBase>().CreateNodeViewModel(equipmentTypes);
            source.AddMainIdea(root, new Point(0, 0));
            source.NodeTypeSelector.Init(root);
            var type = Assert.IsType<EquipmentTypeNodeViewModel>(root.ChildViewModels.Last());
            Assert.Same(type.Node, equipmentTypes.Children.Last());
            // The source holds the root plus one view model per equipment type, counted after the
            // addition; with the sample's Pump and the new type that is 2 + 1 = 3.
            Assert.Equal(equipmentTypes.Children.Count + 1, source.Nodes.Count());
        }

        [Fact]
        public void DeleteRemovesANodeWithItsAnswersUndoably()
        {
            var document = OpenForm(OpenSample());
            var headline = Find<HeadlineNodeViewModel>(document, "Seals");
            var question = Find<QuestionNodeViewModel>(document, "Leaking?");

            // Removing Leaking? takes its answers with it; Undo puts the question back before
            // Cracked? with Yes and No, and Redo removes it again.
            Run(document, question.GraphModifier.CreateRemoveNodeCommand(question));

            Assert.Equal("Cracked?", Titles(headline));
            Assert.DoesNotContain(question, document.Source.Nodes);
            document.UndoRedoService.Undo();
            Assert.Equal("Leaking?,Cracked?", Titles(headline));
            Assert.Equal("Yes,No", Titles(question));
            document.UndoRedoService.Redo();
            Assert.Equal("Cracked?", Titles(headline));
        }

        [Fact]
        public void YesNoAnswersAreDeletedOnlyWithTheirQuestionAndTheRootNever()
        {
            var document = OpenForm(OpenSample());
            var yesNo = Find<QuestionNodeViewModel>(document, "Cracked?");
            var modifier = yesNo.GraphModifier;

            // A yes/no answer cannot be removed on its own and the root not at all, while the
            // yes/no question and an answer of the radio button question can be.
            Assert.False(modifier.CreateRemoveNodeCommand(yesNo.ChildViewModels[0]).CanExecute(null));
            Assert.False(modifier.CreateRemoveNodeCommand(document.RootNode).CanExecute(null));
            Assert.True(modifier.CreateRemoveNodeCommand(yesNo).CanExecute(null));
            Assert.True(modifier.CreateRemoveNodeCommand(Find<AnswerNodeViewModel>(document, "Yes")).CanExecute(null));
        }

        [Fact]
        public void DragAndDropMovesNodesUndoably()
        {
            var document = OpenForm(OpenSample());
            var question = Find<QuestionNodeViewModel>(document, "Leaking?");
            var yes = Find<AnswerNodeViewModel>(document, "Yes");
            var no = Find<AnswerNodeViewModel>(document, "No");
            var headline = Find<HeadlineNodeViewModel>(document, "Seals");
            var modifier = question.GraphModifier;
            // The selector appends a question to the headline; naming it Remarks makes the moves
            // below show in the titles.
            document.NodeSelector.Init(headline);
            var textQuestion = (QuestionNodeViewModel)headline.ChildViewModels.Last();
            textQuestion.Title = "Remarks";

            // InsertItemBefore takes the moved node, then the node to go before, then whether to
            // copy: here No moves before Yes.
            Run(document, modifier.InsertItemBefore(no, yes, false));
            Assert.Equal("No,Yes", Titles(question));
            // Remarks moves from the end to just after Leaking?.
            Run(document, modifier.InsertItemAfter(textQuestion, question, false));
            Assert.Equal("Leaking?,Remarks,Cracked?", Titles(headline));
            // AddToParent takes the new parent first: Cracked? becomes the child of Remarks and
            // leaves the headline.
            Run(document, modifier.AddToParent(textQuestion, Find<QuestionNodeViewModel>(document, "Cracked?")));
            Assert.Equal("Leaking?,Remarks", Titles(headline));
            Assert.Same(textQuestion, document.Source.Nodes.Single(n => n.Title == "Cracked?").ParentViewModel);

            // Three Undos reverse the three moves in reverse order; the selector's earlier
            // addition is not undone, so Remarks is back at the end and the answers in their first
            // order.
            document.UndoRedoService.Undo();
            document.UndoRedoService.Undo();
            document.UndoRedoService.Undo();
            Assert.Equal("Leaking?,Cracked?,Remarks", Titles(headline));
            Assert.Equal("Yes,No", Titles(question));
        }

        [Fact]
        public void ADropIsRefusedUnderAParentThatDoesNotTakeTheNodeOrInsideItself()
        {
            var document = OpenForm(OpenSample());
            var chapter = Find<ChapterNodeViewModel>(document, "Housing");
            var question = Find<QuestionNodeViewModel>(document, "Leaking?");
            var yes = Find<AnswerNodeViewModel>(document, "Yes");
            var yesNoAnswer = Find<QuestionNodeViewModel>(document, "Cracked?").ChildViewModels[0];
            var modifier = question.GraphModifier;
            // Gives Yes a question child, so the drops below can try to put Leaking? inside its
            // own subtree.
            document.NodeSelector.Init(yes);
            var underYes = (QuestionNodeViewModel)yes.ChildViewModels.Single();

            // A chapter is not taken beside a question under a headline.
            Assert.False(modifier.InsertItemBefore(chapter, question, false).CanExecute(null));
            // Moving Leaking? before underYes would place it inside its own subtree; as a copy
            // (true) the same drop is allowed.
            Assert.False(modifier.InsertItemBefore(question, underYes, false).CanExecute(null));
            Assert.True(modifier.InsertItemBefore(question, underYes, true).CanExecute(null));
            // Yes/no answers and ordinary answers cannot be dropped among each other, in either
            // direction.
            Assert.False(modifier.InsertItemBefore(yesNoAnswer, yes, false).CanExecute(null));
            Assert.False(modifier.InsertItemBefore(yes, yesNoAnswer, false).CanExecute(null));
        }

        [Fact]
        public void ACopyGetsNewIdsAndItsOwnNameAndIsUndoable()
        {
            var state = OpenSample();
            var document = OpenForm(state);
            var headline = Find<HeadlineNodeViewModel>(document, "Seals");
            var question = Find<QuestionNodeViewModel>(document, "Leaking?");

            // Dropping Leaking? after itself with copy set inserts a copy right behind it.
            Run(document, question.GraphModifier.InsertItemAfter(question, question, true));

            Assert.Equal("Leaking?,Leaking?,Cracked?", Titles(headline));
            var copy = (QuestionNodeViewModel)headline.ChildViewModels[1];
            Assert.Equal("Yes,No", Titles(copy));
            // The copy keeps answer values such as LikelihoodToFail 0.5.
            Assert.Equal(0.5, ((AnswerNodeViewModel)copy.ChildViewModels[0]).LikelihoodToFail);
            // No id in the copy or its descendants may equal one in the original's subtree.
            var originalIds = new[] { question }.Concat(question.GetDescendants()).Select(n => n.Id);
            Assert.Empty(new[] { copy }.Concat(copy.GetDescendants()).Select(n => n.Id).Intersect(originalIds));
            // The copy gets a Name of its own.
            Assert.NotEqual(question.Name, copy.Name);
            // Copied nodes join the document's undo service.
            Assert.Same(document.UndoRedoService, ((AnswerNodeViewModel)copy.ChildViewModels[1]).UndoRedoService);
            // One Undo removes the copy from the headline again.
            document.UndoRedoService.Undo();
            Assert.Equal("Leaking?,Cracked?", Titles(headline));
        }
    }
}
