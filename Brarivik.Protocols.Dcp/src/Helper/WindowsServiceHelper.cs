/*
 * Wraps ServiceController to read a Windows service's status, start or stop it by name, and check
 * whether a service name is registered. Each call creates its own controller and disposes it
 * before returning. Win32Exceptions are logged and rethrown, except in DoesServiceExist, which
 * turns them into false; other exception types are not caught here.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.ServiceProcess;
using Brarivik.Common.Logging;

namespace Brarivik.Protocols.Dcp.Helper
{
    public class WindowsServiceHelper
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(WindowsServiceHelper));

        public ServiceControllerStatus GetServiceStatus(string serviceName)
        {
            Log.Debug("Beginning of GetServiceStatus(" + serviceName + ")");

            // This starting value is never returned on its own: either Status overwrites it or an
            // exception leaves the method.
            ServiceControllerStatus returnValue = ServiceControllerStatus.Running;

            ServiceController serviceController;
            try
            {
                serviceController = new ServiceController(serviceName);
            }
            catch (Win32Exception win32Exception)
            {
                Log.Error("Instanciating of ServiceController(" + serviceName + ") failed.");
                Log.Error(win32Exception.ToString());
                throw;
            }

            using (serviceController)
            {
                try
                {
                    // Refresh makes Status reflect the current state instead of a value cached by
                    // the controller.
                    serviceController.Refresh();
                    returnValue = serviceController.Status;
                }
                catch (Win32Exception e)
                {
                    Log.Warn("Exception when reading the service status:");
                    Log.Warn(e.ToString());
                    throw;
                }
            }

            Log.Debug("Return value GetServiceStatus(" + serviceName + ") = " + returnValue);
            return returnValue;
        }

        public void StartService(string serviceName)
        {
            ServiceController serviceController;
            try
            {
                serviceController = new ServiceController(serviceName);
            }
            catch (Win32Exception e)
            {
                Log.Warn(e.ToString());
                throw;
            }

            using (serviceController)
            {
                try
                {
                    serviceController.Refresh();
                    // Start only sends the request and does not wait for the service to reach
                    // Running.
                    serviceController.Start();
                }
                catch (Win32Exception e)
                {
                    Log.Warn(e.ToString());
                    throw;
                }
            }
        }

        public void StopService(string serviceName)
        {
            ServiceController serviceController;
            try
            {
                serviceController = new ServiceController(serviceName);
            }
            catch (Win32Exception e)
            {
                Log.Warn(e.ToString());
                throw;
            }

            using (serviceController)
            {
                try
                {
                    serviceController.Refresh();
                    // Stop only sends the request and does not wait for the service to reach
                    // Stopped.
                    serviceController.Stop();
                }
                catch (Win32Exception e)
                {
                    Log.Warn(e.ToString());
                    throw;
                }
            }
        }

        public bool DoesServiceExist(string serviceName)
        {
            try
            {
                // GetServices lists installed services but not device driver services.
                var devices = ServiceController.GetServices();
                foreach (var device in devices)
                {
                    Log.Debug(device.ServiceName);
                }

                // Compares with a case-sensitive ordinal Equals, so a name that differs only in
                // letter case is reported as missing.
                return devices.Any(serviceController => serviceController.ServiceName.Equals(serviceName));
            }
            catch (Win32Exception e)
            {
                Log.Warn(e.ToString());
                return false;
            }
        }
    }
}
