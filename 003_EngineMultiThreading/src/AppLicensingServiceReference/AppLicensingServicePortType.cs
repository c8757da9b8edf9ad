namespace Engine.MultiThreading.AppLicensingServiceReference
{
    using System.ServiceModel;
    using System.CodeDom.Compiler;
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(ConfigurationName = "AppLicensingServiceReference.AppLicensingServicePortType")]
    public interface AppLicensingServicePortType
    {
        [OperationContract]
        string Register(string Application, string Version, string License, string UserInfo);
        [OperationContract]
        string Validate(string LicenseHash);
        [OperationContract]
        string Block(string LicenseHash);
        [OperationContract]
        string Activate(string LicenseHash);
    }
}
