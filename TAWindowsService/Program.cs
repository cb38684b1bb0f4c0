/*
 * Starts the service: the service control manager (or mono-service) runs TAService.
 */
using System.Runtime.CompilerServices;
using System.ServiceProcess;

[assembly: InternalsVisibleTo("Tests")]

namespace TAWindowsService
{
    static class Program
    {
        static void Main()
        {
            ServiceBase.Run(new ServiceBase[] { new TAService() });
        }
    }
}
