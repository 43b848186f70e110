// Stands in for the engine's device services: the Java bridge (to [JavaClass] stand-ins), phone utilities, immediate GUI.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public class JavaClassAttribute : Attribute
	{
		public readonly string JavaName;
		public JavaClassAttribute(string javaName) { JavaName = javaName; }
	}

	public class AndroidJavaObject
	{
		internal readonly Type m_type;
		internal object m_instance;
		const BindingFlags ANY = BindingFlags.Public | BindingFlags.NonPublic;
		static readonly System.Collections.Generic.Dictionary<string, Type> s_classes = new System.Collections.Generic.Dictionary<string, Type>();

		public AndroidJavaObject(string className, params object[] args) : this(className)
		{
			args = args ?? new object[0];
			m_instance = m_type.GetConstructors(BindingFlags.Instance | ANY).First(x => x.GetParameters().Length == args.Length).Invoke(args);
		}
		internal AndroidJavaObject(string className)
		{
			if (!s_classes.TryGetValue(className, out m_type))
				s_classes[className] = m_type = World.AllTypes().FirstOrDefault(t => t.GetCustomAttributes(typeof(JavaClassAttribute), false).Cast<JavaClassAttribute>().Any(a => a.JavaName == className));
			if (m_type == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
		}

		object Invoke(bool isStatic, string name, object[] args)
		{
			args = args ?? new object[0];
			// Only the name and the parameter count pick among overloads here, unlike Unity, which
			// matches the Java signature built from the argument types.
			MethodInfo m = m_type.GetMethods((isStatic ? BindingFlags.Static : BindingFlags.Instance) | ANY).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
			if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + m_type.Name + "." + name);
			try { return m.Invoke(isStatic ? null : m_instance, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}
		object Read(bool isStatic, string name)
		{
			BindingFlags f = (isStatic ? BindingFlags.Static : BindingFlags.Instance) | ANY;
			FieldInfo fi = m_type.GetField(name, f);
			if (fi != null) return fi.GetValue(isStatic ? null : m_instance);
			throw new Exception("java.lang.NoSuchFieldError: " + m_type.Name + "." + name);
		}
		static T As<T>(object o) { return o == null ? default(T) : o is T ? (T)o : (T)Convert.ChangeType(o, typeof(T)); }

		public T Call<T>(string name, params object[] args) { return As<T>(Invoke(false, name, args)); }
		public void CallStatic(string name, params object[] args) { Invoke(true, name, args); }
		public T CallStatic<T>(string name, params object[] args) { return As<T>(Invoke(true, name, args)); }
		public T Get<T>(string name) { return As<T>(Read(false, name)); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public static class iPhoneSettings
	{
		// env DEVICE_ID, else one fixed identifier
		public static string uniqueIdentifier { get { return Environment.GetEnvironmentVariable("DEVICE_ID") ?? "standin-device-0001"; } }
	}

	public static class iPhoneUtils
	{
		public static void Vibrate() { }
	}

	public class iPhoneKeyboard { }

	public static class GUI
	{
		public static void Box(Rect r, string text) { }
		/// <summary>
		/// Always false and nothing is drawn, unlike Unity, where the button is drawn and returns
		/// true on the frame it is clicked.
		/// </summary>
		public static bool Button(Rect r, string text) { return false; }
		public static string TextField(Rect r, string text, int maxLength) { return text; }
	}
}
