// Stand-in for the game's server: the custom code functions deployed on the App42 cloud
// ("AppVersionCheck", "UpdateDocumentByKeyValue", and the ranking boards "AllRank", "NationRank",
// "ContryRank"), working on the cloud's store. Each answers as the game's callbacks parse it:
// "status":"1", for an update the user's document, for a board its rows.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace com.shephertz.app42.paas.sdk.csharp.customcode
{
    public static class GameServer
    {
        /// <summary>The app version the server expects.</summary>
        public static string AppVersion = "1.0";

        /// <summary>The field of a user document that names its user.</summary>
        public const string UserKey = "userName";

        /// <summary>The boards that the score boards hold: "world" by user, "nation" by nation and
        /// "country_" + nation by user.</summary>
        public const string WORLD = "world", NATION = "nation", COUNTRY = "country_";

        /// <summary>A ranking board as the game caches it: CNT, then nick{i}, Lan{i} and score{i}
        /// (all strings), best first; the nicks and nations come from the users' documents.</summary>
        static string RankBoard(string name, JsonObject body)
        {
            string game = name == "AllRank" ? WORLD : name == "NationRank" ? NATION : COUNTRY + body["Lan"];
            List<KeyValuePair<string, double>> ranking = App42Cloud.Ranking(game).Take(50).ToList();
            JsonObject board = new JsonObject { ["CNT"] = ranking.Count.ToString() };
            for (int i = 0; i < ranking.Count; i++)
            {
                JsonObject user = name == "NationRank" ? null : App42Cloud.Find(body["dbName"].ToString(), body["collection"].ToString(), UserKey, ranking[i].Key);
                board["nick" + i] = user == null || user["userNick"] == null ? ranking[i].Key : user["userNick"].ToString();
                board["Lan" + i] = name == "NationRank" ? ranking[i].Key : user == null || user["userLan"] == null ? "" : user["userLan"].ToString();
                board["score" + i] = ranking[i].Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            return board.ToJsonString();
        }

        internal static string Run(string name, JsonObject body)
        {
            switch (name)
            {
                case "AppVersionCheck":
                    {
                        string client = body["version"] == null ? "" : body["version"].ToString();
                        JsonObject reply = new JsonObject { ["status"] = "1", ["version"] = AppVersion, ["isNewVersion"] = client == AppVersion ? "0" : "1" };
                        return reply.ToJsonString();
                    }
                case "UpdateDocumentByKeyValue":
                    {
                        JsonObject user = JsonNode.Parse(body["user"].ToString()).AsObject();
                        var docs = App42Cloud.Collection(body["dbName"].ToString(), body["collection"].ToString());
                        int at = docs.IndexOf(App42Cloud.Find(body["dbName"].ToString(), body["collection"].ToString(), UserKey, user[UserKey].ToString()));
                        if (at < 0) docs.Add(user);
                        else docs[at] = user;
                        App42Cloud.Save();
                        JsonObject reply = (JsonObject)user.DeepClone();
                        reply["status"] = "1";
                        return reply.ToJsonString();
                    }
                case "AllRank":
                case "NationRank":
                case "ContryRank":
                    return RankBoard(name, body);
                default:
                    throw new App42Exception("Custom code '" + name + "' is not deployed.", 404, 1401);
            }
        }
    }
}
