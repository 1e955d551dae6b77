// Stand-in for Unity's Android Java bridge (AndroidJavaClass, AndroidJavaObject) and the Android device
// behind it: the current activity's package name, its package manager, the installer's name, and the
// installed packages. A host or a test may change the device's answers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public static string packageName = "com.example.bowling";
		public static string installerPackageName = null;
		public static List<string> installedPackages = new List<string>();

		private string _className;

		public AndroidJavaObject(string pClassName)
		{
			_className = pClassName;
		}

		public T GetStatic<T>(string pField)
		{
			if (_className != "com.unity3d.player.UnityPlayer" || pField != "currentActivity")
			{
				throw new Exception("No static field " + pField + " in " + _className);
			}
			return (T)(object)new AndroidJavaObject("android.app.Activity");
		}

		/// <summary>
		/// getPackageInfo throws, as Android does, for a package that is not installed.
		/// </summary>
		public T Call<T>(string pMethod, params object[] pArgs)
		{
			switch (_className + "." + pMethod)
			{
				case "android.app.Activity.getPackageName":
					return (T)(object)packageName;
				case "android.app.Activity.getPackageManager":
					return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager");
				case "android.content.pm.PackageManager.getInstallerPackageName":
					return (T)(object)installerPackageName;
				case "android.content.pm.PackageManager.getPackageInfo":
					if (!Equals(pArgs[0], packageName) && !installedPackages.Contains((string)pArgs[0]))
					{
						throw new Exception("NameNotFoundException: " + pArgs[0]);
					}
					return (T)(object)new AndroidJavaObject("android.content.pm.PackageInfo");
			}
			throw new Exception("No method " + pMethod + " in " + _className);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string pClassName) : base(pClassName)
		{
		}
	}
}
