/*
 * Three reboot reasons; each name forms the Reboot/ description term key.
 */
namespace Terminus.ApplicationLifetime.Common
{
    public enum RebootReason
    {
        LoginReboot,
        LostServerConnection,
        MaintenanceError
    }
}
