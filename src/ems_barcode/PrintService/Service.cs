/*
 * Runs a WCF web service that prints shipping labels. Status answers a GET with a fixed string.
 * Print takes a POSTed PrintInfo, loads a FastReport template, copies each field into the report
 * parameter of the same name, and prints silently to the named printer. It returns "success" or
 * the exception's message, and always disposes the report.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using FastReport;
using FastReport.Utils;
using log4net;

namespace PrintServices {
    /// <summary>
    /// Each member except PrinterName feeds the report parameter with its own name; PrinterName
    /// only selects the printer.
    /// </summary>
    [DataContract]
    public class PrintInfo {
        [DataMember]
        public string PrinterName { get; set; }

        [DataMember]
        public string EmsNo { get; set; }

        [DataMember]
        public string CargoInfo { get; set; }

        [DataMember]
        public string ChargeableWeight { get; set; }

        [DataMember]
        public string InsuredAmount { get; set; }

        [DataMember]
        public string PaymentMethod { get; set; }

        [DataMember]
        public string ReceiveAddress { get; set; }

        [DataMember]
        public string ReceiveNameAndPhone { get; set; }

        [DataMember]
        public string Remark { get; set; }

        [DataMember]
        public string RouteCode { get; set; }

        [DataMember]
        public string SendAddress { get; set; }

        [DataMember]
        public string SendNameAndPhone { get; set; }
    }

    /// <summary>
    /// AddressFilterMode.Any makes the endpoint accept messages whatever their To address.
    /// </summary>
    [ServiceBehavior(AddressFilterMode = AddressFilterMode.Any)]
    public class Service : IService {
        private readonly ILog log = LogManager.GetLogger("Service");

        public Service() {
        }

        /// <summary>
        /// Failures are not thrown to the caller; they come back as the returned string, so clients
        /// must compare against "success".
        /// </summary>
        public string Print(PrintInfo data) {
            Report report =new Report();

            try {
                log.InfoFormat("正在执行{0}单据打印", data.EmsNo);
                // The path is resolved against the process's current directory, not the
                // executable's folder, so it depends on how the host is started.
                var templatePath = Path.Combine(Directory.GetCurrentDirectory(), "Template", "chinapost.frx");
                // A missing template only logs a warning; Load then throws and the catch returns
                // that message.
                if (!File.Exists(templatePath)) {
                    log.Warn("模板未找到");
                }
                report.Load(templatePath);
                report.SetParameterValue("EmsNo", data.EmsNo);
                report.SetParameterValue("CargoInfo", data.CargoInfo);
                report.SetParameterValue("ChargeableWeight", data.ChargeableWeight);
                report.SetParameterValue("InsuredAmount", data.InsuredAmount);
                report.SetParameterValue("PaymentMethod", data.PaymentMethod);
                report.SetParameterValue("ReceiveAddress", data.ReceiveAddress);
                report.SetParameterValue("ReceiveNameAndPhone", data.ReceiveNameAndPhone);
                report.SetParameterValue("Remark", data.Remark);
                report.SetParameterValue("RouteCode", data.RouteCode);
                report.SetParameterValue("SendAddress", data.SendAddress);
                report.SetParameterValue("SendNameAndPhone", data.SendNameAndPhone);

                // Hiding the dialog and progress window lets printing run unattended;
                // Config.ReportSettings is global and affects every report in the process.
                report.PrintSettings.ShowDialog = false;
                Config.ReportSettings.ShowProgress = false;
                report.PrintSettings.Printer = data.PrinterName;
                report.Print();
                return "success";
            }
            catch (Exception ex) {
                log.Error(ex.Message, ex);
                // This message is what the client receives in place of "success".
                return  ex.Message;
            }
            finally {
                report.Dispose();
            }
        }

        public string Status() {
            return "server is runing";
        }
    }

    [ServiceContract]
    public interface IService {
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare,
            RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        String Status();

        /// <summary>
        /// No request format is set here, unlike Status, which names JSON for both directions.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            ResponseFormat = WebMessageFormat.Json)]
        string Print(PrintInfo data);
    }
}
