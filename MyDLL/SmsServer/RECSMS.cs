/*
 * Holds event-argument types for the asynchronous completion of two web service calls that return
 * MOBody arrays. Code in this assembly builds each one with the call's raw result objects, any
 * exception, a cancel flag and user state. The Result getter throws through
 * RaiseExceptionIfNecessary when the call failed or was cancelled; otherwise it casts the first
 * result element to MOBody[].
 */
namespace MyDLL.SmsServer {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RECSMSCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw return values of the call; Result reads only element 0.
        /// </summary>
        private object[] results;
        
        internal RECSMSCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public MOBody[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                // A null element yields null, and an element of any other type throws
                // InvalidCastException.
                return ((MOBody[])(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RECSMSExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal RECSMSExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public MOBody[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MOBody[])(this.results[0]));
            }
        }
    }
}
