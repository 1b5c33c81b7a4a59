/*
 * An AutoMapper profile that converts between RPC data types and the player's own DTOs: game
 * listings, play reports, payment selections and email requests. Payment modes do not map by name,
 * so two private switch methods translate them in each direction, and the profile's lambdas call
 * them when a map runs.
 */
using AutoMapper;
using NormalModels;
using System;
using System.Linq;
using NORDALIO.General.Domain;
using static NORDALIO.Player.QH.UI.UIRPC_Client;
using NORDALIO.Player.Services.EMail;
using NORDALIO.Player.Services.PayMent;
using NORDALIO.Player._U3D;
using NORDALIO.RPC;

namespace NORDALIO.Player.Services.Mappers
{
    public class NoUIMapper:Profile
    {

        public NoUIMapper()
        {
            // Both PlayCount and EyeCount are filled from Recommend. In the play report map that
            // follows, a null CreatedTime becomes DateTime.MinValue before ToNormalString formats
            // it. Players takes ActualPeople when it is above zero and PlayPeople otherwise, so
            // ActualPeople 0 with PlayPeople 3 gives 3.
            CreateMap<GameLoadDto, NETDATA_GameInfo>()
                .ForMember(o => o.GameCode, op => op.MapFrom(o => o.GameCode))
                .ForMember(o => o.Duration, op => op.MapFrom(o => o.Duration))
                .ForMember(o => o.ImageURL, op => op.MapFrom(o => o.Img))
                .ForMember(o => o.GameName, op => op.MapFrom(o => o.Name))
                .ForMember(o => o.Desc, op => op.MapFrom(o => o.Info))
                .ForMember(o => o.StarLevel, op => op.MapFrom(o => o.Star))
                .ForMember(o => o.PlayCount, op => op.MapFrom(o => o.Recommend))
                .ForMember(o => o.EyeCount, op => op.MapFrom(o => o.Recommend))
                .ForMember(o => o.Price, op => op.MapFrom(o => o.Price))
                .ForMember(o => o.IsCollected, op => op.MapFrom(o => o.Favorite))
                .ForMember(o => o.Sort, op => op.MapFrom(o => o.Index))
                ;

            //后台上传的游戏游玩报告转换
            CreateMap<PlayReport, NETDATA_Statistics>()
                .ForMember(o => o.StartTime, op => op.MapFrom(o => (o.CreatedTime ?? DateTime.MinValue).ToNormalString()))
                .ForMember(o => o.Name, op => op.MapFrom(o => o.GameCode))
                .ForMember(o => o.Duration, op => op.MapFrom(o => o.PlayTime))
                .ForMember(o => o.UnitPrice, op => op.MapFrom(o => o.UnitPrice))
                .ForMember(o => o.TotalPrice, op => op.MapFrom(o => o.Totle))
                .ForMember(o => o.Players, op => op.MapFrom(o => o.ActualPeople > 0 ? o.ActualPeople : o.PlayPeople));
            // Type comes from PayTypeAdapter, so any pay mode other than the three known ones
            // becomes 普通.
            CreateMap<NETDATA_PaySelectedInfo, PayClickEvent>()
                .ForMember(o => o.Type, op => op.MapFrom(o => PayTypeAdapter(o.PayMode)));


            // An identity map, which lets the mapper copy one SelectInfo into another instance.
            CreateMap<SelectInfo, SelectInfo>();
            // SendEmailType is carried as the integer value of its enum.
            CreateMap<NETDATA_EmailInfo, EmailSendDto>().ForMember(
                o => o.SendEmailType,op=>op.MapFrom(o => (int)o.SendEmailType));


            //支付Dto转换
            CreateMap<SelectInfo, NETDATA_PayInfo>()
                .ForMember(o => o.PayMode, op => op.MapFrom(o => PayTypeAdapter2(o.PayType)));

        }

        /// <summary>
        /// Maps 刷卡 to 刷卡支付, 硬币 to 投币支付 and 微信 to 扫码支付. Any other type, including 普通, becomes NULL,
        /// so 普通 and NULL translate into each other through the two adapters.
        /// </summary>
        NORDALIO.RPC.NETENUM_PAY_MODE PayTypeAdapter2(EPayType payMode)
        {
            switch (payMode)
            {
                case EPayType.刷卡:
                    return RPC.NETENUM_PAY_MODE.刷卡支付;
                case EPayType.硬币:
                    return RPC.NETENUM_PAY_MODE.投币支付;
                case EPayType.微信:
                    return RPC.NETENUM_PAY_MODE.扫码支付;
                default:
                    return RPC.NETENUM_PAY_MODE.NULL;
            }
        }
        /// <summary>
        /// The reverse of PayTypeAdapter2 for the three known modes; NULL and any other mode give
        /// 普通.
        /// </summary>
        EPayType PayTypeAdapter(RPC.NETENUM_PAY_MODE payMode)
        {
            switch (payMode)
            {
                case RPC.NETENUM_PAY_MODE.刷卡支付:
                    return EPayType.刷卡;
                case RPC.NETENUM_PAY_MODE.投币支付:
                    return EPayType.硬币;
                case RPC.NETENUM_PAY_MODE.扫码支付:
                    return EPayType.微信;
                default:
                    return EPayType.普通;
            }

        }
    }
}
