/*
 * Holds one service per type key. Services are registered under T or under their runtime type and
 * looked up by T.
 */
using System;
using System.Collections.Generic;

namespace Polenter.SoaTools
{
    public class ServiceDictionary
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public T GetService<T>()
        {
            var type = typeof(T);
            try
            {
                return (T)_services[type];
            }
            catch (KeyNotFoundException ex)
            {
                throw new KeyNotFoundException("Service " + type + " can not be found.", ex);
            }
        }
        public void AddService<T>(T service)
        {
            // Adding a second service under the same key throws an ArgumentException.
            _services.Add(typeof(T), service);
        }
        public void AddService(object service)
        {
            // The key is the runtime type, so GetService for an interface will not find this
            // entry.
            _services.Add(service.GetType(), service);
        }
    }
}
