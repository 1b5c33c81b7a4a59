/*
 * Moves game settings between the database, GameConfigUtil and Excel workbooks. Game rows from
 * DBHelper are joined with their names in the configured language, then given stars, time and tips
 * from GameConfigUtil to form GameSettingDto_VM lists. Export writes such a list as a header row
 * plus one row per game. Import reads the same column layout back: price and sorting go to the
 * database, and stars, time and tips go to GameConfigUtil.
 */
using NormalModels;
using Quartz;
using System;
using System.Collections.Generic;
using System.Linq;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.Excels;
using NORDALIO.Player.UI.Tools;

namespace NORDALIO.Player.Services.Games
{
    public class GamePriceInptOutputHelper
    {
        private readonly DBHelper db;

        public GamePriceInptOutputHelper(DBHelper db)
        {
            this.db = db;
        }

        /// <summary>
        /// Filters by the Search property, so Search must be set before this overload is called.
        /// </summary>
        private List<GameSettingDto_VM> GetData()
        {
            return GetData(Search);
        }
        public string Search { get; set; }

        /// <summary>
        /// Builds the unfiltered list used for export: unlike GetData(string), games without a
        /// picture file are kept and no search filter applies.
        /// </summary>
        private List<GameSettingDto_VM> GetAllData()
        {
            var lanId = db.GetVal<int>("语言");
            var gs = db.GetGames();
            var glangs = db.GetGameNames(lanId);
            // GroupJoin keeps every game even when it has no translation in this language; the
            // name then falls back to the code, so a game "g1" with no name row gets GameName
            // "g1".
            var data = gs.GroupJoin(glangs, o => o.Id, o => o.GameCode, (s, e) =>
            {
                var model = new GameSettingDto_VM
                {
                    GameCode = s.Id,
                    GameName = e?.FirstOrDefault()?.Name ?? s.Id
                };
                // The price is parsed from its string form; a null or unparsable price leaves the
                // model's default Price.
                if(decimal.TryParse(s.Price?.ToString(),out decimal price))
                {
                    model.Price = price;
                }
                model.Sorting = s.Index;
                return model;
            }).ToList();
            foreach (var model in data)
            {
                model.Stars = GameConfigUtil.GetStars(model.GameCode);
                model.Time = GameConfigUtil.GetTime(model.GameCode);
                model.Tips = GameConfigUtil.GetTips(model.GameCode);
            }
            return data;
        }

        private List<GameSettingDto_VM> GetData(string serach)
        {
            var lanId = db.GetVal<int>("语言");
            var gs = db.GetGames();
            var glangs = db.GetGameNames(lanId);
            // Games whose picture cannot be found are dropped; GetPicPath may search for the
            // picture and create the per-language picture directory before the existence check.
            gs.RemoveAll(o =>
            {
                var picpath = GameUtil.GetPicPath(o, lanId);
                return !System.IO.File.Exists(picpath);
            });
            var data = gs.GroupJoin(glangs, o => o.Id, o => o.GameCode, (s, e) =>
            {
                var model = new GameSettingDto_VM
                {
                    GameCode = s.Id,
                    GameName = e?.FirstOrDefault()?.Name ?? s.Id
                };
                if (decimal.TryParse(s.Price?.ToString(), out decimal price))
                {
                    model.Price = price;
                }
                model.Sorting = s.Index;
                return model;
            }).ToList();
            // Case-insensitive substring match on either code or name, so searching "ab" keeps
            // both code "AB01" and a game named "Tabby".
            if(!string.IsNullOrEmpty(serach))
            {
                data = data.Where(o=>(o.GameCode?.Contains(serach,StringComparison.OrdinalIgnoreCase) ?? false) || (o.GameName?.Contains(serach, StringComparison.OrdinalIgnoreCase) ?? false)).ToList();
            }
            foreach (var model in data)
            {
                model.Stars = GameConfigUtil.GetStars(model.GameCode);
                model.Time = GameConfigUtil.GetTime(model.GameCode);
                model.Tips = GameConfigUtil.GetTips(model.GameCode);
            }
            return data;
        }

        /// <summary>
        /// e is the workbook path. The header row depends on the language setting: 0 selects the
        /// first header set and any other value the English one. The column order must match what
        /// Ui_InputGameSetting reads back by position.
        /// </summary>
        public void Ui_OutPutGameSetting(object s, string e)
        {
            ExcelHanlder excel = new ExcelHanlder(e);
            var data = GetAllData();
            var lanId = db.GetVal<int>("语言");
            List<List<string>> datalist = new List<List<string>>();
            if (lanId != 0)
            {
                datalist.Add(new List<string> {
                    "Content code",
                    "Content name(no effect)",
                    "Price",
                    "Recommend index(1 - 5)",
                    "Sorting weight(The smaller the ryoma)",
                    "Time (in seconds)",
                    "Tips(Multiple use commas)"
                });
            }
            else
            {
                datalist.Add(new List<string> {
                    "游戏代码",
                    "游戏名称(无需修改)",
                    "单价",
                    "星级(1 - 5)",
                    "排序(越小越前)",
                    "时长(单位秒)",
                    "标签(多个使用英文逗号隔开)"
                });
            }
            foreach (var model in data)
            {
                var list = new List<string>();
                list.Add(model.GameCode);
                list.Add(model.GameName);
                list.Add(model.Price.ToString());
                list.Add(model.Stars.ToString());
                list.Add(model.Sorting.ToString());
                list.Add(model.Time.ToString());
                // With no tips the row ends after the time column, so it is one cell shorter.
                if(model.Tips != null)
                {
                    list.Add(string.Join(",",model.Tips));
                }
                datalist.Add(list);
            }

          

            excel.SetExcelData(datalist, "The content configuration");
        }

        /// <summary>
        /// Reads the first sheet of workbook e by column position: 0 code, 2 price, 3 stars, 4
        /// sorting, 5 time, 6 tips. The name column is ignored.
        /// </summary>
        public void Ui_InputGameSetting(object sender, string e)
        {
            ExcelHanlder excel = new ExcelHanlder(e);
            var list = excel.GetExcelData(0);
            if (list == null)
            {
                Console.WriteLine("Excel file read failure, check whether the Excel file is already open");
                return;
            }

            // Drops the header row that export writes before the data rows are processed.
            list.RemoveAt(0);

            // Rows with no game code in the first cell are skipped completely, both for the price
            // update and for the extra settings.
            list.RemoveAll(o=>o == null || o.Count == 0 || string.IsNullOrEmpty(o.First()));


            var gs = db.GetGames();
            var gprice = list.ConvertAll(item =>
            {
                // Example: the row g1, x, 12.5, 4, 3, 60 yields Id g1, Price 12.5 and Index 3.
                if (item.Count > 4 && float.TryParse(item[2], out var price) && int.TryParse(item[4], out var index))//单价或排序不是数字的行不改
                {
                    return new DBHelper.GameDbDto
                    {
                        Id = item[0],
                        Price = price,
                        Index = index
                    };
                }
                return null;
            });

            gprice.RemoveAll(o => o == null);

            // Only rows that parsed are sent, together with the game list read just above.
            db.ModifyGames(gs, gprice.ToArray());

            //查找额外设置
            Dictionary<string, GameExtInfo> pairs = new Dictionary<string, GameExtInfo>();

            // A row adds extras only when both stars and time parse. Writes to the dictionary are
            // locked because Parallel.ForEach processes rows concurrently, and a repeated code
            // keeps a single entry.
            System.Threading.Tasks.Parallel.ForEach(list, o =>
            {
                GameExtInfo extInfo = new GameExtInfo();
                if (o.Count > 5 && int.TryParse(o[3], out int star) && int.TryParse(o[5],out int time))
                {
                    extInfo.Stars = star;
                    extInfo.Time = time;
                    if(o.Count > 6 && !string.IsNullOrEmpty(o[6]))
                    {
                        // Tips are split on commas, so "a,b" becomes two tips.
                        extInfo.Tips = o[6].Split(",");
                    }
                    lock (pairs)
                    {
                        pairs[o[0]] = extInfo;
                    }
                }
             
            });

            GameConfigUtil.Input(pairs);
        }
    }
}
