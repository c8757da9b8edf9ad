namespace Engine.MultiThreading.AppLicensingServiceReference
{
    using System.ServiceModel.Channels;
    using System.ServiceModel;
    using System.Diagnostics;
    using System.CodeDom.Compiler;
    using System.Runtime.CompilerServices;
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public class AppLicensingServicePortTypeClient : ClientBase<AppLicensingServicePortType>, AppLicensingServicePortType
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AppLicensingServicePortTypeClient()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AppLicensingServicePortTypeClient(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AppLicensingServicePortTypeClient(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AppLicensingServicePortTypeClient(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AppLicensingServicePortTypeClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Register(string Application, string Version, string License, string UserInfo)
        {
            return default(string);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Validate(string LicenseHash)
        {
            return default(string);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Block(string LicenseHash)
        {
            return default(string);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Activate(string LicenseHash)
        {
            return default(string);
        }
    }
}
