/*
 * Drives the service end to end over HTTP: one static host on port 8731 is started for the class,
 * and each test instance talks to it through its own HttpClient. The Report class used here writes
 * printed text to standard output, so the success test captures Console.Out. The failure test
 * moves to an empty temporary folder so the template cannot be found.
 */
using System;
using System.IO;
using System.Net.Http;
using System.ServiceModel.Web;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace PrintServices.Tests {
    public class ServiceTests {
        private static readonly WebServiceHost host = Program.Start("http://localhost:8731/");
        private readonly HttpClient client = new HttpClient { BaseAddress = host.BaseAddresses[0] };

        private async Task<string> Print() {
            var json = "{\"PrinterName\":\"EMS-01\",\"EmsNo\":\"1100000000000\",\"SendNameAndPhone\":\"张三 13800000000\"}";
            var response = await client.PostAsync("Print", new StringContent(json, Encoding.UTF8, "application/json"));
            return await response.Content.ReadAsStringAsync();
        }

        [Fact]
        public async Task StatusAnswersRuning() {
            Assert.Equal("\"server is runing\"", await client.GetStringAsync("Status"));
        }

        [Fact]
        public async Task PrintFillsTemplateOnNamedPrinter() {
            // The template is found through the current directory, which the failure test moves,
            // so reset it to the build output folder first.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            var page = new StringWriter();
            var console = Console.Out;
            Console.SetOut(page);
            try {
                Assert.Equal("\"success\"", await Print());
            }
            finally {
                // Restore the console even if the request throws.
                Console.SetOut(console);
            }
            Assert.Contains("EMS-01", page.ToString());
            Assert.Contains("1100000000000", page.ToString());
            Assert.Contains("张三 13800000000", page.ToString());
        }

        [Fact]
        public async Task PrintWithoutTemplateAnswersTheError() {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
            Assert.Contains("chinapost.frx", await Print());
        }
    }
}
