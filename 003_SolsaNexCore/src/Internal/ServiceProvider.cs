/*
 * Keeps services in a list in registration order and answers lookups with a linear scan. Get<T>
 * returns the first service assignable to T, and Get(name) returns the first with an equal Name.
 * Both throw ServiceNotFoundException when nothing matches.
 */
using System;
using System.Collections.Generic;

namespace SolsaNex.Core.Internal {
    class ServiceProvider : IServiceProvider {
        private List<IService> Services { get; set; }

        public ServiceProvider() {
            this.Services = new List<IService>();
        }

        public T Get<T>() where T : IService {
            foreach (IService item in this.Services) {
                if (item is T) return (T)item;
            }
            throw new ServiceNotFoundException(String.Format("Can't find service '{0}'", typeof(T)));
        }

        public IService Get(string name) {
            foreach (IService service in this.Services) {
                if (service.Name == name) return service;
            }
            throw new ServiceNotFoundException(String.Format("Can't find service '{0}'", name));
        }

        /// <summary>
        /// Duplicates are kept, so a later service of the same type or name is hidden behind the
        /// earlier one.
        /// </summary>
        public T Register<T>(T service) where T : IService {
            this.Services.Add(service);
            return service;
        }
    }
}
