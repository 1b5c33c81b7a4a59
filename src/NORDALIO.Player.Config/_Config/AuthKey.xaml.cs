/*
 * Window that, once loaded, shows the stored serial value decrypted, then hardware identifiers,
 * then a numbered trace of the serial check, ending with "auth ok" or "auth failt".
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using NORDALIO.General.Domain;
using NORDALIO.Player.Services.Database;
using NORDALIO.Security.Utils;

namespace NORDALIO.Player._Config
{
    /// <summary>
    /// AuthKey.xaml 的交互逻辑
    /// </summary>
    public partial class AuthKey : Window
    {
        public AuthKey()
        {
            InitializeComponent();

            this.Loaded += AuthKey_Loaded;
        }

        private async void AuthKey_Loaded(object sender, RoutedEventArgs e)
        {
            var db = new DBHelper(null);
            // The database read and each later identifier lookup run through Task.Run, so the
            // window stays responsive while they work.
            var sn = await Task.Run(() => db.GetVal("加密SN"));

            // An empty stored value becomes "|", so the split below yields two empty parts.
            cc.Text = await Task.Run(() 
                =>  string.IsNullOrEmpty(sn) ? "|" : DogSNHelper.DecSN(sn)
            );

            int idx = 0;
            // The text must contain "|" so that ss1[1] exists; underscores are removed from the
            // first part only for display.
            var ss1 = cc.Text.Split("|");
            ss1[0] = ss1[0].Replace("_", "");


            cc.Text += $"{Environment.NewLine} {idx++} {ss1[0]}";

            cc.Text += $"{Environment.NewLine} {idx++} {await Task.Run(() => SNHelper.GetHardWareID().Replace("_", ""))}";


            cc.Text += $"{Environment.NewLine} {idx++} {ss1[1]}";

            // The disk ID is shown as uppercase hex, e.g. 255 becomes FF.
            cc.Text += $"{Environment.NewLine} {idx++} {await Task.Run(() => SNHelper.GetdiskID().ToString("X"))}";

            // CheckSN_Normal runs on a worker thread. Each message it reports is passed to the UI
            // thread with Dispatcher.Invoke, which also keeps the idx increments in order.
            var ok = await Task.Run(() => DogSNHelper.CheckSN_Normal(sn, (str) => this.Dispatcher.Invoke(()
                => cc.Text += $"{Environment.NewLine} {idx++} {str}"
                )));

            cc.Text += $"{Environment.NewLine} {idx++} {(ok ? "auth ok" : "auth failt")}";
        }
    }
}
