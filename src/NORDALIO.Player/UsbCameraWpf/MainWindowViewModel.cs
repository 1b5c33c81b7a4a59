/*
 * View model that drives the first USB camera. Init picks device 0 and its first video format,
 * forces the requested size and frame rate, and routes preview frames into Preview. Start then
 * begins capture and creates the GetBitmap command, plus GetStillImage when the camera supports
 * it, both of which fill Capture. Init must run before Start; when no device is found, Start and
 * Stop do nothing.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GitHub.secile.Video;
using NORDALIO.Player.QH.UI.CastScreen;
using NORDALIO.UI.QH;

namespace UsbCameraWpf
{
	/// <summary>
	/// MainWindow.xamlのViewModel。
	/// </summary>
	class MainWindowViewModel : ViewModel
	{
		public System.Windows.Media.Imaging.BitmapSource Preview
		{
			get
			{
				return _Preview;
			}
			set
			{
				if (_Preview != value)
				{
					this._Preview = value;
				}
				// PropertyChanged is raised even when the same frame object is assigned again.
				OnPropertyChanged(nameof(Preview));
			}
		}
		private BitmapSource _Preview;

		public BitmapSource Capture
		{ 
			get
			{
				return _Capture;
			}
			set
			{
				_Capture = value;
				OnPropertyChanged(nameof(Capture));
			}
		}

		private BitmapSource _Capture;

		public ICommand GetBitmap { get; private set; }

		public ICommand GetStillImage { get; private set; }

		UsbCamera camera;
		public void Init(System.Windows.Size size,int fps)
		{
			if (UsbCamera.FindDevices().Length == 0)
			{
				return;
			}
			int deviceID = 0;


			var item = UsbCamera.GetVideoFormat(deviceID)[0];

			Console.WriteLine(item);

			item.Size = size;
			// With integer division, fps 30 gives 1000000000 / 30 = 33333333; fps 0 throws
			// DivideByZeroException.
			item.TimePerFrame = 1000000000 / fps;


			camera = new UsbCamera(deviceID, item);
			camera.PreviewCaptured += Cam_PreviewCaptured;
		}
		private void Cam_PreviewCaptured(BitmapSource bmp)
		{
			Preview = bmp;
		}
		public MainWindowViewModel()
		{
		}
		public void Start()
		{
			if (camera == null)
			{
				return;
			}
			camera.Start();
			// The commands exist only after Start runs with a camera. Until then GetBitmap and
			// GetStillImage are null, and their private setters raise no change notification.
			GetBitmap = new RelayCommand(() =>
			{
				Capture = camera.GetBitmap();
			}
			);

			if (camera.StillImageAvailable)
			{
				GetStillImage = new RelayCommand(() =>
				{
					camera.StillImageTrigger();
				}
				);
				camera.StillImageCaptured += Cam_StillImageCaptured;
			}
		}
		void Cam_StillImageCaptured(BitmapSource bmp)
		{
			Capture = bmp;
		}
		internal void Stop()
		{
			camera?.Stop();
		}
	}
}
