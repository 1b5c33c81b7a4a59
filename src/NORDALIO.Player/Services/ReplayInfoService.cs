/*
 * Reads and records whether a game was playing, so a session can be resumed. Check decides from
 * the bound ReplayInfoOptions, while SavePlayingReport and StopPlay publish SetConfigDto events
 * whose names follow the nordalio2 replay path those options are bound from.
 */
using Microsoft.Extensions.Options;
using System;
using Volo.Abp.EventBus.Local;
using NORDALIO.General.Share;

namespace NORDALIO.Player.Services
{
    public class ReplayInfoService
    {
        private readonly IOptionsMonitor<ReplayInfoOptions> op;
        private readonly ILocalEventBus bus;

        public ReplayInfoService(IOptionsMonitor<ReplayInfoOptions> op, ILocalEventBus bus)
        {
            this.op = op;
            this.bus = bus;
        }

        public QH.UI.UIRPC_Client.GameLoadDto playingDto;
        public NormalModels.PlayReport playingReport;
        internal bool LastIsPlay;

        internal void Check()
        {
            var options = this.op.CurrentValue;

            if (!(options.Time.HasValue))
            {
                this.LastIsPlay = false; return;
            }

            // Saved state expires after one day: a Time of 10:00 yesterday is still used at 09:00
            // today but not at 10:00.
            if ((options.Time.Value.AddDays(1)) <= DateTime.Now)
            {
                this.LastIsPlay = false; return;
            }

            LastIsPlay = options.IsPlaying;

            // When not playing, playingDto and playingReport keep whatever they held before.
            if (this.LastIsPlay)
            {
                this.playingDto = options.Dto;
                this.playingReport = options.Report;
            }
        }

        /// <summary>
        /// Requires playingDto to be set. Each PublishAsync passes false so the event is not
        /// deferred to unit-of-work completion, and Wait blocks until it is handled, one event
        /// after another. Time is stamped with the current time, which later starts Check's one-day
        /// window.
        /// </summary>
        internal void SavePlayingReport()
        {
            bus.PublishAsync(
                       new SetConfigDto() { Name = "nordalio2.replay.report", Value = this.playingReport }
                       , false).Wait();
            bus.PublishAsync(
                    new SetConfigDto() { Name = "nordalio2.replay.dto.GameCode", Value = this.playingDto.GameCode }
                    , false).Wait();
            bus.PublishAsync(
                    new SetConfigDto() { Name = "nordalio2.replay.dto.Name", Value = this.playingDto.Name }
                    , false).Wait();
            bus.PublishAsync(
                    new SetConfigDto() { Name = "nordalio2.replay.IsPlaying", Value = true }
                    , false).Wait();
            bus.PublishAsync(
                    new SetConfigDto() { Name = "nordalio2.replay.Time", Value = DateTime.Now }
                    , false).Wait();
        }

        /// <summary>
        /// Only IsPlaying is cleared; the saved report, dto fields and Time are left as they are.
        /// </summary>
        internal void StopPlay()
        {
            bus.PublishAsync(
                     new SetConfigDto() { Name = "nordalio2.replay.IsPlaying", Value = false }
                     , false).Wait();
        }
    }
}
