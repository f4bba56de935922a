using System;
using System.ComponentModel.Composition;

namespace ZALRIVO.App.Infrastructure.Behaviors
{
    /// <summary>
    /// Exports a view to MEF as an object under its view name, the name that RequestNavigate and
    /// GetInstance look it up by.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ViewExportAttribute : ExportAttribute, IViewRegionRegistration
    {
        public ViewExportAttribute(string viewName)
            : base(viewName, typeof(object))
        {
        }

        public string RegionName { get; set; }
    }
}
