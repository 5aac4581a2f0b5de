/*
 * Keeps a list of the distinct service types handed in one at a time. The lock serializes
 * concurrent calls, and the Contains check keeps each type in the list only once.
 */
using System;
using System.Collections.Generic;

namespace Framework.Service
{
    /// <summary>
    /// 系统服务：SystemFacility 把容器中每个组件的服务类型交给它登记。
    /// </summary>
    public interface ISystemService
    {
        void InspectService(Type service);
    }

    public class SystemService : ISystemService
    {
        private readonly List<Type> services = new List<Type>();

        public void InspectService(Type service)
        {
            lock (services)
            {
                if (!services.Contains(service)) services.Add(service);
            }
        }
    }
}
