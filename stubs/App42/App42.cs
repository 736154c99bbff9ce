// Stand-in for the App42 cloud SDK (com.shephertz.app42.paas.sdk.csharp): the client classes the
// game calls, working on a store in this process (App42Cloud) that is kept in one file, read at
// start and written on each change. Errors carry App42's codes, computed from the store; each call
// answers its callback at once, on the caller's thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using com.shephertz.app42.paas.sdk.csharp.customcode;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.user;

namespace com.shephertz.app42.paas.sdk.csharp
{
    public interface App42CallBack
    {
        void OnSuccess(object response);
        void OnException(Exception e);
    }

    public class App42Exception : Exception
    {
        readonly int httpErrorCode, appErrorCode;

        public App42Exception(string message, int httpErrorCode, int appErrorCode) : base(message)
        {
            this.httpErrorCode = httpErrorCode;
            this.appErrorCode = appErrorCode;
        }

        public int GetHttpErrorCode() { return httpErrorCode; }

        public int GetAppErrorCode() { return appErrorCode; }
    }

    public static class App42Log
    {
        /// <summary>
        /// The message is discarded here, whereas App42Log.Console in the SDK writes it to the log.
        /// </summary>
        public static void Console(string message) { }
    }

    /// <summary>The cloud's data: users, JSON documents by database and collection.</summary>
    public static class App42Cloud
    {
        /// <summary>The file that keeps the store between starts.</summary>
        static string file;

        /// <summary>Reads the store kept in a folder (an empty one where none is kept yet).</summary>
        public static void Open(string folder)
        {
            users.Clear();
            documents.Clear();
            scores.Clear();
            file = Path.Combine(folder, "app42cloud.json");
            if (!File.Exists(file)) return;
            JsonObject store = JsonNode.Parse(File.ReadAllText(file)).AsObject();
            foreach (var u in store["users"].AsObject())
                users[u.Key] = new Account { password = (string)u.Value["password"], email = (string)u.Value["email"], locked = (bool)u.Value["locked"] };
            foreach (var d in store["documents"].AsObject())
                documents[d.Key] = d.Value.AsArray().Select(x => (JsonObject)x.DeepClone()).ToList();
            foreach (var b in store["scores"].AsObject())
                scores[b.Key] = b.Value.AsObject().ToDictionary(p => p.Key, p => (double)p.Value);
        }

        /// <summary>Writes the store to its file after a change.</summary>
        internal static void Save()
        {
            if (file == null) return;
            JsonObject store = new JsonObject
            {
                ["users"] = new JsonObject(users.Select(u => KeyValuePair.Create(u.Key, (JsonNode)new JsonObject { ["password"] = u.Value.password, ["email"] = u.Value.email, ["locked"] = u.Value.locked }))),
                ["documents"] = new JsonObject(documents.Select(d => KeyValuePair.Create(d.Key, (JsonNode)new JsonArray(d.Value.Select(x => x.DeepClone()).ToArray())))),
                ["scores"] = new JsonObject(scores.Select(b => KeyValuePair.Create(b.Key, (JsonNode)new JsonObject(b.Value.Select(p => KeyValuePair.Create(p.Key, (JsonNode)p.Value)))))),
            };
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, store.ToJsonString());
        }

        internal sealed class Account
        {
            internal string password, email;
            internal bool locked;
        }

        internal static readonly Dictionary<string, Account> users = new Dictionary<string, Account>();
        internal static readonly Dictionary<string, List<JsonObject>> documents = new Dictionary<string, List<JsonObject>>();
        /// <summary>Score boards by game name: each user's best score.</summary>
        internal static readonly Dictionary<string, Dictionary<string, double>> scores = new Dictionary<string, Dictionary<string, double>>();

        internal static Dictionary<string, double> Board(string game)
        {
            Dictionary<string, double> board;
            if (!scores.TryGetValue(game, out board)) scores[game] = board = new Dictionary<string, double>();
            return board;
        }

        /// <summary>A board's users, best first.</summary>
        internal static List<KeyValuePair<string, double>> Ranking(string game)
        {
            return Board(game).OrderByDescending(p => p.Value).ThenBy(p => p.Key, StringComparer.Ordinal).ToList();
        }

        internal static List<JsonObject> Collection(string db, string collection)
        {
            List<JsonObject> docs;
            if (!documents.TryGetValue(db + "/" + collection, out docs)) documents[db + "/" + collection] = docs = new List<JsonObject>();
            return docs;
        }

        internal static JsonObject Find(string db, string collection, string key, string value)
        {
            return Collection(db, collection).FirstOrDefault(d => d[key] != null && d[key].ToString() == value);
        }

        /// <summary>The stored documents of a collection, as JSON texts.</summary>
        public static IList<string> Documents(string db, string collection)
        {
            return Collection(db, collection).Select(d => d.ToJsonString()).ToList();
        }

        internal static void Answer(App42CallBack callBack, Func<object> call)
        {
            object response;
            try
            {
                response = call();
            }
            catch (App42Exception e)
            {
                callBack.OnException(e);
                return;
            }
            callBack.OnSuccess(response);
        }
    }

    public class ServiceAPI
    {
        /// <summary>
        /// Both keys are ignored here, while the SDK uses them to sign each request it sends to the
        /// cloud.
        /// </summary>
        public ServiceAPI(string apiKey, string secretKey) { }

        public UserService BuildUserService() { return new UserService(); }

        public StorageService BuildStorageService() { return new StorageService(); }

        public CustomCodeService BuildCustomCodeService() { return new CustomCodeService(); }

        public game.ScoreBoardService BuildScoreBoardService() { return new game.ScoreBoardService(); }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.user
{
    public class User
    {
        public class Profile
        {
            public string GetFirstName() { return ""; }
            public string GetLastName() { return ""; }
            public string GetSex() { return ""; }
        }

        readonly string userName, email, sessionId;
        readonly bool locked;

        internal User(string userName, string email, bool locked)
        {
            this.userName = userName;
            this.email = email;
            this.locked = locked;
            sessionId = Guid.NewGuid().ToString("N");
        }

        public string GetUserName() { return userName; }
        public string GetEmail() { return email; }
        public string GetSessionId() { return sessionId; }
        public bool IsAccountLocked() { return locked; }
        public Profile GetProfile() { return new Profile(); }
        public override string ToString() { return "User " + userName; }
    }

    public class UserService
    {
        public void CreateUser(string userName, string password, string email, App42CallBack callBack)
        {
            App42Cloud.Answer(callBack, () =>
            {
                if (App42Cloud.users.ContainsKey(userName))
                    throw new App42Exception("The request parameters are invalid. User '" + userName + "' already exists.", 400, 2001);
                App42Cloud.users[userName] = new App42Cloud.Account { password = password, email = email };
                App42Cloud.Save();
                return new User(userName, email, false);
            });
        }

        public void Authenticate(string userName, string password, App42CallBack callBack)
        {
            App42Cloud.Answer(callBack, () =>
            {
                App42Cloud.Account account;
                if (!App42Cloud.users.TryGetValue(userName, out account))
                    throw new App42Exception("UserName/Password did not match. Authentication Failed.", 404, 2002);
                if (account.password != password)
                    throw new App42Exception("UserName/Password did not match. Authentication Failed.", 404, 2002);
                return new User(userName, account.email, account.locked);
            });
        }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
    public class Storage
    {
        public class JSONDocument
        {
            readonly string json;

            internal JSONDocument(string json) { this.json = json; }

            public string GetJsonDoc() { return json; }
        }

        readonly IList<JSONDocument> docs;

        internal Storage(IEnumerable<JsonObject> found) { docs = found.Select(d => new JSONDocument(d.ToJsonString())).ToList(); }

        public IList<JSONDocument> GetJsonDocList() { return docs; }

        public override string ToString() { return string.Join(",", docs.Select(d => d.GetJsonDoc())); }
    }

    public class StorageService
    {
        public void InsertJSONDocument(string dbName, string collectionName, string json, App42CallBack callBack)
        {
            App42Cloud.Answer(callBack, () =>
            {
                JsonObject doc = JsonNode.Parse(json).AsObject();
                App42Cloud.Collection(dbName, collectionName).Add(doc);
                App42Cloud.Save();
                return new Storage(new[] { doc });
            });
        }

        public void FindDocumentByKeyValue(string dbName, string collectionName, string key, string value, App42CallBack callBack)
        {
            App42Cloud.Answer(callBack, () =>
            {
                // Only the first matching document is returned here, whereas the SDK's result
                // lists every document whose key has that value.
                JsonObject doc = App42Cloud.Find(dbName, collectionName, key, value);
                if (doc == null) throw new App42Exception("No document found for " + key + "=" + value, 404, 2601);
                return new Storage(new[] { doc });
            });
        }

        public void UpdateDocumentByKeyValue(string dbName, string collectionName, string key, string value, string newJson, App42CallBack callBack)
        {
            App42Cloud.Answer(callBack, () =>
            {
                List<JsonObject> docs = App42Cloud.Collection(dbName, collectionName);
                int at = docs.IndexOf(App42Cloud.Find(dbName, collectionName, key, value));
                if (at < 0) throw new App42Exception("No document found for " + key + "=" + value, 404, 2601);
                docs[at] = JsonNode.Parse(newJson).AsObject();
                App42Cloud.Save();
                return new Storage(new[] { docs[at] });
            });
        }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.customcode
{
    /// <summary>Runs the game's server functions (the custom code deployed on the cloud).</summary>
    public class CustomCodeService
    {
        public void RunJavaCode(string name, SimpleJSON.JSONClass jsonBody, App42CallBack callBack)
        {
            // Runs GameServer in this process instead of sending the request to custom code
            // deployed on the cloud.
            App42Cloud.Answer(callBack, () => GameServer.Run(name, JsonNode.Parse(jsonBody.ToString()).AsObject()));
        }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.game
{
    public class ScoreBoardService
    {
        /// <summary>Keeps a user's score on a game's board (the best one counts).</summary>
        public void SaveUserScore(string gameName, string userName, double score, App42CallBack callBack)
        {
            App42Cloud.Answer(callBack, () =>
            {
                Dictionary<string, double> board = App42Cloud.Board(gameName);
                double best;
                // Only each user's best score is kept here, while App42 records every saved score
                // as a separate entry.
                if (!board.TryGetValue(userName, out best) || score > best) board[userName] = score;
                App42Cloud.Save();
                return new Game(gameName, new List<Game.Score> { new Game.Score(userName, score, 0) });
            });
        }

        /// <summary>A user's best score and rank on a game's board.</summary>
        public void GetUserRanking(string gameName, string userName, App42CallBack callBack)
        {
            App42Cloud.Answer(callBack, () =>
            {
                List<KeyValuePair<string, double>> ranking = App42Cloud.Ranking(gameName);
                int at = ranking.FindIndex(p => p.Key == userName);
                if (at < 0) throw new App42Exception("No score for " + userName + " in " + gameName, 404, 3002);
                return new Game(gameName, new List<Game.Score> { new Game.Score(userName, ranking[at].Value, at + 1) });
            });
        }

        /// <summary>The best users of a game's board, best first.</summary>
        public void GetTopNRankers(string gameName, int max, App42CallBack callBack)
        {
            App42Cloud.Answer(callBack, () =>
            {
                List<KeyValuePair<string, double>> ranking = App42Cloud.Ranking(gameName);
                return new Game(gameName, ranking.Take(max).Select((p, i) => new Game.Score(p.Key, p.Value, i + 1)).ToList());
            });
        }
    }
}
