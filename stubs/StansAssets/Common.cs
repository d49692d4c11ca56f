// Stand-in for Stan's Assets' common models: SA_Singleton (one object a type, made on first use) and SA_StatusBar.
using UnityEngine;

namespace SA.Common.Models
{
	public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T made;
		public static T instance
		{
			get
			{
				if (made == null)
				{
					made = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
					DontDestroyOnLoad(made);
				}
				return made;
			}
		}
		public static T Instance { get { return instance; } }
	}
}

public static class SA_StatusBar
{
	public static string text;
}
