/*
 * Builds playback commands and sends them to connected machines through Host. PlaySync and Prepare
 * package the current game code with the stored play time, and Prepare also adds the language id,
 * all read from DBHelper. Both address machines by 1-based numbers derived from list positions.
 * Stop sends a stop command through host.Send with no recipient list.
 */
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player.Services.Database;
using Microsoft.Extensions.Logging;
using NormalModels;

namespace NORDALIO.Player.Services.GameHandlers
{
    public class PlayInfo
    {
        public string? Id { get; set; }
        public double PlayTime { get; set; }
        public int ServoPlayIndex { get; set; }
    }

    /// <summary>
    /// Adds the language id to PlayInfo; the copy constructor copies the three base fields.
    /// </summary>
    public class PlayInfo2 : PlayInfo
    {
        public PlayInfo2()
        {
        }

        public PlayInfo2(PlayInfo playInfo)
        {
            PlayTime = playInfo.PlayTime;
            ServoPlayIndex = playInfo.ServoPlayIndex;
            Id = playInfo.Id;
        }

        public int LanguageId { get; set; }
    }

    public class GAMERPC
    {
        private readonly Host host;
        private readonly DBHelper db;
        private readonly ILogger<GAMERPC> log;

        public GAMERPC(Host host, DBHelper db, ILogger<GAMERPC> log)
        {
            this.host = host;
            this.db = db;
            this.log = log;
        }
        public void PlaySync(string gameCode, List<int> currentPlayPeople)
        {
            PlayInfo d = new PlayInfo
            {
                Id = gameCode,
                PlayTime = db.GetVal<double>("播放时间")
            };
            // Zero-based indexes become 1-based machine numbers, so [0, 2] sends to machines 1 and
            // 3.
            var sends = currentPlayPeople.Select(o => o + 1).ToArray();
            host.SendAll(new BaseEventArg<EAppCmd>(EAppCmd.Synchronousplayback, d), sends);    
        }

        internal void Prepare(List<bool> selecteds, string currentGameCode)
        {
            PlayInfo2 d = new PlayInfo2
            {
                Id = currentGameCode,
                PlayTime = db.GetVal<double>("播放时间"),
                LanguageId = db.GetVal<int>("语言")
            };
            log.LogInformation($"Send information from machine");
            // Only selected positions are kept: [true, false, true] maps to 1, -1, 3, and
            // filtering out the -1 leaves machines 1 and 3.
            var sends = selecteds.Select((o, i) => o ? i + 1 : -1).Where(o => o > 0).ToArray();
            host.SendAll(new BaseEventArg<EAppCmd>(EAppCmd.Playafilm, d), sends);
        }
        internal void Stop()
        {
            var dto = new BaseEventArg<EAppCmd>(EAppCmd.Stopplaying);
            host.Send(dto);
        }
    }
}
