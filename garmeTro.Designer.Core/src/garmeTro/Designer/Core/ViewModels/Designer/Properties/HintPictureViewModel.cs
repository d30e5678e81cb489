/*
 * A dialog view model that imports one picture file, previews it at a chosen compression level,
 * names it and attaches it to the ObservationDetail passed in. ImportPictureCommand runs OnOpen,
 * which reads the file, transforms it at the Large value, and builds TempPicture with a thumbnail.
 * Setting TempPicture or Compression rebuilds PreviewData. AddPictureCommand runs OnAdd, which
 * transforms the data again, copies the title and level, stores the picture on the detail through
 * HintPicture and raises Close. Services are resolved lazily from ServiceLocator unless assigned
 * first.
 */
using App2;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Entities.Sop.Entities;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Services;
using garmeTro.Designer.Core.Interfaces;
using System;

namespace garmeTro.Designer.Core.ViewModels.Designer.Properties {
	public class HintPictureViewModel : MvxViewModel, IDialogViewModel {
		/// <summary>
		/// The detail is kept by reference, and HintPicture reads and writes its HintPicture
		/// property directly, so a successful add changes the caller's object.
		/// </summary>
		public HintPictureViewModel(ObservationDetail observationDetail) {
            this.observationDetail = observationDetail;
        }

		/// <summary>
		/// PreviewCompression reads TempPicture.Data, so this setter expects an imported picture;
		/// ChangeCompressionCommand only allows it once PreviewData is non-null.
		/// </summary>
		public CompressionLevel Compression {
			get { return compression; }
			set {
				if (this.compression != value) {
					compression = value;
					PreviewCompression();
					RaisePropertyChanged(()=>Compression);
				}
			}
		}

		/// <summary>
		/// Looked up from ServiceLocator on first read and cached; assigning a service beforehand
		/// replaces the lookup, and the same pattern holds for the two services below.
		/// </summary>
		public IPictureService PictureService {
			get { return pictureService ?? (pictureService = ServiceLocator.Instance.GetService<IPictureService>()); }
			set { pictureService = value; }
		}

		public IFileDialogService FileDialogService {
			get { return fileDialogService ?? (fileDialogService = ServiceLocator.Instance.GetService<IFileDialogService>()); }
			set { fileDialogService = value; }
		}

		public IDialogService DialogService {
			get { return dialogService ?? (dialogService = ServiceLocator.Instance.GetService<IDialogService>()); }
			set { dialogService = value; }
		}
		
		public string Name {
			get { return name; }
			set {
				if (this.name != value) {
					this.name = value;
					RaisePropertyChanged(()=>Name);
				}
			}
		}

		/// <summary>
		/// A new picture recomputes PreviewData at the current Compression before the change is
		/// announced.
		/// </summary>
		public HintPicture TempPicture {
			get { return tempPicture; }
			set {
				if (this.tempPicture != value) {
					tempPicture = value;
					PreviewCompression();
					RaisePropertyChanged(()=>TempPicture);
				}
			}
		}

		public byte[] PreviewData {
			get { return previewData; }
			set {
				if (this.previewData != value) {
					previewData = value;
					RaisePropertyChanged(()=>PreviewData);
				}
			}
		}

		/// <summary>
		/// While the detail already has a picture, CanOpen and CanAdd both return false, so the
		/// dialog can neither import nor add.
		/// </summary>
		public HintPicture HintPicture {
			get {
				return observationDetail.HintPicture;
			}
			set {
				if (observationDetail.HintPicture != value) {
					observationDetail.HintPicture = value;
					RaisePropertyChanged(()=>HintPicture);
				}
			}
		}

		/// <summary>
		/// The command parameter becomes the new Compression, which in turn rebuilds the preview.
		/// </summary>
		public IMvxCommand ChangeCompressionCommand { get { return changeCompressionCommand ?? (changeCompressionCommand = new MvxCommand<CompressionLevel>(c => Compression = c, c => PreviewData != null)); } }

		public IMvxCommand ImportPictureCommand {
			get { return importPictureCommand ?? (importPictureCommand = new MvxCommand(OnOpen, CanOpen)); }
		}
		
		public IMvxCommand AddPictureCommand {
			get { return addPictureCommand ?? (addPictureCommand = new MvxCommand(OnAdd, CanAdd)); }
		}

		public IMvxCommand CloseCommand {
			get { return closeCommand ?? (closeCommand = new MvxCommand(OnClose)); }
		}

		public event EventHandler Close;
		
		/// <summary>
		/// The preview is always derived from TempPicture.Data, which after import already holds
		/// the Large-pass result.
		/// </summary>
		private void PreviewCompression() {
			PreviewData = PictureService.Transform(TempPicture.Data, GetCompressionValue(Compression));
		}

		/// <summary>
		/// Raises Close with this view model as sender and empty event args.
		/// </summary>
		private void OnClose() {
			OnClose(this, EventArgs.Empty);
		}

		/// <summary>
		/// The stored data is compressed a second time, at the chosen level, on top of the Large
		/// pass from import, so the result can differ from the preview.
		/// </summary>
		private void OnAdd() {
			TempPicture.Data = PictureService.Transform(TempPicture.Data, GetCompressionValue(Compression));
			TempPicture.Title = Name;
			TempPicture.Compression = Compression;
			// Writing HintPicture stores the picture on the observation detail, which makes CanAdd
			// and CanOpen false from then on.
			HintPicture = TempPicture;
			OnClose();
		}

		/// <summary>
		/// Requires that the detail has no picture yet, that a picture has been imported, and that
		/// Name is not blank.
		/// </summary>
		private bool CanAdd() {
			return HintPicture == null && TempPicture != null && !string.IsNullOrWhiteSpace(Name);
		}

		private void OnOpen() {
			// The argument is a text key handed to the dialog; any result other than true leaves
			// all state untouched.
			var success = FileDialogService.ShowOpenDialog("Texts/Designer/Operations/Properties/SelectImages");
			if (success == true) {
				var path = FileDialogService.FileName;
				var bytes = PictureService.ReadAllBytes(path);
				// Every import is first compressed at the Large value (450), and the thumbnail is
				// made from that result, not from the raw file.
				var imageData = PictureService.Transform(bytes, GetCompressionValue(CompressionLevel.Large));
				var fileSystemService = Mvx.Resolve<IFileSystemService>();
				// Name starts as the file name and can be edited before adding; at this point it
				// is also copied into FileName.
				Name = fileSystemService.GetFileName(path);
				TempPicture = new HintPicture {
					Data = imageData,
					ThumbData = PictureService.Transform(imageData),
					FileName = Name,
					Extension = fileSystemService.GetFileExtension(path)
				};
				PreviewCompression();
				// Both commands re-check their conditions because TempPicture and PreviewData have
				// just changed.
				AddPictureCommand.RaiseCanExecuteChanged();
				ChangeCompressionCommand.RaiseCanExecuteChanged();
			}
		}
		
		private bool CanOpen() {
			return HintPicture == null;
		}

		/// <summary>
		/// Unknown levels, including Large, fall through to 450; Small gives 150 and Medium 300.
		/// </summary>
		private static int GetCompressionValue(CompressionLevel paramter) {
			switch (paramter) {
			case CompressionLevel.Small:
				return 150;
			case CompressionLevel.Medium:
				return 300;
			default:
				return 450;
			}
		}

		private void OnClose(object sender, EventArgs e) {
			if (Close != null) {
				Close(this, e);
			}
		}

		private IPictureService pictureService;
		private IFileDialogService fileDialogService;
		private IDialogService dialogService;
		private IMvxCommand importPictureCommand;
		private IMvxCommand addPictureCommand;
		private IMvxCommand closeCommand;

		private IMvxCommand changeCompressionCommand;
		private CompressionLevel compression;
		private string name;
		private HintPicture tempPicture;
		private byte[] previewData;
		private ObservationDetail observationDetail;
	}
}
