using Dapper;
using NORDALIO.Player.Services.Database;

namespace NORDALIO.Player.Services.Lan;

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using NormalModels;
using Volo.Abp.Modularity;

public class LanChangeEvent
{
}

public class LanModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddSingleton<LanInit>();
    }
}
public class LanInit
{
    private readonly DBHelper db;
    List<Language> lanNames;
    public LanInit(DBHelper db)
    {
        this.db = db;
    }


    public string GetTrans(string v)
    {
        var index = GetCurrentLan();
        var name= db.GetLan(v, index);
        if (name==null)
        {
            db.InsertLan(v, v,index);
            return v;
        }
        return name.Translation;
    }
    static readonly string[] defaultLans = new string[] { "中文", "English", "French", "русский язык",
        "w języku polskim", "Deutsch",
        "Espanol" };
    public string[] GetLanNames()
    {
        return lanNames.OrderBy(o => o.Id).Select(o => o.ShowName).ToArray();
    }

    public int GetCurrentLan()=> db.GetVal<int>("语言");



    internal void Init()
    {
        int lan = GetCurrentLan();
        var ls = db.GetLans(lan);

        lanNames= db.GetLanNames();
        //保证语言顺序
        if (lanNames.Count==0)
        {
            for (int i = 0; i < 7; i++)
            {
                var name= lanNames.FirstOrDefault(o => o.Id == i);
                if (name==null)
                {
                    lanNames.Add(new Language() { Id = i, ShowName=defaultLans[i] });
                    db.SaveLanName(i, defaultLans[i]);
                }
            }           
        }
        
        SetLan(ls);
    }
    private void SetLan(List<NameTranslation> ls)
    {
        if (ls != null)
        {
#if WINDOWS
            var defaultTransDictionaryList = Application.Current.Resources.MergedDictionaries
                .Where(o => o.Source.ToString().Contains("DefaultTrans.xaml")).ToList();
            var defaultTransDictionary = defaultTransDictionaryList
                .First();
            defaultTransDictionaryList.ForEach(o => Application.Current.Resources.MergedDictionaries.Remove(o));
       

            foreach (var item in ls)
            {
                defaultTransDictionary[item.Name] = item.Translation;
            }
            Application.Current.Resources.MergedDictionaries.Add(defaultTransDictionary);
#endif
        }
    }

    internal void ChangeLan(int lan)
    {
        db.SetVal<string>("语言", lan.ToString());
        var ls = db.GetLans(lan);
        SetLan(ls);
    }

    public void ChangeLan(string lan)
    {
        var index= lanNames.FindIndex(o=>o.ShowName==lan);
        ChangeLan(lanNames[index].Id);
    }
}
