namespace ValdaTia.Resources {
    using System;


    /// <summary>
    ///   A strongly typed resource class for looking up the message strings.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class MessageStrings {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal MessageStrings() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ValdaTia.Resources.MessageStrings", typeof(MessageStrings).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string ErrorLoadingPlugin {
            get {
                return ResourceManager.GetString("ErrorLoadingPlugin", resourceCulture);
            }
        }

        internal static string Error_MethodMissing {
            get {
                return ResourceManager.GetString("Error_MethodMissing", resourceCulture);
            }
        }

        internal static string FATALERRORCaption {
            get {
                return ResourceManager.GetString("FATALERRORCaption", resourceCulture);
            }
        }
    }
}
