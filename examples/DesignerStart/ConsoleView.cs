// Plain stand-in for the designer's WPF view layer: shows view models by loading them through the
// locator and writing their names, answers dialogs, message boxes and file dialogs from what it is
// given (nothing given: the user cancels), keeps clipboard contents and runs main-thread actions
// at once.
using System;
using System.Collections.Generic;
using App2;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.Platform;

namespace DesignerStart
{
    public class ConsoleView : IMvxViewPresenter, IMvxMainThreadDispatcher, IDialogService, IMessageBoxService,
        IFileDialogService, IClipboardService, IEnvironmentInformation
    {
        private readonly System.IO.TextWriter _output;

        public ConsoleView(System.IO.TextWriter output)
        {
            _output = output;
            Shown = new List<IMvxViewModel>();
            FilesToChoose = new Queue<string>();
            YesNoAnswers = new Queue<bool>();
            Clipboard = new List<string>();
        }

        /// <summary>The view models shown and not closed, in the order they were shown.</summary>
        public List<IMvxViewModel> Shown { get; private set; }

        /// <summary>Set once the first view model, the main window's, is closed: the designer has ended.</summary>
        public bool Ended { get; private set; }

        private Type _mainViewModelType;

        /// <summary>What file dialogs answer, one path a dialog.</summary>
        public Queue<string> FilesToChoose { get; private set; }

        /// <summary>What yes/no questions answer; the default answer when empty.</summary>
        public Queue<bool> YesNoAnswers { get; private set; }

        /// <summary>What the user does in a dialog; when not set, the dialog is left.</summary>
        public Action<IDialogViewModel> AnswerDialog { get; set; }

        public List<string> Clipboard { get; private set; }

        public void Show(MvxViewModelRequest request)
        {
            if (Ended)
            {
                _output.WriteLine("not shown, the designer has ended: " + request.ViewModelType.Name);
                return;
            }
            _mainViewModelType = _mainViewModelType ?? request.ViewModelType;
            IMvxViewModel viewModel;
            if (!Mvx.Resolve<IMvxViewModelLocator>().TryLoad(request.ViewModelType, request.ParameterValues, null, out viewModel))
                throw new InvalidOperationException("Failed to construct and initialize " + request.ViewModelType.Name + "; the trace tells why");
            if (Ended)
                return;
            // A reused view model (the same document opened again) is shown once.
            if (!Shown.Contains(viewModel))
                Shown.Add(viewModel);
            _output.WriteLine("shown " + viewModel.GetType().Name);
            // A mind-map view, once shown, reports that its diagram is ready.
            var mindMap = viewModel as garmeTro.Designer.Core.ViewModels.MindMap.MindMapViewModelBase;
            if (mindMap != null)
                mindMap.OnDiagramReady();
            var dockable = viewModel as IDockableViewModel;
            if (dockable != null)
                dockable.OnActivated();
        }

        public void ChangePresentation(MvxPresentationHint hint)
        {
            var close = hint as MvxClosePresentationHint;
            if (close == null)
                return;
            _output.WriteLine("closed " + close.ViewModelToClose.GetType().Name);
            if (close.ViewModelToClose.GetType() == _mainViewModelType)
                Ended = true;
            var container = Mvx.Resolve<IMvxViewModelLocator>() as IViewModelContainer;
            // A view model closed while it is still loading was never shown, nor cached by the locator.
            if (Shown.Remove(close.ViewModelToClose) && container != null)
                container.Close(close.ViewModelToClose);
        }

        public bool RequestMainThreadAction(Action action)
        {
            action();
            return true;
        }

        public void ShowDialog(IDialogViewModel viewModel)
        {
            _output.WriteLine("dialog " + viewModel.GetType().Name);
            if (AnswerDialog != null)
                AnswerDialog(viewModel);
        }

        public void ShowInfoBox(string messageBoxText, string caption, params object[] args)
        {
            _output.WriteLine(caption + ": " + string.Format(messageBoxText, args));
        }

        public void ShowErrorBox(string errorMessage)
        {
            _output.WriteLine("error: " + errorMessage);
        }

        public bool ShowYesNoQuestionBox(string messageBoxText, string caption, MessageBoxResult defaultResult = MessageBoxResult.No)
        {
            var answer = YesNoAnswers.Count > 0 ? YesNoAnswers.Dequeue() : defaultResult != MessageBoxResult.No;
            _output.WriteLine(caption + ": " + messageBoxText + " -> " + (answer ? "yes" : "no"));
            return answer;
        }

        public MessageBoxResult ShowYesNoCancelDialog(string messageBoxText, string caption, MessageBoxResult defaultResult = MessageBoxResult.Cancel)
        {
            _output.WriteLine(caption + ": " + messageBoxText + " -> " + defaultResult);
            return defaultResult;
        }

        public string FileName { get; set; }

        public string[] FileNames { get; set; }

        public bool? ShowOpenDialog()
        {
            return ShowOpenDialog(null);
        }

        public bool? ShowOpenDialog(string filter)
        {
            return ChooseFile("open", filter);
        }

        public bool? ShowSaveDialog(string filter)
        {
            return ChooseFile("save", filter);
        }

        public bool? ShowConfirmDialog()
        {
            return ShowConfirmDialog(null);
        }

        public bool? ShowConfirmDialog(string filter, string directory)
        {
            return ChooseFile("confirm", filter);
        }

        public bool? ShowConfirmDialog(string filter)
        {
            return ChooseFile("confirm", filter);
        }

        private bool? ChooseFile(string kind, string filter)
        {
            if (FilesToChoose.Count == 0)
            {
                _output.WriteLine(kind + " file (" + filter + "): cancelled");
                return false;
            }
            FileName = FilesToChoose.Dequeue();
            FileNames = new[] { FileName };
            _output.WriteLine(kind + " file (" + filter + "): " + FileName);
            return true;
        }

        public void SetFilter(string filter)
        {
            SetFilters(new[] { filter });
        }

        public void SetFilters(IEnumerable<string> filters)
        {
            Clipboard.Clear();
            Clipboard.AddRange(filters);
            _output.WriteLine("clipboard: " + string.Join(", ", Clipboard));
        }

        public string ApplicationFolder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public string LocalAppdataFolder
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData); }
        }
    }
}
