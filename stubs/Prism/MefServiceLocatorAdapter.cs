/*
 * Stand-in for Prism 5 (Microsoft.Practices.Prism.MefExtensions), which is not served: the
 * IServiceLocator of CommonServiceLocator over a MEF CompositionContainer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.MefExtensions
{
    public class MefServiceLocatorAdapter : ServiceLocatorImplBase
    {
        private readonly CompositionContainer container;

        public MefServiceLocatorAdapter(CompositionContainer container)
        {
            this.container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            var exports = container.GetExports(serviceType, null, key).ToList();
            if (exports.Count == 0)
                throw new ActivationException("No export for " + (key ?? serviceType.FullName));
            // With several exports this stub takes the first, unlike Prism, which calls Single and
            // so fails when there is more than one.
            return exports[0].Value;
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return container.GetExports(serviceType, null, null).Select(e => e.Value);
        }
    }
}
