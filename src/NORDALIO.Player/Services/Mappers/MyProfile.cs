/*
 * Declares the AutoMapper mappings that turn game-load and play-report data into display, payment
 * and database objects, and lets a selection object be copied onto another.
 */
using AutoMapper;
using System;
using System.Security.Policy;
using System.Windows;
using Volo.Abp.AutoMapper;
using static NORDALIO.Player.QH.UI.UIRPC_Client;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.PlayReports;
using static NORDALIO.Player.UI.Tools.Setting_DataVM;
using NORDALIO.Player._U3D;
using NORDALIO.UI.QH.MainUI;
using static NORDALIO.Player.Services.Database.DBHelper;

namespace NORDALIO.Player.Services.Mappers
{
    public class MyProfile : Profile
    {
        public MyProfile()
        {
            // HotStr shows Recommend as is below 1000, otherwise divided by 1000 with a K suffix,
            // or by 1000000 with an M suffix from one million up, then adds " Views". Img is left
            // unmapped.
            this.CreateMap<GameLoadDto, GameDto>()
                .Ignore(o => o.Img)
                .ForMember(o => o.HotStr, opts => opts.MapFrom(o => string.Format("{0} Views", o.Recommend < 1000 ? o.Recommend.ToString() : o.Recommend < 1000000 ? string.Format("{0}K", o.Recommend / 1000) : string.Format("{0}M", o.Recommend / 1000000))))
                .ForMember(o => o.Star, opts => opts.MapFrom(o => o.RandomStar()));

            CreateMap<NormalModels.PlayReport, DBHelper.PRDto>();
            CreateMap<NormalModels.PlayReport, PlayReportDto>();
            // Prices and totals get two decimals. PlayTime is read as seconds, so 3725 becomes
            // "01:02:05". People uses ActualPeople when it is above zero and PlayPeople otherwise.
            this.CreateMap<PlayReportDto, ReportDTO_VM>()
                .ForMember(o => o.Name, opts => opts.MapFrom(t => t.GameName))
                .ForMember(o => o.Price, opts => opts.MapFrom(t => t.UnitPrice.ToString("F2")))
                .ForMember(o => o.Duration, opts => opts.MapFrom(t => TimeSpan.FromSeconds(t.PlayTime).ToString()))
                .ForMember(o => o.Time, opts => opts.MapFrom(t => t.CreatedTime.ToString()))
                .ForMember(o => o.Total, opts => opts.MapFrom(t => t.Totle.ToString("F2")))
                .ForMember(o => o.People, opts => opts.MapFrom(t => t.ActualPeople > 0 ? t.ActualPeople : t.PlayPeople))
             ;

            CreateMap<GameLoadDto, PayInfoDto>();

            // A same-type map lets the mapper copy one SelectInfo's members onto another instance.
            CreateMap<SelectInfo, SelectInfo>();
        }
    }
}
