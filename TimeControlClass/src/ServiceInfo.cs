/*
 * Queries the Windows service control manager by service name. It answers whether a service
 * exists, what its current status is as text, and whether it can be paused. Each call opens and
 * disposes its own ServiceController, so no state is kept between calls.
 */
using System;
using System.ServiceProcess;
namespace TimeControlClass
{
    public class ServiceInfo
    {
        /////<summary>
        /////判断服务项是否存在的函数ServiceIsExisted
        /////</summary>
        public bool ServiceIsExisted(string serviceName)
        {
            try
            {
                using System.ServiceProcess.ServiceController service = new ServiceController(serviceName);
                if (service == null)
                {
                    return false;
                }
                // Reading Status is what contacts the service control manager; for a name with no
                // such service it throws, so the catch turns that into false.
                System.ServiceProcess.ServiceControllerStatus status = service.Status;
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
        /////<summary>
        /////取服务项 服务状态
        ///// Running:运行  
        ///// Stopped:停止  
        ///// Paused:暂停///
        /////  Unknown:未知///
        /////</summary>
        public string GetStatu(string ServiceName)
        {
            try
            {
                using System.ServiceProcess.ServiceController service = new ServiceController(ServiceName);
                if (service == null)
                {
                    return "Unknown";
                }
                else
                {
                    return service.Status.ToString();
                }
            }
            catch (System.Exception)
            {
                return "Unknown";
            }
        }
        ///<summary>
        ///判断服务是否能暂停
        ///</summary>
        public bool CanPause(string serviceName)
        {
            using ServiceController service = new ServiceController(serviceName);
            // No try here: a missing service makes this property throw to the caller instead of
            // returning false.
            return service.CanPauseAndContinue;
        }






    }
}
