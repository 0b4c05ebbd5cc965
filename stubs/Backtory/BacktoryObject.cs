// Stand-in for the game's server (Backtory) client SDK: an object of the server (here a user),
// its fields as JSON; ObjectId is its "id" field.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Backtory.Core
{
    public class BacktoryObject
    {
        internal JsonObject Fields;

        internal BacktoryObject(JsonObject fields)
        {
            Fields = fields;
        }

        public string ObjectId
        {
            get { return Get<string>("id"); }
        }

        public T Get<T>(string key)
        {
            return Fields[key].GetValue<T>();
        }

        public object this[string key]
        {
            set { Fields[key] = JsonSerializer.SerializeToNode(value); }
        }
    }
}
