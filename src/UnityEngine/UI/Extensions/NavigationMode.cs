using UnityEngine;

namespace UnityEngine.UI.Extensions
{
	/// <summary>
	/// Navigation modes :
	///  - Auto mode is the default mode where every button points to the others without loop
	///  - Manual mode is when you create a path with every button and you can set it up however you want
	/// </summary>
	public enum NavigationMode { Auto, Manual }
}
