// Stand-in for the outside "Ajax" library, written from its callers in src/ (the real library is
// not available here). Only the members that the site calls exist.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;

namespace Ajax
{
    public static class Utility
    {
        // Client core: Ajax.call POSTs the arguments as a JSON array, synchronously, to
        // <appRoot>ajax/<Type>.ashx?m=<Method> and returns {value, error}; error is {Message} or null.
        private const string CoreScript = @"
(function (w) {
    var A = w.Ajax = w.Ajax || {};
    A.Mtd = A.Mtd || {};
    A.root = '{ROOT}';
    A.call = function (type, name, args) {
        var res = { value: null, error: null };
        try {
            var x = new XMLHttpRequest();
            x.open('POST', A.root + 'ajax/' + encodeURIComponent(type) + '.ashx?m=' + encodeURIComponent(name), false);
            x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
            x.send(JSON.stringify(Array.prototype.slice.call(args)));
            var r = null;
            try { r = JSON.parse(x.responseText); } catch (e) { r = null; }
            if (r && typeof r === 'object' && ('value' in r || 'error' in r)) {
                res.value = r.value === undefined ? null : r.value;
                res.error = r.error || null;
            } else {
                res.error = { Message: 'Ajax call ' + type + '.' + name + ' failed: HTTP ' + x.status + ' ' + x.statusText };
            }
        } catch (e) {
            res.error = { Message: String((e && e.message) || e) };
        }
        return res;
    };
})(window);
";

        /// <summary>
        /// Adds to the current page the client core (once) and one proxy per [AjaxMethod] method of
        /// <paramref name="type"/> on <c>Ajax.Mtd</c>. Does nothing outside a page request.
        /// </summary>
        public static void RegisterTypeForAjax(Type type)
        {
            if (type == null) throw new ArgumentNullException("type");
            var context = HttpContext.Current;
            var page = context == null ? null : context.Handler as Page;
            if (page == null) return;

            var cs = page.ClientScript;
            if (!cs.IsClientScriptBlockRegistered(typeof(Utility), "Ajax.core"))
            {
                string root = VirtualPathUtility.ToAbsolute("~/");
                if (!root.EndsWith("/")) root += "/";
                cs.RegisterClientScriptBlock(typeof(Utility), "Ajax.core",
                    CoreScript.Replace("{ROOT}", HttpUtility.JavaScriptStringEncode(root)), true);
            }

            string key = "Ajax.type." + type.FullName;
            if (cs.IsClientScriptBlockRegistered(typeof(Utility), key)) return;
            var sb = new StringBuilder();
            string typeName = HttpUtility.JavaScriptStringEncode(type.FullName);
            foreach (string name in AjaxMethodNames(type))
            {
                string n = name; // a C# method name is a valid JavaScript property name
                sb.Append("Ajax.Mtd.").Append(n).Append(" = function () { return Ajax.call('")
                  .Append(typeName).Append("', '").Append(n).Append("', arguments); };\n");
            }
            cs.RegisterClientScriptBlock(typeof(Utility), key, sb.ToString(), true);
        }

        internal static bool IsAjaxMethod(MethodInfo m)
        {
            return !m.IsSpecialName && m.IsDefined(typeof(AjaxMethodAttribute), true);
        }

        internal const BindingFlags MethodFlags =
            BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        private static string[] AjaxMethodNames(Type type)
        {
            return type.GetMethods(MethodFlags).Where(IsAjaxMethod).Select(m => m.Name).Distinct().ToArray();
        }
    }
}
