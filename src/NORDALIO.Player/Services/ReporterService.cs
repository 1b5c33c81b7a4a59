/*
 * Records play sessions in the database. Begin stamps and inserts a report and keeps it as
 * Current, Running periodically writes the elapsed time, and End writes the final duration under
 * the same Id.
 */
using System;

using NORDALIO.Player.Services.Database;

namespace NORDALIO.Player.Services
{
    public class ReporterService
    {
        public ReporterService(DBHelper db, Volo.Abp.ObjectMapping.IObjectMapper mapper)
        {
            this.db = db;
            this.mapper = mapper;
        }
        public NormalModels.PlayReport Current { get; set; }

        public void End()
        {
            if (Current != null)
            {
                if (Current.CreatedTime.HasValue)
                {
                    this.End(DateTime.Now - Current.CreatedTime.Value);
                }
            }
        }

        /// <summary>
        /// Assumes Begin has set Current; the given span is stored against Current.Id.
        /// </summary>
        public void End(TimeSpan now)
        {
            db.UpdateReport(Current.Id, now);
        }

        internal void Begin(NormalModels.PlayReport arg)
        {
            arg.CreatedTime = DateTime.Now;

            Current = arg;

            Current.Id = (int)db.InsertReport(mapper.Map<NormalModels.PlayReport, DBHelper.PRDto>(arg));
        }

        DateTime lastTime = DateTime.MinValue;
        private readonly DBHelper db;
        private readonly Volo.Abp.ObjectMapping.IObjectMapper mapper;

        /// <summary>
        /// Writes at most once every 10 seconds. lastTime starts at MinValue, so the first call
        /// always writes: calls at 0 s, 4 s and 11 s write at 0 s and 11 s.
        /// </summary>
        internal void Running(TimeSpan now)
        {

            if ((DateTime.Now - lastTime) > TimeSpan.FromSeconds(10))
            {
                this.lastTime = DateTime.Now;
                this.End(now);
            }
        }
    }
}
