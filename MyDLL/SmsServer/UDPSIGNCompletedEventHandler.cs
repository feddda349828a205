using MyDLL.Properties;
using System.Xml.Serialization;

namespace MyDLL.SmsServer {
    /// <summary>
    /// 表示要处理某系统的异步操作UDPSIGN的方法
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void UDPSIGNCompletedEventHandler(object sender, UDPSIGNCompletedEventArgs e);
}
