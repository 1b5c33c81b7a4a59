using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace NORDALIO.UI.QH
{
    /// <summary>
    /// 界面 VM 基类: RS(属性名) 通知界面刷新
    /// </summary>
    public class VMBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RS(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    public static class VMBaseHelper
    {
        /// <summary>
        /// 设置属性(或字段)的值并通知
        /// </summary>
        public static void RS<T, P>(this T vm, Expression<Func<T, P>> expr, P value) where T : VMBase
        {
            var member = Member(expr);
            if (member is PropertyInfo p)
            {
                p.SetValue(vm, value);
            }
            else
            {
                ((FieldInfo)member).SetValue(vm, value);
            }
            vm.RS(member.Name);
        }

        /// <summary>
        /// 只通知
        /// </summary>
        public static void RS<T, P>(this T vm, Expression<Func<T, P>> expr) where T : VMBase
        {
            vm.RS(Member(expr).Name);
        }

        private static MemberInfo Member<T, P>(Expression<Func<T, P>> expr)
        {
            var body = expr.Body is UnaryExpression u ? u.Operand : expr.Body;
            return ((MemberExpression)body).Member;
        }
    }
}
