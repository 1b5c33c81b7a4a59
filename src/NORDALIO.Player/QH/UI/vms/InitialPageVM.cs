/*
 * A view model whose two commands forward taps to UIRPC_Server: GameInfo sends a content click for
 * index 0, and c_tool sends a tool click.
 */
using System.Runtime.CompilerServices;
using NORDALIO.Player.QH.UI;
using NORDALIO.UI.QH;

namespace NORDALIO.Player.QH.UI.vms
{
    public class InitialPageVM:VMBase
    {
        private readonly UIRPC_Server ui;

        public InitialPageVM(UIRPC_Server ui)
        {
            this.ui = ui;
        }

        /// <summary>
        /// Each read of the property builds a new RelayCommand, so bindings do not share one
        /// command instance.
        /// </summary>
        public System.Windows.Input.ICommand GameInfo
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ui.SendClickContent(0);
                });
            }
        }  
        
        public System.Windows.Input.ICommand c_tool
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ui.SendClickTool();                    
                });
            }
        }
    }
}
