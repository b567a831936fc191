// Stand-in for Unity's UnityEngine.EventSystems namespace, which the scripts import and use nothing
// of.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}
}
