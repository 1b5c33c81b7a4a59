/*
 * Saves configuration changes into one JSON file on disk, handling two local events: one sets a
 * single property inside a named section after checking it against an options type, and the other
 * sets a value at a dot-separated path. Both handlers load the whole file through GetJson, change
 * the parsed tree in memory and write the full tree back as UTF-8. Every event therefore rewrites
 * the entire file. If the file does not exist yet, editing starts from an empty object and the
 * write creates it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EventBus;
using NORDALIO.General.Share;

namespace NORDALIO.General.Application
{
    public class ConfigEventHandler : ILocalEventHandler<ConfigHandlerEventArg>, ILocalEventHandler<SetConfigDto>
    {
        public async Task HandleEventAsync(ConfigHandlerEventArg eventData)
        {
            if (eventData == null) return;
            var dto = eventData.Arg;
            // The property name is matched case-insensitively, so the name "port" finds a property
            // Port. The property's own casing then becomes the key.
            var pi = eventData.OptionType.GetProperties().FirstOrDefault(o => o.Name.Equals(dto.Name, StringComparison.OrdinalIgnoreCase));
            if (pi == null)
            {
                throw new Exception("设置配置 没有这个属性 " + dto.Name);
            }
            // The runtime type of the value must equal the property type exactly, so an int value
            // for a long property is rejected. A null Value throws at GetType before this check
            // can report anything.
            if (!pi.PropertyType.Equals(dto.Value.GetType()))
            {
                throw new Exception("设置配置 类型不对 " + dto.Name);
            }
            var key = pi.Name;

            var optionFilePath = "D:\\Config\\NORDALIO\\app.json";

            var json = GetJson();
            // Creates the section named by eventData.NAME when the file has none yet.
            if (!json.ContainsKey(eventData.NAME))
            {
                json[eventData.NAME] = new JObject();
            }

            // If the section already holds the key under different casing, that existing name is
            // reused, so the write replaces it instead of adding a second key that differs only in
            // case. For example, an existing "port" with property Port stays "port".
            if (((JObject)json[eventData.NAME]).TryGetValue(key, StringComparison.OrdinalIgnoreCase, out var oldValue))
            {
                key = ((JProperty)oldValue.Parent).Name;
            }
            json[eventData.NAME][key] = JToken.FromObject(dto.Value);
            // Serialize JSON to a string and then write string to a file
            string newConfigString = Convert.ToString(json);
            await File.WriteAllTextAsync(optionFilePath, newConfigString, Encoding.UTF8);
        }
        public static JObject GetJson()
        {
            var optionFilePath = "D:\\Config\\NORDALIO\\app.json";
            if (File.Exists(optionFilePath))
            {
                using (StreamReader file = File.OpenText(optionFilePath))
                using (JsonTextReader reader = new JsonTextReader(file))
                {
                    // The parsed root is cast to JObject, so a file whose top level is an array or
                    // a plain value throws here instead of returning an empty object.
                    return (JObject)JToken.ReadFrom(reader);
                }
            }
            return new JObject();
        }

        public async Task HandleEventAsync(SetConfigDto eventData)
        {
            // Splits the name into a path: "Camera.Size.Width" gives three keys, and each level
            // becomes a nested object.
            var keys = eventData.Name.Split('.');
            var optionFilePath = "D:\\Config\\NORDALIO\\app.json";
            var json = GetJson();
            // The patch holds only this one path and is merged into the loaded tree, so sibling
            // keys at every level are kept. If the value is an array, it replaces an existing
            // array at that path instead of being appended to it.
            JObject newJsonObject = new JObject();
            UpdateJsonValueRecursive(newJsonObject, keys, 0, eventData.Value);
            json.Merge(newJsonObject, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
            // Serialize JSON to a string and then write string to a file
            string newConfigString = Convert.ToString(json);
            await File.WriteAllTextAsync(optionFilePath, newConfigString, Encoding.UTF8);
        }
        /// <summary>
        /// Walks the keys from index and assigns the value at the last key. At each intermediate
        /// key it descends into an existing object, or puts a new object there when the key is
        /// missing or holds a non-object. For keys [a, b] and the value 5 on an empty object, the
        /// result is {"a":{"b":5}}.
        /// </summary>
        static void UpdateJsonValueRecursive(JObject jsonObject, string[] keys, int index, object newValue)
        {
            if (index == keys.Length - 1)
            {
                // 最后一个键，直接修改值
                jsonObject[keys[index]] = JToken.FromObject(newValue);
            }
            else
            {
                // 不是最后一个键，递归查找下层对象
                if (jsonObject[keys[index]] is JObject childObject)
                {
                    UpdateJsonValueRecursive(childObject, keys, index + 1, newValue);
                }
                else
                {
                    jsonObject[keys[index]] = new JObject();
                    UpdateJsonValueRecursive((JObject)jsonObject[keys[index]], keys, index + 1, newValue);
                }
            }
        }
    }
}
