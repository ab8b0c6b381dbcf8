/*
 * Queries Windows services through ServiceController: whether a named service exists, a Chinese
 * status text for it, and whether it supports pause and continue. The existence and pause checks
 * scan the full service list on every call.
 */
namespace JxCommonClass;

using System.ServiceProcess;

public class SC
{
    public bool ServiceIsExisted(string serviceName)
    {
        ServiceController[] services = ServiceController.GetServices();
        foreach (ServiceController s in services)
        {
            // The comparison is ordinal and case-sensitive, so a name that differs only in case is
            // reported as absent.
            if (s.ServiceName == serviceName)
                return true;
        }
        return false;
    }

    /// <summary>
    /// 服务状态
    /// </summary>
    /// <param name="ServiceName"></param>
    /// <returns></returns>
    public string GetStatu(string ServiceName)
    {
        using ServiceController control = new ServiceController(ServiceName);
        string status = "";
        // Reading Status for a name with no installed service throws InvalidOperationException.
        switch (control.Status)
        {
            case ServiceControllerStatus.Running:
                status = "服务运行中";
                break;
            case ServiceControllerStatus.Paused:
                status = "服务已暂停";
                break;
            case ServiceControllerStatus.StartPending:
                status = "服务正在启动";
                break;
            case ServiceControllerStatus.Stopped:
                status = "服务已停止";
                break;
            // StopPending, PausePending and ContinuePending fall here and yield an empty string.
            default:
                break;
        }
        return status;
    }

    /// <summary>
    /// 是否可以暂停
    /// </summary>
    /// <returns></returns>
    public bool CanPause(string serviceName)
    {
        bool bl = false;
        ServiceController[] services = ServiceController.GetServices();
        foreach (ServiceController s in services)
        {
            if (s.ServiceName == serviceName)
            {
                if (s.CanPauseAndContinue)
                {
                    bl = true;
                }
                else
                {
                    bl = false;
                }
                break;
            }
        }
        // Stays false when no service matches the name.
        return bl;
    }
}
