/*
 * Marker interface with no members; ServicePort implements it.
 */
namespace Engine.MultiThreading.Abstract
{
	public interface IServicePort
	{
	}
}
