// Stand-in for the Java class library as Mono.Android binds it (java.lang, java.lang.reflect, java.io, java.net,
// java.util, java.util.concurrent, org.json): the members that the project and the binding call.
using System;
using System.Reflection;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    /// <summary>java.lang.Object: a managed peer of a Java object, known by its handle.</summary>
    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public class Object : IJavaObject, IJavaPeerable, IDisposable
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));

        IntPtr handle;
        bool createsJavaObject;

        /// <summary>A managed object whose Java object is made when its handle is first needed.</summary>
        public Object()
        {
            createsJavaObject = true;
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            SetHandle(handle, transfer);
        }

        public IntPtr Handle
        {
            get
            {
                if (handle == IntPtr.Zero && createsJavaObject)
                {
                    createsJavaObject = false;
                    SetHandle(JavaVM.NewObject(JavaVM.JniName(GetType())), JniHandleOwnership.TransferLocalRef);
                }
                return handle;
            }
        }

        public JniObjectReference PeerReference => new JniObjectReference(Handle, JniObjectReferenceType.Global);

        public virtual JniPeerMembers JniPeerMembers => _members;

        protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected virtual Type ThresholdType => _members.ManagedPeerType;

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            handle = value;
            createsJavaObject = false;
            if (value != IntPtr.Zero)
                JavaVM.Bind(value, this);
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class
        {
            if (handle == IntPtr.Zero)
                return null;
            if (JavaVM.Peer(handle) is T peer)
                return peer;
            var type = JavaVM.PeerType(typeof(T));
            return (T)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new object[] { handle, transfer }, null);
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class
        {
            return GetObject<T>(handle, transfer);
        }

        public static implicit operator Object(string value) => value == null ? null : new String(value);

        public static explicit operator int(Object value) => ((Integer)value).IntValue();

        public static explicit operator float(Object value) => ((Integer)value).IntValue();

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (handle != IntPtr.Zero)
                JavaVM.Unbind(handle, this);
            handle = IntPtr.Zero;
        }
    }

    public interface ICharSequence : IJavaObject
    {
        int Length();
    }

    [Register("java/lang/String", DoNotGenerateAcw = true)]
    public sealed class String : Object, ICharSequence
    {
        readonly string value;

        public String(string value)
        {
            this.value = value ?? "";
        }

        public int Length() => value.Length;

        public override string ToString() => value;

        public override bool Equals(object obj) => obj is String s && s.value == value;

        public override int GetHashCode() => value.GetHashCode();
    }

    [Register("java/lang/Long", DoNotGenerateAcw = true)]
    public sealed class Long : Object
    {
        readonly long value;

        public Long(long value)
        {
            this.value = value;
        }

        public Long(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
            value = JavaVM.Value(handle) is long v ? v : 0;
        }

        public long LongValue() => value;
    }

    [Register("java/lang/Integer", DoNotGenerateAcw = true)]
    public sealed class Integer : Object
    {
        readonly int value;

        public Integer(int value)
        {
            this.value = value;
        }

        public int IntValue() => value;
    }

    [Register("java/lang/Runnable", "", "Java.Lang.IRunnableInvoker")]
    public interface IRunnable : IJavaObject
    {
        void Run();
    }

    [Register("java/lang/Thread", DoNotGenerateAcw = true)]
    public class Thread : Object
    {
        public Thread(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }

    /// <summary>java.lang.Class: classes are known by their Java name.</summary>
    [Register("java/lang/Class", DoNotGenerateAcw = true)]
    public sealed class Class : Object
    {
        internal Class(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static Class FromType(Type type) => new Class(JavaVM.JniName(type).Replace('/', '.'));

        /// <summary>Only classes of bound types are on this device; none declares a public constructor to Java.</summary>
        public Reflect.Constructor GetConstructor(params Class[] parameterTypes)
        {
            // Throws for every class, unlike Java, which returns the matching public constructor.
            throw new NoSuchMethodException();
        }
    }

    [Register("java/lang/ClassLoader", DoNotGenerateAcw = true)]
    public class ClassLoader : Object
    {
        /// <summary>Finds a class among the bound types of the loaded assemblies.</summary>
        public Class LoadClass(string name)
        {
            var jniName = name.Replace('.', '/');
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (var type in types)
                {
                    // Interfaces are skipped, so naming one throws ClassNotFoundException. A Java
                    // class loader loads interfaces too.
                    if (type != null && !type.IsInterface && type.GetCustomAttribute<RegisterAttribute>(false)?.Name == jniName)
                        return new Class(name);
                }
            }
            throw new ClassNotFoundException(name);
        }
    }

    [Register("java/lang/Throwable", DoNotGenerateAcw = true)]
    public class Throwable : System.Exception, IJavaObject, IJavaPeerable
    {
        readonly Object peer = new Object();

        public Throwable()
        {
        }

        public Throwable(string message) : base(message)
        {
        }

        public IntPtr Handle => peer.Handle;

        public JniObjectReference PeerReference => peer.PeerReference;

        public JniPeerMembers JniPeerMembers => peer.JniPeerMembers;

        public void Dispose() => peer.Dispose();
    }

    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException()
        {
        }

        public RuntimeException(string message) : base(message)
        {
        }
    }

    public class ReflectiveOperationException : Exception
    {
        public ReflectiveOperationException()
        {
        }

        public ReflectiveOperationException(string message) : base(message)
        {
        }
    }

    public class ClassNotFoundException : ReflectiveOperationException
    {
        public ClassNotFoundException(string message) : base(message)
        {
        }
    }

    public class NoSuchMethodException : ReflectiveOperationException
    {
    }

    public class InstantiationException : ReflectiveOperationException
    {
    }

    public class IllegalAccessException : ReflectiveOperationException
    {
    }

    public class SecurityException : RuntimeException
    {
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException()
        {
        }

        public IllegalArgumentException(string message) : base(message)
        {
        }
    }

    public class ClassCastException : RuntimeException
    {
    }
}

namespace Java.Lang.Reflect
{
    [Register("java/lang/reflect/Constructor", DoNotGenerateAcw = true)]
    public sealed class Constructor : Java.Lang.Object
    {
        public Java.Lang.Object NewInstance(params Java.Lang.Object[] args)
        {
            // Always throws, unlike Java, which constructs the object.
            throw new Java.Lang.InstantiationException();
        }
    }

    public class InvocationTargetException : Java.Lang.ReflectiveOperationException
    {
    }
}

namespace Java.IO
{
    [Register("java/io/Closeable", "", "Java.IO.ICloseableInvoker")]
    public interface ICloseable : IJavaObject
    {
        void Close();
    }

    [Register("java/io/File", DoNotGenerateAcw = true)]
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            // GetFullPath also removes "." and ".." segments. Java's getAbsolutePath keeps them.
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }
    }
}

namespace Java.Net
{
    [Register("java/net/URL", DoNotGenerateAcw = true)]
    public sealed class URL : Java.Lang.Object
    {
        public URL(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }
}

namespace Java.Util
{
    [Register("java/util/Locale", DoNotGenerateAcw = true)]
    public sealed class Locale : Java.Lang.Object
    {
        readonly string name;

        Locale(string name)
        {
            this.name = name;
        }

        /// <summary>The device's locale, as Java writes it ("en_US").</summary>
        public static Locale Default => new Locale(System.Globalization.CultureInfo.CurrentCulture.Name.Replace('-', '_'));

        public override string ToString() => name;
    }
}

namespace Java.Util.Concurrent
{
    [Register("java/util/concurrent/Future", "", "Java.Util.Concurrent.IFutureInvoker")]
    public interface IFuture : IJavaObject
    {
    }

    [Register("java/util/concurrent/Callable", "", "Java.Util.Concurrent.ICallableInvoker")]
    public interface ICallable : IJavaObject
    {
    }

    [Register("java/util/concurrent/ThreadFactory", "", "Java.Util.Concurrent.IThreadFactoryInvoker")]
    public interface IThreadFactory : IJavaObject
    {
        Java.Lang.Thread NewThread(Java.Lang.IRunnable r);
    }

    [Register("java/util/concurrent/ScheduledExecutorService", "", "Java.Util.Concurrent.IScheduledExecutorServiceInvoker")]
    public interface IScheduledExecutorService : IJavaObject
    {
    }
}

namespace Org.Json
{
    [Register("org/json/JSONObject", DoNotGenerateAcw = true)]
    public class JSONObject : Java.Lang.Object
    {
        public JSONObject(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }
}
