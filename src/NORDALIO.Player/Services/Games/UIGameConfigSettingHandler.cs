/*
 * Connects the content-settings tab of the UI to the database and the game config store. Init
 * subscribes handlers to UIRPC_Server events, and each handler either writes a clamped value or
 * rebuilds the visible list. GetData joins games with their localized names, drops games without a
 * picture, filters by search text and adds stars, time and tips. ShowData then sorts and pages
 * that list into UIRPC_Client. Import and export go through ExcelHanlder using the same column
 * order, and Page and Search keep their values between calls.
 */
using local = NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.QH.UI;
using System.Windows;
using NORDALIO.Player.UI.Tools;
using System;
using System.Collections.Generic;

namespace NORDALIO.Player.Services.Games;
 
internal class UIGameConfigSettingHandler
{
    private readonly UIRPC_Server ui;
    private readonly DBHelper db;
    private readonly UIRPC_Client uiClient;
    /// <summary>
    /// Ten rows are shown per page.
    /// </summary>
    const int PAGE_COUNT = 10;
    public UIGameConfigSettingHandler(UIRPC_Server ui, DBHelper db, UIRPC_Client uiClient)
    {
        this.ui = ui;
        this.db = db;
        this.uiClient = uiClient;
    }

    private void Ui_GameSettingSearch(object sender, UIRPC_Server.SearchDto e)
    {
        // The trimmed text is stored in Search so that later paging keeps filtering by it.
        Search = e.Search.Trim();
        ShowData();
    }

    /// <summary>
    /// No handler runs until this has been called once.
    /// </summary>
    internal void Init()
    {
        ui.TabChanged += (s, e) =>
        {
            if (e == ETabName.ContentSetting)
            {
                ShowData();
            }
        };
        ui.GameSettingSearch += Ui_GameSettingSearch;
        ui.GameSettingFirstPage += (s, e) =>
        {
            Page = 0;
            ShowData();
        };
        ui.GameSettingLastPage += (s, e) =>
        {
            // MaxPage comes from the last ShowData; with no items this sets Page to -1, which
            // ShowData clamps back to 0.
            Page = MaxPage - 1;
            ShowData();
        };
        ui.GameSettingNextPage += (s, e) =>
        {
            // Next is capped at the last page index, so it stays put on the last page.
            Page = Math.Min(MaxPage - 1, Page + 1);
            ShowData();
        };
        ui.GameSettingPrevPage += (s, e) =>
        {
            Page = Math.Max(0, Page - 1);
            ShowData();
        };
        ui.ChangeGameSettingPrice += (s, e) =>
        {
            var value = Math.Max(0, e.Value);
            db.UpdatePrice(e.GameCode, float.Parse(value.ToString()));
        };
        ui.ChangeGameSettingSorting += (s, e) =>
        {
            var value = Math.Max(0, e.Value);
            db.UpdateSorting(e.GameCode, value);
        };
        ui.ChangeGameSettingStars += (s, e) =>
        {
            // Stars are clamped to 1..5, so 7 is stored as 5 and 0 as 1.
            var value = Math.Max(1, e.Value);
            value = Math.Min(5, value);
            GameConfigUtil.SetStars(e.GameCode, value);
        };
        ui.ChangeGameSettingTime += (s, e) =>
        {
            var value = Math.Max(0, e.Value);
            GameConfigUtil.SetTime(e.GameCode, value);
        };
        ui.InputGameSetting += Ui_InputGameSetting;
        ui.OutPutGameSetting += Ui_OutPutGameSetting;
    }

    /// <summary>
    /// Columns are code, name, price, stars, sorting, time and tips, and Ui_InputGameSetting reads
    /// the same indexes back.
    /// </summary>
    private void Ui_OutPutGameSetting(object? s, string e)
    {
        Excels.ExcelHanlder out_ = new Excels.ExcelHanlder(e);
        // An empty search skips the filter, so every game that has a picture is exported
        // regardless of the on-screen search.
        var datas = GetData("");
        List<List<string>> values = new List<List<string>>();
        List<string> title = new List<string>();
        title.Add("Content code");
        title.Add("Content name(no effect)");
        title.Add("Price");
        title.Add("Recommend index(1 - 5)");
        title.Add("Sorting weight(The smaller the ryoma)");
        title.Add("Time (in seconds)");
        title.Add("Tips");
        values.Add(title);
        foreach (var item in datas)
        {
            List<string> str = new List<string>();
            str.Add(item.GameCode);
            str.Add(item.GameName);
            str.Add(item.Price.ToString());
            str.Add(item.Stars.ToString());
            str.Add(item.Sorting.ToString());
            str.Add(item.Time.ToString());
            // The tips cell is added only when tips exist, so such rows have six cells instead of
            // seven.
            if (item.Tips != null)
            {
                str.Add(string.Join(",", item.Tips));
            }
            values.Add(str);
        }
        out_.SetExcelData(values, "The content configuration");
    }

    private void Ui_InputGameSetting(object? sender, string e)
    {
        Excels.ExcelHanlder ex = new Excels.ExcelHanlder(e);
        var values = ex.GetExcelData();
        if (values == null)
        {
            return;
        }
        // Drops the header row written by the export.
        values.RemoveAt(0);
        // Rows that are empty or have no content code in the first column are skipped.
        values.RemoveAll(o => o == null || o.Count == 0 || string.IsNullOrEmpty(o.First()));
        var games = this.db.GetGames();
        // A row needs at least five cells, a numeric price in column 2 and a numeric sorting value
        // in column 4; otherwise it maps to null and that game keeps its database values.
        var data2 = values.ConvertAll(item => item.Count > 4 && float.TryParse(item[2], out var price) && int.TryParse(item[4], out var index) ? new local.DBHelper.GameDbDto
        {
            Id = item[0],

            Price = price,

            Index = index
        } : null);//单价或排序不是数字的行不改

        data2.RemoveAll(o => o == null);
        
        // The current game list is passed along with the parsed changes.
        this.db.ModifyGames(games, data2.ToArray());

        Dictionary<string, GameExtInfo> dict = new Dictionary<string, GameExtInfo>();
        // Stars, time and tips are parsed in parallel, and the lock serializes writes to the
        // shared dictionary; when content codes repeat, whichever row finishes last wins.
        Parallel.ForEach(values, (o)=>
        {
            GameExtInfo info = new GameExtInfo();
            // A row needs at least six cells with numeric stars in column 3 and time in column 5
            // to be recorded at all.
            if (o.Count > 5 && int.TryParse(o[3], out int stars) && int.TryParse(o[5], out int time))
            {
                info.Stars = stars;
                info.Time = time;
                if (o.Count > 6 && !string.IsNullOrEmpty(o[6])) {
                    // Tips are split on commas, reversing the join used on export.
                    info.Tips = o[6].Split(",");
                }
                lock (dict)
                {
                    dict[o[0]] = info;
                }
            }
        });
        GameConfigUtil.Input(dict);

    }

    public int Page { get; set; }
    public int MaxCount { get; private set; }
    public int MaxPage { get; private set; }
    public string? Search { get; set; }

    private void ShowData()
    {
        var dtos = GetData();
        ShowData(dtos);
    }

    private void ShowData(List<GameSettingDto_VM> dtos)
    {
        this.MaxCount = dtos.Count();
        // For example, 23 items give Ceiling(2.3) = 3 pages.
        this.MaxPage = (int)Math.Ceiling(MaxCount / (double)PAGE_COUNT);
        Page = Math.Max(0, Page);
        Page = Math.Min(Page, MaxPage);
        // Rows sort by ascending Sorting, then higher Stars first, before paging; on page 2 with
        // 23 items, 20 rows are skipped and the last 3 are shown.
        dtos = dtos.OrderBy(o => o.Sorting).ThenByDescending(o => o.Stars).Skip(Page * PAGE_COUNT).Take(PAGE_COUNT).ToList();
        uiClient.SetGameSettingDataMax(MaxCount, MaxPage, Page);
        uiClient.SetGameSettingData(dtos);
    }

    private List<GameSettingDto_VM> GetData()
    {
        return GetData(Search);
    }

    private List<GameSettingDto_VM> GetData(string? serach)
    {
        // The language setting chooses both the localized names and the picture path checked
        // below.
        var l = db.GetVal<int>("语言");
        var games = db.GetGames();
        var gameNames = db.GetGameNames(l);
        //移除不存在的
        games.RemoveAll(o => File.Exists(GameUtil.GetPicPath(o, l)) == false);
        // GroupJoin keeps every game even without a name row, and the name falls back to the game
        // id.
        var Datas = games.GroupJoin(gameNames, o => o.Id, o => o.GameCode, (s, e) =>
        {
            var settingDto = new GameSettingDto_VM
            {
                GameCode = s.Id,
                GameName = e?.FirstOrDefault()?.Name ?? s.Id,
            };
            // Price is converted through its string form; a missing or unparsable price leaves the
            // default.
            if (decimal.TryParse(s.Price?.ToString(), out var result))
            {
                settingDto.Price = result;
            }
            settingDto.Sorting = s.Index;
            return settingDto;
        }).ToList();
        if (!string.IsNullOrEmpty(serach))
        {
            // Matching ignores case and applies to either the code or the name.
            Datas = Datas.Where(o => o.GameCode?.Contains(serach, StringComparison.OrdinalIgnoreCase) == true
            || o.GameName?.Contains(Search, StringComparison.OrdinalIgnoreCase) == true).ToList();
        }
        foreach (var item in Datas)
        {
            // Stars, time and tips come from GameConfigUtil rather than from the database rows.
            item.Stars = GameConfigUtil.GetStars(item.GameCode);
            item.Time = GameConfigUtil.GetTime(item.GameCode);
            item.Tips = GameConfigUtil.GetTips(item.GameCode);
        }
        return Datas;
    }
}
