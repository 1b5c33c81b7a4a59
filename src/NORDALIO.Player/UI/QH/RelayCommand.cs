using System.Windows.Input;

namespace NORDALIO.UI.QH
{
    /// <summary>
    /// 界面命令: 执行给定的动作 (带参数的版本把命令参数交给动作)
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;

        public RelayCommand(Action execute) : this(o => execute()) { }

        public RelayCommand(Action<object> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute(parameter);
    }
}
