/*
 * Setting key names for database lookups, each constant equal to its own identifier. LogoInit
 * reads two of them through identical literal strings, so changing a value here also requires
 * changing it there.
 */
using System;

namespace NORDALIO.Player.Services.Utils
{
    public class MainData
    {
        /// <summary>
        /// 多语言版本
        /// </summary>
        public const String 语言 = "语言";
        public const String 游戏单价 = "游戏单价";

        /// <summary>
        /// Blank lines group related keys; this group of mail settings runs through 使用SSL.
        /// </summary>
        public const String 启用EMAIL = "启用EMAIL";
        public const String Email发送时间记录 = "Email发送时间记录";
        public const String Email发送周期 = "Email发送周期";
        public const String 接收邮件地址 = "接收邮件地址";

        public const String 邮件发送类型 = "邮件发送类型";
        public const String 发送邮件地址 = "发送邮件地址";
        public const String 发送服务器 = "发送服务器";
        public const String 发送邮件密码 = "发送邮件密码";
        public const String 发送端口 = "发送端口";
        public const String 使用SSL = "使用SSL";

        public const String 使用微信支付 = "使用微信支付";
        public const String 微信公众号 = "微信公众号";
        public const String 微信商户号 = "微信商户号";
        public const String 商户号密匙 = "商户号密匙";

        public const String 使用刷卡 = "使用刷卡";

        public const String 使用投币 = "使用投币";

        public const String 需要操控员密码 = "需要操控员密码";
        public const String 管理员密码 = "管理员密码";
        public const String 操作员密码 = "操作员密码";

        public const String 游戏开始倒计时 = "游戏开始倒计时";

        public const String 播放时间 = "播放时间";

        public const String 定制LOGO = "定制LOGO";

        public const String 隐藏LOGO = "隐藏LOGO";

        public const String 一个币多少钱 = "一个币多少钱";

        public const String 金钱单位 = "金钱单位";

        public const String 使用游戏代币 = "使用游戏代币";
    }

 
}
