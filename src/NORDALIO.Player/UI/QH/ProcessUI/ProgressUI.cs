namespace NORDALIO.UI.QH.ProcessUI
{
    /// <summary>
    /// 写进度页
    /// </summary>
    public class ProgressUI
    {
        private readonly ProgressVM vm;

        public ProgressUI(ProgressVM vm)
        {
            this.vm = vm;
        }

        public void SHowTimeStr(string v) => vm.RS(o => o.b_TimeStr, v);

        public void ShowValue(double v) => vm.RS(o => o.b_Value, v);

        public void ShowStr(string v) => vm.RS(o => o.b_Str, v);
    }
}
