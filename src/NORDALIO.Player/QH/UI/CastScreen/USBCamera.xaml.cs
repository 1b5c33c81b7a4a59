/*
 * A WPF user control that serves as the cast screen by driving a MainWindowViewModel, which it
 * creates itself and sets as its own DataContext. Init reads the current CastConfig and passes the
 * configured width, height and frame rate to the view model. Both Run overloads start the view
 * model, and Stop stops it. ViewModel is a small base class that raises PropertyChanged for its
 * subclasses.
 */
using Microsoft.Extensions.Options;
using Stateless.Graph;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;
using System.Windows;
using System.Windows.Controls;
using UsbCameraWpf;
using NORDALIO.Player.Services.Options;
using static System.Formats.Asn1.AsnWriter;

namespace NORDALIO.Player.QH.UI.CastScreen
{
    public partial class USBCamera : UserControl, ICastScreen
    {
        private readonly IOptionsMonitor<CastConfig> op;
        private MainWindowViewModel vm;

        public USBCamera(IOptionsMonitor<CastConfig> op)
        {
            InitializeComponent();
            vm = new MainWindowViewModel();

            DataContext = vm;
            this.op = op;
        }

        public void Init()
        {


            // CurrentValue is read only when Init runs, so CastConfig changes made later reach the
            // view model only if Init is called again.
            var con = op.CurrentValue;

            vm.Init(new Size(con.CastScreen_width, con.CastScreen_height), con.CastScreen_fps);
        }

        public void Run(Uri uri)
        {
            vm.Start();
        }

        public void Run(string mrl, params string[] options)
        {
            vm.Start();
        }

        public void Stop()
        {
            vm.Stop();
        }
    }

    class ViewModel :INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the name of the calling property, so a setter can call
        /// OnPropertyChanged() with no argument.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
