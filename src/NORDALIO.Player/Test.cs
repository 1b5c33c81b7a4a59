/*
 * Runs one-off maintenance commands chosen by command-line arguments: exporting and importing the
 * NameTranslation table and the DefaultTrans.xaml resource dictionary as Excel sheets on the
 * desktop, removing duplicate translation rows, deleting a language and setting the two logo
 * flags. Start checks the arguments in a fixed order, and every matching branch ends with
 * Environment.Exit(0), so at most one command runs per launch and the process never goes on to
 * normal startup. When no argument matches, Start returns without changing anything. Database work
 * goes through DBHelper.Handler, which passes each lambda an object s used as a Dapper connection.
 */
using Dapper;
using Dapper.Contrib.Extensions;

using Microsoft.Extensions.Options;

using NormalModels;

using System.Collections;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Windows;

using NORDALIO.Player.QH.UI;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.Excels;
using NORDALIO.Player.Services.Options;

using EventBus = Volo.Abp.EventBus.Local.ILocalEventBus;

namespace NORDALIO.Player
{

    class Test
    {
        private readonly NORDALIO.Player.Services.Database.DBHelper db;
        private readonly IFSMTrigger<NORDALIO.Player.Services.EMainTrigger> fsm;
        private readonly UIRPC_Client uiClient;
        private readonly IOptionsMonitor<TestConfig> op;
        private readonly IOptionsMonitor<DebugConfig> opd;
        private readonly EventBus bus;

        public Test(NORDALIO.Player.Services.Database.DBHelper db, IFSMTrigger<NORDALIO.Player.Services.EMainTrigger> fsm, UIRPC_Client uiClient, IOptionsMonitor<TestConfig> op, IOptionsMonitor<DebugConfig> opd, EventBus bus)
        {
            this.db = db;
            this.fsm = fsm;
            this.uiClient = uiClient;
            this.op = op;
            this.opd = opd;
            this.bus = bus;
        }
        /// <summary>
        /// The order of the checks decides which command wins when several arguments are given,
        /// because the first match exits the process.
        /// </summary>
        internal async Task Start()
        {
            if (ArgHelper.CheckArg("delTrans"))
            {
                db.Handler(s=> { 
                    // Keeps only the lowest id for each (thislanid, name) pair; for example, ids 3
                    // and 7 both holding (0, "Start") leave 3 and delete 7.
                    s.Execute(" delete from nametranslation where id not in(select min(id) from nametranslation group by thislanid,name)");
                });
                Environment.Exit(0);
            }

            if (ArgHelper.CheckArg("OutTrans"))
            {
                // Finds the merged resource dictionary whose Source contains DefaultTrans.xaml;
                // First throws if no such dictionary is loaded.
                var trans = Application.Current.Resources.MergedDictionaries.Where(o => o.Source.ToString().Contains("DefaultTrans.xaml")).ToList().First();
                var list = new List<List<string>>();
                // The header row has an empty cell over the key column, then seven language
                // labels, so column i+1 holds ThisLanID i in the rows built below.
                list.Add(new List<string> { "", "中", "英", "法", "俄", "波", "德", "西" });
                foreach (var tran in trans)
                {
                    var de = (DictionaryEntry)tran;
                    // Resource rows carry only the key and its default text, so they fill just two
                    // columns.
                    list.Add(new List<string> { de.Key?.ToString() ?? "", de.Value?.ToString() ?? "" });
                }
                List<NameTranslation> dbs = new();
                // The lambda replaces dbs with every NameTranslation row.
                db.Handler(s => { dbs = s.Query<NameTranslation>("select * from NameTranslation").ToList(); });
                // Builds one output row per distinct Name from all rows sharing that Name.
                foreach (var nn in dbs.DistinctBy(x => x.Name).ToList())
                {
                    var nns = dbs.Where(o => o.Name == nn.Name).ToList();
                    List<string> ls = new List<string> { nn.Name };
                    // For each ThisLanID 0–6, takes the first matching translation or an empty
                    // cell, giving eight cells per row; e.g. Name "Play" with rows for IDs 0 and 1
                    // yields ["Play", t0, t1, "", "", "", "", ""].
                    for (int i = 0; i < 7; i++)
                    {
                        var tn =nns.Where(o => o.ThisLanID == i);
                        if (tn.Any())
                        {
                            ls.Add(tn.First().Translation);
                        }
                        else
                        {
                            ls.Add("");
                        }
                    }
                    // A database Name equal to a resource key replaces that resource row: the
                    // two-cell row is removed and the full row is appended at the end, so each key
                    // appears once.
                    if (list.Any(o=>o[0]==ls[0])) {
                        var index = list.FindIndex(o => o[0] == ls[0]);
                      list.RemoveAt(index);
                    }
                   
                    
                    list.Add(ls);
                }

                new ExcelHanlder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Translation.xlsx")).SetExcelData(list);
                Environment.Exit(0);
            }
            
            // Same as OutTrans but exports only the resource dictionary, giving the two-column
            // sheet that InputTrans1 reads back.
            if (ArgHelper.CheckArg("OutTrans1"))
            {
                var trans = Application.Current.Resources.MergedDictionaries.Where(o => o.Source.ToString().Contains("DefaultTrans.xaml")).ToList().First();
                var list = new List<List<string>>();
                list.Add(new List<string> { "", "中", "英", "法", "俄", "波", "德", "西" });
                foreach (var tran in trans)
                {
                    var de = (DictionaryEntry)tran;
                    list.Add(new List<string> { de.Key?.ToString() ?? "", de.Value?.ToString() ?? "" });
                }
                new ExcelHanlder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Translation1.xlsx")).SetExcelData(list);
                Environment.Exit(0);
            }

            // Exports only the database rows, one per Name with all seven language columns, in the
            // layout InputTrans2 reads back.
            if (ArgHelper.CheckArg("OutTrans2"))
            {
              
                var list = new List<List<string>>();
                list.Add(new List<string> { "", "中", "英", "法", "俄", "波", "德", "西" });
                List<NameTranslation> dbs = new();
                db.Handler(s => { dbs = s.Query<NameTranslation>("select * from NameTranslation").ToList(); });
                foreach (var nn in dbs.DistinctBy(x => x.Name).ToList())
                {
                    var nns = dbs.Where(o => o.Name == nn.Name).ToList();
                    List<string> ls = new List<string> { nn.Name };
                    for (int i = 0; i < 7; i++)
                    {
                        var tn = nns.Where(o => o.ThisLanID == i);
                        if (tn.Any())
                        {
                            ls.Add(tn.First().Translation);
                        }
                        else
                        {
                            ls.Add("");
                        }
                    }

                    list.Add(ls);
                }
                new ExcelHanlder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Translation2.xlsx")).SetExcelData(list);
                Environment.Exit(0);
            }
            // Imports Translation1.xlsx: column 1 holds language-0 text, which is matched against
            // stored rows to find their Names, and columns 1–7 supply translations for ThisLanID
            // 0–6 of each matched Name.
            if (ArgHelper.CheckArg("InputTrans1"))
            {

                var list =  new ExcelHanlder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Translation1.xlsx")).GetExcelData();
                // Drops the header row written by the export.
                list.RemoveAt(0);
                

                // Rows without language-0 text in column 1 cannot be matched, so they are
                // discarded.
                list.RemoveAll(o => o == null || o.Count == 0 || string.IsNullOrEmpty(o[1]));

                db.Handler(s =>
                {
                    // All lookups below use this snapshot taken before any change, not rows
                    // written during the loop.
                    var dbs = s.Query<NameTranslation>("select * from NameTranslation").ToList();
                    var ts = s.BeginTransaction();
                    foreach (var item in list)
                    {
                        var name = item[1];
                        // Finds every Name whose language-0 translation equals the cell, so a text
                        // shared by several Names updates all of them.
                        var nn = dbs.Where(o => o.ThisLanID == 0 && o.Translation == name);
                        if(nn==null)
                        nn= new List<NameTranslation>() { new NameTranslation()
                            {
                                Name = name
                            } };
                        foreach (var n in nn.ToList())
                        {
                            

                            for (int i = 0; i < 7; i++)
                            {
                                // Short rows are allowed: a column past the row's end is skipped,
                                // as is an empty cell, so blanks never erase stored text.
                                if (item.Count > i + 1)
                                {
                                    var trans = item[i+1];
                                    int lan = i;
                                    if (!string.IsNullOrEmpty(trans))
                                    {
                                        // Inserts when (language, Name) has no row; otherwise
                                        // updates only when the stored text differs, e.g. stored
                                        // "Start" and cell "Start" write nothing.
                                        var nsql = dbs.FirstOrDefault(o => o.ThisLanID == lan && o.Name == n.Name);
                                        if (nsql == null)
                                        {
                                           
                                            
                                            string strSql1 = "insert into NameTranslation (Translation,Name,ThisLanID) values (@Translation,@Name,@ThisLanID)";
                                            s.Execute(strSql1, new { Name = n.Name, Translation = trans,ThisLanID = lan });
                                        }
                                        if (nsql?.Translation != trans && nsql != null)
                                        {
                                            string strSql1 = "update NameTranslation set Translation=@Translation where Id=@Id";
                                            s.Execute(strSql1, new { Id = nsql.Id, Translation = trans });


                                        }
                                    }


                                }

                            }



                        }

                       
                           


                    }

                    // The transaction begun before the loop is committed once, after all rows are
                    // processed.
                    ts.Commit();

                    
                });
                Environment.Exit(0);
            }

            // Imports Translation2.xlsx, where column 0 is the Name itself, so rows map directly
            // onto (Name, ThisLanID) without matching on language-0 text.
            if (ArgHelper.CheckArg("InputTrans2"))
            {

                var list = new ExcelHanlder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Translation2.xlsx")).GetExcelData();
                // A null result from GetExcelData shows an error box and exits before the list is
                // used.
                if (list == null)
                {
                    MessageBox.Show("加载出错");
                    Environment.Exit(0);
                }
                   

                list.RemoveAt(0);


                // Rows with an empty Name cell are discarded.
                list.RemoveAll(o => o == null || o.Count == 0 || string.IsNullOrEmpty(o.First()));

                db.Handler(s =>
                {
                    var dbs = s.Query<NameTranslation>("select * from NameTranslation").ToList();
                    foreach (var item in list)
                    {
                        var name = item[0];
                   

                        for (int i = 0; i < 7; i++)
                        {
                            if (item.Count > i + 1)
                            {
                                var trans = item[i + 1];
                                int lan = i;
                                if (!string.IsNullOrEmpty(trans))
                                {
                                    // Uses the same rule as InputTrans1: insert when the pair is
                                    // absent, update only when the text differs, checked against
                                    // the snapshot read above.
                                    var nsql = dbs.FirstOrDefault(o => o.ThisLanID == lan && o.Name == name);
                                    if (nsql is null)
                                    {

                                        Console.WriteLine($"insert {lan} {name} - {trans}");
                                        // Inserts through Dapper.Contrib's Insert with
                                        // DBHelper.NTDto, unlike the SQL insert in InputTrans1;
                                        // each insert and update is also written to the console.
                                        s.Insert(new DBHelper.NTDto() { Name = name, Translation = trans, ThisLanID = lan });



                                    }
                                    if (nsql?.Translation != trans && nsql != null)
                                    {
                                        Console.WriteLine($"update {lan} {name} - {trans}");
                                        string sql = "update NameTranslation set Translation=@Translation where Id=@Id";
                                        s.Execute(sql, new { Id = nsql.Id, Translation = trans });


                                    }
                                }


                            }

                        }

                    }

                   

                });
                await Task.Delay(5000);
                Environment.Exit(0);
            }
            // The out overload also yields an integer lanId, which is passed to DelLan.
            if (ArgHelper.CheckArg("dellan", out int lanId))
            {
                db.DelLan(lanId);
                Environment.Exit(0);
            }
            // The logo commands set the two flags in each combination: logo1 sets 隐藏LOGO true and
            // 定制LOGO false, logo2 both true, logo3 both false, logo4 only 定制LOGO true.
            if (ArgHelper.CheckArg("logo1")) {
                db.SetVal("定制LOGO", false);
                db.SetVal("隐藏LOGO", true);
                Environment.Exit(0);
            }
            if (ArgHelper.CheckArg("logo2"))
            {
                db.SetVal("定制LOGO", true);
                db.SetVal("隐藏LOGO", true);
                Environment.Exit(0);
            }

            if (ArgHelper.CheckArg("logo3"))
            {

                db.SetVal("隐藏LOGO", false);
                db.SetVal("定制LOGO",false);
                Environment.Exit(0);
            }

            if (ArgHelper.CheckArg("logo4"))
            {
                db.SetVal("隐藏LOGO", false);
                db.SetVal("定制LOGO", true);
                Environment.Exit(0);
            }

        }


    }
    }
