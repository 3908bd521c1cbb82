// Stand-ins for Unity's inspector attributes: the engine's editor is not to be had here.
using System;

namespace UnityEngine
{
	public class SerializeField : Attribute
	{
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}
}
