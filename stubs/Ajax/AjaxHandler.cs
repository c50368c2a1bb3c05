// Stand-in for the outside "Ajax" library, written from its callers in src/ (the real library is
// not available here). Only the members that the site calls exist.
//
// Serves POST <appRoot>ajax/<TypeFullName>.ashx?m=<Method> with a JSON array of arguments as body,
// answering {"value":...,"error":null} or {"value":null,"error":{"Message":"..."}}.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Compilation;
using System.Web.SessionState;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Ajax
{
    public class AjaxHandler : IHttpHandler, IRequiresSessionState
    {
        private static readonly ConcurrentDictionary<string, Type> Types = new ConcurrentDictionary<string, Type>();

        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext context)
        {
            object result;
            string message = null;
            try
            {
                result = Invoke(context);
            }
            catch (Exception ex)
            {
                while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
                result = null;
                message = ex.Message;
            }

            string json;
            try
            {
                json = JsonConvert.SerializeObject(new { value = result, error = message == null ? null : new { Message = message } });
            }
            catch (Exception ex)
            {
                json = JsonConvert.SerializeObject(new { value = (object)null, error = new { Message = "Cannot serialize the result: " + ex.Message } });
            }

            var response = context.Response;
            response.Clear();
            response.ContentType = "application/json";
            response.Charset = "utf-8";
            response.ContentEncoding = new UTF8Encoding(false);
            response.Cache.SetCacheability(HttpCacheability.NoCache);
            response.Write(json);
        }

        private static object Invoke(HttpContext context)
        {
            var request = context.Request;
            string typeName = Path.GetFileNameWithoutExtension(request.FilePath);
            string methodName = request.QueryString["m"];
            if (string.IsNullOrEmpty(typeName) || string.IsNullOrEmpty(methodName))
                throw new ArgumentException("Expected ajax/<Type>.ashx?m=<Method>.");

            Type type = FindType(typeName);
            if (type == null) throw new MissingMemberException("Unknown Ajax type '" + typeName + "'.");

            JArray args;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                string body = reader.ReadToEnd();
                args = string.IsNullOrWhiteSpace(body) ? new JArray() : JArray.Parse(body);
            }

            // Only [AjaxMethod] methods may be called; for overloads take the one whose parameter
            // count matches the arguments, else the one with most parameters.
            MethodInfo method = type.GetMethods(Utility.MethodFlags)
                .Where(m => m.Name == methodName && Utility.IsAjaxMethod(m))
                .OrderByDescending(m => m.GetParameters().Length == args.Count)
                .ThenByDescending(m => m.GetParameters().Length)
                .FirstOrDefault();
            if (method == null) throw new MissingMethodException("No Ajax method '" + methodName + "' on '" + typeName + "'.");

            ParameterInfo[] ps = method.GetParameters();
            var values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                JToken token = i < args.Count ? args[i] : null;
                values[i] = IsNull(token)
                    ? (ps[i].HasDefaultValue && ps[i].DefaultValue != DBNull.Value ? ps[i].DefaultValue : DefaultOf(ps[i].ParameterType))
                    : Convert(token, ps[i].ParameterType);
            }

            object target = null;
            if (!method.IsStatic)
            {
                target = Activator.CreateInstance(type);
                var page = target as System.Web.UI.Page;
                if (page != null) AttachPage(page, context);
            }
            return method.Invoke(target, values);
        }

        // On Mono a Page that was never processed already reaches Session and Server through
        // Context, which falls back to HttpContext.Current (Page.get_Context in Mono's System.Web).
        // Only Request/Response read private fields set by ProcessRequest, which is not wanted
        // here; fill those fields (where the runtime has them) so that they work as in a page.
        private static void AttachPage(System.Web.UI.Page page, HttpContext context)
        {
            SetField(page, "_context", context);
            SetField(page, "_request", context.Request);
            SetField(page, "_response", context.Response);
        }

        private static void SetField(object target, string name, object value)
        {
            FieldInfo f = typeof(System.Web.UI.Page).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (f != null && f.FieldType.IsInstanceOfType(value)) f.SetValue(target, value);
        }

        internal static Type FindType(string name)
        {
            Type found;
            if (Types.TryGetValue(name, out found)) return found;
            var assemblies = BuildManager.GetReferencedAssemblies().Cast<Assembly>()
                .Concat(AppDomain.CurrentDomain.GetAssemblies()).Distinct();
            foreach (Assembly a in assemblies)
            {
                if (a.IsDynamic) continue;
                Type t = a.GetType(name, false, false);
                if (t != null && t.GetMethods(Utility.MethodFlags).Any(Utility.IsAjaxMethod))
                    return Types.GetOrAdd(name, t); // unknown names are not cached
            }
            return null;
        }

        private static bool IsNull(JToken t)
        {
            return t == null || t.Type == JTokenType.Null || t.Type == JTokenType.Undefined;
        }

        private static object DefaultOf(Type t)
        {
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        /// <summary>Converts one JSON argument to a parameter type the way page script means it.</summary>
        internal static object Convert(JToken token, Type type)
        {
            if (IsNull(token)) return DefaultOf(type);
            Type under = Nullable.GetUnderlyingType(type);
            if (under != null) type = under;
            var inv = CultureInfo.InvariantCulture;

            if (type.IsArray)
            {
                Type el = type.GetElementType();
                JToken[] items;
                if (token is JArray) items = ((JArray)token).ToArray();
                else if (token.Type == JTokenType.String)
                {
                    string s = (string)token;
                    items = s.Length == 0 ? new JToken[0] : s.Split(',').Select(p => (JToken)new JValue(p)).ToArray();
                }
                else items = new[] { token };
                Array arr = Array.CreateInstance(el, items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(Convert(items[i], el), i);
                return arr;
            }

            if (type == typeof(string) || type == typeof(object)) return AsString(token);

            if (type == typeof(bool))
            {
                if (token.Type == JTokenType.Boolean) return (bool)token;
                if (token.Type == JTokenType.Integer || token.Type == JTokenType.Float) return (double)token != 0;
                string s = AsString(token).Trim();
                if (s.Length == 0 || s == "0" || s.Equals("false", StringComparison.OrdinalIgnoreCase)) return false;
                if (s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase)) return true;
                return bool.Parse(s);
            }

            if (type == typeof(char))
            {
                string s = AsString(token);
                return s.Length == 0 ? '\0' : s[0];
            }

            TypeCode code = Type.GetTypeCode(type);
            if (code >= TypeCode.SByte && code <= TypeCode.Decimal && !type.IsEnum)
            {
                if (token.Type == JTokenType.Boolean) return System.Convert.ChangeType((bool)token ? 1 : 0, type, inv);
                string s = AsString(token).Trim();
                if (s.Length == 0) return DefaultOf(type);
                if (code == TypeCode.Double || code == TypeCode.Single)
                    return System.Convert.ChangeType(double.Parse(s, NumberStyles.Float, inv), type, inv);
                return System.Convert.ChangeType(decimal.Parse(s, NumberStyles.Float, inv), type, inv);
            }

            return token.ToObject(type);
        }

        private static string AsString(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.String: return (string)token;
                case JTokenType.Boolean: return (bool)token ? "true" : "false";
                case JTokenType.Integer:
                case JTokenType.Float: return ((JValue)token).ToString(CultureInfo.InvariantCulture);
                case JTokenType.Array: return string.Join(",", token.Select(AsString));
                default: return token.Type == JTokenType.Null ? "" : token.ToString(Formatting.None);
            }
        }
    }
}
