/*
 * Hosts Service over web HTTP at the first argument's address, or localhost port 8000, until Enter
 * is pressed; Start is shared with the tests.
 */
using System;
using System.ServiceModel.Web;
using log4net.Config;

namespace PrintServices {
    public class Program {
        public static void Main(string[] args) {
            BasicConfigurator.Configure();
            using (var host = Start(args.Length > 0 ? args[0] : "http://localhost:8000/")) {
                Console.WriteLine("Listening on {0}, press Enter to stop", host.BaseAddresses[0]);
                Console.ReadLine();
            }
        }

        public static WebServiceHost Start(string baseAddress) {
            var host = new WebServiceHost(typeof(Service), new Uri(baseAddress));
            // Opened here so every caller gets a host that is already listening.
            host.Open();
            return host;
        }
    }
}
