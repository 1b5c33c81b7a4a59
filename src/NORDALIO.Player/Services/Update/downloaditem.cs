/*
 * Count and total pairs, one for files and one for download, grouped together in downloadpro.
 */
namespace NORDALIO.Player.Services.Update
{
    public class downloaditem
    {
        public long count { get; set; }

        public long total { get; set; }
    }

    public class downloadpro
    {
        public downloaditem files { get; set; }
        public downloaditem download { get; set; }
    }
}
