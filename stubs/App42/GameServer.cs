// Stand-in for the game's server: the custom code functions deployed on the App42 cloud
// ("AppVersionCheck", "UpdateDocumentByKeyValue"), working on the in-memory store. Each answers
// as the game's callbacks parse it: "status":"1", and for an update the user's document.
using System.Text.Json.Nodes;

namespace com.shephertz.app42.paas.sdk.csharp.customcode
{
    public static class GameServer
    {
        /// <summary>The app version the server expects.</summary>
        public static string AppVersion = "1.0";

        /// <summary>The field of a user document that names its user.</summary>
        public const string UserKey = "userName";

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
                        JsonObject reply = (JsonObject)user.DeepClone();
                        reply["status"] = "1";
                        return reply.ToJsonString();
                    }
                default:
                    throw new App42Exception("Custom code '" + name + "' is not deployed.", 404, 1401);
            }
        }
    }
}
