/*
 * Gives clients services resolved from the container DefaultHttpApplication holds, through one
 * shared instance; Initialize or Application_Start must have built that container first, since
 * until then Container is null.
 */
using Framework.CommunicationContext;

namespace Framework.ClientComponents
{
    /// <summary>
    /// 客户端取得服务之处，服务来自 DefaultHttpApplication.Container。
    /// </summary>
    public class ServiceRepository
    {
        private static readonly ServiceRepository instance = new ServiceRepository();

        private ServiceRepository() { }

        public static ServiceRepository Instance
        {
            get { return instance; }
        }

        public T GetService<T>()
        {
            return DefaultHttpApplication.Container.Resolve<T>();
        }
    }
}
