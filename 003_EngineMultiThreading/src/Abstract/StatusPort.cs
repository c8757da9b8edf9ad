/*
 * StatusPort joins EngineMultiThreadingPort with the IStatusPort marker, adding nothing.
 */
namespace Engine.MultiThreading.Abstract
{
	internal class StatusPort : EngineMultiThreadingPort, IStatusPort
	{
	}
}
