// Stand-in for the game's server (Backtory) and its client SDK. The server runs in-process: its
// store is a JSON file (setting BACKTORY_STORE, default backtory-server.json in the persistent
// folder) holding the lowest app version it accepts and the users (id, name, level, xp,
// lastCharacterUsed, coin), made on first use from users.json, a few registered players. Calls
// answer at once; when the store's folder doesn't exist every call fails with a connection error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using Backtory.Core.Exceptions;
using UnityEngine;

namespace Backtory.Core
{
    public static class BacktoryClient
    {
        static string StorePath
        {
            get
            {
                string path = System.Environment.GetEnvironmentVariable("BACKTORY_STORE");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Application.persistentDataPath, "backtory-server.json");
                return Path.GetFullPath(path);
            }
        }

        static JsonObject Open()
        {
            if (!Directory.Exists(Path.GetDirectoryName(StorePath)))
                throw new BacktoryException("Connection error: can't reach the server");
            if (!File.Exists(StorePath))
            {
                JsonObject store = new JsonObject();
                store["lowestVersion"] = "1.0";
                store["users"] = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "users.json")));
                Write(store);
            }
            return JsonNode.Parse(File.ReadAllText(StorePath)).AsObject();
        }

        static void Write(JsonObject store)
        {
            File.WriteAllText(StorePath, store.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>
        /// Finds the user with the id the client keeps, or makes a new one (with that id, or a new
        /// id when the client has none).
        /// </summary>
        public static BacktoryObject LoginAsGuest(string id)
        {
            JsonObject store = Open();
            JsonArray users = store["users"].AsArray();
            foreach (JsonNode user in users)
            {
                if ((string)user["id"] == id)
                    return new BacktoryObject(user.DeepClone().AsObject());
            }
            JsonObject newUser = new JsonObject();
            newUser["id"] = string.IsNullOrEmpty(id) ? Guid.NewGuid().ToString("N").Substring(0, 24) : id;
            newUser["name"] = "none";
            newUser["level"] = 1;
            newUser["xp"] = 0;
            newUser["lastCharacterUsed"] = 0;
            newUser["coin"] = 0;
            users.Add(newUser);
            Write(store);
            return new BacktoryObject(newUser.DeepClone().AsObject());
        }

        public static void Save(BacktoryObject user)
        {
            JsonObject store = Open();
            JsonArray users = store["users"].AsArray();
            for (int i = 0; i < users.Count; i++)
            {
                if ((string)users[i]["id"] == user.ObjectId)
                    users[i] = user.Fields.DeepClone();
            }
            Write(store);
        }

        public static IList<BacktoryObject> FindOtherUsers(string id)
        {
            List<BacktoryObject> result = new List<BacktoryObject>();
            foreach (JsonNode user in Open()["users"].AsArray())
            {
                if ((string)user["id"] != id)
                    result.Add(new BacktoryObject(user.DeepClone().AsObject()));
            }
            return result;
        }

        public static DateTime GetServerTime()
        {
            Open();
            return DateTime.Now;
        }

        /// <summary>
        /// The app status: the lowest app version the server accepts.
        /// </summary>
        public static string GetLowestVersion()
        {
            return (string)Open()["lowestVersion"];
        }
    }
}
