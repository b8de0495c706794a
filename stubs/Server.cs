// Stand-in for the maker's server behind App.MyObsaLin.ClientWeb and MyObsaLinClient: each
// account's lists, tools and saved contacts live in one JSON file on this machine (setting
// STANDIN_SERVER, default ~/.standin/server.json). Sign-in is a plain stand-in that lets the form go on.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obsalin
{
    public class AccountList
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class ToolMenu
    {
        public string Menu;
    }

    public class ToolInfo
    {
        public string Code, Category;
        public int ToolSubTypeId;
        public List<ToolMenu> Menus = new List<ToolMenu>();
    }

    public class AccountData
    {
        public List<AccountList> Lists = new List<AccountList>();
        public List<ToolInfo> Tools = new List<ToolInfo>();
        public List<JObject> Contacts = new List<JObject>();
    }

    public class MyObsaLin
    {
        public ClientWeb ClientWeb { get; } = new ClientWeb();
    }

    public class ClientWeb
    {
        /// <summary>Tools already looked up, by account and tool code.</summary>
        private readonly Dictionary<string, ToolInfo> cache = new Dictionary<string, ToolInfo>();

        private static string FilePath => App.Setting("STANDIN_SERVER", "server.json");

        internal static Dictionary<string, AccountData> Load()
            => File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, AccountData>>(File.ReadAllText(FilePath)) : new Dictionary<string, AccountData>();

        internal static void Save(Dictionary<string, AccountData> data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(data, Formatting.Indented));
        }

        internal static AccountData Of(Dictionary<string, AccountData> data, string accountId)
        {
            if (!data.TryGetValue(accountId, out var account)) data[accountId] = account = new AccountData();
            return account;
        }

        public Task<List<AccountList>> GetLists(string accountId) => Task.FromResult(Of(Load(), accountId).Lists);

        /// <summary>Adds a list and answers its id.</summary>
        public Task<string> AddList(string accountId, string name)
        {
            var data = Load();
            var lists = Of(data, accountId).Lists;
            var id = (lists.Select(l => int.TryParse(l.Id, out var n) ? n : 0).DefaultIfEmpty().Max() + 1).ToString();
            lists.Add(new AccountList { Id = id, Name = name });
            Save(data);
            return Task.FromResult(id);
        }

        /// <summary>The account's tool of that code (and category, when one is given); an empty one when it has none.</summary>
        public Task<ToolInfo> GetToolByCategory(string accountId, string toolCode, string category)
        {
            var key = accountId + "/" + toolCode;
            if (!cache.TryGetValue(key, out var tool))
                cache[key] = tool = Of(Load(), accountId).Tools.FirstOrDefault(t => t.Code == toolCode && (category == "" || t.Category == category))
                    ?? new ToolInfo { Code = toolCode };
            return Task.FromResult(tool);
        }

        public Task<List<ToolMenu>> GetToolMenu(string accountId, int toolSubTypeId)
            => Task.FromResult(Of(Load(), accountId).Tools.Where(t => t.ToolSubTypeId == toolSubTypeId).SelectMany(t => t.Menus).ToList());

        public Task ClearCache(string accountId, string toolCode)
        {
            cache.Remove(accountId + "/" + toolCode);
            return Task.CompletedTask;
        }
    }
}

namespace Obsalin.Contact
{
    public static class MyObsaLinClient
    {
        public static Task EnsureAnotherLoginHasRun(Form form) => Task.CompletedTask;

        /// <summary>Saves the session's last customer in that category, replacing an earlier save of the same customer.</summary>
        public static Task InsertOrUpdateContactAsync(Account account, object category, object session)
        {
            var contact = JObject.FromObject(new { Category = category, Session = session });
            var data = ClientWeb.Load();
            var contacts = ClientWeb.Of(data, account.Id).Contacts;
            contacts.RemoveAll(c => JToken.DeepEquals(c["Category"], contact["Category"]) && (string)c["Session"]["LastCustomer"] == (string)contact["Session"]["LastCustomer"]);
            contacts.Add(contact);
            ClientWeb.Save(data);
            return Task.CompletedTask;
        }
    }
}
