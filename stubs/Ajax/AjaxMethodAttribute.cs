// Stand-in for the outside "Ajax" library, written from its callers in src/ (the real library is
// not available here). Only the members that the site calls exist.
using System;

namespace Ajax
{
    /// <summary>What session access an Ajax method asks for. The handler always gives read/write.</summary>
    public enum HttpSessionStateRequirement
    {
        None,
        Read,
        ReadWrite
    }

    /// <summary>Marks a public method that page script may call as <c>Ajax.Mtd.Name(...)</c>.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class AjaxMethodAttribute : Attribute
    {
        public AjaxMethodAttribute() : this(HttpSessionStateRequirement.ReadWrite)
        {
        }

        public AjaxMethodAttribute(HttpSessionStateRequirement requireSessionState)
        {
            RequireSessionState = requireSessionState;
        }

        public HttpSessionStateRequirement RequireSessionState { get; private set; }
    }
}
