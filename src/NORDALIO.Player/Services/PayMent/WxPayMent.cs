/*
 * Wraps the Senparc WeChat Pay V3 API for native QR payments: GetPayUrl places an order and
 * returns the QR code link, GetResult reports whether an order is paid, and Close cancels one. All
 * three sign requests with the app id, merchant number and key in config, which the constructor
 * fills with fixed values and Init replaces. GetPayUrl and GetResult log failures and report them
 * through their return values, while Close lets exceptions from the API through.
 */
using System;
using Microsoft.Extensions.Logging;
using Senparc.Weixin.TenPay;
using Senparc.Weixin.TenPay.V3;
using NORDALIO.General.Domain;

namespace NORDALIO.Player.Services.PayMent
{
    public class WxPayMent
    {
        readonly ILogger<WxPayMent> log;
        protected ConfigDto config { get; set; } = new ConfigDto();

        public WxPayMent(ILogger<WxPayMent> log)
        {
            config.appid = "YOUR_WECHAT_APP_ID";
            config.mchid = "YOUR_WECHAT_MCH_ID";
            config.key = "YOUR_WECHAT_PAY_KEY";
            this.log = log;
        }

        /// <summary>
        /// True only when the close request's result_code is SUCCESS.
        /// </summary>
        public bool Close(string bll)
        {
            var result = TenPayV3.CloseOrder(new TenPayV3CloseOrderRequestData(config.appid, config.mchid, bll, config.key,NormalApi.GenerateNonceStr(), "MD5"));
            return result.result_code == "SUCCESS";
        }

        public QRResultDto GetPayUrl(PayDto d)
        {
            var orderId = GenerateOutTradeNo(config.mchid);

            DateTime now = DateTime.Now;
            // The amount is sent in hundredths as an integer, so 12.50 becomes 1250. NATIVE
            // returns a code_url for a QR code, and the order expires overMins minutes from now.
            var data = new TenPayV3UnifiedorderRequestData(
                config.appid, config.mchid, d.body, orderId, Convert.ToInt32(d.totalFee * 100),
                "8.8.8.8","http://pay.example/Distributor/WxAPI/ResultNotifyP.aspx",TenPayV3Type.NATIVE,
                null,config.key, NormalApi.GenerateNonceStr(),
                null,new DateTimeOffset(now),now.AddMinutes(d.overMins),
                null,d.attch,null,d.goods_tag,productId:d.productId);


            try
            {
                var result = TenPayV3.Unifiedorder(data);

                // On failure, url carries the error message instead of a link, so callers must
                // check IsSuccess; outTradeNo is set in every case.
                if (!result.IsResultCodeSuccess())
                {
                    log.LogError("Get the QR code failed\r\n{0}", result.return_msg);

                    return new QRResultDto() { IsSuccess = false, url = result.return_msg, outTradeNo = orderId };
                }
                else
                {
                    return new QRResultDto() { IsSuccess = true, url = result.code_url, outTradeNo = orderId };
                }
            }
            catch (Exception ex)
            {
                log.LogError("Get the QR code error\r\n{0}", ex.Message);
                return new QRResultDto() { IsSuccess = false, url = ex.Message, outTradeNo = orderId };
            }
        }

        public bool GetResult(string bll)
        {
            var nCode = NormalApi.GenerateNonceStr();
            var data = new TenPayV3OrderQueryRequestData(config.appid, config.mchid, null, nCode, bll, config.key, "MD5");
            
            try
            {
                var result = TenPayV3.OrderQuery(data);

                // Both the return and result codes must succeed and trade_state must be SUCCESS.
                // An unpaid order, a failed query or an exception all give false, so a poller
                // simply tries again.
                if (!result.IsResultCodeSuccess() || !result.IsReturnCodeSuccess())
                {
                    log.LogError("No order{0}", bll);
                    return false;
                }
                return result.trade_state == "SUCCESS";
            }
            catch (Exception ex)
            {
                log.LogError("No order{0} - {1}", bll, ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Replaces the whole configuration; the next call to any API method uses it.
        /// </summary>
        public void Init(ConfigDto dto)
        {
            config = dto;
        }

        /// <summary>
        /// The order number is the merchant number, a 14-digit local timestamp to the second, and a
        /// random number from 0 to 998 without padding.
        /// </summary>
        private string GenerateOutTradeNo(string mchid)
        {
            Random ran = new Random();
            return $"{mchid}{DateTime.Now.ToString("yyyyMMddHHmmss")}{ran.Next(999)}";
        }

        private QRResultDto GetQrCode(string game, decimal totalFee)
        {
            var overMins = 10.00;
            return GetPayUrl(new PayDto() { body = game, totalFee = totalFee, overMins=overMins });
        }

        public class ConfigDto
        {
            public string appid { get; set; }
            public string key { get; set; }
            public string mchid { get; set; }
        }
        public class PayDto
        {
            public string attch { get; set; }
            public string body { get; set; }
            public string goods_tag { get; set; }
            public string nonceStr { get; set; }
            public double overMins { get; set; }
            public string productId { get; set; }
            /// <summary>
            /// Amount in whole currency units; GetPayUrl multiplies it by 100.
            /// </summary>
            public decimal totalFee { get; set; }
        }
        public class QRResultDto
        {
            public bool IsSuccess { get; set; }
            public string outTradeNo { get; set; }
            public string short_url { get; set; }
            /// <summary>
            /// Holds the QR code link on success and the error message on failure.
            /// </summary>
            public string url { get; set; }
        }
    }
}
