/*
 * Resolves a game's effective price, display name and picture path. Both price overloads follow
 * one rule: a positive per-game price overrides a fallback price read from a database setting.
 */
using Dapper;
using NormalModels;
using System.Collections.Generic;
using System.Linq;
using NORDALIO.Player.Services.Database;

namespace NORDALIO.Player.Services.Games
{
    class GameUtil
    {
        public static decimal GetPrice(float? gamePrice, decimal price)
        {
            // Example: gamePrice 12.5 gives 12.5m through its string form; null, 0 or a negative
            // value returns price unchanged.
            if (gamePrice.HasValue && gamePrice.Value > 0)
            {
                return decimal.Parse(gamePrice.Value.ToString());
            }
            else
            {
                return price;
            }
        }

        public static decimal GetPrice(DBHelper db, string gamecode)
        {
            // An empty or null code returns zero without touching the database.
            if (string.IsNullOrEmpty(gamecode))
            {
                return decimal.Zero;
            }
            Game gobj = null;
            db.Handler(s =>
            {
                // If no row matches, gobj stays null and the fallback setting price is returned.
                var glist = s.Query<Game>("select * from game where Id=@Id", new { Id = gamecode })?.ToList();
                if (glist != null && glist.Any())
                {
                    gobj = glist.First();
                }
            });

            var price = db.GetVal<decimal>("游戏单价");
            return GetPrice(gobj?.Price, price);
        }

        public static string GetName(string code, List<GameTranslation> gs)
        {
            // A missing translation or a null list yields the code itself as the name.
            var model = gs?.FirstOrDefault(o=>o.GameCode == code);
            if (model == null)
            {
                model = new GameTranslation();
                model.Name = code;
            }
            return model.Name;
        }

        public static string GetPicPath(Game d, int lanId)
        {
            var picpath = d.PicPath;

            // A stored path that exists is used as is. Otherwise the search runs in a directory
            // chosen only by whether lanId is 0, and that directory is created first.
            if (System.IO.File.Exists(picpath))
            {
                return picpath;
            }
            var lanpic = lanId == 0 ? 0 : 1;
            var datadir = $@"D:\Config\NORDALIO\Pictures\{lanpic}";

            System.IO.Directory.CreateDirectory(datadir);
            picpath = VRHelper.SearchPic(d, datadir, picpath, false);
            return picpath;
        }
    }
}
