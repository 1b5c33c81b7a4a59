// Stands in for Senparc's WeChat Pay v2 API (Senparc.Weixin.TenPay / .V3, Senparc.Weixin.RegisterServices), a billing service.
// Orders live in this process only: Unifiedorder gives a QR url (code_url) for the order, OrderQuery answers NOTPAY for every
// open order until a test's own call to TenPayV3.SetPaid marks it paid, CloseOrder closes it. Nothing goes to the network
// (spbill_create_ip and notify_url are only kept as fields).
using System.Collections.Concurrent;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Senparc.Weixin.TenPay;

namespace Senparc.Weixin.RegisterServices
{
    public static class RegisterServicesExtensions
    {
        public static IServiceCollection AddSenparcWeixinServices(this IServiceCollection services, IConfiguration configuration) => services;
    }
}

namespace Senparc.Weixin.TenPay
{
    public enum TenPayV3Type { JSAPI, NATIVE, APP, MWEB }

    public static class NormalApi
    {
        public static string GenerateNonceStr() => Guid.NewGuid().ToString("N");
    }
}

namespace Senparc.Weixin.TenPay.V3
{
    public class TenPayV3UnifiedorderRequestData
    {
        public string AppId, MchId, Body, OutTradeNo, SpbillCreateIP, NotifyUrl, OpenId, Key, NonceStr, Attach, GoodsTag, ProductId;
        public int TotalFee;
        public TenPayV3Type TradeType;
        public DateTime? TimeExpire;

        public TenPayV3UnifiedorderRequestData(string appId, string mchId, string body, string outTradeNo, int totalFee, string spbillCreateIp,
            string notifyUrl, TenPayV3Type tradeType, string openid, string key, string nonceStr, string deviceInfo = null,
            DateTimeOffset? timeStart = null, DateTime? timeExpire = null, string detail = null, string attach = null, string feeType = "CNY",
            string goodsTag = null, string productId = null, bool limitPay = false)
        {
            (AppId, MchId, Body, OutTradeNo, TotalFee, SpbillCreateIP, NotifyUrl, TradeType, OpenId, Key, NonceStr) =
                (appId, mchId, body, outTradeNo, totalFee, spbillCreateIp, notifyUrl, tradeType, openid, key, nonceStr);
            (TimeExpire, Attach, GoodsTag, ProductId) = (timeExpire, attach, goodsTag, productId);
        }
    }

    public class TenPayV3OrderQueryRequestData
    {
        public string AppId, MchId, TransactionId, NonceStr, OutTradeNo, Key, SignType;

        public TenPayV3OrderQueryRequestData(string appId, string mchId, string transactionId, string nonceStr, string outTradeNo, string key, string signType = "MD5")
            => (AppId, MchId, TransactionId, NonceStr, OutTradeNo, Key, SignType) = (appId, mchId, transactionId, nonceStr, outTradeNo, key, signType);
    }

    public class TenPayV3CloseOrderRequestData
    {
        public string AppId, MchId, OutTradeNo, Key, NonceStr, SignType;

        public TenPayV3CloseOrderRequestData(string appId, string mchId, string outTradeNo, string key, string nonceStr, string signType = "MD5")
            => (AppId, MchId, OutTradeNo, Key, NonceStr, SignType) = (appId, mchId, outTradeNo, key, nonceStr, signType);
    }

    public class TenPayV3Result
    {
        public string return_code { get; set; }
        public string return_msg { get; set; }
        public string result_code { get; set; }
        public string err_code { get; set; }

        public bool IsReturnCodeSuccess() => return_code == "SUCCESS";
        public bool IsResultCodeSuccess() => result_code == "SUCCESS";
    }

    public class UnifiedorderResult : TenPayV3Result
    {
        public string prepay_id { get; set; }
        public string code_url { get; set; }
    }

    public class OrderQueryResult : TenPayV3Result
    {
        public string out_trade_no { get; set; }
        public string trade_state { get; set; }
        public string total_fee { get; set; }
    }

    public class CloseOrderResult : TenPayV3Result
    {
    }

    public static class TenPayV3
    {
        class Order
        {
            public string AppId, MchId;
            public int TotalFee;
            public DateTime? Expire;
            public string State = "NOTPAY";
        }

        static readonly ConcurrentDictionary<string, Order> orders = new();

        /// <summary>Not in Senparc: a test's own call that marks an order paid (as the guest scanning the QR and paying would).</summary>
        public static bool SetPaid(string outTradeNo)
        {
            if (!orders.TryGetValue(outTradeNo, out var o)) return false;
            lock (o)
            {
                if (o.State != "NOTPAY") return false;
                o.State = "SUCCESS";
                return true;
            }
        }

        static bool Account(string appId, string mchId, string key) =>
            !string.IsNullOrEmpty(appId) && !string.IsNullOrEmpty(mchId) && !string.IsNullOrEmpty(key);

        public static UnifiedorderResult Unifiedorder(TenPayV3UnifiedorderRequestData d, int timeOut = 10000)
        {
            if (!Account(d.AppId, d.MchId, d.Key))
                return new UnifiedorderResult { return_code = "FAIL", return_msg = "appid, mch_id or key missing" };
            if (d.TotalFee <= 0 || string.IsNullOrEmpty(d.OutTradeNo))
                return new UnifiedorderResult { return_code = "SUCCESS", result_code = "FAIL", err_code = "PARAM_ERROR", return_msg = "OK" };
            if (!orders.TryAdd(d.OutTradeNo, new Order { AppId = d.AppId, MchId = d.MchId, TotalFee = d.TotalFee, Expire = d.TimeExpire }))
                return new UnifiedorderResult { return_code = "SUCCESS", result_code = "FAIL", err_code = "OUT_TRADE_NO_USED", return_msg = "OK" };
            var prepay = "wx" + NormalApi.GenerateNonceStr();
            return new UnifiedorderResult
            {
                return_code = "SUCCESS", return_msg = "OK", result_code = "SUCCESS", prepay_id = prepay,
                code_url = d.TradeType == TenPayV3Type.NATIVE ? "weixin://wxpay/bizpayurl?pr=" + prepay.Substring(2, 7) : null,
            };
        }

        public static OrderQueryResult OrderQuery(TenPayV3OrderQueryRequestData d)
        {
            if (!Account(d.AppId, d.MchId, d.Key))
                return new OrderQueryResult { return_code = "FAIL", return_msg = "appid, mch_id or key missing" };
            if (d.OutTradeNo == null || !orders.TryGetValue(d.OutTradeNo, out var o) || o.AppId != d.AppId || o.MchId != d.MchId)
                return new OrderQueryResult { return_code = "SUCCESS", return_msg = "OK", result_code = "FAIL", err_code = "ORDERNOTEXIST" };
            lock (o)
            {
                if (o.State == "NOTPAY" && DateTime.Now > o.Expire) o.State = "CLOSED";
                return new OrderQueryResult
                {
                    return_code = "SUCCESS", return_msg = "OK", result_code = "SUCCESS",
                    out_trade_no = d.OutTradeNo, trade_state = o.State, total_fee = o.TotalFee.ToString(),
                };
            }
        }

        public static CloseOrderResult CloseOrder(TenPayV3CloseOrderRequestData d)
        {
            if (!Account(d.AppId, d.MchId, d.Key))
                return new CloseOrderResult { return_code = "FAIL", return_msg = "appid, mch_id or key missing" };
            if (d.OutTradeNo == null || !orders.TryGetValue(d.OutTradeNo, out var o))
                return new CloseOrderResult { return_code = "SUCCESS", return_msg = "OK", result_code = "FAIL", err_code = "ORDERNOTEXIST" };
            lock (o)
            {
                if (o.State == "SUCCESS")
                    return new CloseOrderResult { return_code = "SUCCESS", return_msg = "OK", result_code = "FAIL", err_code = "ORDERPAID" };
                o.State = "CLOSED";
                return new CloseOrderResult { return_code = "SUCCESS", return_msg = "OK", result_code = "SUCCESS" };
            }
        }
    }
}
