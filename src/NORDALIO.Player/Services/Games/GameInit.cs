/*
 * Builds the game list the player shows: games come from DBHelper, any whose picture file for the
 * stored "语言" value is missing are dropped, and the rest become GameLoadDto records with
 * translated names, category labels, favorite flags, play counts and price text. Init fills
 * AllDtos and the Index-sorted Games list, while GetCategoryGames narrows to one category and a
 * search string and stores the result in CurrentDtos. GetCurrentDto and GetCurrentDtos choose
 * between those two arrays from CurrentCategoryIndex and CurrentSearchStr, so Init must run before
 * category 0 is read. SetFavorite writes membership of category 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static NORDALIO.Player.QH.UI.UIRPC_Client;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.Options;

namespace NORDALIO.Player.Services.Games
{
    public class GameInit
    {
        /// <summary>
        /// ClassIndex of the favorites category: CreatDto reads it for the Favorite flag and both
        /// SetFavorite overloads write it, while indexes 2 to 5 become the Types labels.
        /// </summary>
        private const int FAVORIT_INDEX = 1;
        private readonly DBHelper db;
        private readonly ILogger<GameInit> log;
        private readonly IOptionsMonitor<DebugConfig> op;

        /// <summary>
        /// Read through CurrentValue on every check, so a reloaded TraceGameFinder setting affects
        /// the next log call.
        /// </summary>
        private bool Trace => this.op.CurrentValue.TraceGameFinder;

        public GameInit(DBHelper db, ILogger<GameInit> log, IOptionsMonitor<DebugConfig> op)
        {
            this.db = db;
            this.log = log;
            this.op = op;
        }

        /// <summary>
        /// Assigned only by Init; until then it is null and any category 0 lookup without a search
        /// string throws.
        /// </summary>
        public GameLoadDto[] AllDtos { get; private set; }
        public int CurrentCategoryIndex { get; internal set; }
        /// <summary>
        /// Holds the last category or search result, written by GetCategoryGames and by the search
        /// branch of GetCurrentDtos.
        /// </summary>
        public GameLoadDto[] CurrentDtos { get; private set; }
        public int CurrentIndex { get; set; }
        public string CurrentSearchStr { get; set; }
        public List<NormalModels.Game> Games { get; private set; }

        /// <summary>
        /// Reloads every game from the database on each call, so Games and AllDtos are left as they
        /// are and only CurrentDtos is replaced.
        /// </summary>
        public GameLoadDto[] GetCategoryGames(int category, string search = "")
        {
            List<NormalModels.Game> all = this.db.GetGames();
            if (this.Trace) log.LogInformation($"Games Init {all.Count}");
            // ConfirmGame returns true for a missing picture, and for each kept game it stores
            // PicPath, which CreatDto copies into Img.
            all.RemoveAll(ConfirmGame);
            if (this.Trace) log.LogInformation($"Games Pics {all.Count}");

            var classes = this.db.GetCategoryData(category);

            // A game stays only if its first row for this category has IsBelong set; a game with
            // no row is dropped.
            all.RemoveAll(o =>
            {
                var current = classes.FirstOrDefault(c => c.GameCode == o.Id);
                return current == null || !current.IsBelong;
            });

            var lan = this.db.GetVal<int>("语言");
            var names = this.db.GetGameNames(lan);

            var dtos = CreatDto(all, names);

            var result = this.CurrentDtos = Search(dtos, search);

            return result;
        }

        public string GetPicPath(NormalModels.Game d)
        {
            // The path depends on the current language value, so a language change can change
            // which games pass ConfirmGame.
            return GameUtil.GetPicPath(d, this.db.GetVal<int>("语言"));
        }

        public GameLoadDto GetCurrentDto()
        {
            return GetCurrentDto(this.CurrentIndex, this.CurrentCategoryIndex);
        }

        /// <summary>
        /// Without a search string, category 0 reads AllDtos and other categories read CurrentDtos;
        /// with one, CurrentDtos is always used because GetCurrentDtos stores category 0 search
        /// results there as well. An index at or past the length returns null, while a negative
        /// index throws.
        /// </summary>
        internal GameLoadDto GetCurrentDto(int index, int category)
        {
            if (string.IsNullOrEmpty(this.CurrentSearchStr))
            {
                if (category == 0) { if (this.AllDtos.Length > index) return this.AllDtos[index]; return null; }
                else
                    if (this.CurrentDtos.Length > index) return this.CurrentDtos[index]; return null;
            }
            else
            {
                if (this.CurrentDtos.Length > index) return this.CurrentDtos[index]; return null;
            }
        }

        internal GameLoadDto[] GetCurrentDtos()
        {
            // Category 0 without search returns the AllDtos array itself; with search it filters
            // AllDtos and caches the result, and any other category is rebuilt from the database
            // on every call.
            if (this.CurrentCategoryIndex == 0)
                {if (string.IsNullOrEmpty(this.CurrentSearchStr))
                {
                    return this.AllDtos; 
                }
                else
                {
                    return this.CurrentDtos = Search(this.AllDtos, this.CurrentSearchStr);
                }
            }
            return GetCategoryGames(this.CurrentCategoryIndex, this.CurrentSearchStr); 
        }

        /// <summary>
        /// Games is sorted by Index, but the DTOs are built from the unsorted list, so AllDtos
        /// keeps the database order.
        /// </summary>
        public GameLoadDto[] Init()
        {
            List<NormalModels.Game> all = this.db.GetGames();
            if (this.Trace) log.LogInformation($"Games Init {all.Count}");
            all.RemoveAll(ConfirmGame);
            if (this.Trace) log.LogInformation($"Games Pics {all.Count}");
            this.Games = all.OrderBy(o => o.Index).ToList();
            var lan = this.db.GetVal<int>("语言");
            var names = this.db.GetGameNames(lan);

            var dtos = this.AllDtos = CreatDto(all, names);
            return dtos;
        }

        /// <summary>
        /// Trims the term and keeps DTOs whose GameCode or Name contains it, ignoring case; for
        /// example "  ab " matches code "XAB1".
        /// </summary>
        internal GameLoadDto[] Search(GameLoadDto[] dtos, string v)
        {
            // The whitespace check comes before Trim, so an all-space term counts as no search and
            // the same array is returned.
            if (string.IsNullOrWhiteSpace(v)) return dtos; v = v.Trim();
            return dtos.Where(o => o.GameCode.Contains(v, StringComparison.OrdinalIgnoreCase) || o.Name.Contains(v, StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        private bool ConfirmGame(NormalModels.Game o)
        {
            var path = GetPicPath(o);
            if (!File.Exists(path))
            {
                if (this.Trace) log.LogInformation("Game [{0}] images [{1}] not found", o.Id, path);
                return true;
            }
            o.PicPath = path;
            if (this.Trace) log.LogInformation("Game ({0}) detection by", o.Id);
            return false;
        }

        public GameLoadDto[] CreatDto(List<NormalModels.Game>  gs, List<NormalModels.GameTranslation>  ts)
        {
            #region 变量

            var cs = this.db.GetCategoryData();
            var f_class = cs.Where(o => o.ClassIndex == FAVORIT_INDEX);
            var gameCodes = gs.Select(o => o.Id);
            // Starts every game at zero so games without reports still get an entry; duplicate
            // game ids would make this constructor throw.
            var pair = new Dictionary<string, int>(gameCodes.Select(o => new KeyValuePair<string, int>(o, 0)));
            var reports = this.db.GetReports();
            // Reports with zero PlayTime are not counted, so Recommend is the number of plays with
            // a nonzero time.
            reports.RemoveAll(o => o.PlayTime == 0);
            foreach (var item in gameCodes)
            {
                pair[item] = reports.Count(t => t.GameCode == item);
            }

            var maxcount = pair.Values.Any() ? pair.Values.Max() : 0;
            var mincount = pair.Values.Any() ? pair.Values.Min() : 0;
            var types = new Dictionary<string, string>();
            var typelists = new Dictionary<string, List<string>>();
            var lan = this.db.GetVal<int>("语言");
            var class_strs = new string[5];
            for (int i = 2; i < 6; i++)
            {
                // Tab labels for categories 2 to 5 go into slots 0 to 3; a missing translation
                // falls back to the key itself.
                class_strs[i - 2] = this.db.GetLan($"分页{i}", lan)?.Translation ?? $"分页{i}";
            }
            var exClasses = cs.Where(o => o.IsBelong);
            foreach (var item in gameCodes)
            {
                var list = new List<string>();
                for (int i = 2; i < 6; i++)
                {
                    if (exClasses.Any(o=>o.GameCode == item && o.ClassIndex == i))
                    {
                        list.Add(class_strs[i - 2]);
                    }
                }
                // A game in tabs 2 and 4 gets "label2,label4", and a game in no tab gets an empty
                // string.
                types[item] = string.Join(",", list);
                typelists[item] = list;
            }
            var price = this.db.GetVal<decimal>("游戏单价");
            var rate = this.db.GetVal<decimal>("一个币多少钱");
            // A zero or negative coin rate is replaced by 1 and saved, so later reads get 1.
            if (rate <= 0)
            {
                rate = 1;
                this.db.SetVal("一个币多少钱", rate);
            }
            var unit = this.db.GetVal("金钱单位");
            // An empty currency unit is replaced by "元" and saved.
            if (string.IsNullOrEmpty(unit))
            {
                unit = "元";
                this.db.SetVal("金钱单位", unit);
            }

            #endregion


            // GroupJoin keeps games with no translation: the group is empty, so Name and Info fall
            // back to the game id, and only the first translation is used. The Select runs at
            // ToArray, calling the GameConfigUtil helpers once per game.
            var result = gs.GroupJoin(ts, o => o.Id, o => o.GameCode, (t, s) => new { t, s }).Select(o => new GameLoadDto
            {
                GameCode = o.t.Id,
                Name = string.IsNullOrEmpty(o.s?.FirstOrDefault()?.Name) ? o.t.Id : o.s.First().Name,
                Star = GameConfigUtil.GetStars(o.t.Id),
                Info = o.s?.FirstOrDefault()?.Introduce ?? o.t.Id,
                Img = o.t.PicPath,
                Favorite = f_class.Any(k=> k.IsBelong && k.GameCode == o.t.Id),
                Recommend = pair?[o.t.Id] ?? 0,
                Types = types[o.t.Id],
                Tips = GameConfigUtil.GetTips(o.t.Id),
                PriceStr = GetPriceStr(o.t.Price, price, rate, unit),
                Price = GetPrice(o.t.Price, price),
                GamePrice = decimal.Parse(o.t.Price.GetValueOrDefault().ToString()),
                Index = o.t.Index,
                Duration = GameConfigUtil.GetTime(o.t.Id),
                GameTime = GameConfigUtil.GetTimeStr(o.t.Id),
            });

            return result.ToArray();
        }

        /// <summary>
        /// Uses the game's own price when it is set and above zero, otherwise the stored default;
        /// going through the float's text turns 0.1f into 0.1m rather than its binary expansion.
        /// </summary>
        public decimal GetPrice(float? gamePrice, decimal price)
        {
            if (gamePrice != null && gamePrice.Value > 0)
            {
                return decimal.Parse(gamePrice.Value.ToString());
            }
            return price;
        }


        /// <summary>
        /// Returns the chosen price with the unit, for example 5 and "元" give "5 元".
        /// </summary>
        public string GetPriceStr(float? gamePrice, decimal price, decimal rate,string unit)
        {
            var total = GetPrice(gamePrice, price);
            if (rate <= 0) rate = 1;
            var coins = Math.Ceiling(total / rate);
            return $"{total} {unit}";
        }

        private int CalRecommend(string id, Dictionary<string, int> cp, int maxCount, int minCount)
        {
            maxCount = Math.Max(1, maxCount);
            var count = 0;
            cp.TryGetValue(id, out count);
            var recommend = Math.Round((count - minCount) / ((double)maxCount - minCount) * 4 + 1);
            return (int)recommend;
        }

        /// <summary>
        /// Changes the stored row only when its flag differs, and inserts a row even when favorite
        /// is false; cached DTOs keep their old Favorite value until CreatDto runs again.
        /// </summary>
        public void SetFavorite(string gamecode, bool favorite)
        {
            var item = db.GetCategoryData(FAVORIT_INDEX).FirstOrDefault(o => o.GameCode == gamecode);

            if (item != null)
            {
                if (item.IsBelong != favorite)
                {
                    db.UpdateCategoryData(item.Id, favorite);
                }
            }
            else
            {
                db.InsertCategory(new DBHelper.CategoryDto() { IsBelong = favorite, GameCode = gamecode, ClassIndex = FAVORIT_INDEX });
            }
        }

        /// <summary>
        /// Acts on GetCurrentDto, so an out-of-range CurrentIndex yields null and throws here; the
        /// DTO's Favorite flag is updated in memory so the list reflects it without a rebuild.
        /// </summary>
        public void SetFavorite(bool favorite)
        {
            var game = GetCurrentDto();
            var item = db.GetCategoryData(FAVORIT_INDEX).FirstOrDefault(o=>o.GameCode == game.GameCode);

            if (item != null)
            {
                if (item.IsBelong != favorite)
                {
                    game.Favorite = favorite;
                    db.UpdateCategoryData(item.Id, favorite);
                }
            }
            else
            {
                game.Favorite = favorite;
                db.InsertCategory(new DBHelper.CategoryDto() { IsBelong = favorite, GameCode = game.GameCode, ClassIndex = FAVORIT_INDEX });
            }
        }

        /// <summary>
        /// Init reads the language from the database, so the new value must already be saved;
        /// CurrentDtos is rebuilt only if a category list was built before.
        /// </summary>
        internal void ChangedLan(int lan)
        {
            this.Init();
            if (this.CurrentDtos != null)
            {
                this.CurrentDtos = GetCategoryGames(this.CurrentCategoryIndex, this.CurrentSearchStr);
            }
        }
    }
}
