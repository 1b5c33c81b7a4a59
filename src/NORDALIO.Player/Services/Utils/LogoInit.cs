/*
 * Applies logo settings read from the database to the UI: visibility comes from one flag, and a
 * custom image from the Picture\LOGO folder is used when another flag is set.
 */
using System;
using System.Linq;

using NORDALIO.General.Domain;
using NORDALIO.Player.Services.Database;

namespace NORDALIO.Player.Services.Utils
{
    public class LogoInit
    {
        private DBHelper db;
        private IUI_Client_Logo uiClient;

        public LogoInit(DBHelper db, IUI_Client_Logo uiClient)
        {
            this.db = db;
            this.uiClient = uiClient;
        }

        internal void Init()
        {
            bool hide = db.GetVal<bool>("隐藏LOGO");

            this.uiClient.ShowLogo(!hide);

            var customerLogo = db.GetVal<bool>("定制LOGO");

            if (customerLogo)
            {
                var path = GetLogo();

                this.uiClient.SetLogo(path);
            }
        }

        /// <summary>
        /// Creates the folder if it is missing and returns the first .jpg, .png or .bmp file in the
        /// order FileExt.GetFileEx lists them, or an empty string, which Init passes to SetLogo as
        /// it is.
        /// </summary>
        static public string GetLogo()
        {
            var dir = System.IO.Path.Combine(System.Environment.CurrentDirectory + "\\Picture", "LOGO");

            if (!System.IO.Directory.Exists(dir))
            {
                System.IO.Directory.CreateDirectory(dir);
            }

            var file = FileExt.GetFileEx(dir, new[] { ".jpg", ".png", ".bmp" });
            if (file.Length == 0)
            {
                return string.Empty;
            }
            return file.First();
        }
    }
}
