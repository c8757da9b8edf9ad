/*
 * ServicePort joins EngineMultiThreadingPort with the IServicePort marker, adding nothing.
 */
namespace Engine.MultiThreading.Abstract
{
	internal class ServicePort : EngineMultiThreadingPort, IServicePort
	{
	}
}
