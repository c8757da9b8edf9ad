/*
 * Marker interface with no members; StatusPort implements it.
 */
namespace Engine.MultiThreading.Abstract
{
	public interface IStatusPort
	{
	}
}
