// Stand-in for the Boo runtime (Boo.Lang) that UnityScript-compiled code references: ICallable and Hash.
using System.Collections;

namespace Boo.Lang
{
	public interface ICallable
	{
		object Call(object[] args);
	}

	public class Hash : Hashtable
	{
	}
}
