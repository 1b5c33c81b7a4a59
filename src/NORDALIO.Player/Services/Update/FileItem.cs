/*
 * Describes one file as serialised with Newtonsoft.Json; localPath is left out of the output when
 * null.
 */
using Newtonsoft.Json;

namespace NORDALIO.Player.Services.Update
{
    public class FileItem
    {
        public string relativePath { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string localPath { get; set; }

        public string diskPath { get; set; }

        public string md5 { get; set; }
    }
}
