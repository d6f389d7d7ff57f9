// Stand-in for Xamarin's Java bindings: Android.Runtime, Java.Lang, Java.Util.Regex and Org.Json (on System.Text.Json).
using System;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Android.Runtime
{
    public interface IJavaObject { }

    public static class Extensions
    {
        public static T JavaCast<T>(this IJavaObject instance) where T : class, IJavaObject => (T)instance;
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
        public string FullName { get; }
        public bool IsApplication { get; set; }
    }
}

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject
    {
        object value;
        public static implicit operator Object(int value) => new Object { value = value };
        public override string ToString() => value?.ToString() ?? base.ToString();
    }

    public class Class : Object
    {
        /// <summary>
        /// This always throws, whereas Java's Class.newInstance creates an object through the
        /// no-argument constructor.
        /// </summary>
        public Object NewInstance() => throw new Exception("Class has no instance to make");
    }

    public class Throwable : System.Exception
    {
        public Throwable(string message = null) : base(message) { }
        public void PrintStackTrace() => Console.Error.WriteLine(this);
    }

    public class Exception : Throwable
    {
        public Exception(string message = null) : base(message) { }
    }
}

namespace Java.Util.Regex
{
    public class Pattern
    {
        readonly System.Text.RegularExpressions.Regex regex;
        public Pattern(string expression) { regex = new System.Text.RegularExpressions.Regex("^(?:" + expression + ")$"); }
        public Matcher Matcher(string input) => new Matcher(regex, input);
    }

    public class Matcher
    {
        readonly System.Text.RegularExpressions.Regex regex;
        readonly string input;
        internal Matcher(System.Text.RegularExpressions.Regex regex, string input) { this.regex = regex; this.input = input; }
        public bool Matches() => regex.IsMatch(input);
    }
}

namespace Org.Json
{
    public class JSONException : Java.Lang.Exception
    {
        public JSONException(string message) : base(message) { }
    }

    public class JSONObject : Java.Lang.Object
    {
        readonly JsonObject node;
        internal JSONObject(JsonObject node) { this.node = node; }
        public JSONObject() : this(new JsonObject()) { }
        public JSONObject(string json) : this(Parse(json)) { }

        static JsonObject Parse(string json)
        {
            try
            {
                return JsonNode.Parse(json) as JsonObject ?? throw new JSONException("Value is not a JSONObject: " + json);
            }
            catch (System.Exception e) when (e is JsonException || e is ArgumentNullException)
            {
                throw new JSONException("Malformed JSON: " + json);
            }
        }

        JsonNode Get(string name) => node[name] ?? throw new JSONException("No value for " + name);
        public JSONObject Put(string name, string value) { node[name] = value; return this; }
        public JSONObject Put(string name, int value) { node[name] = value; return this; }
        public bool Has(string name) => node.ContainsKey(name);
        public string GetString(string name) => Get(name) is JsonValue v && v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : Get(name).ToJsonString();
        public JSONArray GetJSONArray(string name) => Get(name) is JsonArray a ? new JSONArray(a) : throw new JSONException(name + " is not a JSONArray");
        public override string ToString() => node.ToJsonString();
    }

    public class JSONArray : Java.Lang.Object
    {
        readonly JsonArray node;
        internal JSONArray(JsonArray node) { this.node = node; }
        public int Length() => node.Count;
        /// <summary>
        /// A negative index makes JsonArray throw ArgumentOutOfRangeException here instead of
        /// JSONException, which Android throws for any index out of range.
        /// </summary>
        public JSONObject GetJSONObject(int index) => index < node.Count && node[index] is JsonObject o ? new JSONObject(o) : throw new JSONException("No JSONObject at " + index);
    }
}
