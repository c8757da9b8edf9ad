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
            return base.Channel.Register(Application, Version, License, UserInfo);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Validate(string LicenseHash)
        {
            return base.Channel.Validate(LicenseHash);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Block(string LicenseHash)
        {
            return base.Channel.Block(LicenseHash);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Activate(string LicenseHash)
        {
            return base.Channel.Activate(LicenseHash);
        }
    }
}
