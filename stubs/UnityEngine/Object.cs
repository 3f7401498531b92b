// Stand-in for Unity's engine (UnityEngine): base object.
namespace UnityEngine
{
	public class Object
	{
	}
}
