// ReSharper disable All

using XLabs.Ioc;

using Elnonex.Vallelor.Energetics.Interfaces;

namespace Elnonex.Vallelor.Energetics.Services
{
    /// <summary>
    /// Override for all services.
    /// </summary>
    public class BaseService
    {
        internal readonly LogService _logService;
        internal readonly IDataRepository _dataRepository;

        /// <summary>
        /// Every derived service gets its repository and log service from the XLabs Resolver here,
        /// so both must be registered before any service is constructed.
        /// </summary>
        public BaseService()
        {
            _dataRepository = Resolver.Resolve<IDataRepository>();
            _logService = Resolver.Resolve<LogService>();
        }
    }
}
