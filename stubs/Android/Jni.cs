// Stand-in for Java.Interop and Android.Runtime (Mono.Android): the JNI bridge that generated bindings call.
// There is no Java VM here. JavaVM below keeps a table of "Java objects" (a class name and, for strings, lists
// and maps, their value). A Java call answers a new object of the type its signature declares (a string answers
// "", a list or map an empty one, a primitive or array its default); a void call does nothing, so no Java
// library behind a binding ever calls back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Java.Interop
{
    /// <summary>The table of Java objects and classes that stands in for the Java VM.</summary>
    internal static class JavaVM
    {
        sealed class Entry
        {
            public string ClassName;
            public object Value;
            public WeakReference<Java.Lang.Object> Peer;
            public bool IsClass;
        }

        static readonly object gate = new object();
        static readonly Dictionary<IntPtr, Entry> entries = new Dictionary<IntPtr, Entry>();
        static readonly Dictionary<string, IntPtr> classes = new Dictionary<string, IntPtr>();
        static readonly Dictionary<IntPtr, string> methods = new Dictionary<IntPtr, string>();
        static long next;

        public static IntPtr NewObject(string className, object value = null)
        {
            lock (gate)
            {
                var handle = new IntPtr(++next);
                entries[handle] = new Entry { ClassName = className, Value = value };
                return handle;
            }
        }

        public static IntPtr ClassOf(string className)
        {
            lock (gate)
            {
                if (!classes.TryGetValue(className, out var handle))
                {
                    handle = new IntPtr(++next);
                    entries[handle] = new Entry { ClassName = "java/lang/Class", Value = className, IsClass = true };
                    classes[className] = handle;
                }
                return handle;
            }
        }

        static Entry Get(IntPtr handle)
        {
            lock (gate)
            {
                return handle != IntPtr.Zero && entries.TryGetValue(handle, out var e) ? e : null;
            }
        }

        public static string ClassName(IntPtr handle) => Get(handle)?.ClassName;

        public static object Value(IntPtr handle) => Get(handle)?.Value;

        public static Java.Lang.Object Peer(IntPtr handle)
        {
            Java.Lang.Object peer = null;
            Get(handle)?.Peer?.TryGetTarget(out peer);
            return peer;
        }

        public static void Bind(IntPtr handle, Java.Lang.Object peer)
        {
            lock (gate)
            {
                if (!entries.TryGetValue(handle, out var e))
                    entries[handle] = e = new Entry { ClassName = JniName(peer.GetType()) };
                e.Peer = new WeakReference<Java.Lang.Object>(peer);
            }
        }

        /// <summary>A deleted reference frees its object unless a managed peer or a class still holds it.</summary>
        public static void Delete(IntPtr handle)
        {
            lock (gate)
            {
                if (entries.TryGetValue(handle, out var e) && !e.IsClass && (e.Peer == null || !e.Peer.TryGetTarget(out _)))
                    entries.Remove(handle);
            }
        }

        public static void Unbind(IntPtr handle, Java.Lang.Object peer)
        {
            lock (gate)
            {
                if (entries.TryGetValue(handle, out var e) && !e.IsClass && e.Peer != null
                    && e.Peer.TryGetTarget(out var p) && ReferenceEquals(p, peer))
                    entries.Remove(handle);
            }
        }

        public static IntPtr MethodId(string name, string signature)
        {
            lock (gate)
            {
                var key = name + "." + signature;
                var found = methods.FirstOrDefault(m => m.Value == key);
                if (found.Value != null)
                    return found.Key;
                var id = new IntPtr(++next);
                methods[id] = key;
                return id;
            }
        }

        public static string MethodSignature(IntPtr methodId)
        {
            lock (gate)
            {
                return methods.TryGetValue(methodId, out var key) ? key : "";
            }
        }

        /// <summary>What a Java call answers, from its encoded member ("name.(args)R").</summary>
        public static IntPtr NewResult(string encodedMember)
        {
            var r = encodedMember.Substring(encodedMember.LastIndexOf(')') + 1);
            if (!r.StartsWith("L"))
                return IntPtr.Zero;
            var cls = r.Substring(1, r.Length - 2);
            switch (cls)
            {
                case "java/lang/String":
                    return NewObject(cls, "");
                case "java/util/List":
                case "java/util/Set":
                case "java/util/Collection":
                    return NewObject(cls, new List<object>());
                case "java/util/Map":
                    return NewObject(cls, new Dictionary<object, object>());
                default:
                    return NewObject(cls);
            }
        }

        /// <summary>The Java name of a managed type: its [Register] name, or one made from its managed name.</summary>
        public static string JniName(Type type)
        {
            var reg = type.GetCustomAttribute<RegisterAttribute>(false);
            return reg != null ? reg.Name : "crc64/" + type.FullName.Replace('.', '/').Replace('+', '_');
        }

        public static bool Implements(Type type, string className)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                if (t.GetCustomAttribute<RegisterAttribute>(false)?.Name == className)
                    return true;
            }
            return type.GetInterfaces().Any(i => i.GetCustomAttribute<RegisterAttribute>(false)?.Name == className);
        }

        /// <summary>The managed type that wraps a Java object seen as T: T, or the invoker its [Register] names.</summary>
        public static Type PeerType(Type type)
        {
            if (!type.IsInterface && !type.IsAbstract)
                return type;
            var connector = type.GetCustomAttribute<RegisterAttribute>(false)?.Connector;
            var name = string.IsNullOrEmpty(connector) ? type.FullName + "Invoker" : connector.Replace('/', '+');
            return type.Assembly.GetType(name)
                ?? throw new NotSupportedException($"No invoker for {type.FullName}.");
        }
    }

    public enum JniObjectReferenceType
    {
        Invalid,
        Local,
        Global,
    }

    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle, JniObjectReferenceType type = JniObjectReferenceType.Local)
        {
            Handle = handle;
            Type = handle == IntPtr.Zero ? JniObjectReferenceType.Invalid : type;
        }

        public IntPtr Handle { get; }

        public JniObjectReferenceType Type { get; }

        public bool IsValid => Handle != IntPtr.Zero;
    }

    public struct JniArgumentValue
    {
        public JniArgumentValue(IntPtr value)
        {
            Value = value.ToInt64();
        }

        public JniArgumentValue(int value)
        {
            Value = value;
        }

        public JniArgumentValue(bool value)
        {
            Value = value ? 1 : 0;
        }

        public long Value { get; }
    }

    public interface IJavaPeerable : IDisposable
    {
        JniObjectReference PeerReference { get; }

        JniPeerMembers JniPeerMembers { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method, AllowMultiple = false)]
    public sealed class JavaTypeParametersAttribute : Attribute
    {
        public JavaTypeParametersAttribute(string[] typeParameters)
        {
            TypeParameters = typeParameters;
        }

        public string[] TypeParameters { get; }
    }

    public sealed class JniType
    {
        internal JniType(string name)
        {
            Name = name;
            PeerReference = new JniObjectReference(JavaVM.ClassOf(name), JniObjectReferenceType.Global);
        }

        public string Name { get; }

        public JniObjectReference PeerReference { get; }
    }

    /// <summary>The Java members of one bound type: its class and its method and field tables.</summary>
    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            JniPeerType = new JniType(jniPeerTypeName);
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods();
            InstanceFields = new JniInstanceFields();
        }

        public string JniPeerTypeName { get; }

        public Type ManagedPeerType { get; }

        public JniType JniPeerType { get; }

        public JniInstanceMethods InstanceMethods { get; }

        public JniStaticMethods StaticMethods { get; }

        public JniInstanceFields InstanceFields { get; }
    }

    public sealed class JniInstanceMethods
    {
        readonly JniPeerMembers members;

        internal JniInstanceMethods(JniPeerMembers members)
        {
            this.members = members;
        }

        /// <summary>Allocates the Java object of a constructor; a managed subclass gets an object of its own class.</summary>
        public unsafe JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
        {
            var name = declaringType == members.ManagedPeerType ? members.JniPeerTypeName : JavaVM.JniName(declaringType);
            return new JniObjectReference(JavaVM.NewObject(name));
        }

        public unsafe void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
        {
        }

        public unsafe JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
            return new JniObjectReference(JavaVM.NewResult(encodedMember));
        }

        public unsafe void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
        }

        public unsafe int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
            return 0;
        }

        public unsafe bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
            return false;
        }
    }

    public sealed class JniStaticMethods
    {
        internal JniStaticMethods()
        {
        }

        public unsafe JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters)
        {
            return new JniObjectReference(JavaVM.NewResult(encodedMember));
        }

        public unsafe void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters)
        {
        }

        public unsafe bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters)
        {
            return false;
        }
    }

    /// <summary>Java fields, kept per object.</summary>
    public sealed class JniInstanceFields
    {
        readonly System.Runtime.CompilerServices.ConditionalWeakTable<IJavaPeerable, Dictionary<string, IntPtr>> values =
            new System.Runtime.CompilerServices.ConditionalWeakTable<IJavaPeerable, Dictionary<string, IntPtr>>();

        internal JniInstanceFields()
        {
        }

        public JniObjectReference GetObjectValue(string encodedMember, IJavaPeerable self)
        {
            return new JniObjectReference(values.GetOrCreateValue(self).TryGetValue(encodedMember, out var v) ? v : IntPtr.Zero);
        }

        public void SetValue(string encodedMember, IJavaPeerable self, JniObjectReference value)
        {
            values.GetOrCreateValue(self)[encodedMember] = value.Handle;
        }
    }
}

namespace Android.Runtime
{
    using Java.Interop;

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property
        | AttributeTargets.Constructor | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector)
        {
            Name = name;
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }

        public string Signature { get; set; }

        public string Connector { get; set; }

        public bool DoNotGenerateAcw { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    /// <summary>Peer members of the types that Xamarin.Android bindings generate.</summary>
    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType)
        {
        }
    }

    public struct JValue
    {
        public JValue(IntPtr value)
        {
            Value = value.ToInt64();
        }

        public JValue(int value)
        {
            Value = value;
        }

        public JValue(bool value)
        {
            Value = value ? 1 : 0;
        }

        public JValue(IJavaObject value)
        {
            Value = value == null ? 0 : value.Handle.ToInt64();
        }

        public long Value { get; }
    }

    /// <summary>
    /// NewGlobalRef answers the same handle, and DeleteGlobalRef does nothing. Real JNI makes a new
    /// global reference and frees it, so handles compare equal here but not on a device.
    /// </summary>
    public static class JNIEnv
    {
        public static IntPtr NewString(string text) => text == null ? IntPtr.Zero : JavaVM.NewObject("java/lang/String", text);

        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            var text = JavaVM.Value(value) as string;
            if (transfer == JniHandleOwnership.TransferLocalRef)
                JavaVM.Delete(value);
            return text;
        }

        public static IntPtr ToLocalJniHandle(IJavaObject value) => value?.Handle ?? IntPtr.Zero;

        public static void DeleteLocalRef(IntPtr handle) => JavaVM.Delete(handle);

        public static IntPtr NewGlobalRef(IntPtr handle) => handle;

        public static void DeleteGlobalRef(IntPtr handle)
        {
        }

        public static IntPtr GetObjectClass(IntPtr handle) => JavaVM.ClassOf(JavaVM.ClassName(handle) ?? "java/lang/Object");

        public static string GetClassNameFromInstance(IntPtr handle) => JavaVM.ClassName(handle)?.Replace('/', '.');

        /// <summary>
        /// Only an exact class name, java/lang/Object, or a [Register] name on a managed peer's own
        /// types counts as an instance here. Real JNI walks the Java class hierarchy.
        /// </summary>
        public static bool IsInstanceOf(IntPtr handle, IntPtr klass)
        {
            var className = JavaVM.Value(klass) as string;
            if (className == "java/lang/Object" || className == JavaVM.ClassName(handle))
                return true;
            var peer = JavaVM.Peer(handle);
            return peer != null && JavaVM.Implements(peer.GetType(), className);
        }

        /// <summary>
        /// The class argument is ignored, so the same name and signature give one id across every
        /// class. Real JNI looks the method up in that class.
        /// </summary>
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => JavaVM.MethodId(name, signature);

        public static IntPtr CallObjectMethod(IntPtr handle, IntPtr methodId) => JavaVM.NewResult(JavaVM.MethodSignature(methodId));

        public static unsafe IntPtr CallObjectMethod(IntPtr handle, IntPtr methodId, JValue* parameters) => CallObjectMethod(handle, methodId);

        public static void CallVoidMethod(IntPtr handle, IntPtr methodId)
        {
        }

        public static unsafe void CallVoidMethod(IntPtr handle, IntPtr methodId, JValue* parameters)
        {
        }

        public static bool CallBooleanMethod(IntPtr handle, IntPtr methodId) => false;

        public static unsafe bool CallBooleanMethod(IntPtr handle, IntPtr methodId, JValue* parameters) => false;

        public static IntPtr NewArray(Java.Lang.Object[] array) =>
            array == null ? IntPtr.Zero : JavaVM.NewObject("[Ljava/lang/Object;", new List<object>(array));

        public static IntPtr NewArray(byte[] array) =>
            array == null ? IntPtr.Zero : JavaVM.NewObject("[B", new List<byte>(array));

        public static void CopyArray(IntPtr src, Java.Lang.Object[] dest)
        {
            if (JavaVM.Value(src) is List<object> items)
            {
                for (var i = 0; i < dest.Length && i < items.Count; i++)
                    dest[i] = (Java.Lang.Object)items[i];
            }
        }

        /// <summary>
        /// The transfer argument is ignored, so no reference is released here. Android.Runtime
        /// deletes the reference when ownership is transferred.
        /// </summary>
        public static Array GetArray(IntPtr array, JniHandleOwnership transfer, Type elementType)
        {
            if (!(JavaVM.Value(array) is IList items))
                return null;
            var result = Array.CreateInstance(elementType, items.Count);
            items.CopyTo(result, 0);
            return result;
        }
    }

    public static class JNINativeWrapper
    {
        /// <summary>
        /// The delegate is returned unwrapped, with none of the exception marshalling
        /// Android.Runtime adds.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    /// <summary>java.util.List as seen from .NET.</summary>
    public static class JavaList<T>
    {
        /// <summary>
        /// This answers a detached copy, so changes never reach the Java object. Android.Runtime
        /// answers a JavaList that wraps the handle.
        /// </summary>
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) =>
            JavaVM.Value(handle) is List<object> items ? items.Cast<T>().ToList() : null;

        public static IntPtr ToLocalJniHandle(IList<T> items) =>
            items == null ? IntPtr.Zero : JavaVM.NewObject("java/util/ArrayList", items.Cast<object>().ToList());
    }

    /// <summary>java.util.Set as seen from .NET.</summary>
    public static class JavaSet<T>
    {
        public static ICollection<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) =>
            JavaVM.Value(handle) is List<object> items ? new HashSet<T>(items.Cast<T>()) : null;

        public static IntPtr ToLocalJniHandle(ICollection<T> items) =>
            items == null ? IntPtr.Zero : JavaVM.NewObject("java/util/HashSet", items.Cast<object>().ToList());
    }

    /// <summary>java.util.Map as seen from .NET.</summary>
    public static class JavaDictionary<K, V>
    {
        public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) =>
            JavaVM.Value(handle) is Dictionary<object, object> map ? map.ToDictionary(p => (K)p.Key, p => (V)p.Value) : null;

        public static IntPtr ToLocalJniHandle(IDictionary<K, V> map) =>
            map == null ? IntPtr.Zero : JavaVM.NewObject("java/util/HashMap", map.ToDictionary(p => (object)p.Key, p => (object)p.Value));
    }

    public static class InputStreamAdapter
    {
        public static IntPtr ToLocalJniHandle(Stream stream) =>
            stream == null ? IntPtr.Zero : JavaVM.NewObject("java/io/InputStream", stream);
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
