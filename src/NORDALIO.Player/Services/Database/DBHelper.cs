using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using Dapper;
using Dapper.Contrib.Extensions;
using NormalModels;

namespace NORDALIO.Player.Services.Database
{
    /// <summary>
    /// 本地数据库 (SQLite): 游戏, 分类, 翻译, 语言, 播放记录, 设置(MainInfo)
    /// </summary>
    public class DBHelper
    {
        public const string DefaultPath = @"D:\Config\NORDALIO\nordalio.db";

        const string Schema = @"
create table if not exists game (Id text primary key, GameOpenWay integer, GameType integer, HeadType integer, GameWindowClassName text,
  GameWindowHandleType integer, GameWindowName text, StartKey text, GamePath text, ProcessName text, PicPath text, CheckStartTime integer,
  PlayActType integer, Price real, GameOpenTime integer, IsUsed integer, ""Index"" integer, ActingDelay integer, ActionFile3Ax text,
  ActionFile6Ax text, PlayKeyStr text, U3dGameSettingID integer, GameHandleDelayTime integer, GameSpecialHandle integer);
create table if not exists GameClass (Id integer primary key autoincrement, GameCode text, ClassIndex integer, IsBelong integer);
create table if not exists GameTranslation (Id integer primary key autoincrement, GameCode text, Name text, Introduce text, ThisLanID integer);
create table if not exists NameTranslation (Id integer primary key autoincrement, ThisLanID integer, Name text, Translation text);
create table if not exists Language (Id integer primary key, ShowName text);
create table if not exists PlayReport (Id integer primary key autoincrement, CreatedTime datetime, UnitPrice real, Totle real, GameCode text,
  ActualPeople integer, PlayPeople integer, PayType integer, CostCoin integer, PlayTime integer, GameName text);
create table if not exists MainInfo (Id integer primary key autoincrement, Name text unique, Val text);
insert or ignore into MainInfo (Name, Val) values ('使用微信支付', coalesce((select Val from MainInfo where Name='使用SSL'), 'False'));";
        // 使用微信支付: 以前存在 使用SSL 里 (与邮件的 SSL 同键); 没有这一项的旧库第一次启动时沿用 使用SSL 的值, 新库为 False

        private readonly string connStr;
        private readonly object locker = new object();

        /// <param name="path">数据库文件, null 为 <see cref="DefaultPath"/></param>
        public DBHelper(string path)
        {
            path ??= DefaultPath;
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            connStr = $"Data Source={path}";
            Handler(c => c.Execute(Schema));
        }

        public void Handler(Action<IDbConnection> action)
        {
            lock (locker)
            {
                using var c = new SQLiteConnection(connStr);
                c.Open();
                action(c);
            }
        }

        private T Query<T>(Func<IDbConnection, T> f)
        {
            T r = default;
            Handler(c => r = f(c));
            return r;
        }

        #region 设置

        public string GetVal(string name) => Query(c => c.QueryFirstOrDefault<string>("select Val from MainInfo where Name=@name", new { name }));

        public T GetVal<T>(string name)
        {
            var s = GetVal(name);
            if (string.IsNullOrEmpty(s)) return default;
            return (T)Convert.ChangeType(s, typeof(T), CultureInfo.InvariantCulture);
        }

        public void SetVal<T>(string name, T val)
        {
            var s = Convert.ToString(val, CultureInfo.InvariantCulture);
            Handler(c => c.Execute("insert into MainInfo (Name, Val) values (@name, @s) on conflict(Name) do update set Val=@s", new { name, s }));
        }

        #endregion

        #region 游戏

        public List<Game> GetGames() => Query(c => c.Query<Game>("select * from game").ToList());

        public List<GameTranslation> GetGameNames(int lan) => Query(c => c.Query<GameTranslation>("select * from GameTranslation where ThisLanID=@lan", new { lan }).ToList());

        public void UpdatePrice(string gameCode, float price) => Handler(c => c.Execute("update game set Price=@price where Id=@gameCode", new { gameCode, price }));

        public void UpdateSorting(string gameCode, int index) => Handler(c => c.Execute(@"update game set ""Index""=@index where Id=@gameCode", new { gameCode, index }));

        /// <summary>
        /// 批量修改已有游戏的单价和排序
        /// </summary>
        public void ModifyGames(List<Game> games, GameDbDto[] dtos)
        {
            var items = dtos.Where(o => games.Any(g => g.Id == o.Id)).ToList();
            Handler(c =>
            {
                using var t = c.BeginTransaction();
                c.Execute(@"update game set Price=@Price, ""Index""=@Index where Id=@Id", items, t);
                t.Commit();
            });
        }

        public List<CategoryDto> GetCategoryData() => Query(c => c.Query<CategoryDto>("select * from GameClass order by Id").ToList());

        public List<CategoryDto> GetCategoryData(int classIndex) => Query(c => c.Query<CategoryDto>("select * from GameClass where ClassIndex=@classIndex order by Id", new { classIndex }).ToList());

        public void UpdateCategoryData(int id, bool isBelong) => Handler(c => c.Execute("update GameClass set IsBelong=@isBelong where Id=@id", new { id, isBelong }));

        public void InsertCategory(CategoryDto dto) => Handler(c => c.Insert(dto));

        #endregion

        #region 播放记录

        public List<PlayReport> GetReports() => Query(c => c.Query<PlayReport>("select * from PlayReport order by Id").ToList());

        public long InsertReport(PRDto dto) => Query(c => c.Insert(dto));

        public void UpdateReport(int id, TimeSpan time) => Handler(c => c.Execute("update PlayReport set PlayTime=@t where Id=@id", new { id, t = (int)time.TotalSeconds }));

        #endregion

        #region 语言

        public NameTranslation GetLan(string name, int lan) => Query(c => c.QueryFirstOrDefault<NameTranslation>("select * from NameTranslation where Name=@name and ThisLanID=@lan", new { name, lan }));

        public void InsertLan(string name, string translation, int lan) => Handler(c => c.Insert(new NTDto { Name = name, Translation = translation, ThisLanID = lan }));

        public List<NameTranslation> GetLans(int lan) => Query(c => c.Query<NameTranslation>("select * from NameTranslation where ThisLanID=@lan", new { lan }).ToList());

        public List<Language> GetLanNames() => Query(c => c.Query<Language>("select * from Language order by Id").ToList());

        public void SaveLanName(int id, string showName) => Handler(c => c.Execute("insert into Language (Id, ShowName) values (@id, @showName) on conflict(Id) do update set ShowName=@showName", new { id, showName }));

        /// <summary>
        /// 删除该语言的全部词条翻译
        /// </summary>
        public void DelLan(int lan) => Handler(c => c.Execute("delete from NameTranslation where ThisLanID=@lan", new { lan }));

        #endregion

        [Table("GameClass")]
        public class CategoryDto
        {
            public int Id { get; set; }
            public string GameCode { get; set; }
            public int ClassIndex { get; set; }
            public bool IsBelong { get; set; }
        }

        public class GameDbDto
        {
            public string Id { get; set; }
            public float Price { get; set; }
            public int Index { get; set; }
        }

        [Table("NameTranslation")]
        public class NTDto
        {
            public string Name { get; set; }
            public string Translation { get; set; }
            public int ThisLanID { get; set; }
        }

        [Table("PlayReport")]
        public class PRDto
        {
            public int Id { get; set; }
            public DateTime? CreatedTime { get; set; }
            public float UnitPrice { get; set; }
            public float Totle { get; set; }
            public string GameCode { get; set; }
            public int ActualPeople { get; set; }
            public int PlayPeople { get; set; }
            public EPayType PayType { get; set; }
            public int CostCoin { get; set; }
            public int PlayTime { get; set; }
            public string GameName { get; set; }
        }
    }
}
